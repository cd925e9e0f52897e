namespace Garrirel.Integration.Common.Messages {
    using System;
    using System.Xml.Serialization;
    using Garrirel.Integration.Common;
    using Garrirel.Integration.Common.Metadata;
    using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Functions;
	using Garrirel.Integration.Common.AccountingData;
    using Garrirel.Integration.Common.AccountingData.Interfaces;

	/// <summary>
	/// Message to retrieve accounts data for a given entity from XPS.
	/// </summary>
	[Serializable()]
    [XmlRoot(Namespace = "http://www.garrirel.example/Integration/")]
    public class AccountsDataMessage : AccountsDataMessageBase {
		#region EntityId
		/// <summary>
		/// Id of the entity for which the accounts data is returned.
		/// </summary>
		[XmlIgnore()]
		public override string EntityId {
			get {
                // Returns null when no entity id was stored, with no default written back.
                object obj = Get("EntityId");
                return obj as string;
			}
			set {
                Set("EntityId", value);
			}
		}
		#endregion EntityId

        #region EntityType
        /// <summary>
        /// Type of entity for which to return the accounts data.
        /// </summary>
        [XmlIgnore()]
        public override EntityType EntityType {
            get {
                object obj = Get("EntityType");
                // Stores the default enum value on first read so the entity type is always present
                // afterwards.
                if (obj == null) {
                    obj = default(EntityType);
                    Set("EntityType", obj);
                }
                return (EntityType)obj;
            }
            set {
                Set("EntityType", value);
            }
        }
        #endregion EntityType

        #region Period
        /// <summary>
        /// <see cref="IAccountsDataPeriod"/> for which accounts data should be returned.
        /// <para>Only one period per retrieval allowed.</para>
        /// </summary>
        [XmlIgnore()]
        public override IAccountsDataPeriod Period {
            get {
                object obj = Get("Period");
                // An empty period is created and stored on first read, so edits made through the
                // returned object persist in the message.
                if (obj == null) {
                    obj = new AccountsDataPeriod();
                    Set("Period", obj);
                }
                // Uses as rather than a cast, so a stored value that is not an IAccountsDataPeriod
                // reads as null instead of throwing.
                return obj as IAccountsDataPeriod;
            }
            set {
                Set("Period", value);
            }
        }
        #endregion Period

        #region AccountsData
        /// <summary>
        /// The <see cref="IAccountsData"/> collection returned from retrieving
        /// accounts data for a given entity and period.
        /// </summary>
        [XmlIgnore()]
        public override IAccountsData AccountsData {
            get {
                // No default is created; this stays null until the retrieval result is assigned.
                object obj = Get("AccountsData");
                return obj as IAccountsData;
            }
            set {
                Set("AccountsData", value);
            }
        }
        #endregion AccountsData

        #region GroupRoundings
        /// <summary>Specific rounding settings vor certain datagroups (optional).</summary>
        [XmlIgnore()]
        public override GroupRounding[] GroupRoundings {
            get {
                // Null means no group-specific rounding was requested, since the setting is
                // optional.
                object obj = Get("GroupRoundings");
                return obj as GroupRounding[];
            }
            set {
                Set("GroupRoundings", value);
            }
        }
        #endregion GroupRoundings

        #region PriorPeriods
        /// <summary>
        /// The amount of extra prior periods (not entered manually) that should
        /// be added to the rows in the accounts data, based on the difference
        /// between this periods and the prior periods.
        /// <para>The amount of periods to be added, based on this messages 
        ///  <see cref="Period"/>, at the start of the accounts data.</para>
        /// </summary>
        [XmlIgnore()]
        public override int PriorPeriods {
            get {
                object obj = Get("PriorPeriods");
                // Zero prior periods is stored on first read, meaning only the requested Period
                // itself is covered.
                if (obj == null) {
                    obj = 0;
                    Set("PriorPeriods", obj);
                }
                return (int)obj;
            }
            set {
                Set("PriorPeriods", value);
            }
        }
        #endregion PriorPeriods

        #region StartRange
        /// <summary>
        /// Defines the range from where to retrieve data from. Can only
        /// differ from <see cref="Period"/> when also <see cref="PriorPeriods"/>
        /// is set.
        /// </summary>
        [XmlIgnore()]
        public override IAccountsDataPeriod StartRange {
            get {
                object obj = Get("StartRange");
                // Created empty and stored on first read like Period, so a caller setting fields
                // on it changes the message.
                if (obj == null) {
                    obj = new AccountsDataPeriod();
                    Set("StartRange", obj);
                }
                return obj as IAccountsDataPeriod;
            }
            set {
                Set("StartRange", value);
            }
        }
        #endregion StartRange

        #region EndRange
        /// <summary>
        /// Defines the range to retrieve data from. Can only differ from
        /// <see cref="Period"/> when also <see cref="PriorPeriods"/> is set.
        /// </summary>
        [XmlIgnore()]
        public override IAccountsDataPeriod EndRange {
            get {
                object obj = Get("EndRange");
                // Same lazy default as StartRange; both range ends start as separate empty
                // periods.
                if (obj == null) {
                    obj = new AccountsDataPeriod();
                    Set("EndRange", obj);
                }
                return obj as IAccountsDataPeriod;
            }
            set {
                Set("EndRange", value);
            }
        }
        #endregion EndRange
    }
}
