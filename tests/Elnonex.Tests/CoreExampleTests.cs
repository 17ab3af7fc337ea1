/*
 * Starts the core-controls example activity on a Phone, checks that each control's text appears on
 * screen, then taps each control and expects a "Clicked: name <" line in return. Texts in angle
 * brackets name the font file the screen reports for that text.
 */
using CoreControls;
using Elnonex.Tests.Helpers;
using Stubs.Device;
using Xunit;

namespace Elnonex.Tests
{
    public class CoreExampleTests
    {
        [Fact]
        public void EachCoreControlShowsItsTextsAndRaisesClicked()
        {
            using (var phone = new Phone(HostActivity.NewDataFolder(), typeof(CoreControlsActivity)))
            {
                var screen = phone.Start();
                foreach (var text in new[] { "Screen 360 x 640 dp, status bar 72 px, both bars 198 px", "Units", "Metric", "Reminders", "Every morning", "image: tick_icon.png", "Sound effects (on) <Ubuntu-R.ttf>", "About Version 1", "(CRoundedBox) rounded rect, radius 24 px", "Bold label <Ubuntu-B.ttf>" })
                    Assert.Contains(text, screen);

                // Each pair gives the text to tap and the name the Clicked line must report.
                var controls = new[] { ("Frame", "frame"), ("star.png", "image button"), ("Date <Ubuntu-B.ttf>", "label picker"), ("Name <Ubuntu-B.ttf>", "multiple labels"), ("SHOW FADE LAYOUT", "button") };
                foreach (var (control, name) in controls)
                    Assert.Contains("Clicked: " + name + " <", phone.TapOn(control));
                // The fade layout, shown by the button, is the last thing on screen and has no text.
                var fadeLayout = System.Text.RegularExpressions.Regex.Matches(phone.Screen, @"(?m)^\[(\d+)\]").Count;
                Assert.Contains("Clicked: fade layout <", phone.Type(fadeLayout.ToString()));
                // Tapping the switch row turns sound effects from on to off.
                Assert.Contains("Sound effects (off)", phone.TapOn("Sound effects"));
            }
        }
    }
}
