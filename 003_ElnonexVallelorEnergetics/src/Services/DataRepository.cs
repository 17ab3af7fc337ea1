/*
 * Stores and reads the app's data in a local SQLite database and loads a remote exercise feed into
 * it. The SqlConnection method resolves one connection lazily on first use, and every other method
 * shares it. Settings and the user model each live as a single row. On first save that row is
 * inserted with Id 1; after that it is updated. Reads fall back to a new object with Id 0.
 * PopulateDatebaseData seeds a fixed equipment list and then downloads workout JSON, keeping only
 * entries whose kat value starts with energetics_. Most methods catch exceptions and return a
 * default object, null or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Interfaces;
using SQLite;
using XLabs.Ioc;

namespace Elnonex.Vallelor.Energetics.Services
{
    public class DataRepository : IDataRepository
    {
        /// <summary>
        /// Cached connection. It stays null until the first SqlConnection call; after that, every
        /// method in the class uses the same instance.
        /// </summary>
        private SQLiteConnection _connection { get; set; }

        /// <summary>
        /// Resolves ISqLiteService from the XLabs container only on the first call, so that service
        /// must be registered before any repository method runs. Later calls return the cached
        /// connection.
        /// </summary>
        public SQLiteConnection SqlConnection()
        {
            if (_connection == null)
            {
                var service = Resolver.Resolve<ISqLiteService>();
                _connection = service.GetConnection();
            }
            return _connection;
        }

        /// <summary>
        /// Returns the first SqlAppSettings row. When the table is empty or the query throws, it
        /// returns a new object with Id 0, which SaveSettings reads as unsaved and inserts rather
        /// than updates.
        /// </summary>
        public SqlAppSettings GetSettings()
        {
            try
            {
                var settings = SqlConnection().Table<SqlAppSettings>();
                if (settings != null)
                {
                    // Count runs its own query before FirstOrDefault fetches the row.
                    if (settings.Count() > 0)
                    {
                        var item = settings.FirstOrDefault();
                        if (item != null)
                        {
                            return item;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return GetDefaultSettings();
        }

        /// <summary>
        /// Id 0 marks an object that has never been stored.
        /// </summary>
        private SqlAppSettings GetDefaultSettings()
        {
            return new SqlAppSettings()
            {
                Id = 0,
            };
        }

        /// <summary>
        /// Stores the single settings row; a null argument saves the currently stored settings or
        /// the default. Example: on first run GetSettings gives Id 0, so Id becomes 1 and the row
        /// is inserted, and a later call with that object has Id 1 and goes through Update. Returns
        /// false when an exception is caught or the Id is negative.
        /// </summary>
        public bool SaveSettings(SqlAppSettings settings)
        {
            var saveSettings = settings ?? GetSettings();
            try
            {
                var conn = SqlConnection();
                if (saveSettings.Id == 0)
                {
                    // After Id is set to 1 the object no longer reads as unsaved, so the next save
                    // of it takes the Update branch.
                    saveSettings.Id = 1;
                    conn.Insert(saveSettings);
                }
                else
                {
                    conn.Update(saveSettings);
                }
                if (saveSettings.Id > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return false;
        }

        /// <summary>
        /// Same read pattern as GetSettings, for the user model table, falling back to an object
        /// with Id 0.
        /// </summary>
        public SqlUserModel GetUserModel()
        {
            try
            {
                var user = SqlConnection().Table<SqlUserModel>();
                if (user != null)
                {
                    if (user.Count() > 0)
                    {
                        var item = user.FirstOrDefault();
                        if (item != null)
                        {
                            return item;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return GetDefaultUserModel();
        }

        private SqlUserModel GetDefaultUserModel()
        {
            return new SqlUserModel()
            {
                Id = 0,
            };
        }

        /// <summary>
        /// Same flow as SaveSettings: a null argument saves the stored user or the default, Id 0
        /// leads to an insert with Id 1, and any other Id leads to an update.
        /// </summary>
        public bool SaveUserModel(SqlUserModel userModel)
        {
            var saveUser = userModel ?? GetUserModel();
            try
            {
                var conn = SqlConnection();
                if (saveUser.Id == 0)
                {
                    saveUser.Id = 1;
                    conn.Insert(saveUser);
                }
                else
                {
                    conn.Update(saveUser);
                }
                if (saveUser.Id > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return false;
        }

        /// <summary>
        /// Returns every workout row, or null if the query throws, so callers must handle null as
        /// well as an empty list.
        /// </summary>
        public List<SqlWorkout> GetAllWorkouts()
        {
            try
            {
                return SqlConnection().Table<SqlWorkout>().ToList();
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// First throws when no row has this id, and the catch turns that into null, so null means
        /// either not found or a failed query.
        /// </summary>
        public SqlWorkout GetWorkoutById(int id)
        {
            try
            {
                return SqlConnection().Table<SqlWorkout>().Where(x => x.Id == id).First();
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns null instead of a list when the query throws.
        /// </summary>
        public List<SqlEquipmentItem> GetAllEquipment()
        {
            try
            {
                return SqlConnection().Table<SqlEquipmentItem>().ToList();
            }
            catch
            {
            }
            return null;
        }

        public void LogException(Exception ex)
        {
        }

        /// <summary>
        /// Seeds equipment synchronously, then starts the workout load. Because
        /// PopulateWorkoutTable is async void, this method returns once the download is awaited,
        /// before any workout is stored, and callers cannot await its completion.
        /// </summary>
        public void PopulateDatebaseData()
        {
            PopulateEquipmentTable();
            PopulateWorkoutTable();
        }

        private void PopulateEquipmentTable()
        {
            // Built-in catalogue in four categories. Items in the same category share the same
            // category name, icon path and image name, because EquipmentService builds its
            // category list from one item per category. Id and UserOwned are not set here.
            var equipmentList = new List<SqlEquipmentItem>()
            {
                #region Equipment
                new SqlEquipmentItem() { Name = "Ankle Wrist Weight", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Balance Ball", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Balance Board", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Fitness Tube", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Functional Trainer", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Handgrips", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Jump Rope", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Kettlebell", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Push Up Stand", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "AB Roller", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Door Rack", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Wallball", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Reaction Ball", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Medicine Ball", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Strength Band", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "AB Wheels", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Trampoline", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "AB Shaper Pro", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Aerobic Work Weight", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Air Pad", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Balance Mat", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Functional Trainer Pro", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "High Speed Jump Rope", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Hula Hoop Ring", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Mini Bands", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Fitness Mat", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Aerobic Bar", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Deluxe Chinning Bar", Category = "Functional Training", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageFunctionalTraining.jpg" },
                new SqlEquipmentItem() { Name = "Fitness Band", Category = "Recovery", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageRecovery.jpg" },
                new SqlEquipmentItem() { Name = "Knobbed Ball", Category = "Recovery", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageRecovery.jpg" },
                new SqlEquipmentItem() { Name = "Foam Roller", Category = "Recovery", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageRecovery.jpg" },
                new SqlEquipmentItem() { Name = "PU Roller", Category = "Recovery", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageRecovery.jpg" },
                new SqlEquipmentItem() { Name = "Finger Ball", Category = "Recovery", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageRecovery.jpg" },
                new SqlEquipmentItem() { Name = "Massage Roller", Category = "Recovery", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageRecovery.jpg" },
                new SqlEquipmentItem() { Name = "Recovery Ball", Category = "Recovery", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageRecovery.jpg" },
                new SqlEquipmentItem() { Name = "Recovery Twin Ball", Category = "Recovery", CategoryIconPath = "CatIconRopes", CategoryImagePath = "CatImageRecovery.jpg" },
                new SqlEquipmentItem() { Name = "Dumbbells", Category = "Strength", CategoryIconPath = "CatIconStrength", CategoryImagePath = "CatImageStrength.jpg" },
                new SqlEquipmentItem() { Name = "Neoprene Dumbbells", Category = "Strength", CategoryIconPath = "CatIconStrength", CategoryImagePath = "CatImageStrength.jpg" },
                new SqlEquipmentItem() { Name = "Power Spring", Category = "Strength", CategoryIconPath = "CatIconStrength", CategoryImagePath = "CatImageStrength.jpg" },
                new SqlEquipmentItem() { Name = "Rubber Expander", Category = "Strength", CategoryIconPath = "CatIconStrength", CategoryImagePath = "CatImageStrength.jpg" },
                new SqlEquipmentItem() { Name = "Thigh Toner", Category = "Strength", CategoryIconPath = "CatIconStrength", CategoryImagePath = "CatImageStrength.jpg" },
                new SqlEquipmentItem() { Name = "Gymnastic Ball", Category = "Yoga, Pilates", CategoryIconPath = "CatIconYoga", CategoryImagePath = "CatImageYoga.jpg" },
                new SqlEquipmentItem() { Name = "Pilates Ring", Category = "Yoga, Pilates", CategoryIconPath = "CatIconYoga", CategoryImagePath = "CatImageYoga.jpg" },
                new SqlEquipmentItem() { Name = "Yoga Kit", Category = "Yoga, Pilates", CategoryIconPath = "CatIconYoga", CategoryImagePath = "CatImageYoga.jpg" },
                new SqlEquipmentItem() { Name = "Yoga Mat", Category = "Yoga, Pilates", CategoryIconPath = "CatIconYoga", CategoryImagePath = "CatImageYoga.jpg" },
                new SqlEquipmentItem() { Name = "Pilates Ball", Category = "Yoga, Pilates", CategoryIconPath = "CatIconYoga", CategoryImagePath = "CatImageYoga.jpg" },
                new SqlEquipmentItem() { Name = "Foamed Gymnastic Ball", Category = "Yoga, Pilates", CategoryIconPath = "CatIconYoga", CategoryImagePath = "CatImageYoga.jpg" },
                new SqlEquipmentItem() { Name = "Rhythmic Gym Ball", Category = "Yoga, Pilates", CategoryIconPath = "CatIconYoga", CategoryImagePath = "CatImageYoga.jpg" },
                #endregion
            };

            try
            {
                // Passing true runs all the inserts inside one transaction.
                SqlConnection().InsertAll(equipmentList, true);
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Downloads the exercise feed and stores the workouts whose kat value starts with
        /// energetics_. There are two separate try blocks, so if reading an item throws, the
        /// workouts parsed before it are still inserted. A null response instead returns before
        /// anything is inserted.
        /// </summary>
        private async void PopulateWorkoutTable()
        {
            var workoutList = new List<SqlWorkout>();

            var path = AppInfo.EXERCISES_URL;

            // GetRemoteJson returns null on any request failure instead of throwing.
            var json = await GetRemoteJson(path);

            try
            {
                //Get Exercise Database Object
                var conn = SqlConnection();
                if (json == null)
                {
                    return;
                }
                var jsonObject = JObject.Parse(json);
                // The feed's data property must hold the array of exercise entries.
                var tokenArrary = JArray.Parse(jsonObject["data"].ToString());
                if (tokenArrary == null)
                {
                    return;
                }
                foreach (var item in tokenArrary)
                {
                    var required_equipment = item["kat"].ToString();

                    // Entries in other categories are skipped, and the full kat value is kept as
                    // RequiredEquipment.
                    if (required_equipment.StartsWith("energetics_"))
                    {
                        // Text fields come only from the en entry under languages.
                        var workout_english = item["languages"]["en"];
                        var imgUrl = item["image"].ToString();

                        var workout = new SqlWorkout()
                        {
                            WorkoutId = item["_id"].ToString(),
                            Name = workout_english["name"].ToString(),
                            Description = workout_english["desc"].ToString(),
                            CountType = workout_english["anzsekdesc"].ToString(),
                            RequiredEquipment = required_equipment,
                            ImagePath = GetImageUrlFileString(imgUrl),
                            ImageUrl = imgUrl,
                            VideoUrl = item["video"].ToString(),
                            MainBodyPart = item["mainbodypart"].ToString()
                        };
                        int n;
                        // A non-numeric value leaves the property at its default. Example: a
                        // duration of "45" becomes a CountLength of 45 seconds.
                        bool isNumeric = int.TryParse(item["duration"].ToString(), out n);
                        if (isNumeric) workout.CountLength = TimeSpan.FromSeconds(Convert.ToInt32(item["duration"].ToString()));

                        // fitnesslevel entries 0 to 6 feed CountLevelOne to CountLevelSeven in
                        // order. If the fitnesslevel list or one of these entries is missing, the
                        // lookup throws, which ends the loop for all later items.
                        isNumeric = int.TryParse(item["fitnesslevel"][0]["anzsek"].ToString(), out n);
                        if (isNumeric) workout.CountLevelOne = Convert.ToInt32(item["fitnesslevel"][0]["anzsek"].ToString());

                        isNumeric = int.TryParse(item["fitnesslevel"][1]["anzsek"].ToString(), out n);
                        if (isNumeric) workout.CountLevelTwo = Convert.ToInt32(item["fitnesslevel"][1]["anzsek"].ToString());

                        isNumeric = int.TryParse(item["fitnesslevel"][2]["anzsek"].ToString(), out n);
                        if (isNumeric) workout.CountLevelThree = Convert.ToInt32(item["fitnesslevel"][2]["anzsek"].ToString());

                        isNumeric = int.TryParse(item["fitnesslevel"][3]["anzsek"].ToString(), out n);
                        if (isNumeric) workout.CountLevelFour = Convert.ToInt32(item["fitnesslevel"][3]["anzsek"].ToString());

                        isNumeric = int.TryParse(item["fitnesslevel"][4]["anzsek"].ToString(), out n);
                        if (isNumeric) workout.CountLevelFive = Convert.ToInt32(item["fitnesslevel"][4]["anzsek"].ToString());

                        isNumeric = int.TryParse(item["fitnesslevel"][5]["anzsek"].ToString(), out n);
                        if (isNumeric) workout.CountLevelSix = Convert.ToInt32(item["fitnesslevel"][5]["anzsek"].ToString());

                        isNumeric = int.TryParse(item["fitnesslevel"][6]["anzsek"].ToString(), out n);
                        if (isNumeric) workout.CountLevelSeven = Convert.ToInt32(item["fitnesslevel"][6]["anzsek"].ToString());

                        workoutList.Add(workout);

                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }

            try
            {
                // Runs even when parsing stopped early, and inserts whatever was collected in one
                // transaction.
                SqlConnection().InsertAll(workoutList, true);
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Builds a local file name from the last segment of the URL. Example: an image URL ending
        /// in /push-up.jpg gives workout_push_up.jpg.
        /// </summary>
        private string GetImageUrlFileString(string imageUrl)
        {
            return string.Format("workout_{0}", imageUrl.Split('/').Last().Replace('-', '_'));
        }

        /// <summary>
        /// Fetches the body as a string through ModernHttpClient's native message handler, with a
        /// User-Agent header added. Any exception, including a non-success status from
        /// GetStringAsync, yields null. The using declaration disposes the client when the method
        /// leaves the try block.
        /// </summary>
        public async Task<string> GetRemoteJson(string path)
        {
            try
            {
                //Use more Efficient HTTP Client from Modern HTTP Client Library (use instead of WebClient)
                using var httpClient = new System.Net.Http.HttpClient(new NativeMessageHandler());
                httpClient.DefaultRequestHeaders.UserAgent.ParseAdd("Energetics App/1.0");
                return await httpClient.GetStringAsync(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the row by id, sets UserOwned and writes the whole row back. An unknown id makes
        /// First throw, so nothing is changed.
        /// </summary>
        public void SetEquipmentItemOwned(int id, bool owned)
        {
            try
            {
                var conn = SqlConnection();
                var item = conn.Table<SqlEquipmentItem>().Where(x => x.Id == id).First();
                item.UserOwned = owned;
                conn.Update(item);
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Passing true runs every row update inside one transaction.
        /// </summary>
        public void UpdateEquipmentList(List<SqlEquipmentItem> list)
        {
            try
            {
                var conn = SqlConnection();
                conn.UpdateAll(list, true);
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }
    }
}
