/*
 * Holds the identity of a provider (its target application domain, instance name, instance
 * identifier and service) and compares two providers field by field. Clone gives a memberwise
 * copy, which is independent of the source because all the fields are strings or an enum.
 */
#region USING DIRECTIVES

using System;
using System.Xml.Serialization;

#endregion

namespace Garrirel.Integration.Framework.Base
{
	///<summary>
	///    <para>
	///	The is the abstract base class for defining provider base objects.
	///</para>
	///	<para>
	///		<seealso cref="Garrirel.Integration.Framework.Base.ProviderServiceBase" />
	///	</para>
	///</summary>
	public abstract class ProviderBase : ICloneable
	{
		#region ATTRIBUTES

		protected string _targetApplicationDomain;

		protected string _instanceName;
		
		protected string _instanceIdentifier;
	
		protected IntegrationService _service;

		#endregion

		#region PROPERTIES

		public virtual string TargetApplicationDomain
		{
			get
			{
				return _targetApplicationDomain;
			}

			set
			{
				_targetApplicationDomain = value;
			}
		}

		public virtual string InstanceName
		{
			get
			{
				return _instanceName;
			}

			set
			{
				_instanceName = value;
			}
		}

		/// <summary>
		/// Gets or sets the ID of this class library (Plugin).
		/// </summary>
		public virtual string InstanceIdentifier
		{
			get
			{
				return _instanceIdentifier;
			}

			set
			{
				_instanceIdentifier = value;
			}
		}

		public virtual IntegrationService Service
		{
			get
			{
				return _service;
			}

			set
			{
				_service = value;
			}
		}

		#endregion
	
		#region CONSTRUCTORS

		protected ProviderBase()
		{
		}

		#endregion

		#region METHODS

		#region BUILT-INS

		/// <summary>
		/// These are overloads, not overrides of object.Equals, so they run only when the
		/// argument's static type is ProviderBase or a subclass of it.
		/// </summary>
		public virtual bool Equals(ProviderBase provider)
		{
			return this.Equals(provider, false);
		}

		/// <summary>
		/// Compares with string equality, so null matches null, and needs a non-null provider. With
		/// ignoreService true, two entries that differ only in service count as equal.
		/// </summary>
		public bool Equals(ProviderBase provider, bool ignoreService)
		{
			if ( _targetApplicationDomain != provider.TargetApplicationDomain )
			{
				return false;
			}

			if ( this.InstanceIdentifier != provider.InstanceIdentifier )
			{
				return false;
			}

			if ( this.InstanceName   != provider.InstanceName )
			{
				return false;
			}

			if ( ignoreService == false )
			{
				if ( this.Service != provider.Service )
				{
					return false;
				}
			}

			return true;
		}

		#region ICLONEABLE
		public object Clone()
		{
			return this.MemberwiseClone();
		}
		#endregion

		#endregion

		#endregion
	}
}
