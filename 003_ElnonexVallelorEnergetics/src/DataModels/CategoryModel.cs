using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.DataModels
{
    /// <summary>
    /// An equipment category with how many of its items the user owns.
    /// </summary>
    public class CategoryModel
    {
        public string CategoryName { get; set; }
        public string CategoryImageUrl { get; set; }
        public int OwnedItems { get; set; }
        public Color CategoryColour { get; set; }
    }

    /// <summary>
    /// The starting fitness score of each level the user can choose.
    /// </summary>
    public enum UserFitnessLevel
    {
        Beginner = 1,
        Intermediate = 4,
        Advanced = 7
    }

    /// <summary>
    /// The part of a workout an exercise belongs to.
    /// </summary>
    public enum WorkoutType
    {
        Warmup,
        Workout,
        Cooldown
    }
}
