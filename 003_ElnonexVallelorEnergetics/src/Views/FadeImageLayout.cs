/*
 * Builds a screen-wide header and adds it to this black StackLayout. A cached image sits in
 * HeaderDragLayout, optionally under a half-transparent black shade; that layout goes into an
 * inner AbsoluteLayout, which also stacks an optional centered overlay and an optional top bar.
 * Final sizes are set late: once HeaderDragLayout has a real size, the SizeChanged handler pins it
 * and the image to screen width by that height and sets the inner layout's minimum height.
 * Children order sets drawing order: image, shade, overlay, then bar.
 */
using System.Linq;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views {
	public class FadeImageLayout : StackLayout {
		private ECachedImage _headerImage;
		public AbsoluteLayout HeaderDragLayout;
		private AbsoluteLayout _absoluteLayout;

		public FadeImageLayout (string imageUrl, View overlayView, string placeholderimage, bool shadeBackground, View barView = null, bool isWorkoutDetail = false) {
			BackgroundColor = Color.Black;

			_headerImage = new ECachedImage () {
				Source = imageUrl,
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width,
			};

			// On workout details the image height follows the width; for example, a 400-wide
			// screen gives 400 * 0.7075 = 283.
			if (isWorkoutDetail) {
				_headerImage.HeightRequest = AppInfo.DeviceSpec.ScreenSize.Width * 0.7075f;
			}

			double fullWidth = AppInfo.DeviceSpec.ScreenSize.Width;

			HeaderDragLayout = new AbsoluteLayout ();
			_absoluteLayout = new AbsoluteLayout ();
			// The handler may run repeatedly; it skips NaN or ≤1 sizes that appear before a real
			// measure. It uses fullWidth as captured at construction.
			HeaderDragLayout.SizeChanged += (s, e) => {
				if (double.IsNaN (HeaderDragLayout.Width) || HeaderDragLayout.Width <= 1 || HeaderDragLayout.Height <= 1) {
					return;
				}

				AbsoluteLayout.SetLayoutBounds (HeaderDragLayout, new Rectangle (0, 0, AppInfo.DeviceSpec.ScreenSize.Width, HeaderDragLayout.Height));
				AbsoluteLayout.SetLayoutBounds (_headerImage, new Rectangle (0, 0, AppInfo.DeviceSpec.ScreenSize.Width, HeaderDragLayout.Height));
				_absoluteLayout.WidthRequest = fullWidth;
				_absoluteLayout.MinimumHeightRequest = HeaderDragLayout.Height;

				if (overlayView != null) {
					AbsoluteLayout.SetLayoutFlags (overlayView, AbsoluteLayoutFlags.PositionProportional);

					AbsoluteLayout.SetLayoutBounds (overlayView, new Rectangle (0, 0.5, fullWidth, AbsoluteLayout.AutoSize));
				}

				// Re-runs layout on the inner layout and then on this stack so the bounds just set
				// are applied.
				_absoluteLayout.ForceLayout ();
				ForceLayout ();
			};

			HeaderDragLayout.Children.Add (_headerImage);

			// With the All flag, the bounds (0, 0, 1, 1) are proportional, so the shade covers the
			// whole drag layout.
			if (shadeBackground) {
				StackLayout overlay = new StackLayout () {
					BackgroundColor = Color.FromRgba (0, 0, 0, 0.50)
				};
				AbsoluteLayout.SetLayoutFlags (overlay, AbsoluteLayoutFlags.All);
				AbsoluteLayout.SetLayoutBounds (overlay, new Rectangle (0f, 0f, 1f, 1f));
				HeaderDragLayout.Children.Add (overlay);
			}
			_absoluteLayout.Children.Add (HeaderDragLayout);

			if (overlayView != null) {
				StackLayout overlaySl = new StackLayout () {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					BackgroundColor = Color.Transparent,
					Padding = new Thickness (0, 15, 0, 15),
				};

				overlaySl.Children.Add (overlayView);

				// PositionProportional makes only x = 0 and y = 0.5 proportional, which centers
				// the overlay vertically; the width fullWidth and AutoSize height stay absolute.
				AbsoluteLayout.SetLayoutFlags (overlaySl, AbsoluteLayoutFlags.PositionProportional);
				AbsoluteLayout.SetLayoutBounds (overlaySl, new Rectangle (0, 0.5, fullWidth, AbsoluteLayout.AutoSize));

				overlayView.VerticalOptions = LayoutOptions.CenterAndExpand;
				overlayView.HorizontalOptions = LayoutOptions.CenterAndExpand;

				_absoluteLayout.Children.Add (overlaySl);
			}

			// The bar is anchored at the top-left and added last, so it draws above the image and
			// the overlay.
			if (barView != null) {
				AbsoluteLayout.SetLayoutFlags (barView, AbsoluteLayoutFlags.PositionProportional);
				AbsoluteLayout.SetLayoutBounds (barView, new Rectangle (0, 0, fullWidth, AbsoluteLayout.AutoSize));
				_absoluteLayout.Children.Add (barView);
			}
			Children.Add (_absoluteLayout);
		}

	}
}
