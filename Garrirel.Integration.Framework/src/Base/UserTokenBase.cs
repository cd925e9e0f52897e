#region USING DIRECTIVES


#endregion

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// This is the user token base class.
	/// </summary>
	public abstract class UserTokenBase
	{
		#region ATTRIBUTES

		/// <summary>
		/// Guest tokens hide these values: UserName and Password return null while _guest is true,
		/// whatever was stored.
		/// </summary>
		protected bool   _guest;
		protected bool   _integrated;
		protected string _userName = "";
		protected string _password = "";

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="userName">The user name.</param>
		/// <param name="password">The password.</param>
		/// <param name="guest">True if the user is a guest.</param>
		/// <param name="integrated">True if the user is an integrated windows user.</param>
		protected UserTokenBase(string userName, string password, bool guest, bool integrated)
		{
			_userName   = userName;
			_password   = password;
			_guest      = guest;
			_integrated = integrated;
		}

		/// <summary>
		/// A token built with no arguments is a guest with empty name and password, so both getters
		/// return null.
		/// </summary>
		protected UserTokenBase()
		{
			_guest = true;
		}

		#region PROPERTIES

		/// <summary>
		/// Gets or sets the 'user name'.
		/// </summary>
		public virtual string UserName
		{
			get
			{
				// The stored name is kept, so clearing IsGuest later exposes it again.
				if (_guest == true)
				{
					return null;
				}

				return _userName;
			}

			set
			{
				_userName = value;
			}
		}

		/// <summary>
		/// Gets or sets the 'password'.
		/// </summary>
		public virtual string Password
		{
			get
			{
				if (_guest == true)
				{
					return null;
				}

				return _password;
			}

			set
			{
				_password = value;
			}
		}

		/// <summary>
		/// Gets or sets if the user is a guest.
		/// </summary>
		public virtual bool IsGuest
		{
			get
			{
				return _guest;
			}

			set
			{
				_guest = value;
			}
		}

		/// <summary>
		/// Gets or sets if the user is an integrated windows user.
		/// </summary>
		public virtual bool IntegratedWindowsUser
		{
			get
			{
				return _integrated;
			}

			set
			{
				_integrated = value;
			}
		}

		#endregion
	}
}
