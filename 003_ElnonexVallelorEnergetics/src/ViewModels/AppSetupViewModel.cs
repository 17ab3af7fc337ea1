using System;
using Elnonex.Vallelor.Energetics.Interfaces;
using XLabs.Ioc;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
    /// <summary>
    /// Prepares the app's data on the loading screen and says when it is ready.
    /// </summary>
    public class AppSetupViewModel : BaseViewModel
    {
        public event EventHandler Ready;

        public AppSetupViewModel()
        {
            InitBase();
        }

        internal override void Init()
        {
        }

        /// <summary>
        /// A first run, or a forced reset, rebuilds the settings and the user before setup.
        /// </summary>
        public void Run()
        {
            if (!_appSettings.SettingsExist || _appSettings.PendingForceReset)
                _appService.FirstRunInstall();

            _appService.AppSetup(Resolver.Resolve<IDeviceDataService>().PermissionsRequired());
            Ready?.Invoke(this, EventArgs.Empty);
        }
    }
}
