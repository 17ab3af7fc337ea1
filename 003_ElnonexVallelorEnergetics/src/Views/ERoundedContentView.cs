/*
 * A horizontally centered content view that holds two float corner-radius values as bindable
 * properties, both defaulting to 0, and a plain double MediaHeight. Each setter returns early when
 * the value is unchanged; otherwise it stores the value and raises a property-changed
 * notification. Nothing in this class reads these values itself.
 */
using System;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views {
	public class ERoundedContentView : ContentView {
		public ERoundedContentView () {
			HorizontalOptions = LayoutOptions.Center;
		}

		public static readonly BindableProperty AndroidCornerRadiusProperty =
			BindableProperty.Create (
				propertyName: "AndroidCornerRadius",
				returnType: typeof(float),
				declaringType: typeof(ECarouselView),
				defaultValue: 0.0f,
				defaultBindingMode: BindingMode.OneWay);

		public float AndroidCornerRadius {
			get { return (float)GetValue (AndroidCornerRadiusProperty); }
			set {
				// object.Equals boxes both floats and compares them, so assigning the current
				// value raises no notification.
				if (object.Equals (AndroidCornerRadius, value)) {
					return;
				}
				SetValue (AndroidCornerRadiusProperty, value);
				OnPropertyChanged (nameof (AndroidCornerRadius));
			}
		}

		public static readonly BindableProperty iOSCornerRadiusProperty =
			BindableProperty.Create (
				propertyName: "iOSCornerRadius",
				returnType: typeof(float),
				declaringType: typeof(ECarouselView),
				defaultValue: 0.0f,
				defaultBindingMode: BindingMode.OneWay);

		public float IOSCornerRadius {
			get { return (float)GetValue (iOSCornerRadiusProperty); }
			set {
				if (object.Equals (IOSCornerRadius, value)) {
					return;
				}
				SetValue (iOSCornerRadiusProperty, value);
				OnPropertyChanged (nameof (IOSCornerRadius));
			}
		}

		/// <summary>
		/// This is a plain field rather than a bindable property, so it cannot be a binding target;
		/// listeners hear of changes only through the setter's explicit OnPropertyChanged.
		/// </summary>
		double _mediaHeight;

		public double MediaHeight {
			get { return _mediaHeight; }
			set {
				if (object.Equals (_mediaHeight, value)) {
					return;
				}
				_mediaHeight = value;
				OnPropertyChanged (nameof (MediaHeight));
			}
		}
	}
}
