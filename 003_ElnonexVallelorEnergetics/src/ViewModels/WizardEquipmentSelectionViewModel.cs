/*
 * Builds the equipment category cards for one wizard step and passes each card's button press on
 * to subscribers. Init resolves the equipment service, logs that the page opened, and then sets
 * the title and fills Equipment. The service has to be resolved before GetEquipment reads
 * categories from it. Categories are sorted by a fixed name-to-position map, and each becomes a
 * card whose title shows an owned-item count when that count is positive.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;

using XLabs.Ioc;

using Elnonex.Vallelor.Energetics.Services;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.ViewModels.Models;

using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
    public class WizardEquipmentSelectionViewModel : BaseViewModel
    {
        private EquipmentService _equipmentService;

        private string _titleText;
        public string TitleText
        {
            get
            {
                return _titleText;
            }
            set
            {
                // Uses ordinal comparison, so a value that differs only in case still counts as a
                // change and raises a notification.
                if (string.Equals(_titleText, value, StringComparison.Ordinal)) return;
                _titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        public string SectionImageUrl
        {
            get
            {
                return AppInfo.Icon.WizardStepThree;
            }
        }

        private ObservableCollection<WizardCardModel> _equipment;
        public ObservableCollection<WizardCardModel> Equipment
        {
            get
            {
                return _equipment;
            }
            set
            {
                // Compares references, so assigning a different collection with the same items
                // still notifies bindings.
                if (_equipment == value) return;
                _equipment = value;
                OnPropertyChanged("Equipment");
            }
        }

        #region events

        /// <summary>
        /// Raised with this view model as sender and the pressed card as argument.
        /// </summary>
        public event EventHandler<WizardCardModel> CardActionSelected;

        #endregion

        #region init

        public WizardEquipmentSelectionViewModel()
        {
            InitBase();
        }

        internal override void Init()
        {
            _equipmentService = Resolver.Resolve<EquipmentService>();

            LogInsight();

            SetupPage();
        }

        #endregion

        #region logging

        internal override void LogInsight(LogActionType type = LogActionType.Open, string message = null)
        {
            Log("Equipment Selection", type, message);
        }

        #endregion

        #region actions

        private void SetupPage()
        {
            TitleText = "Select your equipment".ToUpper();
            // A new collection is bound before cards are added, so each Add reaches the UI through
            // the collection's own change notifications.
            Equipment = new ObservableCollection<WizardCardModel>();
            GetEquipment();
        }

        private void GetEquipment()
        {
            List<CategoryModel> allCategories = _equipmentService.GetAllCategories();

            // The sort looks up names directly in this map, so every category name the service
            // returns must be a key here. For example, Recovery sorts first with 0 and Strength
            // sorts last with 3.
            var orderMap = new Dictionary<string, int>
                {
                    {"Recovery", 0},
                    {"Yoga, Pilates", 1},
                    {"Functional Training", 2},
                    {"Strength", 3}
                };

            foreach (CategoryModel category in 
                allCategories.OrderBy(x =>
                                          {
                                              return orderMap[x.CategoryName];
                                          }).ToList())
            {
                var m = new WizardCardModel
                {
                    Title = category.CategoryName,
                    FormattedTitle = GetCategoryTitleLine(category.CategoryName, category.OwnedItems),
                    MediaUrl = category.CategoryImageUrl,
                    InformationBackgroundColor = category.CategoryColour,
                    ActionButtonClassId = string.Format("{0} Action Button", category.CategoryName)
                };
                // Casts the sender to the card and re-raises it. If nothing is subscribed, the
                // press is ignored.
                m.ActionButtonEvent += (s, e) =>
                                           {
                                               if (CardActionSelected != null)
                                                   CardActionSelected(this, (WizardCardModel)s);
                                           };

                // add to collection
                Equipment.Add(m);
            }
        }

        public FormattedString GetCategoryTitleLine(string title, int number)
        {
            // A count of zero or less returns the bare title, converted implicitly to a
            // FormattedString. ("Strength", 3) gives three spans: "Strength (", then "3" in white,
            // then ")".
            if (number <= 0) return title;
            var result = new FormattedString();
            result.Spans.Add(new Span { Text = string.Format("{0} (", title) });
            result.Spans.Add(new Span { Text = number.ToString(), ForegroundColor = AppInfo.Colour.White });
            result.Spans.Add(new Span { Text = ")" });
            return result;
        }

        #endregion

        #region public

        /// <summary>
        /// Reads the stored settings, inverts the pending reset flag, saves the settings, and
        /// returns the new value, so a flag that was false comes back true.
        /// </summary>
        public bool ToggleForceResetPending()
        {
            _appSettings = _appService.GetAppSetting();
            _appSettings.PendingForceReset = !_appSettings.PendingForceReset;
            _appService.SaveSetting(_appSettings);
            return _appSettings.PendingForceReset;
        }

        #endregion
    }
}
