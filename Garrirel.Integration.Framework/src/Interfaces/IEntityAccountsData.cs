/*
 * Describes an accounts data message with read-only result, entity and timestamp fields, settable
 * period, accounts data, group roundings and a start and end period range, and a string-keyed
 * indexer for extra values.
 */
using System;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Common.AccountingData.Interfaces;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IEntityAccountsData
    {
        MessageResult Result { get; }
        string ResultDetails { get; }
        EntityType EntityType { get; }
        string EntityId { get; }
        string ServiceProviderId { get; }
        DateTime ClientTimeStamp { get; }
        DateTime ServerTimeStamp { get; }
        IAccountsDataPeriod Period { get; set; }
        IAccountsData AccountsData { get; set; }
        GroupRounding[] GroupRoundings { get; set; }
        object this[string key] { get; set; }


		IAccountsDataPeriod StartRange { get; set; }
		IAccountsDataPeriod EndRange { get; set; }
    }
}
