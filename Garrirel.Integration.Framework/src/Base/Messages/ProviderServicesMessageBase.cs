namespace Garrirel.Integration.Framework.Base.Messages
{
	/// <summary>
	/// A message class to bundle service profiles to or from a provider.
	/// </summary>
	public abstract class ProviderServicesMessageBase : MessageBase
	{

		/// <summary>
		/// The F.A.Q. for providing service implementations.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public abstract ProviderServiceListBase Providers
		{
			// Excluded from XML serialization. Derived messages supply the concrete list.
			get;
			set;
		}
	}

}
