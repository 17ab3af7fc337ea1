/*
 * Lets the user pick training equipment on a grid and then start setting up a workout. The view
 * model supplies the grid items, and later the checked equipment and the warm-up and cool-down
 * choices, which the button passes to WorkoutTimePage. The settings button instead reopens the
 * setup wizard at its equipment step, with the gender and fitness steps handed to AddPagesBefore.
 */
using System;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.Views;
using Elnonex.Vallelor.Energetics.ViewModels;
using Elnonex.Vallelor.Energetics.Pages;

namespace Elnonex.Vallelor.Energetics.Pages
{
	public class WorkoutSetupPage : BasePage
	{
		#region Fields

		Label _titleLabel;
		EButton _workoutButton;
		EGridView _gridView;

		#endregion


		#region Properties

		WorkoutSetupViewModel ViewModel
		{
			get { return BindingContext as WorkoutSetupViewModel; }
		}

		#endregion


		#region Construction

		public WorkoutSetupPage ()
		{
			InitBase();
		}

		#endregion


		#region Initialisation

		public override void Init()
		{
			// InitVisual reads ViewModel.GridItems, so the view model must exist before the grid
			// is built.
			BindingContext = new WorkoutSetupViewModel();
		}

		protected override void InitVisual()
		{
			BackgroundColor = AppInfo.Colour.BackgroundGrey;

			_gridView = new EGridView
			{
				BackgroundColor = AppInfo.Colour.BackgroundGrey
			};

			// The grid receives its items before DrawGrid is called.
			_gridView.SetItems(ViewModel.GridItems);
			_gridView.DrawGrid();

			StackLayout instructionLayout = new StackLayout
			{
				BackgroundColor = Color.White,
				Children =
				{
					new ELabel
					{
						Text = "Select your training equipment:",
						TextColor = AppInfo.Colour.DefaultDarkText,
						HorizontalTextAlignment = TextAlignment.Center,
						VerticalTextAlignment = TextAlignment.Center,
						WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width,
						HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height * 0.075
					},
					_gridView
				}
			};

			_titleLabel = new ELabel
			{
				Text = "READY FOR\nTODAY'S TRAINING\nSESSION?",
				TextColor = Color.White,
				FontAttributes = FontAttributes.Italic,
				FontSize = Elnonex.Core.Mobile.CoreInfo.AppVisuals.Font.Large * 2,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};

			// Sizes are fractions of the screen: on a 320 by 640 screen the button is 320 × 0.70 =
			// 224 wide and 640 × 0.075 = 48 tall.
			_workoutButton = new EButton
			{
				Text = "SET WORKOUT TIME",
				TextColor = Color.White,
				WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width * 0.70,
				HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height * 0.075,
				BackgroundColor = AppInfo.Colour.BrandBlue
			};

			StackLayout buttonLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Children =
				{
					_titleLabel,
					_workoutButton
				}
			};

			NavBar = new ENavBar
			{
				SettingsIsVisible = true
			};

			Content = GetImagedView(instructionLayout, "CatImageStrength.jpg", "CatImageStrength.jpg", buttonLayout, true, NavBar);
		}

		protected override void InitBindings()
		{
			NavBar.SettingsPressed += NavBarSettings_Clicked;
			_workoutButton.Clicked += WorkoutButton_Clicked;
		}

		#endregion


		#region Events

		void NavBarSettings_Clicked(object sender, EventArgs args)
		{
			GotoNewWizard();
		}

		/// <summary>
		/// The warm-up and cool-down flags are read at the moment of the press and passed by value
		/// to the new page.
		/// </summary>
		async void WorkoutButton_Clicked(object sender, EventArgs args)
		{
			if (AppInfo.IsNavigationAvailable())
			{
				await NavigateTo(new WorkoutTimePage(ViewModel.GetCheckedEquipmentItems(), ViewModel.WarmupSelected, ViewModel.CooldownSelected));
				AppInfo.FinishedNavProcess();
			}
		}

		/// <summary>
		/// Detaches the two handlers attached in InitBindings before BasePage's own disposal.
		/// </summary>
		public override void Dispose()
		{
			NavBar.SettingsPressed -= NavBarSettings_Clicked;
			_workoutButton.Clicked -= WorkoutButton_Clicked;

			base.Dispose();
		}


		#endregion


		#region Public Methods

		/// <summary>
		/// The equipment page is pushed first, and AddPagesBefore is called only after that awaited
		/// navigation returns. The guard is then released with FinishedNavProcess.
		/// </summary>
		async void GotoNewWizard()
		{
			if (AppInfo.IsNavigationAvailable())
			{
				WizardStartupPage firstPage = new WizardStartupPage(WizardPageType.GenderSelection);
				WizardStartupPage secondPage = new WizardStartupPage(WizardPageType.FitnessSelection);

				WizardEquipmentSelectionPage destPage = new WizardEquipmentSelectionPage();

				await NavigateTo(destPage);
				AddPagesBefore(firstPage, secondPage);

				AppInfo.FinishedNavProcess();
			}
		}

		#endregion
	}
}
