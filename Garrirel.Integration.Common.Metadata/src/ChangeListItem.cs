/*
 * A change record stored in ChangeList: a MetadataItem extended with the state that ChangeList
 * filters on. That state is a new date, data and usage change states, a success state, a reason
 * and a resolution marking. Each property reads or writes its field with no checks.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Common.Xps;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Common.Metadata
{
	public sealed class ChangeListItem : MetadataItem, IChangeListItem
	{
		/// <summary>
		/// Matches the NewDate that ChangeList.Add uses when no date is given.
		/// </summary>
		private DateTime		_NewDate										= DateTime.MinValue;
		/// <summary>
		/// Defaults to Pending, the first member.
		/// </summary>
		private SuccessState	_SuccessState;
		/// <summary>
		/// Left unset it holds 0, which is no named DataChangedState, so a default item matches
		/// none of the GetChanges data filters.
		/// </summary>
		private DataChangedState			_DataChangedState;
		private UsageChangedState		_UsageChangedState;
		private string			_Reason;
		/// <summary>
		/// Defaults to OK, so a new item does not make HasResolveItems true.
		/// </summary>
		private EntityResolution _resolution;

		public ChangeListItem()
		{
		}

		public ChangeListItem(IMetadataItem item)
			: base(item)
		{
		}

		public DateTime NewDate
		{
			get
			{
				return _NewDate;
			}
			set
			{
				_NewDate = value;
			}
		}

		public string Reason
		{
			get
			{
				return _Reason;
			}
			set
			{
				_Reason = value;
			}
		}

		public DataChangedState DataChange
		{
			get
			{
				return _DataChangedState;
			}
			set
			{
				_DataChangedState = value;
			}
		}

		public UsageChangedState UsageChange
		{
			get
			{
				return _UsageChangedState;
			}
			set
			{
				_UsageChangedState = value;
			}
		}

		public SuccessState Succeeded
		{
			get
			{
				return _SuccessState;
			}
			set
			{
				_SuccessState = value;
			}
		}

		public EntityResolution Resolution
		{
			get
			{
				return _resolution;
			}
			set
			{
				_resolution = value;
			}
		}

		public override string ToString()
		{
			// Joins the base text with identity fields, the sharing flag, LastModified and
			// LastKnown as short date and time, and Usage.
			return Strings.Append(
				base.ToString(), 
				", ",
				", ",
				LocalId,
				", ",
				EntityType.ToString(),
				EntityId,
				", ",
				RemoteContext.ToString(),
				", ",
				IsShared.ToString(),
				", ",
				LastModified.ToShortDateString(), " ", LastModified.ToShortTimeString(),
				", ",
				LastKnown.ToShortDateString(), " ", LastKnown.ToShortTimeString(),
				", ",
				Usage);
		}

		public static void AssertValid(IChangeListItem item, string paramName)
		{
		}
	}
}
