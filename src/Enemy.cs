/*
 * Drives one enemy cell from spawn to removal. Initialize sets its type, sprite, colliders and
 * health. Each Update grows the cell to full size, moves it along its vertex list while the game
 * runs, and eases its health bar toward the current health fraction. Player contact goes to
 * _TryBattle, which trades damage by type rules; once health reaches zero, _Shrink disables
 * collision, plays the defeat sound and shrinks the cell until _DestroyCell reports the kill and
 * hands the object to EnemyManager. Hidden viruses stay invisible and untouchable until
 * ShowHiddenCell reveals them by distance, and ResetHiddenCell hides them again during zooms.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// EnemyManager assigns this right after Initialize, and _Move reads it every frame. The setter
    /// stores the caller's list reference, so later changes to that list show up here.
    /// </summary>
    public List<Vertex> VertexList
    {
        get{ return m_vertexList;  }
        set { m_vertexList = value; }
    }

    /// <summary>
    /// Used in two ways: _Shrink multiplies the scale by 0.95 each frame, and _UpdateHealthBar
    /// eases the bar at 0.95 scale units per second.
    /// </summary>
    private const float SHRINK_SPEED = 0.95f;
    /// <summary>
    /// A defeated cell at or below this scale goes to _DestroyCell. Starting from 0.1, the 0.95
    /// factor needs 45 frames to get there (0.1 × 0.95^45 ≈ 0.00995).
    /// </summary>
    private const float SIZE_LIMIT = 0.01f;
    /// <summary>
    /// _Grow multiplies the scale by 1.01 each frame until it reaches GROW_LIMIT. Starting from
    /// 0.05, that takes about 70 frames (1.01^70 ≈ 2.007).
    /// </summary>
    private const float GROW_SPEED = 1.01f;
    /// <summary>
    /// Once the scale reaches this value, _Grow snaps it exactly to 0.1 and stops growing.
    /// </summary>
    private const float GROW_LIMIT = 0.1f;
    /// <summary>
    /// Reveal radius that ShowHiddenCell uses for non-MONO cells; MONO cells use 1.0 instead.
    /// </summary>
    private const float KILLABLE_DISTANCE = 0.5f;

    public EnemyTypes EnemyType
    {
        get { return m_currentType; }
        set { m_currentType = value; }
    }

    public SpawnSide SideSpawned
    {
        get { return m_sideSpawned; }
    }

    /// <summary>
    /// Stays NONE until Initialize. While it is NONE, _GetInitialHealth gives 0 and
    /// EnemyManager.HasGeneralCell skips the enemy.
    /// </summary>
    private EnemyTypes m_currentType = EnemyTypes.NONE;
    /// <summary>
    /// Initialize sets this once. EnemyManager always passes LEFT or RIGHT, so a spawned enemy
    /// never keeps NONE.
    /// </summary>
    private SpawnSide m_sideSpawned = SpawnSide.NONE;
    /// <summary>
    /// Starts at _GetInitialHealth, is lowered only by _TryBattle and is clamped at 0. Zero is the
    /// defeat signal that _Shrink and _DestroyCell test.
    /// </summary>
    private int m_currentHealth;

    /// <summary>
    /// Only hidden viruses change this, through ShowHiddenCell and ResetHiddenCell, so other types
    /// keep it true.
    /// </summary>
    private bool m_isHPBarVisible = true; 
    /// <summary>
    /// The fraction of starting health that the bar's x scale eases toward; 1.0 means full health.
    /// </summary>
    private float m_targetHealthScale = 1.0f;

    private void _InitializeSounds()
    {
        // Cached for later use. If this is null, _PlayCellDefeatSound does nothing.
        m_soundManager = Main.Instance.SoundManager;
    }

    private void _PlayCellDefeatSound()
    {
        if ( m_soundManager != null )
        {
            m_soundManager.PlaySoundOnce( GameSoundManager.GameSoundName.EnemyDefeat, 0.0f );
            // The flag is set only after a real play, so without a sound manager _Shrink keeps
            // retrying on every shrinking frame, with no effect.
            m_bDefeatSoundHasPlayed = true;
        }
    }

    void Update()
    {
        if ( m_currentType == EnemyTypes.HIDDEN_VIRUS )
        {          
            // Runs on every frame of a zoom transition (zooming, with neither zoom-in nor zoom-out
            // finished), so a hidden virus cannot stay revealed or hittable mid-zoom.
            if ( ( PlayerManager.Instance != null ) && ( PlayerManager.Instance.IsFinishedZoomingIn == false ) &&
                 ( PlayerManager.Instance.IsFinishedZoomingOut == false) && ( PlayerManager.Instance.IsZooming ) )
            {
                ResetHiddenCell();
            }
        }

        // Movement and the death shrink pause when there is no GameManager or it isn't running.
        // Growth and the health bar keep updating either way.
        if ( GameManager.Instance != null )
        {
            if ( GameManager.Instance.IsRunning )
            {
                _Move();
                _Shrink( Time.deltaTime );
            }
        }

        _Grow( Time.deltaTime );
        _UpdateHealthBar( Time.deltaTime );
    }

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="col">Col.</param>
	void OnCollisionEnter2D(Collision2D col)
	{
        // Battles start only with objects tagged Player, and never during the tutorial.
        if ( (col.gameObject.tag == "Player") && ( GameManager.Instance != null ) &&
             !GameManager.Instance.IsDoingTutorial )
        {
            CellController playerCell = col.gameObject.GetComponent<CellController>();
            if (playerCell != null)
            {
                _TryBattle(playerCell);
            }
        }
	}

    /// <summary>
    /// Must run before the first Update, because it sets the type, colliders, renderer and health
    /// that Update, _TryBattle and ResetHiddenCell rely on. EnemyManager assigns VertexList only
    /// afterwards.
    /// </summary>
    public void Initialize( EnemyTypes enemyType, Sprite enemySprite, SpawnSide spawnSide )
    {
        m_sideSpawned = spawnSide;
        // _InitializeEnemy caches m_boxCollider before its hidden-virus branch calls
        // ResetHiddenCell, which switches that collider off.
        _InitializeEnemy( enemyType, enemySprite );
        _InitializeSounds();
        _InitializeHealthBar();
    }

    private void _InitializeHealthBar()
    {
        // FindChild returns null if the path is missing, and _UpdateHealthBar then does nothing
        // for this enemy.
        m_hpSpriteTransform = this.transform.FindChild( "HP/Remaining HP" );
    }

    private void _UpdateHealthbarScaleTarget()
    {
        // Example: an ALLERGEN (64 health) down to 48 gives 0.75. Both operands are cast to float
        // so the ratio is not truncated by integer division.
        m_targetHealthScale = ( (float)m_currentHealth / (float)_GetInitialHealth( m_currentType ) );
    }

    private void _UpdateHealthBar( float deltaTime )
    {
        if ( m_hpSpriteTransform != null )
        {
            Transform healthBarRoot = m_hpSpriteTransform.parent;

            //  align the health bar to be horizontal at all times
            healthBarRoot.rotation = Quaternion.identity;

            // Each frame the bar root is placed 0.075 world units above the enemy, so it follows
            // movement while ignoring the spin from _Rotate.
            Vector3 newHealthbarPos = this.transform.position;
            newHealthbarPos.y += 0.075f;
            healthBarRoot.position = newHealthbarPos;

            //  hp bar is disabled
            if ( !m_isHPBarVisible )
            {
                // Returning here leaves the scale untouched, so when the bar reappears it eases on
                // from where it stopped.
                m_hpSpriteTransform.parent.gameObject.SetActive( false );
                return;
            }

            // Without a PlayerManager the bar's active state is left alone. With one, the bar
            // shows only after zoom-in has finished.
            if ( PlayerManager.Instance != null )
            {
                if ( !PlayerManager.Instance.IsFinishedZoomingIn )
                {
                    m_hpSpriteTransform.parent.gameObject.SetActive( false );
                }
                else
                {
                    m_hpSpriteTransform.parent.gameObject.SetActive( true );
                }
            }

            float xScale = m_hpSpriteTransform.localScale.x;

            // Exact equality is reachable because both branches below clamp to the target instead
            // of overshooting it.
            if ( xScale == m_targetHealthScale )
            {
                return;
            }

            // The step is linear in time. Example: going from 1.0 to 0.75 at deltaTime 0.02 moves
            // 0.019 per frame, so the bar arrives in 14 frames.
            float speed = SHRINK_SPEED * deltaTime;
            if ( xScale < m_targetHealthScale )
            {
                xScale += speed;

                if ( xScale > m_targetHealthScale )
                {
                    xScale = m_targetHealthScale;
                }
            }
            else
            {
                xScale -= speed;

                if ( xScale < m_targetHealthScale )
                {
                    xScale = m_targetHealthScale;
                }
            }

            // y and z are forced to 1 on every change.
            m_hpSpriteTransform.transform.localScale = new Vector3( xScale, 1.0f, 1.0f );
        }
    }

    #region Initialization

    private void _InitializeEnemy( EnemyTypes enemyType, Sprite enemySprite )
    {
        // Allergens and bacteria get their own physics layers. A hidden virus is moved to layer 0
        // later, by _InitializeHiddenCell.
        if (enemyType == EnemyTypes.ALLERGEN)
        {
            gameObject.layer = 15;
        }
        if (enemyType == EnemyTypes.BACTERIA)
        {
            gameObject.layer = 17;
        }

        // Cached before the parasite and hidden-virus branches, which both use it without a null
        // check, so they assume the prefab has a BoxCollider2D.
        m_boxCollider = gameObject.GetComponent<BoxCollider2D>();
        m_currentType = enemyType;
        // The GameObject name becomes the enum text. The label below turns underscores into line
        // breaks, so HIDDEN_VIRUS shows on two lines.
        name = enemyType.ToString();

        //  update the label name to say the type
        Transform enemyNameTextMeshTransform = transform.FindChild( "Name" );
        if ( enemyNameTextMeshTransform != null )
        {
            TextMesh nameTextMesh = enemyNameTextMeshTransform.GetComponent<TextMesh>();
            if ( nameTextMesh != null )
            {
                nameTextMesh.text = name.Replace( "_", "\n" );
            }
        }

        //  set the sprite image
        Transform spriteTransform = transform.FindChild( "Sprite" );
        if ( spriteTransform != null )
        {
            // Stays null when there is no Sprite child. ShowHiddenCell and ResetHiddenCell then
            // skip their alpha changes.
            m_renderer = spriteTransform.GetComponent<SpriteRenderer>();

            if ( m_renderer != null )
            {
                m_renderer.sprite = enemySprite;
            }

            //  Parasite requires special configurations
            if ( enemyType == EnemyTypes.PARASITE )
            {
				// Parasites are drawn 1.75 times larger, and the sprite's z scale is set to 0.
				float cellScale = spriteTransform.localScale.x * 1.75f;
				spriteTransform.localScale = new Vector3(cellScale, cellScale, 0);

                // The enlarged box collider is switched off, and the PolygonCollider2D (if
                // present) handles contact instead. _Shrink disables both on defeat.
                float colliderScale = m_boxCollider.size.x * 1.75f;
                m_boxCollider.size = new Vector2( colliderScale, colliderScale );
                m_boxCollider.enabled = false;

                m_parasiteCol = transform.gameObject.GetComponent<PolygonCollider2D>();
                if (m_parasiteCol != null)
                {
                    m_parasiteCol.enabled = true;
                }

                // Only the sprite child gets this random rotation. The root keeps its own
                // rotation, which _Rotate drives.
                spriteTransform.Rotate( 0, 0, Random.Range( 0.0f, 360.0f ) );
            }
        }

        //  Hidden Cell gets something special too
        if ( m_currentType == EnemyTypes.HIDDEN_VIRUS )
        {
            _InitializeHiddenCell();
        }

        // Health is set after m_currentType because _GetInitialHealth reads that field.
        _SetInitialHealth();
        // Growth starts from the prefab's scale on the first Update.
        m_isGrowing = true;
    }

    /// <summary>
    /// The value comes from m_currentType, not from the enemyType parameter. Every call in this
    /// class passes m_currentType, so the two agree. NONE falls through to 0.
    /// </summary>
    private int _GetInitialHealth( EnemyTypes enemyType )
    {
        if ( m_currentType == EnemyTypes.ALLERGEN )
        {
            return 64;
        }
        else if ( m_currentType == EnemyTypes.BACTERIA )
        {
            return 1; 
        }
        else if (m_currentType == EnemyTypes.HIDDEN_VIRUS)
        {
            return 8; 
        }
        else if (m_currentType == EnemyTypes.INVASION)
        {
            return 8; 
        }
        else if (m_currentType == EnemyTypes.PARASITE)
        {
            return 64; 
        }

        return 0;
    }

    private void _SetInitialHealth()
    {
        m_currentHealth = _GetInitialHealth( m_currentType );
    }

    #endregion

    #region Collision Handlers

    /// <summary>
    /// A battle happens only between groups that match: specific player cells (EOS, BAS) against
    /// ALLERGEN or PARASITE, or the other players against the other enemies. Any other pairing goes
    /// to the INVASION rule in the else branch.
    /// </summary>
    private void _TryBattle( CellController playerCell )
    {
        if ( _IsSpecificCell( playerCell.CellType ) == _IsSpecificCell( m_currentType ) )
        {
            int playerCellHealth = playerCell.Health;
            // Normally both sides lose the smaller of the two healths. Example: a player at 10
            // against an ALLERGEN at 64 takes 10 from each, leaving 54 and 0. A self-destruct pair
            // uses the larger health instead: BAS at 10 against ALLERGEN at 64 subtracts 64, so
            // the enemy ends at 0 and the player's -54 is clamped to 0.
            int damageReceived = Mathf.Min( playerCellHealth, m_currentHealth );

            if ( _IsSelfDestruct( playerCell.CellType, m_currentType ) )
            {
                damageReceived = Mathf.Max( playerCellHealth, m_currentHealth );
            }

            // Requiring both healths to be above zero stops an already defeated enemy from being
            // counted again on a later contact.
            if ( playerCell.Health > 0 && m_currentHealth > 0 )
            {
                //  battle!
                m_currentHealth -= damageReceived;

                if ( m_currentHealth < 0 )
                {
                    m_currentHealth = 0;
                }

                // Records one defeat, split by whether the player cell was the active one. The
                // kill itself is reported later, by _DestroyCell.
                if ( m_currentHealth <= 0 && LevelManager.Instance != null )
                {
                    if ( playerCell.IsActiveCell )
                    {
                        LevelManager.Instance.AddDefeatedActive( 1 );
                    }
                    else
                    {
                        LevelManager.Instance.AddDefeatedInactive( 1 );
                    }
                }

                playerCell.Health -= damageReceived;

                if ( playerCell.Health < 0 )
                {
                    playerCell.Health = 0;
                }

                _UpdateHealthbarScaleTarget();
            }
        }
        else
        {
            // Invasion attacks non-specific Cell
            if ( m_currentType == EnemyTypes.INVASION )
            {
                //  instant kill
                if ( playerCell.CellType == CellController.CellTypes.EOS || playerCell.CellType == CellController.CellTypes.BAS )
                {
                    // An INVASION kills an EOS or BAS cell outright and takes no damage itself.
                    // Every other mismatched pair does nothing. Enemy health is unchanged, so the
                    // bar target stays the same.
                    playerCell.Health = 0;
                    _UpdateHealthbarScaleTarget();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Pairs in which both sides are wiped out: MONO against INVASION or BACTERIA, LYMPHO against
    /// HIDDEN_VIRUS or BACTERIA, EOS against PARASITE, and BAS against ALLERGEN.
    /// </summary>
    private bool _IsSelfDestruct( CellController.CellTypes playerType, EnemyTypes enemyType )
    {
        if ( playerType == CellController.CellTypes.MONO )
        {
            if ( enemyType == EnemyTypes.INVASION || enemyType == EnemyTypes.BACTERIA )
            {
                return true;
            }
        }

        if ( playerType == CellController.CellTypes.LYMPHO )
        {
            if ( enemyType == EnemyTypes.HIDDEN_VIRUS || enemyType == EnemyTypes.BACTERIA )
            {
                return true;
            }
        }

        if ( playerType == CellController.CellTypes.EOS && enemyType == EnemyTypes.PARASITE )
        {
            return true;
        }

        if ( playerType == CellController.CellTypes.BAS && enemyType == EnemyTypes.ALLERGEN )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// EOS and BAS form the specific player group; every other player type is general.
    /// </summary>
    private bool _IsSpecificCell( CellController.CellTypes cellType )
    {
        if ( cellType == CellController.CellTypes.EOS )
        {
            return true;
        }
        else if ( cellType == CellController.CellTypes.BAS )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// This must match EnemyManager._IsSpecificCell, which splits the same two enemy groups for
    /// HasSpecificCell and HasGeneralCell.
    /// </summary>
    private bool _IsSpecificCell( EnemyTypes enemyType )
    {
        if ( enemyType == EnemyTypes.ALLERGEN )
        {
            return true;
        }
        else if ( enemyType == EnemyTypes.PARASITE )
        {
            return true;
        }

        return false;
    }

    #endregion

    #region Destroyal

    /// <summary>
    /// Initializes this Hidden Virus cell components.
    /// </summary>
    private void _InitializeHiddenCell()
    {
        // ResetHiddenCell makes this added circle collider a trigger of radius 4. The box collider
        // remains the contact collider and stays off until ShowHiddenCell finds a cell close
        // enough.
        m_circleCollider = gameObject.AddComponent<CircleCollider2D>();
        gameObject.layer = 0;

        ResetHiddenCell();
    }

    /// <summary>
    /// Despawns the cell.
    /// </summary>
    void _DestroyCell()
    {
        // Only defeated enemies report a kill, passing a per-type number to OnEnemyKilled. The
        // removal below runs either way.
        if ( m_currentHealth <= 0 && LevelManager.Instance != null && GameManager.Instance != null )
        {
            switch( m_currentType )
            {
                case EnemyTypes.ALLERGEN:
                {
                    GameManager.Instance.OnEnemyKilled( 3 ); //ALLERGEN
                    break;
                }

                case EnemyTypes.BACTERIA:
                {
                    GameManager.Instance.OnEnemyKilled( 1 ); //BACTERIA
                    break;
                }

                case EnemyTypes.HIDDEN_VIRUS:
                {
                    GameManager.Instance.OnEnemyKilled( 5 ); //VIRUS
                    break;
                }

                case EnemyTypes.INVASION:
                {
                    GameManager.Instance.OnEnemyKilled( 2 ); //INVASION
                    break;
                }

                case EnemyTypes.PARASITE:
                {
                    GameManager.Instance.OnEnemyKilled( 4 ); //PARASITE
                    break;
                }

                default:
                {
                    break;
                }
            }
        }

        if ( EnemyManager.Instance != null )
        {
            // EnemyManager drops the enemy from its list and counts before the game condition is
            // checked.
            EnemyManager.Instance.DestroyEnemy( gameObject );

            if ( PlayerManager.Instance != null )
            {
                PlayerManager.Instance.CheckGameCondition();
            }
        }
    }
    
    /// <summary>
    /// Growth is a fixed factor per frame. Once the limit is reached, the scale is pinned and
    /// m_isGrowing stops any further checks.
    /// </summary>
    void _Grow(float deltaTime)
    {
        if ( m_isGrowing )
        {
            float cellScale = transform.localScale.x;

            if ( cellScale < GROW_LIMIT )
            {
                cellScale *= GROW_SPEED;
                transform.localScale = new Vector3( cellScale, cellScale, cellScale );
            }
            else
            {
                transform.localScale = new Vector3( GROW_LIMIT, GROW_LIMIT, GROW_LIMIT );
                m_isGrowing = false;
            }
        }        
    }

    void _Shrink(float deltaTime)
    {
        // Only defeated enemies shrink. The colliders go off first, so a dying cell starts no more
        // battles.
        if ( m_currentHealth <= 0 )
        {
            //  remove only the boxColliders
            m_boxCollider.enabled = false;
            if ( m_parasiteCol != null )
            {
                m_parasiteCol.enabled = false;
            }

            float cellScale = transform.localScale.x;

            if ( cellScale > SIZE_LIMIT )
            {
                cellScale *= SHRINK_SPEED;

                transform.localScale = new Vector3( cellScale, cellScale, cellScale );

                // The sound is attempted on shrinking frames until one play succeeds.
                if ( !m_bDefeatSoundHasPlayed )
                {
                    _PlayCellDefeatSound();
                }
            }
            else
            {
                // Runs on the first frame after the scale has dropped to 0.01 or below.
                _DestroyCell();
            }
        }
    }

    #endregion

    #region Movement

    /// <summary>
    /// Needs at least two vertices for travel. Index 0 is where EnemyManager places the enemy at
    /// spawn.
    /// </summary>
    private List<Vertex> m_vertexList = new List<Vertex>();
 
    private void _Move()
    {
        if (null == m_vertexList || m_vertexList.Count < 2)
        {
            // With no usable path the enemy spins in place at speed 1, which is 180 degrees per
            // second.
            _Rotate( 1f );
            return;
        }

        // A speed of zero freezes the enemy; nothing in this class sets the speed to zero.
        if (m_speed == 0F)
        {
            return;
        }

        // Speed is reassigned every frame by type: ALLERGEN 1, BACTERIA 0.5, INVASION 0.25. Other
        // types keep the current value, which starts at 0.25.
        switch (EnemyType)
        {
            case EnemyTypes.ALLERGEN:
            {
                m_speed = 1f;
                break;
            }
            
            case EnemyTypes.BACTERIA:
            {
                m_speed = 0.5f;
                break;
            }

            case EnemyTypes.INVASION:
            {
                m_speed = 0.25f;
                break;
            }

            default:
            {
                break;
            }
        }



        // move enemies when game has begun
        if ( m_vertexList[ 0 ] !=  m_vertexList[ m_vertexList.Count - 1 ] )
        {
            // When the first and last entries differ, the list is walked back and forth. A list
            // that closes on its start goes to MoveCycle instead.
            MovePath();
        }
        else
        {
            MoveCycle();
        }
    }
 
    /// <summary>
    /// The index just left and the index being approached. Their order tells MovePath which
    /// direction it is going.
    /// </summary>
    private int m_current = 0;
    private int m_next = 1;
 
    /// <summary>
    /// Example with vertices 0 to 3: the enemy travels 0→1→2→3, then sets current 3 and next 2 and
    /// walks back 2→1→0. At 0 it restarts with 0→1.
    /// </summary>
    private void MovePath()
    {
        if (m_current < m_next)
        {
            if (Travel( m_vertexList[ m_next ].GetTransform() ))
            {
                if (m_next == m_vertexList.Count - 1)
                {
                    m_current = m_next;
                    m_next = m_current - 1;
                }
                else
                {
                    m_current++;
                    m_next++;
                }
            }
        }
        else
        {
            if (Travel( m_vertexList[ m_next ].GetTransform() ))
            {
                if (m_next == 0)
                {
                    m_current = 0;
                    m_next = 1;
                }
                else
                {
                    m_current--;
                    m_next--;
                }
            }
        }
    }
 
    /// <summary>
    /// The last entry equals the first, so on reaching it the walk restarts with next = 1, and
    /// index 0 is never a target. Example [A,B,C,A]: A→B→C→A→B and so on.
    /// </summary>
    private void MoveCycle()
    {
        if (Travel( m_vertexList[ m_next ].GetTransform() ))
        {
            if (m_next == m_vertexList.Count - 1)
            {
                m_current = 0;
                m_next = 1;
            }
            else
            {
                m_current++;
                m_next++;
            }
        }
    }
 
    /// <summary>
    /// Distance in world units per second for MoveTowards. _Rotate also uses it as the turn rate.
    /// </summary>
    private float m_speed = 0.25f;

    private bool Travel( Transform t )
    {
        // MoveTowards never overshoots and lands exactly on the target once it is within one step,
        // so the equality check below becomes true on arrival.
        transform.position = Vector3.MoveTowards( transform.position, t.position, m_speed * Time.deltaTime );
        
        _Rotate(m_speed);

        return transform.position == t.position;
    }

    /// <summary>
    /// The angle accumulates in this field and is written to the transform on each call.
    /// </summary>
    Vector3 m_eulerAngles = Vector3.zero;

    private void _Rotate(float speed)
    {
        // Turns 180 degrees per second per unit of speed, so an ALLERGEN at speed 1 turns half a
        // revolution per second. The wrap keeps z in (0, 360], so an angle of exactly 0 becomes
        // 360.
        m_eulerAngles.z += speed * Time.deltaTime * 180f;

        if (m_eulerAngles.z >= 360f)
        {
            m_eulerAngles.z -= 360f;
        }
        if (m_eulerAngles.z <= 0f)
        {
            m_eulerAngles.z += 360f;
        }
        transform.localEulerAngles = m_eulerAngles;
    }

    #endregion

    #region Hidden Virus Cell Movement

    /// <summary>
    /// Only hidden viruses react. MONO cells reveal more strongly and from farther away. At
    /// distance 0.5, a MONO gives alpha 0.1925 and enables contact, while another type gives 0. At
    /// distance 0.2, a non-MONO gives (0.5 - 0.2) × 0.15 = 0.045. Contact and the HP bar follow the
    /// same thresholds: under 1.0 for MONO, under 0.5 for others.
    /// </summary>
    public void ShowHiddenCell( float distance, bool isMonoCell )
    {
        if ( m_currentType != EnemyTypes.HIDDEN_VIRUS )
        {
            return;
        }

        if ( m_renderer != null )
        {
            Color cellColor = m_renderer.color;

            if ( isMonoCell )
            {
                cellColor.a = ( 1.0f - distance ) * 0.385f;
            }
            else
            {
                if ( distance < KILLABLE_DISTANCE )
                {
                    cellColor.a = ( KILLABLE_DISTANCE - distance ) * 0.15f;
                }
                else
                {
                    cellColor.a = 0.0f;
                }
            }

            m_renderer.color = cellColor;
        }

        // Contact and bar visibility change only when a box collider exists.
        if ( m_boxCollider != null )
        {
            if ( ( !isMonoCell && ( distance < KILLABLE_DISTANCE ) ) || ( isMonoCell && ( distance < 1.0f ) ) )
            {
                m_boxCollider.enabled = true;
                m_isHPBarVisible = true;
            }
            else
            {
                m_boxCollider.enabled = false;
                m_isHPBarVisible = false;
            }
        }
    }

    /// <summary>
    /// Makes a hidden virus fully transparent and untouchable, with no health bar, and turns its
    /// circle collider into a radius-4 trigger. Runs at creation and from Update during zooms.
    /// </summary>
    public void ResetHiddenCell()
    {
        if ( m_currentType == EnemyTypes.HIDDEN_VIRUS )
        {
            m_boxCollider.enabled = false;

            if ( m_renderer != null )
            {
                Color cellColor = m_renderer.color;
                cellColor.a = 0.0f;
                m_renderer.color = cellColor;
            }

            if ( m_circleCollider != null )
            {
                m_circleCollider.isTrigger = true;
                m_circleCollider.radius = 4.0f;
            }

            m_isHPBarVisible = false;
        }
    }

    #endregion

    #region Components

    /// <summary>
    /// NONE is the value before Initialize. EnemyManager also gives NONE a zero count.
    /// </summary>
    public enum EnemyTypes
    {
        BACTERIA = 0,
        PARASITE = 1,
        ALLERGEN = 2,
        INVASION = 3,
        HIDDEN_VIRUS = 4,
        NONE         = 5,
    }

    /// <summary>
    /// NONE means "not set" here and "either side" in EnemyManager's Has... queries.
    /// </summary>
    public enum SpawnSide
    {
        LEFT = 0,
        RIGHT = 1,
        NONE = 2,
    }

    // private variables for logic and calculations
    private CircleCollider2D m_circleCollider;
    private BoxCollider2D m_boxCollider;
    private SpriteRenderer m_renderer;

    /// <summary>
    /// True from _InitializeEnemy until _Grow reaches GROW_LIMIT.
    /// </summary>
    private bool m_isGrowing;

    private PolygonCollider2D m_parasiteCol;
    private GameSoundManager m_soundManager;
    /// <summary>
    /// Set by _PlayCellDefeatSound, and only when a sound manager exists.
    /// </summary>
    private bool m_bDefeatSoundHasPlayed = false;
    /// <summary>
    /// Null when the prefab lacks "HP/Remaining HP". Its parent is the bar root that
    /// _UpdateHealthBar positions and toggles.
    /// </summary>
    private Transform m_hpSpriteTransform;

    #endregion
}
