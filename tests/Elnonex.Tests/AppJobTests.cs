/*
 * Drives the app the way a user would. Type sends a line such as "wait 3", "swipe left", "back" or
 * "quit", TapOn taps a labelled element, and each returns the new screen text, whose first line
 * names the page after "==". PhoneExtensions.FirstStart brings a new phone to the wizard start,
 * SetUpUser brings it to the workout setup page, and StartWorkout goes on to a generated workout.
 * Where the screen text is not enough, tests read pages and view models through phone.OnUi and
 * stored data through the static Resolver. Tests that restart reuse DataFolder only after the
 * first phone is disposed.
 */
using System.Linq;
using Elnonex.Tests.Helpers;
using Elnonex.Vallelor.Energetics;
using Elnonex.Vallelor.Energetics.Pages;
using Elnonex.Vallelor.Energetics.Services;
using Elnonex.Vallelor.Energetics.ViewModels;
using Stubs.Device;
using Xamarin.Forms;
using Xunit;
using XLabs.Ioc;

namespace Elnonex.Tests
{
    /// <summary>
    /// Each job of the app, typed in as a user does on the stand-in phone.
    /// </summary>
    public class AppJobTests
    {
        [Fact]
        public void FirstStartShowsLoadingThenWelcomeThenGender()
        {
            using (var phone = AppHost.Start())
            {
                Assert.StartsWith("== AppSetupPage", phone.Screen);
                Assert.Contains("FIND YOUR OWN WORKOUT", phone.Screen);
                // "wait 3" lets three seconds pass. The alert must not appear within them, and
                // WaitFor then holds until it shows.
                Assert.DoesNotContain("(alert)", phone.Type("wait 3"));
                phone.WaitFor("(alert)");
                var screen = phone.Type("ok");
                Assert.StartsWith("== WizardStartupPage", screen);
                Assert.Contains("GET STARTED", screen);
                Assert.Contains("] MALE", screen);
                Assert.Contains("] FEMALE", screen);
                // Typing quit on the first page closes the app, and the reply starts with the
                // closed notice.
                Assert.StartsWith("The app is closed", phone.Type("quit"));
            }
        }

        [Fact]
        public void WizardSavesGenderAndFitness()
        {
            using (var phone = PhoneExtensions.FirstStart())
            {
                Assert.Contains("CHOOSE YOUR FITNESS LEVEL", phone.TapOn("FEMALE"));
                // ADVANCED is stored as 7, the top of the 1 to 7 range, and UserDataExists is set
                // along with it.
                Assert.StartsWith("== WizardEquipmentSelectionPage", phone.TapOn("ADVANCED"));
                var user = Resolver.Resolve<AppService>().GetUserModel();
                Assert.False(user.IsMale);
                Assert.Equal(7, user.FitnessScore);
                Assert.True(user.UserDataExists);
            }
        }

        [Fact]
        public void EquipmentCardsKeepOwnedCounts()
        {
            using (var phone = PhoneExtensions.FirstStart())
            {
                phone.TapOn("MALE");
                var screen = phone.TapOn("BEGINNER");
                // The current card is marked by its name starting a line and followed by " <";
                // each left swipe moves to the next card in this order.
                var cards = new[] { "Recovery", "Yoga, Pilates", "Functional Training", "Strength" };
                foreach (var card in cards)
                {
                    Assert.Contains("\n" + card + " <", screen);
                    screen = phone.Type("swipe left");
                }
                // The fourth left swipe goes past the last card. Two right swipes are expected to
                // land on Yoga, Pilates, at index 1, which matches Strength staying put (3, then
                // 2, then 1) rather than wrapping to Recovery.
                phone.Type("swipe right");
                Assert.Contains("\nYoga, Pilates <", phone.Type("swipe right"));

                // add_icon opens the current card's category. Tapping an item flips its checkbox
                // image, and going back shows the owned count on the card.
                Assert.StartsWith("== EquipmentCategoryPage", phone.TapOn("add_icon"));
                Assert.Contains("Yoga Mat <Ubuntu-R.ttf> image: checkbox_checked.jpg", phone.TapOn("Yoga Mat"));
                phone.TapOn("Pilates Ring");
                Assert.Contains("Yoga, Pilates (2)", phone.TapOn("back_icon"));
                // Names are sorted before comparing, so only the set of owned items matters.
                Assert.Equal(new[] { "Pilates Ring", "Yoga Mat" }, Resolver.Resolve<EquipmentService>().GetAllOwnedEquipment().Select(x => x.Name).OrderBy(x => x));

                Assert.StartsWith("== WizardStartupPage", phone.TapOn("BACK"));
                phone.TapOn("ADVANCED");
                // Back on WorkoutSetupPage closes the app, so no wizard page is expected beneath
                // it.
                Assert.StartsWith("== WorkoutSetupPage", phone.TapOn("NEXT"));
                Assert.StartsWith("The app is closed", phone.Type("back"));
            }
        }

