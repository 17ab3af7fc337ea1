/*
 * Passes the core font names and files to CoreInfo.Theme, then resolves AppService, which must
 * already be registered with the XLabs resolver, to choose the start page: workout setup when user
 * data exists and no forced reset is pending, otherwise app setup, each inside a NavPage.
 */
using Xamarin.Forms;
using Acr.UserDialogs;
using Elnonex.Vallelor.Energetics.Pages;
using Elnonex.Vallelor.Energetics.Services;
using XLabs.Ioc;
using Elnonex.Core.Mobile;
using Elnonex.Vallelor.Energetics.Interfaces;
using Xamarin;
using Elnonex.Vallelor.Energetics.Models;

namespace Elnonex.Vallelor.Energetics {
    public class App : Application {
        public App() {
            CoreInfo.Theme.InitCoreFont("Ubuntu", "Ubuntu-Bold", "Ubuntu-Italic", "Ubuntu-R.ttf", "Ubuntu-B.ttf", "Ubuntu-RI.ttf");

            var appService = Resolver.Resolve<AppService>();

            // A pending forced reset wins over saved user data and sends the user back through app
            // setup.
            if (appService.GetUserModel().UserDataExists && !appService.GetAppSetting().PendingForceReset)
                MainPage = new NavPage(new WorkoutSetupPage());
            else
                MainPage = new NavPage(new AppSetupPage());
        }

        protected override void OnStart() {
        }

        protected override void OnSleep() {
        }

        protected override void OnResume() {
        }
    }
}
