/*
 * Runs a timed workout as a carousel of exercise cards under a timer title, with a quit popup in
 * an overlay. Nav-bar and card events are routed through RunTimer, ResumeTimer and PauseTimer,
 * which drive the WorkoutViewModel timer and flip the nav bar's play/pause button. Three flags
 * record whether the timer was ticking when the quit popup, an exercise detail page or a card
 * video paused it, so only that same path resumes it. A platform check picks EWorkoutCarouselView
 * on iOS and ECarouselView elsewhere, and every cast of _carouselView repeats that check. Dispose
 * detaches each handler that InitBindings attaches.
 */
using System;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.Views;
using Elnonex.Vallelor.Energetics.ViewModels;
using Elnonex.Vallelor.Energetics.Pages;
using ModernHttpClient;
using Elnonex.Vallelor.Energetics.DataModels;
using System.Collections.Generic;
using Elnonex.Vallelor.Energetics.ViewModels.Models;
using Octane.Xam.VideoPlayer;

namespace Elnonex.Vallelor.Energetics.Pages
{
	public class WorkoutPage : BasePage
	{
		#region Fields

		List<SqlEquipmentItem> _equipment;
		bool _warmup;
		bool _cooldown;

		View _carouselView;
		int _minutes;

		EStackLayout _quitLayout;
		ELightTitleLabel _titleLabel;
		ELightTitleLabel _quitTitle;
		EButton _cancelButton;
		EButton _confirmButton;

		/// <summary>
		/// Each flag is set only when the timer was ticking at the moment its path paused it, and
		/// is cleared when that path resumes it. If a flag stays false, the matching close leaves
		/// the timer paused.
		/// </summary>
		bool _timerWasRunningOnInfo;
		bool _timerWasRunningOnQuit;
		bool _timerWasRunningOnVideo;

		#endregion


		#region Properties

		WorkoutViewModel ViewModel
		{
			get { return BindingContext as WorkoutViewModel; }
		}

		#endregion


		#region Construction

		/// <summary>
		/// The four values are stored before InitBase because Init passes all of them to the
		/// WorkoutViewModel it creates.
		/// </summary>
		public WorkoutPage (List<SqlEquipmentItem> equipment, int minutes, bool warmup, bool cooldown)
		{
			_equipment = equipment;
			_minutes = minutes;
			_warmup = warmup;
			_cooldown = cooldown;

			InitBase();
		}

		#endregion


		#region Initialisation

		public override void Init()
		{
			BindingContext = new WorkoutViewModel(_equipment, _minutes, _warmup, _cooldown);
		}

		protected override void InitVisual()
		{
			//Background

			BackgroundImage = AppInfo.Image.LoadingScreen;
			FadeViewColour = AppInfo.Colour.BrandBlue;

			_titleLabel = new ELightTitleLabel
			{
				FontSize = AppInfo.AppValues.TimerTextSize
			};

			// Both carousel types get the same settings. ItemsSource reads ViewModel.ExerciseList,
			// so BindingContext must already hold a WorkoutViewModel here, or the as-cast in
			// ViewModel yields null.
			if (Device.OS == TargetPlatform.iOS)
			{
				_carouselView = new EWorkoutCarouselView
				{
					VerticalOptions = LayoutOptions.Center,
					ItemTemplate = new DataTemplate(typeof(EWorkoutCardView)),
					ItemWidth = (int) AppInfo.AppValues.CardWidth,
					CarouselGap = AppInfo.AppValues.CarouselGap,
					Scrollable = true,
					ItemsSource = ViewModel.ExerciseList
				};

			}
			else
			{
				_carouselView = new ECarouselView
				{
					VerticalOptions = LayoutOptions.Center,
					ItemTemplate = new DataTemplate(typeof(EWorkoutCardView)),
					ItemWidth = (int) AppInfo.AppValues.CardWidth,
					CarouselGap = AppInfo.AppValues.CarouselGap,
					Scrollable = true,
					ItemsSource = ViewModel.ExerciseList
				};
			}

			StackLayout stackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				Spacing = AppInfo.AppValues.PaddingNormal,
				Children =
				{
					_titleLabel,
					_carouselView
				}
			};

			//Quit popup

			_quitTitle = new ELightTitleLabel
			{
				VerticalOptions = LayoutOptions.Center
			};

			_cancelButton = new EButton
			{
				VerticalOptions = LayoutOptions.Center
			};

			_confirmButton = new EButton
			{
				VerticalOptions = LayoutOptions.Center
			};

			_quitLayout = new EStackLayout
			{
				IsVisible = false,
				Padding = AppInfo.AppValues.PaddingThick,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Spacing = AppInfo.AppValues.PaddingNormal,
				Children =
				{
					_quitTitle,
					_cancelButton,
					_confirmButton
				}
			};

