using System;
using Xamarin.Forms;

namespace Elnonex.Core.Mobile.Controls
{
    /// <summary>
    /// Class CFrame.
    /// </summary>
    public class CFrame : Frame
    {
        /// <summary>
        /// Occurs when [clicked].
        /// </summary>
        public event EventHandler Clicked;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFrame" /> class.
        /// </summary>
        /// <param name="layout">The layout.</param>
        /// <param name="wireTap">Determines whether CFrame should use its build-in tap gesture handler. Set to false if you need to add your own gesutres.</param>
        public CFrame(StackLayout layout, bool wireTap = true)
        {
            Padding = 0;
            Content = layout;
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.Start;

            var tgr = new TapGestureRecognizer();
            // The handler is built even when wireTap is false. In that case it is never attached,
            // so this frame raises Clicked only through gestures added by the caller.
            tgr.Tapped += (s, e) =>
            {
                // Dims at once, then fades back to full opacity over 250 ms. The fade is not
                // awaited, so Clicked fires as the fade starts, and handlers receive null
                // EventArgs.
                Opacity = .6;
                this.FadeTo(1, 250);
                Clicked?.Invoke(this, null);
            };
            if (wireTap) this.GestureRecognizers.Add(tgr);
        }
    }
}
