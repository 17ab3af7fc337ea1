using System;
using System.Collections.Generic;
using System.Linq;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Helpers;

namespace Elnonex.Vallelor.Energetics.Services
{
    public class WorkoutService : BaseService
    {
        private const string WarmupKat = "energetics_warmup";
        private const string CooldownKat = "energetics_cooldown";

        public SqlWorkout GetWorkoutById(int id)
        {
            return _dataRepository.GetWorkoutById(id);
        }

        /// <summary>
        /// Warm-ups, then exercises for the chosen equipment, then cool-downs. Warm-up and cool-down
        /// each take a share of the minutes, at least the minimum, when chosen; the main part takes
        /// the rest.
        /// </summary>
        public List<SqlWorkout> GenerateWorkout(List<SqlEquipmentItem> equipment, int minutes, int fitnessScore, bool warmup, bool cooldown)
        {
            var workouts = _dataRepository.GetAllWorkouts();
            var total = TimeSpan.FromMinutes(minutes);
            var edgeTime = TimeSpan.FromTicks(Math.Max(total.Ticks * AppInfo.WarmupCooldownPercentage / 100, AppInfo.WarmupCoolDownMinimum.Ticks));
            var warmupTime = warmup ? edgeTime : TimeSpan.Zero;
            var cooldownTime = cooldown ? edgeTime : TimeSpan.Zero;
            var kats = equipment.Select(x => "energetics_" + x.Name.ToLower().Replace(' ', '_')).ToList();

            var result = new List<SqlWorkout>();
            result.AddRange(FillPart(workouts.Where(x => x.RequiredEquipment == WarmupKat), warmupTime, WorkoutType.Warmup));
            result.AddRange(FillPart(workouts.Where(x => kats.Contains(x.RequiredEquipment)), total - warmupTime - cooldownTime, WorkoutType.Workout));
            result.AddRange(FillPart(workouts.Where(x => x.RequiredEquipment == CooldownKat), cooldownTime, WorkoutType.Cooldown));
            return result;
        }

        /// <summary>
        /// Takes exercises from the shuffled pool, starting it again when it runs out, until
        /// their time reaches the part's time.
        /// </summary>
        private static List<SqlWorkout> FillPart(IEnumerable<SqlWorkout> pool, TimeSpan time, WorkoutType type)
        {
            var exercises = pool.ToList();
            var part = new List<SqlWorkout>();
            var filled = TimeSpan.Zero;
            while (filled < time && exercises.Any(x => x.CountLength > TimeSpan.Zero))
            {
                foreach (var exercise in exercises.Shuffle().ToList())
                {
                    if (filled >= time) break;
                    exercise.ExerciseType = type;
                    part.Add(exercise);
                    filled += exercise.CountLength;
                }
            }
            return part;
        }
    }
}
