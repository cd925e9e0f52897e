/*
 * Declares an empty internal class that only its own code can instantiate.
 */
namespace Garrirel.Integration.Common.Metadata
{
	internal sealed class NamespaceDoc
	{
		private NamespaceDoc()
		{
		}
	}
}
