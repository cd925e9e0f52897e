// Stand-in for WSE 2.0's WS-Security header (Microsoft.Web.Services2.Security): the tokens,
// timestamp and encrypted parts of a message, and their XML in a wsse:Security header.
using System;
using System.Collections;
using System.Xml;
using Microsoft.Web.Services2.Security.Tokens;
using Microsoft.Web.Services2.Security.Utility;

namespace Microsoft.Web.Services2.Security
{
    /// <summary>
    /// The wsse:Security header of a message.
    /// </summary>
    public class Security
    {
        public const string Namespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        private SecurityTokenCollection _tokens = new SecurityTokenCollection();
        private ArrayList _elements = new ArrayList();
        private Timestamp _timestamp;

        public SecurityTokenCollection Tokens { get { return _tokens; } }

        /// <summary>
        /// The parts of the message to protect, such as EncryptedData.
        /// </summary>
        public IList Elements { get { return _elements; } }

        /// <summary>
        /// The wsu:Timestamp of the message; null until one is written or read.
        /// </summary>
        public Timestamp Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// The header element: a fresh timestamp and every token.
        /// </summary>
        public XmlElement GetXml(XmlDocument document)
        {
            XmlElement header = document.CreateElement("wsse", "Security", Namespace);
            _timestamp = new Timestamp(DateTime.UtcNow);
            header.AppendChild(_timestamp.GetXml(document));
            foreach (SecurityToken token in _tokens)
                header.AppendChild(token.GetXml(document));
            return header;
        }

        /// <summary>
        /// Reads the timestamp and the tokens of a wsse:Security header.
        /// </summary>
        public void LoadXml(XmlElement header)
        {
            _tokens.Clear();
            foreach (XmlNode node in header.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null) continue;
                if (element.LocalName == "Timestamp" && element.NamespaceURI == Timestamp.Namespace)
                    _timestamp = Timestamp.FromXml(element);
                else
                {
                    SecurityToken token = SecurityToken.FromXml(element);
                    if (token != null) _tokens.Add(token);
                }
            }
        }
    }

    /// <summary>
    /// Marks the message body for encryption under a security token.
    /// </summary>
    public class EncryptedData
    {
        private SecurityToken _securityToken;

        public EncryptedData(SecurityToken token)
        {
            _securityToken = token;
        }

        public SecurityToken SecurityToken { get { return _securityToken; } }
    }

    /// <summary>
    /// The security tokens of a message.
    /// </summary>
    public class SecurityTokenCollection : CollectionBase
    {
        public void Add(SecurityToken token) { List.Add(token); }

        public SecurityToken this[int index] { get { return (SecurityToken)List[index]; } }
    }
}

namespace Microsoft.Web.Services2.Security.Utility
{
    /// <summary>
    /// The wsu:Timestamp of a message: when it was made and when it expires.
    /// </summary>
    public class Timestamp
    {
        public const string Namespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        private DateTime _created;
        private DateTime _expires;

        public Timestamp(DateTime created)
        {
            _created = created;
            _expires = created.AddMinutes(5);
        }

        public DateTime Created { get { return _created; } }

        public DateTime Expires { get { return _expires; } }

        public XmlElement GetXml(XmlDocument document)
        {
            XmlElement element = document.CreateElement("wsu", "Timestamp", Namespace);
            XmlElement created = document.CreateElement("wsu", "Created", Namespace);
            created.InnerText = XmlConvert.ToString(_created, XmlDateTimeSerializationMode.Utc);
            XmlElement expires = document.CreateElement("wsu", "Expires", Namespace);
            expires.InnerText = XmlConvert.ToString(_expires, XmlDateTimeSerializationMode.Utc);
            element.AppendChild(created);
            element.AppendChild(expires);
            return element;
        }

        public static Timestamp FromXml(XmlElement element)
        {
            XmlElement created = element["Created", Namespace];
            Timestamp timestamp = new Timestamp(created == null ? DateTime.UtcNow : XmlConvert.ToDateTime(created.InnerText, XmlDateTimeSerializationMode.Utc));
            XmlElement expires = element["Expires", Namespace];
            if (expires != null) timestamp._expires = XmlConvert.ToDateTime(expires.InnerText, XmlDateTimeSerializationMode.Utc);
            return timestamp;
        }
    }
}
