/*
 * Raises Clicked when the layout is tapped, first setting opacity to the app's default value and
 * then fading back to full over 250 ms.
 */
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
	public class EClickableStackLayout : EStackLayout
	{
		public EClickableStackLayout()
		{
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (s, e) =>
			{
				Opacity = AppInfo.AppValues.DefaultOpacityValue;
				this.FadeTo(1, 250);
				Clicked?.Invoke(this, null);
			};
			GestureRecognizers.Add(tapGestureRecognizer);
		}

		public event System.EventHandler Clicked;
	}
}
