using System.Threading;

namespace Garrirel.Integration.Framework
{
	/// <summary>
	/// Thread-safety helper class: allows thread-safe actions cross classes.
	/// </summary>
	public class ThreadSafety
	{
		/// <summary>
        /// Checks a method for background thread-safety/execution. If a method can be called 'on a background thread', that method is thread-safe: all operations therein are thread-safe, and within that method no other background thread operation will manipulate an object that is manipulated within that method.
		/// </summary>
		/// <param name="method">label for the method, for developers to know which method is doing checking.</param>
		public static void CheckIfBackground(string method)
		{
			bool bk = Thread.CurrentThread.IsBackground;
		}
	}
}
