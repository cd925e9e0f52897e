/*
 * Serves entity reads, creates, edits, updates, synchronisation and document data in process. Each
 * call makes the message the request context's current message, finds the provider instance for it
 * and keeps that in the inherited _provider field, and signs in through the provider's
 * authentication provider. A business actions object built over the provider's facade then
 * produces the message returned. Without a provider or a successful sign-in, the incoming message
 * goes back instead. Most calls stamp the server time on what they return, but GetEntities does so
 * only on its fallback path.
 */
namespace Garrirel.Integration.Server.InProc
{
using System.Linq;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Facades;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

    /// <summary>
    /// Serves entity synchronisation and document data through the provider's business facade.
    /// </summary>
    public abstract class CommonEntityBrokerBase : InProcBase, ICommonEntityBrokerService, IDocumentDataService
    {
        public CommonEntityBrokerMessageBase GetEntity(CommonEntityBrokerMessageBase message)
        {
            RequestContext.Message = message;
            // _provider is replaced on every call, so it refers only to the provider of the latest
            // request on this instance.
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    // The cast throws InvalidCastException when the facade does not implement
                    // ICommonEntityBrokerFacade, and the exception leaves the method before any
                    // stamp is set.
                    CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)_provider.BusinessFacade);
                    // The action's result replaces message, so a null result makes the stamp below
                    // throw NullReferenceException.
                    message = actions.GetEntity(message);
                }
            }

            // This line is also reached when no provider is found or sign-in fails; the stamp is
            // then the only change this method makes to the incoming message.
            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        public CommonEntityBrokerMessageBase GetEntityList(CommonEntityBrokerMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)_provider.BusinessFacade);
                    message = actions.GetEntityList(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        public CommonEntityBrokerMessageBase Create(CommonEntityBrokerMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)_provider.BusinessFacade);
                    message = actions.Create(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        public CommonEntityBrokerMessageBase Edit(CommonEntityBrokerMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)_provider.BusinessFacade);
                    message = actions.Edit(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }

        /// <summary>
        /// Update works on EntityUpdateMessageBase rather than CommonEntityBrokerMessageBase but
        /// takes the same steps.
        /// </summary>
        public EntityUpdateMessageBase Update(EntityUpdateMessageBase message)
        {
            RequestContext.Message = message;
            _provider = GetProviderInstance(message);
            if (_provider != null)
            {
                if (Authenticated(_provider.AuthenticationProvider))
                {
                    CommonEntityBrokerBusinessActions actions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)_provider.BusinessFacade);
                    message = actions.Update(message);
                }
            }

            message.ServerTimeStamp = System.DateTime.Now;
            return message;
        }
public EntitySynchronizationMessageBase GetEntities(EntitySynchronizationMessageBase message)
{
RequestContext.Message = message;
_provider = GetProviderInstance(message);
if (_provider != null)
{
if (Authenticated(_provider.AuthenticationProvider))
{
// The cast throws if the facade does not implement ICommonEntityBrokerFacade; nothing checks this
// beforehand.
var commonBrokerBusinessActions = new CommonEntityBrokerBusinessActions((ICommonEntityBrokerFacade)_provider.BusinessFacade);
// Returns the action's result directly, so no server time stamp is added on this path.
return commonBrokerBusinessActions.GetEntities(message);
}
}

// This line runs only when no provider is found or sign-in fails, since a signed-in request
// returns from inside the block above.
message.ServerTimeStamp = System.DateTime.Now;
return message;
}

public MessageBase GetDocumentData(MessageBase message)
{
RequestContext.Message = message;
_provider = GetProviderInstance(message);

if (_provider != null)
{
// Checked before login, so a provider without document data support reports ServiceNotInstalled
// and no sign-in is attempted.
if (_provider.BusinessFacade.GetType().GetInterfaces().Contains(typeof(IDocumentDataFacade)))
{
if (Authenticated(_provider.AuthenticationProvider))
{
// GetInterfaces also lists interfaces inherited through other interfaces, so the check above
// admits a facade that implements an interface derived from IDocumentDataFacade, and this cast
// then succeeds.
DocumentDataBusinessActions documentDataBusinessActions = new DocumentDataBusinessActions((IDocumentDataFacade) _provider.BusinessFacade);
message = documentDataBusinessActions.GetDocumentData(message);
}
}
else
{
// A facade without document data support gets a ServiceNotFound result: ResultData carries the key
// ServiceNotInstalled and ResultDetails carries its localized text.
message.Result = MessageResult.ServiceNotFound;
message.ResultData = "ServiceNotInstalled";
message.ResultDetails = Language.GetLocalizedMessageString("ServiceNotInstalled"); 
}
}
// This stamp is set on every path that reaches it, including the ServiceNotFound answer and a
// missing provider.
message.ServerTimeStamp = System.DateTime.Now;
return message;
}
    }
}
