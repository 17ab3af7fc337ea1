/*
 * Defines a label hierarchy over CLabel: ELabel passes false to the base constructor and fills
 * both directions with white text, and subclasses layer centring, a bold title or large font, or a
 * dark medium bold variant on top.
 */
using Elnonex.Core.Mobile.Views;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class ELabel : CLabel
    {
        public ELabel() : base(false)
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            TextColor = AppInfo.Colour.White;
        }
    }

    public class ELabelCentered : ELabel
    {
        public ELabelCentered()
        {
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
        }
    }

    /// <summary>
    /// Inherits centring from ELabelCentered and restates ELabel's fill options and white colour
    /// before applying the bold title size.
    /// </summary>
    public class ELightTitleLabel : ELabelCentered
    {
        public ELightTitleLabel()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            TextColor = AppInfo.Colour.White;
            FontSize = AppInfo.AppValues.TitleTextSize;
            FontAttributes = FontAttributes.Bold;
        }
    }

    /// <summary>
    /// Uses the shared large font from the core visuals instead of an app-specific size, and keeps
    /// default text alignment.
    /// </summary>
    public class ELightDetailLabel : ELabel
    {
        public ELightDetailLabel() : base()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            TextColor = AppInfo.Colour.White;
            FontSize = Elnonex.Core.Mobile.CoreInfo.AppVisuals.Font.Large;
            FontAttributes = FontAttributes.Bold;
        }
    }

    /// <summary>
    /// This constructor runs after ELabel's, so the dark title colour replaces the inherited white
    /// text.
    /// </summary>
    public class DarkELabel : ELabel
    {
        public DarkELabel()
        {
            FontSize = Elnonex.Core.Mobile.CoreInfo.AppVisuals.Font.Medium;
            FontAttributes = FontAttributes.Bold;
            TextColor = AppInfo.Colour.TitleDarkText;
        }
    }
    }
