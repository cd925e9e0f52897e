namespace Garrirel.UI
{
	/// <summary>
	/// Flags for ScrollWindowEx.
	/// </summary>
	public enum ScrollWindowFlags : uint
	{
		/// <summary>
		/// Invalidates the area the scroll uncovers.
		/// </summary>
		SW_INVALIDATE = 0x0002
	}
}
