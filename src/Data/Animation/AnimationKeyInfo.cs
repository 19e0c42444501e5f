using System;

namespace xGameData.Animation
{
	/// <summary>
	/// One key of a clip, as listed in a controller's KeyData.
	/// </summary>
	[Serializable]
	public class AnimationKeyInfo
	{
		/// <summary>
		/// Where the key lies in one loop of the clip, 0 to 1.
		/// </summary>
		public float Percent;
		/// <summary>
		/// The key's name, which callbacks read to tell keys apart.
		/// </summary>
		public string KeyName = string.Empty;
	}
}
