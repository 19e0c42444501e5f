/*
 * Drives a legacy Animation component and reports timed key events and cycle ends for its clips.
 * Play, CrossFade and Stop only record one pending request, replaced by any later call, which
 * Update applies at the start of the next frame. Update then reads the current clip's normalized
 * time, folds it back into one cycle, fires end callbacks when a cycle completes, and fires key
 * callbacks for every key percent crossed since the last frame, in ascending order. Key percents
 * come from the KeyData entry whose AnimName matches the clip, and callbacks are registered per
 * clip name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using xGameData.Animation;

namespace xGameEngine.GameObjectController.AnimationController
{

/// <summary>
/// 用于拥有基础Animation的对象使用
/// </summary>
public class BasicAnimationController : MonoBehaviour {

	/// <summary>
	/// Kind of request waiting for the next Update.
	/// </summary>
	enum NextState
	{
		ENX_NONE =0 ,
		ENX_PLAY ,
		ENX_CROSSFADE, 
		ENX_STOP , 
		ENX_MAX,
	}
	#region 属性 

	public List<AnimationKeyData> KeyData = new List<AnimationKeyData>();

	#endregion
	
	#region 私有成员 
	
	private Animation m_anim = null;

	private AnimationState m_curState = null;
	private AnimationKeyData m_curPlayData = null;
	/// <summary>
	/// Key percents of the current clip, compared against its normalized time each frame.
	/// </summary>
	private List<float> m_curKeyList = new List<float>();

	private Dictionary<string,Action<AnimationKeyInfo>>  m_callBacks = new Dictionary<string, Action<AnimationKeyInfo>>();
	private Dictionary<string ,Action<string>> m_endCallBacks = new Dictionary<string, Action<string>>();

	/// <summary>
	/// Normalized time of the current clip at the last Update; keys above it and up to the new time
	/// are due.
	/// </summary>
	private float m_fLastKeyPercent = 0f;


	
	private string m_NextAnim = string.Empty;
	private string m_CurAnim = string.Empty;
	private NextState m_nextState = NextState.ENX_NONE;
	
	#endregion
	/////////////////////////////////////////////////////////////
	
	#region monobehavior

	private List<float> m_Tempfilter = new List<float>();
	
	// Use this for initialization
	private void Awake () {
		
		// Without an Animation the component disables itself, and Play, CrossFade, Stop and
		// SetAnimationSpeed then return early.
		m_anim = gameObject.GetComponent<Animation>();
		if(null == m_anim){
			this.enabled = false;
			return;
		}
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		// Drops the references to registered callbacks.
		m_anim = null;
		m_callBacks.Clear();
		m_endCallBacks.Clear();
	}

	// Update is called once per frame
	private void Update()
	{

		// Resetting first rewinds the clip to 0 and loads its key list before playback starts.
		if(m_nextState == NextState.ENX_PLAY){
			_ResetAnimation(m_NextAnim);
			m_anim.Play(m_NextAnim);
			m_CurAnim = m_NextAnim;
			m_NextAnim = string.Empty;
		}
		else if(m_nextState == NextState.ENX_CROSSFADE){
			_ResetAnimation(m_NextAnim);
			m_anim.CrossFade(m_NextAnim);
			m_CurAnim = m_NextAnim;
			m_NextAnim = string.Empty;
		}
		else if(m_nextState == NextState.ENX_STOP){
			// Only stopping the current clip (or all clips) ends the tracking of its key events.
			if(m_NextAnim == string.Empty || m_NextAnim == m_CurAnim){
				m_curPlayData = null;
				m_curState = null;
				m_curKeyList.Clear();
				m_fLastKeyPercent = 0f;
			}
			// A named stop halts only that clip; with no name every clip stops.
			if(m_NextAnim != string.Empty){
				m_anim.Stop(m_NextAnim);
				if(m_NextAnim == m_CurAnim)m_CurAnim = string.Empty;
			}else{
				m_anim.Stop();
				m_CurAnim = string.Empty;
			}
		}
		m_nextState = NextState.ENX_NONE;

		if(!this.enabled){
			Debug.LogError("disalbe");
			return;
		}

		if(m_curPlayData != null && m_curState != null){		
			// Worked case: keys 0.3 and 0.8, last percent 0.5, normalized time 1.4. fullCount is 1
			// and the remainder 0.4; end callbacks fire, then 0.8 (above 0.5), then 0.3 (at or
			// below 0.4), and the last percent becomes 0.4.
			float fNormalTime = m_curState.normalizedTime;
			int fullCount = Mathf.FloorToInt(fNormalTime);
			fNormalTime -= fullCount;

			if((int)m_curState.normalizedTime >= 1){
				_OnEndAnim(m_curPlayData);
			}

			// Writing back the remainder rewinds the clip, keeping its normalized time within one
			// cycle so the next frame's count starts fresh.
			m_curState.normalizedTime = fNormalTime;

			// With two or more wraps in one frame, each cycle skipped entirely fires all its keys;
			// a time of 3.2 runs this twice.
			for(int i=1;i<fullCount;i++){
				_CmplFullCycleKeyTime(m_curPlayData);
			}

			m_Tempfilter.Clear();

			// After a wrap, the rest of the old cycle and the start of the new one are due; since
			// the lower bound is exclusive, a key at exactly 0 fires on wraps but not in the first
			// cycle after a reset.
			if( fullCount  > 0){
				
				for(int i=0;i<m_curKeyList.Count;i++){
					if(m_curKeyList[i] > m_fLastKeyPercent)
						m_Tempfilter.Add(m_curKeyList[i]);
				}
				m_Tempfilter.Sort();
				for(int i=0;i<m_Tempfilter.Count;i++){
					_OnKeyTime(m_curPlayData,m_Tempfilter[i]);
				}
				
				m_Tempfilter.Clear();
				for(int i=0;i<m_curKeyList.Count;i++){
				   if(m_curKeyList[i] <= fNormalTime)
						m_Tempfilter.Add(m_curKeyList[i]);
				}
				m_Tempfilter.Sort();
				for(int i=0;i<m_Tempfilter.Count;i++){
					_OnKeyTime(m_curPlayData,m_Tempfilter[i]);
				}	
			}else if(fNormalTime > m_fLastKeyPercent){
				m_Tempfilter.Clear();
				for(int i=0;i<m_curKeyList.Count;i++){
					if(m_curKeyList[i] <= fNormalTime && m_curKeyList[i] > m_fLastKeyPercent)
						m_Tempfilter.Add(m_curKeyList[i]);
				}
				m_Tempfilter.Sort();
				for(int i=0;i<m_Tempfilter.Count;i++){
					_OnKeyTime(m_curPlayData,m_Tempfilter[i]);
				}
			}
			m_fLastKeyPercent = fNormalTime;
			
		}
		
	}

	#endregion
	/////////////////////////////////////////////////////////////
	
	#region public interface 
	
	public void Play(string strAnimationName)
	{
		if(!this.enabled)
			return;
		
		// Repeating a request for the clip already playing is ignored, so it is not restarted each
		// frame.
		if(m_anim.IsPlaying(strAnimationName) && m_CurAnim == strAnimationName)
		   return;
		
		m_NextAnim = strAnimationName;
		m_nextState = NextState.ENX_PLAY;
	}

	public void CrossFade(string strAnimationName)
	{
		if(!this.enabled)
			return;
		
		if(m_anim.IsPlaying(strAnimationName) && m_CurAnim == strAnimationName)
			return;
		
		m_NextAnim = strAnimationName;
		m_nextState = NextState.ENX_CROSSFADE;
	}

	public void Stop(string strAnimName)
	{
		if(!this.enabled)
			return;
		
		// Stopping the current clip by name also ends key tracking; stopping another clip leaves
		// tracking running.
		m_NextAnim = strAnimName;
		m_nextState = NextState.ENX_STOP;
	}

	public void Stop()
	{
		if(!this.enabled)
			return;
		
		m_NextAnim = string.Empty;
		m_nextState = NextState.ENX_STOP;
	}

	public void SetAnimationSpeed(string strAnimName,float fSpeed)
	{
		if(!this.enabled)
			return;

		if(m_anim[strAnimName] != null)
		{
			m_anim[strAnimName].speed = fSpeed;
		}
	}
	
	public float GetAnimationSpeed(string strAnimName)
	{
		// Returns 0 for a missing clip.
		if(m_anim[strAnimName] != null)
		{
			return m_anim[strAnimName].speed;
		}
		return 0f;
	}

	/// <summary>
	/// Registers the key event.
	/// </summary>
	public void RegisterKeyEvent(string strAnimName ,Action<AnimationKeyInfo> callBack)
	{
		if(null == callBack || strAnimName == string.Empty){
			Debug.LogError("empty param");
			return;
		}
		if( null == m_anim){
			Debug.LogError("empty anim");
			return;
		}

		if(m_anim[strAnimName] == null)
		{
			Debug.LogError("empty animtion");
			return;
		}

		// The first callback for a clip creates the entry; later ones are combined into the same
		// multicast delegate.
		if(!m_callBacks.ContainsKey(strAnimName))
		{
			m_callBacks.Add(strAnimName,callBack);
			return;
		}
		m_callBacks[strAnimName] += callBack;
	}

	/// <summary>
	/// Unregisters the key event.
	/// </summary>
	/// <param name="strAnimName">String anim name.</param>
	/// <param name="callBack">Call back.</param>
	public void UnregisterKeyEvent(string strAnimName ,Action<AnimationKeyInfo> callBack)
	{
		if(null == callBack || strAnimName == string.Empty){
			return;
		}
		
		if( null == m_anim){
			return;
		}

		// Removal also requires a KeyData entry for the clip, which registration does not check.
		if(!_HasKeyData(strAnimName))
			return;

		if(m_anim[strAnimName] == null)
		{
			return;
		}

		// Removing the last callback leaves a null entry, which the dispatch methods skip.
		if(m_callBacks.ContainsKey(strAnimName))
			m_callBacks[strAnimName] -= callBack;
	}

	/// <summary>
	/// Registers the key end event.
	/// </summary>
	public void RegisterKeyEndEvent(string strAnimName ,Action<string> callBack)
	{
		if(null == callBack || strAnimName == string.Empty){
			Debug.LogError("empty param");
			return;
		}
		if( null == m_anim){
			Debug.LogError("empty anim");
			return;
		}
		
		if(m_anim[strAnimName] == null)
		{
			Debug.LogError("empty animtion");
			return;
		}
		
		if(!m_endCallBacks.ContainsKey(strAnimName))
		{
			m_endCallBacks.Add(strAnimName,callBack);
			return;
		}
		m_endCallBacks[strAnimName] += callBack;
	}

	/// <summary>
	/// Unregisters the key end event.
	/// </summary>
	/// <param name="strAnimName">String anim name.</param>
	/// <param name="callBack">Call back.</param>
	public void UnregisterKeyEndEvent(string strAnimName ,Action<string> callBack)
	{
		if(null == callBack || strAnimName == string.Empty){
			return;
		}
		
		if( null == m_anim){
			return;
		}
		
		if(!_HasKeyData(strAnimName))
			return;
		
		if(m_anim[strAnimName] == null)
		{
			return;
		}
		
		if(m_endCallBacks.ContainsKey(strAnimName))
			m_endCallBacks[strAnimName] -= callBack;
	}

	/// <summary>
	/// Determines whether this instance has animation the specified strAnimName.
	/// </summary>
	/// <returns><c>true</c> if this instance has animation the specified strAnimName; otherwise, <c>false</c>.</returns>
	/// <param name="strAnimName">String anim name.</param>
	public bool HasAnimation(string strAnimName)
	{
		return m_anim[strAnimName] != null;
	}

	public float GetAnimationLength(string strAnimName)
	{
		// -1 marks a missing clip.
		return m_anim[strAnimName] == null?-1:m_anim[strAnimName].length;
	}

	public bool IsPlaying(string strAnimName)
	{
		return m_anim[strAnimName] == null?false:m_anim.IsPlaying(strAnimName);
	}

	/// <summary>
	/// Returns 0 when no clip is tracked, as after stopping the current clip.
	/// </summary>
	public float CurNormlizedTime()
	{
		if(m_curState != null)
		{
			return m_curState.normalizedTime;
		}
		return 0f;
	}

	public float CurTime()
	{
		if(m_curState != null)
		{
			return m_curState.time;
		}
		return 0f;
	}

	public void ClearAllCallbacks()
	{
		m_callBacks.Clear();
		m_endCallBacks.Clear();
	}

	public void SetCullingType(AnimationCullingType aType)
	{
		m_anim.cullingType = aType;
	}

	#endregion
	/////////////////////////////////////////////////////////////
	
	#region private function

	private void _ResetAnimation(string strAnimationName)
	{
		// A missing clip leaves the previous tracking untouched; a clip with no KeyData gets an
		// empty key list and null play data, which turns off key tracking in Update.
		if(m_anim[strAnimationName] != null)
		{
			m_curPlayData = _FindData(strAnimationName);
			m_curState = m_anim[strAnimationName];
			m_curState.normalizedTime = 0f;	
			if(m_curPlayData != null){
				m_curKeyList.Clear();
				m_curKeyList.AddRange(m_curPlayData.GetAllKeyPercent());
				m_fLastKeyPercent = 0f;
			}else{
				m_curKeyList.Clear();
				m_fLastKeyPercent = 0f;
			}
			
		}
	}

	/// <summary>
	/// Cmpls the full cycle key time.
	/// </summary>
	/// <param name="data">Data.</param>
	private void _CmplFullCycleKeyTime(AnimationKeyData data)
	{
		// Fires every key of the clip in list order, for a cycle skipped entirely within one
		// frame.
		for(int i=0;i<m_curKeyList.Count;i++)
			_OnKeyTime(data,m_curKeyList[i]);
	}

	/// <summary>
	/// Raises the end animaton event.
	/// </summary>
	/// <param name="data">Data.</param>
	private void _OnEndAnim(AnimationKeyData data)
	{
		if(m_endCallBacks.ContainsKey(data.AnimName))
		{
			// Each handler in the invocation list, taken before the calls, receives the clip name.
			Action<string> handler = m_endCallBacks[data.AnimName];
			if(handler != null)
				foreach(Delegate temp in handler.GetInvocationList())
				((Action<string>)temp)(data.AnimName);
		}
	}

	/// <summary>
	/// Raises the key time event.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="fKeyPercent">F key percent.</param>
	private void _OnKeyTime(AnimationKeyData data ,float fKeyPercent)
	{
		if(m_callBacks.ContainsKey(data.AnimName))
		{
			Action<AnimationKeyInfo> handler = m_callBacks[data.AnimName];

			if(handler != null)
			{
				// The invocation list is taken once, so callbacks added or removed during dispatch
				// take effect at the next key.
				Delegate[] invocationList = handler.GetInvocationList();
                if(invocationList == null)
                    return;
                if (invocationList.Length <= 0)
                    return;
                
                // Each key info stored at this percent is sent to every callback in turn.
                IEnumerator ieKey = data.GetKeyInfosByPercent(fKeyPercent);
   				while (ieKey.MoveNext())
    			{    
                    AnimationKeyInfo info = ieKey.Current as AnimationKeyInfo;
					for (int j = 0; j < invocationList.Length; j++)
                    {   
                        ((Action<AnimationKeyInfo>)invocationList[j])(info);
					}
				}
			}
		}
	}

	private bool _HasKeyData(string strAnimName)
	{
		return _FindData(strAnimName) != null;
	}

	private AnimationKeyData _FindData(string strAnimName)
	{
		// The first entry with a matching AnimName wins; null entries are skipped.
		for(int i=0;i<this.KeyData.Count;i++)
		{
			if(this.KeyData[i] != null)
			{
				if(this.KeyData[i].AnimName == strAnimName)
					return this.KeyData[i];
			}
		}
		return null;
	}

	#endregion
}
}
