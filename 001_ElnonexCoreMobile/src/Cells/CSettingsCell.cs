/*
 * Builds a settings list row with a left text label, a right description label and a trailing
 * image, all bound to the cell's own properties. The constructor makes the cell its own binding
 * context, so each property setter's change notification updates the matching views. Only
 * properties that have a binding affect the display; HasDisclosure has none. Callers set LeftText,
 * RightText, IconUrl and the colour and alignment properties after construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Elnonex.Core.Mobile.Views;

namespace Elnonex.Core.Mobile.Cells
{
    public class CSettingsCell : CViewCell
    {
        /// <summary>
        /// Plain auto-property: it raises no change notification and nothing in the constructor
        /// binds to it, so setting it does not change the row.
        /// </summary>
        public bool HasDisclosure { get; set; }
        private string _leftText;
        /// <summary>
        /// Every bindable property below follows the same pattern: store the value, then call
        /// OnPropertyChanged so a binding rooted at this cell picks up the new value.
        /// </summary>
        public string LeftText { get { return _leftText; } set { _leftText = value; OnPropertyChanged(); } }
        private string _rightText;
        public string RightText { get { return _rightText; } set { _rightText = value; OnPropertyChanged(); } }
        private Color _customBackgroundColor;
        public Color CustomBackgroundColor { get { return _customBackgroundColor; } set { _customBackgroundColor = value; OnPropertyChanged(); } }
        private Color _textColor;
        public Color TextColor { get { return _textColor; } set { _textColor = value; OnPropertyChanged(); } }
        private string _iconUrl;
        public string IconUrl { get { return _iconUrl; } set { _iconUrl = value; OnPropertyChanged(); } }
        /// <summary>
        /// Shared by both labels. The default enum value is Start, which matches the labels'
        /// initial alignment.
        /// </summary>
        private TextAlignment _horizontalAlignment;
        public TextAlignment HorizontalAlignment { get { return _horizontalAlignment; } set { _horizontalAlignment = value; OnPropertyChanged(); } }
        private TextAlignment _verticalAlignment;
        public TextAlignment VerticalAlignment { get { return _verticalAlignment; } set { _verticalAlignment = value; OnPropertyChanged(); } }

        public CSettingsCell()
        {
            // This must come before the bindings are set so that the paths "LeftText", "RightText"
            // and the others resolve against this cell's properties, not an item supplied by a
            // list.
            BindingContext = this;
            // This runs after the binding context is set, so both labels start vertically centred
            // through their VerticalAlignment bindings.
            VerticalAlignment = TextAlignment.Center;

            var lblType = new CLabel(false)
            {
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = CoreInfo.AppVisuals.Font.XSmall
            };

            // The fixed width is half the screen width. On a 360-unit-wide screen it is 180 units,
            // so long descriptions wrap and do not push the image off the row.
            var lblDescription = new CLabel(false)
            {
                WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width / 2,
                FontSize = CoreInfo.AppVisuals.Font.XSmall,
                HorizontalTextAlignment = TextAlignment.Start
            };

            var img = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var slHorizontal = new CStackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    lblType,
                    new CStackLayout () {
                        Padding = new Thickness(CoreInfo.AppVisuals.Size.ThumbnailRightPadding,0,0,0),
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Children = {
                            lblDescription,
                        }
                    },
                    new CStackLayout() {
                        HorizontalOptions = LayoutOptions.End,
                        Children = {
                            img,
                        }
                    }
                }
            };

            View = new CStackLayout()
            {
                HeightRequest = CoreInfo.AppVisuals.Size.CellHeightSmall,
                Padding = new Thickness(CoreInfo.AppVisuals.Size.PaddingMedium, CoreInfo.AppVisuals.Size.PaddingSmall),
                Children = { slHorizontal },
            };

            // The bindings are attached after the whole tree exists. Any alignment or colour set
            // in the initialisers above is overridden by the bound property values.
            lblType.SetBinding(Label.TextProperty, new Binding("LeftText"));
            lblType.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("HorizontalAlignment"));
            lblType.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("VerticalAlignment"));
            lblType.SetBinding(Label.TextColorProperty, new Binding("TextColor"));
            lblType.SetBinding(Xamarin.Forms.StackLayout.BackgroundColorProperty, new Binding("CustomBackgroundColor"));

            lblDescription.SetBinding(Label.TextProperty, new Binding("RightText"));
            lblDescription.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("HorizontalAlignment"));
            lblDescription.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("VerticalAlignment"));
            lblDescription.SetBinding(Label.TextColorProperty, new Binding("TextColor"));
            lblDescription.SetBinding(Xamarin.Forms.StackLayout.BackgroundColorProperty, new Binding("CustomBackgroundColor"));

            // The background colour is bound on both labels, the horizontal stack and the outer
            // view, so one CustomBackgroundColor value colours all four layers.
            slHorizontal.SetBinding(Xamarin.Forms.StackLayout.BackgroundColorProperty, new Binding("CustomBackgroundColor"));
            View.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, new Binding("CustomBackgroundColor"));
            // IconUrl is a string, which the image source converter turns into a URI or file
            // source.
            img.SetBinding(Image.SourceProperty, new Binding("IconUrl"));
        }
    }
}
