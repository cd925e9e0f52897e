namespace Garrirel.Integration.Common.Xps.DomainModel.Contacts
{
	/// <summary>
	/// The use of a contact (stored as its name). notSpecified is the value when none is stored.
	/// </summary>
	public enum ContactType
	{
		Unknown,
		notSpecified,
		HOME,
		WORK
	}
}
