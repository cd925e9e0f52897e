using System.Windows.Forms;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using System.Data;

namespace Garrirel.Integration.Framework.Interfaces.Facades
{
    /// <remarks>
    /// This interface has now had the CommonEntity interfaces moved out to the service interface 
    /// so that web services can be built using the service.
    /// </remarks>
	public interface ICommonEntityBrokerFacade : IBusinessFacade, ICommonEntityBrokerService
    {
		/// <summary>
		/// Lists the person entities currently loaded into the repository
		/// </summary>
		/// <returns>a table with a complete list of entity ids and names indexed by entity id</returns>
		DataTable Person { get;	}

		/// <summary>
		/// Similarly for XpsAddress entities
		/// </summary>
		/// <returns>Listing of address entity ids and names</returns>
		DataTable Address { get; }

		/// <summary>
		/// As above for Limited Company
		/// </summary>
		/// <returns>Returns a data table with the Limited Company entity list</returns>
		DataTable LimitedCompany { get; }

		/// <summary>
		/// As above for Unincorporated Partnership
		/// </summary>
		/// <returns>Returns a data table with the Unincorporated Partnership entity list</returns>
		DataTable UnincorporatedPartnership { get; }

		/// <summary>
		/// As above for a Sole Trader
		/// </summary>
		/// <returns>Returns a data table with the Sole Trader entity list</returns>
		DataTable SoleTrade { get; }

		/// <summary>
		/// As above for a Practice
		/// </summary>
		/// <returns>Returns a data table with the practice entity list</returns>
		DataTable Practice { get; }
    }
}
