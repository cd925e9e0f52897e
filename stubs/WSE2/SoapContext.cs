// Stand-in for WSE 2.0's SoapContext, RequestSoapContext, ResponseSoapContext and SoapEnvelope
// (Microsoft.Web.Services2): the security and addressing state of one SOAP message.
using System;
using System.Xml;
using Microsoft.Web.Services2.Addressing;

namespace Microsoft.Web.Services2
{
    /// <summary>
    /// The WS-Security and WS-Addressing state of one SOAP message, with its envelope once read.
    /// </summary>
    public class SoapContext
    {
        private Security.Security _security = new Security.Security();
        private AddressingHeaders _addressing = new AddressingHeaders();
        private SoapEnvelope _envelope;

        public Security.Security Security { get { return _security; } }

        public AddressingHeaders Addressing { get { return _addressing; } }

        public SoapEnvelope Envelope
        {
            get { return _envelope; }
            set { _envelope = value; }
        }
    }

    /// <summary>
    /// The context of the request a web service is handling on this thread; set by
    /// WebServicesExtension when the request is read.
    /// </summary>
    public sealed class RequestSoapContext
    {
        [ThreadStatic]
        private static SoapContext _current;

        private RequestSoapContext() { }

        public static SoapContext Current
        {
            get { return _current; }
            internal set { _current = value; }
        }
    }

    /// <summary>
    /// The context of the reply a web service is building on this thread; its security is written
    /// into the reply by WebServicesExtension.
    /// </summary>
    public sealed class ResponseSoapContext
    {
        [ThreadStatic]
        private static SoapContext _current;

        private ResponseSoapContext() { }

        public static SoapContext Current
        {
            get { return _current; }
            internal set { _current = value; }
        }
    }

    /// <summary>
    /// A SOAP envelope as an XML document.
    /// </summary>
    public class SoapEnvelope : XmlDocument
    {
        public const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        public XmlElement Body
        {
            get { return this.DocumentElement == null ? null : this.DocumentElement["Body", SoapNamespace]; }
        }

        public XmlElement Header
        {
            get { return this.DocumentElement == null ? null : this.DocumentElement["Header", SoapNamespace]; }
        }
    }
}
