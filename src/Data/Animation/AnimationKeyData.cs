using System;
using System.Collections;
using System.Collections.Generic;

namespace xGameData.Animation
{
	/// <summary>
	/// The keys of one clip.
	/// </summary>
	[Serializable]
	public class AnimationKeyData
	{
		public string AnimName = string.Empty;
		public List<AnimationKeyInfo> KeyInfos = new List<AnimationKeyInfo>();

		/// <summary>
		/// The distinct key percents, in rising order.
		/// </summary>
		public IList<float> GetAllKeyPercent()
		{
			List<float> percents = new List<float>();
			for(int i=0;i<KeyInfos.Count;i++)
			{
				if(!percents.Contains(KeyInfos[i].Percent))
					percents.Add(KeyInfos[i].Percent);
			}
			percents.Sort();
			return percents;
		}

		/// <summary>
		/// The key infos at that percent, in list order.
		/// </summary>
		public IEnumerator GetKeyInfosByPercent(float fPercent)
		{
			for(int i=0;i<KeyInfos.Count;i++)
			{
				if(KeyInfos[i].Percent == fPercent)
					yield return KeyInfos[i];
			}
		}
	}
}
