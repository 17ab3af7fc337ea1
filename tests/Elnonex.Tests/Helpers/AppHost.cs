using System.IO;
using Elnonex.Vallelor.Energetics.Droid;
using Stubs.Device;

namespace Elnonex.Tests.Helpers
{
    /// <summary>
    /// Starts the app on the stand-in phone, as a user opening it does.
    /// </summary>
    public static class AppHost
    {
        public static Phone Start(string dataFolder = null)
        {
            // A new run of the app starts with no navigation in progress.
            Elnonex.Vallelor.Energetics.AppInfo.FinishedNavProcess();
            var phone = new Phone(dataFolder ?? HostActivity.NewDataFolder(), typeof(MainActivity));
            phone.Start();
            return phone;
        }

        public static string DatabasePath(Phone phone)
        {
            return Path.Combine(phone.DataFolder, Elnonex.Vallelor.Energetics.AppInfo.DATABASE_NAME);
        }
    }
}
