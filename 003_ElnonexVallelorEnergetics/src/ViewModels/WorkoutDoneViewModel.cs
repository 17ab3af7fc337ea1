/*
 * Backs the post-workout feedback page. Init sets fixed texts and five difficulty choices, and
 * DifficultyChosen passes the user's pick to the app service, which changes the difficulty score.
 * The constructor flag only decides whether the top line congratulates the user.
 */
using System;
using System.Collections.Generic;
using Elnonex.Vallelor.Energetics.Services;
using XLabs.Ioc;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
	public class WorkoutDoneViewModel : BaseViewModel
    {
        /// <summary>
        /// True when the workout was completed; only TopText reads it.
        /// </summary>
        private readonly bool _finishedWorkout;
        private string _topText;
        private List<DifficultyChoice> _difficultyChoices;
        private string _doneText;
        private string _doneButtonText;
        
        public string TopText
        {
            get { return _topText; }
            set
            {
                if (String.Equals(_topText, value, StringComparison.Ordinal))
                    return;

                _topText = value;
                OnPropertyChanged("TopText");
            }
        }

        public List<DifficultyChoice> DifficultyChoices
        {
            get { return _difficultyChoices; }
            set
            {
                // This is a reference comparison, so assigning a new list with the same choices
                // still raises the notice.
                if (_difficultyChoices == value)
                    return;

                _difficultyChoices = value;
                OnPropertyChanged("DifficultyChoices");
            }
        }
        
        public string DoneText
        {
            get { return _doneText; }
            set
            {
                if (String.Equals(_doneText, value, StringComparison.Ordinal))
                    return;

                _doneText = value;
                OnPropertyChanged("DoneText");
            }
        }

        public string DoneButtonText
        {
            get { return _doneButtonText; }
            set
            {
                if (String.Equals(_doneButtonText, value, StringComparison.Ordinal))
                    return;

                _doneButtonText = value;
                OnPropertyChanged("DoneButtonText");
            }
        }

        public WorkoutDoneViewModel(bool finishedWorkout)
        {
            _finishedWorkout = finishedWorkout;
            InitBase();
        }

        internal override void Init()
        {
            // An unfinished workout gets a single space here, not an empty string.
            TopText = _finishedWorkout ? "Well done!" : " ";
            // The embedded line breaks split the heading over three lines.
            Title = "HOW WAS\nYOUR\nWORKOUT?";
            // Ordered from WayTooEasy to WayTooHard.
            DifficultyChoices = new List<DifficultyChoice> 
            { 
                DifficultyChoice.WayTooEasy, 
                DifficultyChoice.TooEasy, 
                DifficultyChoice.JustRight, 
                DifficultyChoice.TooHard, 
                DifficultyChoice.WayTooHard 
            };
            DoneText = "Thank you\n\nYOUR NEXT WORKOUT WILL NOW BE OPTIMISED\n";
            DoneButtonText = "Home";

            LogInsight();
        }

        public void DifficultyChosen(DifficultyChoice choice)
        {
            // No state in this view model changes; the difficulty score is kept behind the app
            // service.
            _appService.ChangeDifficultyScore(choice);
        }

        internal override void LogInsight(LogActionType type = LogActionType.Open, string message = null)
        {
            Log("WorkoutDoneViewModel", type, message);
        }
	}
}
