/*
 * Drives the workout app through a Phone that shows its screen as numbered text lines and takes
 * typed commands such as taps, swipes and waits. Each test starts from a set-up user on the
 * workout-time screen, or from a page built by the test inside HostActivity. Anything that touches
 * live UI objects goes through phone.OnUi. The navigation flag in AppInfo is static and shared by
 * every test, and the assembly turns off parallel test runs, so one test's navigation state can
 * reach the next unless it is released.
 */
using System.Linq;
using System.Reflection;
using Elnonex.Tests.Helpers;
using Elnonex.Vallelor.Energetics;
using Elnonex.Vallelor.Energetics.Pages;
using Elnonex.Vallelor.Energetics.ViewModels.Models;
using Elnonex.Vallelor.Energetics.Views;
using Stubs.Device;
using Xamarin.Forms;
using Xunit;

namespace Elnonex.Tests
{
    /// <summary>
    /// The rules the app's jobs rest on: one navigation at a time, the carousel and the image buttons.
    /// </summary>
    public class AppRuleTests
    {
        private static Page CurrentPage()
        {
            // The cast assumes the main page is a NavigationPage and throws InvalidCastException
            // otherwise; callers run it inside phone.OnUi.
            return ((NavigationPage)Application.Current.MainPage).CurrentPage;
        }

        /// <summary>
        /// Starts from SetUpUser, which clears the welcome alert and runs the wizard, so workout
        /// tests begin with equipment already chosen.
        /// </summary>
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
                // The first tap closes the navigation gate until the push completes, so the second
                // tap below arrives while navigation is blocked.
                Assert.False(AppInfo.IsNavigationAvailable());
                phone.TapOn("GENERATE WORKOUT");
                phone.WaitFor("== WorkoutPage");
                // Exactly one WorkoutPage on the stack shows the second tap was dropped; had it
                // gone through, the count would be 2.
                Assert.Equal(1, phone.OnUi(() => CurrentPage().Navigation.NavigationStack.OfType<WorkoutPage>().Count()));
                Assert.True(AppInfo.IsNavigationAvailable());
                // Releases the static navigation flag again so that no later test inherits it.
                AppInfo.FinishedNavProcess();
            }
        }

        private static CarouselLayout Carousel(Page page)
        {
            // Reads the private _carouselView field by reflection; if that field is renamed,
            // GetField returns null and the call throws NullReferenceException.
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
                // The test treats indexes 1 through Count - 2 as the reachable cards: with 8
                // children, last is 6, and a right swipe at 1 or a left swipe at last leaves the
                // selection where it is.
                var last = phone.OnUi(() => carousel.Children.Count) - 2;

                Assert.Equal(1, phone.OnUi(() => carousel.SelectedIndex));
                phone.Type("swipe right");
                Assert.Equal(1, phone.OnUi(() => carousel.SelectedIndex));
                phone.Type("swipe left");
                phone.Type("swipe left");
                Assert.Equal(3, phone.OnUi(() => carousel.SelectedIndex));
                // OnUi takes a function, so a void call is wrapped in a lambda that returns a
                // dummy 0.
                phone.OnUi(() => { carousel.SetCurrentIndex(last); return 0; });
                phone.Type("swipe left");
                Assert.Equal(last, phone.OnUi(() => carousel.SelectedIndex));
                Assert.Contains("] FINISH", phone.Screen);
            }
        }

        [Fact]
        public void CarouselKeepsRealCardsAroundTheSelection()
        {
            var items = Enumerable.Range(0, 10).Select(i => new ExerciseCardModel { Title = "Exercise " + i }).ToList();
            ECarouselView carousel = null;
            using (var phone = HostActivity.Show(() =>
            {
                // The carousel caches side cards, and every item is 300 units wide.
                carousel = new ECarouselView { ShouldCacheSideCards = true, ItemTemplate = new DataTemplate(typeof(EWorkoutCardView)), ItemWidth = 300 };
                carousel.ItemsSource = items;
                return new ContentPage { Content = carousel };
            }))
            {
                // Far cards are placeholders until the swaps posted for a new selection land.
                Assert.Same(items[7], phone.OnUi(() => { carousel.SelectedIndex = 7; return carousel.SelectedItem; }));
                // The view now at index 7 is kept so its identity can be checked after the swaps
                // land.
                var selected = phone.OnUi(() => (EWorkoutCardView)carousel.Children[7]);
                // Back to card 7 before the swaps for card 2 land: card 7 stays as it is.
                Assert.Equal(2, phone.OnUi(() => { carousel.SelectedItem = items[2]; var index = carousel.SelectedIndex; carousel.SelectedIndex = 7; return index; }));
                // The short wait lets the posted swaps run.
                phone.Type("wait 0.1");
                Assert.Same(selected, phone.OnUi(() => carousel.Children[7]));
                Assert.NotNull(selected.MainView);

                // An unbound card no longer hears its former model.
                phone.OnUi(() => { carousel.Children[1].BindingContext = null; items[1].StopCurrentVideo(); return 0; });
                // Setting ItemsSource to null removes every child view.
                Assert.Empty(phone.OnUi(() => { carousel.ItemsSource = null; return carousel.Children; }));
                // With no items, setting SelectedIndex to 2 leaves it at -1.
                Assert.Equal(-1, phone.OnUi(() => new ECarouselView { SelectedIndex = 2 }.SelectedIndex));
            }
        }

        [Fact]
        public void ImageButtonIsClickableUntilItsPropertySaysOtherwise()
        {
            EImageButton button = null;
            var clicks = 0;
            using (var phone = HostActivity.Show(() =>
            {
                button = new EImageButton { Source = "info_icon.png" };
                button.Clicked += (s, e) => clicks++;
                return new ContentPage { Content = new StackLayout { Children = { button } } };
            }))
            {
                Assert.True(phone.OnUi(() => button.IsClickable));
                phone.TapOn("info_icon.png");
                phone.OnUi(() => { button.SetValue(EImageButton.IsClickableProperty, false); return 0; });
                Assert.False(phone.OnUi(() => button.IsClickable));
                Assert.DoesNotContain("] image: info_icon.png", phone.Screen);
                Assert.Equal(1, clicks);
            }
        }
    }
}
