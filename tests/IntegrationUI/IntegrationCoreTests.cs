/*
 * Checks the integration object's lifetime. Both storage roots point at a fresh temporary folder
 * and the current user is set on a user context provider. The integration is initialised, its
 * options dialog is opened and cancelled from a WhenShown handler, and then it is disposed. After
 * disposal, the configuration service manager must no longer be reachable.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Garrirel.Integration.Client;
using Garrirel.Integration.Client.UI;
using Garrirel.Integration.Framework.Storage;
using Xunit;

namespace Tests.IntegrationUI
{
    /// <summary>The caller's part of the integration (012): initialise, the options dialog, dispose.</summary>
    [Collection("IntegrationUI")]
    public class IntegrationCoreTests
    {
        /// <summary>The calling program's user context provider.</summary>
        private class CallerUserContextProvider : UserContextProvider
        {
        }

        [Fact]
        public void InitializeShowsTheOptionsOfTheCurrentUserAndDisposeClosesTheManagers()
        {
            string root = Path.Combine(Path.GetTempPath(), "IntegrationCoreTests-" + Guid.NewGuid().ToString("N"));
            StorageLocations.UserApplicationData = Path.Combine(root, "user");
            StorageLocations.CommonApplicationData = Path.Combine(root, "common");
            CallerUserContextProvider userContextProvider = new CallerUserContextProvider { ProductName = "Tests" };
            userContextProvider.CurrentUserContext = new UserContext("jsmith");

            Garrirel.Integration.Core.Integration integration = Garrirel.Integration.Core.Integration.Initialize(userContextProvider);
            string shownUser = null;
            // Registered before ShowOptions because that call does not return until the dialog
            // closes. The handler reads the user name the dialog shows, then presses Cancel so the
            // blocking call can return.
            IntegrationUITests.WhenShown<OptionsDialog>(dialog =>
            {
                shownUser = dialog.Controls.Find("ContextUser", true)[0].Text;
                ((Button)dialog.Controls.Find("cancelButton", true)[0]).PerformClick();
            });
            integration.ConfigurationServiceManager.ShowOptions();
            integration.Dispose();

            Assert.Equal("jsmith", shownUser);
            // The getter throws once Dispose has run.
            Assert.Throws<ApplicationException>(() => integration.ConfigurationServiceManager);
            Directory.Delete(root, true);
        }
    }
}
