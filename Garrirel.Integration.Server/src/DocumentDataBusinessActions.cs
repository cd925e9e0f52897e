/*
 * Server-side business actions for document data. The class adds no behaviour of its own, so all
 * work comes from the base class, which receives the facade passed in here.
 */
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Server
{
    public class DocumentDataBusinessActions : Framework.Base.BusinessActions.DocumentDataBusinessActionsBase
    {
        public DocumentDataBusinessActions(IDocumentDataFacade facade) : base(facade) 
        { 
        }
    }
}
