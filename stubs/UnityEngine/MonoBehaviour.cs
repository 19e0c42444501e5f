// Stand-in for the engine (UnityEngine), not the engine itself: only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// Script base: Awake, Update, OnDisable, OnDestroy and messages are found by name, as the
	/// engine does.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
	}
}
