using System.Collections.Generic;
using Elnonex.Vallelor.Energetics.DataModels;
using SQLite;

namespace Elnonex.Vallelor.Energetics.Interfaces
{
    public interface IDataRepository
    {
        SQLiteConnection SqlConnection();
        SqlAppSettings GetSettings();
        bool SaveSettings(SqlAppSettings settings);
        SqlUserModel GetUserModel();
        bool SaveUserModel(SqlUserModel userModel);
        List<SqlWorkout> GetAllWorkouts();
        SqlWorkout GetWorkoutById(int id);
        List<SqlEquipmentItem> GetAllEquipment();
        void PopulateDatebaseData();
        void SetEquipmentItemOwned(int id, bool owned);
        void UpdateEquipmentList(List<SqlEquipmentItem> list);
    }
}
