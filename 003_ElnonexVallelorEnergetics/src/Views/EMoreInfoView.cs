/*
 * A vertical panel that shows a title, a description, an EBoxView and a main text, top to bottom.
 * Each label binds to one of the view's own string properties, so assigning Title, Description or
 * MainText updates the matching label.
 */
using System;
using Elnonex.Core.Mobile;
using Elnonex.Core.Mobile.Controls;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EMoreInfoView : EStackLayout
    {
        /// <summary>
        /// All three properties default to an empty string and bind one way. The labels bind to
        /// them by the literal names "Title", "Description" and "MainText", so renaming a property
        /// also means changing its SetBinding path.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(EMoreInfoView), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create("Description", typeof(string), typeof(EMoreInfoView), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty MainTextProperty = BindableProperty.Create("MainText", typeof(string), typeof(EMoreInfoView), string.Empty, BindingMode.OneWay);

        private ELabel _titleLabel;
        private ELabel _descriptionLabel;
        private ELabel _mainText;

        private EBoxView _boxView;

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                // The ordinal check means that setting the same text twice, for example "Fuel"
                // then "Fuel", calls SetValue and OnPropertyChanged only once.
                if (string.Equals(Title, value, StringComparison.Ordinal))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set
            {
                if (string.Equals(Description, value, StringComparison.Ordinal))
                    return;

                SetValue(DescriptionProperty, value);
                OnPropertyChanged();
            }
        }

        public string MainText
        {
            get { return (string)GetValue(MainTextProperty); }
            // Unlike Title and Description, MainText has no equality check, so every assignment
            // calls SetValue and OnPropertyChanged, even for unchanged text.
            set
            {
                SetValue(MainTextProperty, value);
                OnPropertyChanged();
            }
        }

        public EMoreInfoView()
        {
            // The width comes from the device screen width once, at construction.
            WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.StartAndExpand;

            BackgroundColor = AppInfo.Colour.White;
            Padding = AppInfo.AppValues.PaddingThick;

            Spacing = AppInfo.AppValues.PaddingNormal;

            // Setting BindingContext to this makes each label's binding resolve against this
            // view's properties rather than an inherited context.
            _titleLabel = new DarkELabel
            {
                BindingContext = this
            };
            _titleLabel.SetBinding(Label.TextProperty, "Title");

            _descriptionLabel = new ELabel
            {
                FontFamily = AppInfo.Theme.AlternateFont,
                FontSize = CoreInfo.AppVisuals.Font.XLarge,
                TextColor = AppInfo.Colour.DefaultDarkText,
                VerticalTextAlignment = TextAlignment.Start,
                BindingContext = this
            };
            _descriptionLabel.SetBinding(Label.TextProperty, "Description");

            _boxView = new EBoxView();

            _mainText = new ELabel
            {
                TextColor = AppInfo.Colour.DefaultDarkText,
                FontSize = CoreInfo.AppVisuals.Font.Medium,
                FontAttributes = FontAttributes.Italic,
                BindingContext = this
            };
            _mainText.SetBinding(Label.TextProperty, "MainText");

            // The order of these Add calls sets the vertical order, with PaddingNormal between the
            // children.
            Children.Add(_titleLabel);
            Children.Add(_descriptionLabel);
            Children.Add(_boxView);
            Children.Add(_mainText);
        }
    }
}
