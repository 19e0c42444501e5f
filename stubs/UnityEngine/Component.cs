// Stand-in for the engine (UnityEngine), not the engine itself: only the members this project calls.
namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}
}
