namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Manages the static, top-level settings for configuring how
	/// integrated applications may interact with and handle their local sychronization actions.
	/// </summary>
	public abstract class SynchronizationMasterConfigurationBase : OverridableBase
	{

		/// <summary>
		/// A collection of <see cref="ProviderBase"/> that have been defined at the SynchronizationMaster level.
		/// </summary>
		protected ProviderListBase _primaryProviderList;

		/// <summary>
		/// Gets or sets the collection of primary service providers that have been defined as being the Developer's overridden
		/// preferences.
		/// </summary>
		public ProviderListBase PrimaryServiceProviders
		{
			get
			{
				// An isolated configuration always uses its own list. Otherwise its own list is
				// used only while overriding, and the wrapped configuration's list is used in
				// every other case.
				if (IsIsolated)
					return _primaryProviderList;

				if (IsOverriding)
					return _primaryProviderList;
				else
					return _systemConfiguration.WrappedSystemConfiguration.Synchronization.SynchronizationMasters.PrimaryServiceProviders;
			}
			set { _primaryProviderList = value; }
		}

		/// <summary>
		/// Gets or sets the value to designate whether we are overriding any user specified preferences.
		/// </summary>
		public override bool IsOverriding
		{
			get
			{
				if (IsIsolated)
					return _isOverridding;

				// Without a wrapped configuration there is nothing to inherit, so local settings
				// always apply.
				if (!IsWrapping)
					return true;

				// Either wecan't override the end user's preferences, or they don't want to.
				if (_isOverridding && _systemConfiguration.WrappedSystemConfiguration.Synchronization.SynchronizationMasters.AllowOverride)
					return true;
				else
					return false;
			}
			set { _isOverridding = value; }
		}

		/// <summary>
		/// Gets or sets the value to designate whether we are allowed to override any user preferences.
		/// </summary>
		public override bool AllowOverride
		{
			get
			{
				// Both this level and the wrapped level must allow it. For example, local true
				// with wrapped false gives false.
				if (!_allowOverride) return false;
				return IsWrapping ? _systemConfiguration.WrappedSystemConfiguration.Synchronization.SynchronizationMasters.AllowOverride : true;
			}
			set { _allowOverride = value; }
		}

		/// <summary>
		/// Gets the value to designate whether we may definitely override user preferences. End-user may have overrided themselves.
		/// </summary>
		public override bool CanOverride
		{
			// Unlike AllowOverride, the local _allowOverride flag is not consulted here.
			get
			{
				// See whether we're allowed to override anyway, regardless of what the <see cref="OverridableBase.AllowOverride"/> before.
				return !IsWrapping ? true : SystemConfiguration.WrappedSystemConfiguration.Synchronization.SynchronizationMasters.AllowOverride;
			}
		}




		/// <summary>
		/// Creates an empty instance of this object.
		/// </summary>
		protected SynchronizationMasterConfigurationBase()
			:
			base() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="systemConfiguration"></param>
		protected SynchronizationMasterConfigurationBase(SystemConfigurationBase systemConfiguration)
			:
			base(systemConfiguration) { }
	}
}
