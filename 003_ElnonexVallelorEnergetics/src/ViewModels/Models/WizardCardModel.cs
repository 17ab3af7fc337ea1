/*
 * Card model adding a FormattedTitle, which notifies bindings only when a different
 * FormattedString instance is assigned.
 */
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.ViewModels.Models
{
    public class WizardCardModel : CardModel
    {
        private FormattedString _title;

        public FormattedString FormattedTitle
        {
            get { return _title; }
            set
            {
                if (_title == value) return;
                _title = value;
                OnPropertyChanged();
            }
        }
    }
}
