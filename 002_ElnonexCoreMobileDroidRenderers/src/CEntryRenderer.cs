/*
 * Registered for the Xamarin.Forms Entry type itself. It sets the native field's typeface to the
 * theme font chosen for the entry's font attributes, loaded from the app assets, whenever a new
 * element is attached.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Elnonex.Core.Mobile.Droid.Renderers;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(Elnonex.Core.Mobile.Droid.Renderers.CEntryRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	public class CEntryRenderer : EntryRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			var entry = e.NewElement;

			if (entry != null)
			{
				if (Control != null)
					Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, CoreInfo.Theme.GetAppFont(entry.FontAttributes));
			}
		}
	}
}
