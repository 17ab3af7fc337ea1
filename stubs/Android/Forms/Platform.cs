// Stand-in for Xamarin.Forms' Android platform and its activity: it puts pages on the device's
// screen, gives each element of a page on screen its registered renderer, builds list and table
// rows through their cell renderers, sends pages Appearing and Disappearing, keeps the modal
// stack, hands alerts to the device and takes the hardware back button.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Xamarin.Forms.Internals;
using AListView = Android.Widget.ListView;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// This activity derives from Activity, while Forms' own FormsAppCompatActivity derives from
    /// AppCompatActivity.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public Platform Platform { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            Platform = new Platform(this, application);
            application.SendStart();
        }

        public override void OnBackPressed()
        {
            if (Platform == null || !Platform.SendBackButtonPressed()) base.OnBackPressed();
        }
    }

    public class Platform : INavigation
    {
        private static readonly Dictionary<VisualElement, IVisualElementRenderer> Renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
        private readonly global::Android.App.Activity _activity;
        private readonly Application _application;
        private readonly List<Page> _modals = new List<Page>();
        private readonly HashSet<Element> _attached = new HashSet<Element>();
        private readonly Dictionary<AView, Cell> _rows = new Dictionary<AView, Cell>();

        internal Platform(global::Android.App.Activity activity, Application application)
        {
            Renderers.Clear();
            _activity = activity;
            _application = application;
            application.NavigationProxy.Inner = this;
            application.DescendantAdded += (s, e) => Attach(e.Element);
            // Alerts are only queued here until AnswerAlert settles the newest one; Forms itself
            // shows each alert in an AlertDialog.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => Alerts.Add(alert));
            Attach(application.MainPage);
            application.MainPage.SendAppearing();
        }

        /// <summary>
        /// Alerts on the device's screen, the newest last, until they are answered.
        /// </summary>
        public List<AlertArguments> Alerts { get; } = new List<AlertArguments>();

        /// <summary>
        /// The page the user sees: the top modal page, else the main page.
        /// </summary>
        public Page TopPage { get { return _modals.LastOrDefault() ?? _application.MainPage; } }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            IVisualElementRenderer renderer;
            return element != null && Renderers.TryGetValue(element, out renderer) ? renderer : null;
        }

        /// <summary>
        /// The cell that a native list row was built for.
        /// </summary>
        public Cell GetCell(AView row)
        {
            Cell cell;
            return _rows.TryGetValue(row, out cell) ? cell : null;
        }

        /// <summary>
        /// The native list row built for a cell.
        /// </summary>
        public AView GetRow(Cell cell)
        {
            return _rows.FirstOrDefault(row => row.Value == cell).Key;
        }

        public void AnswerAlert(bool accept)
        {
            var alert = Alerts.Last();
            Alerts.Remove(alert);
            alert.SetResult(accept);
        }

        /// <summary>
        /// The top page hears the button first; when none handles it, the top modal page closes,
        /// else the app.
        /// </summary>
        internal bool SendBackButtonPressed()
        {
            if (TopPage.SendBackButtonPressed()) return true;
            if (!_modals.Any()) return false;
            PopModalAsync(true);
            return true;
        }

        private void Attach(Element root)
        {
            if (root == null || !_attached.Add(root)) return;
            var element = root as VisualElement;
            if (element != null)
            {
                element.IsPlatformEnabled = true;
                var rendererType = Registrar.Registered.GetHandlerType(element.GetType());
                if (rendererType != null && typeof(IVisualElementRenderer).IsAssignableFrom(rendererType))
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType);
                    Renderers[element] = renderer;
                    renderer.SetElement(element);
                    BuildRows(element, renderer.View);
                }
                var page = element as Page;
                if (page != null && page.Parent is Application)
                    page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            }
            var navigationPage = root as NavigationPage;
            if (navigationPage != null)
            {
                navigationPage.Pushed += (s, e) => Swap(navigationPage.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault(), e.Page);
                navigationPage.Popped += (s, e) => Swap(e.Page, navigationPage.CurrentPage);
            }
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
                Attach(child);
        }

        private void BuildRows(VisualElement element, AView native)
        {
            var list = (native as ViewGroup)?.GetChildAt(0) as AListView;
            if (list == null) return;
            var cells = new List<Cell>();
            var listView = element as ListView;
            if (listView != null)
                cells.AddRange(listView.TemplatedItems);
            var tableModel = (element as TableView) != null ? ((ITableViewController)element).Model : null;
            for (var section = 0; tableModel != null && section < tableModel.GetSectionCount(); section++)
            {
                cells.Add(tableModel.GetHeaderCell(section) ?? new TextCell { Text = tableModel.GetSectionTitle(section) });
                for (var row = 0; row < tableModel.GetRowCount(section); row++)
                    cells.Add(tableModel.GetCell(section, row));
            }
            foreach (var cell in cells)
            {
                var rendererType = Registrar.Registered.GetHandlerType(cell.GetType());
                var renderer = rendererType != null && typeof(CellRenderer).IsAssignableFrom(rendererType)
                    ? (CellRenderer)Activator.CreateInstance(rendererType)
                    : new CellRenderer();
                var row = renderer.GetCell(cell, null, list, _activity);
                _rows[row] = cell;
                list.AddView(row);
                var viewCell = cell as ViewCell;
                if (viewCell != null) Attach(viewCell.View);
            }
        }

        private static void Swap(Page leaving, Page coming)
        {
            leaving?.SendDisappearing();
            coming?.SendAppearing();
        }

        public IReadOnlyList<Page> ModalStack { get { return _modals; } }

        /// <summary>
        /// The platform itself holds modal pages only; the others sit on a NavigationPage's stack.
        /// </summary>
        public IReadOnlyList<Page> NavigationStack { get { return new Page[0]; } }

        public Task PushModalAsync(Page page) { return PushModalAsync(page, true); }

        /// <summary>
        /// The animated argument is ignored here and the page changes at once, on push and pop
        /// alike; Forms animates the change when it is true.
        /// </summary>
        public Task PushModalAsync(Page page, bool animated)
        {
            var leaving = TopPage;
            _modals.Add(page);
            page.Parent = _application;
            page.NavigationProxy.Inner = _application.NavigationProxy;
            page.DescendantAdded += (s, e) => Attach(e.Element);
            Attach(page);
            page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            Swap(leaving, page);
            return Task.FromResult<object>(null);
        }

        public Task<Page> PopModalAsync() { return PopModalAsync(true); }

        public Task<Page> PopModalAsync(bool animated)
        {
            var page = _modals.LastOrDefault();
            if (page != null)
            {
                _modals.Remove(page);
                Swap(page, TopPage);
            }
            return Task.FromResult(page);
        }

        public void InsertPageBefore(Page page, Page before) { throw NotGlobal(); }
        public Task<Page> PopAsync() { throw NotGlobal(); }
        public Task<Page> PopAsync(bool animated) { throw NotGlobal(); }
        public Task PopToRootAsync() { throw NotGlobal(); }
        public Task PopToRootAsync(bool animated) { throw NotGlobal(); }
        public Task PushAsync(Page page) { throw NotGlobal(); }
        public Task PushAsync(Page page, bool animated) { throw NotGlobal(); }
        public void RemovePage(Page page) { throw NotGlobal(); }

        private static Exception NotGlobal()
        {
            return new InvalidOperationException("Pages are pushed and popped on a NavigationPage; outside one the platform keeps modal pages only.");
        }
    }
}
