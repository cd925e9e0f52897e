using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

using Microsoft.Web.Services2;
using Microsoft.Web.Services2.Security;
using Microsoft.Web.Services2.Security.Tokens;

using Garrirel.Integration.Framework.Interfaces;

namespace Garrirel.Integration.Common.Security.WebServices
{
	/// <summary>
	/// Client of a WS-Trust token issuer: asks the issuer at the security URI for a security
	/// context for the user's name and password, and makes a service proxy send that context
	/// (with its body encrypted under it) instead of the bare user name.
	/// </summary>
	public class TokenClient : ISecureConversationClient
	{
		private const string TrustNamespace = "http://schemas.xmlsoap.org/ws/2004/04/trust";
		private const string RequestAction = TrustNamespace + "/RST/SCT";

		private Uri _issuerUri;
		private string _username;
		private string _password;
		private SecurityContextToken _securityToken;

		public TokenClient(Uri issuerUri)
		{
			_issuerUri = issuerUri;
		}

		public string Username { set { _username = value; } }

		public string Password { set { _password = value; } }

		/// <summary>
		/// The context the issuer gave on the last successful request; null before.
		/// </summary>
		public SecurityContextToken SecurityToken { get { return _securityToken; } }

		/// <summary>
		/// Sends a RequestSecurityToken, signed with the user's name and password, to the issuer.
		/// True when the issuer answers with a security context token; false when it answers with
		/// a fault or without a token. A transport failure throws.
		/// </summary>
		public bool GetSecurityToken()
		{
			UsernameToken user = new UsernameToken(_username, _password, PasswordOption.SendPlainText);
			XmlDocument request = _buildRequest(user);

			HttpWebRequest web = (HttpWebRequest)WebRequest.Create(_issuerUri);
			web.Method = "POST";
			web.ContentType = "text/xml; charset=utf-8";
			web.Headers.Add("SOAPAction", "\"" + RequestAction + "\"");
			byte[] body = Encoding.UTF8.GetBytes(request.OuterXml);
			web.ContentLength = body.Length;
			using (Stream stream = web.GetRequestStream())
			{
				stream.Write(body, 0, body.Length);
			}

			XmlDocument response = new XmlDocument();
			try
			{
				using (WebResponse answer = web.GetResponse())
				using (Stream stream = answer.GetResponseStream())
				{
					response.Load(stream);
				}
			}
			catch (WebException ex)
			{
				// A SOAP fault comes back as HTTP 500: the issuer refused the user.
				if (ex.Response == null) throw;
				return false;
			}

			XmlElement identifier = _find(response.DocumentElement, "Identifier", SecurityContextToken.Namespace);
			if (identifier == null || identifier.InnerText.Length == 0)
			{
				return false;
			}
			_securityToken = new SecurityContextToken(user, identifier.InnerText);
			return true;
		}

		/// <summary>
		/// Makes the proxy send the security context as its only token, with the body encrypted
		/// under it.
		/// </summary>
		public void ConfigureProxy(object proxy)
		{
			SoapContext context = ((WebServicesClientProtocol)proxy).RequestSoapContext;
			context.Security.Tokens.Clear();
			context.Security.Elements.Clear();
			context.Security.Tokens.Add(_securityToken);
			context.Security.Elements.Add(new EncryptedData(_securityToken));
		}

		private XmlDocument _buildRequest(UsernameToken user)
		{
			XmlDocument document = new XmlDocument();
			XmlElement envelope = document.CreateElement("soap", "Envelope", SoapEnvelope.SoapNamespace);
			document.AppendChild(envelope);
			XmlElement header = document.CreateElement("soap", "Header", SoapEnvelope.SoapNamespace);
			envelope.AppendChild(header);
			Microsoft.Web.Services2.Security.Security security = new Microsoft.Web.Services2.Security.Security();
			security.Tokens.Add(user);
			header.AppendChild(security.GetXml(document));
			XmlElement soapBody = document.CreateElement("soap", "Body", SoapEnvelope.SoapNamespace);
			envelope.AppendChild(soapBody);
			XmlElement rst = document.CreateElement("wst", "RequestSecurityToken", TrustNamespace);
			XmlElement tokenType = document.CreateElement("wst", "TokenType", TrustNamespace);
			tokenType.InnerText = SecurityContextToken.Namespace + "/sct";
			XmlElement requestType = document.CreateElement("wst", "RequestType", TrustNamespace);
			requestType.InnerText = TrustNamespace + "/Issue";
			rst.AppendChild(tokenType);
			rst.AppendChild(requestType);
			soapBody.AppendChild(rst);
			return document;
		}

		private static XmlElement _find(XmlElement element, string name, string ns)
		{
			if (element == null) return null;
			XmlNodeList found = element.GetElementsByTagName(name, ns);
			return found.Count > 0 ? (XmlElement)found[0] : null;
		}
	}
}
