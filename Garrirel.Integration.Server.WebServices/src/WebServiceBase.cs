/*
 * Provides the shared base for the SOAP services: a per-thread request context, WS-Security token
 * checks with login against a provider's authentication object, and capability and ping
 * operations. Authenticated calls CheckSOAPMessage, which rejects malformed requests and stores
 * the request's tokens in instance fields. Authenticated then reads those fields to choose user
 * login, guest login or refusal. Subclasses supply GetProviderInstance, which the operations use
 * to locate the provider before authenticating.
 */
using System;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Base;
using Microsoft.Web.Services2;
using Microsoft.Web.Services2.Addressing;
using Microsoft.Web.Services2.Security;
using Microsoft.Web.Services2.Security.Tokens;
using Garrirel.Integration.Server;

namespace Garrirel.Integration.Server.WebServices
{
	/// <summary>
	/// The WebServiceBase abstract class provides methods for authenticating WebServices
	/// </summary>
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public abstract class WebServiceBase : System.Web.Services.WebService, Garrirel.Integration.Framework.Interfaces.IService
	{

		#region Properties

		#region Fields

		/// <summary>
		/// ThreadStatic gives each thread its own RequestContext, so concurrent requests on
		/// different threads do not overwrite each other's current message.
		/// </summary>
		[ThreadStatic]
		public static RequestContext RequestContext;

		/// <summary>
		/// These fields are set by CheckSOAPMessage from the request's tokens and read by
		/// Authenticated. They are meaningful only after CheckSOAPMessage has run for the current
		/// request.
		/// </summary>
		internal UsernameToken AuthenticationToken;
		internal SecurityContextToken EncryptedAuthenticationToken;
		internal KerberosToken WindowsAuthenticationToken;

		#endregion

		#endregion
		#region Methods

		#region Public Methods

		public abstract IServiceProviderInstance GetProviderInstance(MessageBase message);

		public bool Authenticated(AuthenticationProviderBase authentication)
		{
			bool site;
			site = CheckSOAPMessage();
			// The check proceeds when CheckSOAPMessage passed or the request had no security
			// tokens at all, and two or more tokens fall through to false. With no tokens, the
			// check leaves the fields unset, so on a fresh instance this path ends in guest login.
			if(site || RequestSoapContext.Current.Security.Tokens.Count == 0)
			{
				if(WindowsAuthenticationToken != null)
				{
					// A Kerberos token causes authentication to fail even when a username was
					// extracted from it.
					return false;
				}
				else
				{
					if(AuthenticationToken != null)
					{
						// For example, a single UsernameToken, or a SecurityContextToken whose
						// base token is a UsernameToken, reaches this call with that token's
						// username and password.
						return authentication.Login(AuthenticationToken.Username, AuthenticationToken.Password);
					}
					else
					{
						return authentication.LoginAsGuest();
					}
				}
			}
			return false;
		}

		#region Provider Services
		/// <summary>
		/// The GetCapabilities function provides a common header for retrieving the capabilities of a service.
		/// Should be overriden in base- classes to provide capabilities- module specific functionality
		/// </summary>
		/// <param name="message">MessageBase</param>
		[System.Web.Services.WebMethod]
		public virtual Garrirel.Integration.Framework.Base.Messages.MessageBase GetCapabilities(Garrirel.Integration.Framework.Base.Messages.MessageBase message)
		{
			// This method only stamps the message; no provider lookup or authentication happens
			// unless an override adds it.
			message.ServerTimeStamp = System.DateTime.Now;
			return message;
		}
		#endregion
		#region System Configuration Service

		/// <summary>
		/// Acts as a form of poll by passing to the server a message and retrieving it, in order to confirm that the server is working
		/// </summary>
		/// <param name="message">MessageBase - A message to act as a test</param>
		[System.Web.Services.WebMethod]
		public virtual Garrirel.Integration.Framework.Base.Messages.MessageBase Ping(Garrirel.Integration.Framework.Base.Messages.MessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
						providerInstance.Ping(message);
				}
			}
			// The timestamp is set after the provider instance is disposed, whether or not the
			// provider was pinged.
			message.ServerTimeStamp = System.DateTime.Now;
			return message;
		}
		#endregion

		#endregion

		#region Internal Methods

		#region SOAP Authentication

		/// <summary>
		/// Throws ApplicationException for a request that is not SOAP or that lacks soap:Body,
		/// wsa:To, wsa:Action, wsa:MessageID or wsu:Timestamp. Otherwise it returns true only when
		/// exactly one token is present and it yields a UsernameToken.
		/// </summary>
		internal bool CheckSOAPMessage()
		{
			SoapContext ctx = RequestSoapContext.Current;
			if (ctx == null)
			{
				throw new ApplicationException("Only SOAP requests are permitted.");
			}

			// 1-2 Body - found in Envelope
			// 3-12 Headers - found in Headers
			// 13 Envelope - found in RequestSoapContext

			// 1 soap:Body
			if(RequestSoapContext.Current.Envelope.Body == null)
			{
				throw new ApplicationException("The message must contain a soap:Body element");
			}

			// 3 wsa:To
			if(RequestSoapContext.Current.Addressing.To == null || RequestSoapContext.Current.Addressing.To.TargetElement == null)
			{
				throw new ApplicationException("The message must contain a wsa:To header");
			}
	
			// 5 wsa:Action
			if(RequestSoapContext.Current.Addressing.Action == null || RequestSoapContext.Current.Addressing.Action.TargetElement == null)
			{
				throw new ApplicationException("The message must contain a wsa:Action header");
			}

			// 7 wsa:MessageID
			if(RequestSoapContext.Current.Addressing.MessageID == null || RequestSoapContext.Current.Addressing.MessageID.TargetElement == null)
			{
				throw new ApplicationException("The message must contain a wsa:MessageID header");
			}

			// 10 wsu:Timestamp
			if (RequestSoapContext.Current.Security.Timestamp == null)
			{
				throw new ApplicationException("The message must contain a wsu:Timestamp header");
			}

			// Every token is counted, whatever its type. When several tokens appear, the last
			// recognized one decides the three fields.
			int AuthTokens = 0;
			foreach (SecurityToken token in ctx.Security.Tokens)
			{
				AuthTokens += 1;
				if (token is KerberosToken)
				{
					WindowsAuthenticationToken = token as KerberosToken;
					EncryptedAuthenticationToken = null;
					AuthenticationToken = WindowsAuthenticationToken.BaseToken as UsernameToken;
				}

				if(token is SecurityContextToken)
				{
					WindowsAuthenticationToken = null;
					EncryptedAuthenticationToken = token as SecurityContextToken;
					AuthenticationToken = EncryptedAuthenticationToken.BaseToken as UsernameToken;
				}

				if(token is UsernameToken)
				{
					WindowsAuthenticationToken = null;
					EncryptedAuthenticationToken = null;
					AuthenticationToken = token as UsernameToken;
				}
			}

			if (AuthTokens == 1 && AuthenticationToken != null)
			{
				// 2 soap:Body must be encrypted
				if (EncryptedAuthenticationToken != null)
				{
					// For a security context token, the token and an EncryptedData bound to it are
					// added to the response security header, so the response is encrypted with the
					// same context.
					ResponseSoapContext.Current.Security.Tokens.Add(EncryptedAuthenticationToken);
					ResponseSoapContext.Current.Security.Elements.Add(new EncryptedData(EncryptedAuthenticationToken));
				}
			}
			else
			{
				return false;
			}

			return true;
		}


		#endregion

		#endregion

		#endregion
	}
}
