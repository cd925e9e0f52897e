using System;

namespace DalvoTro
{
	/// <summary>
	/// QuaneLioException
	/// Public class QuaneLioException to provide a exception object
	/// to the client includes an internal "ResultCode (ResultCodes)" parameter.
	/// </summary>
	public class QuaneLioException : System.Exception
	{
		/// <summary>
		/// Result Code
		/// </summary>
		public ResultCodes ResultCode;

		/// <summary>
		/// ResultCode carries the gateway's result so callers can tell failure kinds apart without
		/// parsing the message text.
		/// </summary>
		public QuaneLioException(ResultCodes resultCode, string description) : base(description)
		{
			ResultCode = resultCode;
		}

		/// <summary>
		/// This overload keeps the underlying exception as InnerException while still carrying the
		/// result code.
		/// </summary>
		public QuaneLioException(ResultCodes resultCode, string description, Exception innerException) : base(description, innerException)
		{
			ResultCode = resultCode;
		}
	}
}
