/*
 * Interfaces for objects that read state from a BinaryReader or write it to a BinaryWriter.
 */
using UnityEngine;
using System.IO;

#region Save/Load Tools Interface

public interface ILoadTool
{
    void Read(BinaryReader reader);
}

public interface ISaveTool
{
    void Write(BinaryWriter writer);
}

#endregion
