using UnityEngine;
using xGameUtility;

namespace xGameEngine.FX
{
	/// <summary>
	/// What a caller hands to FXController.PlayEffect: taken from TPoolClass&lt;FXParam&gt;.Get()
	/// and recycled, cleared, by PlayEffect.
	/// </summary>
	public class FXParam : IClear
	{
		#region public fields

		/// <summary>
		/// Where a ground effect plays when no target is given.
		/// </summary>
		public Vector3 loc;
		public Transform targetTrans;
		public int iQuality;
		/// <summary>
		/// Fixed point, 100 is 1.0.
		/// </summary>
		public int iScale;
		public float fAnimSpeed;
		public AudioSource audioSource;

		#endregion

		#region IClear

		public FXParam()
		{
			Clear();
		}

		public void Clear()
		{
			loc = Vector3.zero;
			targetTrans = null;
			iQuality = 0;
			iScale = 100;
			fAnimSpeed = 1f;
			audioSource = null;
		}

		#endregion
	}
}
