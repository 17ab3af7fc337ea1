/*
 * Registered for every SwitchCell. It lets the base build the row, finds the title text view, and
 * applies the configured default font from the app assets when a font name is set.
 */
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.Views;
using Xamarin.Forms;
using Android.Content;
using Elnonex.Core.Mobile.Droid.Renderers;

[assembly: ExportCell(typeof(Xamarin.Forms.SwitchCell), typeof(Elnonex.Core.Mobile.Droid.Renderers.CSwitchCellCustomRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	public class CSwitchCellCustomRenderer : SwitchCellRenderer
	{
		protected override Android.Views.View GetCellCore(Xamarin.Forms.Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
		{
			var cell = base.GetCellCore(item, convertView, parent, context);

			// This relies on the base row being a LinearLayout whose child at index 1 is a
			// LinearLayout with the title TextView first. A different row layout breaks this
			// lookup.
			var LinearLayout = (LinearLayout)cell;

			// Get textview linearlayout
			var tvLinearLayout = LinearLayout.GetChildAt(1) as LinearLayout;

			var tv = (TextView)tvLinearLayout.GetChildAt(0);

			if (CoreInfo.DefaultCoreProperties.DefaultFont != null)
			{
				if (tv != null)
					tv.Typeface = Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, CoreInfo.DefaultCoreProperties.DefaultFont);
			}

			return cell;
		}
	}
}
