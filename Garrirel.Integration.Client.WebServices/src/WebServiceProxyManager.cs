/*
 * Prepares a web service proxy before each call. It makes sure user credentials exist, creates the
 * proxy and reads the service capabilities on first use, and then attaches security according to
 * the Encryption option. Every failure is reported on the message itself, with Result set to
 * Failure and ResultData set to "Authentication", and a false return so the caller can skip the
 * call.
 */
using System;

using Microsoft.Web.Services2;
using Microsoft.Web.Services2.Security.Tokens;

using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Security.WebServices;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.WebServices
{
	/// <summary>
	/// The abtract WebService proxy manager.
	/// </summary>
	public abstract class WebServiceProxyManager : WebServiceProxyManagerBase
	{
		protected SecurityToken _securityToken;

		/// <summary>
		/// The current security token
		/// </summary>
		public SecurityToken SecurityToken 
		{
			get { return _securityToken; }
			set { _securityToken = value; }
		}

		protected WebServiceProxyManager( ProviderServiceBase providerService ) : base( providerService ) { }

		/// <summary>
		/// Configure the proxy for the given message.
		/// </summary>
		protected override bool _configureProxy( ref MessageBase message )
		{
			// When authentication is switched off, a default user token is supplied so the
			// credential check below passes.
			if ( UserCredentials == null && _noAuthentication )
			{
				UserCredentials = new UserToken( null, null, true, false );
			}

			if ( _userCredentials == null)
			{
				message.Result = MessageResult.Failure;
				message.ResultData = "Authentication";
				message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.NotAuthenticated);
				return false;
			}

			if ( _proxy == null )
			{
				_proxy = _createProxy();
				// Capabilities are read only when the proxy is first created, so they are not
				// refreshed while the same proxy is kept.
				_serviceCapabilities = GetCapabilities( new IntegrationMessage() );
			}

			switch ( Encryption )
			{
				case EncryptionOption.None:

					// The proxy is reused across calls, so its tokens are cleared before the new
					// username token is added; guest users get no token at all.
					if ( !UserCredentials.IsGuest )
					{
						( _proxy as WebServicesClientProtocol ).RequestSoapContext.Security.Tokens.Clear();
						( _proxy as WebServicesClientProtocol ).RequestSoapContext.Security.Tokens.Add( _toUsernameToken( _userCredentials ) );
					}
				
					break;

				case EncryptionOption.RSAEncryption:

					// The token client is created once and kept, but its username and password are
					// reset on every call, so changed credentials take effect.
					if ( _security == null ) _security = new TokenClient( SecurityUri );

					_security.Username = UserCredentials.UserName;
					_security.Password = UserCredentials.Password;

					try
					{
						// Update the security context for the requested service proxy.
						if ( _security.GetSecurityToken() )
						{
							_security.ConfigureProxy( _proxy );
						}
						else
						{
							message.Result = MessageResult.Failure;
							message.ResultData = "Authentication";
							message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.NotAuthenticated);
							return false;
						}
					}
					catch ( Exception ex )
					{
						// Any exception from the token issuer becomes a failed message whose
						// details carry the exception text.
						Log.Exception( this, "_configureProxy", Framework.EventType.Fatal, "Token issuer service did not return a valid response.", ex, SecurityUri, UserCredentials );
						message.Result        = MessageResult.Failure;
						message.ResultData    = "Authentication";
						message.ResultDetails = ex.Message;
						return false;
					}

					break;
			}

			// An Encryption value other than the two handled leaves the proxy's security untouched
			// and still reports success.
			return true;
		}

		/// <summary>
		/// Create a username token from the given user token.
		/// </summary>
		protected UsernameToken _toUsernameToken( UserTokenBase token )
		{
			return new UsernameToken( token.UserName, token.Password, PasswordOption.SendPlainText );
		}
	}
}
