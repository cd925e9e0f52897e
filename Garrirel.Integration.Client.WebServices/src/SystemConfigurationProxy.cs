/*
 * Calls the remote system configuration SOAP service from the client side.
 * SystemConfigurationProxy inherits the WSE 2.0 client protocol, and the URL set in its
 * constructor is used by every call. Each method wraps its message in a one-element array and
 * passes it to Invoke with the operation name. The SOAP attribute on that method supplies the
 * action and the namespaces, and the first returned element is cast to a concrete message type.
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
    /// The XmlInclude attributes below let the serializer write and read these concrete message
    /// types where a method only declares a base message type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="IntegrationSoap", Namespace="http://www.garrirel.com/Integration/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.SystemConfigurationMessage))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Garrirel.Integration.Common.Messages.IntegrationMessage))]
    public class SystemConfigurationProxy : Microsoft.Web.Services2.WebServicesClientProtocol, ISystemConfigurationService, IIntegrationService {
        
        /// <summary>
        /// A null uri throws NullReferenceException, and a relative uri makes AbsoluteUri throw
        /// InvalidOperationException, so the proxy cannot be built without an absolute address.
        /// </summary>
        public SystemConfigurationProxy(Uri uri) {
            this.Url = uri.AbsoluteUri;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetCapabilities", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase GetCapabilities(MessageBase message)
        {
            // Invoke finds this call's SOAP metadata by method name, so the string has to match
            // the C# method name exactly.
            object[] results = this.Invoke("GetCapabilities", new object[] {
                        message});
            // The response must deserialize as IntegrationMessage or the cast throws
            // InvalidCastException; a null result passes through as null.
            return ((IntegrationMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/Ping", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MessageBase Ping(MessageBase message)
        {
            object[] results = this.Invoke("Ping", new object[] {
                        message});
            return ((IntegrationMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/GetSystemConfigurationSettings", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SystemConfigurationMessageBase GetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            // The Wrapped parameter style puts the message inside an element named after the
            // operation.
            object[] results = this.Invoke("GetSystemConfigurationSettings", new object[] {
                        message});
            return ((Garrirel.Integration.Common.Messages.SystemConfigurationMessage)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garrirel.com/Integration/SetSystemConfigurationSettings", RequestNamespace="http://www.garrirel.com/Integration/", ResponseNamespace="http://www.garrirel.com/Integration/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SystemConfigurationMessageBase SetSystemConfigurationSettings(SystemConfigurationMessageBase message)
        {
            // The server's response to the set request comes back in results[0].
            object[] results = this.Invoke("SetSystemConfigurationSettings", new object[] {
                        message});
            // As with the getter, any response that is not a SystemConfigurationMessage fails here
            // with InvalidCastException.
            return ((Garrirel.Integration.Common.Messages.SystemConfigurationMessage)(results[0]));
        }
    }
}
