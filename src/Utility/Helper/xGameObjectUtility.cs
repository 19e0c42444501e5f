using UnityEngine;

namespace xGameUtility.Helper
{
	public static class xGameObjectUtility
	{
		/// <summary>
		/// The descendant of root with that name, searched depth first; null when there is none.
		/// </summary>
		public static Transform FindTransform(Transform root, string name)
		{
			for(int i=0;i<root.childCount;i++)
			{
				Transform child = root.GetChild(i);
				if(child.name == name)
					return child;
				Transform found = FindTransform(child, name);
				if(null != found)
					return found;
			}
			return null;
		}
	}
}
