namespace Garrirel.Integration.Framework
{
	/// <summary>
	/// Enumerated list of methods needed to handle the call to the SecurityConversationClient
	/// </summary>
	public enum ServiceCapabilities
	{
		/// <summary>
		/// Numbering starts at 1, so a zero value matches no capability.
		/// </summary>
		Encryption = 1,
		GuestLogon,
		UserLogon,
		WindowsAuthentication,
		/// <summary>
		/// Entity capabilities start at 10, which leaves room for more authentication values before
		/// them.
		/// </summary>
		EditEntity = 10,
		CreateEntity,
		/// <summary>
		/// The names 012 asks the capabilities by.
		/// </summary>
		Edit = EditEntity,
		Create = CreateEntity
	}

	/// <summary>
	/// Enumerated values to track the state of a request through the messaging cycle
	/// </summary>
	public enum MessageResult
	{
		/// <summary>
		/// Pending is zero, so a new default value reads as not yet complete.
		/// </summary>
		Pending,
		Success,
		SuccessWithWarnings,
		TryAgain,
		MissingParams,
		InvalidParams,
		AuthenticationFailure,
		Failure,
		Cancelled,
		ServiceNotFound,
		ServiceNotAvailable,
		ServiceProcessingFailed,
		NotFound,
		NoData,
		LocalOnly,
		InternetOff,
		None,
		/// <summary>
		/// The names 012 sets and checks the same results by.
		/// </summary>
		Ok = Success,
		Retry = TryAgain,
		Unauthorized = AuthenticationFailure,
		Cancel = Cancelled
	}

	/// <summary>
	/// Enumerated list identifying if the state of the repository entry 
	/// object is still waiting for updating or is complete.
	/// </summary>
	public enum RepositoryState
	{
		/// <summary>
		/// Empty is zero, so a key with no state reads as Empty.
		/// </summary>
		Empty,
		Request,
		Unread,
		Read
	}

    public enum Transport
    {
        WebService,
        InProc,
        SoapTcp,
        Remoting,
        MessageQueue,
        /// <summary>
        /// The name 012 switches on for InProc.
        /// </summary>
        InProcess = InProc
    }

    /// <summary>
    /// Starts at 1, so a default value of zero is not a valid step.
    /// </summary>
    public enum Steps
	{
		Step1 = 1,
		Step2,
		Step3,
		Step4,
		Step5,
		Step6
	}

	public enum SynchronizationType
	{
		/// <summary>
		/// Starts at 1, so zero does not mean EntityModified.
		/// </summary>
		EntityModified = 1,
		Manual = 2
	}

	public enum ThreadState
	{
		/// <summary>
		/// Thread is not yet started
		/// </summary>
		Idle,
		/// <summary>
		/// The asynchronous call is on its way
		/// </summary>
		Executing,
		/// <summary>
		/// The call got cancelled
		/// </summary>
		Cancelling,
		/// <summary>
		/// Thread cancelled
		/// </summary>
		Cancelled
	}

	public enum RelatedEntities
	{
		None,
		Preview,
		All
	}

	public enum SynchronizationBehaviour
	{
		AlwaysPrompt,
		Prompt,
		Accept,
		Reject,
		/// <summary>
		/// What 012 answers when no behaviour is configured: the changes are taken without a prompt.
		/// </summary>
		Automatic = Accept,
	}

	public enum MessageSignatureOption
	{
		None,
		UsernameToken,
		DerivedSecurityContextToken
	}
}
