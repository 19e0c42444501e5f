// Stand-in for the engine (UnityEngine), not the engine itself: only the members this project calls,
// and RunFrame, the stand-in's own way to run one frame.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		private static List<GameObject> s_live = new List<GameObject>();

		private List<Component> m_components = new List<Component>();
		private bool m_bActive = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			s_live.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf
		{
			get { return m_bActive; }
		}

		/// <summary>
		/// Switching an active object off calls OnDisable on its enabled behaviours.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_bActive && !value)
				_Broadcast("OnDisable", null, true);
			m_bActive = value;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_components)
			{
				if (c is T)
					return c as T;
			}
			return null;
		}

		/// <summary>
		/// Adds a new component and calls its Awake, private too, as the engine does.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = name;
			m_components.Add(c);
			_Invoke(c, "Awake", null);
			return c;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			_Collect(found);
			return found.ToArray();
		}

		/// <summary>
		/// Calls the named method, public or private, on each MonoBehaviour, with value.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!_Broadcast(methodName, value, false) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// The stand-in's own, not the engine's: runs one frame. Calls Update on every enabled
		/// MonoBehaviour of the live, active objects, then adds deltaTime x speed to the time of
		/// every playing AnimationState of their enabled Animations.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			foreach (GameObject go in s_live.ToArray())
			{
				if (!go.m_bDestroyed && go.m_bActive)
					go._Broadcast("Update", null, true);
			}
			foreach (GameObject go in s_live.ToArray())
			{
				foreach (Animation anim in go.m_components.FindAll(c => c is Animation))
				{
					if (go.m_bActive && anim.enabled)
						anim.Advance(deltaTime);
				}
			}
		}

		/// <summary>
		/// Calls OnDisable then OnDestroy once, destroys the children and leaves the scene; a call
		/// from inside those finds the object already destroyed.
		/// </summary>
		internal void DestroyNow()
		{
			m_bDestroyed = true;
			if (m_bActive)
				_Broadcast("OnDisable", null, true);
			_Broadcast("OnDestroy", null, false);
			while (transform.childCount > 0)
				Destroy(transform.GetChild(0).gameObject);
			transform.parent = null;
			s_live.Remove(this);
		}

		private void _Collect<T>(List<T> found) where T : class
		{
			foreach (Component c in m_components)
			{
				if (c is T)
					found.Add(c as T);
			}
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).gameObject._Collect(found);
		}

		private bool _Broadcast(string methodName, object value, bool bEnabledOnly)
		{
			bool bReceived = false;
			foreach (Component c in m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && (mb.enabled || !bEnabledOnly))
					bReceived |= _Invoke(mb, methodName, value);
			}
			return bReceived;
		}

		private static bool _Invoke(Component target, string methodName, object value)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return false;
			method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
			return true;
		}
	}
}
