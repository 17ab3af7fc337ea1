using System;
using Xamarin.Forms;
using Elnonex.Vallelor.Energetics.ViewModels;
using Elnonex.Vallelor.Energetics.Views;

namespace Elnonex.Vallelor.Energetics.Pages
{
    /// <summary>
    /// The equipment of one category under its picture; ticking an item saves that the user owns it.
    /// </summary>
    public class EquipmentCategoryPage : BasePage
    {
        private readonly string _title;
        private readonly string _mediaUrl;
        private EGridView _gridView;
        private ELightTitleLabel _titleLabel;

        public event EventHandler<int> UpdateOwnedCount;

        EquipmentCategoryViewModel ViewModel { get { return BindingContext as EquipmentCategoryViewModel; } }

        public EquipmentCategoryPage(string title, string mediaUrl)
        {
            _title = title;
            _mediaUrl = mediaUrl;
            InitBase();
        }

        public override void Init()
        {
            BindingContext = new EquipmentCategoryViewModel(_title);
        }

        protected override void InitVisual()
        {
            BackgroundColor = AppInfo.Colour.BackgroundGrey;
            _gridView = new EGridView { BackgroundColor = AppInfo.Colour.BackgroundGrey };
            _gridView.SetItems(ViewModel.GridItems);
            _gridView.DrawGrid();
            _titleLabel = new ELightTitleLabel();
            NavBar = new ENavBar { BackIsVisible = true };
            Content = GetImagedView(_gridView, _mediaUrl, _mediaUrl, _titleLabel, true, NavBar);
        }

        protected override void InitBindings()
        {
            _titleLabel.SetBinding(Label.TextProperty, "Title");
            _gridView.ViewModel.OnCheckItem += (s, e) =>
            {
                ViewModel.SaveOwnedItems();
                UpdateOwnedCount?.Invoke(this, ViewModel.OwnedCount);
            };
            NavBar.BackPressed += async (s, e) =>
            {
                if (AppInfo.IsNavigationAvailable())
                {
                    await Navigation.PopAsync();
                    AppInfo.FinishedNavProcess();
                }
            };
        }
    }
}
