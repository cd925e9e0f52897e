/*
 * Describes one synchronization event as a synchronization type paired with a requested behaviour.
 * Two events are equal when both parts match, and Clone returns a memberwise copy.
 */
#region USING DIRECTIVES

using System;
using System.Xml.Serialization;

#endregion

namespace Garrirel.Integration.Framework.Base
{
	///<summary>
	/// <para>
	///	The is the abstract base class for defining synchronization event base objects.
	///</para>
	///</summary>
	public abstract class SynchronizationEventBase : ICloneable
	{
		#region ATTRIBUTES

		private SynchronizationType _type;
		private SynchronizationBehaviour _synchronizationBehaviour;

		#endregion

		#region PROPERTIES

		public SynchronizationType Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		public SynchronizationBehaviour SynchronizationBehaviour
		{
			get
			{
				return _synchronizationBehaviour;
			}
			set
			{
				_synchronizationBehaviour = value;
			}
		}

		#endregion
	
		#region CONSTRUCTORS

		protected SynchronizationEventBase()
		{
		}

		///<summary>
		/// <para>
		///	The constructor.
		///</para>
		///</summary>
		protected SynchronizationEventBase(SynchronizationType type, SynchronizationBehaviour synchronizationBehaviour)
		{
			// Type goes through its property setter while the behaviour is written straight to the
			// field; since the setter only stores the value, the effect is the same.
			Type                   = type;
			_synchronizationBehaviour = synchronizationBehaviour;
		}

		#endregion

		/// <summary>
		/// An overload rather than an override of object.Equals, comparing type and then behaviour.
		/// The argument must not be null, and an event with the same type but a different behaviour
		/// is not equal.
		/// </summary>
		public bool Equals(SynchronizationEventBase synchronizationEvent)
		{
			// compare synchronization type

			if (synchronizationEvent.Type != this.Type)
			{
				return false;
			}

			// compare requested behaviour

			if (synchronizationEvent.SynchronizationBehaviour != this.SynchronizationBehaviour)
			{
				return false;
			}

			return true;
		}

		#region ICloneable Members

		public object Clone()
		{
			return this.MemberwiseClone();
		}

		#endregion
	}
}
