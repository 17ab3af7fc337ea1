/*
 * Serves equipment lists and per-category summaries by reading the full equipment table through
 * the repository from BaseService and filtering it in memory. Ownership changes are passed
 * straight back to that repository.
 */
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace Elnonex.Vallelor.Energetics.Services
{
    public class EquipmentService : BaseService
    {
        public List<SqlEquipmentItem> GetAllEquipment()
        {
            return _dataRepository.GetAllEquipment();
        }

        /// <summary>
        /// Loads every row and then filters it in memory.
        /// </summary>
        public List<SqlEquipmentItem> GetAllOwnedEquipment()
        {
            return _dataRepository.GetAllEquipment().Where(x => x.UserOwned).ToList();
        }

        public List<SqlEquipmentItem> GetAllEquipmentInCategory(string category)
        {
            return _dataRepository.GetAllEquipment().Where(x => x.Category == category).ToList();
        }

        /// <summary>
        /// Builds one CategoryModel per distinct category, sorted by name, taking the image and
        /// colour from the item that DistinctBy keeps. OwnedItems counts the owned rows in that
        /// category; for example, three owned Strength items give 3.
        /// </summary>
        public List<CategoryModel> GetAllCategories()
        {
            var allEquipment = _dataRepository.GetAllEquipment();
            var distinctCats = allEquipment.DistinctBy(x => x.Category).OrderBy(x => x.Category).ToList();
            var categoryList = new List<CategoryModel>();

            foreach (var item in distinctCats)
            {
                var ownedItems = allEquipment.Where(x => x.Category == item.Category && x.UserOwned).Count();
                categoryList.Add(new CategoryModel() { CategoryName = item.Category, CategoryImageUrl = item.CategoryImagePath, OwnedItems = ownedItems, CategoryColour = item.CategoryColour });    
            }

            return categoryList;
        }

        public void SetEquipmentItemOwned(int id, bool owned)
        {
            _dataRepository.SetEquipmentItemOwned(id, owned);
        }

        public void UpdateEquipmentList(List<SqlEquipmentItem> list)
        {
            _dataRepository.UpdateEquipmentList(list);
        }
    }
}