        [Fact]
        public void ReturningUserStartsAtWorkoutSetup()
        {
            string folder;
            using (var phone = PhoneExtensions.SetUpUser())
                folder = phone.DataFolder;
            using (var phone = AppHost.Start(folder))
            {
                Assert.StartsWith("== WorkoutSetupPage", phone.Screen);
                Assert.Contains("Jump Rope", phone.Screen);
            }
        }

        [Fact]
        public void WorkoutSetupTicksOptionsAndOwnedEquipment()
        {
            using (var phone = PhoneExtensions.SetUpUser())
            {
                var screen = phone.Screen;
                // Warm-up and cool-down start unticked, while the equipment SetUpUser owns starts
                // ticked; each tap flips one checkbox.
                foreach (var option in new[] { "Add Warm Up", "Add Cool Down" })
                    Assert.Contains(option + " <Ubuntu-R.ttf> image: checkbox_empty.jpg", screen);
                foreach (var item in new[] { "Jump Rope", "Yoga Mat" })
                    Assert.Contains(item + " <Ubuntu-R.ttf> image: checkbox_checked.jpg", screen);
                Assert.Contains("Yoga Mat <Ubuntu-R.ttf> image: checkbox_empty.jpg", phone.TapOn("Yoga Mat"));
                Assert.Contains("Add Warm Up <Ubuntu-R.ttf> image: checkbox_checked.jpg", phone.TapOn("Add Warm Up"));
                Assert.StartsWith("== WorkoutTimePage", phone.TapOn("SET WORKOUT TIME"));
            }
        }

        [Fact]
        public void WorkoutTimeIsChosenBySwipingThenGenerated()
        {
            using (var phone = PhoneExtensions.SetUpUser())
            {
                // Times sit on a swipe list that starts at 07. Three left swipes reach 40, and one
                // right swipe returns to 25.
                Assert.Contains("\n07 <", phone.TapOn("SET WORKOUT TIME"));
                foreach (var minutes in new[] { "15", "25", "40" })
                    Assert.Contains("\n" + minutes + " <", phone.Type("swipe left"));
                Assert.Contains("\n25 <", phone.Type("swipe right"));
                var page = (WorkoutTimePage)phone.OnUi(() => ((NavigationPage)Application.Current.MainPage).CurrentPage);
                // Only the selected time, 25 at index 2, is expected in white; the rest keep the
                // unselected blue.
                var colours = phone.OnUi(() => ((WorkoutTimeViewModel)page.BindingContext).TimeList.Select(x => x.TextColor).ToList());
                Assert.Equal(new[] { AppInfo.Colour.UnselectedBlue, AppInfo.Colour.UnselectedBlue, Color.White, AppInfo.Colour.UnselectedBlue }, colours);
                phone.Type("swipe right");
                Assert.Contains("\n07 <", phone.Type("swipe right"));

                // The loading dialog's text shows right after the tap. WaitFor then holds until
                // WorkoutPage shows the chosen 07:00 with the dialog gone.
                var generating = phone.TapOn("GENERATE WORKOUT");
                Assert.Contains("(loading) GENERATING WORKOUT", generating);
                var screen = phone.WaitFor("== WorkoutPage");
                Assert.Contains("07:00", screen);
                Assert.DoesNotContain("(loading)", screen);
            }
        }
    
