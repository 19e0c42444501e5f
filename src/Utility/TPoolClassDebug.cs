namespace xGameUtility
{
	/// <summary>
	/// Base of pooled classes, named with the type they are pooled beside; it adds no members.
	/// </summary>
	public class TPoolClassDebug<T>
	{
	}
}
