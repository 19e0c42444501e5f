/*
 * Destroys its own GameObject whenever this component is disabled.
 */
using UnityEngine;
using xGameEngine.MemCache.GameObjectCachePool;

namespace xGameEngine.FX
{
public class FXDelegate : MonoBehaviour {
	void OnDisable()
	{
		GameObject.Destroy(gameObject);
	}
}
}
