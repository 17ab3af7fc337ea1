/*
 * Square image button sized to NavButtonSize on both axes, passing the class id through to
 * EImageButton.
 */
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class NavButton : EImageButton
    {
        public NavButton(string classId) : base(classId)
        {
            HeightRequest = AppInfo.AppValues.NavButtonSize;
            WidthRequest = AppInfo.AppValues.NavButtonSize;
        }
    }
}
