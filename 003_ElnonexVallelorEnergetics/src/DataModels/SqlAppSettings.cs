using SQLite;

namespace Elnonex.Vallelor.Energetics.DataModels
{
    /// <summary>
    /// The app's settings, kept as the single row with Id 1.
    /// </summary>
    public class SqlAppSettings
    {
        [PrimaryKey]
        public int Id { get; set; }
        public bool HasNotifications { get; set; }
        public bool HasNotificationsPermission { get; set; }
        public bool SettingsExist { get; set; }
        public bool PendingForceReset { get; set; }
    }
}
