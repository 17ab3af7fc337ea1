using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Elnonex.Core.Mobile.Controls
{
    /// <summary>
    /// Class CImageButton.
    /// </summary>
    public class CImageButton : Image
    {
        /// <summary>
        /// Occurs when [clicked].
        /// </summary>
        public event EventHandler Clicked;

        private TapGestureRecognizer _tapGestureRecognizer;

        /// <summary>
        /// The is clickable property
        /// </summary>
        public static readonly 
            BindableProperty IsClickableProperty =
            BindableProperty.Create<CImageButton, bool>(p => p.IsClickable, true);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is clickable.
        /// </summary>
        /// <value><c>true</c> if this instance is clickable; otherwise, <c>false</c>.</value>
        public bool IsClickable
        {
            get { return (bool)GetValue(IsClickableProperty); }
            set { SetValue(IsClickableProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CImageButton" /> class.
        /// </summary>
        public CImageButton()
        {
            _tapGestureRecognizer = new TapGestureRecognizer();
            _tapGestureRecognizer.Tapped += (s, e) =>
            {
                // Same dim-and-fade as CFrame. Clicked is raised without waiting for the fade, and
                // it passes null EventArgs.
                Opacity = .6;
                this.FadeTo(1, 250);
                Clicked?.Invoke(this, null);
            };
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.Start;
            this.GestureRecognizers.Add(_tapGestureRecognizer);
        }

        /// <summary>
        /// Called when a property has been changed via calling (SetValue(BindableProperty, Object)) or through a binding. By default, this virtual method triggers the OnChanged event for the specified propertyName.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // This literal must match the property name registered from the expression p =>
            // p.IsClickable.
            if (propertyName == "IsClickable")
            {
                // Turning clickability off clears every gesture recognizer, including any added
                // from outside. Turning it on restores only the stored tap recognizer, and only
                // when the list is empty, so it is never added twice.
                if (IsClickable)
                {
                    if (this.GestureRecognizers.Count == 0)
                        this.GestureRecognizers.Add(_tapGestureRecognizer);
                }
                else this.GestureRecognizers.Clear();
            }
        }
    }
}
