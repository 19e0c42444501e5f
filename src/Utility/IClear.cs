namespace xGameUtility
{
	/// <summary>
	/// Resets an object before its pool keeps it for reuse.
	/// </summary>
	public interface IClear
	{
		void Clear();
	}
}
