using System;
using Xunit;

namespace Tests
{
    public class LicensingTests
    {
        [Fact]
        public void Smoke()
        {
            Assert.NotNull(new DesktopLicensing.LicenseInfo());
        }
    }
}
