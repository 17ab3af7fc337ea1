/*
 * An image that behaves as a button: a tap sets it to the app's default opacity, fades it back to
 * full over 250 ms and raises Clicked. The tap recognizer is kept in a field, so setting
 * IsClickable to false can strip the recognizers and block taps, and setting it back to true can
 * re-add that same recognizer.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
	public class EImageButton : ECachedImage
	{
		public static readonly BindableProperty IsClickableProperty = BindableProperty.Create (
			nameof(IsClickable),
			typeof(bool),
			typeof(EImageButton),
			true,
			BindingMode.TwoWay);

		private TapGestureRecognizer _tapGestureRecognizer;

		public bool IsClickable
		{
			get { return (bool)GetValue(IsClickableProperty); }
			set
			{
				if (Equals(IsClickable, value))
				{
					return;
				}
				SetValue(IsClickableProperty, value);
			}
		}

		public EImageButton(string classId = null)
		{
			ClassId = classId;

			_tapGestureRecognizer = new TapGestureRecognizer();
			_tapGestureRecognizer.Tapped += (s, e) =>
				{
					Opacity = AppInfo.AppValues.DefaultOpacityValue;
					this.FadeTo(1, 250);
					Clicked?.Invoke(this, null);
				};
			GestureRecognizers.Add(_tapGestureRecognizer);
			VerticalOptions = LayoutOptions.EndAndExpand;
			HorizontalOptions = LayoutOptions.End;
			HeightRequest = AppInfo.AppValues.CardImageButtonSize;
			WidthRequest = AppInfo.AppValues.CardImageButtonSize;
		}

		public event EventHandler Clicked;

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			if (propertyName == "IsClickable")
			{
				if (IsClickable)
				{
					// Adds the recognizer only when the collection is empty, so setting true twice
					// never registers it a second time.
					if (GestureRecognizers.Count == 0)
						GestureRecognizers.Add(_tapGestureRecognizer);
				}
				else
				{
					// Removes every gesture recognizer, not just the stored tap one.
					GestureRecognizers.Clear();
				}
			}
		}
	}
}
