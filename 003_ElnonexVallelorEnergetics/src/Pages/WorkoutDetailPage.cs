/*
 * Shows one exercise's title, description and main text over an image, as a page closed from its
 * own nav bar. The id and image are stored before InitBase because Init reads the id to build the
 * view model and InitVisual reads the image.
 */
using System;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.Views;
using Elnonex.Vallelor.Energetics.ViewModels;

namespace Elnonex.Vallelor.Energetics.Pages
{
	public class WorkoutDetailPage : BasePage
	{
		#region Fields

		EStackLayout _layout;
		EMoreInfoView _informationLayout;

		int _workoutId;
		string _workoutImage;

		#endregion


		#region Properties

		WorkoutDetailViewModel ViewModel
		{
			get { return BindingContext as WorkoutDetailViewModel; }
		}

		#endregion


		#region Construction

		public WorkoutDetailPage(int workoutId, string workoutImage)
		{
			_workoutId = workoutId;
			_workoutImage = workoutImage;

			InitBase();
		}

		#endregion


		#region Initialisation

		public override void Init()
		{
			BindingContext = new WorkoutDetailViewModel(_workoutId);
		}

		protected override void InitVisual()
		{
			_informationLayout = new EMoreInfoView();

			_layout = new EStackLayout
			{
				Children =
				{
					_informationLayout
				}
			};

			NavBar = new ENavBar
			{
				CloseIsVisible = true,
				CloseIconDark = true
			};

			Content = GetImagedView(_layout, _workoutImage, _workoutImage, null, false, NavBar, true);
		}

		protected override void InitBindings()
		{
			// Each binding path names a property of WorkoutDetailViewModel, resolved through the
			// BindingContext set in Init.
			_informationLayout.SetBinding(EMoreInfoView.TitleProperty, "TitleText");
			_informationLayout.SetBinding(EMoreInfoView.DescriptionProperty, "DescriptionText");
			_informationLayout.SetBinding(EMoreInfoView.MainTextProperty, "MainText");

			// Closing pops a modal page, which matches WorkoutPage opening this page through
			// NavigateTo with its extra true argument.
			NavBar.ClosePressed += async (s, e) =>
			{
				// FinishedNavProcess runs only after the awaited pop returns, so the navigation
				// guard is not released while the page is still closing.
				if (AppInfo.IsNavigationAvailable())
				{
					await Navigation.PopModalAsync();
					AppInfo.FinishedNavProcess();
				}
			};
		}

		#endregion
	}
}
