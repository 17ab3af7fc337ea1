/*
 * Builds a horizontal footer with a back button on the left, a location image in the middle and a
 * next button on the right, each child bound to this footer's own bindable properties. Setting
 * BackIsVisible, WizardSectionIsVisible, WizardSectionImageUrl or NextIsVisible shows, hides,
 * enables or re-sources the matching children through those bindings, so no code touches the
 * children after construction. Taps on the two clickable layouts are turned into the BackPressed
 * and NextPressed events for whoever subscribes.
 */
using System;
using FFImageLoading.Forms;
using Elnonex.Core.Mobile;
using Xamarin.Forms;


namespace Elnonex.Vallelor.Energetics.Views
{
    /// <summary>
    /// Every bindable property below defaults to false or null, so a new footer shows no buttons
    /// and no image until a caller sets them.
    /// </summary>
    public class EFooter:EStackLayout
    {
        #region Bindable Properties

        /// <summary>
        /// Drives both the visibility of the back arrow and label and whether the back container
        /// accepts clicks.
        /// </summary>
        public static readonly BindableProperty BackIsVisibleProperty = BindableProperty.Create(nameof(BackIsVisible), typeof(bool), typeof(EFooter), false);

        public static readonly BindableProperty WizardSectionIsVisibleProperty = BindableProperty.Create(nameof(WizardSectionIsVisible), typeof(bool), typeof(EFooter), false);

        /// <summary>
        /// Despite the name this holds an ImageSource, which is bound straight to the middle
        /// image's Source.
        /// </summary>
        public static readonly BindableProperty WizardSectionImageUrlProperty = BindableProperty.Create(nameof(WizardSectionImageUrl), typeof(ImageSource), typeof(EFooter), null);

        public static readonly BindableProperty NextIsVisibleProperty = BindableProperty.Create(nameof(NextIsVisible), typeof(bool), typeof(EFooter), false);

        #endregion

        #region Variables

        /// <summary>
        /// Within this class the fields are used only inside the constructor.
        /// </summary>
        EClickableStackLayout _backStackLayout;
        EClickableStackLayout _nextStackLayout;
        EStackLayout _wizardLocationLayout;

        ELabel _backLabel;
        ELabel _nextLabel;

        ECachedImage _backSymbol;
        ECachedImage _nextSymbol;
        ECachedImage _wizardLocationImage;


        #endregion

        #region Properties

        public bool BackIsVisible
        {
            get { return (bool)GetValue(BackIsVisibleProperty); }
            set
            {
                // The equality check guards only writes made through this CLR setter; a binding or
                // a direct SetValue on BackIsVisibleProperty bypasses it.
                if (Equals(BackIsVisible, value))
                    return;
                SetValue(BackIsVisibleProperty, value);
                // With no argument, OnPropertyChanged takes the caller's name, so the notification
                // is raised for BackIsVisible.
                OnPropertyChanged();
            }
        }

