// Engine stand-in (not Unity): the player loop the host drives — one Step a frame runs Start,
// Update, contacts, animation and audio, then the deferred destroys; Shutdown sends OnApplicationQuit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> s_objects = new List<GameObject>();
		static List<Component> s_components = new List<Component>();
		static List<Object> s_toDestroy = new List<Object>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		public static string DataPath = Directory.GetCurrentDirectory();
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static int ScreenWidth = 1280;
		public static int ScreenHeight = 720;
		public static bool QuitRequested;
		/// <summary>What SystemInfo.deviceUniqueIdentifier answers: by default stable for this machine and user.</summary>
		public static string DeviceId = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(
			System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
		/// <summary>Where Debug output and what the stand-ins do is written; the console unless the host says otherwise.</summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>Every live object of the scene, in creation order.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { return s_objects.FindAll(o => !o.m_destroyed); }
		}

		internal static IEnumerable<Component> Components
		{
			get { return s_components; }
		}

		public static void Print(string message)
		{
			Output(message);
		}

		/// <summary>Forgets every object and setting of a previous run, so a new one can start.</summary>
		public static void Reset(int seed)
		{
			s_objects = new List<GameObject>();
			s_components = new List<Component>();
			s_toDestroy = new List<Object>();
			QuitRequested = false;
			Time.time = 0;
			Time.deltaTime = 0;
			Random.InitState(seed);
			Input.Reset();
			Contacts.Reset();
			Resources.ClearCache();
			Social.Active = null;
		}

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void Register(Component c)
		{
			s_components.Add(c);
		}

		internal static void Awake(Component c)
		{
			c.m_awoken = true;
			SendTo(c, "Awake", null);
			c.OnEngineEnable();
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (obj is Transform)
			{
				Print("Error: Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
				return;
			}
			if (!ReferenceEquals(obj, null) && !obj.m_destroyed && !s_toDestroy.Contains(obj))
				s_toDestroy.Add(obj);
		}

		/// <summary>One frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Component c in s_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed || !b.m_awoken || !b.enabled || !b.gameObject.activeInHierarchy)
					continue;
				if (!b.m_started)
				{
					b.m_started = true;
					SendTo(b, "Start", null);
					if (b.m_destroyed || !b.enabled || !b.gameObject.activeInHierarchy)
						continue;
				}
				SendTo(b, "Update", null);
			}
			Contacts.Step();
			foreach (Component c in s_components.ToArray())
			{
				if (!c.m_destroyed && c.gameObject.activeInHierarchy)
					c.EngineUpdate(deltaTime);
			}
			DestroyPending();
			Input.EndFrame();
		}

		static void DestroyPending()
		{
			while (s_toDestroy.Count > 0)
			{
				List<Object> pending = s_toDestroy;
				s_toDestroy = new List<Object>();
				foreach (Object obj in pending)
				{
					GameObject go = obj as GameObject;
					if (go != null)
						DestroyObject(go, true);
					else if (obj is Component && !obj.m_destroyed)
						DestroyComponent((Component)obj);
					else
						obj.m_destroyed = true;
				}
			}
			s_objects.RemoveAll(o => o.m_destroyed);
			s_components.RemoveAll(c => c.m_destroyed);
		}

		static void DestroyObject(GameObject go, bool detach)
		{
			if (go.m_destroyed)
				return;
			foreach (Transform child in go.transform.m_children.ToArray())
				DestroyObject(child.gameObject, false);
			foreach (Component c in go.m_components.ToArray())
				DestroyComponent(c);
			go.m_destroyed = true;
			if (detach && go.transform.m_parent != null)
				go.transform.m_parent.m_children.Remove(go.transform);
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_awoken)
				SendTo(c, "OnDestroy", null);
			c.m_destroyed = true;
			if (!(c is Transform))
				c.gameObject.m_components.Remove(c);
		}

		/// <summary>The end of play: OnApplicationQuit to every behaviour, then everything is destroyed.</summary>
		public static void Shutdown()
		{
			foreach (Component c in s_components.ToArray())
			{
				if (!c.m_destroyed && c.m_awoken)
					SendTo(c, "OnApplicationQuit", null);
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.m_parent == null)
					ScheduleDestroy(go);
			}
			DestroyPending();
		}

		/// <summary>What an object shows: its sprite, text, colour alpha, animator state, animation and sounds playing.</summary>
		public static string Describe(GameObject go)
		{
			List<string> shown = new List<string>();
			foreach (Component c in go.m_components)
			{
				SpriteRenderer sr = c as SpriteRenderer;
				if (sr != null && sr.enabled)
					shown.Add("sprite=" + (sr.sprite == null ? "none" : sr.sprite.name) + (sr.color.a < 1 ? " alpha=" + sr.color.a.ToString("0.##") : ""));
				if (c is TextMesh)
					shown.Add("text=\"" + ((TextMesh)c).text + "\"");
				if (c is Animator && ((Animator)c).m_states.Count > 0)
					shown.Add("state=\"" + ((Animator)c).GetCurrentAnimatorStateInfo(0).m_name + "\"");
				if (c is Animation && ((Animation)c).isPlaying)
					shown.Add("playing=" + ((Animation)c).PlayingClip);
				if (c is AudioSource && ((AudioSource)c).isPlaying)
					shown.Add("sound=" + ((AudioSource)c).clip.name + " volume=" + ((AudioSource)c).volume.ToString("0.##"));
			}
			return string.Join(" ", shown);
		}

		/// <summary>A message to every script on the object, as the engine sends contacts.</summary>
		internal static void SendMessage(GameObject go, string message, object argument)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_destroyed)
					SendTo(c, message, argument);
			}
		}

		static void SendTo(Component c, string message, object argument)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(c.GetType(), message);
			MethodInfo method;
			if (!s_messages.TryGetValue(key, out method))
			{
				for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == message && m.GetParameters().Length == (argument == null ? 0 : 1))
						{
							method = m;
							break;
						}
					}
				}
				s_messages[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(c, argument == null ? null : new object[] { argument });
			}
			catch (TargetInvocationException e)
			{
				// As in the engine, an exception in one script is logged and the frame goes on.
				Print("Exception: " + e.InnerException);
			}
		}
	}
}
