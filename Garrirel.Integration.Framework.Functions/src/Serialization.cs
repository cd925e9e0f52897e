/*
 * Converts any non-null object to an XML string with XmlSerializer and back again, with both
 * directions using the same default XML namespace.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Garrirel.Integration.Framework.Functions
{
	/// <summary>
	/// Serialize objects to and from strings. Strings will contain XML.
	/// </summary>
	public class Serialization
	{
		public static string Serialize(object obj)
		{
			if (obj == null) 
			{
				throw new System.NullReferenceException("Cannot serialize a null object");
			}
         	using (StringWriter textWriter = new StringWriter()) 
            {
                // Built from the runtime type, so Deserialize must be given that same type to read
                // the text back.
                XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType(), "http://www.vendor.example/Integration/");
                xmlSerializer.Serialize(textWriter, obj);
                return textWriter.ToString();
            }
		}

		public static object Deserialize(Type type, String xmlString)
		{
			if (xmlString == null || xmlString == String.Empty) 
			{
				throw new System.NullReferenceException("Cannot deserialize a null or empty string");
			}
         	using (StringReader textReader = new StringReader(xmlString))
        	{
         		// This default namespace must match the one in Serialize, or the root element will
         		// not be recognised.
         		XmlSerializer xmlSerializer = new XmlSerializer(type, "http://www.vendor.example/Integration/");
          		return xmlSerializer.Deserialize(textReader);
         	}
		}
	}
}
