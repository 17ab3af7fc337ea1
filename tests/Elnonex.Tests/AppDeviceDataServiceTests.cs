/*
 * Checks DeviceDataService_Droid's screen, version, permission and bar answers against the Android
 * context that the test puts in place.
 */
using Elnonex.Vallelor.Energetics.Droid.Platform;
using Xamarin.Forms;
using Xunit;

namespace Elnonex.Tests
{
    public class AppDeviceDataServiceTests
    {
        [Fact]
        public void ReportsTheDeviceAndTheInstalledApp()
        {
            // The context must be in place before the service is made or asked anything.
            Android.App.Application.Context = new Android.Content.Context();
            var service = new DeviceDataService_Droid();

            Assert.Equal(new Size(360, 640), service.GetScreenSize());
            // The width shrinks by the share of the height that the navigation bar takes.
            Assert.Equal(336.375, service.GetScreenSizeNoNav().Width, 3);
            // 640 − 598 = 42 units go to the navigation bar, so the width is 360 × 598 / 640 =
            // 336.375.
            Assert.Equal(598, service.GetScreenSizeNoNav().Height);
            Assert.Equal("1.2", service.AppVersion());
            Assert.Equal("12", service.AppBuild());
            Assert.True(service.PermissionsRequired());
            Assert.Equal(72 + 126, service.GetCombinedBarHeight());
        }
    }
}
