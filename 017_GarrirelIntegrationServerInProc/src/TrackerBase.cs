using Garrirel.Integration.Framework.Interfaces.Services;

namespace Garrirel.Integration.Server.InProc
{
/// <summary>
/// Tracker endpoint; all behaviour comes from InProcBase.
/// </summary>
public abstract class TrackerBase : InProcBase, ITrackerService
    {

    }
}
