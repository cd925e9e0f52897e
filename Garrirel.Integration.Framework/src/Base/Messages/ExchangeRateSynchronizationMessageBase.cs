/*
 * Ties a synchronization message to an exchange rate subject and reports the ExchangeRate entity
 * type. Apart from that type, each generic member here is inert: reads return null or false and
 * writes are discarded, so code must go through SubjectExchangeRate to reach the rate.
 */
#region USING DIRECTIVES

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
	public abstract class ExchangeRateSynchronizationMessageBase : EntitySynchronizationMessageBase
	{
		[XmlIgnore]
		public abstract ExchangeRate SubjectExchangeRate { get; set; }

		#region PROPERTIES

		public override XSDEntityType SubjectEntityType
		{
			get
			{
				return XSDEntityType.ExchangeRate;
			}
		}

		/// <summary>
		/// Returns null even when SubjectExchangeRate is set, so SynchronizationMessageRepository,
		/// which builds its key from SubjectEntity, gets a null subject here.
		/// </summary>
		public override MessageBase SubjectEntity
		{
			get
			{
				return null;
			}

			set
			{
			}
		}

		[XmlIgnore]
		public override DataSet XpsDataSet
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[XmlIgnore]
		public override DataSet EntityList
		{
			get
			{
				return null;
			}

			set
			{
			}
		}

		[XmlIgnore]
		public override string EntityId
		{
			get
			{
				return null;
			}

			set
			{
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

		#endregion

		#region CONSTRUCTORS

		///<summary>
		/// <para>
		///	The default constructor.
		///</para>
		///</summary>
		public ExchangeRateSynchronizationMessageBase() : base()
		{
		}
		#endregion
	}
}
