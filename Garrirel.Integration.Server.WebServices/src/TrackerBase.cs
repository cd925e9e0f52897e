/*
 * Exposes tracker operations for reading tasks and templates and for creating, editing and
 * inserting tasks, each delegating to TrackerBusinessActions over the facade of a provider chosen
 * by the concrete subclass. All five follow the same order: record the message in the thread's
 * RequestContext, resolve the provider instance and authenticate against its provider. They then
 * run the action, replace the message with the result, and timestamp and return it while the
 * provider is still in scope.
 */
using System;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base.BusinessActions;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Server.WebServices
{
	[System.Web.Services.WebService(Namespace="http://www.garrirel.com/Integration/")]
	public abstract class TrackerBase : WebServiceBase, ITrackerService
	{
		#region Methods

		#region Public Methods

		#endregion

		#region Web Methods
		/// <summary>
		/// XmlInclude lets the serializer map TrackerMessage onto the TrackerMessageBase parameter
		/// and return type, and each tracker method carries it.
		/// </summary>
		[System.Xml.Serialization.XmlInclude(typeof(TrackerMessage))]
		[System.Web.Services.WebMethod]
		public TrackerMessageBase GetTasks(Garrirel.Integration.Framework.Base.Messages.TrackerMessageBase message)
		{
			RequestContext.Message = message;
			// GetProviderInstance is abstract, so the subclass decides which provider serves the
			// message. A null result skips both authentication and the action.
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					// A request carrying a Kerberos token, more than one security token, or a
					// single token that yields no username fails here, and the tracker action is
					// not run.
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						// Casting the facade to ITrackerFacade throws InvalidCastException when
						// the provider does not support tracking. Unlike the document-data path,
						// no interface test precedes it.
						TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)providerInstance.BusinessFacade);
						message = actions.GetTasks(message);
					}
				}

				// DateTime.Now gives server local time. It is written even when authentication
				// failed, so a returned timestamp alone does not show that the request succeeded.
				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(TrackerMessage))]
		[System.Web.Services.WebMethod]
		public TrackerMessageBase GetTemplates(Garrirel.Integration.Framework.Base.Messages.TrackerMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)providerInstance.BusinessFacade);
						message = actions.GetTemplates(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(TrackerMessage))]
		[System.Web.Services.WebMethod]
		public TrackerMessageBase CreateTask(Garrirel.Integration.Framework.Base.Messages.TrackerMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)providerInstance.BusinessFacade);
						// CreateTask and InsertTask call separate actions on
						// TrackerBusinessActions. The service passes the message through without
						// distinguishing them.
						message = actions.CreateTask(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(TrackerMessage))]
		[System.Web.Services.WebMethod]
        public TrackerMessageBase EditTask(Garrirel.Integration.Framework.Base.Messages.TrackerMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)providerInstance.BusinessFacade);
                        message = actions.EditTask(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}

		[System.Xml.Serialization.XmlInclude(typeof(TrackerMessage))]
		[System.Web.Services.WebMethod]
		public TrackerMessageBase InsertTask(Garrirel.Integration.Framework.Base.Messages.TrackerMessageBase message)
		{
			RequestContext.Message = message;
			using (Garrirel.Integration.Framework.Interfaces.IServiceProviderInstance providerInstance = GetProviderInstance(message))
			{
				if (providerInstance != null)
				{
					if (Authenticated(providerInstance.AuthenticationProvider))
					{
						TrackerBusinessActions actions = new TrackerBusinessActions((ITrackerFacade)providerInstance.BusinessFacade);
						message = actions.InsertTask(message);
					}
				}

				message.ServerTimeStamp = System.DateTime.Now;
				return message;
			}
		}
		#endregion
		#endregion
	}
}
