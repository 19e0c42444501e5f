// Stand-in for the engine (UnityEngine), not the engine itself: clips play without blending, and
// GameObject.RunFrame moves their time on.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }

		public AnimationCullingType cullingType { get; set; }

		/// <summary>
		/// The state of the named clip, or null when the Animation lacks it.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				m_states.TryGetValue(name, out state);
				return state;
			}
		}

		/// <summary>
		/// Gives the Animation a clip under newName (the editor's part); the first becomes clip.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			m_states[newName] = new AnimationState(clip, newName);
			if (this.clip == null)
				this.clip = clip;
		}

		/// <summary>
		/// Plays the clip and stops the others; a clip already playing is not rewound.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState other in m_states.Values)
			{
				if (other != state)
					Stop(other.name);
			}
			state.m_bPlaying = true;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.m_bPlaying = false;
				state.time = 0f;
			}
		}

		public void Stop()
		{
			foreach (AnimationState state in m_states.Values)
				Stop(state.name);
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.m_bPlaying;
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in m_states.Values)
			{
				if (state.m_bPlaying)
					state.time += deltaTime * state.speed;
			}
		}
	}
}