        /// <summary>
        /// The caller owns and disposes the returned phone; the default 07 time is kept.
        /// </summary>
        private static Phone StartWorkout()
        {
            var phone = PhoneExtensions.SetUpUser();
            // Warm-ups come first and have no video, so their cards show the info button.
            phone.TapOn("Add Warm Up");
            phone.TapOn("SET WORKOUT TIME");
            phone.TapOn("GENERATE WORKOUT");
            phone.WaitFor("== WorkoutPage");
            return phone;
        }

        /// <summary>
        /// The third line of the screen text holds the timer on WorkoutPage, or PAUSED while
        /// paused.
        /// </summary>
        private static string Title(string screen)
        {
            return screen.Split('\n')[2];
        }

        /// <summary>
        /// Reads the first five characters as mm:ss, so "06:57" gives 6 min 57 s. A PAUSED title
        /// makes ParseExact throw FormatException, so this is called only while the timer shows.
        /// </summary>
        private static System.TimeSpan TimerShown(string screen)
        {
            return System.TimeSpan.ParseExact(Title(screen).Substring(0, 5), "mm\\:ss", null);
        }

        [Fact]
        public void WorkoutCountsDownPausesAndAsksBeforeGivingUp()
        {
            using (var phone = StartWorkout())
            {
                Assert.StartsWith("07:00", Title(phone.Screen));
                Assert.Contains("] NEXT", phone.TapOn("START"));
                // After 2.2 s the timer has dropped at least two seconds from 07:00, so it reads
                // 06:5x.
                var beforePause = TimerShown(phone.Type("wait 2.2"));
                Assert.StartsWith("06:5", Title(phone.Screen));
                Assert.StartsWith("PAUSED", Title(phone.TapOn("workoutpause_icon")));
                Assert.StartsWith("PAUSED", Title(phone.Type("wait 3")));
                // On resume the timer may be at most one second below its reading before the
                // pause, so the 3 s spent paused are not counted.
                var resumed = TimerShown(phone.TapOn("workoutplay_icon"));
                Assert.InRange(resumed, beforePause - System.TimeSpan.FromSeconds(1), beforePause);
                // After 2.1 s of running, the timer must be 1 to 3 s lower, which allows for ticks
                // landing on either side of the wait.
                Assert.InRange(TimerShown(phone.Type("wait 2.1")), resumed - System.TimeSpan.FromSeconds(3), resumed - System.TimeSpan.FromSeconds(1));

                var firstCard = phone.Screen;
                // The sixth line, the card's content, must change when NEXT moves to the next
                // card.
                Assert.NotEqual(firstCard.Split('\n')[5], phone.TapOn("NEXT").Split('\n')[5]);

                // The detail page stops the timer, and closing it starts the timer again; the flag
                // is read through OnUi.
                Assert.StartsWith("== WorkoutDetailPage", phone.TapOn("info_icon"));
                Assert.False(phone.OnUi(() => WorkoutViewModel(phone).TimerTicking));
                Assert.StartsWith("== WorkoutPage", phone.TapOn("close_icon_dark"));
                Assert.True(phone.OnUi(() => WorkoutViewModel(phone).TimerTicking));

                // Asking to give up pauses the timer. NEVER dismisses the question and resumes,
                // and the back key asks the same question.
                Assert.Contains("WANT TO GIVE UP?", phone.TapOn("close_icon"));
                Assert.StartsWith("PAUSED", Title(phone.Screen));
                Assert.DoesNotContain("WANT TO GIVE UP?", phone.TapOn("NEVER"));
                Assert.True(phone.OnUi(() => WorkoutViewModel(phone).TimerTicking));
                Assert.Contains("WANT TO GIVE UP?", phone.Type("back"));
                var done = phone.TapOn("YES, I'M LAZY");
                Assert.StartsWith("== WorkoutDonePage", done);
                // Giving up reaches the done page without the Well done! line, which only
                // finishing the last card shows.
                Assert.DoesNotContain("Well done!", done);
            }
        }

