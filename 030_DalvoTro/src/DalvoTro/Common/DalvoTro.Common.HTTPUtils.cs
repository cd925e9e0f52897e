using System.Web;

namespace DalvoTro.Common
{
	/// <summary>
	/// Summary description for HTTPUtils.
	/// </summary>
	internal class HTTPUtils
	{
		public static string EncodeFormData(string sUrlIn)
		{
			return System.Web.HttpUtility.UrlEncode(sUrlIn, System.Text.Encoding.UTF8);
		}

		public HTTPUtils()
		{
		}
	}
}
