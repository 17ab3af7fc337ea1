/*
 * Registered for every TextCell. It lets the base build the row and, when the cell has no text,
 * collapses it: the row is hidden, emptied of all children, and given zero minimum height and
 * padding. Rows that have text are returned as the base built them.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Elnonex.Core.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportCell(typeof(Xamarin.Forms.TextCell), typeof(Elnonex.Core.Mobile.Droid.Renderers.CTableHeaderViewRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	// https://forums.xamarin.com/discussion/50477/how-to-create-a-table-section-header-with-texcell-formattedstring
	public class CTableHeaderViewRenderer : TextCellRenderer
	{
		public CTableHeaderViewRenderer() { }

		protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			base.OnCellPropertyChanged(sender, args);
		}

		protected override Android.Views.View GetCellCore(Xamarin.Forms.Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
		{
			// A recycled row that was emptied for a header without text cannot show text again.
			ViewGroup linearLayout = base.GetCellCore(item, convertView?.Visibility == ViewStates.Gone ? null : convertView, parent, context) as ViewGroup;

			// A null or empty Text marks a header row that should take no space.
			if (string.IsNullOrEmpty((item as TextCell).Text))
			{
				linearLayout.Visibility = ViewStates.Gone; 
				//Remove all Child. 
				while (linearLayout.ChildCount > 0) linearLayout.RemoveViewAt(0);

				linearLayout.SetMinimumHeight(0);
				linearLayout.SetPadding(0, 0, 0, 0);
			}

			return linearLayout;
		}
	}
}
