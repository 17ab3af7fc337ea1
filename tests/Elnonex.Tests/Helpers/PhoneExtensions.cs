using System.Linq;
using System.Text.RegularExpressions;
using Stubs.Device;
using Xunit;

namespace Elnonex.Tests.Helpers
{
    public static class PhoneExtensions
    {
        /// <summary>
        /// Types the number the screen shows beside the text, as a user reading the screen does.
        /// </summary>
        public static string TapOn(this Phone phone, string text, int occurrence = 0)
        {
            var lines = phone.Screen.Split('\n').Where(l => l.Contains(text) && Regex.IsMatch(l, @"^\[\d+\]")).ToList();
            Assert.True(lines.Count > occurrence, "Nothing to tap shows \"" + text + "\":\n" + phone.Screen);
            return phone.Type(Regex.Match(lines[occurrence], @"^\[(\d+)\]").Groups[1].Value);
        }

        /// <summary>
        /// Waits, as a user watching the screen does, until it shows the text (at most half a minute).
        /// </summary>
        public static string WaitFor(this Phone phone, string text)
        {
            var screen = phone.Screen;
            for (var waited = 0; waited < 300 && !screen.Contains(text); waited++)
                screen = phone.Type("wait 0.1");
            Assert.True(screen.Contains(text), "The screen never showed \"" + text + "\":\n" + screen);
            return screen;
        }

        /// <summary>
        /// A new user: waits out the loading screen and closes the welcome alert.
        /// </summary>
        public static Phone FirstStart()
        {
            var phone = AppHost.Start();
            phone.WaitFor("(alert)");
            phone.Type("ok");
            return phone;
        }

        /// <summary>
        /// A new user who went through the wizard owning a jump rope and a yoga mat.
        /// </summary>
        public static Phone SetUpUser()
        {
            var phone = FirstStart();
            phone.TapOn("FEMALE");
            phone.TapOn("INTERMEDIATE");
            phone.Type("swipe left");
            phone.TapOn("add_icon");
            phone.TapOn("Yoga Mat");
            phone.TapOn("back_icon");
            phone.Type("swipe left");
            phone.TapOn("add_icon");
            phone.TapOn("Jump Rope");
            phone.TapOn("back_icon");
            phone.TapOn("NEXT");
            return phone;
        }
    }
}
