/*
 * Static app-wide settings: the development switch that picks the Insights key, database file
 * names, platform keys, colour, font and image names, and sizes derived from the device screen.
 * Screen dimensions come from the platform IDeviceDataService through DependencyService and are
 * cached on first read. Every proportional value in AppValues therefore needs that service to be
 * registered. The pair IsNavigationAvailable and FinishedNavProcess lets callers allow one
 * navigation at a time.
 */
using System;
using Acr.UserDialogs;
using Elnonex.Vallelor.Energetics.Pages;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.Services;
using XLabs.Ioc;
using Elnonex.Core.Mobile;
using Elnonex.Vallelor.Energetics.Interfaces;
using System.Net.Http;

namespace Elnonex.Vallelor.Energetics {
    public static class AppInfo {
        /// <summary>
        /// Selects which of the two Insights keys InsightKey returns.
        /// </summary>
        public static bool IsDevelop = false;

        public static string InsightKey {
            get { return IsDevelop ? DevInsightKey : LiveInsightKey; }
        }

        public static int WarmupCooldownPercentage = 12;
        public static TimeSpan WarmupCoolDownMinimum = new TimeSpan(0, 1, 0);

        /// <summary>
        /// Fixed to false; nothing here can switch it on.
        /// </summary>
        public static bool BuildingDb { get { return false; } }

        public static string DATABASE_NAME = "energeticsdb_20170314.db";
        public static string EXERCISES_URL = "https://fitness-api.example/exercises-all";
        public static string OLD_DATABASE_NAME = "energeticsdb.db";

        public static string OLD_DATABASE_NAME_2 = "energeticsdb_20170117.db"; 
        public static string OLD_DATABASE_BACKUP = "energeticsdb_old.db";

        public static string DevInsightKey { get { return "YOUR_DEV_INSIGHTS_KEY"; } }
        public static string LiveInsightKey { get { return "YOUR_LIVE_INSIGHTS_KEY"; } }

        public static string IOSVideoKey = "YOUR_IOS_VIDEO_PLAYER_KEY";
        public static string AndroidVideoKey = "YOUR_ANDROID_VIDEO_PLAYER_KEY";

        private static bool _hasStartedNavProcess = false;

        /// <summary>
        /// Asks the platform service on every read; the result is not cached.
        /// </summary>
        public static bool HasWifiInternet { get { return DependencyService.Get<IDeviceDataService>().HasWifiInternet(); } }

        /// <summary>
        /// One-shot gate: the first call returns true and closes it, and later calls return false
        /// until FinishedNavProcess reopens it. Each caller that gets true must call
        /// FinishedNavProcess, or navigation stays blocked.
        /// </summary>
        public static bool IsNavigationAvailable() {
            if (!_hasStartedNavProcess) {
                _hasStartedNavProcess = true;
                return true;
            }

            return false;
        }

        public static void FinishedNavProcess() {
            _hasStartedNavProcess = false;
        }

        /// <summary>
        /// Height left for content inside padding: height 100 with Thickness(10, 5) gives 100 − (5
        /// + 5) = 90.
        /// </summary>
        public static double PaddingHeightSizeRequest(Thickness padding, double height) {
            return height - padding.VerticalThickness;
        }

        /// <summary>
        /// Width counterpart: width 100 with Thickness(10, 5) gives 100 − (10 + 10) = 80.
        /// </summary>
        public static double PaddingWidthSizeRequest(Thickness padding, double width) {
            return width - padding.HorizontalThickness;
        }

        /// <summary>
        /// Exact, case-sensitive match on the category text; null or any other text falls through
        /// to white.
        /// </summary>
        public static Color GetCategoryColour(string category) {
            switch (category) {
                case "Functional Training":
                    return Colour.BackgroundFunctionalTraining;
                case "Recovery":
                    return Colour.BackgroundRecovery;
                case "Strength":
                    return Colour.BackgroundStrength;
                case "Yoga, Pilates":
                    return Colour.BackgroundYoga;
                default:
                    return Colour.White;
            }
        }

        public enum PhoneModel {
            iPhone4,
            iPhone5,
            iPhone6,
            iPhone6Plus,
            Android
        }

        /// <summary>
        /// Each getter builds a new Color on every read.
        /// </summary>
        public static class Colour {
            public static Color AndroidStatusBar { get { return Color.FromRgb(0, 41, 62); } }

