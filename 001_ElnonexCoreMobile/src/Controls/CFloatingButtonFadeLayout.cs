/*
 * Builds a full-screen overlay in the app's fade colour that starts hidden and transparent, and
 * raises Clicked whenever it is tapped.
 */
using System;

using Xamarin.Forms;

using Elnonex.Core.Mobile.Views;

namespace Elnonex.Core.Mobile.Controls
{
    public class CFloatingButtonFadeLayout: CStackLayout
    {
        public CFloatingButtonFadeLayout()
        {
            IsVisible = false;
            // Sizing to the device screen lets the overlay cover the whole display and catch taps
            // anywhere on it.
            HeightRequest = CoreInfo.DeviceSpec.ScreenSize.Height;
            WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width;
            Opacity = 0;
            IsVisible = false;
            BackgroundColor = CoreInfo.AppVisuals.Colour.Fade;

            TapGestureRecognizer oTapGesture = new TapGestureRecognizer();
            // Handlers receive the layout as sender and null event args; with no subscribers the
            // tap does nothing.
            oTapGesture.Tapped += (s, e) => { Clicked?.Invoke(this, null); };
            
            GestureRecognizers.Add(oTapGesture);
        }

        public event EventHandler Clicked;
    }
}
