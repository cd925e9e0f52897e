using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Reflection;
using System.IO;

namespace Garrirel.Integration.Framework
{
    /// <summary>
    /// Values are written as XML elements named by key, each carrying a Type attribute. Values read
    /// back stay as raw XML until a Get deserializes them.
    /// </summary>
    [Serializable()]
    public class SerializableDictionary :
			ListDictionary,
			IXmlSerializable
    {

		/// <summary>
		/// Holds a value's outer XML and type name, as read, until it can be deserialized.
		/// </summary>
		internal class SerializedObject
		{
			internal string _serialized;
			internal string _type;

			internal SerializedObject(string serialized, string type)
			{
				_serialized =serialized;
				_type = type;
			}

			public override string ToString()
			{
				return _serialized;
			}
		}

		/// <summary>
		/// Keeps the type name and simple assembly name of an assembly-qualified name. Example:
		/// "Ns.Item, Lib, Version=..., Culture=neutral, ..." gives "Ns.Item, Lib". Nested ('+') or
		/// generic type names do not match and give an empty string.
		/// </summary>
		private static Regex GetQualifiedType = new Regex(@"^(([A-Za-z0-9.\[\]]*), ([A-Za-z0-9.]*))");

        public virtual void WriteXml(XmlWriter writer)
        {
            // Null values are skipped, so they do not survive a round trip.
            foreach (string key in this.Keys)
            	if (this[key] != null)
				{
					// Values never deserialized are written back verbatim, including their
					// original key element.
					if (this[key].GetType() == typeof(SerializedObject))
						writer.WriteRaw(((SerializedObject)this[key])._serialized);
					else
					{
						// The key becomes the element name, so it must be a valid XML name.
						writer.WriteStartElement(key);
						if (this[key] != null)
						{
							if (GetQualifiedType.Match(this[key].GetType().AssemblyQualifiedName).Value == string.Empty)
								Log.Exception(this, "WriteXml", EventType.SoftInformationOnly, "Could not determine type", null, this[key].GetType().AssemblyQualifiedName);
							// Written even when the match is empty, after that case has been
							// logged.
							writer.WriteAttributeString("Type", GetQualifiedType.Match(this[key].GetType().AssemblyQualifiedName).Value);
							SerializeObject(writer, this[key]);
						}
						writer.WriteEndElement();
					}
           	}
        }

		public XmlSchema GetSchema()
        {
            string nameSpace = "http://www.vendor.example/Integration/SerializableDictionary";

            // Create an XmlSchema class from our Xsd document.
            XmlSchema x = new XmlSchema();

            // Set the namespaces for XSD, XSD instance and TNS.
            x.Namespaces.Add("xsd", "http://www.w3.org/2001/XMLSchema");
            x.Namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            x.Namespaces.Add("tns", nameSpace);

            // Set the Id and TargetNamespace properties.
            x.Id = "PropertySetSchema";
            x.TargetNamespace = nameSpace;

            return x;
        }

        /// <summary>
        /// Each child element becomes a SerializedObject under its element name. Nothing is
        /// deserialized here.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
			// Store away the initial element name so we can read to this terminator
      string ending = "";
			try
			{
				reader.MoveToContent();
				// Children are read until a node with the wrapper's name is reached, so a child
				// with that name ends the loop early.
				ending = reader.Name;

				// Read past our own terminator
				if (reader.IsEmptyElement)
					return;
				reader.ReadStartElement();

				// Read until we hit the terminator for our collection.
				while (reader.Name != ending)
				{
					// Read over the current element
					string key = reader.Name;
					string type = reader.GetAttribute("Type");
					string doc = reader.ReadOuterXml();

                    // The indexer overwrites, so a repeated key keeps the last element read.
                    this[key] = new SerializedObject(doc, type);
				}
			}
			catch (Exception exc)
			{
				// Errors are logged, not thrown. Entries read before the error remain in the
				// dictionary.
				Log.Exception(this, "ReadXml", EventType.SoftInformationOnly, "Unable to deserialize dictionary.", exc);
			}
			finally
			{
				// Finish reading past our own terminator that we may have read above.
				while (reader.Name != ending)
					reader.Read();

				// Read past the end element node
				reader.Read();
			}
        }