			// This backdrop is as tall as the screen, holds the initially hidden quit popup, and
			// is handed to GetNavView as its last argument.
			EStackLayout overlayLayout = new EStackLayout
			{
				HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height,
				BackgroundColor = AppInfo.Colour.FadeBackground,
				Children = 
				{
					_quitLayout
				}
			};

			Content = GetNavView(stackLayout, false, false, true, true, false, overlayLayout);
		}

		protected override void InitBindings()
		{
			// The timer title and the quit popup texts all come by name from view-model
			// properties.
			_titleLabel.SetBinding(Label.TextProperty, "TimerText");
			_quitTitle.SetBinding(Label.TextProperty, "QuitText");
			_cancelButton.SetBinding(Button.TextProperty, "CancelButtonText");
			_confirmButton.SetBinding(Button.TextProperty, "ConfirmButtonText");

			NavBar.WorkoutPausedPressed += NavBarWorkoutPaused_Clicked;
			NavBar.WorkoutPlayPressed += NavBarWorkoutPlay_Clicked;
			NavBar.ClosePressed += NavBarClose_Clicked;

			_cancelButton.Clicked += CancelButton_Clicked;
			_confirmButton.Clicked += ConfirmButton_Clicked;

			// Card buttons raise view-model events, which this page turns into navigation,
			// carousel moves and timer changes.
			ViewModel.CardFinishSelected += CardFinish_Clicked;
			ViewModel.CardNextSelected += CardNext_Clicked;
			ViewModel.CardActionSelected += CardAction_Clicked;
			ViewModel.CardPlaySelected += CardPlay_Clicked;
			ViewModel.CardPauseSelected += CardPause_Clicked;
			ViewModel.CardStartSelected += CardStart_Clicked;
			ViewModel.ResetTitleAlignment += ResetTitleAlignment;

			if (Device.OS == TargetPlatform.iOS)
			{
				((EWorkoutCarouselView)_carouselView).SelectedIndexChanged += CarouselIndexChanged;
			}
			else
			{
				((ECarouselView)_carouselView).SelectedIndexChanged += CarouselIndexChanged;
			}
		}

		#endregion


		#region Events

		void NavBarWorkoutPaused_Clicked(object sender, EventArgs args)
		{
			PauseTimer();
		}

		/// <summary>
		/// ViewModel.TimerStarted picks the path: the first press starts the timer through
		/// RunTimer, and presses after a pause go through ResumeTimer.
		/// </summary>
		void NavBarWorkoutPlay_Clicked (object sender, EventArgs args)
		{
			if (!ViewModel.TimerStarted)
			{
				RunTimer();
			}
			else
			{
				ResumeTimer();
			}
		}

		/// <summary>
		/// A ticking timer is paused and flagged so that Cancel resumes it; a timer the user had
		/// already paused stays paused after Cancel.
		/// </summary>
		void NavBarClose_Clicked(object sender, EventArgs args)
		{
			if (ViewModel.TimerTicking)
			{
				_timerWasRunningOnQuit = true;
				PauseTimer();
			}

			_quitLayout.IsVisible = true;
		}

		void CancelButton_Clicked (object sender, EventArgs args)
		{
			if (_timerWasRunningOnQuit)
			{
				_timerWasRunningOnQuit = false;
				ResumeTimer();
			}

			_quitLayout.IsVisible = false;
		}

		/// <summary>
		/// Quitting opens WorkoutDonePage with false, while the finish card opens it with true.
		/// </summary>
		async void ConfirmButton_Clicked(object sender, EventArgs args)
		{
			// Every navigation on these pages is guarded by IsNavigationAvailable, and
			// FinishedNavProcess runs only after the awaited navigation returns.
			if (AppInfo.IsNavigationAvailable())
			{
				await NavigateTo(new WorkoutDonePage(false));
				AppInfo.FinishedNavProcess();
			}
		}

		async void CardFinish_Clicked(object sender, EventArgs args)
		{
			if (AppInfo.IsNavigationAvailable())
			{
				await NavigateTo(new WorkoutDonePage(true));
				AppInfo.FinishedNavProcess();
			}
		}

		/// <summary>
		/// Moves to SelectedIndex + 1 on whichever carousel type was built, e.g. from card 2 to
		/// card 3.
		/// </summary>
		void CardNext_Clicked(object sender, EventArgs args)
		{
			int nextIndex;

			if (Device.OS == TargetPlatform.iOS)
			{
				nextIndex = ((EWorkoutCarouselView) _carouselView).SelectedIndex + 1;
				((EWorkoutCarouselView) _carouselView).SetCurrentIndex(nextIndex);
			}
			else
			{
				nextIndex = ((ECarouselView) _carouselView).SelectedIndex + 1;
				((ECarouselView) _carouselView).SetCurrentIndex(nextIndex);
			}
		}

