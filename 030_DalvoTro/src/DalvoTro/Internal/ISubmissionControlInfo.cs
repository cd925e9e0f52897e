namespace DalvoTro.Internal
{
	/// <summary>
	/// Details of optional features of LanleroMessage instance
	/// </summary>
	internal interface ISubmissionControlInfo
	{
		/// <summary>
		/// Read-only per message type; false keeps a submission on the primary gateway only.
		/// </summary>
		bool UseBackupGatewayOnFailure
		{
			get;
		}
	}
}
