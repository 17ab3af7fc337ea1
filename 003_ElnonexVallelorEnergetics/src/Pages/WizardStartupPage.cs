/*
 * A single wizard page type serves both the gender and the fitness-level questions, with _pageType
 * deciding how many buttons exist and what each click saves. The view model built in Init supplies
 * the title and button texts by binding, along with the section image and whether the footer shows
 * a back button. Choosing a gender saves it and pushes a fitness-selection instance of this page;
 * choosing a level saves it and pushes the equipment selection page. Each navigation runs only
 * when AppInfo.IsNavigationAvailable returns true and is followed by AppInfo.FinishedNavProcess.
 */
using System;
using Elnonex.Vallelor.Energetics.Views;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.ViewModels;
using Elnonex.Vallelor.Energetics.DataModels;

namespace Elnonex.Vallelor.Energetics.Pages
{
    public class WizardStartupPage : BasePage
    {
        EStackLayout _layout;
        readonly WizardPageType _pageType;

        WizardStartupViewModel ViewModel => BindingContext as WizardStartupViewModel;

        public EWizardButton _topButton;
        public EWizardButton _middleButton;
        public EWizardButton _bottomButton;
        public ELightTitleLabel _titleLabel;
      
        public WizardStartupPage(WizardPageType pageType)
        {
            // Assigned before InitBase because Init passes it to the view model and both
            // InitVisual and InitBindings branch on it.
            _pageType = pageType;
            InitBase();
        }


        public override void Init()
        {
           
            BindingContext = new WizardStartupViewModel(_pageType);
        }

        protected override void InitVisual()
        {
            // Both are set before Content, so InitBase places the layout over the background image
            // with a brand-blue tint at 0.8 alpha.
            FadeViewColour = AppInfo.Colour.BrandBlue;

            BackgroundImage = AppInfo.Image.LoadingScreen;

            _titleLabel = new ELightTitleLabel();

            _topButton = new EWizardButton();
            _middleButton = new EWizardButton();

            _layout = new EPaddedStackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = {
                    _titleLabel,
                    _topButton,
                    _middleButton
                }
            };

            // Only the fitness step has a third button; on other page types it stays null, so each
            // use of it sits behind the same type check.
            if (_pageType == WizardPageType.FitnessSelection)
            {
                _bottomButton = new EWizardButton();
                _layout.Children.Add(_bottomButton);
            }

            // The footer shows the wizard section image, no next button, and a back button only
            // when the view model asks for one; this call also creates Footer, which InitBindings
            // subscribes to.
            Content = GetFooterView(_layout, ViewModel.SectionImageUrl, ViewModel.BackButtonNeeded, true, false);
        }

        protected override void InitBindings()
        {
            _titleLabel.SetBinding(Label.TextProperty, "TitleText");
            _topButton.SetBinding(Button.TextProperty, "TopButtonText");
            _middleButton.SetBinding(Button.TextProperty, "MiddleButtonText");

            if (_pageType == WizardPageType.GenderSelection)
            {
                // The top button stands for male and the middle one for not male.
                _topButton.Clicked += (s, e) => 
                {
                    GenderOptionSelected(true);
                };
                _middleButton.Clicked += (s, e) =>
                {
                    GenderOptionSelected(false);
                };
            }
            else if (_pageType == WizardPageType.FitnessSelection)
            {
                _bottomButton.SetBinding(Button.TextProperty, "BottomButtonText");
                _topButton.Clicked += (s, e) => 
                {
                    FitnessOptionSelected(UserFitnessLevel.Beginner);
                };
                _middleButton.Clicked += (s, e) =>
                {
                    FitnessOptionSelected(UserFitnessLevel.Intermediate);
                };
                _bottomButton.Clicked += (s, e) =>
                {
                    FitnessOptionSelected(UserFitnessLevel.Advanced);
                };
            }

            // Pops back one step only when navigation is available, then reports that the
            // navigation has finished.
            Footer.BackPressed += async (s, e) =>
            {
                if (AppInfo.IsNavigationAvailable())
                {
                    await Navigation.PopAsync();
                    AppInfo.FinishedNavProcess();
                }
            };
        }

        /// <summary>
        /// Does nothing when AppInfo.IsNavigationAvailable returns false; otherwise it saves the
        /// choice before pushing the next step and calls FinishedNavProcess once the push
        /// completes.
        /// </summary>
        async void GenderOptionSelected(bool isMale)
        {
            if (AppInfo.IsNavigationAvailable())
            {
                ViewModel.SaveUserPref(isMale);
                await NavigateTo(new WizardStartupPage(WizardPageType.FitnessSelection));
                AppInfo.FinishedNavProcess();
            }
        }

        /// <summary>
        /// Follows the same steps as GenderOptionSelected, but saves a fitness level and moves on
        /// to equipment selection.
        /// </summary>
        async void FitnessOptionSelected(UserFitnessLevel level)
        {
            if (AppInfo.IsNavigationAvailable())
            {
                ViewModel.SaveUserPref(level);
                await NavigateTo(new WizardEquipmentSelectionPage());
                AppInfo.FinishedNavProcess();
            }
        }
    }
}
