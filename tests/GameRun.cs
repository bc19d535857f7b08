using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Boots the game as the host does, on a data folder of its own, and keeps what it prints.</summary>
public class GameRun
{
	readonly List<string> m_output = new List<string>();
	readonly GameHost m_host;

	public string DataFolder { get; }

	public GameRun(string dataFolder = null)
	{
		EndScenes();
		DataFolder = dataFolder ?? Directory.CreateTempSubdirectory().FullName;
		m_host = new GameHost(DataFolder, 1280, 720, 1, m_output.Add);
		m_host.Boot();
	}

	/// <summary>Runs script lines and gives what they printed.</summary>
	public string Run(params string[] lines)
	{
		int from = m_output.Count;
		foreach (string line in lines)
			m_host.Run(line);
		return string.Join("\n", m_output.Skip(from));
	}

	/// <summary>The `screen` listing.</summary>
	public string Screen()
	{
		return Run("screen");
	}

	public string Output { get { return string.Join("\n", m_output); } }

	public bool Quit { get { return m_host.Quit; } }

	public void Shutdown()
	{
		EndScenes();
		m_host.Shutdown();
	}

	/// <summary>A new data folder with a save written by the game's own DataManager, as earlier play leaves it.</summary>
	public static string WriteSave(Action<DataManager> change)
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		DataManager data = ReadSave(folder);
		change(data);
		data.Save();
		return folder;
	}

	/// <summary>The save in that folder as the game's DataManager reads it at a start (its defaults without one).</summary>
	public static DataManager ReadSave(string folder)
	{
		Engine.Reset(1);
		Engine.DataPath = folder;
		DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
		data.Initialize();
		data.Load();
		return data;
	}

	/// <summary>
	/// The game keeps its SceneManager in a static that only a new process clears, and a new one
	/// disposes the old, which puts the old scene's parent back on screen (its view, its buttons).
	/// A run in the same process lets the previous run's scenes go first, while that run's Main is
	/// still alive, so nothing of them lands in the new run.
	/// </summary>
	static void EndScenes()
	{
		SceneManager.DestroyInstance();
	}
}
