using System;
using SQLite;

namespace Elnonex.Vallelor.Energetics.DataModels
{
    /// <summary>
    /// One exercise of the catalogue, with its count at each of the seven fitness levels.
    /// </summary>
    public class SqlWorkout
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string WorkoutId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CountType { get; set; }
        /// <summary>
        /// The catalogue's kat of the equipment it needs, or of the warm-up or cool-down.
        /// </summary>
        public string RequiredEquipment { get; set; }
        public string ImagePath { get; set; }
        public string ImageUrl { get; set; }
        public string VideoUrl { get; set; }
        public string MainBodyPart { get; set; }
        /// <summary>
        /// The time the exercise takes.
        /// </summary>
        public TimeSpan CountLength { get; set; }
        public int CountLevelOne { get; set; }
        public int CountLevelTwo { get; set; }
        public int CountLevelThree { get; set; }
        public int CountLevelFour { get; set; }
        public int CountLevelFive { get; set; }
        public int CountLevelSix { get; set; }
        public int CountLevelSeven { get; set; }

        [Ignore]
        public WorkoutType ExerciseType { get; set; }

        [Ignore]
        public bool HasVideo { get { return !string.IsNullOrEmpty(VideoUrl); } }

        /// <summary>
        /// The count at the level with its unit, e.g. "12 REPS" at level 1 to 7.
        /// </summary>
        public string GetHeaderTextForFitnessLevel(int level)
        {
            var counts = new[] { CountLevelOne, CountLevelTwo, CountLevelThree, CountLevelFour, CountLevelFive, CountLevelSix, CountLevelSeven };
            return string.Format("{0} {1}", counts[level - 1], CountType).ToUpper();
        }
    }
}
