// Engine stand-in (not Unity): the object model the game's code runs on — Object with
// destroyed-equals-null, GameObject with components, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string m_name = "";
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && ReferenceEquals(o, null))
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>Destroyed at the end of the current frame, with OnDestroy.</summary>
		public static void Destroy(Object obj)
		{
			Engine.ScheduleDestroy(obj);
		}

		/// <summary>A deep copy of a GameObject hierarchy (or of the object holding a component), named "name(Clone)".</summary>
		public static Object Instantiate(Object original)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			// Any Object other than a GameObject or a Component fails this cast and throws here;
			// Unity also clones other objects, such as materials.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = GameObject.Clone(source, null, true);
			copy.name = source.name + "(Clone)";
			copy.AwakeHierarchy(true);
			if (original is Component)
				return copy.m_components[source.m_components.IndexOf((Component)original)];
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>() where T : class
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		/// <summary>Copies the values of this component onto a new one of the same type.</summary>
		internal virtual Component CloneOnto(GameObject target)
		{
			// A memberwise copy: a field that refers to an object inside the source hierarchy
			// still refers to that original in the copy, whereas Unity's Instantiate redirects
			// such references to their clones.
			Component copy = (Component)MemberwiseClone();
			copy.m_gameObject = target;
			copy.m_awoken = false;
			copy.m_started = false;
			copy.m_destroyed = false;
			return copy;
		}

		/// <summary>Engine components hook here to react when their object becomes active.</summary>
		internal virtual void OnEngineEnable()
		{
		}

		/// <summary>Engine components (animation, audio) advance with time here.</summary>
		internal virtual void EngineUpdate(float deltaTime)
		{
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			// Setting it only stores the flag; Unity also calls OnEnable or OnDisable when the
			// value changes on an active object.
			set { m_enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		private readonly Transform m_transform;
		private bool m_activeSelf = true;
		/// <summary>False for the templates Resources loads: they are never awoken, updated or found.</summary>
		internal bool m_inScene;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_inScene = inScene;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (inScene)
				Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parent)
				{
					if (!t.gameObject.m_activeSelf)
						return false;
				}
				return true;
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			m_activeSelf = value;
			if (value)
				AwakeHierarchy(true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.m_gameObject = this;
			m_components.Add(component);
			if (m_inScene)
			{
				Engine.Register(component);
				if (activeInHierarchy)
					Engine.Awake(component);
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T)
					return c as T;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			_CollectInChildren(found);
			return found.ToArray();
		}

		void _CollectInChildren<T>(List<T> found) where T : class
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T)
					found.Add(c as T);
			}
			foreach (Transform child in m_transform.m_children)
				child.gameObject._CollectInChildren(found);
		}

		/// <summary>The first active object in the scene with that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects)
			{
				// Only a whole name matches here; Unity's Find also takes a path with '/' and
				// walks the hierarchy by it.
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		/// <summary>Awakes the components of every active object of this hierarchy that have not been awoken;
		/// when it has just been activated, the others are told they are enabled again.</summary>
		internal void AwakeHierarchy(bool activated)
		{
			if (!m_inScene || !activeInHierarchy)
				return;
			foreach (Component c in m_components.ToArray())
			{
				if (!c.m_awoken)
					Engine.Awake(c);
				else if (activated)
					c.OnEngineEnable();
			}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf)
					child.gameObject.AwakeHierarchy(activated);
			}
		}

		internal static GameObject Clone(GameObject source, Transform parent, bool inScene)
		{
			GameObject copy = new GameObject(source.name, inScene);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_activeSelf = source.m_activeSelf;
			copy.m_transform.CopyLocal(source.m_transform);
			copy.m_transform.m_parent = parent;
			if (parent != null)
				parent.m_children.Add(copy.m_transform);
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component cc = c.CloneOnto(copy);
				copy.m_components.Add(cc);
				if (inScene)
					Engine.Register(cc);
			}
			foreach (Transform child in source.m_transform.m_children)
			{
				if (!child.m_destroyed)
					Clone(child.gameObject, copy.m_transform, inScene);
			}
			return copy;
		}
	}
}
