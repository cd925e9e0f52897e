// Namespaces the UI files import and that hold nothing they use.
namespace Garrirel.UI.Framework.Layout
{
}

namespace Garrirel.Integration.Common.Xps.DomainModel.Interfaces
{
}
