// Stands in for an in-process integration provider: one connection to it, with its sign-in and its
// business facade. Sign-in is not rebuilt: a guest or any named user is let in.
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Facades;

namespace IntegrationProvider
{
	public class Provider : IServiceProviderInstance
	{
		private readonly Authentication _authentication = new Authentication();
		private readonly Facade _facade = new Facade();

		public AuthenticationProviderBase AuthenticationProvider { get { return _authentication; } }

		public IBusinessFacade BusinessFacade { get { return _facade; } }

		public MessageBase Ping(MessageBase message)
		{
			message.Result = MessageResult.Success;
			return message;
		}

		public void Dispose()
		{
		}
	}

	public class Authentication : AuthenticationProviderBase
	{
		private bool _loggedIn;

		public override bool IsLoggedIn { get { return _loggedIn; } }

		public override bool LoginAsGuest()
		{
			_loggedIn = true;
			return true;
		}

		public override bool Login(string userName, string password)
		{
			_loggedIn = userName != null && userName.Length > 0;
			return _loggedIn;
		}

		public override void Logout()
		{
			_loggedIn = false;
		}
	}
}
