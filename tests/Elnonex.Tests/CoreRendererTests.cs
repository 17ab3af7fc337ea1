/*
 * Checks the native Android views that the core library's renderers produce, reading them inside
 * phone.OnUi. The tests cover theme fonts chosen by FontAttributes, button borders, transparent
 * editor and picker backgrounds, picker gravity and text size, a redrawn rounded box, and lists or
 * tables without dividers or empty rows. The expected sizes show text size and box geometry scaled
 * 3 px per unit, while button corner radius and stroke width are not scaled.
 */
using System.Linq;
using Color = Xamarin.Forms.Color;
using Android.Views;
using Android.Widget;
using Elnonex.Core.Mobile.Controls;
using Elnonex.Core.Mobile.Views;
using Elnonex.Tests.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AView = Android.Views.View;

namespace Elnonex.Tests
{
    public class CoreRendererTests
    {
        private static T Native<T>(VisualElement element) where T : AView
        {
            // Assumes the renderer's view is a ViewGroup with the native control as its first
            // child; the cast throws if the renderer does not exist yet or the child is not of
            // type T.
            return (T)((ViewGroup)Xamarin.Forms.Platform.Android.Platform.GetRenderer(element).View).GetChildAt(0);
        }

        [Fact]
        public void TextControlsGetTheThemeFontTheirAttributesPick()
        {
            CLabel label = null;
            CButton button = null;
            Entry entry = null;
            CEditor editor = null;
            using (var phone = HostActivity.Show(() =>
            {
                label = new CLabel(false) { Text = "Hello" };
                button = new CButton { Text = "Go", FontAttributes = FontAttributes.Bold, CornerRadius = 5, BorderWidth = 2, BorderColor = Color.Red };
                entry = new Entry { FontAttributes = FontAttributes.Italic };
                editor = new CEditor();
                return new ContentPage { Content = new StackLayout { Children = { label, button, entry, editor } } };
            }))
            {
                Assert.Equal("Ubuntu-R.ttf", phone.OnUi(() => Native<TextView>(label).Typeface.AssetName));
                Assert.Equal("Ubuntu-B.ttf", phone.OnUi(() => Native<TextView>(button).Typeface.AssetName));
                var shape = (Android.Graphics.Drawables.GradientDrawable)phone.OnUi(() => Native<TextView>(button).Background);
                // Corner radius 5 and border width 2 arrive unscaled, unlike the text sizes below.
                Assert.Equal((5f, 2), (shape.CornerRadius, shape.StrokeWidth));
                Assert.Equal("Ubuntu-RI.ttf", phone.OnUi(() => Native<TextView>(entry).Typeface.AssetName));
                // Alpha 0 means the editor has a fully transparent background.
                Assert.Equal(0, phone.OnUi(() => Native<TextView>(editor).BackgroundColor.Value.A));
                Assert.Contains("Hello <Ubuntu-R.ttf>", phone.Screen);

                // Changing FontAttributes after layout picks a new typeface: Bold gives the bold
                // file.
                phone.OnUi(() => label.FontAttributes = FontAttributes.Bold);
                Assert.Equal("Ubuntu-B.ttf", phone.OnUi(() => Native<TextView>(label).Typeface.AssetName));
                phone.OnUi(() => label.FontAttributes = FontAttributes.Bold | FontAttributes.Italic);
                // Bold combined with Italic gets the regular file, not the bold or italic one.
                Assert.Equal("Ubuntu-R.ttf", phone.OnUi(() => Native<TextView>(label).Typeface.AssetName));
            }
        }

        [Fact]
        public void PickersTakeTheirAlignmentColourAndSize()
        {
            CDatePicker date = null;
            CTimePicker time = null;
            CPicker picker = null;
            using (var phone = HostActivity.Show(() =>
            {
                date = new CDatePicker { Alignment = TextAlignment.End, TextColor = Color.Red, FontSize = 16 };
                // 7 is not a named TextAlignment value, and the test expects it to centre the
                // text.
                time = new CTimePicker { Alignment = (TextAlignment)7, FontSize = 0 };
                picker = new CPicker { Alignment = TextAlignment.Start };
                return new ContentPage { Content = new StackLayout { Children = { date, time, picker } } };
            }))
            {
                var dateView = phone.OnUi(() => Native<EditText>(date));
                Assert.Equal(GravityFlags.End, dateView.Gravity);
                Assert.Equal(255, dateView.CurrentTextColor.R);
                // FontSize 16 times 3 gives 48 px.
                Assert.Equal(16 * 3, dateView.TextSize);
                Assert.Equal("Ubuntu-R.ttf", dateView.Typeface.AssetName);
                Assert.Equal(0, dateView.BackgroundColor.Value.A);

                var timeView = phone.OnUi(() => Native<EditText>(time));
                Assert.Equal(GravityFlags.Center, timeView.Gravity);
                // With FontSize 0 the test expects a 42 px text size.
                Assert.Equal(42, timeView.TextSize);
                Assert.Equal(GravityFlags.Start, phone.OnUi(() => Native<EditText>(picker).Gravity));
            }
        }

