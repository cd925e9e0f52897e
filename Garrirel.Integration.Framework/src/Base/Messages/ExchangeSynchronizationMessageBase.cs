/*
 * Adapts a synchronization message to an exchange subject. Subject, data set, id and replay
 * properties all go through the abstract SubjectExchange that a subclass supplies. Data set reads
 * take the exchange's XPS data set, and writes rebuild the exchange through the exchange domain.
 * The entity list is stored and returned as DataSet copies, so neither the caller's object nor the
 * stored one is shared.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Xml.Serialization;

using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Common.Xps.DomainModel;

using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Common.Metadata;

using Garrirel.Integration.Framework.Functions;

#endregion

namespace Garrirel.Integration.Framework.Base.Messages
{
	public abstract class ExchangeSynchronizationMessageBase : EntitySynchronizationMessageBase
	{
		[XmlIgnore]
		public abstract Common.Xps.DomainModel.Exchange SubjectExchange { get; set; }

		#region PROPERTIES

		public override XSDEntityType SubjectEntityType
		{
			get
			{
				return XSDEntityType.Exchange;
			}
		}

		public override MessageBase SubjectEntity
		{
			get
			{
				return this.SubjectExchange;
			}

			set
			{
				// A value that is not an Exchange becomes null through the as cast and clears the
				// subject.
				this.SubjectExchange = (value as Exchange);
			}
		}

		[XmlIgnore]
		public override DataSet XpsDataSet
		{
			get
			{
				// Without a subject the result is an empty DataSet. Unlike the accounting period
				// message, no data set name is set here.
				DataSet dataSet = new DataSet();

				if (SubjectExchange != null)
				{
					dataSet = this.SubjectExchange.XpsDataSet();
				}

				return dataSet;
			}
			set
			{
				// The value goes to GetExchange as it is, null included, and whatever comes back
				// replaces the subject.
				Exchange exchange = ExchangeDomain.GetExchange(value);

				this.SubjectExchange = exchange;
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
					// DataSet.Copy copies both structure and rows, so changes to the returned set
					// do not reach the stored list.
					entityList = _entityList.Copy();
				}

				return entityList;
			}

			set
			{
				DataSet entityList = new DataSet();

				if (value != null)
				{
					entityList = value.Copy();
				}

				_entityList = entityList;
			}
		}

		[XmlIgnore]
		public override string EntityId
		{
			get
			{
				Exchange exchange = this.SubjectExchange as Exchange;

				if (exchange != null)
				{
					return exchange.Id;
				}

				return null;
			}

			set
			{
				
				if (value != null)
				{
					if (this.SubjectExchange != null)
					{
						this.SubjectExchange.Id = value;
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
				// Reports true only for a subject that is marked Replayable and has not passed.
				// The setter needs a subject and sets Replay and ReplaySafe as a pair.
				if(SubjectExchange == null)
				{
					return false;
				}

				if (SubjectExchange.ReplaySafe != ReplaySafeOption.Replayable)
				{
					return false;
				}

				if (SubjectExchange.Passed == true)
				{
					return false;
				}

				return true;
			}

			set
			{
				if (value == true)
				{
					this.SubjectExchange.Replay = ReplayOption.Yes;
					this.SubjectExchange.ReplaySafe = ReplaySafeOption.Replayable;
				}
				else
				{
					this.SubjectExchange.Replay = ReplayOption.No;
					this.SubjectExchange.ReplaySafe = ReplaySafeOption.Unreplayable;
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
		public ExchangeSynchronizationMessageBase() : base()
		{
		}
		#endregion
	}
}
