namespace xGameUtility
{
	/// <summary>
	/// Base of the process-wide singletons: GetInstance makes the one instance on its first call.
	/// </summary>
	public class TSingleton<T> where T : class, new()
	{
		private static T s_instance = null;

		public static T GetInstance()
		{
			if(null == s_instance)
			{
				s_instance = new T();
			}
			return s_instance;
		}
	}
}