        public bool WizardSectionIsVisible
        {
            get { return (bool)GetValue(WizardSectionIsVisibleProperty); }
            set
            {
                if (Equals(WizardSectionIsVisible, value))
                    return;
                SetValue(WizardSectionIsVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public ImageSource WizardSectionImageUrl
        {
            get { return (ImageSource)GetValue(WizardSectionImageUrlProperty); }
            set
            {
                if (WizardSectionImageUrl == value)
                    return;
                SetValue(WizardSectionImageUrlProperty, value);
                OnPropertyChanged();
            }
        }

        public bool NextIsVisible
        {
            get { return (bool)GetValue(NextIsVisibleProperty); }
            set
            {
                if (Equals(NextIsVisible, value))
                    return;
                SetValue(NextIsVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public event EventHandler NextPressed;
        public event EventHandler BackPressed;
        #endregion

        #region Constructor

        public EFooter()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            // Width comes from the screen width and the thick padding via
            // AppInfo.PaddingWidthSizeRequest, so the footer is sized to the device rather than to
            // its content.
            WidthRequest = AppInfo.PaddingWidthSizeRequest(AppInfo.AppValues.PaddingThick, AppInfo.DeviceSpec.ScreenSize.Width);
            Padding = AppInfo.AppValues.PaddingThick;
            Orientation = StackOrientation.Horizontal;

            _backSymbol = new ECachedImage
            {
                Source = AppInfo.Icon.BackSymbol,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = AppInfo.AppValues.FooterButtonHeight,
                Aspect = Aspect.AspectFit,
                BindingContext = this
            };
            // BindingContext = this makes the path name a property of the footer itself rather
            // than of any context a page passes down.
            _backSymbol.SetBinding(VisualElement.IsVisibleProperty, nameof(BackIsVisible));

            _backLabel = new ELabel
            {
                Text = "Back".ToUpper(),
                FontSize = CoreInfo.AppVisuals.Font.Medium,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = AppInfo.AppValues.FooterButtonHeight,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BindingContext = this
            };
            _backLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(BackIsVisible));

            _backStackLayout = new EClickableStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                WidthRequest = AppInfo.AppValues.FooterButtonWidth,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = AppInfo.AppValues.FooterButtonHeight,
                BindingContext = this,
                Children =
                {
                    _backSymbol,
                    _backLabel
                }
            };
            // Only the container's IsEnabled is bound, not its IsVisible, so when BackIsVisible is
            // false the container keeps its width request and place in the row while its arrow and
            // label disappear and clicks are refused.
            _backStackLayout.SetBinding(VisualElement.IsEnabledProperty, nameof(BackIsVisible));

            // Raises BackPressed with the footer as sender and null event args, so handlers must
            // not read e.
            _backStackLayout.Clicked += (s, e) => BackPressed?.Invoke(this, null);

            _wizardLocationImage = new ECachedImage
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                WidthRequest = AppInfo.AppValues.WizardLocationWidth,
                BindingContext = this
            };
            _wizardLocationImage.SetBinding(VisualElement.IsVisibleProperty, nameof(WizardSectionIsVisible));
            // Source follows WizardSectionImageUrl; this is the only child whose content, not just
            // its visibility, changes after construction.
            _wizardLocationImage.SetBinding(CachedImage.SourceProperty, nameof(WizardSectionImageUrl));

            _wizardLocationLayout = new EStackLayout
            {
                WidthRequest = AppInfo.AppValues.WizardLocationWidth,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = AppInfo.AppValues.FooterButtonHeight,
                BindingContext = this,
                Children =
                {
                    _wizardLocationImage
                }
            };
            // The image and its wrapper are both bound to WizardSectionIsVisible, so hiding the
            // section removes the whole middle slot from layout instead of leaving an empty sized
            // box.
            _wizardLocationLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(WizardSectionIsVisible));

            _nextSymbol = new ECachedImage
            {
                Source = AppInfo.Icon.NextSymbol,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = AppInfo.AppValues.FooterButtonHeight,
                Aspect = Aspect.AspectFit,
                BindingContext = this
            };
            _nextSymbol.SetBinding(VisualElement.IsVisibleProperty, nameof(NextIsVisible));

            _nextLabel = new ELabel
            {
                Text = "Next".ToUpper(),
                FontSize = CoreInfo.AppVisuals.Font.Medium,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = AppInfo.AppValues.FooterButtonHeight,
                BindingContext = this
            };
            _nextLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(NextIsVisible));

            // The label comes before the arrow here, mirroring the back button, so each arrow sits
            // at the outer edge of its side.
            _nextStackLayout = new EClickableStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                WidthRequest = AppInfo.AppValues.FooterButtonWidth,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = AppInfo.AppValues.FooterButtonHeight,
                BindingContext = this,
                Children =
                {
                    _nextLabel,
                    _nextSymbol,
                }
            };
            // As with back, hiding the next controls keeps the container's space but refuses
            // clicks.
            _nextStackLayout.SetBinding(VisualElement.IsEnabledProperty, nameof(NextIsVisible));

            // Raises NextPressed with the footer as sender and null event args.
            _nextStackLayout.Clicked += (s, e) => NextPressed?.Invoke(this, null);

            // Adding in this order gives back, location, next from left to right; the
            // StartAndExpand, CenterAndExpand and EndAndExpand options split the spare width
            // between them.
            Children.Add(_backStackLayout);
            Children.Add(_wizardLocationLayout);
            Children.Add(_nextStackLayout);
        }

        #endregion

    }
}
