/*
 * SMS gateway request payloads: a base whose backup-gateway flag defaults to true, with
 * form-string and multipart post variants.
 */
using System.Collections.Specialized;

using DalvoTro;
using DalvoTro.Common;

namespace DalvoTro.Internal
{
	internal abstract class SMSGatewayRequestData
	{
		public bool UseBackupGatewayOnFailure = true;

		public abstract void AddAdditionalParams(string sAdditionalParams);
	}

	internal class SMSGatewayRequestData_HTTPMultipartFormPost : SMSGatewayRequestData
	{
		public NameValueCollection PostFields = null;
		public MIMEPartCollection MIMEParts = null;

		public override void AddAdditionalParams(string sAdditionalParams)
		{

		}
	}

	internal class SMSGatewayRequestData_HTTPPost : SMSGatewayRequestData
	{
		public string FormData;

		public override void AddAdditionalParams(string sAdditionalParams)
		{
			// Prefixes an ampersand even when FormData is null or empty, so null plus "a=1" gives
			// "&a=1".
			FormData += "&" + sAdditionalParams;
		}
	}
}
