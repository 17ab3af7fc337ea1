// The core library's example: one page showing each core control once, as an app built on the
// library does. Run it with: dotnet run --project examples/CoreControls
using System.IO;
using Android.OS;
using Elnonex.Core.Interfaces;
using Elnonex.Core.Mobile;
using Elnonex.Core.Mobile.Cells;
using Elnonex.Core.Mobile.Controls;
using Elnonex.Core.Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace CoreControls
{
    [Android.App.Activity(Label = "Core controls")]
    public class CoreControlsActivity : FormsAppCompatActivity
    {
        public static int Main(string[] args)
        {
            var data = Path.Combine(System.AppContext.BaseDirectory, "device-data");
            return Stubs.Device.Program.Run(new Stubs.Device.Phone(data, typeof(CoreControlsActivity)));
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Forms.Init(this, bundle);
            CoreInfo.Theme.InitCoreFont("Ubuntu", "Ubuntu-Bold", "Ubuntu-Italic", "Ubuntu-R.ttf", "Ubuntu-B.ttf", "Ubuntu-RI.ttf");
            LoadApplication(new Application { MainPage = new ContentPage { Content = new ScrollView { Content = Controls() } } });
        }

        public class Tick
        {
            public string Name { get; set; }
            public string Detail { get; set; }
            public bool Selected { get; set; }
        }

        private static View Controls()
        {
            var clicked = new CLabel(false) { Text = "Clicked: nothing yet" };
            var device = DependencyService.Get<IDeviceDataService>();
            var fade = new CFloatingButtonFadeLayout();
            var showFade = new CButton { Text = "Show fade layout", Capitalised = true };
            var frame = new CFrame(new StackLayout { Children = { new CLabel(false) { Text = "Frame" } } });
            var imageButton = new CImageButton { Source = "star.png" };
            var labelPicker = new CLabelPickerLayout { LabelText = "Date", DatePickerVisible = true, Seperator = true };
            var labels = new CMultipleLabelLayout { LabelText = "Name", DetailText = "Core controls" };

            showFade.Clicked += (s, e) => { fade.IsVisible = true; fade.Opacity = 1; clicked.Text = "Clicked: button"; };
            fade.Clicked += (s, e) => { fade.IsVisible = false; clicked.Text = "Clicked: fade layout"; };
            frame.Clicked += (s, e) => clicked.Text = "Clicked: frame";
            imageButton.Clicked += (s, e) => clicked.Text = "Clicked: image button";
            labelPicker.Clicked += (s, e) => clicked.Text = "Clicked: label picker";
            labels.Clicked += (s, e) => clicked.Text = "Clicked: multiple labels";

            return new CStackLayout
            {
                Children =
                {
                    clicked,
                    new CLabel(false) { Text = string.Format("Screen {0} x {1} dp, status bar {2} px, both bars {3} px", device.GetScreenSize().Width, device.GetScreenSize().Height, device.GetTopBarHeight(), device.GetCombinedBarHeight()) },
                    new Xamarin.Forms.ListView { ItemTemplate = new DataTemplate(typeof(CTickableCell)), ItemsSource = new[] { new Tick { Name = "Reminders", Detail = "Every morning", Selected = true } } },
                    new TableView
                    {
                        Root = new TableRoot
                        {
                            new TableSection("Sound") { new SwitchCell { Text = "Sound effects", On = true } },
                            new TableSection("") { new CSettingsCell { LeftText = "Units", RightText = "Metric" }, new TextCell { Text = "About", Detail = "Version 1" } }
                        }
                    },
                    frame,
                    imageButton,
                    labelPicker,
                    labels,
                    new CRoundedBox { CornerRadius = 8, BackgroundColor = Color.SteelBlue, WidthRequest = 120, HeightRequest = 40 },
                    new CLabel(false) { Text = "Bold label", FontAttributes = FontAttributes.Bold },
                    new CLabel(false) { Text = "Regular label" },
                    showFade,
                    new Entry { Text = "Entry text" },
                    new CEditor { Text = "Editor text" },
                    new CTimePicker { Time = new System.TimeSpan(7, 30, 0) },
                    fade
                }
            };
        }
    }
}
