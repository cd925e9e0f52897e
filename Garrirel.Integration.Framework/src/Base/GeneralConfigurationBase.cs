using System.Xml.Schema;
using System.Xml.Serialization;

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Specifies a manager for general configuration files which may be overridden with different settings
	/// to <see cref="SynchronizationConfigurationBase"/> configurations hold generic, synchronous settings.
	/// </summary>
	public abstract class GeneralConfigurationBase : OverridableBase
	{

		/// <summary>
		/// Defines a value to designate whether integration with the wider world should be temporarily disabled.
		/// </summary>
		protected bool _disableIntegration;

		/// <summary>
		/// Gets or sets a value to determine whether integration for this particular application domain is temporarily off.
		/// </summary>
		public bool DisableIntegration
		{
			get
			{
				// An isolated configuration always uses its own value. Otherwise it uses its own
				// value only while overriding, and the wrapped General value in every other case.
				if (IsIsolated)
					return _disableIntegration;

				// If we are overriding, return our overriden settings, otherwise return the consumer's.
				if (IsOverriding)
					return _disableIntegration;
				else
					return _systemConfiguration.WrappedSystemConfiguration.General.DisableIntegration;
			}
			set { _disableIntegration = value; }
		}


		/// <summary>
		/// Gets or sets a value to determine whether we should be overriding any default objects with ours.
		/// </summary>
		public override bool IsOverriding
		{
			get
			{
				if (IsIsolated)
					return _isOverridding;

				// Always disregard this value if we couldn't override the default settings anyway
				if (!IsWrapping)
					return true;

				// Either wecan't override the end user's preferences, or they don't want to.
				if (_isOverridding && _systemConfiguration.WrappedSystemConfiguration.General.AllowOverride)
					return true;
				else
					return false;
			}
			set { _isOverridding = value; }
		}

		/// <summary>
		/// Gets or sets a value to determine whether we are allowed to override the end user's settings.
		/// </summary>
		public override bool AllowOverride
		{
			get
			{
				// Both levels must allow it. For example, local true with wrapped false gives
				// false.
				if (!_allowOverride) return false;
				return IsWrapping ? _systemConfiguration.WrappedSystemConfiguration.General.AllowOverride : true;
			}
			set { _allowOverride = value; }
		}

		/// <summary>
		/// Gets a value to determine whether we may override the default preferences. End-user's may
		/// have overrided these themselves.
		/// </summary>
		public override bool CanOverride
		{
			// Unlike AllowOverride, the local _allowOverride flag is not consulted here.
			get
			{
				// See whether we're allowed to override anyway, regardless of what the <see cref="OverridableBase.AllowOverride"/> before.
				return !IsWrapping ? true : SystemConfiguration.WrappedSystemConfiguration.General.AllowOverride;
			}
		}





		/// <summary>
		/// Creates an empty instance of this object.
		/// </summary>
		protected GeneralConfigurationBase()
			:
			base() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="systemConfiguration"></param>
		protected GeneralConfigurationBase(SystemConfigurationBase systemConfiguration)
			:
			base(systemConfiguration) { }
	}
}
