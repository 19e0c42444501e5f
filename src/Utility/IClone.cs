namespace xGameUtility
{
	/// <summary>
	/// Makes a new object like this one; CachePool clones when it has none left to hand out.
	/// </summary>
	public interface IClone<T>
	{
		T Clone();
	}
}
