/*
 * Creates, tracks and removes enemy cells. Initialize loads the enemy prefab and one sprite per
 * type and builds the enemy list and per-type counts; this must happen before any spawn.
 * SpawnEnemy asks the current graph for a route that suits the type, instantiates the prefab with
 * an Enemy component, records which half of the screen the enemy starts in, and adds it to the
 * list and counts. DestroyEnemy, called by Enemy once it has shrunk away, undoes that. The Has...
 * queries scan the list for specific, general or invasion enemies, either on one side or on any
 * side.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enemy manager.
/// </summary>
public class EnemyManager : MonoBehaviour 
{	
	#region Members

	/// <summary>
	/// Awake sets this, and the most recent Awake wins. It is null until one has run.
	/// </summary>
	private static EnemyManager s_enemyManager = null;
	public static EnemyManager Instance
	{ 
		get{ return s_enemyManager; }
	}

	private void Awake()
	{
		s_enemyManager = this;
	}

	/// <summary>
	/// These are Resources paths loaded with Resources.Load, and a missing file yields null. A null
	/// prefab makes SpawnEnemy do nothing and keeps IsFinishedInitializing false.
	/// </summary>
	private const string CELL_PREFAB_PATH 		= "Graphics/Game/Enemies/Enemy Cell";
	private const string ALLERGEN_SPRITE_PATH 	= "Graphics/Game/Enemies/ALLERGEN";
	private const string BACTERIA_SPRITE_PATH 	= "Graphics/Game/Enemies/STREP";
	private const string VIRUS_SPRITE_PATH 		= "Graphics/Game/Enemies/VIRUS";
	private const string PARASITE_SPRITE_PATH 	= "Graphics/Game/Enemies/RINGWORM";
	private const string INVASION_SPRITE_PATH 	= "Graphics/Game/Enemies/INVASION";

    /// <summary>
    /// Built by _InitializeEnemyTrackers. EnemyCount throws a NullReferenceException until that has
    /// run.
    /// </summary>
    private List<GameObject> m_enemyList;
    private Dictionary<Enemy.EnemyTypes, int> m_enemyCounts;
    private GameObject m_cellPrefab;
    private Dictionary<Enemy.EnemyTypes, Sprite> m_spriteDictionary;
    public int EnemyCount
	{
		get {
			return m_enemyList.Count;
		}
	}

	/// <summary>
	/// Returns the dictionary itself, so callers see the counts change as enemies spawn and die.
	/// </summary>
	public Dictionary<Enemy.EnemyTypes, int> EnemiesLeft {
		get {
			return m_enemyCounts;
		}
	}

	#endregion

	#region New Methods
	
	/// <summary>
	/// Only the five real types get sprites. NONE has no entry, so passing NONE to the list
	/// overload of SpawnEnemy throws at the sprite lookup.
	/// </summary>
	private void _InitializePrefabs () {
        m_spriteDictionary = new Dictionary<Enemy.EnemyTypes, Sprite>();

        m_spriteDictionary.Add(Enemy.EnemyTypes.ALLERGEN, Resources.Load<Sprite>(ALLERGEN_SPRITE_PATH));
        m_spriteDictionary.Add(Enemy.EnemyTypes.BACTERIA, Resources.Load<Sprite>(BACTERIA_SPRITE_PATH));
        m_spriteDictionary.Add(Enemy.EnemyTypes.HIDDEN_VIRUS, Resources.Load<Sprite>(VIRUS_SPRITE_PATH));
        m_spriteDictionary.Add(Enemy.EnemyTypes.INVASION, Resources.Load<Sprite>(INVASION_SPRITE_PATH));
        m_spriteDictionary.Add(Enemy.EnemyTypes.PARASITE, Resources.Load<Sprite>(PARASITE_SPRITE_PATH));

		m_cellPrefab = Resources.Load<GameObject>( CELL_PREFAB_PATH );
	}

	/// <summary>
	/// Each type gets a route shape from the graph: ALLERGEN and INVASION a random path, BACTERIA a
	/// random cycle, HIDDEN_VIRUS a leaf, and PARASITE a branching node. A null route, or NONE,
	/// spawns nothing.
	/// </summary>
	public void SpawnEnemy( Enemy.EnemyTypes enemyType )
	{
		Graph graph = GameManager.Instance.GetGraph();
		List<Vertex> vertList = null;

		int index = Random.Range(0, graph.VertexList.Count);
		Vertex testVert = graph.VertexList[index];

		switch ( enemyType )
		{
			case Enemy.EnemyTypes.ALLERGEN:
			{
				vertList = graph.GenerateRandomPath();
				break;
			}
			case Enemy.EnemyTypes.BACTERIA:
			{
				vertList = graph.GenerateRandomCycle();
				break;
			}
			case Enemy.EnemyTypes.HIDDEN_VIRUS:
			{
				vertList = graph.FindLeaf();
				break;
			}
			case Enemy.EnemyTypes.INVASION:
			{
				vertList = graph.GenerateRandomPath();
				break;
			}
			case Enemy.EnemyTypes.PARASITE:
			{
				vertList = graph.FindBranchingNode();
				break;
			}
			default:
			{
				break;
			}
		}

		if ( vertList == null )
		{
			return;
		}

        SpawnEnemy( vertList, enemyType );
	}

    /// <summary>
    /// vertList must be non-empty, because its first vertex is the spawn point and decides the
    /// side. Example: if the screen centre maps to world x = 0, a first vertex at x = 2 gives RIGHT
    /// and one at x = 0 gives LEFT, since only strictly greater counts as right.
    /// </summary>
    public void SpawnEnemy( List<Vertex> vertList, Enemy.EnemyTypes enemyType )
    {
        if ( m_cellPrefab != null )
        {
            GameObject newCell = Instantiate( m_cellPrefab ) as GameObject;

            if ( newCell != null )
            {
                Enemy enemyComponent = newCell.AddComponent<Enemy>();

                if ( Camera.main != null )
                {
                    Vector3 halfScreenPos = Camera.main.ScreenToWorldPoint( new Vector3( ( Screen.width * 0.5f ), ( Screen.height * 0.5f ), 0.0f ) );

                    Enemy.SpawnSide sideSpawned = Enemy.SpawnSide.NONE;
                    Vector3 potentialEnemyPos = vertList[ 0 ].GetWorldPos();
                    if ( potentialEnemyPos.x > halfScreenPos.x)
                    {
                        sideSpawned = Enemy.SpawnSide.RIGHT;
                    }
                    else
                    {
                        sideSpawned = Enemy.SpawnSide.LEFT;
                    }

                    // Initialize runs before VertexList and the position are set. All of this
                    // finishes before the new enemy's first Update.
                    enemyComponent.Initialize( enemyType, m_spriteDictionary[ enemyType ], sideSpawned );
                    enemyComponent.VertexList = vertList;

                    if ( PlayerManager.Instance != null )
                    {
                        newCell.transform.parent = PlayerManager.Instance.EnemyRoot;
                    }

					// Setting the position after reparenting still puts the enemy on the vertex's
					// world position.
					newCell.transform.position = potentialEnemyPos;
                    m_enemyList.Add( newCell );
                    m_enemyCounts[ enemyType ]++;
                }
                else
                {
                    // Without a main camera the side cannot be worked out, so the new object is
                    // destroyed and never tracked.
                    Debug.LogError( "Main camera not found!" );
                    Destroy( newCell );
                }
            }
        }        
    }

	public void DestroyEnemy ( GameObject enemyObj ) {

		// Objects not in the list are ignored, including ones already removed, so a second call
		// for the same object does nothing.
		if ( m_enemyList.Contains( enemyObj ) )
		{
			Enemy enemyComponent = enemyObj.GetComponent<Enemy>();

			if ( enemyComponent != null )
			{
				// Decrements the count for the enemy's current type, mirroring the increment made
				// at spawn.
				m_enemyCounts[ enemyComponent.EnemyType ]--;
			}

			m_enemyList.Remove( enemyObj );

			if ( enemyObj != null )
			{
				Destroy( enemyObj );
			}
		}
	}

	#endregion

	#region Initialization

	/// <summary>
	/// Initializes the enemy trackers.
	/// </summary>
	private void _InitializeEnemyTrackers()
	{
        // Every enum value, NONE included, starts at zero, so the ++ in spawn and the -- in
        // destroy never hit a missing key.
        m_enemyCounts = new Dictionary<Enemy.EnemyTypes, int>();

        foreach ( Enemy.EnemyTypes enemyType in System.Enum.GetValues( typeof( Enemy.EnemyTypes ) ) )
        {
            m_enemyCounts.Add( enemyType, 0 );
        }

        m_enemyList = new List<GameObject>();
	}

    /// <summary>
    /// Same grouping as Enemy._IsSpecificCell: ALLERGEN and PARASITE are specific, and the other
    /// types are general.
    /// </summary>
    private bool _IsSpecificCell( Enemy.EnemyTypes enemyType )
    {
        if ( enemyType == Enemy.EnemyTypes.ALLERGEN )
        {
            return true;
        }
        else if ( enemyType == Enemy.EnemyTypes.PARASITE )
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Must be called before SpawnEnemy or the queries.
	/// </summary>
	public void Initialize()
	{
		_InitializePrefabs();
		_InitializeEnemyTrackers();
	}
	
	/// <summary>
	/// True once the prefab has loaded and the trackers exist. A missing prefab file keeps this
	/// false.
	/// </summary>
	public bool IsFinishedInitializing()
	{
		if ( m_cellPrefab == null )
		{
			return false;
		}

        if ( m_enemyList == null )
		{
			return false;
		}

		return true;
	}

    public bool HasSpecificCell()
    {
        return HasSpecificCell( Enemy.SpawnSide.NONE );
    }

    /// <summary>
    /// A side of NONE matches either side; otherwise only enemies recorded on that side count.
    /// Returns on the first match.
    /// </summary>
    public bool HasSpecificCell( Enemy.SpawnSide side )
    {
        if ( m_enemyList != null )
        {
            for ( int i = 0; i < m_enemyList.Count; i++ )
            {
                Enemy enemyComponent = m_enemyList[ i ].GetComponent< Enemy >();

                if ( enemyComponent != null && _IsSpecificCell( enemyComponent.EnemyType) )
                {
                  if ( side == Enemy.SpawnSide.NONE )
                  {
                    return true;
                  }
                  else
                  {
                    if ( enemyComponent.SideSpawned == side )
                    {
                      return true;
                    }
                  }
                }
            }
        }

        return false;
    }

    public bool HasGeneralCell()
    {
        return HasGeneralCell( Enemy.SpawnSide.NONE );
    }

    public bool HasGeneralCell( Enemy.SpawnSide side )
    {
        if ( m_enemyList != null )
        {
            for ( int i = 0; i < m_enemyList.Count; i++ )
            {
                Enemy enemyComponent = m_enemyList[ i ].GetComponent<Enemy>();

                // General here means BACTERIA, INVASION or HIDDEN_VIRUS. Enemies still typed NONE
                // are excluded.
                if ( enemyComponent != null && !_IsSpecificCell( enemyComponent.EnemyType) && enemyComponent.EnemyType != Enemy.EnemyTypes.NONE )
                {
                    if ( side == Enemy.SpawnSide.NONE )
                    {
                        return true;
                    }
                    else
                    {
                        if ( side == enemyComponent.SideSpawned )
                        {
                            return true;
                        }
                    }
                }
            }
        }
        
        return false;
    }

    public bool HasInvasion()
    {
        return HasInvasion( Enemy.SpawnSide.NONE );
    }

    /// <summary>
    /// The same scan as the other queries, restricted to INVASION enemies.
    /// </summary>
    public bool HasInvasion( Enemy.SpawnSide side )
    {
        if ( m_enemyList != null )
        {
            for ( int i = 0; i < m_enemyList.Count; i++ )
            {
                Enemy enemyComponent = m_enemyList[ i ].GetComponent<Enemy>();

                if ( enemyComponent != null && enemyComponent.EnemyType == Enemy.EnemyTypes.INVASION && enemyComponent.EnemyType != Enemy.EnemyTypes.NONE )
                {
                    if ( side == Enemy.SpawnSide.NONE )
                    {
                        return true;
                    }
                    else
                    {
                        if ( side == enemyComponent.SideSpawned )
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }
	#endregion
}
