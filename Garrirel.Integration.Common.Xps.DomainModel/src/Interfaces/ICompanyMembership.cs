namespace Garrirel.Integration.Common.Xps.DomainModel.Activity.BodyCorporate.Company
{
	/// <summary>
	/// An entity that belongs to a company (a guarantor, an officership, a share membership): the
	/// company collections add one by pointing it at their parent.
	/// </summary>
	public interface ICompanyMembership
	{
		ICompany Company { get; set; }
	}
}
