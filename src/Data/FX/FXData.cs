using System;

namespace xGameData.FX
{
	/// <summary>
	/// One entry of the FXData settings table (configs/Fx/FXData).
	/// </summary>
	[Serializable]
	public class FXData
	{
		public enum EffectType
		{
			NORMAL,
			HUDTEXT,
		}

		/// <summary>
		/// Levels in rising order; FXController skips entries above its FXBaddish.
		/// </summary>
		public enum FXBadd
		{
			LOW,
			MIDDLE,
			HIGH,
		}

		public int ID;
		public string Name;
		public string ResPath;
		/// <summary>
		/// The bone to play on: empty for the target itself, "Dummy_ground" for the ground.
		/// </summary>
		public string BindNodeName = string.Empty;
		public bool FxIsBind;
		public EffectType FxType;
		/// <summary>
		/// Milliseconds; -1 loops until removed.
		/// </summary>
		public float PlayTime;
		/// <summary>
		/// Fixed point, 100 is 1.0.
		/// </summary>
		public int Scale;
		/// <summary>
		/// Sound ID, 0 for none.
		/// </summary>
		public int Sound;
		public FXBadd Baddish;
	}
}