        [Fact]
        public void RoundedBoxDrawsItsRadiusScaledToTheView()
        {
            CRoundedBox box = null;
            using (var phone = HostActivity.Show(() =>
            {
                // HorizontalOptions Start keeps the box at its requested 100 wide instead of
                // stretching it across the page.
                box = new CRoundedBox { CornerRadius = 10, BackgroundColor = Color.Blue, WidthRequest = 100, HeightRequest = 50, HorizontalOptions = LayoutOptions.Start };
                return new ContentPage { Content = new StackLayout { Children = { box } } };
            }))
            {
                var drawn = phone.OnUi(() => Xamarin.Forms.Platform.Android.Platform.GetRenderer(box).View.LastDrawn.RoundRects.Single());
                // Radius 10 times 3 is 30, and width 100 times 3 is 300.
                Assert.Equal(30, drawn.Rx);
                Assert.Equal(300, drawn.Rect.Right - drawn.Rect.Left);

                phone.OnUi(() => box.CornerRadius = 20);
                // Gives the changed radius time to be redrawn before LastDrawn is read.
                phone.Type("wait 0.1");
                // Radius 20 times 3 is 60.
                Assert.Equal(60, phone.OnUi(() => Xamarin.Forms.Platform.Android.Platform.GetRenderer(box).View.LastDrawn.RoundRects.Single().Rx));
            }
        }

        [Fact]
        public void ListsAndTablesLoseDividersAndHiddenRows()
        {
            Xamarin.Forms.ListView list = null;
            TableView table = null;
            using (var phone = HostActivity.Show(() =>
            {
                list = new Xamarin.Forms.ListView { ItemsSource = new[] { "a", "b" } };
                table = new TableView
                {
                Root = new TableRoot
                {
                    new TableSection("Options") { new SwitchCell { Text = "Sound" }, new TextCell { Text = "" }, new TextCell { Text = "About" } }
                }
                };
                return new ContentPage { Content = new StackLayout { Children = { list, table } } };
            }))
            {
                Assert.Equal(0, phone.OnUi(() => Native<Android.Widget.ListView>(list).DividerHeight));
                var rows = phone.OnUi(() => Native<Android.Widget.ListView>(table));
                Assert.Equal(0, rows.DividerHeight);
                Assert.False(rows.LongClickable);
                // Four rows: the section header at 0, then the Sound, empty and About cells.
                Assert.Equal(4, rows.ChildCount);
                // The section header row is hidden, which is why "Options" never appears on
                // screen.
                Assert.Equal(ViewStates.Gone, rows.GetChildAt(0).Visibility);
                // Digs through two nested LinearLayouts to reach the switch cell's text view.
                var sound = (TextView)((LinearLayout)((LinearLayout)rows.GetChildAt(1)).GetChildAt(1)).GetChildAt(0);
                Assert.Equal("Ubuntu-R.ttf", sound.Typeface.AssetName);
                var empty = (ViewGroup)rows.GetChildAt(2);
                Assert.Equal(ViewStates.Gone, empty.Visibility);
                Assert.Equal(0, empty.ChildCount);
                Assert.Equal(ViewStates.Visible, rows.GetChildAt(3).Visibility);
                // The emptied row, recycled for a header with text, is built afresh.
                var reused = phone.OnUi(() => (ViewGroup)new Elnonex.Core.Mobile.Droid.Renderers.CTableHeaderViewRenderer().GetCell(new TextCell { Text = "Later" }, empty, rows, rows.Context));
                Assert.Equal((ViewStates.Visible, 2), (reused.Visibility, reused.ChildCount));

                var screen = phone.Screen;
                Assert.Contains("Sound (off)", screen);
                Assert.Contains("About", screen);
                Assert.DoesNotContain("Options", screen);
            }
        }
    }
}
