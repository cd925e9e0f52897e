namespace Garrirel.Integration.Client.WebServices 
{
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
   [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage))]
	public class CommonEntityBrokerProxy : Microsoft.Web.Services2.WebServicesClientProtocol, ICommonEntityBrokerService, IIntegrationService
	{
		/// <summary>
		/// Create the proxy.
		/// </summary>
		/// <param name="uri">The service address.</param>
		public CommonEntityBrokerProxy( Uri uri )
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

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetEntity", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message) 
		{
			object[] results = this.Invoke("GetEntity", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetEntities", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message) 
		{
			object[] results = this.Invoke("GetEntities", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.EntitySynchronizationMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetEntityList", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message) 
		{
			object[] results = this.Invoke("GetEntityList", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Create", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message) 
		{
			object[] results = this.Invoke("Create", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Edit", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message) 
		{
			object[] results = this.Invoke("Edit", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Update", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public EntityUpdateMessageBase Update(EntityUpdateMessageBase message) 
		{
			object[] results = this.Invoke("Update", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.EntityUpdateMessage)(results[0]);
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetDocumentData", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public MessageBase GetDocumentData(MessageBase message) 
		{
			object[] results = this.Invoke("GetDocumentData", new object[] {
				message});
			return (Garrirel.Integration.Common.Messages.EntityUpdateMessage)(results[0]);
		}
	}
}
