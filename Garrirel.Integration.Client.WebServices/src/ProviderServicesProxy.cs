/*
 * Sends provider-service requests over SOAP through the WSE client base class, which supplies
 * Invoke, the Url and the request security context. Each method passes its single message to
 * Invoke under the web method's name, and the wrapped, literal document attribute sets the SOAP
 * action and namespaces used on the wire. The first element of the returned array is cast to the
 * concrete message type and returned through the interface's base type. The target address must be
 * given at construction.
 */
namespace Garrirel.Integration.Client.WebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
	using Microsoft.Web.Services2;

	using Garrirel.Integration.Framework.Base.Messages;
	using Garrirel.Integration.Framework.Interfaces.Services;

	/// <summary>
	/// The XmlInclude attributes below let the serializer write and read the concrete message
	/// classes where a method signature names only a base type.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="IntegrationSoap", Namespace="http://www.garrirel.com/Integration/")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.ProviderServicesMessage))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.IntegrationMessage))]
	public class ProviderServicesProxy : Microsoft.Web.Services2.WebServicesClientProtocol, IProviderServicesService, IIntegrationService
	{
		/// <summary>
		/// Create the proxy.
		/// </summary>
		/// <param name="uri">The service address.</param>
		public ProviderServicesProxy( Uri uri )
		{
			// Invoke posts to this Url, so every call goes to the absolute form of the given
			// address.
			base.Url = uri.AbsoluteUri;
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetCapabilities", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public MessageBase GetCapabilities(MessageBase message) {
			object[] results = this.Invoke("GetCapabilities", new object[] {
				message});
			// A response of any other type makes this cast throw InvalidCastException; a null
			// response is passed through as null.
			return (Garrirel.Integration.Common.Messages.IntegrationMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Ping", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public MessageBase Ping(MessageBase message) {
			object[] results = this.Invoke("Ping", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.IntegrationMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetProviderServices", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public ProviderServicesMessageBase GetProviderServices(ProviderServicesMessageBase message) {
			object[] results = this.Invoke("GetProviderServices", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.ProviderServicesMessage)(results[0]);
		}
	}
}
