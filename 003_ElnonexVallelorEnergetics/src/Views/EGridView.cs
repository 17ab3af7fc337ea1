/*
 * Lays out a list of checkable models as a two-column grid, using a mini option layout for items
 * flagged IsOptionItem and an item layout for the rest. SetItems stores the list in the grid's own
 * view model, and DrawGrid must then be called to rebuild rows and children from it; ClearGrid
 * tears the grid down again. Each tap flips the tapped model's Checked flag and passes that model
 * to the view model's CheckedItem command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnonex.Vallelor.Energetics.ViewModels.Models;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class EGridView : Grid
    {
        #region Variables

        ColumnDefinition _firstColumn;
        ColumnDefinition _secondColumn;

        #endregion

        #region Properties

        /// <summary>
        /// Returns null if BindingContext is replaced with anything other than an EGridViewModel.
        /// </summary>
        public EGridViewModel ViewModel
        {
            get { return BindingContext as EGridViewModel; }
        }

        #endregion

        #region Constructor

        public EGridView()
        {
            BindingContext = new EGridViewModel();

            WidthRequest = AppInfo.DeviceSpec.ScreenSize.Width;

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            // Spacing is one percent of screen width, e.g. 4 units on a 400-wide screen, used
            // between cells and as top and bottom padding.
            var defaultSpacing = AppInfo.DeviceSpec.ScreenSize.Width * 0.01f;

            ColumnSpacing = defaultSpacing;
            RowSpacing = defaultSpacing;

            Padding = new Thickness(0, defaultSpacing);

            Init();
        }

        #endregion

        #region Methods

        public void SetItems(List<CheckableGridModel> items)
        {
            // A null argument becomes an empty list, so DrawGrid and AddRows can iterate it
            // without a null check.
            ViewModel.Items = items ?? new List<CheckableGridModel>();
        }

        void Init()
        {
            AddColumns();
        }

        void AddColumns()
        {
            _firstColumn = new ColumnDefinition
            {
                Width = AppInfo.AppValues.GridLayoutWidth
            };

            _secondColumn = new ColumnDefinition
            {
                Width = AppInfo.AppValues.GridLayoutWidth
            };

            ColumnDefinitions.Add(_firstColumn);
            ColumnDefinitions.Add(_secondColumn);
        }

        public void DrawGrid()
        {
            Children.Clear();
            RowDefinitions.Clear();

            // One extra label-height row is added only when at least one option item is present.
            var hasOptions = ViewModel.Items.Where(x => x.IsOptionItem).Count()>0;

            AddRows(ViewModel.Items, hasOptions);

            var yAxis = 0;
            var xAxis = 0;
            EStackLayout layout;

            // Items are placed in list order, two per row: x alternates between 0 and 1 and y
            // advances after every second item, whatever the item type.
            foreach (var model in ViewModel.Items)
            {
                if(model.IsOptionItem)
                {
                    layout = new EMiniGridLayout
                    {
                        BindingContext = model
                    };
                }
                else
                {
                    layout = new EGridItemLayout
                    {
                        BindingContext = model
                    };
                }
                var tgr = new TapGestureRecognizer();

                tgr.Tapped += (sender, args) => {
                    var viewModel = (CheckableGridModel)((EStackLayout)sender).BindingContext;
                    // Checked is toggled before the command runs, so the command receives the
                    // model in its new state.
                    viewModel.Checked = !viewModel.Checked;
                    ViewModel.CheckedItem.Execute(viewModel);
                };

                layout.GestureRecognizers.Add(tgr);

                Children.Add(layout, xAxis, yAxis);

                if (xAxis == 0)
                {
                    xAxis = 1;
                }
                else
                {
                    xAxis = 0;
                    yAxis++;
                }
            }
        }

        public void AddRows(List<CheckableGridModel> collection, bool addOptions = false)
        {
            if(addOptions)
            {
                RowDefinitions.Add(new RowDefinition
                {
                    Height = AppInfo.AppValues.LabelLayoutHeight
                });
            }

            // Rows for regular items round up, e.g. 5 such items need ceil(5 / 2.0) = 3 rows,
            // making 4 with the option row.
            var numberOfRows = (int)Math.Ceiling(collection.Where(x=>!x.IsOptionItem).Count() / 2.0);

            for (var i = 0; i < numberOfRows; i++)
            {
                RowDefinitions.Add(new RowDefinition
                {
                    Height = AppInfo.AppValues.GridLayoutHeight
                });
            }
        }

        public void ClearGrid()
        {
            var children = Children;
            var length = Children.Count;

            for (var i = 0; i < length; i++)
            {
                // Only EGridItemLayout children get ClearImage; EMiniGridLayout children are
                // removed as they are.
                if (children[i] is EGridItemLayout)
                {
                    ((EGridItemLayout)children[i]).ClearImage();
                }
            }

            Children.Clear();
            RowDefinitions.Clear();
        }

        #endregion
    }
}
