using System.ComponentModel;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Services;
using XLabs.Ioc;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
    public enum LogActionType
    {
        Open
    }

    public enum WizardPageType
    {
        GenderSelection,
        FitnessSelection
    }

    /// <summary>
    /// Subclasses call InitBase at the end of their constructor; it resolves the app service,
    /// reads the settings and runs Init.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        protected AppService _appService;
        protected SqlAppSettings _appSettings;
        private string _title;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value)) return;
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void InitBase()
        {
            _appService = Resolver.Resolve<AppService>();
            _appSettings = _appService.GetAppSetting();
            Init();
        }

        internal abstract void Init();

        internal virtual void LogInsight(LogActionType type = LogActionType.Open, string message = null)
        {
        }

        internal void Log(string name, LogActionType type, string message)
        {
            Resolver.Resolve<LogService>().LogEvent(name, type.ToString(), message);
        }
    }
}
