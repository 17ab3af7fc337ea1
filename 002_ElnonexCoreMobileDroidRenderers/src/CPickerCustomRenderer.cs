/*
 * Styles the native field of a CPicker. When a default font name is configured, it loads that font
 * from the app assets. It then maps the element's alignment to gravity and sets the element's text
 * colour and, when non-zero, its font size in dip. With no new element, it uses centred black
 * text. In every case the native background ends up transparent.
 */
using Xamarin.Forms.Platform.Android;
using Elnonex.Core.Mobile.Controls;
using Elnonex.Core.Mobile.Droid.Renderers;
using Xamarin.Forms;
using Android.Widget;
using Android.Views;
using Android.Graphics;

[assembly: ExportRenderer(typeof(Elnonex.Core.Mobile.Controls.CPicker), typeof(Elnonex.Core.Mobile.Droid.Renderers.CPickerCustomRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	public class CPickerCustomRenderer : PickerRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);

			var picker = (CPicker)e.NewElement;

			if (picker != null)
			{
				if (CoreInfo.DefaultCoreProperties.DefaultFont != null)
				{
					if (Control != null)
						Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, CoreInfo.DefaultCoreProperties.DefaultFont);
				}

				switch (picker.Alignment)
				{
					// Start, Center and End map to the matching gravity, and any other alignment
					// value centres the text.
					case Xamarin.Forms.TextAlignment.Start: { Control.Gravity = GravityFlags.Start; }; break;
					case Xamarin.Forms.TextAlignment.Center: { Control.Gravity = GravityFlags.Center; }; break;
					case Xamarin.Forms.TextAlignment.End: { Control.Gravity = GravityFlags.End; }; break;
					default: { Control.Gravity = Android.Views.GravityFlags.Center; }; break;
				}

				Control.SetTextColor(picker.TextColor.ToAndroid());

				// A FontSize of 0 keeps the native default text size.
				if (picker.FontSize != 0)
					Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)picker.FontSize);
			}
			else
			{
				// This branch runs when the element is detached, as then the new element is null.
				Control.Gravity = Android.Views.GravityFlags.Center;
				Control.SetTextColor(CoreInfo.AppVisuals.Colour.Black.ToAndroid());
			}

			base.Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
		}
	}
}
