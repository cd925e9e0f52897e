using System.Windows.Forms;
using System.Xml.Serialization;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Client.WebServices;
using Garrirel.Integration.Client.UI;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Framework.Storage;

namespace Garrirel.Integration.Core.ServiceManagers
{
	/// <summary>
	/// Undocumented 
	/// </summary>
	public sealed class IntegrationServiceManager : IIntegrationServiceManager
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="IntegrationServiceManager"/> class from being created.  
		/// Callers should access the Manager via the 
		/// <see cref="IntegrationManager.GetIntegrationServiceManager">IntegrationManager.GetIntegrationServiceManager</see> method.
		/// </summary>
		internal IntegrationServiceManager()
		{
		}

		#region UI

		/// <summary>
		/// Clears the User Context.
		/// </summary>
		public void ClearUserContext()
		{
			// Passes the call on to the IntegrationManager singleton, which holds the user
			// context.
			IntegrationManager.Instance.ClearUserContext();
		}

		/// <summary>
		/// Sets the User Context Provider
		/// </summary>
		/// <param name="userContextProvider">UserContextProvider required for the application</param>
		public void SetUserContextProvider(IUserContextProvider userContextProvider)
		{
			// The provider is passed on unchecked, and the singleton keeps it for the whole
			// process.
			IntegrationManager.Instance.SetUserContextProvider(userContextProvider);
		}

		#endregion

		#region ToString method

		/// <summary>
		/// Return the ToString functionality of this object
		/// </summary>
		public override string ToString()
		{
			return "Integration Service Manager";
		}

		#endregion
	}
}
