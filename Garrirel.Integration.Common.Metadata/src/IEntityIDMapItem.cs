/*
 * An entity identifier paired with a writable local id.
 */
namespace Garrirel.Integration.Common.Metadata
{
	public interface IEntityIDMapItem : IEntityIdentifier
	{
		string LocalID
		{
			get;
			set;
		}
	}
}
