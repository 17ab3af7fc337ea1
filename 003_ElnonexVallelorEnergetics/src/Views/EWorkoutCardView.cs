/*
 * Builds an exercise card: an image area over a panel that holds a title, a description and a
 * command button, with play, pause and info buttons overlaid. Data comes from bindings to an
 * ExerciseCardModel in BindingContext, and each button forwards to one of the model's commands.
 * When the binding context changes, the card moves its StopVideo handler to the new model, so a
 * stop signal sends the play and pause buttons back to their idle state. Dispose releases the
 * image and clears the public view references.
 */
using System;

using Xamarin.Forms;

using FFImageLoading.Forms;

using static Elnonex.Core.Mobile.CoreInfo;

using Elnonex.Vallelor.Energetics.ViewModels.Models;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EWorkoutCardView : EStackLayout
    {
        /// <summary>
        /// Copied from the model, with any fraction dropped, only when the binding context changes;
        /// later changes to the model value do not reach this field.
        /// </summary>
        public int ExtraItemWidth;
        public ERoundedContentView MainView;
        public EImageLayout ImageLayout;

        private EImageButton _playButton;
        private EImageButton _pauseButton;
        private EImageButton _actionButton;
        private EWorkoutButton _button;

        private ELabel _titleLabel;
        private ELabel _descriptionLabel;

        private EStackLayout _mainLayout;
        private EPaddedStackLayout _cardContentLayout;
        private EFloatingButtonLayout _floatingButtonLayout;
        private EAbsoluteLayout _absoluteLayout;

        // ===============================================================
        //                  View Model Logic
        // ===============================================================
        public ExerciseCardModel ViewModel
        {
            // The as-cast yields null for any other context type; the button handlers below use it
            // without a check.
            get { return BindingContext as ExerciseCardModel; }
        }

        /// <summary>
        /// Keeps the model the handler was attached to, so it can still be detached after
        /// BindingContext already points elsewhere.
        /// </summary>
        private ExerciseCardModel _subscribedViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only the model bound now stops this card's video; the previous one is let go.
            if (_subscribedViewModel != null)
                _subscribedViewModel.StopVideo -= OnVideoStopped;
            // Detaching comes before attaching, so rebinding the same model leaves exactly one
            // handler; switching from model A to B detaches from A and attaches to B, and a null
            // context leaves nothing attached.
            _subscribedViewModel = ViewModel;

            if (ViewModel != null)
            {
                ViewModel.StopVideo += OnVideoStopped;

                // If the model value has a fraction, the cast drops it; for example, 12.7 becomes
                // 12.
                ExtraItemWidth = (int)ViewModel.ExtraItemWidth;
            }
        }

        // ===============================================================
        //                  Constructor(s)
        // ===============================================================
        public EWorkoutCardView()
        {
            this.WidthRequest = (int)AppInfo.AppValues.CardWidth;
            this.HorizontalOptions = LayoutOptions.Center;
            this.VerticalOptions = LayoutOptions.Center;
            this.BackgroundColor = Color.Transparent;
            this.Padding = AppInfo.AppValues.CarouselPadding;
            // The whole card's visibility follows the model's Visible flag.
            this.SetBinding (IsVisibleProperty, "Visible");

            ImageLayout = new EImageLayout();
            ImageLayout.ImageView.SetBinding (CachedImage.SourceProperty, "MediaUrl");
            // The image area uses the same ActionButtonVisible flag as the info button, so the two
            // appear and disappear together.
            ImageLayout.SetBinding(IsVisibleProperty, "ActionButtonVisible");

            // The label's height is twice the medium font size, for example 32 for a 16-point
            // font.
            _titleLabel = new DarkELabel() {
                HeightRequest = AppVisuals.Font.Medium * 2,
                FontSize = AppVisuals.Font.Medium,
                TextColor = AppInfo.Colour.TitleDarkText,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
            };
            _titleLabel.SetBinding (Label.TextProperty, "HeaderText");
            _descriptionLabel = new ELabel {
                FontFamily = AppInfo.Theme.AlternateFont,
                FontAttributes = FontAttributes.Italic,
                FontSize = AppVisuals.Font.XLarge * 1.2f,
                TextColor = AppInfo.Colour.DefaultDarkText,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            _descriptionLabel.SetBinding (Label.TextProperty, "Title");

            _button = new EWorkoutButton{
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            // The binding is two-way, so a text change made on the button is written back to
            // ButtonText.
            _button.SetBinding (Button.TextProperty, "ButtonText", BindingMode.TwoWay);
            _button.Clicked += (object s, EventArgs e) => {
                ViewModel.ButtonClicked.Execute (null);
            };

            // The panel's height is the card height minus the video height, so image and panel
            // together fill the card; for example, 400 minus 220 gives 180.
            _cardContentLayout = new EPaddedStackLayout
            {
                BackgroundColor = (Device.OS == TargetPlatform.iOS) ? Color.Transparent : AppInfo.Colour.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = AppInfo.AppValues.PaddingNormal,
                WidthRequest = (int)AppInfo.AppValues.CardWidth,
                HeightRequest =
                    (AppInfo.AppValues.CardHeight - AppInfo.AppValues.VideoHeight),
                Spacing = 0,
                Children =
                {
                    new EStackLayout
                    {
                        // Zero spacing keeps the description directly under the title.
                        Spacing = 0,
                        Children =
                        {
                            _titleLabel,
                            _descriptionLabel
                        }
                    },
                    _button
                }
            };
            _mainLayout = new EStackLayout {
                WidthRequest = (int)AppInfo.AppValues.CardWidth,
                Children =
                {
                    ImageLayout,
                    _cardContentLayout
                }
            };
            _playButton = new EImageButton {
                WidthRequest = AppInfo.AppValues.WorkoutCardImageButtonSize,
                Source = AppInfo.Icon.PlayIcon
            };
            // The play button shows only for cards with video; its opacity and enabled state also
            // follow the model.
            _playButton.SetBinding (IsVisibleProperty, "HasVideo");
            _playButton.SetBinding (OpacityProperty, "ButtonOpacity");
            _playButton.SetBinding (IsEnabledProperty, "VideoEnabled");

            // The pause button starts hidden and is only shown by a tap on play.
            _pauseButton = new EImageButton {
                WidthRequest = AppInfo.AppValues.WorkoutCardImageButtonSize,
                Source = AppInfo.Icon.PauseIcon,
                IsVisible = false
            };
            // The button swap happens in the view before the command runs; OnVideoStopped later
            // restores play from HasVideo.
            _playButton.Clicked += (object s, EventArgs e) => {

                _pauseButton.IsVisible = true;
                _playButton.IsVisible = false;
                ViewModel.PlayButtonClicked.Execute (null);
            };
            // This reverses the swap made by play, then tells the model to pause.
            _pauseButton.Clicked += (object s, EventArgs e) => {

                _playButton.IsVisible = true;
                _pauseButton.IsVisible = false;
                ViewModel.PauseButtonClicked.Execute (null);
            };

            _actionButton = new EImageButton() {
                WidthRequest = AppInfo.AppValues.WorkoutCardImageButtonSize,
                Source = AppInfo.Icon.InfoIcon
            };
            _actionButton.SetBinding (IsVisibleProperty, "ActionButtonVisible");
            _actionButton.Clicked += (object s, EventArgs e) => {

                ViewModel.ActionButtonClicked.Execute (null);
            };
            // Play and pause share the floating layout but only one of them is visible at a time.
            _floatingButtonLayout = new EFloatingButtonLayout
            {
                Children =
                {
                    _playButton,
                    _pauseButton,
                    _actionButton
                }
            };
                
            _absoluteLayout = new EAbsoluteLayout();
            AbsoluteLayout.SetLayoutFlags(_mainLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(_mainLayout, new Rectangle(0, 0, 1, 1));
            _absoluteLayout.Children.Add(_mainLayout);
            AbsoluteLayout.SetLayoutFlags(
                _floatingButtonLayout, AbsoluteLayoutFlags.PositionProportional);
            // Auto-sized bounds at (0, 0) fit the button layout to its children at the top-left of
            // the card.
            AbsoluteLayout.SetLayoutBounds(_floatingButtonLayout,
                new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            // It is added after the main stack, so the buttons draw above the image.
            _absoluteLayout.Children.Add(_floatingButtonLayout);

            // MediaHeight uses the video height, which matches the height of the image area above
            // the panel.
            MainView = new ERoundedContentView {
                BackgroundColor = (Device.OS == TargetPlatform.iOS) ? AppInfo.Colour.White : Color.White,
                HeightRequest = AppInfo.AppValues.CardHeight,
                WidthRequest = (int)AppInfo.AppValues.CardWidth,
                AndroidCornerRadius = AppInfo.AppValues.DefaultAndroidCornerRadius,
                IOSCornerRadius = AppInfo.AppValues.DefaultIOSCornerRadius,
                MediaHeight = AppInfo.AppValues.VideoHeight,
                Content = _absoluteLayout
            };
            this.Children.Add(MainView);
        }

        /// <summary>
        /// The null check means a second call skips image disposal; the StopVideo handler stays
        /// attached until the binding context changes.
        /// </summary>
        public void Dispose()
        {
            if (ImageLayout != null)
            {
                ImageLayout.CallDispose();
                ImageLayout = null;
            }
            // Only the field is cleared; the rounded view remains in this layout's Children.
            MainView = null;
        }

        /// <summary>
        /// Resets to the idle state: pause is hidden, and play is shown only if the current model
        /// reports a video.
        /// </summary>
        private void OnVideoStopped(object s, EventArgs e) {

            _pauseButton.IsVisible = false;
            _playButton.IsVisible = ViewModel.HasVideo;
        }
    }

    /// <summary>
    /// Has no children; it only takes the same transparent background and carousel padding as the
    /// card views.
    /// </summary>
    public class WorkoutEmptyLayout : StackLayout
    {
        public WorkoutEmptyLayout()
        {
            BackgroundColor = Color.Transparent;
            Padding = AppInfo.AppValues.CarouselPadding;
        }
    }
}
