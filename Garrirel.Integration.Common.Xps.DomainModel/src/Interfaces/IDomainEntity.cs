using System;

namespace Garrirel.Integration.Common.Xps.DomainModel
{
	/// <summary>
	/// An entity of the practice domain: a row of the PracticeDataSet seen through its identity.
	/// </summary>
	public interface IDomainEntity : IDataSetEntity
	{
		string EntityID { get; set; }

		DomainEntityType DomainEntityType { get; }

		DateTime DateModified { get; set; }
	}
}
