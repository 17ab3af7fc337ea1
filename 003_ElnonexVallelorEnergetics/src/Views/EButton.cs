/*
 * Defines three button styles: a white button with brand-blue capitalised text, a workout variant
 * that inherits it with the two colours swapped, and a wizard button built directly on CButton
 * with a fixed ButtonWidth and no vertical option.
 */
using Elnonex.Core.Mobile.Controls;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EButton : CButton
    {
        public EButton() : base()
        {
            BackgroundColor = AppInfo.Colour.White;
            TextColor = AppInfo.Colour.BrandBlue;
            Capitalised = true;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.CenterAndExpand;

        }
    }

    public class EWorkoutButton : EButton
    {
        public EWorkoutButton() : base()
        {
            // Runs after the EButton constructor, so only the two colours are replaced;
            // capitalisation and layout options are inherited.
            BackgroundColor = AppInfo.Colour.BrandBlue;
            TextColor = AppInfo.Colour.White;
        }
    }

    public class EWizardButton : CButton
    {
        public EWizardButton() : base()
        {
            BackgroundColor = AppInfo.Colour.White;
            TextColor = AppInfo.Colour.BrandBlue;
            Capitalised = true;
            HorizontalOptions = LayoutOptions.Center;
            WidthRequest = AppInfo.AppValues.ButtonWidth;
        }
    }
}
