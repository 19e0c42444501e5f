// Stand-in for the engine (UnityEngine), not the engine itself: only the members this project calls.
namespace UnityEngine
{
	public static class Mathf
	{
		public static int FloorToInt(float f)
		{
			return (int)System.Math.Floor(f);
		}
	}
}
