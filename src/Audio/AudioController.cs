using System.Collections.Generic;
using UnityEngine;
using xGameUtility;

namespace xGameEngine.Audio
{
	/// <summary>
	/// Plays sounds on audio sources and remembers which sound ID each source plays.
	/// </summary>
	public class AudioController : TSingleton<AudioController>
	{
		#region private fields

		private Dictionary<AudioSource, int> m_playing = new Dictionary<AudioSource, int>();

		#endregion

		#region public Interface

		public void PlayAudio(int iSoundID, AudioSource source)
		{
			if(null == source)
				return;
			m_playing[source] = iSoundID;
			source.Play();
		}

		/// <summary>
		/// Stops the source only while it still plays that sound.
		/// </summary>
		public void StopAudioSound(AudioSource source, int iSoundID)
		{
			int iPlaying;
			if(m_playing.TryGetValue(source, out iPlaying) && iPlaying == iSoundID)
			{
				source.Stop();
				m_playing.Remove(source);
			}
		}

		#endregion
	}
}
