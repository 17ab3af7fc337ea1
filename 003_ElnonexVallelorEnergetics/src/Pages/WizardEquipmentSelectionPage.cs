/*
 * Shows one step of a setup wizard: a title above a carousel of equipment cards, wrapped in a
 * footer view with back and next actions. Init sets a new WizardEquipmentSelectionViewModel as
 * BindingContext. InitVisual and InitBindings read the view model through ViewModel, so Init must
 * run before either of them. The back and next handlers, and the card handler, act only when
 * AppInfo.IsNavigationAvailable() is true, and they call AppInfo.FinishedNavProcess() after
 * navigating. Ten taps on the title toggle a pending forced app setup.
 */
using System;
using Elnonex.Vallelor.Energetics.Models;
using Elnonex.Vallelor.Energetics.Views;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.ViewModels;
using Acr.UserDialogs;
using Elnonex.Vallelor.Energetics.ViewModels.Models;

namespace Elnonex.Vallelor.Energetics.Pages
{
    public class WizardEquipmentSelectionPage : BasePage
    {
        EStackLayout _layout;
        EPaddedStackLayout _labelLayout;
        ELightTitleLabel _titleLabel;
        ECarouselView _carouselView;
        /// <summary>
        /// Counts taps on the title label and goes back to zero on the tenth tap.
        /// </summary>
        int secretTapCounter;

        /// <summary>
        /// The cast yields null until Init has set the view model, so any member that uses
        /// ViewModel before then throws.
        /// </summary>
        private WizardEquipmentSelectionViewModel ViewModel { get { return BindingContext as WizardEquipmentSelectionViewModel; } }

        public WizardEquipmentSelectionPage()
        {
            InitBase();
        }

        public override void Init()
        {
            BindingContext = new WizardEquipmentSelectionViewModel();
        }

        protected override void InitVisual()
        {
            BackgroundImage = AppInfo.Image.LoadingScreen;
            FadeViewColour = AppInfo.Colour.BrandBlue;
            _titleLabel = new ELightTitleLabel();
            _carouselView = new ECarouselView
            {
                ItemTemplate = new DataTemplate(typeof(EWizardCardView)),
                ItemWidth = (int)(AppInfo.AppValues.CardWidth),
                CarouselGap = AppInfo.AppValues.CarouselGap
            };

            _labelLayout = new EPaddedStackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    _titleLabel
                }
            };

            _layout = new EStackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    _labelLayout,
                    _carouselView
                }
            };

            // ViewModel.SectionImageUrl is read here, so BindingContext must already hold the view
            // model.
            Content = GetFooterView(_layout, ViewModel.SectionImageUrl, true, true, true);
        }

        protected override void InitBindings()
        {
            // These paths resolve against the view model's TitleText and Equipment properties.
            _titleLabel.SetBinding(Label.TextProperty, "TitleText");
            _carouselView.SetBinding(CarouselLayout.ItemsSourceProperty, "Equipment");

            this.Footer.BackPressed += async (s, e) =>
            {
                if (AppInfo.IsNavigationAvailable())
                {
                    await Navigation.PopAsync();
                    AppInfo.FinishedNavProcess();
                }
            };

            this.Footer.NextPressed += async (s, e) =>
            {
                if (AppInfo.IsNavigationAvailable())
                {
                    // Removes the listed page types first, then pushes a fresh WorkoutSetupPage
                    // without animation. This page is removed only after the push, so the new page
                    // is on the stack before this one leaves.
                    RemovePages(false, typeof(AppSetupPage), typeof(WizardStartupPage), typeof(WorkoutSetupPage), typeof(WorkoutTimePage));
                    await NavigateTo(new WorkoutSetupPage(), withAnimation: false);
                    RemovePages(false, typeof(WizardEquipmentSelectionPage));
                    AppInfo.FinishedNavProcess();
                }
            };

            ViewModel.CardActionSelected += async (s, e) =>
            {
                if (AppInfo.IsNavigationAvailable())
                {
                    var categoryPage = new EquipmentCategoryPage(e.Title, e.MediaUrl);
                    // Subscribes before navigating, so each owned-count change made on the
                    // category page rewrites e.FormattedTitle for the selected card.
                    categoryPage.UpdateOwnedCount += (sender, newCount) =>
                    {
                        e.FormattedTitle = ViewModel.GetCategoryTitleLine(e.Title, newCount);
                    };
                    await NavigateTo(categoryPage);
                    AppInfo.FinishedNavProcess();
                }
            };

            var secretTap = new TapGestureRecognizer();
            secretTap.Tapped += (sender, args) =>
            {
                secretTapCounter++;
                // For example, 20 taps give two toggles, because the counter resets on each tenth
                // tap.
                if (secretTapCounter == 10)
                {
                    secretTapCounter = 0;
                    // A true return selects the "on" message and false selects "off". The alerts
                    // are not awaited.
                    if (ViewModel.ToggleForceResetPending())
                    {
                        DisplayAlert(null, "Toggled force app setup, restart app to see setup pages", "OK");
                    }
                    else
                    {
                        DisplayAlert(null, "Toggled force app setup off, will now behave normally", "OK");
                    }
                }
            };
            _titleLabel.GestureRecognizers.Add(secretTap);
        }
    }
}
