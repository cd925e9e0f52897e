/*
 * Holds a provider service list under the "Providers" key; the first read creates an empty
 * ProviderServiceList and stores it, so later reads fetch that same list.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Common.Messages
{
	[Serializable()]	
	[XmlRootAttribute(Namespace="http://www.garrirel.com/Integration/")]
	[XmlInclude(typeof(ProviderServiceList))]
	public class ProviderServicesMessage : ProviderServicesMessageBase
	{
		/// <summary>
		/// <para>Provider Service List.</para>
		/// </summary>
		[XmlIgnore()]
		public override ProviderServiceListBase Providers
		{
            get
            {
                object proivderService = Get("Providers");
                if (proivderService == null)
                {
                    proivderService = new ProviderServiceList();
                    Set("Providers", proivderService);
                }

                // Throws InvalidCastException if Providers was set to a ProviderServiceListBase
                // that is not a ProviderServiceList.
                return (ProviderServiceList)proivderService;
            }
            set { Set("Providers", value); }
        }
	}
}
