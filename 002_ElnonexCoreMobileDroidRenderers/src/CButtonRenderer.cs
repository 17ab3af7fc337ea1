/*
 * Gives the Android button of a CButton a drawn background. A GradientDrawable built from the
 * element's corner radius, border width and colour, and background colour replaces the native
 * background. The typeface is the theme font chosen for the element's font attributes, loaded from
 * the app assets. All of this runs only on element change, and this class does not react to later
 * property changes.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Elnonex.Core.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Elnonex.Core.Mobile.Controls.CButton), typeof(Elnonex.Core.Mobile.Droid.Renderers.CButtonRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	public class CButtonRenderer : ButtonRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			base.OnElementChanged(e);

			var button = (CButton)e.NewElement;
			GradientDrawable gd = new GradientDrawable();

			if (Control != null && button != null)
			{
				var radius = button.CornerRadius;
				gd.SetCornerRadius(radius);
				// The int cast truncates the border width to whole pixels, so a width of 1.7 gives
				// a 1-pixel stroke.
				gd.SetStroke((int)button.BorderWidth, button.BorderColor.ToAndroid());
				gd.SetColor(button.BackgroundColor.ToAndroid());
				Control.Background = gd;

				Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, CoreInfo.Theme.GetAppFont(button.FontAttributes));
			}
		}
	}
}
