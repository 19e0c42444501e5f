using System.Collections.Generic;
using xGameUtility;

namespace xGameEngine.MemCache.GameObjectCachePool
{
	/// <summary>
	/// Pool of reusable items. Pop hands back a pushed item, or a clone of the first item ever
	/// pushed when none is left, so one pool serves an item that plays several times at once.
	/// </summary>
	public class CachePool<T> where T : class, IClone<T>, IClear
	{
		#region private fields

		private Stack<T> m_items = new Stack<T>();
		private T m_first = null;

		#endregion

		#region public Interface

		/// <summary>
		/// An item the pool already holds is not pushed again.
		/// </summary>
		public void Push(T item)
		{
			if(m_items.Contains(item))
				return;
			if(null == m_first)
				m_first = item;
			item.Clear();
			m_items.Push(item);
		}

		public T Pop()
		{
			if(m_items.Count > 0)
				return m_items.Pop();
			return null == m_first ? null : m_first.Clone();
		}

		/// <summary>
		/// Disposes the items the pool holds.
		/// </summary>
		public void Dispose()
		{
			foreach(T item in m_items)
			{
				System.IDisposable disposable = item as System.IDisposable;
				if(null != disposable)
					disposable.Dispose();
			}
			m_items.Clear();
			m_first = null;
		}

		#endregion
	}
}
