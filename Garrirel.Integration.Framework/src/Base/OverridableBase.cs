using System;
using Garrirel.Integration.Framework.Interfaces;

namespace Garrirel.Integration.Framework.Base
{
    /// <summary>
    /// Base class for Overridable configuration items that a user or program can set.
    /// </summary>
    public abstract class OverridableBase : IOverridable, ICloneable
    {
        /// <summary>
		/// System Configuration object this configuration belongs to.
        /// </summary>
        protected SystemConfigurationBase _systemConfiguration;
		/// <summary>
		/// Whether this item is overriding a wrapped item.
		/// </summary>
		protected bool _isOverridding;
		/// <summary>
		/// Whether this item is allowed to override items that it wraps.
		/// </summary>
		protected bool _allowOverride;

		/// <summary>
		/// Whether this overridable item is overriding a wrapped overridable item.
		/// </summary>
		public abstract bool IsOverriding {get; set;}
		/// <summary>
		/// Whether this overridable item is allowed to override an item that it wraps.
		/// </summary>
		public abstract bool AllowOverride {get; set;}
		/// <summary>
		/// get-only oproperty: if wrapping and isoverridden, this property returns true. Otherwise it returns false.
		/// </summary>
		public abstract bool CanOverride {get;}

        /// <summary>
        /// System configuration this overridable item is running in.
        /// <para>This property may change during the lifetime of the overridable item: final configuration closure requests the reference to the new configuration before the overridable item is asked to test override and monitored setters. You can override this property to store the instance where referenced for later use.</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SystemConfigurationBase SystemConfiguration
        {
            get { return _systemConfiguration; }
            set 
            {
                // Either way the reference is replaced. Assigning null makes IsIsolated true and
                // IsWrapping false.
                if (_systemConfiguration == null) { _systemConfiguration = value; }
                else { _systemConfiguration = value; }
            }
        }

        /// <summary>
		/// If system configuration is not isolated
		/// And if system configuration provider has been set in System configuration
		/// And wrapped system configuration has been set in system configuration
		/// Then this method returns true.
        /// </summary>
        /// <example>Overrides of overridable properties will never be performed in local mode.</example>
        public virtual bool IsWrapping
        {
            get
            {
                // IsIsolated also returns true for a null configuration, so the dereferences below
                // cannot hit null.
                if (IsIsolated) { return false; }
                if (_systemConfiguration.Provider == null) { return false; }
                if (_systemConfiguration.WrappedSystemConfiguration == null) { return false; }
                return true;
            }
        }

        /// <summary>
		/// If the _systemConfiguration object has not been set:
		/// then this method return true.
		/// Otherwise the Isolated property of the system configuration
		/// is returned.
        /// </summary>
        public bool IsIsolated
        {
            get
            {
                if (_systemConfiguration == null) { return true; }
                return _systemConfiguration.Isolated;
            }
        }

		/// <summary>
		/// Constructs a configuration item with the specified configuration object reference.
		/// </summary>
		/// <param name="systemConfiguration"></param>
		protected OverridableBase(SystemConfigurationBase systemConfiguration)
			: this()
		{
			// this() runs first, so the override defaults are set before the configuration is
			// stored.
			_systemConfiguration = systemConfiguration;
		}

		/// <summary>
		/// Constructs a configuration item without a configuration object reference.
		/// </summary>
		protected OverridableBase()
			: base()
		{
			// Defaults: the item is not overriding, but is allowed to override.
			_isOverridding = false;
			_allowOverride = true;
        }

        #region ICloneable Members

        /// <summary>
        /// Clone resets insides releasing references to the old system configuration.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone is shallow, so the flags are kept. Dropping the configuration leaves
            // the clone isolated until a new one is assigned.
            OverridableBase c = (OverridableBase)MemberwiseClone();
            c._systemConfiguration = null;
            return c;
        }

        #endregion
    }
}
