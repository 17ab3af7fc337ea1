/*
 * Configures the cached-image control with start anchoring, aspect fill and downsampling to view
 * size, and adds an event that owners raise through CallDispose.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
namespace Elnonex.Vallelor.Energetics.Views
{
    public class ECachedImage : CachedImage
    {
        public event EventHandler ShouldDispose;

        public ECachedImage()
        {
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.Start;
            Aspect = Aspect.AspectFill;
            DownsampleToViewSize = true;
        }

        public void CallDispose()
        {
            // Raises ShouldDispose with null event args, and only when a handler is attached.
            if (ShouldDispose != null)
            {
                ShouldDispose(this, null);
            }
        }
    }
}
