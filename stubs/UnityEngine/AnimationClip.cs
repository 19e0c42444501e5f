// Stand-in for the engine (UnityEngine), not the engine itself: a clip is a name and a length
// (settable here, as the editor would fill it).
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}
}
