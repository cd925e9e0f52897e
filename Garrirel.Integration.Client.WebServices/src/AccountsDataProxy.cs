/*
 * Turns four operations of the IntegrationSoap binding into typed methods. Each method puts its
 * one message into a one-element argument array and passes it with the operation name to the
 * inherited Invoke, which sends the request and waits for the reply. It then casts the first
 * element of the result array to the expected message type. The SoapDocumentMethod attribute on
 * each method supplies the SOAPAction and namespaces Invoke uses to build and read the envelope.
 * The only per-instance setting made here is the inherited Url, set once in the constructor, and
 * the methods can be called in any order.
 */
namespace Garrirel.Integration.Client.WebServices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Interfaces;
    using Garrirel.Integration.Framework.Interfaces.Services;
    using Garrirel.Integration.Common;
    using Garrirel.Integration.Common.Messages;
    using Garrirel.Integration.Framework.Base;
    using Garrirel.Integration.Framework.Base.Messages;
    using Microsoft.Web.Services2.Security;
    using Microsoft.Web.Services2.Security.Tokens;
    
    
    /// <summary>
    /// SOAP client for accounts data and accounting periods over the shared IntegrationSoap
    /// binding.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="IntegrationSoap", Namespace="http://www.garrirel.com/Integration/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.AccountsDataMessage))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.IntegrationMessage))]
    public class AccountsDataProxy : Microsoft.Web.Services2.WebServicesClientProtocol, IAccountsDataService, IIntegrationService {
        
        /// <summary>
        /// Url is taken from uri.AbsoluteUri, so the Uri must be absolute.
        /// </summary>
        public AccountsDataProxy(Uri uri) {
            // A null uri throws NullReferenceException here, before any request is made.
            this.Url = uri.AbsoluteUri;
        }
        
        /// <summary>
        /// The string passed to Invoke below must equal this method's name, because the protocol
        /// finds the SOAP attribute by that name; renaming one without the other breaks the call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetCapabilities", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase GetCapabilities(MessageBase message)
        {
            // Invoke blocks until the reply arrives; a SOAP fault from the server is raised as a
            // SoapException instead of returning.
            object[] results = this.Invoke("GetCapabilities", new object[] {
                        message});
            // The declared return type is MessageBase, but any other reply type throws
            // InvalidCastException; a null first element passes the cast and is returned as null.
            return ((IntegrationMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Ping", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase Ping(MessageBase message)
        {
            // Ping uses the same request and reply handling as GetCapabilities; only the operation
            // name and SOAPAction differ.
            object[] results = this.Invoke("Ping", new object[] {
                        message});
            return ((IntegrationMessage)(results[0]));
        }
        
        /// <summary>
        /// Wrapped literal style puts the message inside an element named after the operation, in
        /// the Integration namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetAccountsData", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccountsDataMessageBase GetAccountsData(AccountsDataMessageBase message)
        {
            // The request is typed as the abstract base, so any subtype known to the serializer
            // can be sent, while the reply is held to one concrete type.
            object[] results = this.Invoke("GetAccountsData", new object[] {
                        message});
            // Casting to the concrete AccountsDataMessage assumes the server always replies with
            // that type.
            return ((Garrirel.Integration.Common.Messages.AccountsDataMessage)(results[0]));
        }
        
        /// <summary>
        /// Periods use the same message type as accounts data; the operation name alone selects the
        /// server behaviour.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetAccountingPeriods", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccountsDataMessageBase GetAccountingPeriods(AccountsDataMessageBase message)
        {
            object[] results = this.Invoke("GetAccountingPeriods", new object[] {
                        message});
            // Same cast as GetAccountsData: any other reply type throws InvalidCastException.
            return ((Garrirel.Integration.Common.Messages.AccountsDataMessage)(results[0]));
        }
    }
}
