/*
 * Draws a CRoundedBox itself as an antialiased rounded rectangle filled with the element's
 * background colour. Drawing is enabled and requested when the element changes, and a redraw is
 * requested whenever the corner radius property changes.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Elnonex.Core.Mobile.Droid.Renderers;
using Elnonex.Core.Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using ARectF = Android.Graphics.RectF;

[assembly: ExportRenderer(typeof(Elnonex.Core.Mobile.Views.CRoundedBox), typeof(Elnonex.Core.Mobile.Droid.Renderers.CRoundedBoxRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	public class CRoundedBoxRenderer : BoxRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
		{
			base.OnElementChanged(e);

			// Clears the will-not-draw flag so that the view takes part in drawing.
			SetWillNotDraw(false);
			Invalidate();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == CRoundedBox.CornerRadiusProperty.PropertyName)
				Invalidate();
		}

		public override void Draw(Canvas canvas)
		{
			var element = Element as CRoundedBox;
			var rect = new Android.Graphics.Rect();
			var paint = new Paint { Color = element.BackgroundColor.ToAndroid(), AntiAlias = true };

			GetDrawingRect(rect);

			// The corner radius is in Forms units and is scaled to pixels by the ratio of pixel
			// width to element width. For example, a 300 px wide rect for a 100-unit element with
			// radius 10 gives a 30 px radius.
			var roundRatio = (float)(rect.Width() / element.Width * element.CornerRadius);

			canvas.DrawRoundRect(new ARectF(rect), roundRatio, roundRatio, paint);
		}
	}
}
