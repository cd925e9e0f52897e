/*
 * A client-side SOAP proxy for the integration tracker service. Each public method wraps its
 * single message argument in an object array and sends it through the inherited Invoke to the
 * endpoint given to the constructor. It then returns the first element of the reply, cast to a
 * concrete message type. The class declares no fields, and Url is the only setting it writes, so
 * once built its methods can be called in any order.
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
    /// Makes the debugger step over these pass-through calls, and makes the designer open the class
    /// in code view.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="IntegrationSoap", Namespace="http://www.garrirel.com/Integration/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.TrackerMessage))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.IntegrationMessage))]
    public class TrackerProxy : Microsoft.Web.Services2.WebServicesClientProtocol, ITrackerService, IIntegrationService {
        
        /// <summary>
        /// AbsoluteUri throws for a relative Uri, and a null uri throws before Url is set, so the
        /// proxy needs an absolute endpoint address.
        /// </summary>
        public TrackerProxy(Uri uri) {
            this.Url = uri.AbsoluteUri;
        }
        
        /// <summary>
        /// Document/literal wrapped: the first string becomes the SOAPAction header, and the
        /// argument travels inside an element named after the method in the integration namespace,
        /// so renaming the method changes what goes on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetCapabilities", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase GetCapabilities(MessageBase message)
        {
            // Invoke finds this method's attributes by the name passed in, serializes the array,
            // posts it and returns the deserialized values with the return value at index 0; a
            // SOAP fault surfaces as a SoapException.
            object[] results = this.Invoke("GetCapabilities", new object[] {
                        message});
            // The cast throws InvalidCastException if the reply is not an IntegrationMessage; a
            // null reply passes through as null.
            return ((IntegrationMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Ping", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase Ping(MessageBase message)
        {
            object[] results = this.Invoke("Ping", new object[] {
                        message});
            return ((IntegrationMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetTasks", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TrackerMessageBase GetTasks(TrackerMessageBase message)
        {
            object[] results = this.Invoke("GetTasks", new object[] {
                        message});
            // Tracker operations expect a TrackerMessage back, and any other reply type fails this
            // cast.
            return ((Garrirel.Integration.Common.Messages.TrackerMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetTemplates", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TrackerMessageBase GetTemplates(TrackerMessageBase message)
        {
            object[] results = this.Invoke("GetTemplates", new object[] {
                        message});
            return ((Garrirel.Integration.Common.Messages.TrackerMessage)(results[0]));
        }
        
        /// <summary>
        /// CreateTask, EditTask and InsertTask have the same shape and differ only in the action
        /// URI and wrapper name given here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/CreateTask", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TrackerMessageBase CreateTask(TrackerMessageBase message)
        {
            object[] results = this.Invoke("CreateTask", new object[] {
                        message});
            return ((Garrirel.Integration.Common.Messages.TrackerMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/EditTask", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TrackerMessageBase EditTask(TrackerMessageBase message)
        {
            object[] results = this.Invoke("EditTask", new object[] {
                        message});
            return ((Garrirel.Integration.Common.Messages.TrackerMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/InsertTask", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TrackerMessageBase InsertTask(TrackerMessageBase message)
        {
            object[] results = this.Invoke("InsertTask", new object[] {
                        message});
            return ((Garrirel.Integration.Common.Messages.TrackerMessage)(results[0]));
        }
    }
}
