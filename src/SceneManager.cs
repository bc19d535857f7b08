/*
 * Owns one global manager that holds the active scene and a stashed previous one. Pushing a child
 * makes the old scene its parent, NotifyExit pops back to that parent, and Update passes frame
 * time only to the active scene.
 */
using System;
using UnityEngine;

public class SceneManager : IDisposable {
	private bool m_isDisposed;
	private Scene m_currScene;
	private Scene m_prevScene;


	private SceneManager() {
	}


	//
	// インスタンスの生成/破棄
	//
	static SceneManager s_instance = null;

	public static void CreateInstance() {
		if(s_instance != null) {
			s_instance.Dispose();
		}
		s_instance = new SceneManager();
	}

	public static void DestroyInstance() {
		if(s_instance != null) {
			s_instance.Dispose();
		}
		s_instance = null;
	}

	public static SceneManager Instance {
		get { return s_instance; }
	}


	//
	// 破棄関連
	//
	public void Dispose() {
		if(m_isDisposed) {
			return;
		}

		// One level is popped first, so a child scene gets OnExit and its parent gets OnReactivate
		// before the chains are disposed.
		NotifyExit();

		var current = m_currScene;
		m_currScene = null;
		
		var prev = m_prevScene;
		m_prevScene = null;

		Scene next;
		// Each chain is walked from leaf to root, and Parent is read before Dispose clears it.
		for( ; current != null; current = next) {
			next = current.Parent;
			current.Dispose();
		}
		for( ; prev != null; prev = next) {
			next = prev.Parent;
			prev.Dispose();
		}

		s_instance = null;
		m_isDisposed = true;
	}


	public Scene CurrentScene {
		get { return m_currScene; }
	}

	public Scene PrevScene {
		get {  return m_prevScene; }
	}


	void _UpdateCurrentScene(float deltaTime) {
		if(m_currScene == null) {
			return;
		}
		m_currScene.Update(deltaTime);
	}


	//
	// シーン遷移関連
	//
	public void ReplaceCurrentScene(Scene newScene) {
		if(newScene == null) {
			return;
		}

		if(m_currScene != newScene) {
			if(m_currScene != null) {
				// The replacement inherits the old scene's place in the chain, so the hierarchy
				// depth stays the same.
				newScene.Parent = m_currScene.Parent;
				m_currScene.OnExit();
				ResourceLib.SafeDispose(ref m_currScene);
			}

			m_currScene = newScene;
			if(m_currScene.IsInitialized == false) {
				m_currScene.Initialize();
			}
		}
	}

	public void SetCurrentSceneChild(Scene child) {
		if(child == null) {
			return;
		}
		
		if(m_currScene != child) {
			child.Parent = m_currScene;

			// 前シーンは子から戻れるように保管しておく
			if(m_currScene != null) {
				// The stash is a fresh instance of the same type, built by its parameterless
				// constructor, not the active object. It is initialized only when ReturnPrevScene
				// activates it.
				m_prevScene = (Scene)Activator.CreateInstance(m_currScene.GetType());				// 型情報だけで初期化可能にする
				m_currScene.OnDeactivate();
			}
			
			m_currScene = child;
			if(m_currScene.IsInitialized == false) {
				m_currScene.Initialize();
			}
		}
	}

	public void ReturnPrevScene() {
		if(m_prevScene == null) {
			return;
		}
		
		if(m_currScene != m_prevScene) {
			// The scene being left becomes the returned scene's parent and is only deactivated, so
			// a later NotifyExit can reactivate it.
			m_prevScene.Parent = m_currScene;			// 親にしてシーンスタックを登録

			if(m_currScene != null) {
				m_currScene.OnDeactivate();
			}
			
			m_currScene = m_prevScene;
			if(m_currScene.IsInitialized == false) {
				m_currScene.Initialize();
			}
		}
	}

	
	public void NotifyExit() {
		if(m_currScene == null) {
			return;
		}

		var parent = m_currScene.Parent;
		if(parent != null) {
			m_currScene.OnExit();
			m_currScene.Dispose();
			parent.OnReactivate();
			m_currScene = parent;
		}
	}

	public void Update(float deltaTime) {
		_UpdateCurrentScene(deltaTime);
	}

	public void OnDestroy() {
		Dispose();
	}
}
