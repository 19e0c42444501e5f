/*
 * Wraps one pooled visual effect: an ID, a resource path and a spawn position, plus the GameObject
 * and optional sound that a play call starts. Play first stops any previous run, fetches a fresh
 * object from the GameObject cache, makes sure it carries an FXDelegate and records a lifetime in
 * seconds. Update counts that lifetime down and calls Stop when it runs out, unless the effect
 * loops or the lifetime is negative. Stop destroys the object and halts the sound, leaving the
 * actor reusable with only its ID, path and position.
 */
using UnityEngine;
using System;

using xGameUtility;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameEngine.Audio;


namespace xGameEngine.FX
{
	public class FXActor
		:TPoolClassDebug<FXParam>
		,IClone<FXActor>
		,IDisposable
		,IClear
	{

		#region constructor
		
		public FXActor(){} 
		
		public FXActor(int iD, string res, Vector3 position)
		{
			Init(iD,res,position);
		}

		/////////////////////////////////////////////////////////////

		public void Init(int iD, string res, Vector3 position)
		{
			m_iD = iD;
			m_strRes = res;
			m_InitPosition = position;
			m_AudioID = 0;
			m_AudioSource = null;
		}

		/////////////////////////////////////////////////////////////

		public void Clear()
		{
		}

		/////////////////////////////////////////////////////////////
		#endregion
		/////////////////////////////////////////////////////////////

		#region public enum

		public enum EFXState
		{
			FX_ACTOR_STATE_ALIVE,	
			FX_ACTOR_STATE_STOP,	
		}

		#endregion
		/////////////////////////////////////////////////////////////

		#region property 

		public EFXState State{
			get{ return m_state;}
		}

		public GameObject gameObject{
			get{ return m_gameObject;}
		}

		public int ID{
			get{return m_iD;}
		}

		#endregion
		/////////////////////////////////////////////////////////////
		#region public api function
		
		public void Update(float fTime)
		{
			// An object destroyed elsewhere, such as by FXDelegate when it is disabled, compares
			// equal to null in Unity, so the actor stops and the controller reclaims it.
			if ( null == gameObject){
				Stop();
			}
			if ( m_bLoop ){
				//不会死亡的特效。
				return;
			}
			// A negative lifetime, as the controller passes for PlayTime -1, never counts down.
			// Example: lifetime 1.5 with three 0.5 ticks goes 1.0, 0.5, 0.0 and stops on the
			// third.
			if ( m_fLifeTime < 0f){
				return;
			}
			m_fLifeTime -= fTime;
			if ( m_fLifeTime <= 0F){
				Stop();
			}
		}

		/// <summary>
		/// Destroys the spawned object instead of returning it to the GameObject cache; the sound
		/// is stopped even if the object was already destroyed elsewhere, and only once.
		/// </summary>
		public void Stop()
		{
			m_fLifeTime = 0f;
			if ( m_gameObject != null){
				GameObject.Destroy(m_gameObject);
				m_gameObject = null;
			}

			if( null != m_AudioSource)
			{
				AudioController.GetInstance().StopAudioSound(m_AudioSource, m_AudioID);
				m_AudioSource = null;
			}

			m_state = EFXState.FX_ACTOR_STATE_STOP;
		}

		public bool Play(float fTime,int iSound,bool bLoop, AudioSource source)
		{
			// Stop clears m_gameObject, so the check below always fetches a new object from the
			// cache.
			Stop();
			m_bLoop = bLoop;

			// Sound ID 0 means no sound; the source and ID are kept so Stop can halt it later.
			if( iSound != 0)
			{
				m_AudioSource = source;
				m_AudioID = iSound;
				AudioController.GetInstance().PlayAudio(iSound,source);
			}



			if ( m_gameObject == null){
				m_gameObject = GameObjectCacheMgr.GetInstance().GetObject(m_strRes,m_InitPosition,true) as GameObject;
				if( null != m_gameObject)
				{
					if( null == m_gameObject.GetComponent<FXDelegate>() )
					{
						m_gameObject.AddComponent<FXDelegate>();
					}
				}
			}

			if ( m_gameObject == null){
				return false;
			}
			// fTime is in seconds; the controller divides its millisecond PlayTime by 1000 before
			// calling.
			m_fLifeTime = fTime;
			m_gameObject.SetActive(true);
			m_state = EFXState.FX_ACTOR_STATE_ALIVE;
			return true;
		}
		
		/// <summary>
		/// Same as the other overload but without sound, and it logs the resource path and position
		/// each time an object is fetched.
		/// </summary>
		public bool Play(float fTime,bool bLoop)
		{
			Stop();
			
			m_bLoop = bLoop;
			if ( m_gameObject == null){
				m_gameObject = GameObjectCacheMgr.GetInstance().GetObject(m_strRes,m_InitPosition,true) as GameObject;
				if( null != m_gameObject)
				{
					if( null == m_gameObject.GetComponent<FXDelegate>() )
					{
						m_gameObject.AddComponent<FXDelegate>();
					}
				}
				Debug.Log("obj = " + m_strRes + " : " + m_InitPosition);
			}
			
			if ( m_gameObject == null){
				return false;
			}
			m_fLifeTime = fTime;
			m_gameObject.SetActive(true);
			m_state = EFXState.FX_ACTOR_STATE_ALIVE;
			return true;
		}

		
		///////////////////////////////////////////////////////////////

		#endregion
		/////////////////////////////////////////////////////////////

		#region IDisposable

		public void Dispose ()
		{
			Stop();
			if ( m_gameObject != null){
				UnityEngine.Object.Destroy(gameObject);
				m_gameObject = null;
			}
		}

		#endregion
		/////////////////////////////////////////////////////////////

		#region IClone

		public FXActor Clone ()
		{
			// The copy starts stopped, with no object or sound, and with its loop flag and
			// lifetime at their defaults.
			return new FXActor(m_iD,m_strRes,m_InitPosition);
		}

		#endregion
		/////////////////////////////////////////////////////////////

		#region private fields

		private string m_strRes = string.Empty;
		private GameObject m_gameObject = null;
		private float m_fLifeTime = 0f;
		private EFXState m_state = EFXState.FX_ACTOR_STATE_STOP;

		private int m_iD = 0;
		private bool m_bLoop = false;
		private Vector3 m_InitPosition = Vector3.zero;

		private int m_AudioID = 0;
		private AudioSource m_AudioSource = null;

		#endregion

	}

}
