using System.Collections.Generic;
using System.Linq;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Services;
using Elnonex.Vallelor.Energetics.ViewModels.Models;
using XLabs.Ioc;

namespace Elnonex.Vallelor.Energetics.ViewModels
{
    /// <summary>
    /// The equipment of one category, each item ticked when the user owns it.
    /// </summary>
    public class EquipmentCategoryViewModel : BaseViewModel
    {
        private readonly string _category;
        private EquipmentService _equipmentService;
        private List<SqlEquipmentItem> _equipment;

        public List<CheckableGridModel> GridItems { get; private set; }

        public int OwnedCount { get { return GridItems.Count(x => x.Checked); } }

        public EquipmentCategoryViewModel(string category)
        {
            _category = category;
            InitBase();
        }

        internal override void Init()
        {
            Title = _category.ToUpper();
            _equipmentService = Resolver.Resolve<EquipmentService>();
            _equipment = _equipmentService.GetAllEquipmentInCategory(_category);
            GridItems = _equipment.Select(x => new CheckableGridModel { Id = x.Id, Title = x.Name, MediaUrl = x.ImagePath, Checked = x.UserOwned }).ToList();
            LogInsight();
        }

        internal override void LogInsight(LogActionType type = LogActionType.Open, string message = null)
        {
            Log("Equipment Category", type, message);
        }

        /// <summary>
        /// Saves the ownership of each item whose tick changed.
        /// </summary>
        public void SaveOwnedItems()
        {
            foreach (var item in _equipment)
            {
                var owned = GridItems.First(x => x.Id == item.Id).Checked;
                if (item.UserOwned == owned) continue;
                item.UserOwned = owned;
                _equipmentService.SetEquipmentItemOwned(item.Id, owned);
            }
        }
    }
}