            public static Color BackgroundFunctionalTraining { get { return Color.FromHex("004288"); } }
            public static Color BackgroundRecovery { get { return Color.FromHex("FFCC00"); } }
            public static Color BackgroundStrength { get { return Color.FromHex("E52027"); } }
            public static Color BackgroundYoga { get { return Color.FromHex("B7087F"); } }

            public static Color DefaultDarkText { get { return Color.FromHex("5A5A5A"); } }

            public static Color BrandBlue { get { return Color.FromHex("0089D1"); } }
            /// <summary>
            /// Brand blue with its alpha set to 0.8, built from the BrandBlue channels.
            /// </summary>
            public static Color FadeBackground { get { return Color.FromRgba(BrandBlue.R, BrandBlue.G, BrandBlue.B, 0.8); } }
            public static Color TitleDarkText { get { return Color.FromHex("131313"); } }

            public static Color White { get { return Color.FromHex("FFFFFF"); } }

            public static Color UnselectedBlue { get { return Color.FromHex("109DD3"); } }

            public static Color BackgroundGrey { get { return Color.FromHex("E2E2E2"); } }
        }

        public static class Theme {
			/// <summary>
			/// Wider padding only when the screen height maps to iPhone6Plus; every other device
			/// gets 10.
			/// </summary>
			public static int AppPadding { get { return AppInfo.DeviceSpec.PhoneType == PhoneModel.iPhone6Plus ? 15 : 10; } }

            /// <summary>
            /// Android gets the font file name with its extension, other platforms the bare font
            /// name.
            /// </summary>
            public static string AlternateFont { get { return Device.OS != TargetPlatform.Android ? "FiraSans-LightItalic" : "FiraSans-LightItalic.otf"; } }
            public static string AlternateFontBold { get { return Device.OS != TargetPlatform.Android ? "FiraSans-Bold" : "FiraSans-Bold.otf"; } }
        }

        public static class DeviceSpec {
			/// <summary>
			/// default(Size) marks a value not yet fetched, so a service that returns a zero size
			/// is asked again on each read.
			/// </summary>
			private static Size _screenSize;
			private static Size _screenSizeNoNav;

			public static Size ScreenSize { 
				get {
					if (_screenSize == default(Size))
						_screenSize = DependencyService.Get<IDeviceDataService>().GetScreenSize();
					return _screenSize;
				} 
			}

			public static Size ScreenSizeWithoutNav { 
				get {
					if (_screenSizeNoNav == default(Size))
						_screenSizeNoNav = DependencyService.Get<IDeviceDataService>().GetScreenSizeNoNav();
					return _screenSizeNoNav;
				}
			}

            public static PhoneModel PhoneType {
                get {
                    var size = ScreenSize;

                    // Height is truncated to int and matched exactly. Any height not listed, on
                    // any platform, reports Android.
                    switch ((int)size.Height) {
                        case 480:
                            return PhoneModel.iPhone4;
                        case 568:
                            return PhoneModel.iPhone5;
                        case 667:
                            return PhoneModel.iPhone6;
                        case 736:
                            return PhoneModel.iPhone6Plus;
                        default:
                            return PhoneModel.Android;
                    }
                }
            }
        }

