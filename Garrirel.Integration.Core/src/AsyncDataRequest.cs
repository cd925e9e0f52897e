using System;
using System.Threading;
using Garrirel.Integration.Common;
using Garrirel.Integration.Framework;

namespace Garrirel.Integration.Core
{
	/// <summary>
	/// A request to a provider service that runs on a pool thread and reports back through its
	/// callbacks: OnRequestSucceed when the work returns, OnRequestFail when it throws.
	/// </summary>
	public abstract class AsyncDataRequest
	{
		#region Delegates
		public delegate void RequestSucceeded(AsyncDataRequest request);
		public delegate void RequestFailed(AsyncDataRequest request);
		#endregion

		#region Attributes
		protected IntegrationManager _integrationManager;
		#endregion

		#region Properties
		/// <summary>
		/// The provider service the request goes to.
		/// </summary>
		public ProviderService ProviderService { get; set; }

		public RequestSucceeded OnRequestSucceed { get; set; }

		public RequestFailed OnRequestFail { get; set; }
		#endregion

		#region Constructors
		protected AsyncDataRequest(IntegrationManager integrationManager)
		{
			_integrationManager = integrationManager;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Does the request's work on the calling thread.
		/// </summary>
		protected abstract void Invoke();

		/// <summary>
		/// Starts the request on a pool thread and returns at once.
		/// </summary>
		public void BeginInvoke()
		{
			ThreadPool.QueueUserWorkItem(_run);
		}

		private void _run(object state)
		{
			try
			{
				Invoke();
			}
			catch (Exception ex)
			{
				Log.Exception(this, "BeginInvoke", EventType.Warning, "Asynchronous request failed", ex, ProviderService);
				if (OnRequestFail != null)
					OnRequestFail(this);
				return;
			}
			if (OnRequestSucceed != null)
				OnRequestSucceed(this);
		}
		#endregion
	}
}
