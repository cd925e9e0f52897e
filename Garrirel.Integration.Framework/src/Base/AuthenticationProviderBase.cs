using Garrirel.Integration.Framework.Interfaces;

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Authentication abstract base class.
	/// </summary>
	public abstract class AuthenticationProviderBase
	{
		/// <summary>
		/// True if logged in, false if not.
		/// </summary>
		public virtual bool IsLoggedIn
		{
			get
			{
				// The base never reports a session. Derived providers override this.
				return false;
			}
		}

		/// <summary>
		/// Attempts to log in with a username and password.
		/// </summary>
		/// <param name="userName">Username to log on with</param>
		/// <param name="password">Password to use for the specified username</param>
		/// <returns>True if logon was succesful</returns>
        /// <remarks>This method is a default abstract method that returns false if no authentication for the specific method is supported.</remarks>
        public virtual bool Login(string userName, string password)
        {
            return false;
        }

		/// <summary>
		/// Attempts to log in with the Windows Integrated Logon
		/// </summary>
		/// <returns>True if logon is succesful</returns>
        /// <remarks>This method is a default abstract method that returns false if no authentication for the specific method is supported.</remarks>
        public virtual bool WindowsIntegratedLogin()
        {
            return false;
        }

		/// <summary>
		/// Attempts to log on as the guest user.
		/// </summary>
		/// <returns></returns>
        /// <remarks>This method is a default abstract method that returns false if no authentication for the specific method is supported.</remarks>
        public virtual bool LoginAsGuest()
        {
            return false;
        }

		/// <summary>
		/// User defined authentication
		/// </summary>
		/// <param name="userName">Username to log on with</param>
		/// <param name="password">Password to use for the specified username</param>
		/// <returns>True if logon was succesful</returns>
        /// <remarks>This method logs in and out immediately.</remarks>
        public virtual bool Authenticate(string userName, string password)
        {
            // Logout runs even after a failed login, so derived Logout must tolerate a call with
            // no session. If Login throws, Logout is skipped.
            bool ret = Login(userName, password);
            Logout();
            return ret;
        }

		/// <summary>
		/// Geust User authentication
		/// </summary>
		/// <remarks>This method logs in and out immediately.</remarks>
		public virtual bool AuthenticateAsGuest()
        {
            // Same sequence for the guest login: Logout always runs, except when LoginAsGuest
            // throws.
            bool ret = LoginAsGuest();
			Logout();
			return ret;
        }

		#region Abstract methods
		/// <summary>
		/// Logout from the service.
		/// </summary>
		public abstract void Logout();
		#endregion
	}
}
