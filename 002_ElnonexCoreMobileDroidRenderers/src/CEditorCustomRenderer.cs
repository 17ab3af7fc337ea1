/*
 * Makes the native editor of a CEditor transparent with black text. When a new element is present,
 * it also loads the theme font chosen for the element's font attributes from the app assets.
 */
using System.ComponentModel;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Elnonex.Core.Mobile.Controls;
using Elnonex.Core.Mobile.Droid.Renderers;
using Android.Widget;

[assembly: ExportRenderer(typeof(Elnonex.Core.Mobile.Controls.CEditor), typeof(Elnonex.Core.Mobile.Droid.Renderers.CEditorCustomRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	public class CEditorCustomRenderer : EditorRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);

			// Background and text colour are set before the element check, so they are applied
			// even when the new element is null.
			base.Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
			Control.SetTextColor(CoreInfo.AppVisuals.Colour.Black.ToAndroid());

			var editor = (CEditor)e.NewElement;

			if (editor != null)
			{
				if (Control != null)
					Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, CoreInfo.Theme.GetAppFont(editor.FontAttributes));
			}
		}
	}
}
