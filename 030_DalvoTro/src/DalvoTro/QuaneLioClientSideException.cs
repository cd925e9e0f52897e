using System;

namespace DalvoTro
{
	/// <summary>
	/// Nasty little exception that shouldn't EVER be thrown unless
	/// the client program has been programmed incorrectly (ie. a bug).
	/// </summary>
	/// <remarks>
	/// DalvoTro.QuaneLioClientSideException
	/// Public class QuaneLioClientSideException.
	/// </remarks>
	public class QuaneLioClientSideException : System.Exception
	{
		/// <summary>
		/// Thrown only for local validation failures, before anything is sent, so it always points
		/// to input the calling program got wrong.
		/// </summary>
		public QuaneLioClientSideException(string Message) : base(Message)
		{
		}
	}
}
