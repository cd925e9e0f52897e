namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// The animation an AnimatedGif shows while work is in progress.
	/// </summary>
	public enum ProgressStyle
	{
		Arrow
	}
}
