/*
 * Tests the Android device data service in two areas: screen and bar sizes, read from the static
 * Application.Context, and files kept in the phone's data folder. The service reads the context on
 * every call, so swapping Application.Context partway through a test changes later results without
 * creating a new service.
 */
using System;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Elnonex.Core.Mobile.Droid;
using Elnonex.Tests.Helpers;
using Xunit;

namespace Elnonex.Tests
{
    public class CoreDeviceDataServiceTests
    {
        /// <summary>
        /// A context whose resources report identifier 0 for navigation_bar_height, so the service
        /// finds no navigation bar resource.
        /// </summary>
        private class DeviceWithoutNavigationBar : Context
        {
            public override Resources Resources { get; } = new NoNavigationBar();

            private class NoNavigationBar : Resources
            {
                public override int GetIdentifier(string name, string defType, string defPackage)
                {
                    return name == "navigation_bar_height" ? 0 : base.GetIdentifier(name, defType, defPackage);
                }
            }
        }

        [Fact]
        public void ReportsScreenInDpAndBarHeights()
        {
            var service = new DeviceDataService_Droid();
            Android.App.Application.Context = new Context();
            Assert.Equal(new Xamarin.Forms.Size(360, 640), service.GetScreenSize());
            // The test expects a 72 px status bar and a 126 px navigation bar, so the combined
            // height is 198.
            Assert.Equal(72, service.GetTopBarHeight());
            Assert.Equal(72 + 126, service.GetCombinedBarHeight());

            Android.App.Application.Context = new DeviceWithoutNavigationBar();
            Assert.Equal(72, service.GetTopBarHeight());
            // With no navigation bar identifier the combined height is 0, not 72: the status bar
            // is not counted either.
            Assert.Equal(0, service.GetCombinedBarHeight());
        }

        [Fact]
        public async System.Threading.Tasks.Task KeepsLocalFiles()
        {
            var folder = HostActivity.NewDataFolder();
            // Sends the phone's local storage to a fresh folder, so the saved path is expected
            // directly under it.
            Stubs.Device.Phone.UseDataFolder(folder);
            var service = new DeviceDataService_Droid();

            Assert.False(service.FileExistsAtLocal("photo.jpg"));
            var path = await service.SaveFileToLocal("photo.jpg", new byte[] { 1, 2, 3 });
            Assert.Equal(Path.Combine(folder, "photo.jpg"), path);
            Assert.True(service.FileExistsAtLocal("photo.jpg"));
            Assert.Equal(new byte[] { 1, 2, 3 }, service.GetFileAtLocal("photo.jpg"));
            // The creation date must fall within a minute of DateTime.UtcNow, so it is compared as
            // a UTC time.
            Assert.InRange(service.GetFileCreationDate("photo.jpg"), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            service.DeleteFileAtLocal("photo.jpg");
            Assert.False(service.FileExistsAtLocal("photo.jpg"));
        }
    }
}
