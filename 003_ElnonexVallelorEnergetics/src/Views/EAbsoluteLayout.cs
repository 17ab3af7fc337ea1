/*
 * Sizes an absolute layout to the card dimensions from AppValues, anchored at the start with a
 * transparent background and zero padding, so children are placed in card coordinates.
 */
using Xamarin.Forms;
using Elnonex.Core.Mobile.Views;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EAbsoluteLayout : CAbsoluteLayout
    {
        public EAbsoluteLayout()
        {
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.Start;
            HeightRequest = AppInfo.AppValues.CardHeight;
            WidthRequest = AppInfo.AppValues.CardWidth;
            BackgroundColor = Color.Transparent;
            Padding = 0;
        }
    }
}
