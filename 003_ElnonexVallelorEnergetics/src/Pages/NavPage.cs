/*
 * Wraps a root page in a navigation stack styled black and white, but hides the bar on that root
 * page.
 */
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Pages
{
	public class NavPage : NavigationPage
	{
		#region Construction

		public NavPage(Page displayPage) : base (displayPage)
		{
			NavigationPage.SetHasNavigationBar(displayPage, false);
			BarBackgroundColor = Color.Black;
			BarTextColor = Color.White;
		}

		#endregion
	}
}
