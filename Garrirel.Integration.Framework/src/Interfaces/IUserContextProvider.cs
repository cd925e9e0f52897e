/*
 * Holds the current user context along with a product name and icon.
 */
using System.Drawing;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IUserContextProvider
    {
        IUserContext CurrentUserContext { get; set; }

        string ProductName { get; set; }
        Icon ProductIcon { get; set; }
    }
}
