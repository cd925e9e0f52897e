/*
 * Implements the tracker service by handing each of its five task and template calls to a tracker
 * facade supplied at construction. That facade is the only state, and every call shares it. None
 * of the calls needs another to run first, so they can be made in any order.
 */
#region USING DIRECTIVES

using System.Windows.Forms;

using Garrirel.Integration.Common.TrackerData;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Interfaces.Facades;

#endregion

namespace Garrirel.Integration.Framework.Base.BusinessActions
{
	/// <summary>
	/// This is the base tracker operations class.
	/// </summary>
	public abstract class TrackerBusinessActionsBase : ITrackerService
	{
		/// <summary>
		/// Every action passes the message unchanged to the facade; subclasses override to add
		/// behaviour around it.
		/// </summary>
		protected ITrackerFacade _trackerFacade;

		/// <summary>
		/// The facade is stored without a null check, so a null facade only fails later, with a
		/// NullReferenceException on the first action.
		/// </summary>
		protected TrackerBusinessActionsBase(ITrackerFacade facade)
		{
			_trackerFacade = facade;
		}

		/// <summary>
		/// The caller gets back whatever message the facade returns, not necessarily the instance
		/// passed in.
		/// </summary>
		public virtual TrackerMessageBase GetTasks(TrackerMessageBase message)
		{
			return _trackerFacade.GetTasks(message);
		}

		public virtual TrackerMessageBase GetTemplates(TrackerMessageBase message)
		{
			return _trackerFacade.GetTemplates(message);
		}

		public virtual TrackerMessageBase CreateTask(TrackerMessageBase message)
		{
			return _trackerFacade.CreateTask(message);
		}

		public virtual TrackerMessageBase EditTask(TrackerMessageBase message)
		{
			return _trackerFacade.EditTask(message);
		}

		public virtual TrackerMessageBase InsertTask(TrackerMessageBase message)
		{
			return _trackerFacade.InsertTask(message);
		}
	}
}
