using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Util;
using Android.Views;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Elnonex.Vallelor.Energetics.Interfaces;
using Xamarin.Forms;
using Application = Android.App.Application;
using Size = Xamarin.Forms.Size;

[assembly: Dependency(typeof(Elnonex.Vallelor.Energetics.Droid.Platform.DeviceDataService_Droid))]

namespace Elnonex.Vallelor.Energetics.Droid.Platform
{
    /// <summary>
    /// Android implementation of IDeviceDataService. Every value comes from the application context
    /// or static platform APIs, so no activity is needed.
    /// </summary>
    public class DeviceDataService_Droid : IDeviceDataService
    {
        /// <summary>
        /// Return if any internet connection is available.
        /// </summary>
        /// <returns><c>true</c>, if has internet was ined, <c>false</c> otherwise.</returns>
        public bool HasInternet()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        /// <summary>
        /// Return if a WiFi connection is available.
        /// </summary>
        /// <returns><c>true</c>, if has wifi internet was ined, <c>false</c> otherwise.</returns>
        public bool HasWifiInternet()
        {
            IEnumerable<ConnectionType> types = CrossConnectivity.Current.ConnectionTypes;
            // True as soon as any active connection is Wi-Fi, even when others such as mobile data
            // are also up. False when the list is empty.
            foreach (ConnectionType _ct in types)
            {
                if (_ct == ConnectionType.WiFi)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Return the app version number, e.g. "V1.0".
        /// </summary>
        /// <returns>The app version name.</returns>
        public string AppVersion()
        {
            Context context = Android.App.Application.Context;
            // VersionName is the user-facing string from the package manifest, not the build
            // number.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        /// <summary>
        /// Return the app build number, e.g. "32".
        /// </summary>
        /// <returns>The app build number.</returns>
        public string AppBuild()
        {
            Context context = Android.App.Application.Context;
            // VersionCode is an integer in the manifest, returned here as text.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode.ToString();
        }

        /// <summary>
        /// Return the screen size in dps
        /// </summary>
        /// <returns>The screen size.</returns>
        public Size GetScreenSize()
        {
            DisplayMetrics displayMetrics = Application.Context.Resources.DisplayMetrics;
            // Pixels divided by density give dp. For example, 1080 by 1920 px at density 3.0 gives
            // 360 by 640.
            return new Size((displayMetrics.WidthPixels / displayMetrics.Density), (displayMetrics.HeightPixels / displayMetrics.Density));
        }

        /// <summary>
        /// Return the screen size in dps without the nav bar and bottom bar.
        /// </summary>
        /// <returns>The screen size no nav.</returns>
        public Size GetScreenSizeNoNav()
        {
            // check for hardware keys to find out if a navigation bar is shown
            bool hasAppSwitchKey = KeyCharacterMap.DeviceHasKey(Keycode.AppSwitch);
            bool hasBackKey = KeyCharacterMap.DeviceHasKey(Keycode.Back);
            bool hasHomeKey = KeyCharacterMap.DeviceHasKey(Keycode.Home);

            // A navigation bar is assumed unless all three hardware keys exist, so one missing key
            // is enough.
            bool hasNav = !hasAppSwitchKey || !hasBackKey || !hasHomeKey;
            if (hasNav)
            {
                // GetIdentifier returns 0 when the resource is not found, which falls back to the
                // full screen size.
                int _navigationBarResID = Application.Context.Resources.GetIdentifier("navigation_bar_height", "dimen", "android");
                if (_navigationBarResID > 0)
                {
                    int _navigationBarHeight = 0;
                    DisplayMetrics display = Application.Context.Resources.DisplayMetrics;
                    _navigationBarHeight = Application.Context.Resources.GetDimensionPixelSize(_navigationBarResID);

                    // Height in pixels with the bar removed. For example, 1920 minus 126 gives
                    // 1794 px, which is 598 dp at density 3.0.
                    int _ignoreY = display.HeightPixels - _navigationBarHeight;

                    float _precentageIgnore = ((float)_navigationBarHeight / display.HeightPixels) * 100f;

                    float _ignoreScreenWidth = (display.WidthPixels / 100f) * _precentageIgnore;

                    return new Size(((display.WidthPixels - _ignoreScreenWidth) / display.Density), (_ignoreY / display.Density));
                }
                else
                {
                    return GetScreenSize();
                }
            }
            return GetScreenSize();
        }

        /// <summary>
        /// Gets the top status bar height.
        /// </summary>
        /// <returns>The top bar height.</returns>
        public int GetTopBarHeight()
        {
            int _statusBarHeight = 0;
            // Returned in pixels, not dp, and 0 when the system dimension cannot be found.
            int _statusBarResID = Application.Context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (_statusBarResID > 0)
            {
                _statusBarHeight = Application.Context.Resources.GetDimensionPixelSize(_statusBarResID);
            }
            return _statusBarHeight;
        }

        /// <summary>
        /// Gets the nav and top bar combined height.
        /// </summary>
        /// <returns>The combined bar height.</returns>
        public int GetCombinedBarHeight()
        {
            int _combinedBarHeight = 0;
            int _statusBarResID = Application.Context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            int _navigationBarResID = Application.Context.Resources.GetIdentifier("navigation_bar_height", "dimen", "android");
            // Both dimensions must exist. If either is missing the result is 0, not the height of
            // the one that was found.
            if (_statusBarResID > 0 && _navigationBarResID > 0)
            {
                _combinedBarHeight = Application.Context.Resources.GetDimensionPixelSize(_statusBarResID) + Application.Context.Resources.GetDimensionPixelSize(_navigationBarResID);
            }
            return _combinedBarHeight;
        }

        /// <summary>
        /// Gets the tab bar height.
        /// </summary>
        /// <returns>The tab bar height.</returns>
        public int GetTabBarHeight()
        {
            // Always 0 on this platform.
            return 0;
        }

        /// <summary>
        /// Gets the default font size.
        /// </summary>
        /// <returns>The preferred font size.</returns>
        public double GetPreferredFontSize()
        {
            return Font.Default.FontSize;
        }

        /// <summary>
        /// Returns is this device will require runtime permissions
        /// </summary>
        /// <returns><c>true</c>, if permissions required, <c>false</c> otherwise.</returns>
        public bool PermissionsRequired()
        {
            // API level 23 is Android 6.0, the first release with runtime permission prompts.
            return (int)Android.OS.Build.VERSION.SdkInt >= 23;
        }

        /// <summary>
        /// Run push notification permission request
        /// </summary>
        public void PermissionNotifications()
        {
            // not used on Android, so nothing to do here
        }

        /// <summary>
        /// Returns the device serial number.
        /// </summary>
        /// <returns>The identifier.</returns>
        public string DeviceId()
        {
            return Android.OS.Build.Serial;
        }

        /// <summary>
        /// Tests if a file exists at the specified path.
        /// </summary>
        /// <returns><c>true</c>, if file exists was ined, <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        public bool FileExists(string path)
        {
            // Returns false rather than throwing for null, empty or inaccessible paths.
            return System.IO.File.Exists(path);
        }
    }
}
