/*
 * Shows one large bold centred label whose text and colour are bound to the Text and TextColor
 * properties of whatever BindingContext it inherits.
 */
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class ENumberLayout:EStackLayout
    {
        public ENumberLayout()
        {
            var defaultFontSize = AppInfo.AppValues.TitleTextSize * 4;
            // Off iOS the label is pulled up by a sixth of the font size, e.g. a title size of 20
            // gives font 80 and a top margin of about -13.3.
            var top = Device.OS == TargetPlatform.iOS ? 0 : -(defaultFontSize / 6); //Numbers clutter the top padding!

            var numberLabel = new ELightTitleLabel
            {
                Margin = new Thickness(0,top,0,0),
                FontFamily = AppInfo.Theme.AlternateFontBold,
                FontSize = defaultFontSize,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            numberLabel.SetBinding(Label.TextProperty, "Text");
            numberLabel.SetBinding(Label.TextColorProperty, "TextColor");

            Children.Add(numberLabel);

            // Height matches the font size, 80 in that example, while width is fixed by
            // NumberCardWidth.
            HeightRequest = defaultFontSize;
            WidthRequest = AppInfo.AppValues.NumberCardWidth;
        }
    }
}
