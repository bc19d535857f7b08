using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The routes of the pathogens on one body part's map. Each vertex stands on an object of that
/// map, "BG/Vertices/V0", "V1" and so on, so vertex i is row i of the part's adjacency matrix (1
/// where two vertices are joined). The torso joins its left and right chest matrices side by side
/// with no edge between them, so the two halves never share a route. Cycles are lists of vertex
/// indices, and the spawn points are the vertices where a path may begin. Every part has at least
/// one path, one cycle, one leaf and one branching node, so each pathogen type can move.
/// </summary>
public partial class Graph
{
    public enum BodyPart
    {
        HEAD,
        TORSO,
        LEFT_ARM,
        RIGHT_ARM,
        LEFT_LEG,
        RIGHT_LEG
    }

    private const string VERTEX_PATH = "BG/Vertices/V";
    private const int MIN_PATH_LENGTH = 2;
    private const int LEAF_DEGREE = 1;
    private const int BRANCHING_DEGREE = 3;

    /// <summary>
    /// Builds the graph of the body part on its map, an instance of the part's prefab.
    /// </summary>
    public Graph(Graph.BodyPart bodyPart, Transform map)
    {
        m_bodyPart = bodyPart;

        _InitializeAdjacencyMatrices();
        _InitializeCycles();
        _InitializeBodyPart();
        _InitializeVertices(map);
    }

    /// <summary>
    /// Every vertex of the part, by index.
    /// </summary>
    public List<Vertex> VertexList
    {
        get { return m_vertices; }
    }

    #region Initialization

    private void _InitializeAdjacencyMatrices()
    {
        // Head: a loop round the face (0 top, 3 chin) with a branch from the top to 6.
        m_adjMatHead = new uint[][]
        {
            //           0  1  2  3  4  5  6
            new uint[] { 0, 1, 0, 0, 0, 1, 1 },   // 0
            new uint[] { 1, 0, 1, 0, 0, 0, 0 },   // 1
            new uint[] { 0, 1, 0, 1, 0, 0, 0 },   // 2
            new uint[] { 0, 0, 1, 0, 1, 0, 0 },   // 3
            new uint[] { 0, 0, 0, 1, 0, 1, 0 },   // 4
            new uint[] { 1, 0, 0, 0, 1, 0, 0 },   // 5
            new uint[] { 1, 0, 0, 0, 0, 0, 0 },   // 6
        };

        // Left chest: a loop 0-1-2 with a branch from 1 to 3.
        m_adjMatLChest = new uint[][]
        {
            //           0  1  2  3
            new uint[] { 0, 1, 1, 0 },   // 0
            new uint[] { 1, 0, 1, 1 },   // 1
            new uint[] { 1, 1, 0, 0 },   // 2
            new uint[] { 0, 1, 0, 0 },   // 3
        };

        // Right chest: the mirror of the left chest, so the same edges.
        m_adjMatRChest = m_adjMatLChest;

        // Left arm: a loop 0-1-3-2 at the shoulder, then 3-4-5 down to the hand.
        m_adjMatLArm = new uint[][]
        {
            //           0  1  2  3  4  5
            new uint[] { 0, 1, 1, 0, 0, 0 },   // 0
            new uint[] { 1, 0, 0, 1, 0, 0 },   // 1
            new uint[] { 1, 0, 0, 1, 0, 0 },   // 2
            new uint[] { 0, 1, 1, 0, 1, 0 },   // 3
            new uint[] { 0, 0, 0, 1, 0, 1 },   // 4
            new uint[] { 0, 0, 0, 0, 1, 0 },   // 5
        };

        // Right arm: the mirror of the left arm, so the same edges.
        m_adjMatRArm = m_adjMatLArm;

        // Left leg: a loop 0-1-3-2 at the hip, 3-4-5 down to the ankle, which branches to the toes 6
        // and the heel 7.
        m_adjMatLLeg = new uint[][]
        {
            //           0  1  2  3  4  5  6  7
            new uint[] { 0, 1, 1, 0, 0, 0, 0, 0 },   // 0
            new uint[] { 1, 0, 0, 1, 0, 0, 0, 0 },   // 1
            new uint[] { 1, 0, 0, 1, 0, 0, 0, 0 },   // 2
            new uint[] { 0, 1, 1, 0, 1, 0, 0, 0 },   // 3
            new uint[] { 0, 0, 0, 1, 0, 1, 0, 0 },   // 4
            new uint[] { 0, 0, 0, 0, 1, 0, 1, 1 },   // 5
            new uint[] { 0, 0, 0, 0, 0, 1, 0, 0 },   // 6
            new uint[] { 0, 0, 0, 0, 0, 1, 0, 0 },   // 7
        };

        // Right leg: the mirror of the left leg, so the same edges.
        m_adjMatRLeg = m_adjMatLLeg;
    }

