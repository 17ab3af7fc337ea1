/*
 * Implements the device-data interface for Android and registers it with the dependency service.
 * Screen size is returned in density-independent units, and bar heights are returned in pixels
 * read from the platform's dimension resources. The file helpers turn a bare file name into a path
 * in the app's personal folder through GetLocalFilePath, so saving, checking, reading, deleting
 * and dating files all use the same folder.
 */
using System;
using System.Threading.Tasks;
using Elnonex.Core.Interfaces;
using Xamarin.Forms;
using System.IO;
using Android.App;
using Android.OS;

[assembly: Xamarin.Forms.Dependency(typeof(Elnonex.Core.Mobile.Droid.DeviceDataService_Droid))]

namespace Elnonex.Core.Mobile.Droid
{
	public class DeviceDataService_Droid : IDeviceDataService
	{
		public Size GetScreenSize()
		{
			var metrics = Android.App.Application.Context.Resources.DisplayMetrics;

			// Dividing pixels by density gives units independent of density: 1080 px at density 3
			// gives a width of 360.
			return new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
		}

		public int GetTopBarHeight()
		{
			int statusBarHeight = 0;

			// GetIdentifier returns 0 when no such resource exists, in which case the height stays
			// 0.
			var id = Android.App.Application.Context.Resources.GetIdentifier("status_bar_height", "dimen", "android");

			if (id > 0)
			{
				statusBarHeight = Android.App.Application.Context.Resources.GetDimensionPixelSize(id);
			}

			return statusBarHeight;
		}

		public int GetCombinedBarHeight()
		{
			int combinedHeight = 0;
			var statusBarId = Android.App.Application.Context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
			var navigationBarId = Android.App.Application.Context.Resources.GetIdentifier("navigation_bar_height", "dimen", "android");

			// Both ids must be found; if either one is missing the result is 0 rather than the
			// height of one bar alone.
			if (statusBarId > 0 && navigationBarId > 0)
			{
				combinedHeight = Android.App.Application.Context.Resources.GetDimensionPixelSize(statusBarId) + Android.App.Application.Context.Resources.GetDimensionPixelSize(navigationBarId);
			}

			return combinedHeight;
		}

		public int GetTabBarHeight()
		{
			// This platform reports no tab bar height.
			return 0;
		}

		public string GetLocalFilePath(string fileName)
		{
			var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

			return System.IO.Path.Combine(path, fileName);
		}

		public async Task<string> SaveFileToLocal(string fileName, byte[] imageBytes)
		{
			var filePath = GetLocalFilePath(fileName);

			// FileMode.Create replaces any existing file of the same name, and FileShare.None
			// keeps other opens out while the bytes are written.
			using (FileStream SourceStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, bufferSize: 4096, useAsync: true))
			{
				await SourceStream.WriteAsync(imageBytes, 0, imageBytes.Length);
			};

			return filePath;
		}

		public bool FileExistsAtLocal(string fileName)
		{
			var filePath = GetLocalFilePath(fileName);

			return System.IO.File.Exists(filePath);
		}

		public byte[] GetFileAtLocal(string fileName)
		{
			var filePath = GetLocalFilePath(fileName);

			// This throws if the file does not exist, so callers can check FileExistsAtLocal
			// first.
			return System.IO.File.ReadAllBytes(filePath);
		}

		public void DeleteFileAtLocal(string fileName)
		{
			var filePath = GetLocalFilePath(fileName);

			File.Delete(filePath);
		}

		public DateTime GetFileCreationDate(string fileName)
		{
			var filePath = GetLocalFilePath(fileName);

			// The creation time is returned in UTC rather than local time.
			return System.IO.File.GetCreationTimeUtc(filePath);
		}
	}
}
