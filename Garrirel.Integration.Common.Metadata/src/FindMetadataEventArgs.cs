/*
 * Carries a metadata lookup request for one entity, given by type and id, together with
 * caller-supplied user data. Those three values are fixed at construction, and Metadata is the
 * only writable member; it stays null until assigned.
 */
using System;
using Garrirel.Integration.Common.Xps.DomainModel;

namespace Garrirel.Integration.Common.Metadata
{
	public class FindMetadataEventArgs : System.EventArgs, IFindMetadataEventArgs
	{
		readonly DomainEntityType m_EntityType;
		readonly string m_EntityId;
		readonly object m_UserData;
		string m_Metadata;

		/// <summary>
		/// No checks are made, so a null id or a None type is stored unchanged.
		/// </summary>
		public FindMetadataEventArgs(DomainEntityType type, string id, object userData)
		{
			m_EntityType = type;
			m_EntityId = id;
			m_UserData = userData;
		}

		public DomainEntityType EntityType
		{
			get
			{
				return m_EntityType;
			}
		}

		public string EntityId
		{
			get
			{
				return m_EntityId;
			}
		}

		public object UserData
		{
			get
			{
				return m_UserData;
			}
		}

		public string Metadata
		{
			get
			{
				return m_Metadata;
			}
			set
			{
				m_Metadata = value;
			}
		}
	}
}
