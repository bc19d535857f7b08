/*
 * Declares state for part of the partial Graph class: jagged bool and uint matrices, an int list,
 * lists of int arrays and Vertex lists, all without initializers and so null until assigned.
 */
using System.Collections.Generic;

public partial class Graph
{
    private Graph.BodyPart m_bodyPart;
    private bool[][] m_edges;
    private uint[][] m_adjMatRChest;
    private uint[][] m_adjMatLChest;
    private uint[][] m_adjMatHead;
    private uint[][] m_adjMatLArm;
    private uint[][] m_adjMatLLeg;
    private uint[][] m_adjMatRArm;
    private uint[][] m_adjMatRLeg;
    private List<int> m_spawnPoints;
    /// <summary>
    /// Each entry is its own int array, so entries may differ in length.
    /// </summary>
    private List<int[]> m_torsoCycles;
    private List<int[]> m_headCycles;
    private List<int[]> m_lArmCycles;
    private List<int[]> m_lLegCycles;
    private List<int[]> m_rArmCycles;
    private List<int[]> m_rLegCycles;
    private List<Vertex> m_cycle;
    private List<Vertex> m_path;
    private List<Vertex> m_vertices;
}
