using System;

namespace Garrirel.Integration.Framework
{
	/// <summary>
	/// Arguments passed to event listerns informing them of when a <see cref="RepositoryState"/> has changed.
	/// </summary>
	public class MessageRepositoryEventArgs : EventArgs
	{
		protected string _key;
		protected RepositoryState _state;

		public string Key
		{
			get { return _key; }
		}

		public RepositoryState State
		{
			get { return _state; }
		}

		/// <summary>
		/// Key and state are fixed here. Both properties are read-only.
		/// </summary>
		public MessageRepositoryEventArgs(string key, RepositoryState state)
		{
			this._key = key;
			this._state = state;
		}
	}
}
