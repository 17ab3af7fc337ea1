/*
 * A 2-unit-high bar in the default dark text colour, centred horizontally and requested as wide as
 * the screen.
 */
using Elnonex.Core.Mobile.Views;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views {
    public class EBoxView : BoxView {
        public EBoxView() {
            BackgroundColor = AppInfo.Colour.DefaultDarkText;
            HorizontalOptions = LayoutOptions.Center;
            WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width;
            HeightRequest = 2;
        }
    }
}
