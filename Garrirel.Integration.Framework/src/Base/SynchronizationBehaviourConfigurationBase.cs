/*
 * Resolves each synchronization behaviour setting either from the values stored on this object or
 * from the synchronization behaviour of the wrapped system configuration. Isolated and overriding
 * objects use their own values, with events merged in from the wrapped configuration when
 * wrapping. All other objects defer to the wrapped configuration. Whether overriding is in effect
 * also depends on the wrapped configuration allowing it.
 */
#region USING DIRECTIVES


#endregion

namespace Garrirel.Integration.Framework.Base
{
	public abstract class SynchronizationBehaviourConfigurationBase : OverridableBase
	{
		#region ATTRIBUTES

		protected SynchronizationEventListBase _synchronizationEvents;
		protected bool   _disableSynchronization;
		protected string _lastKnownStateIdentifier;

		#endregion

		#region PROPERTIES

		public bool DisableSynchronization
		{
			get
			{
				// The wrapped configuration is read only after both checks fail. A non-isolated
				// object that is not overriding is always wrapping, as IsOverriding shows.
				if (IsIsolated)
				{
					return _disableSynchronization;
				}

				if (IsOverriding)
				{
					return _disableSynchronization;
				}

				return _systemConfiguration.WrappedSystemConfiguration.Synchronization.Behaviour.DisableSynchronization;
			}

			set
			{
				_disableSynchronization = value;
			}
		}

		public SynchronizationEventListBase SynchronizationEvents
		{
			get
			{
				// if we're standing alone, don't bother with the base behaviour
				
				if (IsIsolated)
				{
					return _synchronizationEvents;
				}

				// if we're overriding, merge the base behaviour with the override behaviour

				if (IsOverriding)
				{
					// Merge writes into the stored list itself, so every read while overriding and
					// wrapping merges the wrapped events into it again.
					if (IsWrapping)
					{
						_synchronizationEvents.Merge(_systemConfiguration.WrappedSystemConfiguration.Synchronization.Behaviour.SynchronizationEvents);
					}

					return _synchronizationEvents;
				}

				// otherwise return the default behaviour
				return _systemConfiguration.WrappedSystemConfiguration.Synchronization.Behaviour.SynchronizationEvents;
			}
			
			set
			{
				_synchronizationEvents = value;
			}
		}

		public string LastKnownStateIdentifier
		{
			get
			{
				// if we're standing alone, don't bother with the base behaviour
				
				if (IsIsolated)
				{
					return _lastKnownStateIdentifier;
				}

				// if we're overriding, use the override value

				if (IsOverriding)
				{
					// An overriding object with no identifier of its own reports an empty string,
					// while an isolated one can report null.
					if (_lastKnownStateIdentifier == null)
					{
						return string.Empty;
					}
					return _lastKnownStateIdentifier;
				}

				// otherwise return the default behaviour
				return _systemConfiguration.WrappedSystemConfiguration.Synchronization.Behaviour.LastKnownStateIdentifier;
			}

			set
			{
				_lastKnownStateIdentifier = value;
			}
		}

		public override bool IsOverriding
		{
			get
			{
				if (IsIsolated)
				{
					return _isOverridding;
				}

				// Without a wrapped configuration there is nothing to defer to, so overriding is
				// forced on. When wrapping, the stored flag counts only if the wrapped behaviour
				// allows overriding: a stored flag of true with wrapped AllowOverride false gives
				// false.
				if (!IsWrapping)
				{
					return true;
				}

				// only override if the base behaviour allows overriding

				if ((_isOverridding == true) && (_systemConfiguration.WrappedSystemConfiguration.Synchronization.Behaviour.AllowOverride == true))
				{
					return true;
				}
			
				return false;

			}
			set
			{
				_isOverridding = value;
			}
		}

		public override bool AllowOverride
		{
			get
			{
				if (_allowOverride == false)
				{
					return false;
				}

				if (!IsWrapping)
				{
					return true;
				}

				return _systemConfiguration.WrappedSystemConfiguration.Synchronization.Behaviour.AllowOverride;
			}
			set
			{
				_allowOverride = value;
			}
		}

		public override bool CanOverride
		{
			get
			{
				// Unlike AllowOverride, this ignores the stored flag. It reports only whether the
				// wrapped behaviour allows overriding, or true when nothing is wrapped.
				if (!IsWrapping)
				{
					return true;
				}

				return SystemConfiguration.WrappedSystemConfiguration.Synchronization.Behaviour.AllowOverride;
			}
		}

		#endregion

		#region CONSTRUCTORS

		protected SynchronizationBehaviourConfigurationBase()
		{
		}

		protected SynchronizationBehaviourConfigurationBase(SystemConfigurationBase systemConfiguration) : base(systemConfiguration)
		{
		}

		#endregion
	}
}
