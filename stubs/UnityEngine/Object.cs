// Stand-in for the engine (UnityEngine), not the engine itself: only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// Base of engine objects. A destroyed object compares equal to null, as in the engine.
	/// </summary>
	public class Object
	{
		internal bool m_bDestroyed = false;

		public string name { get; set; }

		/// <summary>
		/// Destroys a GameObject at once (the engine waits for the frame's end).
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
				go.DestroyNow();
		}

		/// <summary>
		/// A new GameObject with the original's name and the given place; the placeholder prefabs
		/// hold nothing else to copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = new GameObject(original.name + "(Clone)");
			go.transform.position = position;
			go.transform.localRotation = rotation;
			return go;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (ReferenceEquals(a, null))
				return b.m_bDestroyed;
			if (ReferenceEquals(b, null))
				return a.m_bDestroyed;
			return false;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}
	}
}
