/*
 * Holds the display data for one card (an id, media and image URLs, a title, button text, a
 * background colour and a class id) and raises PropertyChanged whenever a setter receives a
 * different value, so bound views can refresh. The constructor creates three commands that a view
 * can bind to buttons. Executing one of them only raises the matching public event with this card
 * as sender, so listeners subscribe to those events rather than replacing the commands.
 */
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using ICommand = System.Windows.Input.ICommand;

namespace Elnonex.Vallelor.Energetics.ViewModels.Models
{
    public class CardModel : INotifyPropertyChanged
    {
        #region Fields

        private int _id;

        private string _mediaUrl;

        private string _title;

        private string _buttonText;

        private string _actionButtonImageUrl;

        private Color _informationBackgroundColor;

        private string _actionButtonClassId;

        private ICommand _actionButtonClicked;

        private ICommand _playButtonCommand;

        private ICommand _pauseButtonClicked;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Each setter returns early when the value is equal, so no notification fires and two-way
        /// bindings do not echo updates back and forth.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set
            {
                if(Equals(_id, value)) return;

                _id = value;

                OnPropertyChanged("Id");
            }
        }

        public string MediaUrl
        {
            get { return _mediaUrl; }
            set
            {
                // Ordinal comparison means a value that differs only in letter case still counts
                // as a change and notifies.
                if(string.Equals(_mediaUrl, value, System.StringComparison.Ordinal)) return;

                _mediaUrl = value;

                OnPropertyChanged("MediaUrl");
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if(string.Equals(_title, value, System.StringComparison.Ordinal)) return;

                _title = value;

                OnPropertyChanged("Title");
            }
        }

        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                if(string.Equals(_buttonText, value, System.StringComparison.Ordinal)) return;

                _buttonText = value;
                
                OnPropertyChanged("ButtonText");
            }
        }

        public string ActionButtonImageUrl
        {
            get { return _actionButtonImageUrl; }
            set
            {
                if(string.Equals(_actionButtonImageUrl, value, System.StringComparison.Ordinal)) return;

                _actionButtonImageUrl = value;

                OnPropertyChanged("ActionButtonImageUrl");
            }
        }

        public Color InformationBackgroundColor
        {
            get { return _informationBackgroundColor; }
            set
            {
                // Equals compares the Color struct by value, so assigning an equal colour that was
                // built separately does not notify.
                if(Equals(_informationBackgroundColor, value)) return;

                _informationBackgroundColor = value;

                OnPropertyChanged("InformationBackgroundColor");
            }
        }

        public string ActionButtonClassId
        {
            get { return _actionButtonClassId; }
            set
            {
                if(string.Equals(_actionButtonClassId, value, System.StringComparison.Ordinal)) return;

                _actionButtonClassId = value;

                OnPropertyChanged("ActionButtonClassId");
            }
        }

        public ICommand ActionButtonClicked
        {
            get { return _actionButtonClicked; }
            // Only this class or a subclass can replace the command. The check compares
            // references, so a new command instance always notifies.
            protected set
            {
                if(_actionButtonClicked == value) return;

                _actionButtonClicked = value;

                OnPropertyChanged("ActionButtonClicked");
            }
        }

        public ICommand PlayButtonClicked
        {
            get { return _playButtonCommand; }
            protected set
            {
                if(_playButtonCommand == value) return;

                _playButtonCommand = value;

                OnPropertyChanged("PlayButtonClicked");
            }
        }

        public ICommand PauseButtonClicked
        {
            get { return _pauseButtonClicked; }
            protected set
            {
                if(_pauseButtonClicked == value) return;

                _pauseButtonClicked = value;

                OnPropertyChanged("PauseButtonClicked");
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Raised with this card as sender and null event args, and the command's parameter is not
        /// passed on.
        /// </summary>
        public event System.EventHandler ActionButtonEvent;

        public event System.EventHandler PlayButtonEvent;

        public event System.EventHandler PauseButtonEvent;

        #endregion Events

        #region Constructors

        public CardModel()
        {
            // Set through the property, so construction raises PropertyChanged even though no
            // handler can be attached yet.
            InformationBackgroundColor = AppInfo.Colour.White;

            // The command's parameter is ignored. If nothing is subscribed, executing the command
            // does nothing.
            ActionButtonClicked = new Command(key =>
            {
                if(ActionButtonEvent == null) return;
                ActionButtonEvent(this, null);
            });

            PlayButtonClicked = new Command(key =>
            {
                if(PlayButtonEvent == null) return;
                PlayButtonEvent(this, null);
            });

            PauseButtonClicked = new Command(key =>
            {
                if(PauseButtonEvent == null) return;
                PauseButtonEvent(this, null);
            });
        }

        #endregion Constructors

        #region INotifyPropertyChanged

        #pragma warning disable 1591
        /// <summary>
        /// Keeps the event's backing field out of serialization, so subscribers are not serialized
        /// along with the card.
        /// </summary>
        [field: System.NonSerialized]
        #pragma warning restore 1591
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The CallerMemberName default supplies the calling member's name when no argument is
        /// given. The setters here pass names explicitly, so those strings must match the property
        /// names for bindings to update.
        /// </summary>
        public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = PropertyChanged;

            if(handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged
    }
}