        /// <summary>
        /// Finds the WorkoutPage in the navigation stack rather than taking the current page, so it
        /// works while the detail page is on top; Single throws unless exactly one is there.
        /// </summary>
        private static WorkoutViewModel WorkoutViewModel(Phone phone)
        {
            return (WorkoutViewModel)((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.OfType<WorkoutPage>().Single().BindingContext;
        }

        [Fact]
        public void LastCardFinishesTheWorkout()
        {
            using (var phone = StartWorkout())
            {
                // With five visible cards, for example, the loop taps NEXT four times, and the
                // last card shows FINISH in its place.
                var cards = phone.OnUi(() => WorkoutViewModel(phone).ExerciseList.Count(x => x.Visible));
                phone.TapOn("START");
                for (var card = 1; card < cards; card++)
                    phone.TapOn("] NEXT");
                var done = phone.TapOn("] FINISH");
                Assert.StartsWith("== WorkoutDonePage", done);
                Assert.Contains("Well done!", done);
            }
        }

        [Fact]
        public void DifficultyChangesTheScoreThenHomeReturnsToSetup()
        {
            using (var phone = StartWorkout())
            {
                phone.TapOn("close_icon");
                var screen = phone.TapOn("YES, I'M LAZY");
                foreach (var choice in new[] { "WAY TOO EASY", "TOO EASY", "JUST RIGHT", "TOO HARD", "WAY TOO HARD" })
                    Assert.Contains("] " + choice + " <", screen);
                // TOO HARD takes one from the score, as in AppDataTests where 7 becomes 6, so the
                // expected 3 puts the score before it at 4.
                Assert.Contains("YOUR NEXT WORKOUT WILL NOW BE OPTIMISED", phone.TapOn("] TOO HARD"));
                Assert.Equal(3, Resolver.Resolve<AppService>().GetUserModel().FitnessScore);
                // HOME returns to WorkoutSetupPage as the bottom page, since back then closes the
                // app.
                Assert.StartsWith("== WorkoutSetupPage", phone.TapOn("HOME"));
                Assert.StartsWith("The app is closed", phone.Type("back"));
            }
        }

        [Fact]
        public void SettingsReopenTheWizardWithItsStepsBehind()
        {
            using (var phone = PhoneExtensions.SetUpUser())
            {
                // Settings opens the equipment step with the earlier wizard steps beneath it, so
                // back walks to fitness level, then to get started, then to WorkoutSetupPage. The
                // same holds when settings is opened from WorkoutTimePage.
                Assert.StartsWith("== WizardEquipmentSelectionPage", phone.TapOn("settings_icon"));
                Assert.Contains("CHOOSE YOUR FITNESS LEVEL", phone.Type("back"));
                Assert.Contains("GET STARTED", phone.TapOn("BACK"));
                Assert.StartsWith("== WorkoutSetupPage", phone.Type("back"));
                phone.TapOn("SET WORKOUT TIME");
                Assert.StartsWith("== WizardEquipmentSelectionPage", phone.TapOn("settings_icon"));
                Assert.Contains("CHOOSE YOUR FITNESS LEVEL", phone.Type("back"));
            }
        }

        [Fact]
        public void TenTitleTapsForceSetupOnTheNextStart()
        {
            string folder;
            using (var phone = PhoneExtensions.SetUpUser())
            {
                folder = phone.DataFolder;
                phone.TapOn("settings_icon");
                // Nine taps on the title give no alert, and the tenth shows the toggle alert.
                for (var tap = 0; tap < 9; tap++)
                    Assert.DoesNotContain("(alert)", phone.TapOn("SELECT YOUR EQUIPMENT"));
                Assert.Contains("(alert)  Toggled force app setup, restart app", phone.TapOn("SELECT YOUR EQUIPMENT"));
                phone.Type("ok");
            }
            // The restart on the same folder goes through app setup, and afterwards
            // PendingForceReset is expected to be cleared.
            using (var phone = AppHost.Start(folder))
            {
                Assert.StartsWith("== AppSetupPage", phone.Screen);
                phone.WaitFor("(alert)");
                Assert.Contains("GET STARTED", phone.Type("ok"));
                Assert.False(Resolver.Resolve<AppService>().GetAppSetting().PendingForceReset);
            }
        }
    }
}
