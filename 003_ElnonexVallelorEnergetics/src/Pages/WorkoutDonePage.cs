/*
 * Shows post-workout feedback: one button per difficulty choice from the view model, followed by a
 * done message and a button that returns to a fresh setup page. InitVisual reads ViewModel to
 * build the choice buttons, so Init must set the WorkoutDoneViewModel before InitVisual runs.
 * Picking a difficulty reports it to the view model and replaces the feedback layout with the
 * hidden done layout. The done button then rebuilds the navigation stack.
 */
using System;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.Views;
using Elnonex.Vallelor.Energetics.ViewModels;
using Elnonex.Core.Mobile.Helpers;
using Elnonex.Vallelor.Energetics.Helpers;
using Elnonex.Vallelor.Energetics.DataModels;

namespace Elnonex.Vallelor.Energetics.Pages
{
    public class WorkoutDonePage : BasePage
    {
        private ELabel _titleLabel;
        private ELabel _topLabel;
        private bool _finishedWorkout;
        private EButton _doneButton;
        private ELabel _doneLabel;
        private EStackLayout _doneLayout;
        private EStackLayout _feedbackLayout;

        WorkoutDoneViewModel ViewModel { get { return BindingContext as WorkoutDoneViewModel; } }

        public WorkoutDonePage(bool finishedWorkout = true)
        {
            // _finishedWorkout is set before InitBase is called because Init reads it when it
            // creates the view model.
            _finishedWorkout = finishedWorkout;
            InitBase();
        }

        public override void Init()
        {
            BindingContext = new WorkoutDoneViewModel(_finishedWorkout);
        }

        protected override void InitVisual()
        {
            FadeViewColour = AppInfo.Colour.BrandBlue;
            BackgroundImage = AppInfo.Image.LoadingScreen;

            _titleLabel = new ELabelCentered() { FontSize = AppInfo.AppValues.TitleTextSize, TextColor = Color.White, FontAttributes = FontAttributes.Bold, HeightRequest = AppInfo.AppValues.TitleTextSize * 3.5, WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width };
            _topLabel = new ELabelCentered() { FontSize = AppInfo.AppValues.SubTitleTextSize, TextColor = Color.White, FontAttributes = FontAttributes.Italic, HeightRequest = AppInfo.AppValues.SubTitleTextSize * 1.5, WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width };
            _feedbackLayout = new EStackLayout() { VerticalOptions = LayoutOptions.Center, Padding = AppInfo.AppValues.PaddingNormal, Spacing = AppInfo.AppValues.PaddingNormal }
            .Create(_topLabel, _titleLabel);

            _doneLabel = new ELabelCentered() { FontSize = AppInfo.AppValues.SubTitleTextSize, TextColor = Color.White, FontAttributes = FontAttributes.Bold, WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width };
            _doneButton = new EButton() { WidthRequest = AppInfo.AppValues.ButtonWidth };
            // Stays hidden until a difficulty is chosen, and ShowDoneMessage then reveals it.
            _doneLayout = new EStackLayout() { Padding = AppInfo.AppValues.PaddingThick, Spacing = AppInfo.AppValues.PaddingNormal, IsVisible = false, VerticalOptions = LayoutOptions.Center }
            .Create(_doneLabel, _doneButton);

            // Each choice gets a button whose text is the uppercased enum text. The button is
            // appended after the two labels in the feedback layout.
            foreach(var item in ViewModel.DifficultyChoices)
            {
                var button = new EButton() { Text = item.ToEnumText().ToUpper(), WidthRequest = AppInfo.AppValues.ButtonWidth };
                button.Clicked += (s, e) =>
                {
                    // Recovers the choice from the clicked button's own text: "JUST RIGHT" is
                    // title-cased to "Just Right" and then parsed as JustRight.
                    var difficulty = ((EButton)s).Text.ToTitleCase().ToDifficultyChoice();
                    ViewModel.DifficultyChosen(difficulty);
                    ShowDoneMessage();
                };
                _feedbackLayout.Children.Add(button);
            }

            Content = new EStackLayout() { VerticalOptions = LayoutOptions.Center }
            .Create(_feedbackLayout, _doneLayout);
        }

        protected override void InitBindings()
        {
            _titleLabel.SetBinding(Label.TextProperty, "Title");
            _topLabel.SetBinding(Label.TextProperty, "TopText");
            _doneLabel.SetBinding(Label.TextProperty, "DoneText");

            _doneButton.SetBinding(Button.TextProperty, "DoneButtonText");
            _doneButton.Clicked += (s, e) =>
            {
                FinishWorkout();
            };
        }

        private void ShowDoneMessage()
        {
            _feedbackLayout.IsVisible = false;
            _doneLayout.IsVisible = true;
        }

        private async void FinishWorkout()
        {
            // Navigation runs only when IsNavigationAvailable allows it, and FinishedNavProcess is
            // called only on that path, after the stack has changed.
            if (AppInfo.IsNavigationAvailable())
            {
                // Any existing WorkoutSetupPage is removed before a new one is pushed. The time,
                // workout and done pages are removed only after that push has been awaited, which
                // leaves the new setup page on top.
                RemovePages(false, typeof(WorkoutSetupPage));
                await NavigateTo(new WorkoutSetupPage(), false);
                RemovePages(false, typeof(WorkoutTimePage), typeof(WorkoutPage), typeof(WorkoutDonePage));
                AppInfo.FinishedNavProcess();
            }
        }
    }
}
