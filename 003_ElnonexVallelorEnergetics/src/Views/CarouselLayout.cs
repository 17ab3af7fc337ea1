/*
 * A horizontally scrolling row of item views built from ItemTemplate, one child per entry of
 * ItemsSource, held in a zero-spacing StackLayout. SelectedIndex and SelectedItem keep each other
 * in step through their property-changed callbacks, and equality checks in the setters end the
 * loop. With ShouldCacheSideCards on, only cards within SideCardCount of the selection, plus the
 * first and last, stay real workout cards. The rest are swapped for empty placeholders on the main
 * thread and rebuilt when the selection comes near. Item widths and end margins are applied during
 * layout so that the first and last cards can sit centred.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Elnonex.Core.Mobile;

namespace Elnonex.Vallelor.Energetics.Views {
    public class CarouselLayout : ScrollView {
        /// <summary>
        /// Two-way; a change runs UpdateSelectedItem, which refreshes the side cards and sets
        /// SelectedItem from ItemsSource.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(
                "SelectedIndex",
                typeof (int),
                typeof (CarouselLayout),
                0,
                BindingMode.TwoWay,
                propertyChanged:
                    (bindable, oldValue, newValue) => { ((CarouselLayout) bindable).UpdateSelectedItem(); });

        /// <summary>
        /// propertyChanging fires while the old list is still in place, so ItemsSourceChanging can
        /// record where the selection sat before ItemsSourceChanged rebuilds every child.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                "ItemsSource",
                typeof (IList),
                typeof (CarouselLayout),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged:
                    (bindableObject, oldValue, newValue) => { ((CarouselLayout) bindableObject).ItemsSourceChanged(); },
                propertyChanging:
                    (bindableObject, oldValue, newValue) => { ((CarouselLayout)bindableObject).ItemsSourceChanging(); });

        /// <summary>
        /// A change maps the item back to an index through UpdateSelectedIndex, which feeds the
        /// SelectedIndex setter.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(
                "SelectedItem",
                typeof (object),
                typeof (CarouselLayout),
                null,
                BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => { ((CarouselLayout) bindable).UpdateSelectedIndex(); });

        /// <summary>
        /// Width given to every child during LayoutChildren; it also sets the centring margins of
        /// the end cards.
        /// </summary>
        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(
                "ItemWidth",
                typeof (int),
                typeof (CarouselLayout),
                0,
                BindingMode.TwoWay);

        /// <summary>
        /// Full space between neighbouring cards; CarouselPadding puts half of it on each side of a
        /// card.
        /// </summary>
        public static readonly BindableProperty CarouselGapProperty =
            BindableProperty.Create("CarouselGap",
                typeof (int),
                typeof (CarouselLayout),
                0,
                BindingMode.TwoWay);

        public static readonly BindableProperty ScrollableProperty =
            BindableProperty.Create(
                "Scrollable",
                typeof (bool),
                typeof (CarouselLayout),
                true,
                BindingMode.OneWay);

        /// <summary>
        /// Read when children are built from ItemsSource and on each selection pass. While it is
        /// false every item keeps its real card and SetSurroundingChildrenVisible returns at once.
        /// </summary>
        public bool ShouldCacheSideCards = false;
        /// <summary>
        /// Integer division halves the gap: a CarouselGap of 27 gives 13 on each side.
        /// </summary>
        public Thickness CarouselPadding { get { return new Thickness(CarouselGap / 2, 0); } }
        /// <summary>
        /// Stride from one card centre to the next: ItemWidth 296 with gap 26 gives 296 + 13 + 13 =
        /// 322.
        /// </summary>
        public int CarouselCardCenterDistance { get { return (int)(ItemWidth + CarouselPadding.HorizontalThickness); } }
        /// <summary>
        /// Left margin that lets the first card sit centred on screen. For a 375-wide screen,
        /// ItemWidth 296 and gap 26 it is (375 − 296) / 2 − 13 = 26.5.
        /// </summary>
        Thickness CarouselFirstItemMargin { get { return new Thickness((CoreInfo.DeviceSpec.ScreenSize.Width - ItemWidth) / 2 - CarouselPadding.Left, 0, 0, 0); } }
        /// <summary>
        /// Mirror of the first margin, on the right of the last card, so that card can be centred
        /// too.
        /// </summary>
        Thickness CarouselLastItemMargin { get { return new Thickness(0, 0, (CoreInfo.DeviceSpec.ScreenSize.Width - ItemWidth) / 2 - CarouselPadding.Right, 0); } }
        /// <summary>
        /// Selection indexes that arrived while a side-card pass was running; each is handled after
        /// the pass ends.
        /// </summary>
        List<int> IndexQueue;

        /// <summary>
        /// Guards LayoutChildren against re-entry, since changing the WidthRequest and Margin of
        /// children can request another layout.
        /// </summary>
        private bool _layingOutChildren;
        readonly StackLayout _stack;
        int _selectedIndex;
        /// <summary>
        /// True only while the loop of SetSurroundingChildrenVisible runs; a call in that window is
        /// queued instead.
        /// </summary>
        bool currentlyLoadingCards;

        IndicatorStyleEnum _indicatorStyle;
        /// <summary>
        /// Cards within this many positions either side of the selection are kept as real cards.
        /// </summary>
        public int SideCardCount { get { return 3; } }

        /// <summary>
        /// Only stored here; a change notification is raised only when the value differs.
        /// </summary>
        public IndicatorStyleEnum IndicatorStyle {
            get { return _indicatorStyle; }
            set {
                if (Equals(_indicatorStyle, value)) {
                    return;
                }
                _indicatorStyle = value;
                OnPropertyChanged("IndicatorStyle");
            }
        }

        /// <summary>
        /// Raised by SetCurrentIndex so that a subscriber can perform the actual scroll.
        /// </summary>
        public event EventHandler<int> ShouldScrollToIndex;

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set
            {
                if (Equals(SelectedIndex, value))
                {
                    return;
                }

                // Clamps into range: negatives become 0 and values past the end become the last
                // index. An empty list, or none yet, yields −1, which makes SelectedItem null.
                var index = (value <= -1 ? 0 : value);
                var count = ItemsSource?.Count ?? 0;
                // Worked example with 5 items: 9 becomes 4 and −3 becomes 0.
                if ( index >= count)
                {
                    index = count - 1;
                }

                // SelectedIndexChanged fires before the new value is stored, and only when the
                // clamped index differs from the current one.
                if (SelectedIndex != index)
                {
                    SelectedIndexChanged?.Invoke(this, index);
                }
                // Storing the value triggers the property-changed callback, which updates
                // SelectedItem and the side cards.
                SetValue(SelectedIndexProperty, index);

                OnPropertyChanged();

            }
        }

        public event EventHandler<int> SelectedIndexChanged;

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set
            {
                // Reference comparison, so assigning the same list instance again does not rebuild
                // the children.
                if (ItemsSource == value)
                {
                    return;
                }
                SetValue(ItemsSourceProperty, value);

                OnPropertyChanged();
            }
        }

        DataTemplate _itemTemplate;
        public DataTemplate ItemTemplate {
            get { return _itemTemplate; }
            set {
                if (_itemTemplate == value) {
                    return;
                }
				_itemTemplate = value;
                OnPropertyChanged("ItemTemplate");
            }
        }

        public object SelectedItem {
            get { return GetValue(SelectedItemProperty); }
            set
            {
                if (SelectedItem == value)
                {
                    return;
                }
                SetValue(SelectedItemProperty, value);
                OnPropertyChanged();
            }
        }
        public int ItemWidth
        {
            get { return (int)GetValue(ItemWidthProperty); }
            set
            {
                if (Equals(ItemWidth, value))
                {
                    return;
                }
                SetValue(ItemWidthProperty, value);

                // Values derived from the width are announced as well, so bindings to them
                // refresh.
                OnPropertyChanged("CarouselCardCenterDistance");
                OnPropertyChanged("CarouselFirstItemMargin");
                OnPropertyChanged("CarouselLastItemMargin");

                OnPropertyChanged("ItemWidth");
            }
        }

        public int CarouselGap
        {
            get { return (int)GetValue(CarouselGapProperty); }
            set
            {
                if (Equals(CarouselGap, value))
                {
                    return;
                }
                SetValue(CarouselGapProperty, value);

                // Padding, stride and end margins all derive from the gap, so each is announced.
                OnPropertyChanged("CarouselPadding");

                OnPropertyChanged("CarouselCardCenterDistance");
                OnPropertyChanged("CarouselFirstItemMargin");
                OnPropertyChanged("CarouselLastItemMargin");

                OnPropertyChanged("CarouselGap");
            }
        }

        public bool Scrollable
        {
            get { return (bool)GetValue(ScrollableProperty); }
            set
            {
                if (Equals(Scrollable, value))
                {
                    return;
                }
                SetValue(ScrollableProperty, value);

                OnPropertyChanged("Scrollable");
            }
        }

        /// <summary>
        /// Views live in the inner StackLayout, not in the ScrollView itself; replacing an entry
        /// here swaps the card in place.
        /// </summary>
        public IList<View> Children
        {
            get { return _stack.Children; }
        }

        public enum IndicatorStyleEnum {
            None,
            Dots,
            Tabs
        }

        public CarouselLayout() {
            Orientation = ScrollOrientation.Horizontal;

            // Zero spacing leaves all gaps between cards to padding and margins.
            _stack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };

            Content = _stack;

            IndexQueue = new List<int>();
        }

        /// <summary>
        /// Only raises ShouldScrollToIndex; this method neither scrolls nor changes SelectedIndex.
        /// </summary>
        public void SetCurrentIndex(int index) {
            ShouldScrollToIndex?.Invoke(this, index);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            if (_layingOutChildren)
            {
                return;
            }

            _layingOutChildren = true;

            // Every child, placeholders included, is forced to ItemWidth before the base layout
            // runs.
            foreach (var child in Children)
            {
                child.WidthRequest = ItemWidth;
            }

            if (Children.Any())
            {
                var first = Children.First();
                var last = Children.Last();

                // End margins are applied only when the end child is an EStackLayout.
                if (first is EStackLayout)
                    first.Margin = CarouselFirstItemMargin;
                if (last is EStackLayout)
                    last.Margin = CarouselLastItemMargin;

                // Layout also re-runs the side-card pass for the current selection.
                SetSurroundingChildrenVisible(SelectedIndex);

            }

            // The flag is cleared before the base layout call, so only the child adjustments above
            // are shielded from re-entry.
            _layingOutChildren = false;

            base.LayoutChildren(x, y, width, height);
        }


        void UpdateSelectedItem()
        {
            SetSurroundingChildrenVisible(SelectedIndex);
            // Read from ItemsSource, since a placeholder child carries no item.
            SelectedItem = (SelectedIndex > -1 && ItemsSource != null) ? ItemsSource[SelectedIndex] : null;
        }

        /// <summary>
        /// Keeps real cards only near index. Workout cards outside the range are disposed and
        /// replaced by WorkoutEmptyLayout, and placeholders inside it are rebuilt from
        /// ItemTemplate. With SideCardCount 3 and index 5, children 2 to 8 are in range.
        /// </summary>
        void SetSurroundingChildrenVisible(int index) {
            if (!ShouldCacheSideCards)
                return;

            if (currentlyLoadingCards) {
                if (!IndexQueue.Contains(index))
                    IndexQueue.Add(index);

                return;
            }
            currentlyLoadingCards = true;

            // Starts at 1 and stops before the last child, so the first and last cards are never
            // swapped, matching how ItemsSourceChanged keeps them real.
            for (int i = 1; i < Children.Count - 1; i++) {
                // Copied in each iteration so that each posted action captures its own position.
                var cardIndex = i;
                try {
                    var outsideRequiredRange = OutsideRequiredRange(i, index);

                    var card = Children[i];
                    if (Children[i] is EWorkoutCardView) {
                        if (outsideRequiredRange) {
                            // Swaps are posted to the main thread and land after this pass
                            // returns. currentlyLoadingCards only covers the loop itself, so a
                            // swap is made only if the child is still there and still outside
                            // the range of the selection by then.
                            Device.BeginInvokeOnMainThread(() => {
                                try {
                                    if (Children[cardIndex] != card || !OutsideRequiredRange(cardIndex, SelectedIndex))
                                        return;
                                    ((EWorkoutCardView)card).Dispose();
                                    Children[cardIndex] = new WorkoutEmptyLayout() { WidthRequest = ItemWidth };
                                }
                                catch {
                                }

                            });
                        }
                    }
                    else if (Children[i] is WorkoutEmptyLayout) {
                        if (!outsideRequiredRange) {
                            Device.BeginInvokeOnMainThread(() => {
                                try {
                                    if (Children[cardIndex] != card || OutsideRequiredRange(cardIndex, SelectedIndex))
                                        return;
                                    Children[cardIndex] = GenerateCardForIndex(cardIndex);
                                }
                                catch {
                                }
                            });
                        }

                    }

                }
                catch (Exception) {
                }
            }

            currentlyLoadingCards = false;

            // The index just handled is dropped from the queue; the first remaining one, if any,
            // gets a recursive pass.
            if (IndexQueue.Contains(index)) {
                IndexQueue.Remove(index);
            }

            if (IndexQueue.Any()) {
                SetSurroundingChildrenVisible(IndexQueue.First());
            }
        }

        /// <summary>
        /// Inclusive window: with index 5 and SideCardCount 3, values of i from 2 through 8 return
        /// false.
        /// </summary>
        bool OutsideRequiredRange(int i, int index) {
            return i < index - SideCardCount || i > index + SideCardCount;
        }

        /// <summary>
        /// When the old list is null, _selectedIndex keeps its earlier value, which is 0 before any
        /// list was set.
        /// </summary>
        void ItemsSourceChanging()
        {
            if (ItemsSource == null)
                return;

            // A selection missing from the old list gives −1, and then the selection is not
            // restored after the rebuild.
            _selectedIndex = ItemsSource.IndexOf(SelectedItem);
        }

        /// <summary>
        /// Child positions equal item positions in ItemsSource, so the item for a child is read by
        /// the same index.
        /// </summary>
        View GenerateCardForIndex(int index) {
            var child = (View)ItemTemplate.CreateContent();
            var bindableObject = child as BindableObject;
            // Content that is not bindable is returned without a binding context.
            if (bindableObject != null) bindableObject.BindingContext = ItemsSource[index];

            return child;
        }

        void ItemsSourceChanged()
        {
            // Every existing child is dropped, so earlier cards are rebuilt from scratch.
            Children.Clear();
            if (ItemsSource == null)
                return;
            var count = ItemsSource.Count;
            var loopIndex = 0;

            foreach (var item in ItemsSource)
            {
                // The template is instantiated for each item even where a placeholder replaces it
                // below.
                var child = (View)ItemTemplate.CreateContent();
                var bindableObject = child as BindableObject;
                if (bindableObject != null)
                    bindableObject.BindingContext = item;

                if (child is EWorkoutCardView && ShouldCacheSideCards) {
                    // Initial cache: real cards for positions 0 to SideCardCount and for the last
                    // item. With 10 items, 0–3 and 9 are cards and 4–8 are placeholders.
                    if (loopIndex < SideCardCount + 1 || loopIndex == count - 1)
                        Children.Add(child);

                    else
                        Children.Add(new WorkoutEmptyLayout() { WidthRequest = ItemWidth });
                }
                else
                    Children.Add(child);

                loopIndex++;
            }

            // Restores the position recorded in ItemsSourceChanging; the setter clamps it into the
            // new list.
            if (_selectedIndex >= 0)
                SelectedIndex = _selectedIndex;

        }

        void UpdateSelectedIndex()
        {
            // Reference check against the layout's own BindingContext; when they match, the index
            // is left unchanged.
            if (SelectedItem == BindingContext)
                return;

            // Maps the item to its position in ItemsSource; a miss gives −1, which the setter clamps to 0.
            SelectedIndex = ItemsSource?.IndexOf(SelectedItem) ?? -1;
        }

    }
}
