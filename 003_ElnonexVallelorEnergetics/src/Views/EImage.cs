/*
 * Plain image with start anchoring and aspect fill, plus a ShouldDispose event that CallDispose
 * raises with null args when a handler is attached.
 */
using System;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EImage : Image
    {
        public event EventHandler ShouldDispose;

        public EImage()
        {
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.Start;
            Aspect = Aspect.AspectFill;
        }

        public void CallDispose()
        {
            if (ShouldDispose != null)
            {
                ShouldDispose(this, null);
            }
        }
    }
}
