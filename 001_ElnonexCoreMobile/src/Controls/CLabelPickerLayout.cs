/*
 * Builds a tappable form row: a bold caption with either a date picker or a list picker beside it,
 * and an optional thin separator underneath. The constructor gives every child this control as its
 * binding context, so the bindable properties declared here drive the caption text, the picker
 * date and the visibility of each picker and of the separator. A tap briefly dims the whole row
 * and raises Clicked.
 */
namespace Elnonex.Core.Mobile.Controls
{
	using Elnonex.Core.Mobile.Views;
	using System;
	using Xamarin.Forms;

	public class CLabelPickerLayout : CStackLayout
	{
		/// <summary>
		/// The defaults matter: both pickers and the separator start hidden because their
		/// visibility properties default to false, and the date starts at DateTime.MinValue.
		/// </summary>
		public static readonly BindableProperty LabelTextProperty = BindableProperty.Create<CLabelPickerLayout, string>(p => p.LabelText, string.Empty);
		public static readonly BindableProperty DatePickerDateProperty = BindableProperty.Create<CLabelPickerLayout, DateTime>(p => p.DatePickerDate, default(DateTime));
		public static readonly BindableProperty DatePickerVisibleProperty = BindableProperty.Create<CLabelPickerLayout, bool>(p => p.DatePickerVisible, default(bool));
		public static readonly BindableProperty PickerVisibleProperty = BindableProperty.Create<CLabelPickerLayout, bool>(p => p.PickerVisible, default(bool));
		public static readonly BindableProperty SeperatorProperty = BindableProperty.Create<CLabelPickerLayout, bool>(p => p.Seperator, default(bool));

		public event EventHandler Clicked;

		/// <summary>
		/// Public fields, so callers reach the child pickers directly; only visibility and focus of
		/// Picker are bound here, not its items or selection.
		/// </summary>
		public CDatePicker DatePicker;
		public CPicker Picker;
		private CLabel _label;

		public string LabelText
		{
			get { return (string)GetValue(LabelTextProperty); }
			set { SetValue(LabelTextProperty, value); }
		}

		public DateTime DatePickerDate
		{
			get { return (DateTime)GetValue(DatePickerDateProperty); }
			set { SetValue(DatePickerDateProperty, value); }
		}

		public bool DatePickerVisible
		{
			get { return (bool)GetValue(DatePickerVisibleProperty); }
			set { SetValue(DatePickerVisibleProperty, value); }
		}

		public bool PickerVisible
		{
			get { return (bool)GetValue(PickerVisibleProperty); }
			set { SetValue(PickerVisibleProperty, value); }
		}

		public bool Seperator
		{
			get { return (bool)GetValue(SeperatorProperty); }
			set { SetValue(SeperatorProperty, value); }
		}

		/// <summary>
		/// Plain CLR properties, unlike those above, so they raise no property-change notification.
		/// </summary>
		public bool DatePickerFocus { get; set; }
		public bool PickerFocus { get; set; }

		public string DetailText
		{
			get;
			internal set;
		}

		public CLabelPickerLayout()
		{
			this.HeightRequest = CoreInfo.AppVisuals.Size.CellHeightSmall;
			this.Orientation = StackOrientation.Vertical;

			// The caption requests 30% of screen width and each picker 60%; on a 400-unit screen
			// that is 120 and 240, so showing both pickers at once would request 600 units in one
			// row.
			_label = new CLabel(false)
			{
				HeightRequest = CoreInfo.AppVisuals.Size.CellHeightSmall,
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold,
				WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width * .30,
				BindingContext = this
			};
			// The path is resolved against BindingContext, which is this control, so it must match
			// the LabelText property name.
			_label.SetBinding(Label.TextProperty, "LabelText");

			DatePicker = new CDatePicker()
			{
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width * .6,
				BindingContext = this,
				TextColor = CoreInfo.AppVisuals.Colour.Grey,
				FontSize = CoreInfo.AppVisuals.Font.Small
			};
			DatePicker.SetBinding(Xamarin.Forms.DatePicker.DateProperty, "DatePickerDate");
			DatePicker.SetBinding(VisualElement.IsVisibleProperty, "DatePickerVisible");
			DatePicker.SetBinding(VisualElement.IsFocusedProperty, "DatePickerFocus");

			Picker = new CPicker()
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width * .6,
				BindingContext = this,
				TextColor = CoreInfo.AppVisuals.Colour.Grey,
				FontSize = CoreInfo.AppVisuals.Font.Small
			};
			Picker.SetBinding(VisualElement.IsVisibleProperty, "PickerVisible");
			Picker.SetBinding(VisualElement.IsFocusedProperty, "PickerFocus");

			CStackLayout rowLayout = new CStackLayout()
			{
				Padding = new Thickness(CoreInfo.AppVisuals.Size.PaddingMedium, 0, CoreInfo.AppVisuals.Size.PaddingMedium, CoreInfo.AppVisuals.Size.PaddingSmall),
				Orientation = StackOrientation.Horizontal		
			};
			rowLayout.Children.Add (_label);
			rowLayout.Children.Add (DatePicker);
			rowLayout.Children.Add (Picker);

			// Two units high and full screen width; it stays hidden unless Seperator is set to
			// true.
			BoxView separator = new BoxView { Color = CoreInfo.AppVisuals.Colour.SecondaryBackground, HeightRequest = 2, WidthRequest = CoreInfo.DeviceSpec.ScreenSize.Width, BindingContext = this };
			separator.SetBinding(IsVisibleProperty, "Seperator");

			this.Children.Add(rowLayout);
			this.Children.Add(separator);

			var tap = new TapGestureRecognizer();
			// Dropping opacity to 0.6 and fading back to 1 gives press feedback; FadeTo is not
			// awaited, so Clicked fires at once while the fade runs, with null as event args.
			tap.Tapped += (s, e) =>
			{
				Opacity = 0.6;
				this.FadeTo(1);
				if (Clicked != null)
				{
					Clicked(this, null);
				}
			};

			// Attached to the outer layout rather than a child, so the whole row is the tap
			// target.
			this.GestureRecognizers.Add(tap);
		}
	}
}
