// Stand-in for Android's Android.Views: native views as plain objects. They keep what renderers set
// on them; a view that may draw is drawn on the UI loop after Invalidate, on a recording Canvas.
// Layout of native views and pixels are not rebuilt.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        Center = 0x11,
        Start = 0x00800003,
        End = 0x00800005
    }

    public enum Keycode
    {
        Home = 3,
        Back = 4,
        AppSwitch = 187
    }

    public enum MotionEventActions
    {
        Up = 1,
        Cancel = 3
    }

    public class MotionEvent
    {
        public MotionEventActions Action { get; private set; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action };
        }
    }

    public static class KeyCharacterMap
    {
        /// <summary>
        /// The stand-in device has no hardware keys; its navigation bar is on screen.
        /// </summary>
        public static bool DeviceHasKey(Keycode keyCode)
        {
            return false;
        }
    }

    public class View
    {
        private bool _willNotDraw;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public ViewStates Visibility { get; set; }
        public bool LongClickable { get; set; } = true;
        public Color? BackgroundColor { get; private set; }
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width { get { return Right - Left; } }
        public int Height { get { return Bottom - Top; } }
        public virtual int ScrollX { get; protected set; }

        /// <summary>
        /// What the view drew the last time the device drew it.
        /// </summary>
        public Canvas LastDrawn { get; private set; }

        public event EventHandler<TouchEventArgs> Touch;

        public void SetBackgroundColor(Color color) { BackgroundColor = color; }
        public void SetWillNotDraw(bool willNotDraw) { _willNotDraw = willNotDraw; }

        // Native views are not laid out here, so a minimum height and padding change nothing.
        public void SetMinimumHeight(int minHeight) { }
        public void SetPadding(int left, int top, int right, int bottom) { }

        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
        }

        public void GetDrawingRect(Rect outRect)
        {
            outRect.Left = ScrollX;
            outRect.Top = 0;
            outRect.Right = ScrollX + Width;
            outRect.Bottom = Height;
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        /// <summary>
        /// A view that may draw is drawn again on the UI loop.
        /// </summary>
        public void Invalidate()
        {
            if (_willNotDraw) return;
            OS.Looper.MainLooper.Post(() =>
            {
                var canvas = new Canvas();
                Draw(canvas);
                LastDrawn = canvas;
            });
        }

        /// <summary>
        /// Runs the action on the UI loop, after the work already posted to it.
        /// </summary>
        public bool Post(Action action)
        {
            OS.Looper.MainLooper.Post(action);
            return true;
        }

        public bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            Touch?.Invoke(this, args);
            return Touch != null && args.Handled;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
            SetWillNotDraw(true);
        }

        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        public int ChildCount { get { return _children.Count; } }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public void AddView(View child)
        {
            _children.Add(child);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(child));
        }

        public void RemoveViewAt(int index)
        {
            _children.RemoveAt(index);
        }

        public class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View child)
            {
                Child = child;
            }

            public View Child { get; }
        }
    }
}
