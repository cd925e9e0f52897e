using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Client.InProc;
using Garrirel.Integration.Client.UI;
using Garrirel.Integration.Client.WebServices;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.ServiceManagers;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Core.ServiceManagers
{
	/// <summary>
	/// Contains the methods and properties to handle data access requests
	/// </summary>
	public sealed class EntityServiceManager : IEntityServiceManager
	{
		#region Private Variables

			private SynchronizationMessageRepository _synchronizationQueue;

		#endregion
		
		#region Constructors
	
			/// <summary>
			/// Default constructor.
			/// </summary>
			/// <remarks>
			/// Only the IntegrationManager should be calling this!
			/// </remarks>
			internal EntityServiceManager()
			{			
				// Properties
				_synchronizationQueue = new SynchronizationMessageRepository();							
			}

		#endregion
		
		#region Methods
		
			#region Select / GetEntityList / GetEntity
		
				/// <summary>
				/// Performs an Select operation
				/// </summary> 
				/// <param name="message">The original message</param>
				/// <returns>The returned data</returns>
				public IEntityData Select(CommonEntityBrokerMessageBase message)
				{
					return Select(message, null);
				}
				
				/// <summary>
				/// Performs an Select operation
				/// </summary> 
				/// <param name="message">The original message</param>
				/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
				/// <returns>The returned data</returns>
				public IEntityData Select(CommonEntityBrokerMessageBase message, IWin32Window owner)
				{	
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "Select", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					// Display the modal selection form.
					using (SelectEntity form = new SelectEntity(IntegrationManager.Instance, message))
					{
						// The dialog result is ignored; cancellation is read from the entity
						// message the form leaves behind.
						form.ShowDialog(owner);
						
						// Populate the resulting entity data
						EntityDataMessage result = new EntityDataMessage(form.EntityMessage);
						
						// Is the result a cancellation?
						if (result.Result == MessageResult.Cancel)
						{
							return null;
						}
						
						return result;
					}
				}
		
				/// <summary>
				/// Performs an GetEntityList operation
				/// </summary> 
				/// <param name="message">The original message</param>
				/// <returns>The returned data</returns>
				public IEntityData GetEntityList(CommonEntityBrokerMessageBase message)
				{
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "GetEntityList", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					MessageBase messageBase = message;					
					ICommonEntityBrokerService proxy = _getProxyManager(ref messageBase);
					if (proxy != null)
					{
						return new EntityDataMessage(proxy.GetEntityList(message));
					}
					return new EntityDataMessage(message);
				}
		
				/// <summary>
				/// Performs an GetEntity operation
				/// </summary> 
				/// <param name="message">The original message</param>
				/// <returns>The returned data</returns>
				public IEntityData GetEntity(CommonEntityBrokerMessageBase message)
				{
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "GetEntity", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					MessageBase messageBase = message;					
					ICommonEntityBrokerService proxy = _getProxyManager(ref messageBase);
					if (proxy != null)
					{
						return new EntityDataMessage(proxy.GetEntity(message));
					}
					return new EntityDataMessage(message);
				}
			#endregion
		
			#region CanEdit / Edit
		
				/// <summary>
				/// Determines if an entity can be edited
				/// </summary>
				/// <param name="message">The message</param>
				/// <returns>TRUE if possible</returns>
				public bool CanEdit(CommonEntityBrokerMessageBase message)
				{
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "CanEdit", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					MessageBase messageBase = message;					
					ProxyManagerBase proxy = _getProxyManager(ref messageBase) as ProxyManagerBase;
					// The capability check needs a ProxyManagerBase; a proxy of any other type
					// reports false even if it supports editing.
					return proxy != null && proxy.Can(ServiceCapabilities.Edit.ToString());
				}
				
				/// <summary>
				/// Performs an Edit operation
				/// </summary> 
				/// <param name="message">The original message</param> 
				/// <returns>The returned data</returns>
				public IEntityData Edit(CommonEntityBrokerMessageBase message)
				{
					return Edit(message, null);
				}
		
				/// <summary>
				/// Performs an Edit operation
				/// </summary> 
				/// <param name="message">The original message</param>
				/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
				/// <returns>The returned data</returns>
				public IEntityData Edit(CommonEntityBrokerMessageBase message, IWin32Window owner)
				{
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "Edit", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					MessageBase messageBase = message;					
					ICommonEntityBrokerService proxy = _getProxyManager(ref messageBase);
					if (proxy != null)
					{
						if (owner != null)
						{
							// The owner window handle is passed as a 32-bit integer so the
							// out-of-process provider can parent its UI; on 64-bit handles this
							// truncates.
							message.Set("OwnerHandle", owner.Handle.ToInt32());
						}
						return new EntityDataMessage(proxy.Edit(message));
					}
					return new EntityDataMessage(message);
				}
			#endregion
		
			#region Synchronize

				/// <summary>
				/// Determines if an entity can be created
				/// </summary>
				/// <param name="message">The message</param>
				/// <returns>TRUE if possible</returns>
				public bool CanCreate(CommonEntityBrokerMessageBase message)
				{
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "CanCreate", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					MessageBase messageBase = message;					
					ProxyManagerBase proxy = _getProxyManager(ref messageBase) as ProxyManagerBase;
					return proxy != null && proxy.Can(ServiceCapabilities.Create.ToString());
				}

				/// <summary>
				/// Performs an Create operation
				/// </summary> 
				/// <param name="message">The original message</param> 
				/// <returns>The returned data</returns>
				public IEntityData Create(CommonEntityBrokerMessageBase message)
				{
					return Create(message, null);
				}
		
				/// <summary>
				/// Performs an Create operation
				/// </summary> 
				/// <param name="message">The original message</param>
				/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
				/// <returns>The returned data</returns>
				public IEntityData Create(CommonEntityBrokerMessageBase message, IWin32Window owner)
				{
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "Create", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					MessageBase messageBase = message;					
					ICommonEntityBrokerService proxy = _getProxyManager(ref messageBase);
					if (proxy != null)
					{
						if (owner != null)
						{
							message.Set("OwnerHandle", owner.Handle.ToInt32());
						}
						return new EntityDataMessage(proxy.Create(message));
					}
					return new EntityDataMessage(message);
				}

				#region BeginSynchroniz

				/// <exclude />
				public void BeginSynchronize(IEntitySynchronizationData message)
				{
					// The double cast requires the interface instance to be an
					// EntitySynchronizationMessage; any other implementation throws
					// InvalidCastException. The same applies in Synchronize.
					BeginSynchronize((EntitySynchronizationMessageBase)(EntitySynchronizationMessage)message);
				}

				/// <summary>
				/// Performs an asynchronous synchronization operation
				/// </summary>
				/// <param name="message">The original message</param>
				public void BeginSynchronize(EntitySynchronizationMessageBase message)
				{
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "BeginSynchronize", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					// The message must be fully built before the proxy lookup, because building
					// overwrites ServiceProviderId from the metadata bundle and that id chooses
					// the provider.
					_buildSynchronizationMessage(ref message);
					EntitySynchronizationRequest request = new EntitySynchronizationRequest(IntegrationManager.Instance);
					request.Message	= message;
					MessageBase messageBase = message;					
					ICommonEntityBrokerService proxy = _getProxyManager(ref messageBase);
					if (proxy != null)
					{
						// The provider is looked up again by the id set during message building;
						// the cast assumes the registered entity broker provider is a
						// ProviderService.
						request.ProviderService = (ProviderService)IntegrationManager.Instance.GetProviderService(IntegrationService.EntityBroker, message.ServiceProviderId);
						request.OnRequestSucceed = new AsyncDataRequest.RequestSucceeded(_synchronizationComplete);
						request.OnRequestFail = new AsyncDataRequest.RequestFailed(_synchronizationFail);
						// The request is queued before BeginInvoke so that a callback finishing
						// quickly always finds its matching request in the repository.
						_synchronizationQueue.AddRequest(new EntitySynchronizationDataMessage((EntitySynchronizationMessage)message));
						request.BeginInvoke();
					}
					else
					{
						// With no provider, _getProxyManager has already stamped the message as
						// ServiceNotInstalled, so that failed message goes straight into the queue
						// as a response and no request entry is added.
						_synchronizationQueue.AddResponse(new EntitySynchronizationDataMessage((EntitySynchronizationMessage)message));
					}
				}

				/// <summary>
				/// Synchronization call back function
				/// </summary>
				/// <param name="request">The source request</param>
				private void _synchronizationComplete(AsyncDataRequest request)
				{
					EntitySynchronizationMessageBase message = ((EntitySynchronizationRequest)request).Message;
					if (message == null)
					{
						// A null message from the request is replaced with a synthetic failure so
						// that every queued request still gets exactly one response. "Null" in
						// ResultData maps to the service-failed text in _getMessageText.
						Log.Exception(this, "_synchronizationComplete", EventType.Warning, "Service did not return data", null, null);
						// Replace returned message with a fail message
						message = new EntitySynchronizationMessage();
						message.Result = MessageResult.ServiceProcessingFailed;
						message.ResultData = "Null";
						message.ResultDetails = Language.GetLocalizedMessageString("NullMessage");
					}
					_synchronizationQueue.AddResponse(new EntitySynchronizationDataMessage((EntitySynchronizationMessage)message));
				}

				/// <summary>
				/// Synchronization failure call back function
				/// </summary>
				/// <param name="request">The source request</param>
				private void _synchronizationFail(AsyncDataRequest request)
				{
					// The failure path queues the request's own message unchanged, so any result
					// fields it carries at that point are what consumers see.
					Log.Exception(this, "_synchronizationFail", EventType.Warning, "Service failed to respond", null, null);
					EntitySynchronizationMessageBase message = ((EntitySynchronizationRequest)request).Message;
					_synchronizationQueue.AddResponse(new EntitySynchronizationDataMessage((EntitySynchronizationMessage)message));
				}

				#endregion

				#region Synchronize

				/// <exclude />
				public IEntitySynchronizationData Synchronize(IEntitySynchronizationData message)
				{
					return Synchronize((EntitySynchronizationMessageBase)(EntitySynchronizationMessage)message);
				}

				/// <summary>
				/// Performs an Synchronize operation
				/// </summary> 
				/// <param name="message">The original message</param>
				/// <returns>The returned data</returns>
				public IEntitySynchronizationData Synchronize(EntitySynchronizationMessageBase message)
				{
					if (message == null)
					{
						NullReferenceException ex = new NullReferenceException("message cannot be null");
						Log.Exception(this, "Synchronize", EventType.Critical, "Attempting to use a null message.", ex);
						throw ex;
					}
					_buildSynchronizationMessage(ref message);
					MessageBase messageBase = message;					
					ICommonEntityBrokerService proxy = _getProxyManager(ref messageBase);
					if (proxy != null)
					{
						// The as-cast yields null if the provider returns another message type,
						// and that null is passed into the wrapper.
						return new EntitySynchronizationDataMessage(proxy.GetEntities(message) as EntitySynchronizationMessage);
					}
					return new EntitySynchronizationDataMessage(message as EntitySynchronizationMessage);
				}

				#endregion

				/// <summary>
				/// Gets the repository instance for tracking synchronizations.
				/// </summary>
				public ISynchronizationMessageRepository SynchronizationQueue
				{
					get
					{
						return _synchronizationQueue;
					}
				}

				#region ProcessMessage

					/// <summary>
					/// Processes a IEntitySynchronizationData message
					/// </summary>
					/// <param name="message">the message to process</param>
					/// <returns>A dialog result that can be used to determine if additional processing is required</returns>
					public DialogResult ProcessMessage(ref IEntitySynchronizationData message)
					{
						return ProcessMessage(ref message, null);
					}

					/// <summary>
					/// Processes a IEntityData message 
					/// </summary>
					/// <param name="message">the message to process</param>
					/// <returns>A dialog result that can be used to determine if additional processing is required</returns>
					public DialogResult ProcessMessage(ref IEntityData message)
					{
						return ProcessMessage(ref message, null);
					}

					/// <summary>
					/// Processes a IEntitySynchronizationData message
					/// </summary>
					/// <param name="message">the message to process</param>
					/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
					/// <returns>A dialog result that can be used to determine if additional processing is required</returns>
					public DialogResult ProcessMessage(ref IEntitySynchronizationData message, IWin32Window owner)
					{
						if (message == null)
						{
							NullReferenceException ex = new NullReferenceException("message cannot be null");
							Log.Exception(this, "ProcessMessage", EventType.Critical, "Attempting to use a null message.", ex);
							throw ex;
						}
						MessageBase dataMessage = (MessageBase)message;
						return MessageUtilities.ProcessMessage(ref dataMessage, owner);
					}

					/// <summary>
					/// Processes a IEntityData message 
					/// </summary>
					/// <param name="message">the message to process</param>
					/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
					/// <returns>A dialog result that can be used to determine if additional processing is required</returns>
					public DialogResult ProcessMessage(ref IEntityData message, IWin32Window owner)
					{
						if (message == null)
						{
							NullReferenceException ex = new NullReferenceException("message cannot be null");
							Log.Exception(this, "ProcessMessage", EventType.Critical, "Attempting to use a null message.", ex);
							throw ex;
						}
						MessageBase dataMessage = (MessageBase)message;
						return MessageUtilities.ProcessMessage(ref dataMessage, owner);
					}

				#endregion

				#region ShowSynchronizationPrompt

					/// <summary>
					/// Prompts the user if an entity message contains changes.  If the user chooses "Yes", the entity is updated with the new information and the existing data is permanently lost.
					/// </summary>
					/// <param name="message">The synchronization message.</param>
					/// <returns>DialogResult.Yes, DialogResult.No, or DialogResult.Cancel.</returns>
					/// <remarks>DialogResult.No is returned when new data is available but the user choose not to process the message, or when no new data was available.</remarks>
					public DialogResult ShowSynchronizationPrompt(ref IEntitySynchronizationData message)
					{
						return ShowSynchronizationPrompt(ref message, null, null);
					}

					/// <summary>
					/// Prompts the user if an entity message contains changes.  If the user chooses "Yes", the entity is updated with the new information and the existing data is permanently lost.
					/// </summary>
					/// <param name="message">The synchronization message.</param>
					/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
					/// <returns>DialogResult.Yes, DialogResult.No, or DialogResult.Cancel.</returns>
					/// <remarks>DialogResult.No is returned when new data is available but the user choose not to process the message, or when no new data was available.</remarks>
					public DialogResult ShowSynchronizationPrompt(ref IEntitySynchronizationData message, IWin32Window owner)
					{
						return ShowSynchronizationPrompt(ref message, owner, null);
					}

					/// <summary>
					/// Prompts the user if an entity message contains changes.  If the user chooses "Yes", the entity is updated with the new information and the existing data is permanently lost.
					/// </summary>
					/// <param name="message">The synchronization message.</param>
					/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
					/// <param name="callback">A method called with the form before it is shown (ex. Owner.AddOwnedForm(instance))</param>
					/// <returns>DialogResult.Yes, DialogResult.No, or DialogResult.Cancel.</returns>
					/// <remarks>DialogResult.No is returned when new data is available but the user choose not to process the message, or when no new data was available.</remarks>
					public DialogResult ShowSynchronizationPrompt(ref IEntitySynchronizationData message, IWin32Window owner, FormHandler callback)
					{
						if (message == null)
						{
							NullReferenceException ex = new NullReferenceException("message cannot be null");
							Log.Exception(this, "ShowSynchronizationPrompt", EventType.Critical, "Attempting to use a null message.", ex);
							throw ex;
						}
						EntitySynchronizationDataMessage synMessage = (EntitySynchronizationDataMessage)message;
						ChangesAvailableMode mode = ChangesAvailableMode.Standard;
						// Success without a dataset or selected entity counts as "no data"; a
						// failure only counts as uninstalled when ResultData carries that exact
						// code, and every other failure is shown as a service failure.
						if (message.Result == MessageResult.Success)
						{
							if (message.SubjectEntity.XpsDataSet == null || message.SubjectEntity.SelectedEntity == null)
							{
								mode = ChangesAvailableMode.NoData;
							}
							else
							{
								mode = ChangesAvailableMode.Standard;
							}
						}
						else if (synMessage.ResultData == "ServiceNotInstalled")
						{
							mode = ChangesAvailableMode.Uninstalled;
						}
						else
						{
							mode = ChangesAvailableMode.ServiceFailure;
						}

						// Display the modal selection form.
						using (ChangesAvailable form = new ChangesAvailable(IntegrationManager.Instance, ref synMessage, mode))
						{
							// The callback runs before ShowDialog so it can attach the form to an
							// owner or adjust it while it is still hidden.
							if (callback != null)
							{
								callback(form);
							}
							return form.ShowDialog(owner);
						}
					}

					/// <summary>
					/// Presents a dialog box to the user showing what changes will occur from processing the message.
					/// </summary>
					/// <param name="message">The synchronization message.</param>
					/// <returns>The dialog result.</returns>
					public DialogResult ShowChangeList(ref IEntitySynchronizationData message)
					{
						return ShowChangeList(ref message, null, null);
					}

					/// <summary>
					/// Presents a dialog box to the user showing what changes will occur from processing the message.
					/// </summary>
					/// <param name="message">The synchronization message.</param>
					/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
					/// <returns>The dialog result.</returns>
					public DialogResult ShowChangeList(ref IEntitySynchronizationData message, IWin32Window owner)
					{
						return ShowChangeList(ref message, owner, null);
					}

					/// <summary>
					/// Presents a dialog box to the user showing what changes will occur from processing the message.
					/// </summary>
					/// <param name="message">The synchronization message.</param>
					/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
					/// <param name="callback">A method called with the form before it is shown (ex. Owner.AddOwnedForm(instance))</param>
					/// <returns>The dialog result.</returns>
					public DialogResult ShowChangeList(ref IEntitySynchronizationData message, IWin32Window owner, FormHandler callback)
					{
						if (message == null)
						{
							NullReferenceException ex = new NullReferenceException("message cannot be null");
							Log.Exception(this, "ShowChangeList", EventType.Critical, "Attempting to use a null message.", ex);
							throw ex;
						}
						EntitySynchronizationDataMessage synMessage = (EntitySynchronizationDataMessage)message;
						// Display the modal selection form.
						using (ChangesDetails form = new ChangesDetails(IntegrationManager.Instance, ref synMessage))
						{
							if (callback != null)
							{
								callback(form);
							}
							return form.ShowDialog(owner);
						}
					}

				#endregion

				#region GetMessageText

					/// <summary>
					/// Gets an error text string content based on the integration state
					/// </summary>
					/// <param name="state">The integration state</param>
					/// <param name="message">The last message returned</param>
					/// <returns>The text string</returns>
					public string GetMessageText(IntegrationState state, MessageBase message)
					{
						return _getMessageText(Language.GetLocalizedMessageString(Strings.Append("BalloonText.", state.ToString())), message, null);
					}

					/// <summary>
					/// Gets an error text string content based on the integration state
					/// </summary>
					/// <param name="state">The integration state</param>
					/// <param name="message">The last message returned</param>
					/// <param name="replacements">Strings to replace the {0} and {1} with</param>
					/// <returns>The text string</returns>
					/// <remarks>If the message result is overrided, the replacements are ignored</remarks>
					public string GetMessageText(IntegrationState state, MessageBase message, params string[] replacements)
					{
						return _getMessageText(Language.GetLocalizedMessageString(Strings.Append("BalloonText.", state.ToString())), message, replacements);
					}

					/// <summary>
					/// Gets an error text string content based on a return message
					/// </summary>
					/// <param name="message">The message</param>
					/// <param name="replacements">String to replace the {0} and {1} with</param>
					/// <returns>The text string </returns>
					/// <remarks>If the message result is overrided, the replacements are ignored</remarks>
					public string GetMessageText(MessageBase message, params string[] replacements)
					{
						return _getMessageText(null, message, replacements);
					}

					/// <summary>
					/// Gets an error text string content 
					/// </summary>
					private string _getMessageText(string text, MessageBase message, string[] replacements)
					{
						string append = string.Empty;
						// If we have a manager and contract failure, we want to show a more details message
						if (message != null && message.ResultData != null && message.ResultData != string.Empty)
						{
							// A non-empty ResultData takes precedence over ResultDetails and the
							// state text. An unrecognised code leaves append empty, which falls
							// through to the general unknown-failure text below rather than to the
							// state text.
							switch (message.ResultData)
							{
								case "Invoke":
								case "Null":
									append = Language.GetLocalizedMessageString("BalloonText.ServiceFailed");
									break;
								case "ServiceNotInstalled":
									append = Language.GetLocalizedMessageString("BalloonText.ServiceNotInstalled");
									break;
								case "Incompatible":
									append = Language.GetLocalizedMessageString("BalloonText.Incompatible");
									break;
								case "Authentication":
									append = Language.GetLocalizedMessageString("BalloonText.Authentication");
									break;
							}
						}
						// If there is a error/warning message
						else if (message != null && message.ResultDetails != null && message.ResultDetails != string.Empty)
						{
							// Details text is only used when ResultData is empty; the "click here"
							// suffix is appended after the provider's own wording.
							append = Strings.Append(message.ResultDetails, Language.GetLocalizedMessageString("ClickHereForOptions"));
						}
						else
						{
							append = text;
						}

						// Fall back 
						if (append == null || append == string.Empty)
						{
							// Reached when the state has no localized BalloonText entry (text is
							// null), when ResultData held an unrecognised value, or when a lookup
							// returned empty.
							append = Language.GetLocalizedMessageString("BalloonText.GeneralUnknownFailure");
						}
						// The array has eight slots because the templates are formatted by
						// position. For example, with replacements { "Tally 12" }, item 6 becomes
						// "Tally 12" while item 7 stays "{1}".
						string[] items = new string[8] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "{0}", "{1}" };
						// Name
						items[0] = IntegrationManagerBase.Instance.GetServiceApplicationName(message);
						// Product Name
						items[4] = IntegrationManagerBase.Instance.GetUserContextProvider().ProductName;
						// Replacements
						if (replacements != null)
						{
							if (replacements.Length > 0)
							{
								items[6] = replacements[0];
							}
							if (replacements.Length > 1)
							{
								items[7] = replacements[1];
							}
						}
						// The localized template may reference {0} to {7}: index 0 is the service
						// application name, 4 the product name, 6 and 7 the caller's replacements,
						// and the rest are empty. When no replacement is given, items 6 and 7 hold
						// the literal text "{0}" and "{1}", so those placeholders survive
						// formatting unchanged. A template with an index above 7 makes
						// string.Format throw FormatException.
						append = string.Format(append, items);
						return append;
					}

				#endregion
		
				#region ShowImportExceptionReport Imports\ExportSynchronizationRepository

					/// <summary>
					/// Displays an ImportExceptionLog to the user
					/// </summary>
					/// <param name="log">The import exception log</param>
					public void ShowImportExceptionReport(ImportExceptionLog log)
					{
						ShowImportExceptionReport(log, null);
					}

					/// <summary>
					/// Displays an ImportExceptionLog to the user
					/// </summary>
					/// <param name="log">The import exception log</param>
					/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
					public void ShowImportExceptionReport(ImportExceptionLog log, IWin32Window owner)
					{
						// Null or empty logs show nothing, so callers can pass any log without
						// checking it first.
						if (log == null || log.Exceptions.Count == 0)
						{
							return;
						}
						// Display the modal selection form.
						using (ImportExceptionViewer form = new ImportExceptionViewer(log, IntegrationManager.Instance, false))
						{
							form.ShowDialog(owner);
						}
					}

					/// <summary>
					/// Displays groups of ImportExceptionLog messages to the user
					/// </summary>
					public void ShowImportExceptionReport(IWin32Window owner)
					{
						// Display the modal selection form.
						using (ImportExceptionViewer form = new ImportExceptionViewer(new ImportExceptionLog[]{}, IntegrationManager.Instance, true))
						{
							form.ShowDialog(owner);
						}
					}

				#endregion

				#region ToSynchronizationMessage

					/// <summary>
					/// Convert an IEntityData to a synchronization message
					/// </summary>
					/// <param name="message">The entity message</param>
					/// <returns>The entity change message</returns>
					public IEntitySynchronizationData ToSynchronizationMessage(IEntityData message)
					{
						// A message that is not a CommonEntityBrokerMessage becomes null through
						// the as-cast before it is wrapped.
						return new EntitySynchronizationDataMessage(message as CommonEntityBrokerMessage);
					}
				#endregion

				#region Update

					#region IEntityUpdateData
						/// <summary>
						/// Performs an Update operation
						/// </summary> 
						/// <param name="message">The original message</param>
						/// <returns>The returned data</returns>
						public IEntityUpdateData Update(IEntityUpdateData message)
						{
							if (message == null)
							{
								NullReferenceException ex = new NullReferenceException("message cannot be null");
								Log.Exception(this, "Update", EventType.Critical, "Attempting to use a null message.", ex);
								throw ex;
							}
							MessageBase messageBase = (MessageBase)message;					
							ICommonEntityBrokerService proxy = _getProxyManager(ref messageBase);
							if (proxy != null)
							{
								// This cast assumes the update data is an EntityUpdateMessageBase.
								return proxy.Update((EntityUpdateMessageBase)message);
							}
							return message;
						}
					#endregion

				#endregion

				#region Uplift

					/// <summary>
					/// Displays the Uplift form, then performs an Uplift operation using the message from the form
					/// </summary> 
					/// <param name="message">The original message</param>
					/// <returns>The returned data</returns>
					public EntityUpliftMessageBase Uplift(EntityUpliftMessageBase message)
					{
						return Uplift(message, null);
					}

					/// <summary>
					/// Displays the Uplift form, then performs an Uplift operation using the message from the form
					/// </summary> 
					/// <param name="message">The original message</param>
					/// <param name="owner">The owner window to dispaly UI on.  Can be null to display without an owner.</param>
					/// <returns>The returned data</returns>
					public EntityUpliftMessageBase Uplift(EntityUpliftMessageBase message, IWin32Window owner)
					{
						if (message == null)
						{
							NullReferenceException ex = new NullReferenceException("message cannot be null");
							Log.Exception(this, "Uplift", EventType.Critical, "Attempting to use a null message.", ex);
							throw ex;
						}

						// Unlike the other operations, Uplift shows a not-installed box itself
						// before marking the message failed.
						if (IntegrationManager.Instance.GetDefaultProvider(IntegrationService.EntityBroker) == null)
						{
							MoreDetailsMessageBox.Show(owner, MessageBoxText.NotInstalled, MessageBoxExpandedText.NotInstalled, MessageBoxIcon.Warning, MessageBoxButtons.OK, message, null);
							message.Result = MessageResult.ServiceProcessingFailed;
							message.ResultData = "ServiceNotInstalled";
							message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.ServiceNotInstalled);
							return message;
						}
					
						// Let's display the wizard
						object proxy = IntegrationManager.Instance.GetProxyManager(IntegrationService.EntityBroker);

						if (proxy != null)
						{
							// Define a message
							MessageBase wizardRequest = new IntegrationMessage();
							// We have to manually copy the properties
							wizardRequest.Properties = message.Properties;
							DialogResult result;
							// Check the status
							do
							{
								wizardRequest = ((IIntegrationService)proxy).Ping(wizardRequest);
								MessageBase wizardMessage = wizardRequest;
								// Process the message 
								result = IntegrationManager.Instance.ProcessMessage(ref wizardMessage, owner);
							}
							while (wizardRequest.Result == MessageResult.InternetOff);

							// Did the user click ok?
							if (result == DialogResult.OK)
							{
								// Only OK from processing the last ping opens the wizard; any
								// other result returns the message unchanged.
								return EntityUpliftWizard.Show(IntegrationManager.Instance, message, owner);
							}
							return message;
						}
						return message;
					}
				#endregion

				#region GetDocumentData

					/// <summary>
					/// Routes request for document data to assigned bill print service using a single call.  This function replaces some of the capabilities of IDocumentDataProvider.
					/// </summary>
					/// <param name="message">The message.</param>
					/// <returns>The updated message.</returns>
					public MessageBase GetDocumentData(MessageBase message)
					{
						if (message == null)
						{
							NullReferenceException ex = new NullReferenceException("message cannot be null");
							Log.Exception(this, "GetDocumentData", EventType.Critical, "Attempting to use a null message.", ex);
							throw ex;
						}
						// The empty DocumentData wrapper table is created only once, so providers
						// always find the expected columns and fill rows into the same set.
						if (message.Get("DocumentData") == null)
						{
							// Check if we need to create our expected initial structure
							DataSet documentData = new DataSet("Wrapper");
							DataTable table = new DataTable("DocumentData");
							documentData.Tables.Add(table);
							table.Columns.Add("BillableEntityId", typeof(string));
							table.Columns.Add("ManagementUnit", typeof(string));
							table.Columns.Add("TaxDistrictName", typeof(string));
							table.Columns.Add("TaxDistrictAddress", typeof(string));
							table.Columns.Add("TaxDistrictPostCode", typeof(string));
							message.Set("DocumentData", documentData);
						}
						// Every document data plug-in is asked in turn.  Each provider that has returned its data is
						// flagged on the message by its instance identifier so that it is not asked again.

						foreach (ProviderServiceBase provider in IntegrationManager.Instance.GetProviderServices(IntegrationService.DocumentData))
						{
							// Skip those that have already had their data retrieved
							if (message[provider.InstanceIdentifier] == null)
							{
								IDocumentDataService proxy =  IntegrationManager.Instance.GetProxyManager(provider) as IDocumentDataService;

								if (proxy != null)
								{
									// Result fields are cleared before each provider so an earlier
									// provider's outcome is not mistaken for this one's.
									message.Result = MessageResult.None;
									message.ResultData = null;
									message.ResultDetails = null;
									MessageBase response = proxy.GetDocumentData(message);
									if (response != null)
									{
										// A provider may return a new message object; a null
										// response keeps the current message.
										message = response;
									}
									// If we have success, we are done with this function
									if (message.Result == MessageResult.Success || message.Result == MessageResult.None)
									{
										message[provider.InstanceIdentifier] = true;
									}
									else
									{
										// Return the errored message
										return message;
									}
								}
							}
						}
						
						return message;
					}

				#endregion

			#endregion

		#endregion

		#region Helper Functions

			#region IProxyManager functions

				/// <summary>
				/// Returns a proxy manager based on the message
				/// </summary>
				/// <param name="message">The message</param>
				/// <returns>The proxy manager</returns>
				/// <remarks>Sets an error on the message if no provider is available</remarks>
				private ICommonEntityBrokerService _getProxyManager(ref MessageBase message)
				{
					// Are we using a specific instance of this service, or will we just use the installed one
					ProviderServiceBase provider;
					// An explicit provider id selects that installed instance; an empty or null id
					// falls back to the default entity broker.
					if (message.ServiceProviderId != null && message.ServiceProviderId != string.Empty)
					{
						provider = IntegrationManager.Instance.GetProviderService(IntegrationService.EntityBroker, message.ServiceProviderId);
					}
					else
					{
						provider = IntegrationManager.Instance.GetDefaultProvider(IntegrationService.EntityBroker);
					}

					// If the service is not installed, package it up and return it to the caller
					if (provider == null)
					{
						message.Result = MessageResult.ServiceProcessingFailed;
						message.ResultData = "ServiceNotInstalled";
						message.ResultDetails = Language.GetLocalizedMessageString(MessageBoxText.ServiceNotInstalled);
						return null;

					}
					// all good, get the instance
					return IntegrationManager.Instance.GetProxyManager(provider) as ICommonEntityBrokerService;
				}

			#endregion

			#region ToEntityData

				/// <summary>
				/// Prepares a synchronization message with its subject and additional entities.
				/// </summary>
				/// <param name="message">The original message.</param>
				/// <returns>The prepared message.</returns>
				private EntitySynchronizationMessageBase _buildSynchronizationMessage(ref EntitySynchronizationMessageBase message)
				{
					// Ensure we are using the correct provider
					message.ServiceProviderId = message.MetadataBundle.SubjectEntity.ServiceProvider;
					// Set up subject entity
					if (message.SubjectEntity == null)
					{
						message.SubjectEntity = new CommonEntityBrokerMessage();
					}
					message.SubjectEntity.EntityId = message.MetadataBundle.SubjectEntity.SubjectItem.EntityId;
					message.SubjectEntity.RelatedEntities = RelatedEntities.All;
					// EntityType.All is a caller-chosen wildcard and is kept as is; any other
					// value is replaced from the metadata type.
					if (message.SubjectEntity.EntityType != EntityType.All)
					{
						message.SubjectEntity.EntityType = _toEntityType(message.MetadataBundle.SubjectEntity.SubjectItem.EntityType);
					}
					// Unsupported types are only logged; the message still goes on to the provider
					// with EntityType.None.
					if (message.SubjectEntity.EntityType == EntityType.None)
					{
						Log.Exception(this, "_buildSynchronizationMessage", EventType.Information, Strings.Append(message.MetadataBundle.SubjectEntity.SubjectItem.EntityType.ToString(), " entities cannot be imported (Subject)"), message.SubjectEntity.EntityId);
					}
		
					// Build additionals
					ArrayList newAdditionals = new ArrayList();
					// Shared entities can have additionals
					foreach (IMetadataRelationship relationship in message.MetadataBundle.SubjectEntity.SignificantRelationships)
					{
						if (relationship.RelationshipType == EntityRelationship.Shared)
						{
							IMetadataItem[] items = message.MetadataBundle.SubjectEntity.GetMetadataItems(relationship);
							foreach (IMetadataItem item in items)
							{
								EntityType entityType;
								// When the subject asks for All, additionals also use All, so an
								// unsupported domain type never reaches the None branch here.
								if (message.SubjectEntity.EntityType == EntityType.All)
								{
									entityType = EntityType.All;
								}
								else
								{
									entityType = _toEntityType(item.EntityType);
								}
								if (entityType == EntityType.None)
								{
									Log.Exception(this, "_buildSynchronizationMessage", EventType.Information, Strings.Append(item.EntityType.ToString(), " entities cannot be imported (Additional)"), item.EntityId);
								}
								else
								{
									// Only valid for shared entities
									if (item.IsShared)
									{
										// If the additional is a shared entity, we need to ensure the metadata item is valid
										IMetadata itemMetadata = message.MetadataBundle.RelatedEntities[item];
										// Shared additionals without their own metadata are
										// skipped silently apart from the log entry, and they are
										// not added to the change list.
										if (itemMetadata == null)
										{
											Log.Exception(this, "_buildSynchronizationMessage", EventType.Information, "No metadata for additional entity", item.EntityId, item.EntityType);
											continue;
										}
										// Use the installed service provider
										if (itemMetadata.ServiceProvider != message.MetadataBundle.ServiceProvider)
										{
											message.ChangeList.Add(item, DateTime.MinValue, DataChangedState.Incompatible, UsageChangedState.None, SuccessState.Failed, Language.GetLocalizedString("Synchronization.DifferentProvider"));
											continue;
										}
									}
									CommonEntityBrokerMessage newAdditional = new CommonEntityBrokerMessage();
									newAdditional.EntityType = entityType;
									newAdditional.EntityId = item.EntityId;
									newAdditional.RelatedEntities = RelatedEntities.All;
									newAdditionals.Add(newAdditional);
								}

							}
						}
					}

					// The list is built as an untyped ArrayList and converted with element type
					// CommonEntityBrokerMessage, so every element added above must be exactly that
					// type or ToArray throws InvalidCastException. An empty list yields an empty
					// array, never null, so callers can iterate AdditionalEntities without a null
					// check.
					message.AdditionalEntities = (CommonEntityBrokerMessageBase[])newAdditionals.ToArray(typeof(CommonEntityBrokerMessage));
					return message;
				}

				/// <summary>
				/// Converts a DomainEntityType to an EntityType
				/// </summary>
				/// <param name="entityType">The original type</param>
				/// <returns>The converted enum</returns>
				private static EntityType _toEntityType(DomainEntityType entityType)
				{
					// Any domain type not listed here maps to None and is treated as not
					// importable by callers.
					switch (entityType)
					{
						case DomainEntityType.LumberTally:  
							return EntityType.Tally;
						case DomainEntityType.PackageTallySheet:  
							return EntityType.PackageTally;
						case DomainEntityType.SalesBill:  
							return EntityType.Bill;
						case DomainEntityType.DeliveryDocket:
							return EntityType.Docket;
						case DomainEntityType.RemittanceTaxDetails:
							return EntityType.TaxDetails;
						default:
							return EntityType.None;
					}
				}

			#endregion

		#endregion

		#region Overrides

			/// <summary>Describes the object type and version.</summary>
			/// <returns>A string for this object type and version</returns>
			public override string ToString()
			{
				return "Entity Service Manager";
			}

		#endregion
	}
}
