/*
 * Skeleton scene whose state enum also serves as its initialization flag. Showing the start page
 * marks the scene active, hiding it marks it inactive, and Escape is checked only while active.
 */
using UnityEngine;

public class SceneTemplate : Scene {
	enum State {
		NONE,
		ACTIVE,		// 刺してる
		INACTIVE,	// 刺してるが別シーン に 更新中
	}
	enum Page {
		START,
	};


	State m_state;
	Page m_currPage;
	float m_aspectRatio;

	public SceneTemplate() {
	}


	//
	// 初期化
	//
	public override bool IsInitialized {
		// The state is NONE only before the first Initialize. Later hides set it to INACTIVE, not
		// NONE, so the manager never initializes the scene twice.
		get { return m_state != State.NONE; }
	}

	public override void Initialize() {
		var main = Main.Instance;
		// Main.Instance must already exist when this scene is initialized.
		m_aspectRatio = main.CameraAspectRatio;

		_ShowMainScreen();
	}

	void _InitializeStartPage() {
		_InitializeSettings();
	}

	void _InitializeSettings() {
	}

	void _FinalizeStartPage() {
	}


	//
	// 破棄/復帰
	//
	public override void OnDeactivate() {
		_HideMainScreen();
	}

	public override void OnReactivate() {
		_ShowMainScreen();
	}

	void _ShowMainScreen() {
		_InitializeStartPage();
		m_state = State.ACTIVE;
	}

	void _HideMainScreen() {
		_FinalizeStartPage();
		m_state = State.INACTIVE;
	}


	public override void Update(float deltaTime) {
		if(Input.GetKeyDown(KeyCode.Escape) && m_state == State.ACTIVE) {
			switch(m_currPage) {
			case Page.START:
				break;
			default:
				break;
			}
		}

		switch(m_state) {
		case State.ACTIVE:
			break;
		}
	}
}
