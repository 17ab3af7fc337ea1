/*
 * Builds a top navigation bar with back, pause and play buttons grouped on the left and close and
 * settings buttons on the right. Each button binds its IsVisible to a bool bindable property of
 * the bar, because every button's BindingContext is the bar itself, and each click is forwarded as
 * a bar event. Owners show buttons by setting those properties and subscribe to the events; every
 * visibility property defaults to false, so a new bar shows no buttons until told to. The close
 * icon switches between light and dark through CloseIconDark and the OnPropertyChanged override.
 */
using System;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class ENavBar : EStackLayout
    {
        #region Events
        /// <summary>
        /// Each event is raised with the bar as sender and null args, and only when at least one
        /// handler is attached.
        /// </summary>
        public event EventHandler BackPressed;
        public event EventHandler ClosePressed;
        public event EventHandler SettingsPressed;
        public event EventHandler WorkoutPausedPressed;
        public event EventHandler WorkoutPlayPressed;
        #endregion

        #region Properties
        /// <summary>
        /// Default false hides the back button until a caller sets BackIsVisible; the button's
        /// IsVisible binding reads this value.
        /// </summary>
        public static readonly BindableProperty BackIsVisibleProperty = BindableProperty.Create("BackIsVisible", typeof(bool), typeof(ENavBar), false);
        public bool BackIsVisible
        {
            get { return (bool)GetValue(BackIsVisibleProperty); }
            set
            {
                // Skips SetValue when the value is unchanged; otherwise stores it and raises
                // change notification under the caller's name, BackIsVisible.
                if (object.Equals(BackIsVisible, value))
                    return;

                SetValue(BackIsVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PlayIsVisibleProperty = BindableProperty.Create("PlayIsVisible", typeof(bool), typeof(ENavBar), false);
        public bool PlayIsVisible
        {
            get { return (bool)GetValue(PlayIsVisibleProperty); }
            set
            {
                // Same guard as BackIsVisible; the play button's visibility follows this value
                // through its binding.
                if (object.Equals(PlayIsVisible, value))
                    return;

                SetValue(PlayIsVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PauseIsVisibleProperty = BindableProperty.Create("PauseIsVisible", typeof(bool), typeof(ENavBar), false);
        public bool PauseIsVisible
        {
            get { return (bool)GetValue(PauseIsVisibleProperty); }
            set
            {
                if (object.Equals(PauseIsVisible, value))
                    return;

                SetValue(PauseIsVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty CloseIsVisibleProperty = BindableProperty.Create("CloseIsVisible", typeof(bool), typeof(ENavBar), false);
        public bool CloseIsVisible
        {
            get { return (bool)GetValue(CloseIsVisibleProperty); }
            set
            {
                if (object.Equals(CloseIsVisible, value))
                    return;

                SetValue(CloseIsVisibleProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty SettingsIsVisibleProperty = BindableProperty.Create("SettingsIsVisible", typeof(bool), typeof(ENavBar), false);
        public bool SettingsIsVisible
        {
            get { return (bool)GetValue(SettingsIsVisibleProperty); }
            set
            {
                if (object.Equals(SettingsIsVisible, value))
                    return;

                SetValue(SettingsIsVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain field rather than a bindable property, so CloseIconDark cannot be a binding
        /// target; the icon switch depends on the setter calling OnPropertyChanged.
        /// </summary>
        private bool _CloseIconDark = false;

        public bool CloseIconDark
        {
            get { return _CloseIconDark; }
            set
            {
                if (object.Equals(_CloseIconDark, value))
                    return;

                // Must stay before OnPropertyChanged so the override reads the new value when
                // choosing the close icon.
                _CloseIconDark = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Private Members
        private NavButton _closeButton;
        private NavButton _settingsButton;
        private NavButton _backButton;
        private NavButton _workoutPauseButton;
        private NavButton _workoutPlayButton;
        private EStackLayout _leftButtonLayout;
        private EStackLayout _rightButtonLayout;
        #endregion

        #region Constructor
        public ENavBar()
        {
            // One padding value feeds both the width calculation and the platform-dependent
            // Padding below.
            double sidePadding = AppInfo.AppValues.PaddingNormal;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            WidthRequest = AppInfo.PaddingWidthSizeRequest(sidePadding, AppInfo.DeviceSpec.ScreenSize.Width);

            // Android gets uniform PaddingNormal; other platforms add 20 to the top, so a
            // PaddingNormal of 10 gives left, top, right and bottom of 10, 30, 10 and 10.
            Padding = Device.OS == TargetPlatform.Android ? AppInfo.AppValues.PaddingNormal : new Thickness(sidePadding, sidePadding + 20, sidePadding, sidePadding);
            Orientation = StackOrientation.Horizontal;


            // Setting BindingContext to the bar makes the IsVisible binding path resolve against
            // the bar's own CloseIsVisible property.
            _closeButton = new NavButton("CloseButton")
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Source = AppInfo.Icon.CloseIcon,
                BindingContext = this,
                ClassId = "X"
            };
            _closeButton.SetBinding(Button.IsVisibleProperty, "CloseIsVisible");
            // Forwards the click as ClosePressed with the bar as sender, so subscribers never see
            // the inner button.
            _closeButton.Clicked += (s,e) =>
            {
                if (ClosePressed != null)
                    ClosePressed(this, null);
            };

            _settingsButton = new NavButton("SettingsButton")
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Source = AppInfo.Icon.SettingsIcon,
                BindingContext = this,
                ClassId = "SettingsIcon"
            };
            _settingsButton.SetBinding(Button.IsVisibleProperty, "SettingsIsVisible");
            _settingsButton.Clicked += (s, e) =>
            {
                if (SettingsPressed != null)
                    SettingsPressed(this, null);
            };
            _backButton = new NavButton("BackButton")
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = AppInfo.Icon.BackIcon,
                BindingContext = this,
                ClassId = "BackIcon"
            };
            _backButton.SetBinding(Button.IsVisibleProperty, "BackIsVisible");
            _backButton.Clicked += (s, e) =>
            {
                if (BackPressed != null)
                    BackPressed(this, null);
            };

            _workoutPauseButton = new NavButton("WorkoutPauseButton")
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = AppInfo.Icon.WorkoutPauseIcon,
                BindingContext = this,
                ClassId = "PauseIcon"
            };
            _workoutPauseButton.SetBinding(Button.IsVisibleProperty, "PauseIsVisible");
            _workoutPauseButton.Clicked += (s,e) =>
            {
                if (WorkoutPausedPressed != null)
                    WorkoutPausedPressed(this, null);
            };

            _workoutPlayButton = new NavButton("WorkoutPlayButton")
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = AppInfo.Icon.WorkoutPlayIcon,
                BindingContext = this,
                ClassId = "PlayIcon"
            };
            _workoutPlayButton.SetBinding(Button.IsVisibleProperty, "PlayIsVisible");
            _workoutPlayButton.Clicked += (s, e) =>
            {
                if (WorkoutPlayPressed != null)
                    WorkoutPlayPressed(this, null);
            };

            // The left group stacks pause, play and back in that order; both groups use
            // FillAndExpand so they share the bar's horizontal space.
            _leftButtonLayout = new EStackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    _workoutPauseButton,
                    _workoutPlayButton,
                    _backButton
                }
            };
            _rightButtonLayout = new EStackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    _closeButton,
                    _settingsButton
                }
            };

            Children.Add(_leftButtonLayout);
            Children.Add(_rightButtonLayout);


        }
        #endregion

        /// <summary>
        /// Sets the two buttons' IsVisible directly rather than through PlayIsVisible and
        /// PauseIsVisible, so those properties keep their old values; exactly one button ends up
        /// visible, play for true and pause for false.
        /// </summary>
        public void SetPlayPauseButton(bool showPlayButton)
        {
            _workoutPauseButton.IsVisible = !showPlayButton;
            _workoutPlayButton.IsVisible = showPlayButton;
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling setter's property name, so the
        /// CloseIconDark setter arrives here as CloseIconDark.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Base notification runs first; then only a CloseIconDark change switches the close
            // button between the dark and normal icon, and other names pass through untouched.
            if (propertyName == "CloseIconDark")
            {
                _closeButton.Source = CloseIconDark ? AppInfo.Icon.CloseIconDark : AppInfo.Icon.CloseIcon;
            }
        }
    }
}
