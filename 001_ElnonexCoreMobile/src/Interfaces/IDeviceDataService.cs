using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Elnonex.Core.Interfaces
{
    /// <summary>
    /// Screen, bar and local file facts that each platform provides to the core controls.
    /// </summary>
    public interface IDeviceDataService
    {
        Size GetScreenSize();
        int GetTopBarHeight();
        int GetCombinedBarHeight();
        int GetTabBarHeight();
        string GetLocalFilePath(string fileName);
        Task<string> SaveFileToLocal(string fileName, byte[] imageBytes);
        bool FileExistsAtLocal(string fileName);
        byte[] GetFileAtLocal(string fileName);
        void DeleteFileAtLocal(string fileName);
        DateTime GetFileCreationDate(string fileName);
    }
}
