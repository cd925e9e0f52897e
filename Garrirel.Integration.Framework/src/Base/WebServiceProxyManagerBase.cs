/*
 * Keeps the connection settings for a web service proxy (service and security addresses,
 * encryption and credentials) and discards the loaded proxy when one of them changes, so the next
 * proxy is built with the new settings. The service address defaults to the provider service's
 * location, and the security address is derived from it.
 */
#region USING DIRECTIVES

using System;

using Garrirel.Integration.Framework.Interfaces;

#endregion

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// This is the web service proxy manager base class.
	/// </summary>
	public abstract class WebServiceProxyManagerBase : ProxyManagerBase
	{
		#region ATTRIBUTES

		protected Uri _serviceUri;
		protected Uri _securityUri;
		protected EncryptionOption _encryption;
		protected ISecureConversationClient _security;
		protected UserTokenBase _userCredentials;

		#endregion

		#region CONSTRUCTORS

		protected WebServiceProxyManagerBase(ProviderServiceBase providerService) : base(providerService)
		{
		}

		#endregion

		#region PROPERTIES

		public override UserTokenBase UserCredentials
		{
			get
			{
				return _userCredentials;
			}
			// Unlike the other setters, this one clears the proxy on every assignment, even when
			// the same credentials are assigned again.
			set
			{
				_userCredentials = value;
				this.ClearProxy();
			}
		}

		public Uri ServiceUri
		{
			get
			{
				// Built from the provider service's Location on first read; a null or malformed
				// location makes the Uri constructor throw.
				if (_serviceUri == null)
				{
					_serviceUri = new Uri(_providerService.Location);
				}

				return _serviceUri;
			}

			set
			{
				if (_serviceUri != value)
				{
					_serviceUri = value;
					this.ClearProxy();
				}
			}
		}

		/// <summary>
		/// Gets or sets the uri of the security service.
		/// By default it is derived from the service uri.
		/// </summary>
		public Uri SecurityUri
		{
			get
			{
				// Derived once and then cached; a later change to ServiceUri does not reset it.
				if (_securityUri == null)
				{
					_securityUri = _deriveUriFrom(this.ServiceUri, "security.ashx");
				}

				return _securityUri;
			}

			set
			{
				if (_securityUri != value)
				{
					_securityUri = value;
					this.ClearProxy();
				}
			}
		}

		public EncryptionOption Encryption
		{
			get
			{
				return _encryption;
			}

			set 
			{
				if (_encryption != value)
				{
					_encryption = value;
					this.ClearProxy();
				}
			}
		}

		/// <summary>
		/// Gets if the proxy is loaded.
		/// </summary>
		public override bool IsLoaded
		{
			get
			{
				return _proxy != null;
			}
		}

		#endregion

		#region METHODS

		public override void ClearProxy()
		{
			if (_proxy != null)
			{
				((IDisposable)_proxy).Dispose();
			}

			_proxy = null;
		}

		/// <summary>
		/// Keeps the scheme, the authority and every path segment except the last, then appends the
		/// new file name: segments "/", "app/" and "svc.asmx" give "/app/security.ashx". A null
		/// input is logged and yields null.
		/// </summary>
		protected Uri _deriveUriFrom(Uri fromUri, string alternativeFile)
		{
			if (fromUri == null)
			{
				Log.Exception(this, "", EventType.Error, "Cannot derive a uri from a null uri.");

				return null;
			}

			string uriString = (fromUri.Scheme + "://" + fromUri.Authority);

			for (int i = 0; i < fromUri.Segments.Length - 1; i++)
			{
				uriString += (fromUri.Segments[i]);
			}

			uriString += (alternativeFile);

			return new Uri(uriString);
		}

		#endregion
	}
}
