using System.Windows.Forms;
using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.ServiceManagers
{
    /// <summary>
    /// Client-side entity operations. Overloads that take an owner can show dialogs attached to
    /// that window.
    /// </summary>
    public interface IEntityServiceManager
    {
		/// <summary>
		/// Invokes a call to the business provider which asks for one or two xps entities to 
		/// be returned. The combination of entities returned are controlled 
		/// by the request.localEntityIds and request.onlineEntityIds properties.
		/// </summary>
        IEntityData Select(CommonEntityBrokerMessageBase message);
        /// <summary>
        /// Has the same functionality as the Select() method but displays a message box to 
        /// handle cases where the connection fails either to an online service provider 
        /// for the client service, or when remote callers are being made through the XPS 
        /// document.
        /// </summary>
        /// <param name="owner"></param>
        IEntityData Select(CommonEntityBrokerMessageBase message, IWin32Window owner);
        IEntityData GetEntityList(CommonEntityBrokerMessageBase message);
        IEntityData GetEntity(CommonEntityBrokerMessageBase message);
        /// <summary>
        /// CanEdit and CanCreate let a caller test an operation before running Edit or Create.
        /// </summary>
        bool CanEdit(CommonEntityBrokerMessageBase message);
        IEntityData Edit(CommonEntityBrokerMessageBase message);
        IEntityData Edit(CommonEntityBrokerMessageBase message, IWin32Window owner);
        bool CanCreate(CommonEntityBrokerMessageBase message);
        IEntityData Create(CommonEntityBrokerMessageBase message);
        IEntityData Create(CommonEntityBrokerMessageBase message, IWin32Window owner);
        /// <summary>
        /// The Begin overloads start synchronization without returning a result. Synchronize
        /// returns the result directly.
        /// </summary>
        void BeginSynchronize(IEntitySynchronizationData message);
        void BeginSynchronize(EntitySynchronizationMessageBase message);
        IEntitySynchronizationData Synchronize(IEntitySynchronizationData message);
        IEntitySynchronizationData Synchronize(EntitySynchronizationMessageBase message);
        ISynchronizationMessageRepository SynchronizationQueue { get; }
		/// <summary>
		/// These overloads take the message by ref, so the caller's reference may be swapped for
		/// another message object.
		/// </summary>
		DialogResult ProcessMessage(ref IEntitySynchronizationData message);
		DialogResult ProcessMessage(ref IEntityData message);
		DialogResult ProcessMessage(ref IEntitySynchronizationData message, IWin32Window owner);
		DialogResult ProcessMessage(ref IEntityData message, IWin32Window owner);
		DialogResult ShowSynchronizationPrompt(ref IEntitySynchronizationData message);
		DialogResult ShowSynchronizationPrompt(ref IEntitySynchronizationData message, IWin32Window owner);
		DialogResult ShowSynchronizationPrompt(ref IEntitySynchronizationData message, IWin32Window owner, FormHandler callback);
		DialogResult ShowChangeList(ref IEntitySynchronizationData message);
		DialogResult ShowChangeList(ref IEntitySynchronizationData message, IWin32Window owner);
		DialogResult ShowChangeList(ref IEntitySynchronizationData message, IWin32Window owner, FormHandler callback);
		/// <summary>
		/// Text depends on the integration state and the message. The replacements array fills
		/// values into the text.
		/// </summary>
		string GetMessageText(IntegrationState state, MessageBase message);
		string GetMessageText(IntegrationState state, MessageBase message, params string[] replacements);
		string GetMessageText(MessageBase message, params string[] replacements);
		void ShowImportExceptionReport(ImportExceptionLog log);
		void ShowImportExceptionReport(IWin32Window owner);
		void ShowImportExceptionReport(ImportExceptionLog log, IWin32Window owner);
		/// <summary>
		/// Turns an entity result into a synchronization message, so the synchronization tools can
		/// work on it.
		/// </summary>
		IEntitySynchronizationData ToSynchronizationMessage(IEntityData message);
		IEntityUpdateData Update(IEntityUpdateData entityUpdateMessage);
		EntityUpliftMessageBase Uplift(EntityUpliftMessageBase message);
		EntityUpliftMessageBase Uplift(EntityUpliftMessageBase message, IWin32Window owner);
		MessageBase GetDocumentData(MessageBase message);
    }
}
