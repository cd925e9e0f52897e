using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// This interface is used by FindMetadataEventArgs (an event arg class used in conjunction with the FindMetadataEventHandler delegate)
	/// </summary>
	public interface IFindMetadataEventArgs
	{
		#region Properties

		DomainEntityType EntityType
		{
			get;
		}

		string EntityId
		{
			get;
		}

		/// <summary>
		/// Passed through unchanged from the caller that requested the metadata.
		/// </summary>
		object UserData
		{
			get;
		}

		/// <summary>
		/// Handlers write the found metadata here; it is the only settable member.
		/// </summary>
		string Metadata
		{
			get;
			set;
		}

		#endregion
	}
}
