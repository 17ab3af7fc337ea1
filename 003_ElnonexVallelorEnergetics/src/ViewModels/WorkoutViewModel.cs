/*
 * Runs an active workout. Init asks the workout service to generate exercises for the chosen
 * equipment, length, fitness score and warm-up and cool-down flags, turns each exercise into a
 * card, and sets the countdown text to the full length. Card button presses are raised again as
 * view-model events for the page to handle. RunTimer, PauseTimer and ResumeTimer share the
 * TimerTicking flag and the remaining-time fields, and RunTimer must run once before pausing or
 * resuming has any effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Interfaces;
using Elnonex.Vallelor.Energetics.Services;
using Elnonex.Vallelor.Energetics.Models;
using Elnonex.Vallelor.Energetics.ViewModels.Models;
using XLabs.Ioc;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
	public class WorkoutViewModel : BaseViewModel
	{
        #region Public properties and fields

        public IDeviceDataService _deviceDataService;
        /// <summary>
        /// These three events carry no card; the page decides what start, next and finish do.
        /// </summary>
        public event EventHandler CardNextSelected;
        public event EventHandler CardFinishSelected;
        public event EventHandler CardStartSelected;
        public event EventHandler<CardModel> CardActionSelected;
        public event EventHandler<CardModel> CardPlaySelected;
        public event EventHandler<CardModel> CardPauseSelected;
        public event EventHandler ResetTitleAlignment;
        /// <summary>
        /// Loop flag for RunTimer; clearing it ends the loop at its next pass.
        /// </summary>
        public bool TimerTicking;

        #endregion
        
        #region Private Properties

	    private string _timerText;
        private List<ExerciseCardModel> _exerciseList;

        #endregion
        
        #region Public Properties

        public string TimerText
        {
            get { return _timerText; }
            set
            {
                if (String.Equals(_timerText, value, StringComparison.Ordinal))
                    return;

                _timerText = value;
                OnPropertyChanged("TimerText");
            }
	    }

        public List<ExerciseCardModel> ExerciseList
        {
	       get { return _exerciseList; }
	       set
	       {
		       if (_exerciseList == value)
			       return;

		       _exerciseList = value;
		       OnPropertyChanged("ExerciseList");
	       }
	    }

        #endregion

        /// <summary>
        /// Wall-clock time of the latest start or resume; elapsed time is measured from here.
        /// </summary>
        private DateTime _lastStartTime;
        /// <summary>
        /// Remaining time at the latest start; elapsed time is subtracted from this base.
        /// </summary>
        private TimeSpan _remainingTimeAtLastStart;
        private TimeSpan _remainingTime;
	    private WorkoutService _workoutService;
        private List<SqlEquipmentItem> _equipment;
	    private bool _warmup;
	    private bool _cooldown;
        private int _minutes;
	    private string _confirmButtonText;
	    private string _cancelButtonText;
	    private string _quitText;
	    private bool _timerStarted;
	    /// <summary>
	    /// _remainingTime is zero until RunTimer first runs, so this reads true before the start,
	    /// and PauseTimer and ResumeTimer then return early.
	    /// </summary>
	    public bool TimerFinished { get { return _remainingTime.Ticks <= 0; } }
        public bool TimerStarted { get { return _timerStarted; } private set
	    {
		    if (Equals(_timerStarted, value))
			    return;

		    _timerStarted = value;
		    OnPropertyChanged("TimerStarted");
	    }
	    }

	    public string ConfirmButtonText
	    {
		    get { return _confirmButtonText; }
		    set
		    {
			    if (String.Equals(_confirmButtonText, value, StringComparison.Ordinal))
				    return;

			    _confirmButtonText = value;
			    OnPropertyChanged("ConfirmButtonText");
		    }
	    }

	    public string CancelButtonText
	    {
		    get { return _cancelButtonText; }
		    set
		    {
			    if (String.Equals(_cancelButtonText, value, StringComparison.Ordinal))
				    return;

			    _cancelButtonText = value;
			    OnPropertyChanged("CancelButtonText");
		    }
	    }

	    public string QuitText
	    {
		    get { return _quitText; }
		    set
		    {
			    if (String.Equals(_quitText, value, StringComparison.Ordinal))
				    return;

			    _quitText = value;
			    OnPropertyChanged("QuitText");
		    }
	    }

		public WorkoutViewModel(List<SqlEquipmentItem> equipment, int minutes, bool warmup, bool cooldown)
		{
		    _equipment = equipment;
            _minutes = minutes;
	        _warmup = warmup;
	        _cooldown = cooldown;
			InitBase();
		}

        internal override void Init()
        {
            _workoutService = Resolver.Resolve<WorkoutService>();
	        _deviceDataService = Resolver.Resolve<IDeviceDataService>();

			var user = _appService.GetUserModel();
            var workout = _workoutService.GenerateWorkout(_equipment, _minutes, user.FitnessScore, _warmup, _cooldown);
			CancelButtonText = "Never";
	        ConfirmButtonText = "Yes, I'm lazy";
	        QuitText = "Want to give up?".ToUpper();

	        // Checked once per Init; without wifi, each card's button is dimmed to 0.5 opacity and
	        // its video is hidden and disabled.
	        var internetConnection = _deviceDataService.HasWifiInternet();

	        ExerciseList = new List<ExerciseCardModel>();
			for (int i = 0; i < workout.Count;i++)
			{
	            var isFirstCard = i == 0;
				// For a workout with one exercise, that card is both first and last: its button
				// starts the timer first and finishes the workout after that.
				var isLastCard = (i == workout.Count - 1);
				var exercise = workout[i];
                var model = new ExerciseCardModel
				{
					Id = exercise.Id,
					Title = exercise.Name+(exercise.ExerciseType == WorkoutType.Warmup? " (Warm Up)": (exercise.ExerciseType == WorkoutType.Cooldown? " (Cool Down)":"")),
					HeaderText = exercise.GetHeaderTextForFitnessLevel(user.FitnessScore),
					Description = exercise.Description,
                    IsFirstCard = isFirstCard,
					IsLastCard = isLastCard,
                    ButtonText = isFirstCard ? "START" : isLastCard ? "FINISH" : "NEXT",
					MediaUrl = (exercise.HasVideo ? exercise.VideoUrl : string.Format("{0}", exercise.ImagePath)),
					HasVideo = exercise.HasVideo,
					ButtonOpacity = (internetConnection? 1.0: 0.5),
					VideoOpacity = (internetConnection? 1:0),
					VideoEnabled = internetConnection,
				};
                
				ExerciseList.Add(model);
			    // Card events are forwarded with this view model as sender and the card as
			    // argument, and the handler is read at raise time, so subscribers added after Init
			    // still receive them.
			    model.ActionButtonEvent += (s, e) => { var h = CardActionSelected; if (h != null) h(this, (ExerciseCardModel)s); };
                model.PlayButtonEvent += (s, e) => { var h = CardPlaySelected; if (h != null) h(this, (ExerciseCardModel)s); };
                model.PauseButtonEvent += (s, e) => { var h = CardPauseSelected; if (h != null) h(this, (ExerciseCardModel)s); };
                model.ButtonEvent += (s, e) =>
                {
	                // Traced cases: on the first card before the timer starts, a press raises
	                // CardStartSelected and relabels the button; on the last card, or on a single
	                // card once started, it raises CardFinishSelected; any other press raises
	                // CardNextSelected. Each lambda captures its own card's isFirstCard and
	                // isLastCard.
	                if (isLastCard && (!isFirstCard || TimerStarted))
	                {
						var h = CardFinishSelected;
						if (h != null)
							h(this, null);
					}
					else if (isFirstCard && !TimerStarted) {
						var h = CardStartSelected;
						if (h != null)
							h(this, null);

						model.ButtonText = isLastCard ? "FINISH" : "NEXT";
					}
					else
					{
						var h = CardNextSelected;
						if (h != null)
							h(this, null);
					}
                };
			}

			if (Device.OS == TargetPlatform.Android)
			{
				// On Android, invisible cards pad both ends of the list; they get no button text
				// here, which lets RunTimer's search pass over them.
				ExerciseList.Insert(0, new ExerciseCardModel { Visible = false });
				ExerciseList.Add(new ExerciseCardModel { Visible = false });
			}

			// Example: a length of 25 minutes shows "25:00" before the timer starts.
			_remainingTimeAtLastStart = new TimeSpan(0, _minutes, 0);
			TimerText = _remainingTimeAtLastStart.ToString("mm\\:ss");

            LogInsight();
        }
		
        public async void RunTimer()
		{
			// Takes the first card with button text, normally the first real exercise, so that its
			// START label changes once the timer runs.
			var card = ExerciseList.Where(x => !String.IsNullOrEmpty(x.ButtonText)).First();
			if (card != null)
			{
				card.ButtonText = card.IsLastCard ? "FINISH" : "NEXT";
			}
			TimerStarted = true;

			_lastStartTime = DateTime.Now;
			TimerTicking = true;
			while (this.TimerTicking)
			{
				// Remaining time comes from wall-clock elapsed time rather than from counting loop
				// passes, so a late Task.Delay does not make the countdown drift. Example: a base
				// of 15:00 with 2.5 s elapsed gives 14:57.5, shown as "14:57".
				_remainingTime = _remainingTimeAtLastStart - (DateTime.Now - _lastStartTime);
				TimerText = this.TimerTicking ? _remainingTime.ToString("mm\\:ss") : "PAUSED";

				// At zero or below, the loop stops, fixes the text at 00:00 and raises
				// ResetTitleAlignment.
				if (this.TimerFinished)
				{
					this.TimerTicking = false;
					this.TimerText = "00:00";
                    var h = ResetTitleAlignment;
                    if (h != null)
                        h(this, null);
				}
				// The loop polls about once a second; the method is async void, so callers return
				// at the first await while the loop keeps running.
				await Task.Delay(1000);
			}
		}
		
		public void ResumeTimer()
		{
			if (this.TimerFinished)
				return;

			// The remaining time saved by the last loop pass becomes the new base, and RunTimer
			// counts down from the current moment.
			TimerText = _remainingTime.ToString("mm\\:ss");
			_remainingTimeAtLastStart = _remainingTime;
			RunTimer();
		}

		public void PauseTimer()
		{
			if (this.TimerFinished)
				return;

			TimerText = "PAUSED";
			// The running loop sees the cleared flag only after its current delay, about one
			// second later at most.
			TimerTicking = false;
        }

		internal override void LogInsight(LogActionType type = LogActionType.Open, string message = null)
		{
			Log("WorkoutViewModel", type, message);
		}
	}
}
