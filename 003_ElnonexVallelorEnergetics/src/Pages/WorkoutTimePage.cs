/*
 * Lets the user pick a workout length from a carousel, then builds a WorkoutPage from the
 * equipment list and the warmup and cooldown flags passed to the constructor. The carousel items
 * are bound to the view model's TimeList, and the chosen index is used to read MinuteList, so the
 * two lists must line up. Selection changes go to the view model so it can recolour the items. The
 * nav bar offers a settings button that reopens the setup wizard and a back button that pops this
 * page. SetLoader shows a loading dialog while the workout page is being opened.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Elnonex.Core.Mobile.Helpers;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Views;
using Elnonex.Vallelor.Energetics.ViewModels;
using System.Threading.Tasks;
using Acr.UserDialogs;
using static Elnonex.Core.Mobile.CoreInfo;

namespace Elnonex.Vallelor.Energetics.Pages
{
    public class WorkoutTimePage : BasePage
    {
        private EButton _startButton;
        private ELabel _titleLabel;
        private ELabel _timeDisplayLabel;
        private bool _warmup;
        private bool _cooldown;
        private ECarouselView _carouselView;
        private List<SqlEquipmentItem> _equipmentList;

        WorkoutTimeViewModel ViewModel { get { return BindingContext as WorkoutTimeViewModel; } }

        /// <summary>
        /// The arguments are stored here only to be passed on to WorkoutPage when Start is tapped.
        /// </summary>
        public WorkoutTimePage(List<SqlEquipmentItem> equipmentList, bool warmup, bool cooldown)
        {
            _equipmentList = equipmentList;
            _warmup = warmup;
            _cooldown = cooldown;

            InitBase();
        }

        public override void Init()
        {
            BindingContext = new WorkoutTimeViewModel();
        }

        protected override void InitVisual()
        {
            BackgroundImage = AppInfo.Image.LoadingScreen;
            FadeViewColour = AppInfo.Colour.BrandBlue;

            _titleLabel = new ELabelCentered() { FontSize = AppVisuals.Font.Large * 2, TextColor = Color.White, FontAttributes = FontAttributes.Bold, WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width };
            _carouselView = new ECarouselView()
            {
                VerticalOptions = LayoutOptions.Center,
                ItemTemplate = new DataTemplate(typeof(ENumberLayout)),
                HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height * 0.25,
                ItemWidth = AppInfo.AppValues.NumberCardWidth,
                CarouselGap = AppInfo.AppValues.NumberCarouselGap
            };
            _timeDisplayLabel = new ELabelCentered() { FontSize = AppVisuals.Font.Medium, TextColor = Color.White, HeightRequest = AppVisuals.Font.Medium * 2, WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width };
            _startButton = new EButton() { Margin = new Thickness(0, AppInfo.AppValues.PaddingNormal, 0, 0), WidthRequest = AppInfo.AppValues.ButtonWidth };

            var workoutTimeLayout = new EStackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
            }
            .Create(_titleLabel, _carouselView, _timeDisplayLabel, _startButton);

            Content = GetNavView(workoutTimeLayout, true, false, false, false, true);

            // Colours item 0 as selected at the start. Later selections are coloured through
            // SelectedIndexChanged.
            ViewModel.SetSelectionColor(0);
        }

        protected override void InitBindings()
        {
            _titleLabel.SetBinding(Label.TextProperty, "Title");
            _timeDisplayLabel.SetBinding(Label.TextProperty, "TimeDisplayText");

            _startButton.SetBinding(Button.TextProperty, "StartButtonText");
            _startButton.Clicked += async (s, e) =>
            {
                if (AppInfo.IsNavigationAvailable())
                {
                    SetLoader(true);
                    // The page is built before the delay, using the carousel's current
                    // SelectedIndex as an index into MinuteList, so an index past the end of
                    // MinuteList throws here.
                    var page = new WorkoutPage(_equipmentList, ViewModel.MinuteList[_carouselView.SelectedIndex], _warmup, _cooldown);
                    // SetLoader only queues ShowLoading on the main thread. Awaiting here gives
                    // that queued call 500 ms to run before navigation starts.
                    await Task.Delay(500);
                    await NavigateTo(page, false);
                    SetLoader(false);
                    AppInfo.FinishedNavProcess();
                }
            };

            _carouselView.SetBinding(CarouselLayout.ItemsSourceProperty, "TimeList");
            _carouselView.SelectedIndexChanged += (s, e) =>
            {
                ViewModel.SetSelectionColor(e);
            };

            NavBar.SettingsPressed += async (s, e) =>
            {
                if (AppInfo.IsNavigationAvailable())
                {
                    // The equipment page is pushed first, and the gender and fitness wizard pages
                    // are then added before it, so the wizard's earlier steps sit beneath it in
                    // the stack.
                    var firstPage = new WizardStartupPage(WizardPageType.GenderSelection);
                    var secondPage = new WizardStartupPage(WizardPageType.FitnessSelection);
                    await NavigateTo(new WizardEquipmentSelectionPage(), false);
                    AddPagesBefore(firstPage, secondPage);
                    AppInfo.FinishedNavProcess();
                }
            };

            NavBar.BackPressed += async (s, e) =>
            {
                if (AppInfo.IsNavigationAvailable())
                {
                    await Navigation.PopAsync();
                    AppInfo.FinishedNavProcess();
                }
            };
        }

        public void SetLoader(bool loading)
        {
            // If there is no UserDialogs instance, the loader is skipped entirely.
            if (UserDialogs.Instance == null)
            {
                return;
            }

            if (loading)
            {
                // Both branches marshal the call onto the main thread, so SetLoader can be called
                // from any thread. It returns before the dialog has actually changed.
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.ShowLoading("Generating Workout".ToUpper());
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.HideLoading();
                });
            }
        }
    }
}