    private void _InitializeCycles()
    {
        m_headCycles = new List<int[]>();
        m_headCycles.Add(new int[] { 0, 1, 2, 3, 4, 5 });

        // Indices as in the joined torso: the left chest is 0 to 3, the right chest 4 to 7.
        m_torsoCycles = new List<int[]>();
        m_torsoCycles.Add(new int[] { 0, 1, 2 });
        m_torsoCycles.Add(new int[] { 4, 5, 6 });

        m_lArmCycles = new List<int[]>();
        m_lArmCycles.Add(new int[] { 0, 1, 3, 2 });

        m_rArmCycles = m_lArmCycles;

        m_lLegCycles = new List<int[]>();
        m_lLegCycles.Add(new int[] { 0, 1, 3, 2 });

        m_rLegCycles = m_lLegCycles;
    }

    /// <summary>
    /// Picks the edges and the spawn points of the graph's body part.
    /// </summary>
    private void _InitializeBodyPart()
    {
        m_spawnPoints = new List<int>();

        switch (m_bodyPart)
        {
            case BodyPart.HEAD:
            {
                m_edges = _ToEdges(m_adjMatHead);
                m_spawnPoints.AddRange(new int[] { 0, 3 });
                break;
            }
            case BodyPart.TORSO:
            {
                m_edges = _ToEdges(_JoinMatrices(m_adjMatLChest, m_adjMatRChest));
                m_spawnPoints.AddRange(new int[] { 0, 3, 4, 7 });
                break;
            }
            case BodyPart.LEFT_ARM:
            {
                m_edges = _ToEdges(m_adjMatLArm);
                m_spawnPoints.AddRange(new int[] { 0, 5 });
                break;
            }
            case BodyPart.RIGHT_ARM:
            {
                m_edges = _ToEdges(m_adjMatRArm);
                m_spawnPoints.AddRange(new int[] { 0, 5 });
                break;
            }
            case BodyPart.LEFT_LEG:
            {
                m_edges = _ToEdges(m_adjMatLLeg);
                m_spawnPoints.AddRange(new int[] { 0, 6, 7 });
                break;
            }
            case BodyPart.RIGHT_LEG:
            {
                m_edges = _ToEdges(m_adjMatRLeg);
                m_spawnPoints.AddRange(new int[] { 0, 6, 7 });
                break;
            }
        }
    }

    private void _InitializeVertices(Transform map)
    {
        m_vertices = new List<Vertex>();

        for (int i = 0; i < m_edges.Length; i++)
        {
            m_vertices.Add(new Vertex(map.FindChild(VERTEX_PATH + i)));
        }
    }

    private bool[][] _ToEdges(uint[][] adjacencyMatrix)
    {
        bool[][] edges = new bool[adjacencyMatrix.Length][];

        for (int i = 0; i < adjacencyMatrix.Length; i++)
        {
            edges[i] = new bool[adjacencyMatrix[i].Length];
            for (int j = 0; j < adjacencyMatrix[i].Length; j++)
            {
                edges[i][j] = (adjacencyMatrix[i][j] != 0);
            }
        }

        return edges;
    }

    /// <summary>
    /// Places the second matrix after the first, with no edge between the two, e.g. two 4 × 4 halves
    /// give one 8 × 8 matrix whose vertices 4 to 7 are the second half's 0 to 3.
    /// </summary>
    private uint[][] _JoinMatrices(uint[][] first, uint[][] second)
    {
        int size = first.Length + second.Length;
        uint[][] joined = new uint[size][];

        for (int i = 0; i < size; i++)
        {
            joined[i] = new uint[size];
        }

        for (int i = 0; i < first.Length; i++)
        {
            for (int j = 0; j < first.Length; j++)
            {
                joined[i][j] = first[i][j];
            }
        }

        for (int i = 0; i < second.Length; i++)
        {
            for (int j = 0; j < second.Length; j++)
            {
                joined[first.Length + i][first.Length + j] = second[i][j];
            }
        }

        return joined;
    }