        public static class AppValues {
            /// <summary>
            /// All proportional values read ScreenSize, so the first read of any of them triggers
            /// the platform query.
            /// </summary>
            public static double ButtonWidth { get { return (AppInfo.DeviceSpec.ScreenSize.Width * 0.7); } }
            public static double CardImageButtonSize { get { return 50; } }
            /// <summary>
            /// 1.5 times larger on Android: 75 against 50 elsewhere.
            /// </summary>
            public static double WorkoutCardImageButtonSize { get { return Device.OS == TargetPlatform.Android ? (CardImageButtonSize * 1.5) : CardImageButtonSize; } }
            /// <summary>
            /// Scales with the card: 8.5% of a card that is 79% of the screen width.
            /// </summary>
            public static double CardButtonPadding { get { return CardWidth * 0.085; } }
            public static double CardContentHeight { get { return (AppInfo.DeviceSpec.ScreenSize.Height * 0.32); } }
            public static double CardHeight { get { return (AppInfo.DeviceSpec.ScreenSize.Height * 0.6); } }
            public static double CardWidth { get { return (AppInfo.DeviceSpec.ScreenSize.Width * 0.79); } }
            public static int NumberCardWidth { get { return (int)(AppInfo.DeviceSpec.ScreenSize.Width * 0.45f); } }
            /// <summary>
            /// A third of the space left beside one card. On a 375-wide screen CardWidth is 296.25,
            /// so (375 − 296.25) / 3 = 26.25, truncated to 26.
            /// </summary>
            public static int CarouselGap { get { return (int)((AppInfo.DeviceSpec.ScreenSize.Width - CardWidth) / 3); } }
            public static int NumberCarouselGap { get { return 0; } }
            /// <summary>
            /// Integer halving of the gap: 26 gives 13 on each side.
            /// </summary>
            public static Thickness CarouselPadding { get { return new Thickness(CarouselGap / 2, 0); } }
            /// <summary>
            /// NumberCarouselGap is 0, so this padding is zero.
            /// </summary>
            public static Thickness NumberCarouselPadding { get { return new Thickness(NumberCarouselGap / 2, 0); } }
            public static float DefaultAndroidCornerRadius { get { return 5; } }
            public static float DefaultIOSCornerRadius { get { return 10; } }
            public static double DefaultOpacityValue { get { return 0.6; } }
            public static double FooterButtonHeight { get { return 25; } }
            public static double FooterButtonWidth { get { return (AppInfo.DeviceSpec.ScreenSize.Width / 4); } }
            public static double GridLayoutHeight { get { return (AppInfo.DeviceSpec.ScreenSize.Height * 0.37f); } }
            public static double GridLayoutWidth { get { return (AppInfo.DeviceSpec.ScreenSize.Width * 0.495f); } }
            public static double LabelLayoutHeight { get { return CardHeight * 0.2; } }
            public static double MiniGridHeight { get { return GridLayoutHeight * 0.3; } }
            public static double NavButtonSize { get { return 40; } }
            public static double PaddingThick { get { return 20; } }
            public static double PaddingNormal { get { return 10; } }
            public static double TimerTextSize { get { return 50; } }
            public static double TitleTextSize { get { return 30; } }
            public static double SubTitleTextSize { get { return 25; } }
            public static double VideoHeight { get { return (AppInfo.DeviceSpec.ScreenSize.Height * 0.27); } }
            public static double WizardImageHeight { get { return CardHeight * 0.8; } }
            public static double WizardLocationWidth { get { return (AppInfo.DeviceSpec.ScreenSize.Width / 3); } }
        }

        /// <summary>
        /// Values here and in Icon are resource file names handed to image loading.
        /// </summary>
        public static class Image {
            public static string LoadingLogo { get { return "EnergeticsLogo.png"; } }
            public static string LoadingScreen { get { return "LoadingScreen.jpg"; } }
            public static string WorkoutPlaceholder { get { return "WorkoutImagePlaceholder.jpg"; } }
        }

        public static class Icon {
            public static string AddIcon { get { return "add_icon.png"; } }
            public static string InfoIcon { get { return "info_icon.png"; } }
            public static string BackIcon { get { return "back_icon.png"; } }
            public static string BackSymbol { get { return "back_symbol.png"; } }
            public static string BrandIcon { get { return "brand_icon.png"; } }
            public static string CheckBoxChecked { get { return "checkbox_checked.jpg"; } }
            public static string CheckBoxEmpty { get { return "checkbox_empty.jpg"; } }
            public static string CloseIcon { get { return "close_icon.png"; } }
            public static string CloseIconDark { get { return "close_icon_dark.png"; } }
            public static string NextSymbol { get { return "next_symbol.png"; } }
            public static string PauseIcon { get { return "pause_icon.png"; } }
            public static string PlayIcon { get { return "play_icon.png"; } }
            public static string SettingsIcon { get { return "settings_icon.png"; } }
            public static string WizardStepOne { get { return "wizard_stepone.png"; } }
            public static string WizardStepTwo { get { return "wizard_steptwo.png"; } }
            public static string WizardStepThree { get { return "wizard_stepthree.png"; } }
            public static string WorkoutPauseIcon { get { return "workoutpause_icon.png"; } }
            public static string WorkoutPlayIcon { get { return "workoutplay_icon.png"; } }
        }
    }
}
