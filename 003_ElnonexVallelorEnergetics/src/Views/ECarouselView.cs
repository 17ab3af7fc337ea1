/*
 * Builds the carousel containers and the media boxes that cards place above their text. The two
 * carousel classes size themselves to the full screen width and to one card's height.
 * EWorkoutCarouselView keeps its own gap, item width and scroll flag, and raises a change
 * notification only when a value really changes. EImageLayout and EVideoLayout each wrap one media
 * view sized to the card width and the video height.
 */
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    /// <summary>
    /// The core carousel to be used, a custom built one.
    /// </summary>
    public class ECarouselView : CarouselLayout
    {
#region Constructor(s)
        public ECarouselView()
        {
            // The width comes from the device screen, so the carousel spans the display; the
            // height is one card's height, so each card fits vertically.
            WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width;
            HeightRequest = AppInfo.AppValues.CardHeight;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.Center;
            Scrollable = true;
        }
#endregion
    }

    public class EWorkoutCarouselView : RiCarouselView
    {
        // ===============================================================
        //                      Fields
        // ===============================================================
        private int _carouselGap;
        private int _itemWidth;
        private bool _scrollable;

        // ===============================================================
        //                      Constructor(s)
        // ===============================================================
        public EWorkoutCarouselView()
        {
            WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width;
            HeightRequest = AppInfo.AppValues.CardHeight;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.Center;
            // This goes through the Scrollable property below, so the default false becomes true
            // and one change notification is raised during construction.
            Scrollable = true;
        }

        // ===============================================================
        //                      Properties
        // ===============================================================
        public int CarouselGap
        {
            get { return _carouselGap; }
            set {
                // Unchanged values return early, so bindings are not refreshed needlessly; for
                // example, setting CarouselGap to 10 twice raises only one notification.
                if (Equals (_carouselGap, value))
                {
                    return;
                }
                _carouselGap = value;
                // The string must match the property name exactly, or bound views will not pick up
                // the change.
                this.OnPropertyChanged("CarouselGap");
            }
        }
        public int ItemWidth
        {
            get { return _itemWidth; }
            set {
                if (Equals (_itemWidth, value))
                {
                    return;
                }
                _itemWidth = value;
                this.OnPropertyChanged("ItemWidth");
            }
        }
        public bool Scrollable
        {
            get { return _scrollable; }
            set {
                if (Equals (_scrollable, value))
                {
                    return;
                }
                _scrollable = value;
                this.OnPropertyChanged("Scrollable");
            }
        }

        public int SelectedIndex
        {
            // Read-only view of the base Position, so the selection can only change through the
            // base class.
            get { return this.Position; }
        }
    }

    public class EImageLayout : EStackLayout
    {
        /// <summary>
        /// Public so owners can bind its source and release it; EWorkoutCardView binds
        /// SourceProperty on this field.
        /// </summary>
        public ECardRoundedCachedImage ImageView;

        public EImageLayout()
        {
            VerticalOptions = LayoutOptions.Start;
            HeightRequest = AppInfo.AppValues.VideoHeight;
            WidthRequest = AppInfo.AppValues.CardWidth;
            HorizontalOptions = LayoutOptions.Start;

            // The image gets the same width and height as its container, so it fills the whole
            // media area.
            ImageView = new ECardRoundedCachedImage {
                HeightRequest = AppInfo.AppValues.VideoHeight,
                WidthRequest = AppInfo.AppValues.CardWidth,
            };

            this.Children.Add(ImageView);
        }

        public void CallDispose()
        {
            // Assumes ImageView is still set; EWorkoutCardView calls this once and then drops its
            // reference to the layout.
            this.ImageView.CallDispose();
        }
    }

    public class EVideoLayout : EStackLayout
    {
        public Octane.Xam.VideoPlayer.VideoPlayer CustomVideo;
        
        public EVideoLayout()
        {
            VerticalOptions = LayoutOptions.Start;
            HeightRequest = AppInfo.AppValues.VideoHeight;
            WidthRequest = (int)AppInfo.AppValues.CardWidth;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            // The player's built-in controls are hidden, so playback depends on whatever drives
            // this player from outside.
            CustomVideo = new Octane.Xam.VideoPlayer.VideoPlayer {
                WidthRequest = (int)AppInfo.AppValues.CardWidth,
                HeightRequest = AppInfo.AppValues.VideoHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                DisplayControls = false
            };

            this.Children.Add(CustomVideo);
        }
    }
}
