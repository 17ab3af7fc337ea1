/*
 * Styles the native field of a CTimePicker. When a default font name is configured, it loads that
 * font from the app assets. It then maps the element's alignment to gravity, applies its text
 * colour, and applies its font size in dip when that is non-zero. With no new element, the text is
 * centred and black. The native background is made transparent in both cases.
 */
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Android.Graphics.Drawables;
using Elnonex.Core.Mobile.Controls;
using Android.Graphics;

[assembly: ExportRenderer(typeof(Elnonex.Core.Mobile.Controls.CTimePicker), typeof(Elnonex.Core.Mobile.Droid.Renderers.CTimePickerRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	public class CTimePickerRenderer: TimePickerRenderer 
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
		{
			base.OnElementChanged(e);		

			var timepicker = (CTimePicker)e.NewElement;

			if (timepicker != null)
			{ 
				if (CoreInfo.DefaultCoreProperties.DefaultFont != null)
				{
					if (Control != null)
						Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, CoreInfo.DefaultCoreProperties.DefaultFont);
				}

				switch (timepicker.Alignment)
				{
					// Start, Center and End map to the gravity of the same name, and anything else
					// falls back to centred text.
					case Xamarin.Forms.TextAlignment.Start: { Control.Gravity = GravityFlags.Start; }; break;
					case Xamarin.Forms.TextAlignment.Center: { Control.Gravity = GravityFlags.Center; }; break;
					case Xamarin.Forms.TextAlignment.End: { Control.Gravity = GravityFlags.End; }; break;
					default: { Control.Gravity = Android.Views.GravityFlags.Center; }; break;
				}

				Control.SetTextColor(timepicker.TextColor.ToAndroid());

				// A FontSize of 0 leaves the native text size unchanged.
				if (timepicker.FontSize != 0)
					Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)timepicker.FontSize);

				Control.SetTextColor(timepicker.TextColor.ToAndroid());
			}
			else
			{
				Control.Gravity = Android.Views.GravityFlags.Center;
				Control.SetTextColor(CoreInfo.AppVisuals.Colour.Black.ToAndroid());
			}

			// This is reached from both branches, so the background is transparent whether or not
			// an element is attached.
			base.Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
		}
	}
}
