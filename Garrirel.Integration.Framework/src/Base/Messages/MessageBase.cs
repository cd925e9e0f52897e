using Garrirel.Integration.Framework.Interfaces;
using System;
using System.Xml.Serialization;
using System.Xml;

namespace Garrirel.Integration.Framework.Base.Messages
{
	/// <summary>
	/// A Message base type that can be used as a base for other message types.
	/// </summary>
	[XmlRoot(Namespace="http://www.garrirel.example/Integration/")]
	public class MessageBase
	{
		/// <summary>
		/// List of xelements for unknown properties.
		/// </summary>
        private XmlElement[] XElements;
		/// <summary>
		/// Serializable access to the xelements for unknown properties.
		/// </summary>
		[XmlAnyElement]
		public XmlElement[] UnknownElements
		{
			get { return XElements; }
			set { XElements = value; }
		}
		/// <summary>
        /// Serializable dictionary holding all properties of this message
		/// </summary>
		protected SerializableDictionary _values;
		/// <summary>
		/// Indicates whether a GET operation triggered catching of unknown properties.
		/// </summary>
		private bool _caughtUnknown = false;

        /// <summary>
        /// Property with index.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value at specified key.</returns>
        public virtual object this[string key]
        {
            // The indexer reads _values directly and does not pull in unknown XML elements. Values
            // that arrive that way are visible only after a Get call.
            get {return _values[key];}
            set {_values[key] = value;}
        }
        /// <summary>
        /// Set of properties of this message.
        /// </summary>
        public virtual SerializableDictionary Properties
		{
            get { return _values; }
            set { _values = value; } 
        }

        /// <summary>
        /// The version of the message base used by the sender of this message.
        /// </summary>
        public virtual double Version
        {
            get { return _version; }
            set { _version = value; }
        }
		/// <summary>
		/// Result of the current action described in this message.
        /// After sending messages through to the integration manager, or the proxy, this result will contain the outcome of the request.
		/// </summary>
		[XmlIgnore]
		public virtual MessageResult Result
		{
            // A missing entry reads as Pending. The unboxing cast throws if a value of another
            // type was stored under "Result".
            get { return (MessageResult)(Get("Result") ?? MessageResult.Pending); }
            set { Set("Result", value); }
		}
		/// <summary>
		/// ResultData of the current action described in this message.
		/// This property will contain information about the nature of a failure.
		/// </summary>
		[XmlIgnore]
		public virtual string ResultData
		{
			// "as" yields null for a missing entry and also for a stored value that is not a
			// string.
			get { return Get("ResultData") as string; }
            set { Set("ResultData", value); }
		}
		/// <summary>
		/// ResultDetails of the current action described in this message.
		/// This property will contain more detailed information about the nature of a failure.
		/// </summary>
		[XmlIgnore]
		public virtual string ResultDetails
		{
			get { return Get("ResultDetails") as string; }
            set { Set("ResultDetails", value); }
		}
		/// <summary>
        /// The timestamp of the client when this message was issued.
		/// </summary>
		[XmlIgnore]
		public virtual DateTime ClientTimeStamp
		{
            // Missing timestamps read as DateTime.MinValue, which the repository expiry check
            // treats as long expired.
            get { return (DateTime)(Get("ClientTimeStamp") ?? DateTime.MinValue); }
            set { Set("ClientTimeStamp", value); }
		}
		/// <summary>
		/// The timestamp of the server when processing of this message was <strong>started</strong>.
        /// <para>When sending a message for processing, this property can be set to <code>DateTime.MinValue</code>.
        /// When the message is returned (or <em>moved</em> between DomainModels regardless of request/response/whatever), this property will contain the local timestamp of the environment the message ends up.
        /// </para>
		/// </summary>
		[XmlIgnore]
		public virtual DateTime ServerTimeStamp
		{
            get { return (DateTime)(Get("ServerTimeStamp") ?? DateTime.MinValue); }
            set { Set("ServerTimeStamp", value); }
		}
		/// <summary>
		/// Unique instance identifier of the service provider running this action.
		/// <para>On a client side, this identifier may differ for each message depending on the client configuration.
		/// On a provider side, once this message returns, this property will always contain the identifier of the running service provider.</para>
		/// </summary>
		[XmlIgnore]
		public virtual string ServiceProviderId
		{
            get { return Get("ServiceProviderId") as string; }
            set { Set("ServiceProviderId", value); }
		}

        /// <summary>
        /// The message base version 2.0 is default
        /// </summary>
        protected double _version = 2.0;

        /// <summary>
		/// Constructor
		/// </summary>
		public MessageBase()
		{
			// The dictionary is created here, so the indexer and Get never see a null _values
			// unless Properties is later set to null.
			_values = new SerializableDictionary();
		}

        /// <summary>
        /// GET an object by key
        /// </summary>
        /// <param name="key">key of the object in the set of properties of this message</param>
        /// <param name="type">the type</param>
        /// <returns>the object specified by type directly through a cast or through type conversion</returns>
        public virtual object Get(string key, Type type)
        {
            // On the first Get, elements the XML serializer could not map are moved into _values
            // once. Elements assigned after that point are not picked up.
            if (!_caughtUnknown)
            {
                CatchUnknownProperties();
            }

            // The indexer serves as the existence check. A key holding null reads the same as a
            // missing key.
            if (this[key] != null)
            {
                return _values.Get(key, type);
            }
            return null;
        }

        /// <summary>
        /// GET an object by key
        /// </summary>
        /// <param name="key">key of the object in the set of properties of this message</param>
        /// <returns>the object</returns>
        public virtual object Get(string key)
        {
            if (!_caughtUnknown)
            {
                CatchUnknownProperties();
            }

            if (this[key] != null)
            {
                return _values.Get(key);
            }
            return null;
        }

        /// <summary>
        /// Set an object by key.
        /// </summary>
        /// <param name="key">key to set at</param>
        /// <param name="obj">value of the object to be set.</param>
        public virtual void Set(string key, object obj)
        {
            // Routed through the virtual indexer, so an override of the indexer also changes Set.
            this[key] = obj;
        }

		/// <summary>
		/// Private method that does the actual catching of unknown properties.
		/// </summary>
		private void CatchUnknownProperties()
		{
			if(XElements != null)
			{
				foreach(XmlElement element in XElements)
				{
					// Each element is stored under its element name, together with its outer XML
					// and its "Type" attribute, for later conversion by the dictionary.
					_values.AddSerializedObject(element.Name, element.OuterXml, element.GetAttribute("Type"));
				}
				// Now held in _values, so a re-serialized message carries them once, in Properties.
				XElements = null;
			}
			// Set even when XElements is null, so the scan runs at most once per instance.
			_caughtUnknown = true;
		}

        /// <summary>
        /// Clone this messagebase
        /// </summary>
        /// <returns>the clone of this message</returns>
        public virtual MessageBase Copy()
        {
            // Requires a public parameterless constructor on the runtime type.
            MessageBase msg = (MessageBase)Activator.CreateInstance(GetType());
            msg._version = this._version;
            // Values are copied by reference, so mutable values are shared with the original.
            // Unknown XML elements reach the copy only if a Get has already run on this message.
            foreach (string key in _values.Keys)
            {
                msg._values[key] = _values[key];
            }
            return msg;
        }
    }
}
