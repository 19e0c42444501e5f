// Stand-in for the engine (UnityEngine), not the engine itself: translation and scale only;
// rotations are stored and not applied.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Transform m_parent = null;
		private List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (m_parent != null)
					m_parent.m_children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// Unlike Unity, which applies parent rotations, this stub ignores rotation: world
			// position is the parent's position plus localPosition multiplied by the parent's
			// lossyScale, axis by axis.
			get { return m_parent == null ? localPosition : m_parent.position + _Scale(m_parent.lossyScale, localPosition, false); }
			set { localPosition = m_parent == null ? value : _Scale(m_parent.lossyScale, value - m_parent.position, true); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : _Scale(m_parent.lossyScale, localScale, false); }
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		private static Vector3 _Scale(Vector3 scale, Vector3 v, bool bDivide)
		{
			if (bDivide)
				return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
			return new Vector3(v.x * scale.x, v.y * scale.y, v.z * scale.z);
		}
	}
}