    #endregion

    #region Routes

    /// <summary>
    /// An open path of two or more distinct vertices: a random walk from a random spawn point that
    /// never comes back to a vertex and stops at a random length or where it cannot go on. Null when
    /// no spawn point has a neighbour.
    /// </summary>
    public List<Vertex> GenerateRandomPath()
    {
        List<int> starts = new List<int>();
        for (int i = 0; i < m_spawnPoints.Count; i++)
        {
            if (_GetDegree(m_spawnPoints[i]) > 0)
            {
                starts.Add(m_spawnPoints[i]);
            }
        }

        if (starts.Count == 0)
        {
            return null;
        }

        int current = starts[Random.Range(0, starts.Count)];
        int length = Random.Range(MIN_PATH_LENGTH, m_vertices.Count + 1);

        List<int> walk = new List<int>();
        walk.Add(current);

        while (walk.Count < length)
        {
            List<int> next = new List<int>();
            for (int i = 0; i < m_edges[current].Length; i++)
            {
                if (m_edges[current][i] && !walk.Contains(i))
                {
                    next.Add(i);
                }
            }

            if (next.Count == 0)
            {
                break;
            }

            current = next[Random.Range(0, next.Count)];
            walk.Add(current);
        }

        m_path = new List<Vertex>();
        for (int i = 0; i < walk.Count; i++)
        {
            m_path.Add(m_vertices[walk[i]]);
        }

        return m_path;
    }

    /// <summary>
    /// One of the part's cycles, from a random vertex of it and in a random direction, closed by
    /// that same vertex object at the end, e.g. V2, V3, V0, V1, V2. Null when the part has none.
    /// </summary>
    public List<Vertex> GenerateRandomCycle()
    {
        List<int[]> cycles = _GetCycles();
        if (cycles == null || cycles.Count == 0)
        {
            return null;
        }

        int[] cycle = cycles[Random.Range(0, cycles.Count)];
        int start = Random.Range(0, cycle.Length);
        bool isReversed = (Random.Range(0, 2) == 1);

        m_cycle = new List<Vertex>();
        for (int i = 0; i < cycle.Length; i++)
        {
            int step = isReversed ? (cycle.Length - i) : i;
            m_cycle.Add(m_vertices[cycle[(start + step) % cycle.Length]]);
        }
        m_cycle.Add(m_cycle[0]);

        return m_cycle;
    }

    /// <summary>
    /// A random vertex with one neighbour, alone in a list; null when there is none.
    /// </summary>
    public List<Vertex> FindLeaf()
    {
        return _FindVertex(LEAF_DEGREE, LEAF_DEGREE);
    }

    /// <summary>
    /// A random vertex with three neighbours or more, alone in a list; null when there is none.
    /// </summary>
    public List<Vertex> FindBranchingNode()
    {
        return _FindVertex(BRANCHING_DEGREE, int.MaxValue);
    }

    private List<Vertex> _FindVertex(int minDegree, int maxDegree)
    {
        List<int> found = new List<int>();
        for (int i = 0; i < m_vertices.Count; i++)
        {
            int degree = _GetDegree(i);
            if (degree >= minDegree && degree <= maxDegree)
            {
                found.Add(i);
            }
        }

        if (found.Count == 0)
        {
            return null;
        }

        List<Vertex> vertexList = new List<Vertex>();
        vertexList.Add(m_vertices[found[Random.Range(0, found.Count)]]);
        return vertexList;
    }

    private int _GetDegree(int vertex)
    {
        int degree = 0;
        for (int i = 0; i < m_edges[vertex].Length; i++)
        {
            if (m_edges[vertex][i])
            {
                degree++;
            }
        }
        return degree;
    }

    private List<int[]> _GetCycles()
    {
        switch (m_bodyPart)
        {
            case BodyPart.HEAD:
                return m_headCycles;
            case BodyPart.TORSO:
                return m_torsoCycles;
            case BodyPart.LEFT_ARM:
                return m_lArmCycles;
            case BodyPart.RIGHT_ARM:
                return m_rArmCycles;
            case BodyPart.LEFT_LEG:
                return m_lLegCycles;
            case BodyPart.RIGHT_LEG:
                return m_rLegCycles;
        }
        return null;
    }

    #endregion
}
