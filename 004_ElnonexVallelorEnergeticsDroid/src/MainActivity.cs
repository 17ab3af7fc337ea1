using Acr.UserDialogs;
using Android.App;
using Android.OS;
using Elnonex.Vallelor.Energetics.Droid.Platform;
using Elnonex.Vallelor.Energetics.Interfaces;
using Elnonex.Vallelor.Energetics.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;

namespace Elnonex.Vallelor.Energetics.Droid
{
    /// <summary>
    /// The app's start: sets up Forms, the dialogs and the services, then shows the App.
    /// </summary>
    [Activity(Label = "Home Workouts", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);
            UserDialogs.Init(this);

            var container = new SimpleContainer()
                .Register<ISqLiteService, SqLiteService_Droid>()
                .Register<IDataRepository, DataRepository>()
                .Register<IDeviceDataService, DeviceDataService_Droid>()
                .Register<LogService>()
                .Register<AppService>()
                .Register<EquipmentService>()
                .Register<WorkoutService>();
            Resolver.SetResolver(container.GetResolver());

            LoadApplication(new App());
        }
    }
}
