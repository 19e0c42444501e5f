/*
 * Plays configured effects by ID and keeps their actors pooled. The constructor loads the effect
 * table and sets Enable from whether it loaded. PlayEffectImp looks up an entry, filters it by
 * FXBaddish and target rules, takes an actor from the per-ID CachePool and plays it, then
 * positions, parents, scales and sets the animation speed of the spawned object before listing it
 * as active. Update ticks every active actor each frame and returns stopped ones to their pool
 * through _RemoveFX, which RemoveLoopEffect also uses for effects that never stop on their own.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using xGameData.FX;

using xGameUtility;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility.Helper;


namespace xGameEngine.FX
{
	public class FXController
		: TSingleton<FXController>
		, IDisposable
	{

		#region private fields 

		private FXDataObject m_data;
		private List<FXActor> m_activeFX = new List<FXActor>();

		/// <summary>
		/// One pool per effect ID, holding actors between plays.
		/// </summary>
		private Dictionary<int ,CachePool<FXActor>> m_dicPool = new Dictionary<int, CachePool<FXActor>>();
		
		//remove list
		private List<FXActor> m_removeList = new List<FXActor>();

		#endregion

		public FXController()
		{
			m_data = FS.LoadConfigInstance("configs/Fx/FXData") as FXDataObject;
			if(null == m_data)
			{
				Enable = false;
			}
			else
			{
				Enable = true;
			}
		}
		
		/////////////////////////////////////////////////////////////

		#region 属性

		public bool Enable{
			get;set;
		}

		public FXData.FXBadd FXBaddish { get; set; }

		#endregion
		/////////////////////////////////////////////////////////////

		#region public Interface

		public FXData GetData(int ID)
		{
			if(null == m_data)
				return null;
			return m_data.GetData(ID);
		}

		public void Update(float fElapseTime)
		{
			// Stopped actors are collected first and removed after the loop, because _RemoveFX
			// takes them out of m_activeFX and would shift indices mid-iteration.
			for(int i=0;i<m_activeFX.Count;i++)
			{
				m_activeFX[i].Update(fElapseTime);
				
				if(m_activeFX[i].State == FXActor.EFXState.FX_ACTOR_STATE_STOP)
				{
					m_removeList.Add(m_activeFX[i]);
				}
			}
			
			for(int i=0;i<m_removeList.Count;i++)
			{
				// _RemoveFX stops each one, takes it out of m_activeFX and pushes it back to its pool.
				_RemoveFX(m_removeList[i]);
			}
			m_removeList.Clear();
		}

		public FXActor PlayEffect(int iEffectID, FXParam param, out float playTime)
		{
			// param goes back to its pool after the call, so the caller must not use it
			// afterwards; PlayEffectImp leaves it alone.
			FXActor actor = PlayEffectImp(iEffectID, param, out playTime);
			TPoolClass<FXParam>.Recycle(param);
			return actor;
		}

		public FXActor PlayEffectImp(int iEffectID, FXParam param, out float playTime)
		{
			playTime = 0f;
			
			if(!Enable || m_data == null){
                Debug.LogError("Invalid m_data");
				return null;
            }

			if(param == null){
                Debug.LogError("Invalid effect play param");
				return null;
            }

			FXData data = m_data.GetData(iEffectID);
			if(data == null)
				return null;

			// Entries whose Baddish exceeds the current FXBaddish setting are skipped and return
			// null.
			if (data.Baddish > FXBaddish)
			{
				return null;
			}
			
			if( data.FxType == FXData.EffectType.HUDTEXT && param.targetTrans != null)
			{
				// HUD text effects spawn nothing; the target receives the effect name and the call
				// returns null. With no target the check below refuses them.
				param.targetTrans.gameObject.SendMessage("OnHUDTextEffect",data.Name,SendMessageOptions.DontRequireReceiver);
				return null;
			}
			
			// Only ground effects, with bind node Dummy_ground, may play without a target
			// transform; they start at param.loc.
			if(data.BindNodeName != "Dummy_ground" && param.targetTrans == null)
			{
				Debug.LogError(string.Format("Invalid actor param {0} during play effect", iEffectID));
				return null;
			}
			
			// PlayTime is in milliseconds: 2000 plays for 2.0 seconds, and -1 passes a lifetime of
			// -0.001 with looping on, so the actor runs until removed.
			playTime = data.PlayTime;
			
			Vector3 pos = param.loc;
			Transform trans = null;

			if (data.BindNodeName != "Dummy_ground")
			{
				trans = _FindPlayPosition(data, param.targetTrans);
				if (trans == null)
				{
					Debug.LogError("Invalid trans");
					return null;
				}
				pos = trans.position;
			}
			
			// Pops a pooled actor for this ID or creates one at pos.
			FXActor fx = _FindFX(iEffectID, pos, param.iQuality);
			if(fx == null)
			{
				Debug.LogError(string.Format("Find {0} fx failed", iEffectID));
				return null;
			}

			// On failure the actor goes back to its pool; the list removal inside _RemoveFX does
			// nothing, as it was never added.
			if(!fx.Play(playTime/1000f, data.Sound,( data.PlayTime == -1f),param.audioSource))
			{
				Debug.LogError(string.Format("Play {0} fx failed", iEffectID));
				_RemoveFX(fx);
				return null;
			}
			if(fx.gameObject == null)
			{
				Debug.LogError(string.Format("gameobject {0} fx failed", iEffectID));
				_RemoveFX(fx);
				return null;
			}

			if( data.BindNodeName == "Dummy_ground" )
			{
				// Ground effects are placed on the target after spawning; with no target they go to
				// param.loc, as a pooled actor spawns where it was first made.
				trans = _FindPlayPosition(data, param.targetTrans);
				fx.gameObject.transform.position = trans != null ? trans.position : pos;
				fx.gameObject.transform.localRotation = Quaternion.identity;
			}
			else
			{
				// Bound effects follow the node as its child; unbound ones only start at its
				// position.
				if(data.FxIsBind)
				{
					fx.gameObject.transform.parent = trans;
					fx.gameObject.transform.localPosition = Vector3.zero;
					fx.gameObject.transform.localRotation = Quaternion.identity;
				}
				else
				{
					fx.gameObject.transform.position = trans.position;
					fx.gameObject.transform.localRotation = Quaternion.identity;
				}
			}

			fx.gameObject.transform.localScale = Vector3.one;
			// Scale and iScale are fixed-point values sharing a 10000 divisor, e.g. 100 *
			// 100 * 1.0 / 10000 = 1.0. A ground effect with no target takes no target scale.
			float fTargetScale = param.targetTrans != null ? param.targetTrans.lossyScale.x : 1f;
			float fScale = (data.Scale * param.iScale * fTargetScale / 10000.0f);
			fx.gameObject.SendMessage("SetScale",fScale,SendMessageOptions.DontRequireReceiver);

			// Each legacy Animation's default clip runs at fAnimSpeed, and SetSpeed lets other
			// receivers on the object match it.
			Animation[] anims = fx.gameObject.GetComponentsInChildren<Animation>();
			for (int i = 0; i != anims.Length; ++i)
			{
				if(anims[i].clip != null)
					anims[i][anims[i].clip.name].speed = param.fAnimSpeed;
			}
			fx.gameObject.SendMessage("SetSpeed", param.fAnimSpeed, SendMessageOptions.DontRequireReceiver);

			m_activeFX.Add(fx);

			return fx;
		}

		/// <summary>
		/// Loop effects never stop by lifetime, so callers return them here; non-loop ones can be
		/// returned early the same way.
		/// </summary>
		public void RemoveLoopEffect(FXActor fx)
		{
			_RemoveFX(fx);
		}
		
		#endregion
		/////////////////////////////////////////////////////////////

		#region IDisposable

		public void Dispose ()
		{
			// Pools hold only the actors that are not active, so each actor is disposed once.
			foreach(KeyValuePair<int ,CachePool<FXActor>> kv in m_dicPool){
				kv.Value.Dispose();
			}
			m_dicPool.Clear();

			for(int i=0;i<m_activeFX.Count;i++){
				m_activeFX[i].Dispose();
			}
			m_activeFX.Clear();

			for(int i=0;i<m_removeList.Count;i++){
				m_removeList[i].Dispose();
			}
			m_removeList.Clear();
		}
		
		#endregion
		/////////////////////////////////////////////////////////////

		#region private methods

		private Transform _FindPlayPosition(FXData data, Transform targetTrans)
		{
			// Empty bind node names and ground effects use the target itself, which may be null;
			// otherwise the named node is looked up under the target, falling back to the target
			// when it is not found.
			if( data.BindNodeName == string.Empty)
				return targetTrans;
			
			if(data.BindNodeName == "Dummy_ground")
				return targetTrans;
			
			if(targetTrans == null)
				return null;
			
			Transform trans = xGameObjectUtility.FindTransform(targetTrans, data.BindNodeName);
			if( trans == null)
			{
				trans = targetTrans;
			}

			return trans;
		}

		private FXActor _FindFXWithoutCreate(int iID)
		{
			CachePool<FXActor> pool;
			if(m_dicPool.TryGetValue(iID,out pool)){
				return pool.Pop();
			}
			return null;
		}
		
		private FXActor _FindFX(int ID ,Vector3 initPosition, int quality)
		{
			// Reuses an actor when its pool returns one; otherwise builds a stopped actor from the
			// config path at initPosition and passes it through a new pool registered for the ID.
			FXActor fx = _FindFXWithoutCreate(ID);
			if(fx != null)
				return fx;
			
			if(m_data == null)
				return null;

			FXData data = m_data.GetData(ID);
			if(data == null)
				return null;           
			
			fx = new FXActor(ID,data.ResPath,initPosition);
			fx.Stop();
			
			CachePool<FXActor> pool = new CachePool<FXActor>();
			
			pool.Push(fx);
			m_dicPool.Add(ID,pool);
			
			return pool.Pop();
		}

		private void _RemoveFX(FXActor fx)
		{
			// Stop destroys the object, so a pooled actor carries no GameObject; an unknown ID is
			// logged and the actor is only dropped from the active list.
			fx.Stop();

			CachePool<FXActor> pool;
			if(m_dicPool.TryGetValue(fx.ID,out pool)){
				pool.Push(fx);
			}else{
				Debug.LogError(string.Format("Invalid fx {0}",fx.ID));
			}
			
			m_activeFX.Remove(fx);
		}

		#endregion

	}

}
