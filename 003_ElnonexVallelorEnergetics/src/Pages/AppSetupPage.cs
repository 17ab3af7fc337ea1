/*
 * Shows a loading screen with a logo, an upper-cased localized message and a spinner while an
 * AppSetupViewModel runs, then moves the user to the first wizard step. The constructor calls
 * InitBase, which runs Init, InitVisual and InitBindings in that order, so the view model exists
 * before InitBindings subscribes to its Ready event. When Ready fires, the page waits four
 * seconds, shows a welcome alert, pushes the gender-selection wizard page and then removes itself
 * from the navigation stack.
 */
using System;
using Elnonex.Vallelor.Energetics.Views;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.ViewModels;
using System.Threading.Tasks;


namespace Elnonex.Vallelor.Energetics.Pages
{
    public class AppSetupPage : BasePage
    {
        ECachedImage _logoImage;
        ELightTitleLabel _loadingMessage;

        ActivityIndicator _loader;

        EStackLayout _messageLoaderLayout;

        EStackLayout _layout;

        /// <summary>
        /// Null until Init assigns the binding context, so reading a member through it earlier
        /// would throw a NullReferenceException.
        /// </summary>
        AppSetupViewModel ViewModel => BindingContext as AppSetupViewModel;

        public AppSetupPage()
        {
            InitBase();
        }

        public override void Init()
        {
            BindingContext = new AppSetupViewModel();
        }

        protected override void InitVisual()
        {
            // Setting a background image here makes InitBase wrap Content in the full-screen image
            // layout instead of assigning it directly.
            BackgroundImage = AppInfo.Image.LoadingScreen;

            // The logo spans half the screen width, e.g. 187.5 on a screen 375 wide.
            _logoImage = new ECachedImage
            {
                Source = AppInfo.Image.LoadingLogo,
                WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width / 2
            };

            _loadingMessage = new ELightTitleLabel
            {
                Text = L10n.Localize("FindYourOwn").ToUpper(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            _loader = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Color = AppInfo.Colour.White,
                IsRunning = true
            };

            _messageLoaderLayout = new EStackLayout
            {
                Padding = 40,
                Spacing = AppInfo.AppValues.PaddingNormal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = {
                    _loadingMessage,
                    _loader
                }
            };

            // Sized to the full screen so the message-and-spinner block, set to EndAndExpand, is
            // pushed to the lower part below the logo.
            _layout = new EStackLayout
            {   
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height,
                WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width,
                Children = {
                    _logoImage,
                    _messageLoaderLayout,
                }
            };

            Content = _layout;
        }

        protected override async void InitBindings()
        {
            // Subscribed before Run is called so that a Ready raised by Run is handled.
            ViewModel.Ready += async (s, e) =>
            {
                await Task.Delay(4000);
                await DisplayAlert("", "Welcome to ENERGETICS Fitness!\n\nWe help you train your whole body.\n\nIf you can't do a specific exercise or it doesn't fit your goals, you can skip it and continue with the rest of your workout.\n\nEnjoy your training.", "OK");
                await NavigateTo(new WizardStartupPage(WizardPageType.GenderSelection));
                // Runs after the push has completed, so the setup page is taken out from under the
                // new page; false means no extra pop follows.
                RemovePages(false, typeof(AppSetupPage));
            };

            ViewModel.Run();
        }
    }
}
