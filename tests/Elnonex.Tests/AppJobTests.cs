using System.Linq;
using Elnonex.Tests.Helpers;
using Elnonex.Vallelor.Energetics;
using Elnonex.Vallelor.Energetics.Pages;
using Elnonex.Vallelor.Energetics.Services;
using Elnonex.Vallelor.Energetics.ViewModels;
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
                Assert.Contains("(alert)", phone.Type("wait 4.2"));
                var screen = phone.Type("ok");
                Assert.StartsWith("== WizardStartupPage", screen);
                Assert.Contains("GET STARTED", screen);
                Assert.Contains("] MALE", screen);
                Assert.Contains("] FEMALE", screen);
            }
        }

        [Fact]
        public void WizardSavesGenderAndFitness()
        {
            using (var phone = PhoneExtensions.FirstStart())
            {
                Assert.Contains("CHOOSE YOUR FITNESS LEVEL", phone.TapOn("FEMALE"));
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
                var cards = new[] { "Recovery", "Yoga, Pilates", "Functional Training", "Strength" };
                foreach (var card in cards)
                {
                    Assert.Contains("\n" + card + " <", screen);
                    screen = phone.Type("swipe left");
                }
                phone.Type("swipe right");
                Assert.Contains("\nYoga, Pilates <", phone.Type("swipe right"));

                Assert.StartsWith("== EquipmentCategoryPage", phone.TapOn("add_icon"));
                Assert.Contains("Yoga Mat <Ubuntu-R.ttf> image: checkbox_checked.jpg", phone.TapOn("Yoga Mat"));
                phone.TapOn("Pilates Ring");
                Assert.Contains("Yoga, Pilates (2)", phone.TapOn("back_icon"));
                Assert.Equal(new[] { "Pilates Ring", "Yoga Mat" }, Resolver.Resolve<EquipmentService>().GetAllOwnedEquipment().Select(x => x.Name).OrderBy(x => x));

                Assert.StartsWith("== WizardStartupPage", phone.TapOn("BACK"));
                phone.TapOn("ADVANCED");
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
                foreach (var item in new[] { "Add Warm Up", "Add Cool Down", "Jump Rope", "Yoga Mat" })
                    Assert.Contains(item + " <Ubuntu-R.ttf> image: checkbox_checked.jpg", screen);
                Assert.Contains("Yoga Mat <Ubuntu-R.ttf> image: checkbox_empty.jpg", phone.TapOn("Yoga Mat"));
                Assert.Contains("Add Warm Up <Ubuntu-R.ttf> image: checkbox_empty.jpg", phone.TapOn("Add Warm Up"));
                Assert.StartsWith("== WorkoutTimePage", phone.TapOn("SET WORKOUT TIME"));
            }
        }

        [Fact]
        public void WorkoutTimeIsChosenBySwipingThenGenerated()
        {
            using (var phone = PhoneExtensions.SetUpUser())
            {
                Assert.Contains("\n07 <", phone.TapOn("SET WORKOUT TIME"));
                foreach (var minutes in new[] { "15", "25", "40" })
                    Assert.Contains("\n" + minutes + " <", phone.Type("swipe left"));
                Assert.Contains("\n25 <", phone.Type("swipe right"));
                var page = (WorkoutTimePage)phone.OnUi(() => ((NavigationPage)Application.Current.MainPage).CurrentPage);
                var colours = phone.OnUi(() => ((WorkoutTimeViewModel)page.BindingContext).TimeList.Select(x => x.TextColor).ToList());
                Assert.Equal(new[] { AppInfo.Colour.UnselectedBlue, AppInfo.Colour.UnselectedBlue, Color.White, AppInfo.Colour.UnselectedBlue }, colours);

                var generating = phone.TapOn("GENERATE WORKOUT");
                Assert.Contains("(loading) GENERATING WORKOUT", generating);
                var screen = phone.Type("wait 1");
                Assert.StartsWith("== WorkoutPage", screen);
                Assert.Contains("25:00", screen);
                Assert.DoesNotContain("(loading)", screen);
            }
        }
    }
}
