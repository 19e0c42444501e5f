using UnityEngine;
using Newtonsoft.Json;

namespace xGameUtility.Helper
{
	public static class FS
	{
		/// <summary>
		/// Loads the TextAsset at path through Resources.Load and deserializes it into the type
		/// that its "$type" names; null when the resource is missing.
		/// </summary>
		public static object LoadConfigInstance(string path)
		{
			TextAsset asset = Resources.Load(path) as TextAsset;
			if(null == asset)
				return null;
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.TypeNameHandling = TypeNameHandling.Objects;
			return JsonConvert.DeserializeObject(asset.text, settings);
		}
	}
}
