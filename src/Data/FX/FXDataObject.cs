using System;
using System.Collections.Generic;

namespace xGameData.FX
{
	/// <summary>
	/// The FXData settings table.
	/// </summary>
	[Serializable]
	public class FXDataObject
	{
		public List<FXData> Data = new List<FXData>();

		/// <summary>
		/// The entry with that ID, or null.
		/// </summary>
		public FXData GetData(int ID)
		{
			for(int i=0;i<Data.Count;i++)
			{
				if(Data[i].ID == ID)
					return Data[i];
			}
			return null;
		}
	}
}
