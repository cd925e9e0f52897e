namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Abstract base class for a synchronization configuration for a specific accounting package integration.
	/// </summary>
	public abstract class SynchronizationConfigurationBase
	{
		/// <summary>
		/// The behaviour configuration for this synchronization configuration.
		/// </summary>
		protected SynchronizationBehaviourConfigurationBase _behaviour;
		/// <summary>
		/// The synchronization master list.
		/// </summary>
		protected SynchronizationMasterConfigurationBase _synchronizationMasters;


		/// <summary>
		/// The behaviour configuration for this synchronization configuration.
		/// </summary>
		public SynchronizationBehaviourConfigurationBase Behaviour
		{
			// A null value is stored as given, with no check, so any code that reads Behaviour
			// must allow for null.
			get {return _behaviour;}
			set {_behaviour = value;}
		}
		/// <summary>
		/// The synchronization master list.
		/// </summary>
		public SynchronizationMasterConfigurationBase SynchronizationMasters
		{
			// The same applies here: the master list is replaced as given and may be null.
			get {return _synchronizationMasters;}
			set {_synchronizationMasters = value;}
		}

		
		/// <summary>
		/// constructor
		/// </summary>
		protected SynchronizationConfigurationBase()
		{
			// NOP.
		}
	}
}
