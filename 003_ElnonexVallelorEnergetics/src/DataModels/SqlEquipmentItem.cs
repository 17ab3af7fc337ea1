using SQLite;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.DataModels
{
    public class SqlEquipmentItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string CategoryIconPath { get; set; }
        public string CategoryImagePath { get; set; }
        public string ImagePath { get; set; }
        public bool UserOwned { get; set; }

        [Ignore]
        public Color CategoryColour { get { return AppInfo.GetCategoryColour(Category); } }
    }
}
