using System.Windows.Forms;

namespace Garrirel.Integration.Framework
{
	/// <summary>
	/// An enum to define what kind of entity we're working with so we
	/// don't have to box every entity separately.
	/// </summary>
	public enum EntityType
	{
		/// <summary>
		/// Null is 0, so an unset field of this type reads as Null.
		/// </summary>
		Null = 0,
		Address = 1,
		Person = 2,
		SoleTrade = 3,
		UnincorporatedPartnership = 4,
		LimitedCompany = 5,
		Practice = 6,
		BodyCorporate = 7,
		All = 8,
		Tally = 9,
		PackageTally = 10,
		Bill = 11,
		Docket = 12,
		TaxDetails = 13,
		/// <summary>
		/// The name 012 gives an entity type that cannot be imported.
		/// </summary>
		None = Null
	}

	/// <summary>
	/// An enum for details about the encryption required for a message directed
	/// to an external resource.
	/// </summary>
	/// <example>
	/// <c>MessageBase.Encryption.Option = EncryptionOption.External;
	/// int key = MessageBase.Encryption.Request();
	/// GarrirelAccount account = RemoteManager.Request(account, key);</c></example>
	public enum EncryptionOption
	{
		/// <summary>
		/// None is 0, so a default value means no encryption.
		/// </summary>
		None = 0,
		RSAEncryption = 1
	}

	/// <summary>
	/// A delegate for a form handler that is to be executed once a message is processes and a suitable
	/// form handler is in place for the message handling system.
	/// </summary>
	public delegate void FormHandler(Form form);
}
