using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Server.Base;

namespace Garrirel.Integration.Server.WebServices
{
	/// <summary>
	/// The SystemConfigurationServiceBase provides the server-side methods for the system configuration service
	/// </summary>
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public abstract class SystemConfigurationServiceBase : WebServiceBase, ISystemConfigurationService
	{
		#region Methods

		#region Public Methods

		#endregion

		#endregion

	}
}
