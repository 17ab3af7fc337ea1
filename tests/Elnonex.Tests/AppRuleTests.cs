using System.Linq;
using System.Reflection;
using Elnonex.Tests.Helpers;
using Elnonex.Vallelor.Energetics;
using Elnonex.Vallelor.Energetics.Pages;
using Elnonex.Vallelor.Energetics.Views;
using Stubs.Device;
using Xamarin.Forms;
using Xunit;

namespace Elnonex.Tests
{
    /// <summary>
    /// The rules the app's jobs rest on: one navigation at a time and the carousel's snap.
    /// </summary>
    public class AppRuleTests
    {
        private static Page CurrentPage()
        {
            return ((NavigationPage)Application.Current.MainPage).CurrentPage;
        }

        private static Phone OpenWorkoutTime()
        {
            var phone = PhoneExtensions.SetUpUser();
            phone.TapOn("SET WORKOUT TIME");
            return phone;
        }

        [Fact]
        public void ASecondTapDuringANavigationIsIgnored()
        {
            using (var phone = OpenWorkoutTime())
            {
                phone.TapOn("GENERATE WORKOUT");
                Assert.False(AppInfo.IsNavigationAvailable());
                phone.TapOn("GENERATE WORKOUT");
                phone.WaitFor("== WorkoutPage");
                Assert.Equal(1, phone.OnUi(() => CurrentPage().Navigation.NavigationStack.OfType<WorkoutPage>().Count()));
                Assert.True(AppInfo.IsNavigationAvailable());
                AppInfo.FinishedNavProcess();
            }
        }

        private static CarouselLayout Carousel(Page page)
        {
            return (CarouselLayout)typeof(WorkoutPage).GetField("_carouselView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        }

        [Fact]
        public void CarouselSnapsToTheNearestVisibleCard()
        {
            using (var phone = OpenWorkoutTime())
            {
                phone.TapOn("GENERATE WORKOUT");
                phone.WaitFor("== WorkoutPage");
                var carousel = phone.OnUi(() => Carousel(CurrentPage()));
                var last = phone.OnUi(() => carousel.Children.Count) - 2;

                Assert.Equal(1, phone.OnUi(() => carousel.SelectedIndex));
                phone.Type("swipe right");
                Assert.Equal(1, phone.OnUi(() => carousel.SelectedIndex));
                phone.Type("swipe left");
                phone.Type("swipe left");
                Assert.Equal(3, phone.OnUi(() => carousel.SelectedIndex));
                phone.OnUi(() => { carousel.SetCurrentIndex(last); return 0; });
                phone.Type("swipe left");
                Assert.Equal(last, phone.OnUi(() => carousel.SelectedIndex));
                Assert.Contains("] FINISH", phone.Screen);
            }
        }
    }
}
