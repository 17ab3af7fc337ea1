/*
 * Builds the pre-workout options grid: two fixed option tiles for warm up and cool down come
 * first, followed by one tile per owned equipment item, and every equipment tile starts checked.
 * Init loads the owned equipment and builds the grid. WarmupSelected, CooldownSelected and
 * GetCheckedEquipmentItems then read the tiles back, relying on the option tiles sitting at
 * indexes 0 and 1 and on the equipment tiles keeping the order of EquipmentItems.
 */
using System.Collections.Generic;
using System.Linq;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Services;
using Elnonex.Vallelor.Energetics.ViewModels.Models;
using XLabs.Ioc;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
	public class WorkoutSetupViewModel : BaseViewModel
    {
        #region Properties

        private List<SqlEquipmentItem> _equipmentItems;
        private List<CheckableGridModel> _gridItems;
        private EquipmentService _equipmentService;
        
        public List<SqlEquipmentItem> EquipmentItems
        {
            get { return _equipmentItems; }
            set
            {
                if (_equipmentItems == value)
                    return;

                _equipmentItems = value;
                OnPropertyChanged("EquipmentItems");
            }
        }

        public List<CheckableGridModel> GridItems
        {
            get { return _gridItems; }
            set
            {
                // Reference comparison; only a different list instance raises notices.
                if (_gridItems == value)
                    return;

                _gridItems = value;
                // The dependent flags read GridItems, so they are announced together with it
                // whenever the list is replaced.
                OnPropertyChanged("WarmupSelected");
                OnPropertyChanged("CooldownSelected");
                OnPropertyChanged("GridItemsPopulated");
                OnPropertyChanged("GridItems");
            }
        }

        public bool WarmupSelected
        {
            // Index 0 is the warm-up tile built in Init; the value is false until at least two
            // tiles exist.
            get { return GridItemsPopulated && GridItems[0].Checked; }
        }

        public bool CooldownSelected
        {
            get { return GridItemsPopulated && GridItems[1].Checked; }
        }

        private bool GridItemsPopulated
        {
            // Guards the fixed indexes 0 and 1 that the two flags above read.
            get { return GridItems != null && GridItems.Count >= 2; }
        }

        #endregion

        public WorkoutSetupViewModel()
        {
            InitBase();
        }

        internal override void Init()
        {
            _equipmentService = Resolver.Resolve<EquipmentService>();
            EquipmentItems = _equipmentService.GetAllOwnedEquipment();

            var gridItems = new List<CheckableGridModel>
            {
                new CheckableGridModel
                {
                    // Option tiles are marked IsOptionItem so that GetCheckedEquipmentItems can
                    // filter them out.
                    Title = "Add Warm Up", 
                    IsOptionItem = true, 
                    CheckBoxClassId = "Add Warm Up CheckBox"
                },
                new CheckableGridModel
                {
                    Title = "Add Cool Down", 
                    IsOptionItem = true, 
                    CheckBoxClassId = "Add Cool Down CheckBox"
                }
            };
            GridItems = gridItems;

            // Tiles are appended in EquipmentItems order after the list is assigned; that order
            // lets equipment tile i map back to EquipmentItems[i].
            foreach (var item in EquipmentItems)
            {
                GridItems.Add(new CheckableGridModel{ Title = item.Name, MediaUrl = item.ImagePath, Checked = true, EquipmentImageClassId = string.Format("{0} Image", item.Name)});
            }

            LogInsight();
        }

        public List<SqlEquipmentItem> GetCheckedEquipmentItems()
        {
            var itemsChecked = new List<SqlEquipmentItem>();

            if (EquipmentItems.Any())
            {
                // Example: equipment [Rope, Mat, Band] gives tiles [Warm Up, Cool Down, Rope, Mat,
                // Band]; with Mat unchecked, the result is [Rope, Band]. With no owned equipment,
                // an empty list comes back.
                var equipmentModels = GridItems.Where(x => !x.IsOptionItem).ToList();
                
                for (int i = 0; i < equipmentModels.Count; i++)
                {
                    if (equipmentModels[i].Checked)
                    {
                        itemsChecked.Add(EquipmentItems[i]);
                    }
                }
            }

            return itemsChecked;
        }

        internal override void LogInsight(LogActionType type = LogActionType.Open, string message = null)
        {
            Log("WorkoutSetupViewModel", type, message);
        }
	}
}
