/*
 * Builds a wizard card, a rounded card with an image over a title strip and a floating add button
 * on top. Each value it shows comes from bindings to a CardModel in BindingContext: MediaUrl,
 * FormattedTitle, InformationBackgroundColor and ActionButtonClassId. The card colour is applied
 * to a different layer on each platform: the title strip on Android and the outer rounded view on
 * iOS. Tapping the button runs the model's ActionButtonClicked command.
 */
using System;

using Xamarin.Forms;
using FFImageLoading.Forms;

using static Elnonex.Core.Mobile.CoreInfo;
using Elnonex.Vallelor.Energetics.ViewModels.Models;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EWizardCardView : EStackLayout
    {
        private EImageButton _actionButton;
        private ECardRoundedCachedImage _mainImage;
        private ELabel _titleLabel;

        private EPaddedStackLayout _informationLayout;
        private EStackLayout _mainLayout;
        private ERoundedContentView _view;
        private EAbsoluteLayout _absoluteLayout;
        private EFloatingButtonLayout _floatingButtonLayout;
        private bool _subscribedToVmDispose;

        // ============================================================
        //                  Constructor(s)
        // ============================================================
        public CardModel ViewModel
        {
            // The as-cast yields null when BindingContext is not a CardModel; the click handler
            // below uses it without a check, so a CardModel must be bound before the button can be
            // tapped.
            get { return BindingContext as CardModel; }
        }

        public EWizardCardView()
        {
            this.WidthRequest = (int)AppInfo.AppValues.CardWidth;
            this.HorizontalOptions = LayoutOptions.Center;
            this.VerticalOptions = LayoutOptions.Center;
            this.BackgroundColor = Color.Transparent;
            this.Padding = AppInfo.AppValues.CarouselPadding;

            _mainImage = new ECardRoundedCachedImage() {
                HeightRequest = AppInfo.AppValues.WizardImageHeight,
                WidthRequest = AppInfo.AppValues.CardWidth,
                Aspect = Aspect.AspectFill
            };
            _mainImage.SetBinding (CachedImage.SourceProperty, "MediaUrl");

            _titleLabel = new ELightDetailLabel {
                HeightRequest = (int)AppInfo.AppValues.LabelLayoutHeight,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            // FormattedText is bound instead of Text, so the model can supply a title with several
            // styled spans.
            _titleLabel.SetBinding (Label.FormattedTextProperty, "FormattedTitle");

            // On iOS the strip stays transparent, so the colour bound on the outer view shows
            // through; on other platforms it starts white.
            _informationLayout = new EPaddedStackLayout
            {
                HeightRequest = AppInfo.PaddingHeightSizeRequest(AppInfo.AppValues.PaddingThick, (int)AppInfo.AppValues.LabelLayoutHeight),

                BackgroundColor = (Device.OS == TargetPlatform.iOS) ? Color.Transparent : AppInfo.Colour.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = (int)AppInfo.AppValues.CardWidth,
                Orientation = StackOrientation.Horizontal,

                Children = {
                    _titleLabel
                }
            };

            // Only Android colours the strip from the model; iOS binds the same property on _view
            // further down, so each platform tints exactly one layer.
            if (Device.OS == TargetPlatform.Android)
            {
                _informationLayout.SetBinding (BackgroundColorProperty, "InformationBackgroundColor");
            }

            _mainLayout = new EStackLayout {
                WidthRequest = (int)AppInfo.AppValues.CardWidth,
                Children = {
                    _mainImage,
                    _informationLayout
                }
            };
            _actionButton = new EImageButton() {
                Source = AppInfo.Icon.AddIcon
            };
            // The button's ClassId comes from the model, so different cards can give their buttons
            // different identifiers.
            _actionButton.SetBinding (ClassIdProperty, "ActionButtonClassId");
            _actionButton.Clicked += ActionButton_Clicked;

            // The height adds half the button size to the image height, so a button centred on the
            // image's bottom edge still fits; for example, an image of 200 and a button of 50 give
            // 225.
            _floatingButtonLayout = new EFloatingButtonLayout {
                HeightRequest =
                    AppInfo.AppValues.WizardImageHeight
                    + (AppInfo.AppValues.CardImageButtonSize / 2),
                Children = {
                    _actionButton
                }
            };

            _absoluteLayout = new EAbsoluteLayout();
            // All-proportional bounds of (0, 0, 1, 1) make the image-and-title stack fill the
            // whole absolute layout.
            AbsoluteLayout.SetLayoutFlags(_mainLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(_mainLayout, new Rectangle(0, 0, 1, 1));
            _absoluteLayout.Children.Add(_mainLayout);
            // Only the position is proportional, so (0, 0) places the button layout at the
            // top-left; its width is auto-sized and its height is WizardImageHeight in device
            // units.
            AbsoluteLayout.SetLayoutFlags(
                _floatingButtonLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(_floatingButtonLayout,
                new Rectangle(0, 0, AbsoluteLayout.AutoSize, AppInfo.AppValues.WizardImageHeight));
            // It is added after the main stack, so it draws above the image.
            _absoluteLayout.Children.Add(_floatingButtonLayout);

            // On iOS the rounded view starts white and is then bound to the model colour below;
            // elsewhere it stays transparent so the Android strip colour shows.
            _view = new ERoundedContentView {

                BackgroundColor = (Device.OS == TargetPlatform.iOS) ? AppInfo.Colour.White : Color.Transparent,
                HeightRequest = AppInfo.AppValues.CardHeight,
                WidthRequest = (int)AppInfo.AppValues.CardWidth,
                AndroidCornerRadius = AppInfo.AppValues.DefaultAndroidCornerRadius,
                IOSCornerRadius = AppInfo.AppValues.DefaultIOSCornerRadius,
                MediaHeight = AppInfo.AppValues.WizardImageHeight,
                Content = _absoluteLayout
            };

            if (Device.OS == TargetPlatform.iOS)
            {
                _view.SetBinding (BackgroundColorProperty, "InformationBackgroundColor");
            }

            this.Children.Add(_view);
        }

        private void ActionButton_Clicked(Object sender, System.EventArgs args)
        {
            // The command runs with a null parameter; if the BindingContext is not a CardModel,
            // ViewModel is null and this line throws.
            ViewModel.ActionButtonClicked.Execute(null);
        }
    }
}