		/// <summary>
		/// Opening a card's details pauses a ticking timer while the detail page is shown.
		/// </summary>
		async void CardAction_Clicked (object sender, CardModel model)
		{
			if (AppInfo.IsNavigationAvailable())
			{
				if (ViewModel.TimerTicking)
				{
					_timerWasRunningOnInfo = true;
					PauseTimer();
				}

				WorkoutDetailPage workoutDetail = new WorkoutDetailPage(model.Id, model.MediaUrl);
				// The timer resumes on close only if this handler paused it, so a timer the user
				// paused earlier stays paused.
				workoutDetail.Closed += (s, e) =>
				{
					if (_timerWasRunningOnInfo)
					{
						_timerWasRunningOnInfo = false;
						ResumeTimer();
					}
				};

				await NavigateTo(workoutDetail, true);
				AppInfo.FinishedNavProcess();
			}
		}

		/// <summary>
		/// Starting a card video pauses a ticking timer, and CardPause_Clicked resumes it only if
		/// this handler did the pausing.
		/// </summary>
		void CardPlay_Clicked (object sender, CardModel model)
		{
			if (ViewModel.TimerTicking)
			{
				_timerWasRunningOnVideo = true;
				PauseTimer();
			}
		}

		void CardPause_Clicked (object sender, CardModel model)
		{
			if (_timerWasRunningOnVideo)
			{
				_timerWasRunningOnVideo = false;
				ResumeTimer();
			}
		}

		void CardStart_Clicked (object sender, EventArgs args)
		{
			RunTimer();
		}

		/// <summary>
		/// Any carousel move stops the video on every card, not just the one left. The foreach
		/// casts each item to ExerciseCardModel, so an item of another type throws
		/// InvalidCastException.
		/// </summary>
		void CarouselIndexChanged (object sender, int newIndex)
		{
			foreach (ExerciseCardModel model in ViewModel.ExerciseList)
			{
				model.StopCurrentVideo();
			}
		}

		/// <summary>
		/// Both parameters have defaults, so the method serves as the view-model event handler and
		/// is also called directly from OnAppearing.
		/// </summary>
		void ResetTitleAlignment (object sender = null, EventArgs args = null)
		{
			_titleLabel.HorizontalTextAlignment = TextAlignment.Center;
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// The three helpers keep the nav bar button in step with the timer: false after starting
		/// or resuming, true after pausing.
		/// </summary>
		void RunTimer()
		{
			NavBar.SetPlayPauseButton(false);
			ViewModel.RunTimer();
		}

		void ResumeTimer()
		{
			NavBar.SetPlayPauseButton(false);
			ViewModel.ResumeTimer();
		}

		void PauseTimer()
		{
			NavBar.SetPlayPauseButton(true);
			ViewModel.PauseTimer();
		}

		/// <summary>
		/// The hardware back button behaves like the close button and shows the quit popup;
		/// returning true tells Xamarin.Forms the press was handled, so the page is not popped.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			if (ViewModel.TimerTicking)
			{
				_timerWasRunningOnQuit = true;
				PauseTimer();
			}

			_quitLayout.IsVisible = true;

			return true;
		}

		/// <summary>
		/// The iOS carousel is notified every time the page appears, and the title is re-centred on
		/// both platforms.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (Device.OS == TargetPlatform.iOS)
			{
				((EWorkoutCarouselView) _carouselView).CallAppearing();
			}

			ResetTitleAlignment();
		}

		/// <summary>
		/// Uses the same platform check as InitBindings to cast the carousel before detaching from
		/// it, then lets BasePage finish disposal.
		/// </summary>
		public override void Dispose()
		{
			NavBar.WorkoutPausedPressed -= NavBarWorkoutPaused_Clicked;
			NavBar.WorkoutPlayPressed -= NavBarWorkoutPlay_Clicked;
			NavBar.ClosePressed -= NavBarClose_Clicked;

			_cancelButton.Clicked -= CancelButton_Clicked;
			_confirmButton.Clicked -= ConfirmButton_Clicked;

			ViewModel.CardFinishSelected -= CardFinish_Clicked;
			ViewModel.CardNextSelected -= CardNext_Clicked;
			ViewModel.CardActionSelected -= CardAction_Clicked;
			ViewModel.CardPlaySelected -= CardPlay_Clicked;
			ViewModel.CardPauseSelected -= CardPause_Clicked;
			ViewModel.CardStartSelected -= CardStart_Clicked;
			ViewModel.ResetTitleAlignment -= ResetTitleAlignment;

			if (Device.OS == TargetPlatform.iOS)
			{
				((EWorkoutCarouselView) _carouselView).SelectedIndexChanged -= CarouselIndexChanged;
			}
			else
			{
				((ECarouselView) _carouselView).SelectedIndexChanged -= CarouselIndexChanged;
			}

			base.Dispose();
		}

		#endregion
	}
}
