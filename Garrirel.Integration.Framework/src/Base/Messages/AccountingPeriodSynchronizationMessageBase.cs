/*
 * Adapts a synchronization message to an accounting period subject. The generic subject, data set,
 * id and replay properties all read from and write to the abstract SubjectAccountingPeriod that a
 * subclass supplies. Data set reads build the XPS data set from the period, and data set writes
 * rebuild the period through the accounting period domain. The entity list is held as a separate
 * DataSet, so the caller's object is not stored directly.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;

using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DomainModel;

using Garrirel.Integration.Framework.Interfaces;

#endregion

namespace Garrirel.Integration.Framework.Base.Messages
{
	public abstract class AccountingPeriodSynchronizationMessageBase : EntitySynchronizationMessageBase
	{
		[XmlIgnore]
		public abstract AccountingPeriod SubjectAccountingPeriod { get; set; }

		#region PROPERTIES

		public override XSDEntityType SubjectEntityType
		{
			get
			{
				return XSDEntityType.AccountingPeriod;
			}
		}

		public override MessageBase SubjectEntity
		{
			get
			{
				return this.SubjectAccountingPeriod;
			}

			set
			{
				// A value that is not an AccountingPeriod becomes null through the as cast, which
				// clears the subject.
				this.SubjectAccountingPeriod = (value as AccountingPeriod);
			}
		}

		[XmlIgnore]
		public override DataSet XpsDataSet
		{
			get
			{
				// Without a subject the result is an empty DataSet, not null. With a subject, the
				// period's own data set is returned under its XPS data set name.
				DataSet dataSet = new DataSet();

				if (SubjectAccountingPeriod != null)
				{
					dataSet = this.SubjectAccountingPeriod.XpsDataSet();
					dataSet.DataSetName = this.SubjectAccountingPeriod.XpsDataSetName;
				}
				
				return dataSet;
			}

			set
			{
				// A null value is ignored and leaves the current subject in place.
				if (value != null)
				{
					this.SubjectAccountingPeriod = AccountingPeriodDomain.GetAccountingPeriod(value);
				}
			}
		}

		[XmlIgnore]
		public override DataSet EntityList
		{
			get
			{
				DataSet entityList = new DataSet();

				if (_entityList != null)
				{
					_entityList.Tables.CopyTo(entityList);
				}

				return entityList;
			}

			// A null value stores an empty DataSet rather than null.
			set
			{
				DataSet entityList = new DataSet();

				if (value != null)
				{
					value.Tables.CopyTo(entityList);
				}

				_entityList = entityList;
			}
		}

		[XmlIgnore]
		public override string EntityId
		{
			get
			{
				AccountingPeriod accountingPeriod = this.SubjectAccountingPeriod as AccountingPeriod;

				if (accountingPeriod != null)
				{
					return accountingPeriod.Id;
				}

				return null;
			}

			set
			{
				
				// The id is written only when both the value and a subject exist; otherwise the
				// call does nothing.
				if (value != null)
				{
					if (this.SubjectAccountingPeriod != null)
					{
						this.SubjectAccountingPeriod.Id = value;
					}
				}
			}
		}

		[XmlIgnore]
		public override bool Client
		{
			get
			{
				return false;
			}

			set
			{
			}
		}

		#region BEHAVIOUR

		[XmlIgnore()]
		public bool Replayable
		{
			get
			{
				// Reports true only when a subject exists, it is marked Replayable, and it has not
				// already passed. A passed period reads as false even right after being set to
				// true.
				if(SubjectAccountingPeriod == null)
				{
					return false;
				}

				if (SubjectAccountingPeriod.ReplaySafe != ReplaySafeOption.Replayable)
				{
					return false;
				}

				if (SubjectAccountingPeriod.Passed == true)
				{
					return false;
				}

				return true;
			}

			set
			{
				// The setter needs a subject and always sets the Replay and ReplaySafe flags
				// together: true means Yes with Replayable, and false means No with Unreplayable.
				if (value == true)
				{
					this.SubjectAccountingPeriod.Replay = ReplayOption.Yes;
					this.SubjectAccountingPeriod.ReplaySafe = ReplaySafeOption.Replayable;
				}
				else
				{
					this.SubjectAccountingPeriod.Replay = ReplayOption.No;
					this.SubjectAccountingPeriod.ReplaySafe = ReplaySafeOption.Unreplayable;
				}				
			}
		}

		#endregion

		#endregion

		#region CONSTRUCTORS

		///<summary>
		/// <para>
		///	The default constructor.
		///</para>
		///</summary>
		public AccountingPeriodSynchronizationMessageBase() : base()
		{
		}

		#endregion
	}
}
