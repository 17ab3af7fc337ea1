using Xamarin.Forms;

namespace Elnonex.Core.Mobile.Controls
{
    public class CButton : Button
    {
        /// <summary>
        /// Shows the text in capitals; the Text itself, and any binding to it, is left as it is.
        /// </summary>
        public bool Capitalised
        {
            get { return TextTransform == TextTransform.Uppercase; }
            set { TextTransform = value ? TextTransform.Uppercase : TextTransform.Default; }
        }
    }

    public class CEditor : Editor
    {
    }

    public class CDatePicker : DatePicker
    {
        public TextAlignment Alignment { get; set; }
    }

    public class CTimePicker : TimePicker
    {
        public TextAlignment Alignment { get; set; }
    }

    public class CPicker : Picker
    {
        public TextAlignment Alignment { get; set; }
    }
}
