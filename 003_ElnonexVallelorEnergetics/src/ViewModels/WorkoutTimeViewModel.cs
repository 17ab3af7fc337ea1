/*
 * Backs the workout-length picker. Init fills a fixed list of minute options and a parallel list
 * of coloured labels, one label per option at the same index, all starting in the unselected
 * colour. SetSelectionColor recolours that label list so that only the chosen index shows white.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.Models;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Services;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
	public class WorkoutTimeViewModel : BaseViewModel
    {
        #region Properties

        private string _startButtonText;
        private List<int> _minuteList;
        private List<NumberColorModel> _timeList;
        private string _timeDisplayText;

        public string StartButtonText
        {
            get { return _startButtonText; }
            set
            {
                if (String.Equals(_startButtonText, value, StringComparison.Ordinal))
                    return;

                _startButtonText = value;
                OnPropertyChanged("StartButtonText");
            }
        }

        public List<int> MinuteList
        {
            get { return _minuteList; }
            set
            {
                // Reference comparison; only a new list instance raises the notice.
                if (_minuteList == value)
                    return;

                _minuteList = value;
                OnPropertyChanged("MinuteList");
            }
        }

        public List<NumberColorModel> TimeList
        {
            get { return _timeList; }
            set
            {
                if (_timeList == value)
                    return;

                _timeList = value;
                OnPropertyChanged("TimeList");
            }
        }

        public string TimeDisplayText
        {
            get { return _timeDisplayText; }
            set
            {
                if (String.Equals(_timeDisplayText, value, StringComparison.Ordinal))
                    return;

                _timeDisplayText = value;
                OnPropertyChanged("TimeDisplayText");
            }
        }

        #endregion

        public WorkoutTimeViewModel()
        {
            InitBase();
        }

        internal override void Init()
        {
            Title = "Set workout time".ToUpper();
            // These four values are the only lengths offered, and TimeList entries match them by
            // index.
            MinuteList = new List<int> { 7, 15, 25, 40 };


            TimeList = new List<NumberColorModel>();

            foreach (var number in MinuteList)
            {
                // The "00" format pads to two digits, so 7 shows as "07" and 40 as "40".
                TimeList.Add(new NumberColorModel { Text = number.ToString("00"), TextColor = AppInfo.Colour.UnselectedBlue });
            }

            TimeDisplayText = "Minutes";
            StartButtonText = "GENERATE WORKOUT";

            LogInsight();
        }

        public void SetSelectionColor(int newIndex)
        {
            // Every label is rewritten on each call, so the previous choice reverts without being
            // tracked; an index outside 0 to 3, such as -1, leaves all labels unselected. Items
            // change in place and TimeList is not replaced, so no TimeList notice is raised.
            for (int i = 0; i < TimeList.Count; i++)
            {
                TimeList[i].TextColor = i == newIndex ? Color.White : AppInfo.Colour.UnselectedBlue;
            }
        }

        internal override void LogInsight(LogActionType type = LogActionType.Open, string message = null)
        {
            Log("WorkoutTimeViewModel", type, message);
        }
	}
}
