/*
 * Builds one selectable grid cell, with an image on top and below it a horizontal row holding a
 * title label and a checkbox image. Every shown value comes from bindings to MediaUrl, Title,
 * CheckboxIconPath and the two class-id properties of the cell's BindingContext, so the cell shows
 * data only once a context is assigned. Sizes derive from the grid cell dimensions in AppValues,
 * split about 60 to 35 percent in height between the image and the bottom row.
 */
using Elnonex.Core.Mobile.Views;
using Elnonex.Vallelor.Energetics.Models;
using Elnonex.Vallelor.Energetics.ViewModels.Models;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EGridItemLayout : EStackLayout
    {
        public ECachedImage _imageView = null;
        private ELabel _itemLabel;
        private ECachedImage _checkBox = null;
        private EStackLayout _bottomLayout;

        /// <summary>
        /// Returns null when the BindingContext is unset or is not a CheckableGridModel.
        /// </summary>
        public CheckableGridModel ViewModel
        {
            get { return this.BindingContext as CheckableGridModel; }
        }

        public EGridItemLayout()
        {

            BackgroundColor = Color.White;

            Padding = AppInfo.AppValues.PaddingNormal;
            HeightRequest = AppInfo.AppValues.GridLayoutHeight;
            WidthRequest = AppInfo.AppValues.GridLayoutWidth;

            // The 0.6 factor is applied before the padding helper runs: with a grid height of 200
            // the helper receives 120.
            _imageView = new ECachedImage()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                WidthRequest = AppInfo.PaddingWidthSizeRequest(AppInfo.AppValues.PaddingNormal, AppInfo.AppValues.GridLayoutWidth),
                HeightRequest = AppInfo.PaddingHeightSizeRequest(AppInfo.AppValues.PaddingNormal, AppInfo.AppValues.GridLayoutHeight * 0.6),
            };

            _imageView.SetBinding(ECachedImage.SourceProperty, "MediaUrl");
            _imageView.SetBinding(Element.ClassIdProperty, "EquipmentImageClassId");

            _itemLabel = new ELabel()
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = AppInfo.PaddingHeightSizeRequest(AppInfo.AppValues.PaddingThick, AppInfo.AppValues.GridLayoutHeight * 0.35),
                WidthRequest = AppInfo.PaddingWidthSizeRequest(AppInfo.AppValues.PaddingThick, AppInfo.AppValues.GridLayoutWidth * 0.7),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = AppInfo.Colour.DefaultDarkText
            };

            _itemLabel.SetBinding(Label.TextProperty, "Title");

            // Sized from the screen width rather than the cell width, so a 400-wide screen gives a
            // 40 by 40 checkbox whatever the cell size.
            _checkBox = new ECachedImage()
            {
                HeightRequest = AppInfo.DeviceSpec.ScreenSize.Width * 0.1f,
                WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width * 0.1f,
                VerticalOptions = LayoutOptions.Center,  
            };

            _checkBox.SetBinding(ECachedImage.SourceProperty, "CheckboxIconPath");
            _checkBox.SetBinding(Element.ClassIdProperty, "CheckBoxClassId");

            // The label gets 70 percent of the cell width before padding, leaving space in this
            // full-width row for the checkbox.
            _bottomLayout = new EStackLayout()
            {
                HeightRequest = AppInfo.PaddingHeightSizeRequest(AppInfo.AppValues.PaddingThick, AppInfo.AppValues.GridLayoutHeight * 0.35),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = AppInfo.AppValues.GridLayoutWidth,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    _itemLabel,
                    _checkBox
                }
            };

            VerticalOptions = LayoutOptions.CenterAndExpand;
            HorizontalOptions = LayoutOptions.CenterAndExpand;

            Children.Add(_imageView);
            Children.Add(_bottomLayout);
        }

        /// <summary>
        /// Only the field is set to null; the image view already added to Children stays in the
        /// layout, and later reads of _imageView must handle null.
        /// </summary>
        public void ClearImage()
        {
            _imageView = null;
        }

    }
}
