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
    /// CarouselCardCenterDistance apart; hidden cards take no room.
    /// </summary>
    public class CarouselLayoutRenderer : ViewRenderer<CarouselLayout, HorizontalScrollView>
    {
        protected override HorizontalScrollView CreateNativeControl()
        {
            var scrollView = new HorizontalScrollView(Context);
            scrollView.Touch += OnTouch;
            return scrollView;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CarouselLayout> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
                e.OldElement.ShouldScrollToIndex -= OnShouldScrollToIndex;
            if (e.NewElement == null)
                return;

            e.NewElement.ShouldScrollToIndex += OnShouldScrollToIndex;
            ScrollToIndex(NearestIndex());
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == CarouselLayout.ItemsSourceProperty.PropertyName)
                ScrollToIndex(NearestIndex());
        }

        private void OnShouldScrollToIndex(object sender, int index)
        {
            ScrollToIndex(index);
        }

        private void OnTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            e.Handled = false;
            if (e.Event.Action == MotionEventActions.Up)
                ScrollToIndex(NearestIndex());
        }

        private int[] VisibleIndexes()
        {
            return Element.Children.Select((card, index) => card.IsVisible ? index : -1).Where(index => index >= 0).ToArray();
        }

        private int CardDistance()
        {
            return (int)(Element.CarouselCardCenterDistance * Context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// The visible card whose place is nearest the scroll position, or -1 when there is none.
        /// </summary>
        private int NearestIndex()
        {
            var visible = VisibleIndexes();
            if (visible.Length == 0 || CardDistance() <= 0)
                return -1;
            var place = (int)Math.Round((double)Control.ScrollX / CardDistance());
            return visible[Math.Max(0, Math.Min(visible.Length - 1, place))];
        }

        private void ScrollToIndex(int index)
        {
            var place = Array.IndexOf(VisibleIndexes(), index);
            if (place < 0)
                return;
            Control.SmoothScrollTo(place * CardDistance(), 0);
            Element.SelectedIndex = index;
        }
    }
}
