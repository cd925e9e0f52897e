using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Server.Base;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Server.WebServices
{
	/// <summary>
	/// The ProviderServicesServiceBase acts as the server-side equivalent of the ProviderServicesService.  The Abstract class provides method 
	/// wrappers for used on the client-side
	/// </summary>
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public abstract class ProviderServicesServiceBase : WebServiceBase, IProviderServicesService
	{
		#region Methods

		#region Public Methods

		#endregion

		#endregion

	}
}
