/*
 * Renders one option item as a white row holding its title and a checkbox image, both bound by
 * name to the CheckableGridModel that EGridView sets as this layout's BindingContext. Changing
 * that model's Title or CheckboxIconPath updates the row through those bindings; the class keeps
 * no state beyond its child views.
 */
using FFImageLoading.Forms;
using Elnonex.Vallelor.Energetics.ViewModels.Models;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EMiniGridLayout : EStackLayout
    {
        #region Variables

        ELabel _itemLabel;
        ECachedImage _checkBox;

        EStackLayout _bottomLayout;



        #endregion Variables

        #region Properties

        public CheckableGridModel ViewModel
        {
            // Null until a CheckableGridModel is assigned as BindingContext; below it is used only
            // inside nameof, which needs no instance.
            get { return BindingContext as CheckableGridModel; }
        }

        #endregion

        #region Constructor

        public EMiniGridLayout()
        {
            BackgroundColor = Color.White;

            Padding = AppInfo.AppValues.PaddingNormal;

            HeightRequest = AppInfo.AppValues.MiniGridHeight;
            WidthRequest = AppInfo.AppValues.GridLayoutWidth;

            // Label height is 40% of the grid cell height and its width 70% of the cell width,
            // each adjusted for PaddingNormal by AppInfo, leaving the rest of the row to the
            // checkbox.
            _itemLabel = new ELabel
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest =
                    AppInfo.PaddingHeightSizeRequest(AppInfo.AppValues.PaddingNormal,
                        AppInfo.AppValues.GridLayoutHeight*0.4),
                WidthRequest =
                    AppInfo.PaddingWidthSizeRequest(AppInfo.AppValues.PaddingNormal,
                        AppInfo.AppValues.GridLayoutWidth*0.7),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = AppInfo.Colour.DefaultDarkText
            };
            _itemLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Title));

            _checkBox = new ECachedImage 
            {
                WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width*0.11f,
                VerticalOptions = LayoutOptions.Center,
            };
            // The children carry no BindingContext of their own, so both bindings resolve against
            // the context inherited from this layout.
            _checkBox.SetBinding(CachedImage.SourceProperty, nameof(ViewModel.CheckboxIconPath));

            _bottomLayout = new EStackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = AppInfo.AppValues.MiniGridHeight,
                WidthRequest = AppInfo.AppValues.GridLayoutWidth,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    _itemLabel,
                    _checkBox
                }
            };

            Children.Add(_bottomLayout);
        }

        #endregion
    }
}
