/*
 * URL-encodes a value as UTF-8 bytes for use in form data.
 */
using System.Web;

namespace DalvoTro.Common
{
	internal class HTTPUtils
	{
		public static string EncodeFormData(string sUrlIn)
		{
            return HttpUtility.UrlEncode(sUrlIn, System.Text.Encoding.UTF8);
        }
    
	}
}
