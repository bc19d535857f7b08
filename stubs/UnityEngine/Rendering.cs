// Engine stand-in (not Unity): what the game shows — sprites, renderers, text, orthographic
// cameras — with no drawing; the host prints it instead.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A placeholder image: one world unit square.</summary>
	public sealed class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Bounds b = new Bounds();
				b.center = transform.position;
				b.extents = new Vector3(System.Math.Abs(s.x) * 0.5f, System.Math.Abs(s.y) * 0.5f, 0);
				return b;
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>An orthographic camera: layer UI (5) is drawn by the camera named UICamera, every other layer by the main camera.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.gameObject.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in Engine.Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy)
						cameras.Add(c);
				}
				return cameras.ToArray();
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect,
				p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - p.y) / (2f * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
		}
	}
}
