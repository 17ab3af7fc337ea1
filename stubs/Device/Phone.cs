// The stand-in phone: it launches an activity the way Android does, runs the UI loop, shows the
// screen as text (the page's class, then each visible text, image, drawn shape and tappable thing
// in reading order) and takes what a user types: a number taps, back, swipe left/right, wait, ok/cancel, quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Acr.UserDialogs;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace Stubs.Device
{
    public class Phone : IDisposable
    {
        private readonly Type _activityType;
        private readonly List<Action> _tappables = new List<Action>();
        private Looper _looper;

        public Phone(string dataFolder, Type activityType)
        {
            DataFolder = dataFolder;
            _activityType = activityType;
        }

        public string DataFolder { get; }
        public FormsAppCompatActivity Activity { get; private set; }
        public Exception Crash { get; private set; }
        public bool Closed { get { return Activity == null || Activity.IsFinishing || Crash != null || _looper.HasQuit; } }

        /// <summary>
        /// Raised on the UI thread after each change of what the screen shows.
        /// </summary>
        public event EventHandler<string> ScreenChanged;

        /// <summary>
        /// The app's MainLauncher activity among the assemblies beside the phone.
        /// </summary>
        public static Type FindMainLauncher(Assembly assembly)
        {
            return assembly.GetTypes().First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
        }

        /// <summary>
        /// Opens the app as a tap on its icon does; its files live in the data folder.
        /// </summary>
        public string Start()
        {
            UseDataFolder(DataFolder);
            _looper = Looper.PrepareMainLooper();
            string lastScreen = null;
            _looper.Crashed += (s, e) => { Crash = e; ScreenChanged?.Invoke(this, "The app has stopped: " + e); };
            _looper.Idle += (s, e) =>
            {
                if (ScreenChanged == null) return;
                var screen = Render();
                if (screen == lastScreen) return;
                lastScreen = screen;
                ScreenChanged?.Invoke(this, screen);
            };
            _looper.Post(() =>
            {
                Activity = (FormsAppCompatActivity)Activator.CreateInstance(_activityType);
                Activity.Finished += (s, e) => _looper.Quit();
                Activity.Create(null);
            });
            _looper.WaitIdle();
            return Screen;
        }

        public string Screen { get { return OnUi(Render); } }

        /// <summary>
        /// Makes the folder the app's Personal folder, where Android keeps an app's own files.
        /// </summary>
        public static void UseDataFolder(string folder)
        {
            var config = System.IO.Path.Combine(folder, ".config");
            System.IO.Directory.CreateDirectory(config);
            System.IO.File.WriteAllText(System.IO.Path.Combine(config, "user-dirs.dirs"), "XDG_DOCUMENTS_DIR=\"" + folder + "\"\n");
            Environment.SetEnvironmentVariable("HOME", folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
        }

        /// <summary>
        /// Runs the function on the UI thread and hands back its result.
        /// </summary>
        public T OnUi<T>(Func<T> function)
        {
            if (Closed) return function();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _looper.Post(() =>
                {
                    try { result = function(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) throw new InvalidOperationException("Failed on the UI thread.", error);
            return result;
        }

        /// <summary>
        /// Does what the user typed and returns the screen once the app has settled.
        /// </summary>
        public string Type(string line)
        {
            var words = (line ?? "quit").Trim().Split(' ');
            int number;
            if (words[0] == "wait" && words.Length > 1)
                Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)));
            else if (words[0] == "quit")
                Dispose();
            else if (!Closed && int.TryParse(words[0], out number))
                _looper.Post(() => { if (number >= 1 && number <= _tappables.Count) _tappables[number - 1](); });
            else if (!Closed && words[0] == "back")
                _looper.Post(() => Activity.OnBackPressed());
            else if (!Closed && (words[0] == "ok" || words[0] == "cancel"))
                _looper.Post(() => { if (Activity.Platform.Alerts.Any()) Activity.Platform.AnswerAlert(words[0] == "ok"); });
            else if (!Closed && words[0] == "swipe" && words.Length > 1)
                _looper.Post(() => Swipe(words[1] == "left" ? 1 : -1));
            if (!Closed) _looper.WaitIdle();
            return Crash != null ? "The app has stopped: " + Crash : Closed ? "The app is closed." : Screen;
        }

        /// <summary>
        /// Closes the app: the activity finishes on the UI loop, then the loop ends.
        /// </summary>
        public void Dispose()
        {
            if (_looper == null) return;
            _looper.Post(() =>
            {
                if (Activity != null && !Activity.IsFinishing) Activity.Finish();
                _looper.Quit();
            });
            _looper.WaitQuit();
        }

        /// <summary>
        /// Drags the carousel on screen by half the screen's width, then lets go.
        /// </summary>
        private void Swipe(int direction)
        {
            var carousel = Visible(ShownPage()).OfType<ScrollView>().FirstOrDefault(IsCarousel);
            var native = NativeChild(carousel) as HorizontalScrollView;
            if (native == null) return;
            var metrics = Activity.Resources.DisplayMetrics;
            native.ScrollTo(native.ScrollX + direction * metrics.WidthPixels / 2, 0);
            // Only an Up event reaches the scroll view, after ScrollTo has already moved it; a
            // real finger swipe on Android sends a Down event and Move events before the Up.
            native.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 0, 0, 0));
        }

        /// <summary>
        /// The native view that the element's renderer holds as its first child.
        /// </summary>
        private static AView NativeChild(VisualElement element)
        {
            return (Xamarin.Forms.Platform.Android.Platform.GetRenderer(element)?.View as ViewGroup)?.GetChildAt(0);
        }

        private static bool IsCarousel(ScrollView view)
        {
            return view.Orientation == ScrollOrientation.Horizontal && view.GetType().GetProperty("SelectedIndex")?.PropertyType == typeof(int);
        }

        private string Render()
        {
            _tappables.Clear();
            if (Activity?.Platform == null) return string.Empty;
            var page = ShownPage();
            var screen = new StringBuilder();
            screen.AppendLine("== " + page.GetType().Name);
            var lines = new List<string>();
            Collect(page, lines);
            foreach (var line in lines) screen.AppendLine(line);
            if (UserDialogs.LoadingTitle != null) screen.AppendLine("(loading) " + UserDialogs.LoadingTitle);
            foreach (var alert in Activity.Platform.Alerts)
                screen.AppendLine(string.Format("(alert) {0} {1}{2}{3}", alert.Title, alert.Message, alert.Accept == null ? "" : " [ok: " + alert.Accept + "]", " [cancel: " + alert.Cancel + "]").Replace("\n", " "));
            return screen.ToString();
        }

        private Page ShownPage()
        {
            var page = Activity.Platform.TopPage;
            while (page is NavigationPage) page = ((NavigationPage)page).CurrentPage;
            return page;
        }

        private IEnumerable<Element> Visible(Element element)
        {
            var visual = element as VisualElement;
            if (visual != null && !visual.IsVisible) yield break;
            yield return element;
            foreach (var child in Children(element))
                foreach (var descendant in Visible(child))
                    yield return descendant;
        }

        private IEnumerable<Element> Children(Element element)
        {
            var scroll = element as ScrollView;
            if (scroll != null && IsCarousel(scroll))
            {
                var cards = ((Layout<Xamarin.Forms.View>)scroll.Content).Children;
                var index = (int)scroll.GetType().GetProperty("SelectedIndex").GetValue(scroll);
                return index >= 0 && index < cards.Count ? new Element[] { cards[index] } : new Element[0];
            }
            if (element is Xamarin.Forms.ListView || element is TableView)
                return Rows((VisualElement)element).Select(row => Activity.Platform.GetCell(row)).Where(cell => cell != null);
            var viewCell = element as ViewCell;
            if (viewCell != null) return new Element[] { viewCell.View };
            return ((IElementController)element).LogicalChildren;
        }

        private static IEnumerable<AView> Rows(VisualElement list)
        {
            var native = NativeChild(list) as ViewGroup;
            for (var i = 0; native != null && i < native.ChildCount; i++)
                if (native.GetChildAt(i).Visibility != ViewStates.Gone)
                    yield return native.GetChildAt(i);
        }

        private void Collect(Element element, List<string> lines)
        {
            var visual = element as VisualElement;
            if (visual != null && !visual.IsVisible) return;
            var tap = Tap(element);
            var target = tap == null ? lines : new List<string>();
            if (tap != null) _tappables.Add(tap);
            var number = _tappables.Count;
            var text = Describe(element);
            if (text != null) target.Add(text);
            foreach (var child in Children(element)) Collect(child, target);
            if (tap != null) lines.Add(string.Format("[{0}] {1}", number, string.Join(" ", target)).TrimEnd());
        }

        private static Action Tap(Element element)
        {
            var view = element as Xamarin.Forms.View;
            var button = element as Xamarin.Forms.Button;
            if (button != null && button.IsEnabled) return () => button.SendClicked();
            var switchCell = element as SwitchCell;
            if (switchCell != null) return () => switchCell.On = !switchCell.On;
            var taps = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps == null || !taps.Any() || !view.IsEnabled) return null;
            return () => taps.ForEach(t => t.SendTapped(view));
        }

        private string Describe(Element element)
        {
            var label = element as Label;
            var button = element as Xamarin.Forms.Button;
            var image = element as Image;
            if (label != null)
                return WithFont(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text, label);
            if (button != null)
                return WithFont(button.TextTransform == TextTransform.Uppercase ? button.Text?.ToUpper() : button.Text, button);
            if (image != null)
                return image.Source == null ? null : "image: " + ((image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri.ToString());
            if (element is InputView || element is DatePicker || element is TimePicker || element is Picker)
                return WithFont("(" + element.GetType().Name + ") " + (element as Entry)?.Text + (element as Editor)?.Text + (element as TimePicker)?.Time + (element as DatePicker)?.Date.ToShortDateString(), (VisualElement)element);
            var textCell = element as TextCell;
            if (textCell != null) return (textCell.Text + " " + textCell.Detail).Trim();
            var switchCell = element as SwitchCell;
            if (switchCell != null) return WithFont(switchCell.Text + (switchCell.On ? " (on)" : " (off)"), FirstText(Activity.Platform.GetRow(switchCell)));
            return Drawn(element as VisualElement);
        }

        /// <summary>
        /// What a renderer drew for a view, as the canvas recorded it.
        /// </summary>
        private static string Drawn(VisualElement element)
        {
            var canvas = element == null ? null : Xamarin.Forms.Platform.Android.Platform.GetRenderer(element)?.View.LastDrawn;
            if (canvas == null || !canvas.RoundRects.Any()) return null;
            var shapes = canvas.RoundRects.Select(r => "rounded rect, radius " + r.Rx.ToString(System.Globalization.CultureInfo.InvariantCulture) + " px");
            return "(" + element.GetType().Name + ") " + string.Join(", ", shapes);
        }

        private static TextView FirstText(AView view)
        {
            var group = view as ViewGroup;
            for (var i = 0; group != null && i < group.ChildCount; i++)
            {
                var text = FirstText(group.GetChildAt(i));
                if (text != null) return text;
            }
            return view as TextView;
        }

        private static string WithFont(string text, VisualElement element)
        {
            return WithFont(text, NativeChild(element) as TextView);
        }

        /// <summary>
        /// A text whose native view got a typeface from its renderer shows the font's asset.
        /// </summary>
        private static string WithFont(string text, TextView native)
        {
            if (string.IsNullOrEmpty(text)) return null;
            var font = native?.Typeface?.AssetName;
            return font == null ? text.Replace("\n", " ") : string.Format("{0} <{1}>", text.Replace("\n", " "), font);
        }
    }
}
