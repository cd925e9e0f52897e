/*
 * Extends a provider's identity with how to reach it: a transport, a location and a dictionary of
 * extra properties. Equality adds location and transport to the identity fields, and Clone gives a
 * memberwise copy.
 */
#region USING DIRECTIVES

using System;
using System.Xml.Serialization;

using Garrirel.Integration.Framework.Base;

#endregion

namespace Garrirel.Integration.Framework.Base
{
	///<summary>
	/// <para>
	///	The is the abstract base class for defining provider service objects.
	///</para>
	///	<para>
	///		<seealso cref="Garrirel.Integration.Framework.Base.ProviderBase" />
	///	</para>
	///</summary>
	public abstract class ProviderServiceBase : ProviderBase, ICloneable
	{
		#region ATTRIBUTES

		protected Transport _transport;

		protected string _location;

		/// <summary>
		/// Both constructors create this dictionary empty, so Properties is not null unless a
		/// caller assigns null.
		/// </summary>
		protected SerializableDictionary _properties;

		#endregion

		#region PROPERTIES

		public Transport Transport
		{
			get
			{
				return _transport;
			}

			set
			{
				_transport = value;
			}
		}

		public string Location
		{
			get
			{
				return _location;
			}

			set
			{
				_location = value;
			}
		}

		public SerializableDictionary Properties
		{
			get
			{
				return _properties;
			}

			set
			{
				_properties = value;
			}
		}

		#endregion
	
		#region CONSTRUCTORS

		///<summary>
		/// <para>
		///	The default constructor.
		///</para>
		///</summary>
		protected ProviderServiceBase()
		{
			_properties = new SerializableDictionary();
		}

		///<summary>
		/// <para>
		///	The constructor.
		///</para>
		///</summary>
		protected ProviderServiceBase
			(
			string targetApplicationDomain,
			string instanceName,
			string instanceIdentifier,
			IntegrationService service,
			Transport  transport,
			string location
			) : this()
		{
			_transport = transport;

			_location = location;
		
			_targetApplicationDomain = targetApplicationDomain;

			_instanceIdentifier            = instanceIdentifier;
			_instanceName                  = instanceName;
			_service                       = service;
			_properties                    = new SerializableDictionary();
		}

		#endregion

		#region methods
		#region built-ins

		/// <summary>
		/// Runs the identity check, then the full check with the service included. Two services
		/// that match except that one is InProc and the other WebService compare unequal.
		/// </summary>
		public bool Equals(ProviderServiceBase providerService)
		{
			if ( ! base.Equals(providerService, false) )
			{
				return false;
			}

			return this.Equals(providerService, false);
		}

		/// <summary>
		/// Location is compared as a plain string, so the same location spelled differently counts
		/// as a different service. The argument must not be null.
		/// </summary>
		public bool Equals(ProviderServiceBase providerService, bool ignoreService)
		{
			if ( ! base.Equals(providerService, ignoreService) )
			{
				return false;
			}

			if ( _location != providerService.Location )
			{
				return false;
			}

			if ( _transport != providerService.Transport )
			{
				return false;
			}

			return true;
		}

		#region ICLONEABLE
		/// <summary>
		/// Hides ProviderBase.Clone with new rather than overriding it. MemberwiseClone copies the
		/// reference to the properties dictionary, so a clone and its source share one dictionary.
		/// </summary>
		public new object Clone()
		{
			return this.MemberwiseClone();
		}
		#endregion

		#endregion
		#endregion
	}
}
