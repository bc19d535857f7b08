// Engine stand-in (not Unity): the Transform hierarchy with local and world position, rotation
// about z and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition = Vector3.zero;
		private float m_localAngle;
		private Vector3 m_localScale = new Vector3(1, 1, 1);

		internal void CopyLocal(Transform other)
		{
			m_localPosition = other.m_localPosition;
			m_localAngle = other.m_localAngle;
			m_localScale = other.m_localScale;
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(0, 0, m_localAngle); }
			// Only the z angle of the quaternion is kept in this stub, so any x or y rotation is
			// dropped, unlike Unity, which stores the full rotation.
			set { m_localAngle = value.m_angle; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			// The x and y of the angles are ignored here, while Unity applies all three Euler
			// angles.
			set { m_localAngle = value.z; }
		}

		float WorldAngle
		{
			get { return m_parent == null ? m_localAngle : m_parent.WorldAngle + m_localAngle; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(0, 0, WorldAngle); }
			set { m_localAngle = value.m_angle - (m_parent == null ? 0 : m_parent.WorldAngle); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>The product of the scales down the hierarchy.</summary>
		public Vector3 lossyScale
		{
			get
			{
				if (m_parent == null)
					return m_localScale;
				Vector3 p = m_parent.lossyScale;
				return new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z);
			}
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 local)
		{
			Vector3 s = lossyScale;
			Vector3 scaled = new Vector3(local.x * s.x, local.y * s.y, local.z * s.z);
			return position + Quaternion.RotateZ(scaled, WorldAngle);
		}

		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 s = lossyScale;
			Vector3 d = Quaternion.RotateZ(world - position, -WorldAngle);
			return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
		}

		static float Div(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 worldPos = position;
				float worldAngle = WorldAngle;
				Vector3 worldScale = lossyScale;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				position = worldPos;
				m_localAngle = worldAngle - (value == null ? 0 : value.WorldAngle);
				Vector3 ps = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
				if (value != null)
					gameObject.AwakeHierarchy(false);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			// The x and y angles are ignored in this stub. Unity's Rotate turns the transform
			// about all three axes.
			m_localAngle += zAngle;
		}

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(float x, float y, float z)
		{
			position = position + Quaternion.RotateZ(new Vector3(x, y, z), WorldAngle);
		}

		/// <summary>A descendant by name, or by a path of names joined with '/'; inactive ones too.</summary>
		public Transform FindChild(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (!child.m_destroyed && child.gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.FindAll(c => !c.m_destroyed).GetEnumerator();
		}
	}
}
