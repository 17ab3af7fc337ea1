/*
 * Builds a tappable form row: a bold caption beside grey detail text, with an optional separator
 * line underneath. Both labels take this control as binding context, so LabelText, DetailText and
 * Seperator drive what is shown, and a tap dims the row and raises Clicked.
 */
namespace Elnonex.Core.Mobile.Controls
{
	using Elnonex.Core.Mobile.Views;
	using Xamarin.Forms;

	public class CMultipleLabelLayout : CStackLayout
	{
		public static readonly BindableProperty LabelTextProperty = BindableProperty.Create<CMultipleLabelLayout, string>(p => p.LabelText, string.Empty);
		/// <summary>
		/// Registered through the DetailText property; the binding below uses the path
		/// "DetailText", the property name, not this field's name.
		/// </summary>
		public static readonly BindableProperty DetailLabelTextProperty = BindableProperty.Create<CMultipleLabelLayout, string>(p => p.DetailText, string.Empty);
		public static readonly BindableProperty SeperatorProperty = BindableProperty.Create<CMultipleLabelLayout, bool>(p => p.Seperator, default(bool));

		public event System.EventHandler Clicked;

		public string LabelText
		{
			get { return (string)GetValue(LabelTextProperty); }
			set { SetValue(LabelTextProperty, value); }
		}

		public string DetailText
		{
			get { return (string)GetValue(DetailLabelTextProperty); }
			set { SetValue(DetailLabelTextProperty, value); }
		}

		public bool Seperator
		{
			get { return (bool)GetValue(SeperatorProperty); }
			set { SetValue(SeperatorProperty, value); }
		}

		public CMultipleLabelLayout()
		{
			this.HeightRequest = CoreInfo.AppVisuals.Size.CellHeightSmall;
			this.Orientation = StackOrientation.Vertical;

			// Caption requests 30% of screen width and the detail 60%, e.g. 108 and 216 on a
			// 360-unit screen.
			var label = new CLabel(false)
			{
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold,
				WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width * .30,
				BindingContext = this
			};
			label.SetBinding(Label.TextProperty, "LabelText");

			var detailLabel = new CLabel(false)
			{
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width * .6,
				BindingContext = this,
				TextColor = CoreInfo.AppVisuals.Colour.Grey
			};
			detailLabel.SetBinding(Label.TextProperty, "DetailText");

			CStackLayout rowLayout = new CStackLayout()
			{
				Padding = new Thickness(CoreInfo.AppVisuals.Size.PaddingMedium, 0, CoreInfo.AppVisuals.Size.PaddingMedium, CoreInfo.AppVisuals.Size.PaddingSmall),
				Orientation = StackOrientation.Horizontal
			};

			rowLayout.Children.Add(label);
			rowLayout.Children.Add(detailLabel);

			// Hidden by default, since Seperator defaults to false.
			BoxView separator = new BoxView { Color = CoreInfo.AppVisuals.Colour.SecondaryBackground, HeightRequest = 2, WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width, BindingContext = this };
			separator.SetBinding(IsVisibleProperty, "Seperator");

			this.Children.Add(rowLayout);
			this.Children.Add(separator);

			var tap = new TapGestureRecognizer();
			// Same press feedback as the picker row; the null-conditional invoke skips the call
			// when there are no subscribers, and the unawaited fade lets handlers run immediately.
			tap.Tapped += (s, e) =>
			{
				Opacity = 0.6;
				this.FadeTo(1);
				Clicked?.Invoke(this, null);
			};

			this.GestureRecognizers.Add(tap);
		}
	}
}
