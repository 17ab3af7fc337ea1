/*
 * Drives a two-step onboarding page whose page type, fixed at construction, picks the title,
 * button labels, step icon, back-button flag and log name. Init logs an open event and then fills
 * the texts. Each SaveUserPref overload loads the user model from the app service, changes one
 * part of it and saves it back, and only the fitness step marks user data as existing.
 */
using System;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Interfaces;
using Elnonex.Vallelor.Energetics.Services;
using XLabs.Ioc;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
	public class WizardStartupViewModel : BaseViewModel
	{
        /// <summary>
        /// Set once in the constructor; every derived getter and each SetupPage branch read it.
        /// </summary>
        private readonly WizardPageType _pageType;
        private string _topButtonText;
        private string _middleButtonText;
        private string _bottomButtonText;
        private string _titleText;

	    public string TopButtonText
	    {
	        get { return _topButtonText; }
            set
            {
                // An ordinal comparison skips the change notice when the text is unchanged; null
                // equals null, so assigning null to a null field raises nothing.
                if (String.Equals(_topButtonText, value, StringComparison.Ordinal))
                    return;

                _topButtonText = value;
                OnPropertyChanged("TopButtonText");
            }
	    }

        public string MiddleButtonText
	    {
	        get { return _middleButtonText; }
            set
            {
                if (String.Equals(_middleButtonText, value, StringComparison.Ordinal))
                    return;

                _middleButtonText = value;
                OnPropertyChanged("MiddleButtonText");
            }
	    }

        public string BottomButtonText
	    {
	        get { return _bottomButtonText; }
            set
            {
                if (String.Equals(_bottomButtonText, value, StringComparison.Ordinal))
                    return;

                _bottomButtonText = value;
                OnPropertyChanged("BottomButtonText");
            }
	    }

        public string TitleText
	    {
	        get { return _titleText; }
            set
            {
                if (String.Equals(_titleText, value, StringComparison.Ordinal))
                    return;

                _titleText = value;
                OnPropertyChanged("TitleText");
            }
	    }

	    public string SectionImageUrl
	    {
            // Any page type other than GenderSelection gets the step-two icon.
            get { return (_pageType != WizardPageType.GenderSelection ? AppInfo.Icon.WizardStepTwo : AppInfo.Icon.WizardStepOne); }
	    }

        public bool BackButtonNeeded
        {
            get { return _pageType == WizardPageType.FitnessSelection; }
        }

        public string PageType
        {
            // Any type other than GenderSelection reports "Fitness Selection", while the gender
            // page reports "GenderSelection" with no space, and that exact string is what Log
            // receives.
            get { return _pageType != WizardPageType.GenderSelection ? "Fitness Selection" : "GenderSelection"; }
        }

        public WizardStartupViewModel(WizardPageType pageType)
	    {
	        // Assigned before InitBase so that any setup it runs already sees the page type.
	        _pageType = pageType;
	        InitBase();
	    }

        internal override void Init()
        {
            LogInsight();
            SetupPage();
        }

        internal override void LogInsight(LogActionType type = LogActionType.Open, string message = null)
        {
            Log(PageType, type, message);
        }

        private void SetupPage()
        {
            // The gender page sets only two buttons, so BottomButtonText stays null there; a page
            // type matching neither branch leaves all texts null.
            if (_pageType == WizardPageType.GenderSelection)
            {
                TitleText = "Get Started".ToUpper();
                TopButtonText = "Male";
                MiddleButtonText = "Female";
            }
            else if (_pageType == WizardPageType.FitnessSelection)
            {
                TitleText = "Choose your fitness level".ToUpper();
                TopButtonText = "Beginner";
                MiddleButtonText = "Intermediate";
                BottomButtonText = "Advanced";
            }
        }

        internal void SaveUserPref(bool isMale)
        {
            var userModel = _appService.GetUserModel();
            userModel.IsMale = isMale;
            _appService.SaveUserModel(userModel);
        }

        internal void SaveUserPref(UserFitnessLevel fitnessLevel)
        {
            var userModel = _appService.GetUserModel();
            // The enum's numeric value is stored as the fitness score, and UserDataExists is set
            // only here, so this step, not the gender step, flags the user data as saved.
            userModel.FitnessScore = (int) fitnessLevel;
            userModel.UserDataExists = true;
            _appService.SaveUserModel(userModel);
        }
	}
}