        internal void SerializeObject(XmlWriter xmlWriter, object obj)
        {
			// The namespace must match the one used in DeSerializeObject, or values will not read
			// back.
			XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType(), "http://www.vendor.example/Integration/");
            xmlSerializer.Serialize(xmlWriter, obj);
        }

		internal object DeSerializeObject(string type, string serialized)
		{
			return DeSerializeObject(Type.GetType(type), serialized);
		}

        internal object DeSerializeObject(Type type, string serialized)
        {
			try
			{
				XmlSerializer xmlSerializer = new XmlSerializer(type, "http://www.vendor.example/Integration/");
				using (StringReader reader = new StringReader(serialized))
				{
					return (xmlSerializer.Deserialize(reader));
				}
			}
			catch (Exception exc)
			{
				Log.Exception(this, "DeSerializeObject", EventType.SoftInformationOnly, "Unable to deserialize item in the dictionary.", exc, type, serialized);
				// On failure the raw XML is kept as a SerializedObject, and _get treats that as
				// "not deserialized".
				return new SerializedObject(serialized, type.ToString());
			}
        }

		public void AddSerializedObject(string key, string serialized, string type)
		{
			// Unlike the indexer, Add throws on an existing key.
			Add(key, new SerializedObject(serialized, type));
		}

		private object _get(string key, Type type)
		{
			// Callers must pass a key whose value is non-null.
			if (this[key].GetType() == typeof(SerializedObject))
			{
				// Strip the xml declaration before creating, since it fails to create otherwise.
				// Can't use the XmlDeclaration statement here, since there is no namespace attached.
				string xml = ((SerializedObject)this[key])._serialized;
				try
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, external resources referenced by the stored text are not
					// fetched while loading.
					doc.XmlResolver = null;
					XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
					ns.AddNamespace("", "http://www.vendor.example/Integration/");
					doc.LoadXml(xml);

					// Unwraps the key element. For "<Key Type=\"...\"><Item>...</Item></Key>",
					// InnerXml gives "<Item>...</Item>", which is what the serializer reads.
					xml =  doc.FirstChild.InnerXml;
				}
				catch (Exception exc)
				{
					Log.Exception(this, "_get", EventType.SoftInformationOnly, "Serialized object was not valid Xml.", exc, xml);
					return null;
				}

				if (xml != null)
				{

					// The result replaces the stored entry, so later calls return the object
					// directly. On failure the stored entry is kept and null is returned.
					object value = DeSerializeObject(type, xml);
					if (value.GetType() != typeof(SerializedObject))
					{
						this[key] = value;
						return value;
					}
				}
			}
			return null;
		}

		public object Get(string key, Type type)
		{
      // Missing keys and values that are already deserialized are returned as stored. The type is
      // used only for pending entries.
      if (this[key]== null || this[key].GetType() != typeof(SerializedObject))
						return this[key];

			return _get(key, type);
		}

		public object Get(string key)
		{
      if (this[key]== null || this[key].GetType() != typeof(SerializedObject))
						return this[key];

			// Now using our class' serialized format.
			string xml = ((SerializedObject)this[key])._type;
			Type type = Type.GetType(xml);

			// Try loading it from the Global Assembly Cache (GAC)
			if (type == null)
			{
				// Only a stored type name with a comma is looked up. If the assembly is in the GAC, its
				// full name replaces the short one.
				string assembly = xml.Split(',').Length > 1 ? xml.Split(',')[1].Trim() : null;
				Assembly asm = assembly != null ? Assembly.LoadWithPartialName(assembly) : null;
				if (asm != null && asm.GlobalAssemblyCache)
					xml = Functions.Strings.Append(xml.Split(',')[0].Trim(), ", ", asm.FullName);

				type = Type.GetType(xml);
			}

			// Unresolvable types give null, and the entry stays pending.
			if (type == null)
				return null;
			else
				return _get(key, type);


		}





    }
}
