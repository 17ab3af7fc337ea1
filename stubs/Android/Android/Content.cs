// Stand-in for Android's Android.Content, .Content.Res and .Content.PM: the app's context on the
// stand-in device, its resources (the device's display and system bar sizes) and its package
// manager, which reads the app's AndroidManifest.xml.
using System.IO;
using System.Xml.Linq;
using Android.Util;

namespace Android.Content
{
    public class Context
    {
        public virtual Res.AssetManager Assets { get; } = new Res.AssetManager();
        public virtual Res.Resources Resources { get; } = new Res.Resources();
        public virtual PM.PackageManager PackageManager { get; } = new PM.PackageManager();
        public virtual string PackageName { get { return PackageManager.Manifest.Attribute("package")?.Value; } }
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
    }

    public class Resources
    {
        private const int StatusBarId = 0x01050000;
        private const int NavigationBarId = 0x01050001;

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3.0f };

        /// <summary>
        /// The device knows only its two system bar dimensions; any other name gives 0.
        /// </summary>
        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            if (defType != "dimen" || defPackage != "android") return 0;
            return name == "status_bar_height" ? StatusBarId : name == "navigation_bar_height" ? NavigationBarId : 0;
        }

        public int GetDimensionPixelSize(int id)
        {
            switch (id)
            {
                case StatusBarId: return 72;
                case NavigationBarId: return 126;
                default: throw new NotFoundException();
            }
        }

        public class NotFoundException : System.Exception
        {
        }
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        None = 0
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// The installed app's manifest, shipped beside its assemblies.
        /// </summary>
        internal XElement Manifest
        {
            get { return XElement.Load(Path.Combine(System.AppContext.BaseDirectory, "AndroidManifest.xml")); }
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = Manifest;
            if (manifest.Attribute("package")?.Value != packageName) throw new NameNotFoundException();
            return new PackageInfo
            {
                VersionName = manifest.Attribute(AndroidNs + "versionName")?.Value,
                VersionCode = int.Parse(manifest.Attribute(AndroidNs + "versionCode")?.Value ?? "0")
            };
        }

        public class NameNotFoundException : System.Exception
        {
        }
    }
}
