// Engine stand-in (not Unity): 2D colliders and the contact messages sent each frame from their
// overlap in world space (no forces).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset = Vector2.zero;

		internal Vector2 WorldCenter { get { return transform.TransformPoint(offset); } }

		/// <summary>Half the size of the world box around the shape.</summary>
		internal virtual Vector2 Extents { get { return Vector2.zero; } }

		internal Vector2 Scale
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		public virtual bool OverlapPoint(Vector2 point)
		{
			Vector2 c = WorldCenter, e = Extents;
			return Math.Abs(point.x - c.x) <= e.x && Math.Abs(point.y - c.y) <= e.y;
		}

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
			if (ca != null && cb != null)
				return Vector2.Distance(a.WorldCenter, b.WorldCenter) <= ca.WorldRadius + cb.WorldRadius;
			if (ca != null || cb != null)
			{
				CircleCollider2D circle = ca ?? cb;
				Collider2D box = ca != null ? b : a;
				Vector2 c = circle.WorldCenter, bc = box.WorldCenter, e = box.Extents;
				Vector2 closest = new Vector2(Mathf.Clamp(c.x, bc.x - e.x, bc.x + e.x), Mathf.Clamp(c.y, bc.y - e.y, bc.y + e.y));
				return Vector2.Distance(c, closest) <= circle.WorldRadius;
			}
			Vector2 pa = a.WorldCenter, pb = b.WorldCenter, ea = a.Extents, eb = b.Extents;
			// Boxes and polygon bounds are compared axis-aligned, so a rotated object's shape does
			// not turn with it as Unity's colliders do.
			return Math.Abs(pa.x - pb.x) <= ea.x + eb.x && Math.Abs(pa.y - pb.y) <= ea.y + eb.y;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Extents
		{
			get { return new Vector2(size.x * Scale.x * 0.5f, size.y * Scale.y * 0.5f); }
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius { get { return radius * Math.Max(Scale.x, Scale.y); } }
		internal override Vector2 Extents { get { return new Vector2(WorldRadius, WorldRadius); } }

		public override bool OverlapPoint(Vector2 point)
		{
			return Vector2.Distance(point, WorldCenter) <= WorldRadius;
		}
	}

	/// <summary>Tested by the bounds of its points.</summary>
	public sealed class PolygonCollider2D : Collider2D
	{
		internal Vector2[] m_points = new Vector2[0];

		internal override Vector2 Extents
		{
			get
			{
				float x = 0, y = 0;
				foreach (Vector2 p in m_points)
				{
					x = Math.Max(x, Math.Abs(p.x));
					y = Math.Max(y, Math.Abs(p.y));
				}
				return new Vector2(x * Scale.x, y * Scale.y);
			}
		}
	}

	public class Collision2D
	{
		internal Collider2D m_collider;

		public GameObject gameObject { get { return m_collider.gameObject; } }
	}

	/// <summary>Sends OnCollisionEnter2D once when two solid colliders start to overlap, and
	/// OnTriggerStay2D each frame / OnTriggerExit2D once when a trigger is on either side.</summary>
	internal static class Contacts
	{
		const int UI_LAYER = 5;
		static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset()
		{
			s_touching = new HashSet<(Collider2D, Collider2D)>();
		}

		internal static void Step()
		{
			// Any enabled collider takes part here; in Unity contact messages need a Rigidbody2D
			// on at least one of the two objects.
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (Component c in Engine.Components)
			{
				Collider2D col = c as Collider2D;
				if (col != null && !col.m_destroyed && col.enabled && col.gameObject.activeInHierarchy)
					colliders.Add(col);
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// What the UI camera draws does not touch the world.
					if (a.gameObject == b.gameObject || (a.gameObject.layer == UI_LAYER) != (b.gameObject.layer == UI_LAYER))
						continue;
					if (Collider2D.Overlap(a, b))
						now.Add((a, b));
				}
			}
			foreach ((Collider2D a, Collider2D b) in now)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, b, "OnTriggerStay2D", true);
				}
				else if (!s_touching.Contains((a, b)))
				{
					Send(a, b, "OnCollisionEnter2D", false);
				}
			}
			foreach ((Collider2D a, Collider2D b) in s_touching)
			{
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a != null && b != null)
					Send(a, b, "OnTriggerExit2D", true);
			}
			s_touching = now;
		}

		static void Send(Collider2D a, Collider2D b, string message, bool trigger)
		{
			if (a == null || b == null)
				return;
			Engine.SendMessage(a.gameObject, message, trigger ? (object)b : new Collision2D { m_collider = b });
			if (a == null || b == null)
				return;
			Engine.SendMessage(b.gameObject, message, trigger ? (object)a : new Collision2D { m_collider = a });
		}
	}
}
