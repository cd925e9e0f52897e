// Stand-in for WSE 2.0's security tokens (Microsoft.Web.Services2.Security.Tokens): username,
// Kerberos and security context tokens and their XML in the wsse:Security header.
using System;
using System.Xml;

namespace Microsoft.Web.Services2.Security.Tokens
{
    /// <summary>
    /// How a username token carries its password.
    /// </summary>
    public enum PasswordOption
    {
        /// <summary>
        /// WSE 2.0 also offers SendHashed, which sends a digest of the password; this stub has only
        /// these two options.
        /// </summary>
        SendNone,
        SendPlainText
    }

    /// <summary>
    /// A token in the wsse:Security header.
    /// </summary>
    public abstract class SecurityToken
    {
        public const string UtilityNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        private string _id = "SecurityToken-" + Guid.NewGuid().ToString();

        public string Id { get { return _id; } }

        public abstract XmlElement GetXml(XmlDocument document);

        protected XmlElement CreateElement(XmlDocument document, string prefix, string name, string ns)
        {
            XmlElement element = document.CreateElement(prefix, name, ns);
            element.SetAttribute("Id", UtilityNamespace, _id);
            return element;
        }

        /// <summary>
        /// The token an element of the wsse:Security header holds, or null for any other element.
        /// </summary>
        public static SecurityToken FromXml(XmlElement element)
        {
            SecurityToken token = null;
            if (element.LocalName == "UsernameToken" && element.NamespaceURI == Security.Namespace)
                token = UsernameToken.FromXml(element);
            else if (element.LocalName == "BinarySecurityToken" && element.NamespaceURI == Security.Namespace)
                token = new KerberosToken(BaseOf(element));
            else if (element.LocalName == "SecurityContextToken" && element.NamespaceURI == SecurityContextToken.Namespace)
            {
                XmlElement identifier = element["Identifier", SecurityContextToken.Namespace];
                token = new SecurityContextToken(BaseOf(element), identifier == null ? null : identifier.InnerText);
            }
            if (token != null && element.HasAttribute("Id", UtilityNamespace))
                token._id = element.GetAttribute("Id", UtilityNamespace);
            return token;
        }

        private static SecurityToken BaseOf(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child == null) continue;
                SecurityToken token = FromXml(child);
                if (token != null) return token;
            }
            return null;
        }
    }

    /// <summary>
    /// A user name with its password.
    /// </summary>
    public class UsernameToken : SecurityToken
    {
        private string _username;
        private string _password;
        private PasswordOption _passwordOption;

        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            _username = username;
            _password = password;
            _passwordOption = passwordOption;
        }

        public string Username { get { return _username; } }

        public string Password { get { return _password; } }

        public PasswordOption PasswordOption { get { return _passwordOption; } }

        /// <summary>
        /// Only Username and, for SendPlainText, Password are written, with no Type attribute on
        /// Password; WSE 2.0's UsernameToken also writes a nonce and a creation time.
        /// </summary>
        public override XmlElement GetXml(XmlDocument document)
        {
            XmlElement element = CreateElement(document, "wsse", "UsernameToken", Security.Namespace);
            XmlElement username = document.CreateElement("wsse", "Username", Security.Namespace);
            username.InnerText = _username ?? string.Empty;
            element.AppendChild(username);
            if (_passwordOption == PasswordOption.SendPlainText)
            {
                XmlElement password = document.CreateElement("wsse", "Password", Security.Namespace);
                password.InnerText = _password ?? string.Empty;
                element.AppendChild(password);
            }
            return element;
        }

        public static new UsernameToken FromXml(XmlElement element)
        {
            XmlElement username = element["Username", Security.Namespace];
            XmlElement password = element["Password", Security.Namespace];
            return new UsernameToken(username == null ? null : username.InnerText,
                password == null ? null : password.InnerText,
                password == null ? PasswordOption.SendNone : PasswordOption.SendPlainText);
        }
    }

    /// <summary>
    /// A Windows (Kerberos) login, carrying the user it stands for as its base token.
    /// </summary>
    public class KerberosToken : SecurityToken
    {
        private SecurityToken _baseToken;

        public KerberosToken(SecurityToken baseToken)
        {
            _baseToken = baseToken;
        }

        public SecurityToken BaseToken { get { return _baseToken; } }

        /// <summary>
        /// The element carries another token's XML as a child, where WSE 2.0 puts a base64-encoded
        /// Kerberos ticket; the real KerberosToken is built for a target service principal, not
        /// from a base token.
        /// </summary>
        public override XmlElement GetXml(XmlDocument document)
        {
            XmlElement element = CreateElement(document, "wsse", "BinarySecurityToken", Security.Namespace);
            element.SetAttribute("ValueType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-kerberos-token-profile-1.1#Kerberosv5_AP_REQ");
            if (_baseToken != null) element.AppendChild(_baseToken.GetXml(document));
            return element;
        }
    }

    /// <summary>
    /// A security context issued by a token service for a base token (WS-SecureConversation).
    /// </summary>
    public class SecurityContextToken : SecurityToken
    {
        public const string Namespace = "http://schemas.xmlsoap.org/ws/2004/04/sc";

        private SecurityToken _baseToken;
        private string _identifier;

        public SecurityContextToken(SecurityToken baseToken, string identifier)
        {
            _baseToken = baseToken;
            _identifier = identifier;
        }

        public SecurityToken BaseToken { get { return _baseToken; } }

        public string Identifier { get { return _identifier; } }

        public override XmlElement GetXml(XmlDocument document)
        {
            XmlElement element = CreateElement(document, "wsc", "SecurityContextToken", Namespace);
            XmlElement identifier = document.CreateElement("wsc", "Identifier", Namespace);
            identifier.InnerText = _identifier ?? string.Empty;
            element.AppendChild(identifier);
            if (_baseToken != null) element.AppendChild(_baseToken.GetXml(document));
            return element;
        }
    }
}
