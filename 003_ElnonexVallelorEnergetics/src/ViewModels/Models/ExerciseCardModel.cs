/*
 * Bindable model for one card in a horizontal carousel, holding its header, description, video
 * state and button command. The first and last cards get computed outer margins that centre a card
 * of AppValues.CardWidth on the screen. Their flag setters also announce changes to the derived
 * ExtraItemWidth and CardMargin so bindings re-read them. The button command and StopCurrentVideo
 * do no work themselves; they raise ButtonEvent and StopVideo for a subscriber to act on.
 */
using FFImageLoading.Forms;
using static Elnonex.Core.Mobile.CoreInfo;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.ViewModels.Models
{
    /// <summary>
    /// Card carousel model
    /// </summary>
    public class ExerciseCardModel : CardModel
    {
        private bool _visible;
        private bool _isFirstCard;
        private bool _isLastCard;

        public event EventHandler ButtonEvent;

        private ICommand _buttonClicked;

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (Equals(_visible, value)) return;
                _visible = value;
                OnPropertyChanged();
            }
        }

        public bool IsFirstCard
        {
            get { return _isFirstCard; }
            set
            {
                if (Equals(_isFirstCard, value)) return;
                _isFirstCard = value;
                OnPropertyChanged("ExtraItemWidth");
                OnPropertyChanged("CardMargin");
                OnPropertyChanged();
            }
        }

        public bool IsLastCard
        {
            get { return _isLastCard; }
            set
            {
                if (Equals(_isLastCard, value)) return;
                _isLastCard = value;
                OnPropertyChanged("ExtraItemWidth");
                OnPropertyChanged("CardMargin");
                OnPropertyChanged();
            }
        }

        public double ExtraItemWidth
        {
            get
            {
                // When both flags are true the first-card margin wins; a middle card gets 0.
                return IsFirstCard ? CarouselFirstItemMargin.Left :
                    IsLastCard ? CarouselLastItemMargin.Right : 0;
            }
        }

        public Thickness CardMargin
        {
            get { return IsFirstCard ? CarouselFirstItemMargin : IsLastCard ? CarouselLastItemMargin : new Thickness() ; }
        }

        public Thickness CarouselPadding
        {
            get
            {
                // Half the gap on each side, so two neighbouring cards are separated by one full
                // CarouselGap.
                return new Thickness(AppInfo.AppValues.CarouselGap / 2, 0);
            }
        }

        private Thickness CarouselFirstItemMargin
        {
            // Left margin that centres the first card: screen width 400, card width 300 and gap 20
            // give (400 - 300) / 2 - 10 = 40. CardWidth is truncated to an int before the
            // subtraction.
            get { return new Thickness((Elnonex.Core.Mobile.CoreInfo.DeviceSpec.ScreenSize.Width - (int) AppInfo.AppValues.CardWidth) / 2d - CarouselPadding.Left, 0, 0, 0); }
        }

        private Thickness CarouselLastItemMargin
        {
            // Same value as the first-card margin, placed on the right for the last card.
            get { return new Thickness(0, 0, (Elnonex.Core.Mobile.CoreInfo.DeviceSpec.ScreenSize.Width - (int) AppInfo.AppValues.CardWidth) / 2d - CarouselPadding.Right, 0); }
        }

        public ExerciseCardModel()
        {
            ButtonClicked = new Command(key =>
            {
                // Raises ButtonEvent with this card as sender and null args; the command parameter
                // is unused.
                if (ButtonEvent == null) return;
                ButtonEvent(this, null);
            });

            // Video starts fully opaque and the card visible; ButtonOpacity is not set and stays
            // at its default of 0.
            VideoOpacity = 1;
            Visible = true;
        }

        public ICommand ButtonClicked
        {
            get { return _buttonClicked; }
            protected set
            {
                if (_buttonClicked == value) return;
                _buttonClicked = value;
                OnPropertyChanged();
            }
        }

        private string _headerText;
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                if (string.Equals(_headerText, value)) return;
                _headerText = value;
                OnPropertyChanged();
            }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value)) return;
                _description = value;
                OnPropertyChanged();
            }
        }

        private bool _hasVideo;

        public bool HasVideo
        {
            get { return _hasVideo; }
            set
            {
                if (Equals(_hasVideo, value)) return;
                _hasVideo = value;
                // ActionButtonVisible is derived from HasVideo, so its binding is notified too;
                // the action button shows only when there is no video.
                OnPropertyChanged("ActionButtonVisible");
                OnPropertyChanged();
            }
        }

        private double _buttonOpacity;

        public double ButtonOpacity
        {
            get { return _buttonOpacity; }
            set
            {
                // Exact double comparison: any different value, however small the change, raises a
                // notification.
                if (Equals(_buttonOpacity, value)) return;
                _buttonOpacity = value;
                OnPropertyChanged();
            }
        }

        private double _videoOpacity;

        public double VideoOpacity
        {
            get { return _videoOpacity; }
            set
            {
                if (Equals(_videoOpacity, value)) return;
                _videoOpacity = value;
                OnPropertyChanged();
            }
        }

        private bool _videoEnabled;

        public bool VideoEnabled
        {
            get { return _videoEnabled; }
            set
            {
                if (Equals(_videoEnabled, value)) return;
                _videoEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool ActionButtonVisible => !HasVideo;

        public event EventHandler StopVideo;

        /// <summary>
        /// Raises StopVideo so whatever plays this card's video can stop it; nothing happens
        /// without a subscriber.
        /// </summary>
        public void StopCurrentVideo()
        {
            StopVideo?.Invoke(this, null);
        }
    }
}
