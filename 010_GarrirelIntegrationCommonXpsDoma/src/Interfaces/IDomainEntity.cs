using System;

namespace Garrirel.Integration.Common.Xps.DomainModel
{
	/// <summary>
	/// An entity of the practice domain: a row of the PracticeDataSet seen through its identity.
	/// </summary>
	public interface IDomainEntity
	{
		string EntityID { get; }

		DomainEntityType DomainEntityType { get; }

		DateTime DateModified { get; }
	}
}
