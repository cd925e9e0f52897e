/*
 * Exposes whether sending should fall back to a backup gateway after a failure.
 */
namespace DalvoTro.Internal
{
    internal interface ISubmissionControlInfo
    {
        bool UseBackupGatewayOnFailure { get; }
    }
}
