using Xamarin.Forms;

namespace Elnonex.Core.Mobile
{
    /// <summary>
    /// Shared look and device facts of the core controls. On Android fonts are asset file names,
    /// elsewhere family names.
    /// </summary>
    public static class CoreInfo
    {
        public static class AppVisuals
        {
            public static class Colour
            {
                public static Color PrimaryBackground { get { return Color.White; } }
                public static Color SecondaryBackground { get { return Color.FromHex("E2E2E2"); } }
                public static Color Black { get { return Color.Black; } }
                public static Color Grey { get { return Color.FromHex("8E8E93"); } }
                public static Color FadeGrey { get { return Color.FromHex("B4B4B4"); } }
                public static Color Fade { get { return Color.FromRgba(0, 0, 0, 0.5); } }
            }

            public static class Font
            {
                public static double XSmall { get { return 12; } }
                public static double Small { get { return 14; } }
                public static double Medium { get { return 16; } }
                public static double Large { get { return 20; } }
                public static double XLarge { get { return 24; } }
            }

            public static class Size
            {
                public static double CellHeightSmall { get { return 44; } }
                public static double PaddingMedium { get { return 15; } }
                public static double PaddingSmall { get { return 5; } }
                public static double ThumbnailRightPadding { get { return 10; } }
            }
        }

        public static class DeviceSpec
        {
            private static Size _screenSize;

            /// <summary>
            /// Fetched once from the platform's device service and cached.
            /// </summary>
            public static Size ScreenSize
            {
                get
                {
                    if (_screenSize == default(Size))
                        _screenSize = DependencyService.Get<Elnonex.Core.Interfaces.IDeviceDataService>().GetScreenSize();
                    return _screenSize;
                }
            }
        }

        public static class Theme
        {
            private static string _italicFont;

            public static double ListViewHorizontalPadding { get { return AppVisuals.Size.PaddingMedium; } }

            public static void InitCoreFont(string name, string boldName, string italicName, string file, string boldFile, string italicFile)
            {
                var useFiles = Device.RuntimePlatform == Device.Android;
                DefaultCoreProperties.DefaultFont = useFiles ? file : name;
                DefaultCoreProperties.BoldDefaultFont = useFiles ? boldFile : boldName;
                _italicFont = useFiles ? italicFile : italicName;
            }

            /// <summary>
            /// Bold wins over italic; no attribute gives the regular font.
            /// </summary>
            public static string GetAppFont(FontAttributes attributes)
            {
                if ((attributes & FontAttributes.Bold) != 0)
                    return DefaultCoreProperties.BoldDefaultFont;
                if ((attributes & FontAttributes.Italic) != 0)
                    return _italicFont;
                return DefaultCoreProperties.DefaultFont;
            }
        }

        public static class DefaultCoreProperties
        {
            public static string DefaultFont { get; set; }
            public static string BoldDefaultFont { get; set; }
        }
    }
}
