/*
 * Turns nine operations of the IntegrationSoap binding into typed methods and so serves the entity
 * broker, document data and integration interfaces through one object and one endpoint. Each
 * method wraps its message in a one-element array, calls the inherited Invoke with the operation
 * name, and casts the first result element. Most replies are cast to a concrete message type, so
 * any other type throws; GetEntities alone casts to a base type. The XmlInclude list on the class
 * names the message subtypes the serializer may meet on this binding. The URL set in the
 * constructor is the only per-instance setting made here, and the calls need no particular order.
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
    /// SOAP client for shared business records; it also serves IDocumentDataService through
    /// GetDocumentData.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="IntegrationSoap", Namespace="http://www.garrirel.com/Integration/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.EntityUpdateMessage))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.EntitySynchronizationMessage))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.EntitySynchronizationDataMessage))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.IntegrationMessage))]
    public class CommonEntityBrokerProxy : Microsoft.Web.Services2.WebServicesClientProtocol, ICommonEntityBrokerService, IDocumentDataService, IIntegrationService {
        
        /// <summary>
        /// The endpoint URL is the absolute form of the given URI and is fixed for the life of the
        /// proxy.
        /// </summary>
        public CommonEntityBrokerProxy(Uri uri) {
            // A null uri throws NullReferenceException on this line.
            this.Url = uri.AbsoluteUri;
        }
        
        /// <summary>
        /// The operation name passed to Invoke must match this method's name, since the protocol
        /// finds the SOAPAction and namespaces from the method's attribute by that name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetCapabilities", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase GetCapabilities(MessageBase message)
        {
            // The call blocks until the server answers; a SOAP fault comes back as a
            // SoapException, not as a returned message.
            object[] results = this.Invoke("GetCapabilities", new object[] {
                        message});
            // A reply that is not an IntegrationMessage throws InvalidCastException; a null first
            // element passes the cast and is returned as null.
            return ((IntegrationMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Ping", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase Ping(MessageBase message)
        {
            // Ping follows the same pattern as GetCapabilities and differs only in operation name
            // and SOAPAction.
            object[] results = this.Invoke("Ping", new object[] {
                        message});
            return ((IntegrationMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetEntity", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message)
        {
            // The request may be any CommonEntityBrokerMessageBase subtype the serializer knows,
            // but the reply is held to the concrete CommonEntityBrokerMessage.
            object[] results = this.Invoke("GetEntity", new object[] {
                        message});
            return ((Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetEntityList", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message)
        {
            // GetEntityList shares the message types of GetEntity; only the operation name tells
            // the server to return a list and not a single entity.
            object[] results = this.Invoke("GetEntityList", new object[] {
                        message});
            // A reply of another type throws InvalidCastException, as in GetEntity.
            return ((Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage)(results[0]));
        }
        
        /// <summary>
        /// GetEntities uses the synchronization message type and casts only to its base type, so
        /// any subtype the serializer can read is accepted.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetEntities", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
        {
            // Both EntitySynchronizationMessage and EntitySynchronizationDataMessage are listed in
            // the class XmlInclude attributes, so the serializer can read either.
            object[] results = this.Invoke("GetEntities", new object[] {
                        message});
            // The cast to the abstract base accepts any synchronization subtype, so callers that
            // need a particular subtype must test for it themselves.
            return ((EntitySynchronizationMessageBase)(results[0]));
        }
        
        /// <summary>
        /// Create and Edit reply with CommonEntityBrokerMessage; a different reply type throws on
        /// the cast.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Create", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message)
        {
            // Create passes its message through unchanged; what the server does with it is chosen
            // only by the operation name.
            object[] results = this.Invoke("Create", new object[] {
                        message});
            return ((Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Edit", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message)
        {
            // Edit uses the same message and reply types as Create; the operation name alone
            // selects the server behaviour.
            object[] results = this.Invoke("Edit", new object[] {
                        message});
            return ((Garrirel.Integration.Common.Messages.CommonEntityBrokerMessage)(results[0]));
        }
        
        /// <summary>
        /// Update uses its own message type, and the reply must be the concrete EntityUpdateMessage
        /// or the cast throws.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Update", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityUpdateMessageBase Update(EntityUpdateMessageBase message)
        {
            // The request may be any EntityUpdateMessageBase subtype known to the serializer.
            object[] results = this.Invoke("Update", new object[] {
                        message});
            // Unlike GetEntities, the reply here is cast to the concrete class.
            return ((Garrirel.Integration.Common.Messages.EntityUpdateMessage)(results[0]));
        }

        /// <summary>
        /// Document data travels as a general MessageBase and the reply must be an
        /// IntegrationMessage.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetDocumentData", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase GetDocumentData(MessageBase message)
        {
            // This operation is what lets the proxy serve IDocumentDataService on the same
            // endpoint as the broker operations.
            object[] results = this.Invoke("GetDocumentData", new object[] {
                        message});
            // A null first element passes the cast and is returned as null.
            return ((IntegrationMessage)(results[0]));
        }
    }
}
