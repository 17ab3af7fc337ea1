/*
 * Shows one workout's text for the current user. Init resolves the workout service, reads the
 * user's fitness score, logs an open event, and then Setup looks the workout up by the id given at
 * construction. The title is the workout's header text for that score, while the workout's name
 * and description fill the other two texts.
 */
using System;
using XLabs.Ioc;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Models;
using Elnonex.Vallelor.Energetics.Services;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
	public class WorkoutDetailViewModel : BaseViewModel
	{
        private string _titleText;
        private string _descriptionText;
        private string _mainText;

        public string TitleText
        {
            get { return _titleText; }
            set
            {
                // An ordinal check avoids a change notice when the value is unchanged; the other
                // text setters work the same way.
                if (String.Equals(_titleText, value, StringComparison.Ordinal))
                    return;

                _titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        public string DescriptionText
        {
            get { return _descriptionText; }
            set
            {
                if (String.Equals(_descriptionText, value, StringComparison.Ordinal))
                    return;

                _descriptionText = value;
                OnPropertyChanged("DescriptionText");
            }
        }

        public string MainText
        {
            get { return _mainText; }
            set
            {
                if (String.Equals(_mainText, value, StringComparison.Ordinal))
                    return;

                _mainText = value;
                OnPropertyChanged("MainText");
            }
        }

        private int _workoutId;
        private WorkoutService _workoutService;
        private int _fitnessScore;

        public WorkoutDetailViewModel(int workoutId)
        {
            _workoutId = workoutId;
            InitBase();
        }

        internal override void Init()
        {
            _workoutService = Resolver.Resolve<WorkoutService>();

            // The score is read once here, so a later change to the user model does not alter the
            // title until Init runs again.
            _fitnessScore = _appService.GetUserModel().FitnessScore;

            LogInsight();

            Setup();
        }

        internal override void LogInsight(LogActionType type = LogActionType.Open, string message = null)
        {
            Log("Workout Detail", type, message);
        }

        private void Setup()
        {
            // Needs both _workoutService and _fitnessScore, so Init must set them before it calls
            // Setup.
            var workout = _workoutService.GetWorkoutById(_workoutId);
            TitleText = workout.GetHeaderTextForFitnessLevel(_fitnessScore);
            // Name goes into DescriptionText and Description into MainText; the property names do
            // not match the workout fields they hold.
            DescriptionText = workout.Name;
            MainText = workout.Description;
        }
    }
}
