/*
 * Checks the app's services and database on a started phone. Each test opens AppHost.Start,
 * sometimes on a prepared data folder, and resolves AppService, EquipmentService, WorkoutService
 * or IDataRepository through the static Resolver inside that using block. It then reads rows
 * straight from the repository's SQLite connection to see what was stored. The legacy tests first
 * write an old database into a new data folder. The catalogue test serves exercises-all.json from
 * a local CatalogueServer and swaps the static AppInfo.EXERCISES_URL for a while.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Elnonex.Tests.Helpers;
using Elnonex.Vallelor.Energetics;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Interfaces;
using Elnonex.Vallelor.Energetics.Services;
using SQLite;
using Stubs.FitnessApi;
using Xunit;
using XLabs.Ioc;

namespace Elnonex.Tests
{
    public class AppDataTests
    {
        /// <summary>
        /// A fresh user model has Id 0. After a save, a re-read and a second save, the table must
        /// hold exactly one row, Id 1, carrying the score from the first save and the gender from
        /// the second.
        /// </summary>
        [Fact]
        public void SettingsAndUserAreOneRowEach()
        {
            using (AppHost.Start())
            {
                var appService = Resolver.Resolve<AppService>();
                var user = appService.GetUserModel();
                Assert.Equal(0, user.Id);
                user.FitnessScore = 4;
                appService.SaveUserModel(user);
                user = appService.GetUserModel();
                user.IsMale = true;
                appService.SaveUserModel(user);

                // Reading the tables through the repository's connection, not AppService, checks
                // what reached the database; Single() fails on zero or on several rows.
                var connection = Resolver.Resolve<IDataRepository>().SqlConnection();
                var stored = connection.Table<SqlUserModel>().Single();
                Assert.Equal(1, stored.Id);
                Assert.True(stored.IsMale);
                Assert.Equal(4, stored.FitnessScore);

                // Settings follow the same one-row rule, and the stored row is also expected to
                // have SettingsExist set.
                var settings = appService.GetAppSetting();
                settings.PendingForceReset = true;
                appService.SaveSetting(settings);
                Assert.True(connection.Table<SqlAppSettings>().Single().PendingForceReset);
                Assert.True(connection.Table<SqlAppSettings>().Single().SettingsExist);
            }
        }

        [Fact]
        public void DifficultyMovesTheScoreWithinOneToSeven()
        {
            using (AppHost.Start())
            {
                var appService = Resolver.Resolve<AppService>();
                var user = appService.GetUserModel();
                user.FitnessScore = 4;
                appService.SaveUserModel(user);

                // Each pair is a choice and the score expected after it, starting from 4: way too
                // easy adds two (6), then stops at the top (7, not 8), just right keeps 7, too
                // hard takes one (6), too easy adds one (7), way too hard takes two (5).
                var steps = new[]
                {
                    (DifficultyChoice.WayTooEasy, 6), (DifficultyChoice.WayTooEasy, 7), (DifficultyChoice.JustRight, 7),
                    (DifficultyChoice.TooHard, 6), (DifficultyChoice.TooEasy, 7), (DifficultyChoice.WayTooHard, 5)
                };
                foreach (var (choice, expected) in steps)
                {
                    appService.ChangeDifficultyScore(choice);
                    Assert.Equal(expected, appService.GetUserModel().FitnessScore);
                }
                // From 2, way too hard would give 0, so the expected 1 shows the lower bound.
                user = appService.GetUserModel();
                user.FitnessScore = 2;
                appService.SaveUserModel(user);
                appService.ChangeDifficultyScore(DifficultyChoice.WayTooHard);
                Assert.Equal(1, appService.GetUserModel().FitnessScore);
            }
        }

        [Fact]
        public void GeneratedWorkoutFillsEachPartFromItsOwnPool()
        {
            using (AppHost.Start())
            {
                var equipment = Resolver.Resolve<EquipmentService>().GetAllEquipment();
                var chosen = equipment.Where(x => x.Name == "Jump Rope" || x.Name == "Yoga Mat").ToList();
                // Only Jump Rope and Yoga Mat are passed, so the main part may use only their
                // equipment tags, while warm-ups and cool-downs come from their own tags.
                var workout = Resolver.Resolve<WorkoutService>().GenerateWorkout(chosen, 15, 4, true, true);

                var types = workout.Select(x => x.ExerciseType).ToList();
                // The list must already be in WorkoutType's sort order, so each part sits together
                // as one block.
                Assert.Equal(types.OrderBy(x => x), types);
                var warmup = workout.Where(x => x.ExerciseType == WorkoutType.Warmup).ToList();
                var main = workout.Where(x => x.ExerciseType == WorkoutType.Workout).ToList();
                var cooldown = workout.Where(x => x.ExerciseType == WorkoutType.Cooldown).ToList();
                Assert.All(warmup, x => Assert.Equal("energetics_warmup", x.RequiredEquipment));
                Assert.All(cooldown, x => Assert.Equal("energetics_cooldown", x.RequiredEquipment));
                Assert.All(main, x => Assert.Contains(x.RequiredEquipment, new[] { "energetics_jump_rope", "energetics_yoga_mat" }));

                // 12% of 15 minutes is 1:48: three 30 s warm-ups give 1:30, so one is taken again.
                Assert.Equal(4, warmup.Count);
                // The cool-down is filled until it reaches 108 s, 12% of 15 minutes, and its last
                // exercise is the one that crosses that mark: without it the total is below 108 s.
                Assert.True(Total(cooldown) >= TimeSpan.FromSeconds(108) && Total(cooldown) - cooldown.Last().CountLength < TimeSpan.FromSeconds(108));
                // The main part gets what is left after warm-up and cool-down, 900 s less 2 × 108
                // s, which is 684 s, and is filled the same way.
                var mainTime = TimeSpan.FromMinutes(15) - TimeSpan.FromSeconds(216);
                Assert.True(Total(main) >= mainTime && Total(main) - main.Last().CountLength < mainTime);

                // With no equipment and the last flag false, only warm-ups are expected: 12% of 7
                // minutes is 50.4 s, one 30 s warm-up falls short, and two give the asserted 60 s.
                var short_ = Resolver.Resolve<WorkoutService>().GenerateWorkout(new List<SqlEquipmentItem>(), 7, 4, true, false);
                Assert.Equal(TimeSpan.FromSeconds(60), Total(short_));
                Assert.All(short_, x => Assert.Equal(WorkoutType.Warmup, x.ExerciseType));
            }
        }

        /// <summary>
        /// LINQ has no Sum over TimeSpan, so the ticks are summed and turned back into a TimeSpan;
        /// an empty list gives zero.
        /// </summary>
        private static TimeSpan Total(IEnumerable<SqlWorkout> exercises)
        {
            return TimeSpan.FromTicks(exercises.Sum(x => x.CountLength.Ticks));
        }

        [Fact]
        public void CategoriesCountOwnedItems()
        {
            using (AppHost.Start())
            {
                var equipmentService = Resolver.Resolve<EquipmentService>();
                var all = equipmentService.GetAllEquipment();
                // Two Recovery items and one Strength item are marked owned, which gives the
                // counts asserted below.
                equipmentService.SetEquipmentItemOwned(all.First(x => x.Name == "Foam Roller").Id, true);
                equipmentService.SetEquipmentItemOwned(all.First(x => x.Name == "Finger Ball").Id, true);
                equipmentService.SetEquipmentItemOwned(all.First(x => x.Name == "Dumbbells").Id, true);

                var categories = equipmentService.GetAllCategories();
                // Categories are expected in alphabetical order, so index 1 is Recovery, with its
                // count of 2 and its colour.
                Assert.Equal(new[] { "Functional Training", "Recovery", "Strength", "Yoga, Pilates" }, categories.Select(x => x.CategoryName));
                Assert.Equal(new[] { 0, 2, 1, 0 }, categories.Select(x => x.OwnedItems));
                Assert.Equal(AppInfo.Colour.BackgroundRecovery, categories[1].CategoryColour);
            }
        }

        [Fact]
        public void BundledDatabaseIsCopiedOnFirstStart()
        {
            string path;
            using (var phone = AppHost.Start())
            {
                // The path is read while the phone is up; the copied file must already hold 48
                // equipment rows and 54 workouts.
                path = AppHost.DatabasePath(phone);
                Assert.True(File.Exists(path));
                Assert.Equal(48, Resolver.Resolve<EquipmentService>().GetAllEquipment().Count);
                Assert.Equal(54, Resolver.Resolve<IDataRepository>().GetAllWorkouts().Count);
            }

            // Reverting puts the bundled copy back over the database the app has written to.
            new Elnonex.Vallelor.Energetics.Droid.Platform.SqLiteService_Droid().RevertDatabase();
            // The embedded database is buffered so that its bytes can be compared whole with the
            // file on disk after the revert.
            var bundled = new MemoryStream();
            typeof(AppInfo).Assembly.GetManifestResourceStream("Ri.Vallelor.Energetics.Assets." + AppInfo.DATABASE_NAME).CopyTo(bundled);
            Assert.Equal(bundled.ToArray(), File.ReadAllBytes(path));
        }

        /// <summary>
        /// A plain and a suffixed legacy file name must both be picked up; the third case has no
        /// settings or user rows.
        /// </summary>
        [Theory]
        [InlineData("energeticsdb.db", true)]
        [InlineData("energeticsdb_20170117.db", true)]
        [InlineData("energeticsdb.db", false)]
        public void LegacyDatabaseIsCarriedOverAndKeptAsBackup(string legacyName, bool setUp)
        {
            // The legacy database is written into a new data folder before the app first starts
            // there, and the using block closes that connection before the start.
            var folder = HostActivity.NewDataFolder();
            Directory.CreateDirectory(folder);
            using (var legacy = new SQLiteConnection(Path.Combine(folder, legacyName)))
            {
                legacy.CreateTable<SqlAppSettings>();
                legacy.CreateTable<SqlUserModel>();
                legacy.CreateTable<SqlEquipmentItem>();
                // Settings and user rows are written only when setUp is true; both equipment rows
                // are always written, and only Yoga Mat is owned.
                if (setUp)
                {
                    legacy.Insert(new SqlAppSettings { Id = 1, SettingsExist = true });
                    legacy.Insert(new SqlUserModel { Id = 1, FitnessScore = 5, UserDataExists = true });
                }
                legacy.Insert(new SqlEquipmentItem { Name = "Yoga Mat", Category = "Yoga, Pilates", UserOwned = true });
                legacy.Insert(new SqlEquipmentItem { Name = "Kettlebell", Category = "Functional Training" });
            }

            using (var phone = AppHost.Start(folder))
            {
                // A legacy user without settings goes through app setup again.
                Assert.StartsWith(setUp ? "== WorkoutSetupPage" : "== AppSetupPage", phone.Screen);
                // The legacy fitness score carries over when a user row existed; without one, the
                // score is expected to be 0.
                Assert.Equal(setUp ? 5 : 0, Resolver.Resolve<AppService>().GetUserModel().FitnessScore);
                Assert.Equal(new[] { "Yoga Mat" }, Resolver.Resolve<EquipmentService>().GetAllOwnedEquipment().Select(x => x.Name));
                // The legacy file must be gone under its old name, and a file named by
                // OLD_DATABASE_BACKUP must be there instead.
                Assert.False(File.Exists(Path.Combine(folder, legacyName)));
                Assert.True(File.Exists(Path.Combine(folder, AppInfo.OLD_DATABASE_BACKUP)));
            }
        }

        [Fact]
        public void ExerciseDataIsBuiltFromTheCatalogue()
        {
            var folder = HostActivity.NewDataFolder();
            var previousUrl = AppInfo.EXERCISES_URL;
            // The server starts before the app and is disposed after it, as nested using blocks
            // unwind in reverse.
            using (var server = new CatalogueServer(5091))
            using (AppHost.Start(folder))
            {
                // The URL is static and shared by every test, so it is set here and restored in
                // finally even when an assertion fails.
                AppInfo.EXERCISES_URL = server.Url;
                try
                {
                    var repository = Resolver.Resolve<IDataRepository>();
                    var connection = repository.SqlConnection();
                    // Dropping and recreating both tables empties them, so PopulateDatebaseData
                    // has to rebuild equipment and exercises from the served catalogue.
                    connection.DropTable<SqlEquipmentItem>();
                    connection.CreateTable<SqlEquipmentItem>();
                    connection.DropTable<SqlWorkout>();
                    connection.CreateTable<SqlWorkout>();

                    repository.PopulateDatebaseData();
                    // The download runs on after the call; the rows are all in once their count holds still.
                    for (int i = 0, last = -1, count; i < 100 && ((count = repository.GetAllWorkouts().Count) == 0 || count != last); i++, last = count) Thread.Sleep(200);

                    // The poll above waits at most 100 × 200 ms, which is 20 s. It stops once the
                    // count is nonzero and equal to the previous reading: readings of 0, 30, 54
                    // and 54 stop at the second 54.
                    Assert.Equal(48, repository.GetAllEquipment().Count);
                    var workouts = repository.GetAllWorkouts();
                    Assert.Equal(54, workouts.Count);
                    // Every exercise row must name its equipment with the energetics_ prefix that
                    // the workout tests match on.
                    Assert.DoesNotContain(workouts, x => !x.RequiredEquipment.StartsWith("energetics_"));
                    var rope = workouts.Single(x => x.RequiredEquipment == "energetics_jump_rope");
                    Assert.Equal("workout_jump_rope_roll.jpg", rope.ImagePath);
                    // The jump rope row keeps 30 s as its stored length, while its header text for
                    // level 5 reads 40 seconds, so the header depends on the level passed in.
                    Assert.Equal(TimeSpan.FromSeconds(30), rope.CountLength);
                    Assert.Equal("40 SECONDS", rope.GetHeaderTextForFitnessLevel(5));
                }
                finally
                {
                    AppInfo.EXERCISES_URL = previousUrl;
                }
            }
        }
    }
}
