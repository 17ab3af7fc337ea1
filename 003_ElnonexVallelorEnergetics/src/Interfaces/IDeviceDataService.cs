using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Interfaces
{
    /// <summary>
    /// The device facts the app's shared code asks its platform for.
    /// </summary>
    public interface IDeviceDataService
    {
        bool HasWifiInternet();
        Size GetScreenSize();
        Size GetScreenSizeNoNav();
        bool PermissionsRequired();
    }
}
