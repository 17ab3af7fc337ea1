// Stand-in for Android's Android.Widget: the native widgets that the renderers configure.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public Typeface Typeface { get; set; }
        public GravityFlags Gravity { get; set; } = GravityFlags.Start;
        public Color CurrentTextColor { get; private set; } = new Color(0, 0, 0);

        /// <summary>
        /// In pixels, as Android keeps it.
        /// </summary>
        public float TextSize { get; private set; } = 42;

        public void SetTextColor(Color color) { CurrentTextColor = color; }

        /// <summary>
        /// The renderers give sizes in dip, which the display's density turns into pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSize = size * Context.Resources.DisplayMetrics.Density;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }

        public int DividerHeight { get; set; } = 1;
    }
}

namespace Android.Widget
{
    public class HorizontalScrollView : Android.Views.ViewGroup
    {
        public HorizontalScrollView(Android.Content.Context context) : base(context)
        {
        }

        public void ScrollTo(int x, int y)
        {
            ScrollX = System.Math.Max(0, x);
        }

        public void SmoothScrollTo(int x, int y)
        {
            ScrollTo(x, y);
        }
    }
}
