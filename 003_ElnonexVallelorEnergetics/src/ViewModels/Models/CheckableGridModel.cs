/*
 * Bindable model for a grid card with a checkbox. Each property raises a change notification only
 * when its value actually changes, and setting Checked also swaps the checkbox icon between the
 * checked and empty images. Neither the bound command nor FireOnChecked changes Checked itself;
 * they only raise events, leaving a subscriber to decide the new state. FireOnChecked with forceOn
 * raises SetCheckedOn instead of OnChecked.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.ViewModels.Models
{
    public class CheckableGridModel : CardModel
    {
        private bool _isOptionItem;

        private string _checkBoxImagePath;
        private bool _checked;
        private string _equipmentImageClassId;

        private ICommand _checkedCommand;

        public bool IsOptionItem
        {
            get { return _isOptionItem; }
            set
            {
                if (Equals(_isOptionItem, value)) return;
                _isOptionItem = value;
                OnPropertyChanged();
            }
        }

        public string CheckboxIconPath
        {
            get { return _checkBoxImagePath; }
            set
            {
                if (string.Equals(_checkBoxImagePath, value)) return;
                _checkBoxImagePath = value;
                OnPropertyChanged();
            }
        }

        private string _checkBoxClassId;

        public string CheckBoxClassId
        {
            get { return _checkBoxClassId; }
            set
            {
                if (string.Equals(_checkBoxClassId, value)) return;
                _checkBoxClassId = value;
                OnPropertyChanged();
            }
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (Equals(_checked, value)) return;

                _checked = value;
                OnPropertyChanged();
                // The icon follows the state; because of the equality guard above, assigning the
                // same value again does not refresh the icon.
                CheckboxIconPath = value ? AppInfo.Icon.CheckBoxChecked : AppInfo.Icon.CheckBoxEmpty;
            }
        }

        public string EquipmentImageClassId
        {
            get { return _equipmentImageClassId; }
            set
            {
                if (string.Equals(_equipmentImageClassId, value)) return;
                _equipmentImageClassId = value;
                OnPropertyChanged();
            }
        }

        public ICommand CheckedItem
        {
            get { return _checkedCommand; }
            protected set
            {
                if (_checkedCommand == value) return;
                _checkedCommand = value;
                OnPropertyChanged();
            }
        }

        public event EventHandler OnChecked;

        public CheckableGridModel()
        {
            // Checked is still false here, so the icon starts as the empty checkbox.
            CheckboxIconPath = Checked ? AppInfo.Icon.CheckBoxChecked : AppInfo.Icon.CheckBoxEmpty;

            // The command parameter is ignored; the command only raises OnChecked with this card
            // as sender and null event args.
            CheckedItem = new Command(key =>
            {
                if (OnChecked == null) return;
                OnChecked(this, null);
            });
        }

        public event EventHandler SetCheckedOn;

        /// <summary>
        /// Lets code outside the view raise the same OnChecked notification as the command.
        /// </summary>
        public void FireOnChecked(bool forceOn = false)
        {
            if (forceOn)
            {
                SetCheckedOn?.Invoke(this, null);
            }
            else
            {
                OnChecked?.Invoke(this, null);
            }
        }
    }
}
