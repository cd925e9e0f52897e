using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Framework.Interfaces.Services
{
    /// <remarks>
    /// This interface has been abstracted to clear it of any references to smart client or webservices, 
    /// so that classes that implement this interface are free to choose whether they want to add your 
    /// attributes.
    /// </remarks>
    public interface IDocumentDataService
    {
        /// <summary>
        /// The message type is the generic base, so request and reply contents are not fixed by
        /// this signature.
        /// </summary>
        MessageBase GetDocumentData(MessageBase message);
    }
}
