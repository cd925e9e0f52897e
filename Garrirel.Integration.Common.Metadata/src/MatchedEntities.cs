/*
 * Holds a practice domain and an array of importing entities, each exposed twice: as concrete
 * types for XML serialization and as interfaces. Both views share one backing field each, so the
 * concrete getters cast the stored value, which must be a PracticeDomain and an ImportingEntity
 * array. Serialize and Deserialize pass the whole object through the framework's Serialization
 * helper.
 */
using System.Collections;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DataSets;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Common.Metadata
{
	/// <summary>
	/// Class for containing Matching entities. Has features like matched entity count and
	/// the list of matched entities...
	/// </summary>
	public class MatchedEntities : IMatchedEntities
	{
		public MatchedEntities()
		{

		}
		private IPracticeDomain _practiceDomain = new PracticeDomain();
		/// <summary>
		/// Starts as an empty ImportingEntity array, so Add and the concrete getter work before
		/// anything is assigned.
		/// </summary>
		private IImportingEntity[] _importingEntities = new ImportingEntity[0];

		[System.Xml.Serialization.XmlIgnore]
		public PracticeDomain PracticeDomain
		{
			get
			{
				return (PracticeDomain)_practiceDomain;
			}
			set
			{
				_practiceDomain = value;
			}
		}

		#region IMatchedEntities Members
		IPracticeDomain IMatchedEntities.PracticeDomain
		{
			get
			{
				return _practiceDomain;
			}
			set
			{
				_practiceDomain = value;
			}
		}

		/// <summary>
		/// Entire DataSet
		/// </summary>
		public PracticeDataSet XpsDataSet
		{
			get
			{
				return _practiceDomain.DomainDataSet;
			}
			set
			{
				// Setting the data set replaces the whole domain, wrapping the given data set in a
				// new PracticeDomain.
				_practiceDomain = new PracticeDomain(value);
			}
		}
		public ImportingEntity[] ImportingEntities
		{
			get
			{
				return (ImportingEntity[])_importingEntities;
			}
			set
			{
				_importingEntities = value;
			}
		}
		[System.Xml.Serialization.XmlIgnore]
		IImportingEntity[] IMatchedEntities.ImportingEntities
		{
			get
			{
				return _importingEntities;
			}
			set
			{
				_importingEntities = value;
			}
		}

		/// <summary>
		/// Not supported; always returns false.
		/// </summary>
		/// <param name="entityId"></param>
		/// <returns></returns>
		public bool FindImportingEntity(string entityId)
		{
			return false;
		}
		#endregion

		
		#region IMatchedEntities Members


		public void Add(ImportingEntity item)
		{
			// Copies each existing entry, casting it to ImportingEntity, appends item, then builds
			// a new typed array; for example, two stored entries plus item give a fresh
			// three-element array.
			ArrayList list = new ArrayList();
			ImportingEntity importingEntity;
			foreach(IImportingEntity iImportingEntity in _importingEntities)
			{
				importingEntity = (ImportingEntity)iImportingEntity;
				list.Add(importingEntity);
			}
			list.Add(item);
			_importingEntities = (ImportingEntity[])list.ToArray(typeof(ImportingEntity));
		}

		public string Serialize()
		{
			return Serialization.Serialize(this);
		}

		public static MatchedEntities Deserialize(string serializedXml)
		{
			return (MatchedEntities)Serialization.Deserialize(typeof(MatchedEntities), serializedXml);
		}

		#endregion

	}
}
