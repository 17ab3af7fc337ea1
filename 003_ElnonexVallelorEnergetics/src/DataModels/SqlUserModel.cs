using SQLite;

namespace Elnonex.Vallelor.Energetics.DataModels
{
    /// <summary>
    /// The user's profile, kept as the single row with Id 1.
    /// </summary>
    public class SqlUserModel
    {
        [PrimaryKey]
        public int Id { get; set; }
        public bool IsMale { get; set; }
        /// <summary>
        /// 1 to 7; starts at the chosen UserFitnessLevel.
        /// </summary>
        public int FitnessScore { get; set; }
        public bool UserDataExists { get; set; }
    }
}
