using System.ComponentModel;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Models
{
    /// <summary>
    /// A number shown in a carousel, whose colour follows the selection.
    /// </summary>
    public class NumberColorModel : INotifyPropertyChanged
    {
        private string _text;
        private Color _textColor;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                if (string.Equals(_text, value)) return;
                _text = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
            }
        }

        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                if (Equals(_textColor, value)) return;
                _textColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TextColor)));
            }
        }
    }
}
