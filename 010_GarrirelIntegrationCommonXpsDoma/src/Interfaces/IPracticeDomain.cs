namespace Garrirel.Integration.Common.Xps.DomainModel
{
	/// <summary>
	/// The practice domain: the entity collections over one PracticeDataSet and the factories of
	/// new entities.
	/// </summary>
	public interface IPracticeDomain
	{
	}
}
