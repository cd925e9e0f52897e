/*
 * Pairs an importing entity with its local counterpart; both sides are hidden from XML.
 */
using System.Xml.Serialization;

namespace Garrirel.Integration.Client.ImportLog
{
	public interface IEntityMatch
	{
		[XmlIgnore]
		IEntity ImportingEntity
		{
			get;set;
		}

		[XmlIgnore]
		IEntity LocalEntity
		{
			get;set;
		}
	}
}
