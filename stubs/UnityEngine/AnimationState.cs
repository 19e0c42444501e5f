// Stand-in for the engine (UnityEngine), not the engine itself: only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// Play state of one clip; time keeps growing past the clip's length while it plays.
	/// </summary>
	public class AnimationState
	{
		private AnimationClip m_clip;

		internal bool m_bPlaying = false;

		internal AnimationState(AnimationClip clip, string name)
		{
			m_clip = clip;
			this.name = name;
			speed = 1f;
		}

		public string name { get; private set; }

		public float time { get; set; }

		public float speed { get; set; }

		public float length
		{
			get { return m_clip.length; }
		}

		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}
	}
}
