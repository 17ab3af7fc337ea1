// Stand-in for Android's Android.OS, Android.Util and Android.App: the device's build facts
// (SDK 25), its display metrics, the application context and activities.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        NougatMr1 = 25
    }

    public static class Build
    {
        /// <summary>
        /// The same on every start of the device: made from the machine's name.
        /// </summary>
        public static string Serial
        {
            get
            {
                using (var sha = SHA256.Create())
                    return "STANDIN" + BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)), 0, 4).Replace("-", "");
            }
        }

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.NougatMr1; } }
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }

    public enum ComplexUnitType
    {
        Dip = 1
    }
}

namespace Android.App
{
    public static class Application
    {
        public static Content.Context Context { get; set; }
    }

    public class Activity : Content.Context
    {
        public bool IsFinishing { get; private set; }

        /// <summary>
        /// Raised when the activity finishes, which closes the app.
        /// </summary>
        public event EventHandler Finished;

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
            Application.Context = this;
        }

        /// <summary>
        /// What the system does when it launches the activity.
        /// </summary>
        public void Create(OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            IsFinishing = true;
            Finished?.Invoke(this, EventArgs.Empty);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }
}
