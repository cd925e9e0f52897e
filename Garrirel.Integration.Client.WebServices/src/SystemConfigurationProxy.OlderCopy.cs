namespace Garrirel.Integration.Client.WebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
	using Microsoft.Web.Services2;

	using Garrirel.Integration.Framework.Base.Messages;
	using Garrirel.Integration.Framework.Interfaces.Services;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="IntegrationSoap", Namespace="http://www.garrirel.com/Integration/")]
   [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.SystemConfigurationMessage))]
    public partial class SystemConfigurationProxy : Microsoft.Web.Services2.WebServicesClientProtocol, ISystemConfigurationService, IIntegrationService
	{
		/// <summary>
		/// Create the proxy.
		/// </summary>
		/// <param name="uri">The service address.</param>
		public SystemConfigurationProxy( Uri uri )
		{
			base.Url = uri.AbsoluteUri;
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetCapabilities", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public MessageBase GetCapabilities(MessageBase message) 
		{
			object[] results = this.Invoke("GetCapabilities", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.IntegrationMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Ping", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public MessageBase Ping(MessageBase message) 
		{
			object[] results = this.Invoke("Ping", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.IntegrationMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetSystemConfigurationSettings", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message) 
		{
			object[] results = this.Invoke("GetSystemConfigurationSettings", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.SystemConfigurationMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/SetSystemConfigurationSettings", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message) 
		{
			object[] results = this.Invoke("SetSystemConfigurationSettings", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.SystemConfigurationMessage)(results[0]);
		}
	}
}
