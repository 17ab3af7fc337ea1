/*
 * Registered for the Xamarin.Forms ListView type. Once the native list exists, it hides the row
 * dividers by setting their height to zero.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.Graphics.Drawables;

[assembly: ExportRenderer(typeof(Xamarin.Forms.ListView), typeof(Elnonex.Core.Mobile.Droid.Renderers.CListViewRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	public class CListViewRenderer : ListViewRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
		{
			base.OnElementChanged(e);

			if (Control == null) return;

			Control.DividerHeight = 0;
		}
	}
}
