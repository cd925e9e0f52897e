using System;
using System.Data;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Base.Messages;
using System.Collections;

namespace Garrirel.Integration.Framework.Base.BusinessActions
{
	/// <summary>
	/// Abstract base class for Common Entity Broker business actions implementations.
	/// </summary>
	public abstract class CommonEntityBrokerBusinessActionsBase : ICommonEntityBrokerService
	{
		/// <summary>
		/// Reference to the Common Entity Broker facade.
		/// </summary>
		protected ICommonEntityBrokerFacade _commonEntityBrokerFacade;

		/// <summary>
		/// Constructor that takes an instance of a CommonEntityBrokerFacadeBase.
		/// </summary>
		/// <param name="facade">instance of a Common Entity Broker facade</param>
		protected CommonEntityBrokerBusinessActionsBase(ICommonEntityBrokerFacade facade)
		{
			// Stored without a null check. Every action delegates to this facade.
			_commonEntityBrokerFacade = facade;
		}

		#region ICommonEntityBrokerService
		/// <summary>
		/// Gets an entity from the source system.
		/// </summary>
		/// <param name="message">Requested entity.</param>
		/// <returns>Entity returned holding requested entity.</returns>
		public virtual CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message)
		{
            return _commonEntityBrokerFacade.GetEntity(message);
		}

		/// <summary>
		/// Gets a list of entities that the source system exposes through the Common Entity Broker Interface.
		/// </summary>
		/// <param name="message">Requested entity.</param>
		/// <returns>Entity returned holding entity list.</returns>
		public virtual CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message)
		{
			// Each requested type merges its facade table, preserving changes and adding any
			// missing tables or columns. An empty type list gives an empty DataSet that is still
			// reported as Success.
			DataSet entityListDataSet = new DataSet("EntityListDataSet");
			// The IList cast needs EntityTypes to be an array or list; a null value throws here.
			if(((IList)message.EntityTypes).Contains(EntityType.Address))
			{
				entityListDataSet.Merge(_commonEntityBrokerFacade.Address, true, MissingSchemaAction.Add);
			}
			if(((IList)message.EntityTypes).Contains(EntityType.LimitedCompany))
			{
				entityListDataSet.Merge(_commonEntityBrokerFacade.LimitedCompany, true, MissingSchemaAction.Add);
			}
			if(((IList)message.EntityTypes).Contains(EntityType.Person))
			{
				entityListDataSet.Merge(_commonEntityBrokerFacade.Person, true, MissingSchemaAction.Add);
			}
			if(((IList)message.EntityTypes).Contains(EntityType.SoleTrade))
			{
				entityListDataSet.Merge(_commonEntityBrokerFacade.SoleTrade, true, MissingSchemaAction.Add);
			}
			if(((IList)message.EntityTypes).Contains(EntityType.UnincorporatedPartnership))
			{
				entityListDataSet.Merge(_commonEntityBrokerFacade.UnincorporatedPartnership, true, MissingSchemaAction.Add);
			}
            if (((IList)message.EntityTypes).Contains(EntityType.Practice))
            {
                entityListDataSet.Merge(_commonEntityBrokerFacade.Practice, true, MissingSchemaAction.Add);
            }
			message.EntityList = entityListDataSet;
			message.Result = MessageResult.Success;
			return message;
		}

		/// <summary>
		/// Gets a list of entities from the source system.
		/// </summary>
		/// <param name="message">Requested entity.</param>
		/// <returns>Entity returned holding requested entities.</returns>
		public virtual EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
		{
			ArrayList newList = new ArrayList();
			foreach(CommonEntityBrokerMessageBase ceb in message.AdditionalEntities)
			{
				// Child lookups run under the parent's service provider id.
				ceb.ServiceProviderId = message.ServiceProviderId;
				newList.Add(GetEntity(ceb));
			}
			// The list is rebuilt because GetEntity may return a different instance than the one
			// passed in.
			message.AdditionalEntities = (CommonEntityBrokerMessageBase[])newList.ToArray(typeof(CommonEntityBrokerMessageBase));

			message.SubjectEntity.ServiceProviderId = message.ServiceProviderId;
			message.SubjectEntity = GetEntity(message.SubjectEntity);

			// Only the first failing additional entity is reported.
			foreach(CommonEntityBrokerMessageBase ceb in message.AdditionalEntities)
			{
				if(ceb.Result != MessageResult.Success)
				{
					message.Result = ceb.Result;
					message.ResultData = ceb.ResultData;
					message.ResultDetails = ceb.ResultDetails;
					break;
				}
			}

			// Checked after the additional entities, so a subject failure overrides their result.
			if(message.SubjectEntity.Result != MessageResult.Success)
			{
				message.Result = message.SubjectEntity.Result;
				message.ResultData = message.SubjectEntity.ResultData;
				message.ResultDetails = message.SubjectEntity.ResultDetails;
			}

			// Only Pending becomes Success. A result already set on the incoming message survives
			// when all lookups succeed.
			if(message.Result == MessageResult.Pending)
			{
				message.Result = MessageResult.Success;
			}

			return message;
		}

		/// <summary>
		/// Creates the entity specified in the message.  WARNING: not yet tested in any context.
		/// </summary>
		/// <remark>WARNING: not yet structurally implemented and tested.</remark>
		/// <param name="message">Message holding the entity to be created.</param>
		/// <returns>Entity returned holding created entity.</returns>
		public virtual CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message)
		{
			return _commonEntityBrokerFacade.Create(message);
		}

		/// <summary>
		/// Edits the entity specified in the message.  WARNING: not yet tested in any context.
		/// </summary>
		/// <remark>WARNING: not yet structurally implemented and tested.</remark>
		/// <param name="message">Message holding the entity to be created.</param>
		/// <returns>Entity returned holding created entity.</returns>
		public virtual CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message)
		{
			return _commonEntityBrokerFacade.Edit(message);
		}

		/// <summary>
		/// Updates entities according to the update set.
		/// This method is experimental.
		/// The reason for the name is that it is more specific than 'Edit', which is just standard CRUD.
		/// Updating may involve leftover references in client data, and recalculation of stuff.
		/// </summary>
		/// <param name="message">Message holding entityset</param>
		/// <returns>Entity returned the result of the update</returns>
		public virtual EntityUpdateMessageBase Update(EntityUpdateMessageBase message)
		{
			return _commonEntityBrokerFacade.Update(message);
		}
		#endregion
	}
}
