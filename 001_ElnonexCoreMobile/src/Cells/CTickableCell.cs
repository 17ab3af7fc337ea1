/*
 * Builds a list row that stacks a name over a grey detail line, with a tick image on the right.
 * The tick is shown only while the row's item is selected. Unlike CSettingsCell, it keeps the
 * binding context the list supplies, so the paths Name, Detail and Selected resolve against each
 * item. The layout is built once in the constructor and placed in View.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Elnonex.Core.Mobile.Views;

namespace Elnonex.Core.Mobile.Cells
{
    public class CTickableCell : ViewCell
    {
        public CTickableCell()
        {
            var lblName = new CLabel(false)
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = CoreInfo.AppVisuals.Colour.Black,
                FontSize = 17,
            };
            // The item is expected to expose Name, and Detail below. Labels never edit text, so in
            // practice the bindings only carry values from the item to the view.
            lblName.SetBinding(Label.TextProperty, "Name", BindingMode.TwoWay);

            var lblDetail = new CLabel(false)
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 15,
                TextColor = CoreInfo.AppVisuals.Colour.FadeGrey,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            lblDetail.SetBinding(Label.TextProperty, "Detail", BindingMode.TwoWay);

            var img = new Image()
            {
                Source = "tick_icon.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
            };
            // The image's visibility follows the item's Selected value, so Selected must convert
            // to a bool. When it is false, the image is hidden and the labels keep their space.
            img.SetBinding(VisualElement.IsVisibleProperty, "Selected", BindingMode.TwoWay);

            var labelHolder = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Children = { lblName, lblDetail },
            };

            var viewHolder = new StackLayout()
            {
                Padding = new Thickness(CoreInfo.Theme.ListViewHorizontalPadding, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = { labelHolder, img }
            };

            View = viewHolder;
        }
    }
}
