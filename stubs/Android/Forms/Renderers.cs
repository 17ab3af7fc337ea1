// Stand-in for the renderers of Xamarin.Forms' Android platform: a renderer is handed its element,
// hears the element's property changes and keeps its native view laid out at the element's bounds
// (in px). The base creates no native widget; the renderers of Forms' own views create theirs.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using AView = Android.Views.View;
using AListView = Android.Widget.ListView;
using AButton = Android.Widget.Button;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            if (self.IsDefault) return new global::Android.Graphics.Color(0, 0, 0);
            return new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
        }
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer() : base(Forms.Context)
        {
        }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element { get { return Element; } }
        AView IVisualElementRenderer.View { get { return this; } }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
                oldElement.SizeChanged -= OnElementSizeChanged;
            }
            // A null element throws NullReferenceException here, and one of another type throws
            // InvalidCastException, unlike Forms, which throws ArgumentException in either case.
            Element = (TElement)element;
            Element.PropertyChanged += OnElementPropertyChanged;
            Element.SizeChanged += OnElementSizeChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
            OnElementSizeChanged(Element, EventArgs.Empty);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void OnElementSizeChanged(object sender, EventArgs e)
        {
            var density = Context.Resources.DisplayMetrics.Density;
            var bounds = Element.Bounds;
            Layout((int)(bounds.X * density), (int)(bounds.Y * density), (int)(bounds.Right * density), (int)(bounds.Bottom * density));
            Invalidate();
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl()
        {
            return null;
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    /// <summary>
    /// The renderers of Forms' own views: each creates its native widget in OnElementChanged,
    /// when it first gets an element.
    /// </summary>
    public abstract class NativeWidgetRenderer<TView, TNativeView> : ViewRenderer<TView, TNativeView> where TView : View where TNativeView : AView
    {
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null) SetNativeControl(CreateNativeControl());
        }
    }

    public class LabelRenderer : NativeWidgetRenderer<Label, TextView>
    {
        protected override TextView CreateNativeControl() { return new TextView(Context); }
    }

    public class ButtonRenderer : NativeWidgetRenderer<Button, AButton>
    {
        protected override AButton CreateNativeControl() { return new AButton(Context); }
    }

    public class EntryRenderer : NativeWidgetRenderer<Entry, EditText>
    {
        protected override EditText CreateNativeControl() { return new EditText(Context); }
    }

    public class EditorRenderer : NativeWidgetRenderer<Editor, EditText>
    {
        protected override EditText CreateNativeControl() { return new EditText(Context); }
    }

    public class DatePickerRenderer : NativeWidgetRenderer<DatePicker, EditText>
    {
        protected override EditText CreateNativeControl() { return new EditText(Context); }
    }

    public class TimePickerRenderer : NativeWidgetRenderer<TimePicker, EditText>
    {
        protected override EditText CreateNativeControl() { return new EditText(Context); }
    }

    public class PickerRenderer : NativeWidgetRenderer<Picker, EditText>
    {
        protected override EditText CreateNativeControl() { return new EditText(Context); }
    }

    public class ListViewRenderer : NativeWidgetRenderer<ListView, AListView>
    {
        protected override AListView CreateNativeControl() { return new AListView(Context); }
    }

    public class TableViewRenderer : NativeWidgetRenderer<TableView, AListView>
    {
        protected override AListView CreateNativeControl() { return new AListView(Context); }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    /// <summary>
    /// Renders a ScrollView. Once it has its element, a horizontal one scrolls in a
    /// HorizontalScrollView, its child 0.
    /// </summary>
    public class ScrollViewRenderer : ViewGroup, IVisualElementRenderer
    {
        /// <summary>
        /// This stub is a plain ViewGroup that does no scrolling itself, unlike Forms, whose
        /// ScrollViewRenderer is itself a vertical scroll view.
        /// </summary>
        public ScrollViewRenderer() : base(Forms.Context)
        {
        }

        public VisualElement Element { get; private set; }
        AView IVisualElementRenderer.View { get { return this; } }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new VisualElementChangedEventArgs(oldElement, element));
            if (ChildCount == 0 && ((ScrollView)element).Orientation == ScrollOrientation.Horizontal)
                AddView(new HorizontalScrollView(Context));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    /// <summary>
    /// Draws nothing in this stub, unlike Forms, whose BoxRenderer paints the box's color.
    /// </summary>
    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
    }

    /// <summary>
    /// Builds a list row for a cell and keeps passing the cell's property changes on.
    /// </summary>
    public class CellRenderer
    {
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            var view = GetCellCore(item, convertView, parent, context);
            item.PropertyChanged += OnCellPropertyChanged;
            return view;
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            return new LinearLayout(context);
        }

        protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    /// <summary>
    /// A row holding the text and the detail line; a recycled row (convertView) is used again as it is.
    /// </summary>
    public class TextCellRenderer : CellRenderer
    {
        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            // A recycled row comes back with its old texts and a new row with empty ones, unlike
            // Forms, which writes the cell's text and detail into the row.
            if (convertView is LinearLayout recycled) return recycled;
            var row = new LinearLayout(context);
            row.AddView(new TextView(context));
            row.AddView(new TextView(context));
            return row;
        }
    }

    /// <summary>
    /// A row whose second child holds the label first, then the switch.
    /// </summary>
    public class SwitchCellRenderer : CellRenderer
    {
        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            // No Switch widget is made here and the one TextView stays empty, unlike Forms, whose
            // row shows the cell's text beside a Switch.
            var row = new LinearLayout(context);
            var texts = new LinearLayout(context);
            texts.AddView(new TextView(context));
            row.AddView(new LinearLayout(context));
            row.AddView(texts);
            return row;
        }
    }
}
