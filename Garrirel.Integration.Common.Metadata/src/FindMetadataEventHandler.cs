/*
 * Declares the delegate type that IMetadataBundle.SetRelatedEntities takes for metadata lookups.
 */
namespace Garrirel.Integration.Common.Metadata
{
	public delegate void FindMetadataEventHandler(object sender, IFindMetadataEventArgs e);
}
