using System;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    /// <summary>
    /// Forms' carousel that reports its position as a selected index.
    /// </summary>
    public class RiCarouselView : CarouselView
    {
        public event EventHandler<int> SelectedIndexChanged;

        public RiCarouselView()
        {
            PositionChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e.CurrentPosition);
        }

        public void SetCurrentIndex(int index)
        {
            Position = index;
        }

        /// <summary>
        /// Announces the current card again when the page appears.
        /// </summary>
        public void CallAppearing()
        {
            SelectedIndexChanged?.Invoke(this, Position);
        }
    }
}
