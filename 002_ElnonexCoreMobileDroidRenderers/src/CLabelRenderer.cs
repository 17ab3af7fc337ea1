using Android.Content;
using Android.Graphics;
using Android.Widget;
using Elnonex.Core.Mobile.Droid.Renderers;
using Elnonex.Core.Mobile.Views;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Elnonex.Core.Mobile.Views.CLabel), typeof(Elnonex.Core.Mobile.Droid.Renderers.CLabelRenderer))]

namespace Elnonex.Core.Mobile.Droid.Renderers
{
	/// <summary>
	/// Renderer for CLabel
	/// Adds support for Bold/Non-Bold fonts using the DefaultFont/BoldDefaultFont properties
	/// </summary>
	public class CLabelRenderer : LabelRenderer
	{
		/// <summary>
		/// Kept so property changes can reach the label. It is not cleared when NewElement is null,
		/// so it keeps the previous label.
		/// </summary>
		private CLabel _eLabel;

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				_eLabel = (CLabel)e.NewElement;
			}

			// Do not set regular on null Labels - prevents crash
			if (_eLabel != null)
			{
				if (Control != null)
					Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, CoreInfo.Theme.GetAppFont(_eLabel.FontAttributes));
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Only FontAttributes changes re-pick the font. Other property changes leave the
			// typeface alone.
			if (e.PropertyName == Xamarin.Forms.Label.FontAttributesProperty.PropertyName)
			{
				if (_eLabel != null)
				{
					// Only exactly Bold selects the bold font. Any other value, including Bold
					// with Italic, gets the regular default font, not the theme lookup used in
					// OnElementChanged.
					if (_eLabel.FontAttributes == FontAttributes.Bold)
					{
						SetFont(true);
					}
					else
					{
						SetFont(false);
					}
				}
			}
		}

		/// <summary>
		/// Updates the font on native control from list
		/// </summary>
		/// <param name="bold">True to use the bold default font</param>
		private void SetFont(bool bold = false)
		{
			// A false flag picks DefaultFont and a true flag picks BoldDefaultFont.
			string font = !bold ? CoreInfo.DefaultCoreProperties.DefaultFont : CoreInfo.DefaultCoreProperties.BoldDefaultFont;

			if (Control != null)
			{
				this.Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, font);
			}
		}
	}
}
