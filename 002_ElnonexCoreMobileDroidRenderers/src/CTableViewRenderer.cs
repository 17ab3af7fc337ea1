/*
 * Registered for every TableView. It hides the first row view added to the native list, removes
 * row dividers by giving them zero height, and turns off long clicks.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;

using Android.Widget;
using Android.Views;
using Xamarin.Forms;
using Android.Graphics;

[assembly: ExportRenderer(typeof(Xamarin.Forms.TableView), typeof(Elnonex.Core.Mobile.Droid.Renderers.CTableViewRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	// http://stackoverflow.com/questions/31848176/fix-empty-first-row-of-listview-xamarin-forms
	public class CTableViewRenderer : Xamarin.Forms.Platform.Android.TableViewRenderer
	{
		/// <summary>
		/// Set once the first added child has been hidden. Nothing resets it, so at most one child
		/// per renderer instance is ever hidden.
		/// </summary>
		private bool FirstElementAdded = false;

		protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
		{
			base.OnElementChanged(e);

			if (Control == null) return;

			var listView = Control;


			// A handler is added on each element change with a native control, and every such
			// handler shares the same flag.
			listView.ChildViewAdded += (object sender, ViewGroup.ChildViewAddedEventArgs args) =>
			{
				if (!FirstElementAdded)
				{
					args.Child.Visibility = ViewStates.Gone;

					FirstElementAdded = true;
				}
			};

			// Set style of table cell
			listView.DividerHeight = 0;

			listView.LongClickable = false;
		}
	}
}
