// Engine stand-in (not Unity): Resources reads the views (plain-text prefabs, Resources/<path>.prefab)
// and the zero-byte placeholder art (Resources/<path>.png) shipped beside the programs.
//
// A view holds one object a line, indented two spaces a level: `Name | pos=x,y[,z] scale=x,y[,z]
// active=false layer=N tag=T` (an object without layer takes its parent's). A line `+Type key=value ...` at the
// indentation of the object's children adds a component to it; a value with spaces is written in quotes.
// Components: SpriteRenderer (sprite color order enabled), MeshRenderer (order),
// TextMesh (text), BoxCollider2D (size enabled), CircleCollider2D (radius),
// PolygonCollider2D (points="x,y x,y ..."), Animator (states="Name[:length[>Next]];..."
// triggers="Trigger>State;From:Trigger>State"), Animation (clips="Name:length;..."), AudioSource (length
// playOnAwake), or any script of the game by class name. `#` starts a comment line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			s_cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>A view gives its GameObject template, an image its Sprite; null when no file is there.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(Engine.ResourcesPath, path);
			if (systemTypeInstance != typeof(Sprite) && File.Exists(file + ".prefab"))
				return Cached(file + ".prefab", () => LoadView(file + ".prefab"));
			// Loading a png with the plain Object type (Load(path) or Load<Object>) gives a Sprite
			// in this stub, since Object is assignable from Sprite. Unity's Resources.Load gives
			// the texture's main asset, a Texture2D, in that case.
			if (systemTypeInstance.IsAssignableFrom(typeof(Sprite)) && File.Exists(file + ".png"))
				return LoadSprite(file + ".png");
			return null;
		}

		/// <summary>The images of the folder at that path (the frames of a sheet) in name order, or the one image there.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Engine.ResourcesPath, path);
			List<T> found = new List<T>();
			if (Directory.Exists(dir))
			{
				// Unity's LoadAll<T> returns only assets of type T. Here every png is loaded as a
				// Sprite and cast with `as T`, so for a T that is not a Sprite type each entry of
				// the array is null.
				foreach (string file in Directory.GetFiles(dir, "*.png").OrderBy(f => Regex.Replace(Path.GetFileName(f), @"\d+", m => m.Value.PadLeft(8, '0')), StringComparer.Ordinal))
					found.Add(LoadSprite(file) as T);
			}
			else if (File.Exists(dir + ".png"))
			{
				found.Add(LoadSprite(dir + ".png") as T);
			}
			return found.ToArray();
		}

		static Object Cached(string file, Func<Object> load)
		{
			Object asset;
			if (!s_cache.TryGetValue(file, out asset))
			{
				asset = load();
				s_cache[file] = asset;
			}
			return asset;
		}

		static Object LoadSprite(string file)
		{
			return Cached(file, () => new Sprite { name = Path.GetFileNameWithoutExtension(file) });
		}

		static GameObject LoadView(string file)
		{
			List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
			GameObject root = null;
			int lineNumber = 0;
			foreach (string raw in File.ReadAllLines(file))
			{
				lineNumber++;
				string line = raw.TrimEnd();
				string body = line.TrimStart();
				if (body.Length == 0 || body.StartsWith("#"))
					continue;
				int depth = (line.Length - body.Length) / 2;
				try
				{
					if (body.StartsWith("+"))
					{
						GameObject owner = stack.Last(p => p.Key < depth).Value;
						int space = body.IndexOf(' ');
						string type = space < 0 ? body.Substring(1) : body.Substring(1, space - 1);
						AddComponent(owner, type, Values(space < 0 ? "" : body.Substring(space + 1)));
						continue;
					}
					stack.RemoveAll(p => p.Key >= depth);
					int bar = body.IndexOf(" | ", StringComparison.Ordinal);
					GameObject go = new GameObject(bar < 0 ? body : body.Substring(0, bar), false);
					Dictionary<string, string> values = Values(bar < 0 ? "" : body.Substring(bar + 3));
					if (stack.Count > 0)
					{
						GameObject parent = stack[stack.Count - 1].Value;
						go.transform.m_parent = parent.transform;
						parent.transform.m_children.Add(go.transform);
						go.layer = parent.layer;
					}
					else
					{
						root = go;
					}
					SetObject(go, values);
					stack.Add(new KeyValuePair<int, GameObject>(depth, go));
				}
				catch (Exception e) when (!(e is FormatException && e.Message.StartsWith(file)))
				{
					throw new FormatException(file + ":" + lineNumber + ": " + e.Message, e);
				}
			}
			return root;
		}

		static Dictionary<string, string> Values(string text)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(text, "(\\w+)=(\"[^\"]*\"|\\S+)"))
				values[m.Groups[1].Value] = m.Groups[2].Value.Trim('"');
			return values;
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		static Vector3 V(string s, float z)
		{
			string[] p = s.Split(',');
			return new Vector3(F(p[0]), F(p[1]), p.Length > 2 ? F(p[2]) : z);
		}

		static void SetObject(GameObject go, Dictionary<string, string> values)
		{
			string v;
			if (values.TryGetValue("pos", out v))
				go.transform.localPosition = V(v, 0);
			if (values.TryGetValue("scale", out v))
				go.transform.localScale = V(v, 1);
			if (values.TryGetValue("active", out v))
				go.SetActive(bool.Parse(v));
			if (values.TryGetValue("layer", out v))
				go.layer = int.Parse(v);
			if (values.TryGetValue("tag", out v))
				go.tag = v;
		}

		static void AddComponent(GameObject go, string type, Dictionary<string, string> values)
		{
			Type t = Type.GetType("UnityEngine." + type) ?? AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType(type)).FirstOrDefault(x => x != null);
			if (t == null)
				throw new FormatException("no component type " + type);
			Component c = go.AddComponent(t);
			string v;
			if (c is Renderer)
			{
				Renderer r = (Renderer)c;
				if (values.TryGetValue("order", out v)) r.sortingOrder = int.Parse(v);
				if (values.TryGetValue("enabled", out v)) r.enabled = bool.Parse(v);
			}
			if (c is SpriteRenderer)
			{
				SpriteRenderer r = (SpriteRenderer)c;
				if (values.TryGetValue("sprite", out v)) r.sprite = Resources.Load<Sprite>(v);
				if (values.TryGetValue("color", out v))
				{
					float[] p = v.Split(',').Select(F).ToArray();
					r.color = new Color(p[0], p[1], p[2], p.Length > 3 ? p[3] : 1);
				}
			}
			if (c is TextMesh && values.TryGetValue("text", out v))
				((TextMesh)c).text = v;
			if (c is Behaviour && values.TryGetValue("enabled", out v))
				((Behaviour)c).enabled = bool.Parse(v);
			if (c is Collider2D)
			{
				Collider2D col = (Collider2D)c;
				if (values.TryGetValue("size", out v)) ((BoxCollider2D)c).size = V(v, 0);
				if (values.TryGetValue("radius", out v)) ((CircleCollider2D)c).radius = F(v);
				if (values.TryGetValue("points", out v))
					((PolygonCollider2D)c).m_points = v.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => (Vector2)V(p, 0)).ToArray();
			}
			if (c is Animator)
			{
				Animator a = (Animator)c;
				foreach (string s in Split(values, "states"))
				{
					Match m = Regex.Match(s, "^([^:>]+)(?::([0-9.]+))?(?:>(.+))?$");
					a.m_states.Add(new Animator.State { Name = m.Groups[1].Value, Length = m.Groups[2].Success ? F(m.Groups[2].Value) : 0, Next = m.Groups[3].Success ? m.Groups[3].Value : null });
				}
				foreach (string s in Split(values, "triggers"))
				{
					Match m = Regex.Match(s, "^(?:([^:>]+):)?([^:>]+)>(.+)$");
					a.m_transitions.Add(new Animator.Transition { From = m.Groups[1].Success ? m.Groups[1].Value : null, Trigger = m.Groups[2].Value, To = m.Groups[3].Value });
				}
			}
			if (c is Animation)
			{
				Animation a = (Animation)c;
				foreach (string s in Split(values, "clips"))
				{
					string[] p = s.Split(':');
					a.m_clips.Add(new KeyValuePair<string, float>(p[0], F(p[1])));
				}
			}
			if (c is AudioSource)
			{
				AudioSource s = (AudioSource)c;
				s.clip = new AudioClip { name = go.name, m_length = values.TryGetValue("length", out v) ? F(v) : 0 };
				if (values.TryGetValue("playOnAwake", out v)) s.playOnAwake = bool.Parse(v);
			}
		}

		static IEnumerable<string> Split(Dictionary<string, string> values, string key)
		{
			string v;
			if (!values.TryGetValue(key, out v))
				return new string[0];
			return v.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());
		}
	}
}
