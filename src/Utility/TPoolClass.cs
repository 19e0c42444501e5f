using System.Collections.Generic;

namespace xGameUtility
{
	/// <summary>
	/// Static pool of T: Get hands out a kept object or a new one, Recycle clears one (IClear)
	/// and keeps it.
	/// </summary>
	public static class TPoolClass<T> where T : class, new()
	{
		private static Stack<T> s_pool = new Stack<T>();

		public static T Get()
		{
			return s_pool.Count > 0 ? s_pool.Pop() : new T();
		}

		public static void Recycle(T obj)
		{
			if(null == obj)
				return;
			IClear clear = obj as IClear;
			if(null != clear)
				clear.Clear();
			s_pool.Push(obj);
		}
	}
}
