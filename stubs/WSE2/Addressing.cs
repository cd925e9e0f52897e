// Stand-in for WSE 2.0's WS-Addressing headers (Microsoft.Web.Services2.Addressing): To, Action
// and MessageID of a SOAP message.
using System;
using System.Xml;

namespace Microsoft.Web.Services2.Addressing
{
    /// <summary>
    /// One WS-Addressing header: its value and the element it was read from or written to.
    /// </summary>
    public class AddressingHeader
    {
        public const string Namespace = "http://schemas.xmlsoap.org/ws/2004/03/addressing";

        private string _value;
        private XmlElement _targetElement;

        public AddressingHeader(string value)
        {
            _value = value;
        }

        public string Value { get { return _value; } }

        /// <summary>
        /// The header element in the message; null until the header is written or read.
        /// </summary>
        public XmlElement TargetElement
        {
            get { return _targetElement; }
            set { _targetElement = value; }
        }

        /// <summary>
        /// The header as a wsa element of the given name.
        /// </summary>
        public XmlElement GetXml(XmlDocument document, string name)
        {
            _targetElement = document.CreateElement("wsa", name, Namespace);
            _targetElement.InnerText = _value;
            return _targetElement;
        }
    }

    /// <summary>
    /// The WS-Addressing headers of a message.
    /// </summary>
    public class AddressingHeaders
    {
        public AddressingHeader To;
        public AddressingHeader Action;
        public AddressingHeader MessageID;
    }
}
