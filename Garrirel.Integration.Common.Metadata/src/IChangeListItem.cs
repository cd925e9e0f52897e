/*
 * The change-tracking fields a metadata item carries in an IChangeList; the list's queries read
 * them alongside IMetadataItem's identity.
 */
using System;
using Garrirel.Integration.Common.Metadata;

namespace Garrirel.Integration.Common.Metadata
{
	public interface IChangeListItem: IMetadataItem
	{
		#region Properties

		DateTime NewDate
		{
			get;
			set;
		}

		string Reason
		{
			get;
			set;
		}

		DataChangedState DataChange
		{
			get;
			set;
		}

		UsageChangedState UsageChange
		{
			get;
			set;
		}

		SuccessState Succeeded
		{
			get;
			set;
		}

		EntityResolution Resolution
		{
			get;
			set;
		}

		#endregion
	}
}
