/*
 * Service layer over the data repository for app settings and the user model. It offers get/save
 * pass-throughs, a fitness score adjustment that reads, changes, clamps and saves the user,
 * first-launch notification flags, and a table reset that can rebuild and repopulate data tables.
 */
using static Elnonex.Core.Mobile.CoreInfo;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Interfaces;
using SQLite;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Services
{
    /// <summary>
    /// Provides core services for the app.
    /// </summary>
    public class AppService : BaseService
    {
        private INotificationService _crossLocalNotifications;

        /// <summary>
        /// Fetches the notification service from DependencyService on first access and caches it,
        /// so later reads skip the lookup.
        /// </summary>
        private INotificationService CrossLocalNotifications
        {
            get
            {
                if (_crossLocalNotifications != null) return _crossLocalNotifications;
                _crossLocalNotifications = DependencyService.Get<INotificationService>();
                return _crossLocalNotifications;
            }
        }

        /// <summary>
        /// The arguments are not stored; the repository and log fields are filled by the implicit
        /// BaseService constructor, which resolves them from the XLabs resolver.
        /// </summary>
        public AppService(IDataRepository dataRepository, LogService logService)
        {
        }

        public SqlAppSettings GetAppSetting()
        {
            return _dataRepository.GetSettings();
        }

        public void SaveSetting(SqlAppSettings settings)
        {
            _dataRepository.SaveSettings(settings);
        }

        public SqlUserModel GetUserModel()
        {
            return _dataRepository.GetUserModel();
        }

        public void SaveUserModel(SqlUserModel userModel)
        {
            _dataRepository.SaveUserModel(userModel);
        }

        /// <summary>
        /// Takes someones response to exercise scoring and adjusts their overall fitness score.
        /// </summary>
        /// <param name="choice"></param>
        public void ChangeDifficultyScore(DifficultyChoice choice)
        {
            var user = GetUserModel();

            // Choices not listed here leave the score unchanged before the clamp.
            switch (choice)
            {
                case DifficultyChoice.WayTooEasy:
                    user.FitnessScore += 2;
                    break;
                case DifficultyChoice.TooEasy:
                    user.FitnessScore += 1;
                    break;
                case DifficultyChoice.TooHard:
                    user.FitnessScore -= 1;
                    break;
                case DifficultyChoice.WayTooHard:
                    user.FitnessScore -= 2;
                    break;
            }

            // Clamp to 1..7, even for unlisted choices: a score of 6 with WayTooEasy becomes 8 and
            // is cut to 7; a score of 1 with TooHard becomes 0 and is raised to 1.
            user.FitnessScore = user.FitnessScore < 1 ? 1 : user.FitnessScore;
            user.FitnessScore = user.FitnessScore > 7 ? 7 : user.FitnessScore;

            SaveUserModel(user);
        }

        public void AppSetup(bool permissionsNeeded)
        {
            // Starts from the stored settings so fields not set here keep their values.
            var appSettings = _dataRepository.GetSettings();

            // When permissions still have to be requested, both notification flags start false;
            // otherwise both start true.
            appSettings.HasNotifications = !permissionsNeeded;
            appSettings.HasNotificationsPermission = !permissionsNeeded;
            appSettings.SettingsExist = true;

            SaveSetting(appSettings);
        }

        public void FirstRunInstall()
        {
            try
            {
                var conn = _dataRepository.SqlConnection();

                // Core Settings
                conn.DropTable<SqlAppSettings>();
                // Dropping before creating wipes any existing settings and user rows, so each call
                // resets them.
                conn.CreateTable<SqlAppSettings>();
          
                conn.DropTable<SqlUserModel>();
                conn.CreateTable<SqlUserModel>();

                // Data tables are only reset when BuildingDb is set, and are then refilled by
                // PopulateDatebaseData below.
                if (AppInfo.BuildingDb)
                {
                    // Data Tables
                    conn.DropTable<SqlEquipmentItem>();
                    conn.CreateTable<SqlEquipmentItem>();
                    conn.DropTable<SqlWorkout>();
                    conn.CreateTable<SqlWorkout>();
                }
            }
            catch (System.Exception exc)
            {
                // Table errors are logged and swallowed; population below still runs when
                // BuildingDb is set, and its exceptions are not caught here.
                _logService.LogError(exc);
            }

            // Populate if needed.
            if (!AppInfo.BuildingDb) return;
             _dataRepository.PopulateDatebaseData();
        }
    }
}
