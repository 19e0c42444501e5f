/*
 * Loads each resource path once through Resources.Load and caches the loaded original by path.
 * Every call returns a new instance, placed at the given position and set to the requested active
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;

namespace xGameEngine.MemCache.GameObjectCachePool
{
	/// <summary>
	/// Loads each resource once and keeps it; GetObject hands out new instances of it.
	/// </summary>
	public class GameObjectCacheMgr : TSingleton<GameObjectCacheMgr>
	{
		#region private fields

		private Dictionary<string, Object> m_cache = new Dictionary<string, Object>();

		#endregion

		#region public Interface

		public Object GetObject(string res, Vector3 position, bool bActive)
		{
			Object original;
			// A failed load is not cached, so each later call for that path loads and logs again.
			if(!m_cache.TryGetValue(res, out original))
			{
				original = Resources.Load(res);
				if(null == original)
				{
					Debug.LogError(string.Format("Load {0} failed", res));
					return null;
				}
				m_cache.Add(res, original);
			}
			GameObject obj = Object.Instantiate(original, position, Quaternion.identity) as GameObject;
			obj.SetActive(bActive);
			return obj;
		}

		#endregion
	}
}
