using System.Windows.Forms;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.Services
{
	/// <remarks>
	/// This interface has been abstracted to clear it of any references to smart client or webservices, 
	/// so that classes that implement this interface are free to choose whether they want to add your 
	/// attributes.
	/// </remarks>
	public interface ICommonEntityBrokerService
    {
        /// <summary>
        /// Each call takes a message and returns one, so all results travel inside the returned
        /// message.
        /// </summary>
        CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message);
        CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message);
        EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message);
        // This is an 'insert' type operation returning a new entity id if successful
        CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message);
        // Returns an updated xpsdataset with all the current changesm where changed.
        CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message);
		/// <summary>
		/// Update uses its own message type, unlike Create and Edit.
		/// </summary>
		EntityUpdateMessageBase Update(EntityUpdateMessageBase message);
    }
}
