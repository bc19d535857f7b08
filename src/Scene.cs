/*
 * Base class for a scene that can sit in a chain of parent scenes. A manager drives it through
 * virtual lifecycle hooks, and subclasses override only the hooks they need.
 */
using System;
using UnityEngine;

public class Scene : IDisposable {
	protected const string GAME_MANAGER_NAME = "Game Manager";

	protected GameObject m_gameManagerObject;
	protected GameManager m_gameManager;

	private Scene m_parent;
	private bool m_isDisposed;

	public Scene() {
	}


	public Scene Parent {
		get { return m_parent; }
		set { m_parent = value; }
	}


	/// <summary>
	/// The walk starts at the direct parent, so a scene never counts as its own parent.
	/// </summary>
	public bool IsParent(Scene target) {
		for(var scene = m_parent; scene != null; scene = scene.Parent) {
			if(scene == target) {
				return true;
			}
		}
		return false;
	}

	public T FindParent<T>() where T : Scene {
		for(var scene = m_parent; scene != null; scene = scene.Parent) {
			T target = scene as T;
			if(target != null) {
				return target;
			}
		}
		return null;
	}

	public virtual bool IsInitialized {
		get { return true; }
	}

	public virtual void Initialize() {
	}

	public virtual void Update(float deltaTime) {
	}

	public virtual void OnReactivate() {
	}

	public virtual void OnDeactivate() {
	}

	public virtual void OnExit() {
	}

	protected virtual void _Dispose() {
	}

	/// <summary>
	/// Repeated calls return early, so _Dispose runs at most once per scene.
	/// </summary>
	public void Dispose() {
		if(m_isDisposed) {
			return;
		}
		_Dispose();
		m_parent = null;
		m_isDisposed = true;
	}
}
