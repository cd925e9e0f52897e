/*
 * Collection of entity matches, where Add returns the index of the added match in
 * EntityMatchCollection.
 */
using System.Collections;
using System.Xml.Serialization;

namespace Garrirel.Integration.Client.ImportLog
{
	public interface IEntityMatchCollection : ICollection
	{
		int Add(IEntityMatch match);
		void Remove(IEntityMatch match);

		[XmlIgnore]
		IEntityMatch this[int index]
		{
			get;set;
		}
	}
}
