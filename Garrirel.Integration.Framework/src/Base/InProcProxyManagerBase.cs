#region USING DIRECTIVES

using System;
using System.Reflection;

using Garrirel.Integration.Framework.Functions;

#endregion

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// This is the InProc proxy manager base class.
	/// </summary>
	public abstract class InProcProxyManagerBase : ProxyManagerBase
	{
		#region ATTRIBUTES

		protected string _assemblyName;
		protected UserTokenBase _userCredentials;

		#endregion

		#region CONSTRUCTORS

		protected InProcProxyManagerBase(ProviderServiceBase providerService) : base(providerService)
		{
		}

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Setting credentials pushes them straight to the loaded proxy; Proxy is null when nothing
		/// is loaded, so before a proxy exists they are only stored.
		/// </summary>
		public override UserTokenBase UserCredentials
		{
			get
			{
				return _userCredentials;
			}
			set
			{
				_userCredentials = value;
				if (Proxy != null)
				{
					Proxy.SetCredentials(value);
				}
			}
		}

		/// <summary>
		/// Defaults lazily to the provider service's Location; changing it drops the current proxy
		/// so the next use reloads from the new assembly.
		/// </summary>
		public string AssemblyName
		{
			get
			{
				if (_assemblyName == null)
				{
					_assemblyName = _providerService.Location;
				}

				return _assemblyName;
			}

			set
			{
				if (_assemblyName != value)
				{
					_assemblyName = value;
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

		protected InProcProxyBase Proxy
		{
			get
			{
				return _proxy as InProcProxyBase;
			}
		}

		#endregion

		#region METHODS

		/// <summary>
		/// The proxy must implement IDisposable, or the cast throws.
		/// </summary>
		public override void ClearProxy()
		{
			if (_proxy != null)
			{
				((IDisposable)_proxy).Dispose();
			}

			_proxy = null;
		}

		#endregion
	}
}
