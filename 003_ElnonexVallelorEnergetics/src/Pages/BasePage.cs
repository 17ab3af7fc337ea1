/*
 * Abstract base for the app's content pages: each derived page must call InitBase from its
 * constructor, which sets the background colour and then runs Init, InitVisual and InitBindings
 * before putting the page's view on screen. Content is hidden by a plain property, so derived
 * pages only store their view; InitBase either copies it to the real ContentPage.Content or, when
 * BackgroundImage is set, places it inside an absolute layout over a full-screen image and an
 * optional translucent tint. Helper builders wrap a page view in a parallax-header scroll view, a
 * top nav bar overlay or a bottom footer overlay. Navigation helpers push pages, modally inside a
 * NavPage with a close item, and remove or insert pages on the stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Elnonex.Vallelor.Energetics.Views;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.ViewModels;
using System.Runtime.CompilerServices;
using Elnonex.Core.Mobile;

namespace Elnonex.Vallelor.Energetics.Pages
{
    public abstract class BasePage : ContentPage
    {
        /// <summary>
        /// Raised from OnDisappearing, so it fires each time the page leaves the screen, not only
        /// when it is removed from the stack.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// InitBase reads this once to choose between a plain content page and the layered
        /// background layout; changing it later does not rebuild the page in the code here.
        /// </summary>
        public static readonly BindableProperty BackgroundImageProperty =
            BindableProperty.Create("BackgroundImage", typeof(string), typeof(BasePage), default(string));
        public String BackgroundImage
        {
            get { return (String)GetValue(BackgroundImageProperty); }
            set
            {
                if (String.Equals(BackgroundImage, value))
                    return;
                SetValue(BackgroundImageProperty, value);
                OnPropertyChanged(nameof(BackgroundImage));
            }
        }

        /// <summary>
        /// Raised by the close toolbar item that NavigateTo adds for a modal page, just before the
        /// modal is popped.
        /// </summary>
        public event EventHandler CloseButtonPressed;


        public BaseViewModel ViewModel;

        View _content;
        /// <summary>
        /// Assigning this only stores the view and raises a notification; the view reaches the
        /// screen when InitBase copies it to base.Content or wraps it in SetBackgroundImage, so a
        /// later assignment does not change what is displayed here.
        /// </summary>
        public new View Content
        {
            get { return _content; }
            set
            {
                if (_content == value)
                    return;
                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        EFooter _footer;
        public EFooter Footer
        {
            get { return _footer; }
            set
            {
                if (_footer == value)
                    return;
                _footer = value;
                OnPropertyChanged(nameof(Footer));
            }
        }

        /// <summary>
        /// Left at its default, no tint is drawn; any other colour adds an overlay of its RGB at
        /// 0.8 alpha over the background image.
        /// </summary>
        Color _fadeViewColour;
        public Color FadeViewColour
        {
            get { return _fadeViewColour; }
            set
            {
                if (Equals(_fadeViewColour, value))
                    return;
                _fadeViewColour = value;
                OnPropertyChanged(nameof(FadeViewColour));
            }
        }

        bool _isModal;
        /// <summary>
        /// Set to true by NavigateTo when the page is pushed modally.
        /// </summary>
        public bool IsModal
        {
            get { return _isModal; }
            set
            {
                if (Equals(_isModal, value))
                    return;
                _isModal = value;
                OnPropertyChanged(nameof(IsModal));
            }
        }


        EAbsoluteLayout _mainLayout;

        public ENavBar NavBar;

        /// <summary>
        /// Hides the native navigation bar and binds Title to a Title property on the binding
        /// context; derived constructors must call InitBase afterwards themselves.
        /// </summary>
        protected BasePage()
        {
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            this.SetBinding(TitleProperty, "Title");
        }

        /// <summary>
        /// NEEDED for iOS - TO INIT THE PAGES AFTER THE CONSTRUCTOR HAS FINISHED!
        /// </summary>
        internal void InitBase()
        {
            BackgroundColor = CoreInfo.AppVisuals.Colour.PrimaryBackground;
            // The order matters: Init sets the BindingContext, InitVisual may read the view model
            // and sets Content and BackgroundImage, and InitBindings wires events to controls that
            // InitVisual created.
            Init();
            InitVisual();
            InitBindings();
            // Content only reaches the real page here; when a background image is set it goes
            // through SetBackgroundImage instead.
            if (BackgroundImage != null)
                SetBackgroundImage();
            else
                base.Content = Content;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        #region BasePageAbs
        public abstract void Init();

        protected abstract void InitVisual();

        protected abstract void InitBindings();
        #endregion

        #region NavigationMethods
        /// <summary>
        /// A modal push wraps the page in a NavPage and marks it IsModal; if the page has no
        /// toolbar items of its own, a close item is added that raises the page's
        /// CloseButtonPressed and then pops the modal on the main thread. A non-modal push goes
        /// onto the current stack, and withAnimation applies only to that branch.
        /// </summary>
        internal async Task NavigateTo(BasePage page, bool modal = false, bool withAnimation = true)
        {
            if (modal)
            {
                var navPage = new NavPage(page);

                page.IsModal = true;

                if (!page.ToolbarItems.Any())
                {
                    navPage.ToolbarItems.Add(new ToolbarItem("", "CloseIcon.png", () =>
                    {
                        page.CloseButtonPressed?.Invoke(this, null);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Navigation.PopModalAsync();
                        });
                    }));
                }
                await Navigation.PushModalAsync(navPage);
            }
            else
            {
                await Navigation.PushAsync(page, withAnimation);
            }
        }

        /// <summary>
        /// Right-side items get priority 0 and all others 1; the item is added to this page's
        /// ToolbarItems and returned to the caller.
        /// </summary>
        internal ToolbarItem AddToolbarItem(string name, string icon, bool rightSide, Action activated)
        {
            var newItem = new ToolbarItem(name, icon, activated, ToolbarItemOrder.Default, rightSide ? 0 : 1);
            ToolbarItems.Add(newItem);
            return newItem;
        }
        #endregion

        /// <summary>
        /// Each appearance forces a garbage collection and applies the Title binding again.
        /// </summary>
        protected override void OnAppearing()
        {
            GC.Collect();
            base.OnAppearing();
            this.SetBinding(TitleProperty, "Title");
        }

        protected override void OnDisappearing()
        {
            GC.Collect();
            Closed?.Invoke(this, null);
            base.OnDisappearing();
        }

        /// <summary>
        /// Replays appearance on demand: on iOS the full OnAppearing runs, including the collection
        /// and Title binding, and on every platform ManualOnAppearing runs, which derived pages can
        /// override.
        /// </summary>
        public void CallOnAppearing()
        {
            if (Device.OS == TargetPlatform.iOS)
                OnAppearing();
            ManualOnAppearing();
        }

        protected virtual void ManualOnAppearing()
        {
        }


        ScrollView _imagedScrollView;
        /// <summary>
        /// Caches the header height once layout has given it a positive value.
        /// </summary>
        double _imageHeight;

        FadeImageLayout _fadeImageLayout;

        bool _isImagedView;

        /// <summary>
        /// Stacks a FadeImageLayout header above pageView inside a ScrollView and drives
        /// ImageParallax from its Scrolled event. Only the header and scroll view from the latest
        /// call are kept in fields. ImageParallax also runs once straight away so the header starts
        /// in its resting position.
        /// </summary>
        public View GetImagedView(View pageView, string imageUrl, string placeholderimage, View overlayView = null, bool shadeBackground = false, View barView = null, bool isWorkoutDetail = false)
        {
            var imagedView = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
            };

            _fadeImageLayout = new FadeImageLayout(imageUrl, overlayView, placeholderimage, shadeBackground, barView, isWorkoutDetail);
            imagedView.Children.Add(_fadeImageLayout);
            imagedView.Children.Add(pageView);

            _imagedScrollView = new ScrollView
            {
                Content = imagedView
            };

            _imagedScrollView.Scrolled += (s, e) =>
            {
                ImageParallax();
            };
            ImageParallax();
            _isImagedView = true;

            return _imagedScrollView;
        }

        /// <summary>
        /// Acts only on Android and only after GetImagedView has run, applying the parallax as if
        /// ScrollY were 0.
        /// </summary>
        public void ResetImageParallax()
        {
            if (_isImagedView && Device.OS == TargetPlatform.Android)
                ImageParallax(true);
        }

        /// <summary>
        /// Scrolling down moves the header down at 40% of the scroll distance so it trails the
        /// content; pulling past the top, where ScrollY is negative, enlarges the header and shifts
        /// it by half the pull.
        /// </summary>
        void ImageParallax(bool reset = false)
        {
            // Height is not positive before layout, so the lookup is retried on later calls until
            // a positive value is cached.
            if (_imageHeight <= 0)
                _imageHeight = _fadeImageLayout.HeaderDragLayout.Height;

            double pageScrollY = reset ? 0 : _imagedScrollView.ScrollY;

            // For example, ScrollY 100 gives a translation of 40 at scale 1.
            var translationY = pageScrollY * 0.4;

            if (translationY >= 0)
            {
                _fadeImageLayout.HeaderDragLayout.Scale = 1;
                _fadeImageLayout.HeaderDragLayout.TranslationY = translationY;
            }
            else
            {
                // For example, with a header 200 high and ScrollY -50: newHeight 250, scale 1.25,
                // translation -25.
                var newHeight = _imageHeight + (pageScrollY * -1); // ADD POSATIVE
                _fadeImageLayout.HeaderDragLayout.Scale = newHeight / _imageHeight;
                _fadeImageLayout.HeaderDragLayout.TranslationY = pageScrollY / 2;
            }
        }



        /// <summary>
        /// Layers the full-screen image at index 0, the optional fade view at index 1 and the page
        /// content on top, each stretched to fill the absolute layout proportionally.
        /// </summary>
        void SetBackgroundImage()
        {
            // A page with no content still gets an empty StackLayout, so there is a view to place
            // above the background.
            Content = Content ?? new StackLayout();

            AbsoluteLayout.SetLayoutFlags(Content, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(Content, new Rectangle(0, 0, 1, 1));

            _mainLayout = new EAbsoluteLayout
            {
                WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width,
                HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height,
                Children = {
                    Content
                }
            };

            var backgroundImage = new ECachedImage
            {
                HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height,
                WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width,
                Source = BackgroundImage,
                Aspect = Aspect.AspectFill
            };

            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));

            _mainLayout.Children.Insert(0, backgroundImage);

            base.Content = _mainLayout;

            // A freshly constructed Color is treated as meaning no tint colour was chosen.
            if (FadeViewColour != new Color())
                AddFadeView();
            else
                BackgroundColor = CoreInfo.AppVisuals.Colour.PrimaryBackground;
        }

        void AddFadeView()
        {
            // Only the RGB of FadeViewColour is kept and alpha is forced to 0.8; inserting at
            // index 1 relies on the background image already being at index 0 and the content
            // after it.
            var fadeView = new StackLayout
            {
                BackgroundColor = Color.FromRgba(FadeViewColour.R, FadeViewColour.G, FadeViewColour.B, 0.8),
            };

            AbsoluteLayout.SetLayoutFlags(fadeView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(fadeView, new Rectangle(0, 0, 1, 1));

            _mainLayout.Children.Insert(1, fadeView);
        }


        /// <summary>
        /// Used when called in a nav stack, containes layout for nav bar at the top
        /// </summary>
        /// <returns>The nav view.</returns>
        /// <param name="pageContentView">The view for the page content.</param>
        /// <param name="backNeeded">Decide on using the defaiult back button.</param>
        /// <param name="closeNeeded">Decide on using the default close button.</param>
        public View GetNavView(View pageContentView, bool backNeeded, bool pauseNeeded, bool playNeeded, bool closeNeeded, bool settingsNeeded, View quitView = null)
        {
            // Stores the bar in the NavBar field and shows the play, pause and settings buttons
            // according to the flags passed in.
            var layout = new EAbsoluteLayout
            {
                HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height,
                WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width
            };

            NavBar = new ENavBar
            {
                CloseIsVisible = closeNeeded,
                PlayIsVisible = playNeeded,
                PauseIsVisible = pauseNeeded,
                BackIsVisible = backNeeded,
                SettingsIsVisible = settingsNeeded
            };

            AbsoluteLayout.SetLayoutFlags(pageContentView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(pageContentView, new Rectangle(0, 0, 1, 1));

            AbsoluteLayout.SetLayoutFlags(NavBar, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(NavBar, new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            // Children added later draw on top, so the nav bar sits above the content and the quit
            // view, when given, above both.
            layout.Children.Add(pageContentView);

            layout.Children.Add(NavBar);

            if (quitView != null)
            {
                AbsoluteLayout.SetLayoutFlags(quitView, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(quitView, new Rectangle(0, 0, 1, 1));
                layout.Children.Add(quitView);
            }

            return layout;
        }

        /// <summary>
        /// Contains the page content with a footer bar at the bottom
        /// </summary>
        /// <returns>The footer view.</returns>
        /// <param name="pageContentView">The view for the page content.</param>
        /// <param name="backNeeded">Decide on using the defaiult back button.</param>
        public View GetFooterView(View pageContentView, string imageUrl, bool backNeeded, bool wizardSectionNeeded, bool nextNeeded)
        {
            // Uses the same overlay pattern as GetNavView, but the footer is pinned to the
            // bottom-left at proportional position (0, 1) and stored in Footer. A derived page
            // must call this in InitVisual before subscribing to Footer events in InitBindings.
            var layout = new EAbsoluteLayout
            {
                HeightRequest = AppInfo.DeviceSpec.ScreenSize.Height,
                WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width
            };

            Footer = new EFooter
            {

                WizardSectionImageUrl = imageUrl,
                WizardSectionIsVisible = wizardSectionNeeded,
                NextIsVisible = nextNeeded,
                BackIsVisible = backNeeded
            };

            AbsoluteLayout.SetLayoutFlags(pageContentView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(pageContentView, new Rectangle(0, 0, 1, 1));

            AbsoluteLayout.SetLayoutFlags(Footer, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(Footer, new Rectangle(0f, 1f, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            layout.Children.Add(pageContentView);

            layout.Children.Add(Footer);

            return layout;
        }


        /// <summary>
        /// RemovePages calls this on each page it removes; the base version does nothing.
        /// </summary>
        public virtual void Dispose()
        { }

        #region Page Removal

        /// <summary>
        /// Copies the navigation stack first so removals do not change the collection being looped
        /// over, then removes every page whose exact runtime type is listed (derived types do not
        /// match) and disposes it. Any exception thrown along the way is caught and discarded,
        /// which leaves the rest of the stack unprocessed. When popPage is true the top page is
        /// popped afterwards without awaiting.
        /// </summary>
        internal void RemovePages(bool popPage, params Type[] pages)
        {
            try
            {

                var buffer = new System.Collections.Generic.List<Page>();
                foreach (var page in Navigation.NavigationStack)
                    buffer.Add(page);

                for (int i = 0; i < buffer.Count; i++)
                {
                    foreach (var pageType in pages)
                    {
                        if (buffer[i].GetType() == pageType)
                        {
                            Navigation.RemovePage(buffer[i]);
                            ((BasePage)buffer[i]).Dispose();
                            buffer[i] = null;
                            GC.Collect();
                            break;
                        }
                    }
                }
                if (popPage)
                    Navigation.PopAsync();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each page is inserted directly below the current top page, so passing A then B gives a
        /// stack ending in A, B, then the top page.
        /// </summary>
        internal void AddPagesBefore(params BasePage[] pages)
        {
            foreach (var page in pages)
            {
                Navigation.InsertPageBefore(page, Navigation.NavigationStack.Last());
            }
        }
        #endregion

       
    }
}
