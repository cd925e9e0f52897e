// A namespace the UI files import and that holds nothing they use.
namespace Garrirel.UI.Framework.Layout
{
}
