/*
 * Defines a plain stack layout over CStackLayout and two variants: one with normal spacing and
 * thick padding, and one sized to a card's floating button area.
 */
using Elnonex.Core.Mobile.Views;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EStackLayout : CStackLayout
    {
        public EStackLayout()
        {
        }
    }

    public class EPaddedStackLayout : EStackLayout
    {
        public EPaddedStackLayout()
        {
            Spacing = AppInfo.AppValues.PaddingNormal;
            Padding = AppInfo.AppValues.PaddingThick;
            
        }
    }

    public class EFloatingButtonLayout : EStackLayout
    {
        public EFloatingButtonLayout()
        {
            // Height adds half the button size to the video height, e.g. 200 plus 60/2 gives 230;
            // width is the card width less the button padding.
            HeightRequest = AppInfo.AppValues.VideoHeight + (AppInfo.AppValues.CardImageButtonSize / 2);
            WidthRequest = AppInfo.AppValues.CardWidth - AppInfo.AppValues.CardButtonPadding;
        }
    }
}
