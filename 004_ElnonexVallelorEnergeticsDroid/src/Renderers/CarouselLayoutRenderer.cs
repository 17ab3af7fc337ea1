using System;
using System.ComponentModel;
using System.Linq;
using Android.Views;
using Android.Widget;
using Elnonex.Vallelor.Energetics.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CarouselLayout), typeof(Elnonex.Vallelor.Energetics.Droid.Renderers.CarouselLayoutRenderer))]

namespace Elnonex.Vallelor.Energetics.Droid.Renderers
{
    /// <summary>
    /// Scrolls the carousel to the card it is asked for, and snaps to the nearest card when the
    /// user lets go of a drag; either way the card becomes the selected one. Cards sit one
    /// CarouselCardCenterDistance apart; hidden cards take no room. The cards scroll in the
    /// horizontal scroll view that ScrollViewRenderer holds for a horizontal ScrollView.
    /// </summary>
    public class CarouselLayoutRenderer : ScrollViewRenderer
    {
        private HorizontalScrollView _scrollView;

        private CarouselLayout Carousel { get { return (CarouselLayout)Element; } }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            var oldCarousel = e.OldElement as CarouselLayout;
            if (oldCarousel != null)
            {
                oldCarousel.PropertyChanged -= OnCarouselPropertyChanged;
                oldCarousel.ShouldScrollToIndex -= OnShouldScrollToIndex;
            }
            var carousel = e.NewElement as CarouselLayout;
            if (carousel == null)
                return;

            carousel.PropertyChanged += OnCarouselPropertyChanged;
            carousel.ShouldScrollToIndex += OnShouldScrollToIndex;

            // ScrollViewRenderer adds its horizontal scroll view after this call.
            Post(() =>
            {
                if (_scrollView == null)
                {
                    _scrollView = (HorizontalScrollView)GetChildAt(0);
                    _scrollView.Touch += OnTouch;
                }
                ScrollToIndex(NearestIndex());
            });
        }

        private void OnCarouselPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raised before the carousel rebuilds its cards.
            if (e.PropertyName == CarouselLayout.ItemsSourceProperty.PropertyName)
                Post(() => ScrollToIndex(NearestIndex()));
        }

        private void OnShouldScrollToIndex(object sender, int index)
        {
            ScrollToIndex(index);
        }

        private void OnTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            // The scroll view handles the touch itself; the snap comes after it.
            e.Handled = false;
            if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.Cancel)
                Post(() => ScrollToIndex(NearestIndex()));
        }

        private int[] VisibleIndexes()
        {
            return Carousel.Children.Select((card, index) => card.IsVisible ? index : -1).Where(index => index >= 0).ToArray();
        }

        private int CardDistance()
        {
            return (int)(Carousel.CarouselCardCenterDistance * Context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// The visible card whose place is nearest the scroll position, or -1 when there is none.
        /// </summary>
        private int NearestIndex()
        {
            var visible = VisibleIndexes();
            if (visible.Length == 0 || CardDistance() <= 0)
                return -1;
            var place = (int)Math.Round((double)_scrollView.ScrollX / CardDistance());
            return visible[Math.Max(0, Math.Min(visible.Length - 1, place))];
        }

        private void ScrollToIndex(int index)
        {
            var place = Array.IndexOf(VisibleIndexes(), index);
            if (place < 0)
                return;
            _scrollView.SmoothScrollTo(place * CardDistance(), 0);
            Carousel.SelectedIndex = index;
        }
    }
}
