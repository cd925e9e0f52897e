using System.Drawing;
using Garrirel.Integration.Framework.Localization;
using Xunit;

namespace Tests.Integration
{
    /// <summary>The localised text lookups that the message boxes and forms go through.</summary>
    public class LocalizationTests
    {
        [Fact]
        public void LookupsAnswerFromTheEmbeddedResources()
        {
            Language.Initialize();

            Assert.Equal("NotAuthenticated", Language.GetLocalizedMessageString(MessageBoxText.NotAuthenticated));
            // Expanded texts are read under the name with ".Expanded".
            Assert.Equal("KeyNotFound.Expanded", Language.GetLocalizedMessageString(MessageBoxExpandedText.KeyNotFound));
            // Parts of a key are joined before the lookup.
            Assert.Equal("IntegrationService.Tracker", Language.GetLocalizedString("IntegrationService.", "Tracker"));

            // A missing message reads as empty text, a missing string as null.
            Assert.Equal(string.Empty, Language.GetLocalizedMessageString("No.Such.Key"));
            Assert.Null(Language.GetLocalizedString("No.Such.Key"));
            Assert.Equal(string.Empty, Language.GetLocalizedString(string.Empty));
        }

        [Fact]
        public void ImagesAndIconsTheFormsNameAreFoundInTheAssembly()
        {
            Assert.NotNull(Resources.GetImage("ProviderLoaded"));
            Assert.Equal(16, Resources.GetIcon("Integration").Width);
            // An image that is not there falls back to the backup name, then to null.
            Assert.Equal(16, Resources.GetImage("No Such Provider 16", "Blank 16").Width);
            Assert.Null(Resources.GetImage("No Such Image"));

            // A disabled image is greyed towards white.
            Bitmap disabled = (Bitmap)Resources.GetDisabledImage(Resources.GetImage("Assembly"), true);
            Assert.Equal(189, disabled.GetPixel(15, 15).R);
        }
    }
}
