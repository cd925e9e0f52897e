/*
 * Declares checking an authentication provider and supplying the user credentials to use.
 */
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Framework.Interfaces
{
	public interface IAuthenticate
	{
		bool Authenticated(AuthenticationProviderBase authentication);
		void SetCredentials(UserTokenBase userToken);
	}
}
