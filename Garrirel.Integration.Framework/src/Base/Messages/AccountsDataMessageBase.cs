using System;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.Integration.Common.AccountingData.Interfaces;
using Garrirel.Integration.Framework.Base.Messages;
using System.Xml.Serialization;

namespace Garrirel.Integration.Framework.Base.Messages
{
	/// <summary>
	/// Summary description for AccountsDataMessageBase.
	/// </summary>
	[XmlType(Namespace="http://www.garrirel.example/Integration/")]
	public abstract class AccountsDataMessageBase : MessageBase
	{
		/// <summary>
		/// Id of the current entity
		/// </summary>
		[XmlIgnore]
		public abstract string EntityId{get;set;}
		/// <summary>
		/// Type of the current entity
		/// </summary>
		[XmlIgnore]
		public abstract EntityType EntityType{get;set;}
		/// <summary>
		/// Accounting period
		/// </summary>
		[XmlIgnore]
		public abstract IAccountsDataPeriod Period{get;set;}
		/// <summary>
		/// Start of a range for a range query
		/// </summary>
		[XmlIgnore]
		public abstract IAccountsDataPeriod StartRange{get;set;}
		/// <summary>
		/// End of a range for a range query.
		/// </summary>
		[XmlIgnore]
		public abstract IAccountsDataPeriod EndRange{get;set;}
		/// <summary>
		/// Data at the end of the data setter call
		/// </summary>
		[XmlIgnore]
		public abstract IAccountsData AccountsData{get;set;}
		/// <summary>
		/// Group roundings on the data
		/// </summary>
		[XmlIgnore]
		public abstract GroupRounding[] GroupRoundings{get;set;}
        /// <summary>
        /// Maximum prior periods
        /// </summary>
        [XmlIgnore]
        public abstract int PriorPeriods { get; set; }
	}
}
