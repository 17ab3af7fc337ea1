/*
 * Hosts one test-built page: Show stores the page factory in a static field and starts this
 * activity on a new Phone. OnCreate then initialises Forms, registers the Ubuntu fonts and loads
 * an Application whose main page comes from the factory. Because the factory is static, only one
 * host can be set up at a time, and the assembly attribute runs tests one after another.
 */
using System;
using System.IO;
using Android.OS;
using Elnonex.Core.Mobile;
using Stubs.Device;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Elnonex.Tests.Helpers
{
    /// <summary>
    /// An activity that shows one page built by the test, as an app built on the core library does.
    /// </summary>
    public class HostActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Must be set before the activity starts; Show does this first.
        /// </summary>
        public static Func<Page> PageFactory;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            // Fonts are registered before the factory builds the page, so renderers can resolve
            // the three Ubuntu files.
            CoreInfo.Theme.InitCoreFont("Ubuntu", "Ubuntu-Bold", "Ubuntu-Italic", "Ubuntu-R.ttf", "Ubuntu-B.ttf", "Ubuntu-RI.ttf");
            LoadApplication(new Application { MainPage = PageFactory() });
        }

        public static Phone Show(Func<Page> page)
        {
            PageFactory = page;
            var phone = new Phone(NewDataFolder(), typeof(HostActivity));
            phone.Start();
            return phone;
        }

        public static string NewDataFolder()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call returns a path to a
            // new folder; the folder itself is not created here.
            return Path.Combine(Path.GetTempPath(), "elnonex-tests", Guid.NewGuid().ToString("N"));
        }
    }
}
