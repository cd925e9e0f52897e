/*
 * User credential token that passes the user name, the password and the guest and integrated flags
 * unchanged to the base token.
 */
using System.Security.Principal;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	public class UserToken : UserTokenBase
	{
		public UserToken(string userName, string password, bool guest, bool integrated)
			: base(userName, password, guest, integrated)
		{
		}

		public UserToken()
			: base()
		{
		}
	}
}
