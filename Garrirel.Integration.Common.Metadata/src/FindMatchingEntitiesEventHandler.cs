/*
 * Declares the delegate type for handlers that receive IFindMatchingEntitiesEventArgs.
 */
namespace Garrirel.Integration.Common.Metadata
{
	public delegate void FindMatchingEntitiesEventHandler(object sender, IFindMatchingEntitiesEventArgs e);
}
