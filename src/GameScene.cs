using UnityEngine;

/// <summary>
/// The round. Creates the "Game Manager" object, which builds the round for the body part chosen in
/// the level select, drives it every frame and removes it on exit. The round itself ends through
/// PlayerManager, which returns to the level select and calls GameManager.DestroyManager.
/// </summary>
public class GameScene : Scene {
	enum State {
		NONE,
		ACTIVE,
	}

	State m_state = State.NONE;

	public GameScene() {
	}


	//
	// 初期化
	//
	public override bool IsInitialized {
		// SceneManager also builds a GameScene by type alone to remember it as the previous scene;
		// that one stays NONE and creates nothing.
		get { return m_state != State.NONE; }
	}

	public override void Initialize() {
		if(ResourceLib.CreateManager<GameManager>(ref m_gameManagerObject, GAME_MANAGER_NAME)) {
			m_gameManager = m_gameManagerObject.GetComponent<GameManager>();
			m_gameManager.Initialize();
		}

		m_state = State.ACTIVE;
	}


	public override void Update(float deltaTime) {
		// After DestroyManager the manager compares equal to null, so nothing is driven any more.
		if(m_state == State.ACTIVE && m_gameManager != null) {
			m_gameManager.UpdateManager(deltaTime);
		}
	}


	//
	// 破棄
	//
	public override void OnExit() {
		_DestroyGameManager();
	}

	protected override void _Dispose() {
		_DestroyGameManager();
	}

	void _DestroyGameManager() {
		if(m_gameManager != null) {
			m_gameManager.DestroyManager();
		}
		ResourceLib.SafeDestroy(ref m_gameManagerObject);
		m_gameManagerObject = null;
		m_gameManager = null;
	}
}
