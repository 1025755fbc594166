/*
 * Code-behind for the aggregated-fills window. It attaches to the one BluAggrFillsViewModel kept
 * in NorenStores, registers itself with it, and maps the soft toggle to a filter on the TrdBustInd
 * grid column. Each time the window is shown, it resets the toggle through the view model and,
 * when rows exist, selects the first one.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Windows;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class BluAggrFillsWindow : WindowBase
    {
        private BluAggrFillsViewModel? viewModel;

        public BluAggrFillsWindow()
        {
            InitializeComponent();
            // Because the view model is created only once in NorenStores, every instance of this
            // window shares one view model and its selection.
            if (NorenStores.bluAggrFillsViewModel == null)
            {
                NorenStores.bluAggrFillsViewModel = new BluAggrFillsViewModel();
            }
            viewModel = NorenStores.bluAggrFillsViewModel;
            this.DataContext = viewModel;
            // Must run before the toggle commands are used, because they reach the toggle through
            // this window reference.
            viewModel.cmdAggrMod_ExcuteCommand(this);
            LayoutManager.Register(I1i1lii1IlIi.string_15, AggrFillsGrid);
            LayoutManager.Register(I1i1lii1IlIi.string_20, AggFillsDetGrid);
        }

        /// <summary>
        /// Handler for <see cref="WindowBase.OnShowWindow"/> and initilizes the necessary actions for <see cref="BluAggrFillsWindow"/>.
        /// </summary>
        /// <param name="parameter">
        /// The current parameters for <see cref="BluAggrFillsWindow"/>.
        /// </param>
        public override void OnShowWindow(object[] parameter)
        {
            base.OnShowWindow(parameter);
            // Turns the toggle off. If the toggle was on, ToggleSwitch_Unchecked then applies the
            // ends-with filter.
            viewModel.cmdAggrBust_ExecuteCommand();

            if (AggrFillsGrid != null && AggrFillsGrid.VisibleItems.Count > 0)
            {
                // Selection is deferred rather than done inline, and SelectFirstItem reads
                // VisibleItems[0] again when it runs.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(100, SelectFirstItem);
            }
        }

        private void ToggleSwitch_Checked(object? sender, RoutedEventArgs e)
        {
            if (AggrFillsGrid != null)
            {
                // When checked, the grid shows only rows whose TrdBustInd equals the SPAN
                // description. When unchecked, it uses an ends-with match on the same value.
                AggrFillsGrid.Columns[$"{MilaBex.NorenConstants.GetDescription(ACT.TrdBustInd)}"].AutoFilterCriteria = ClauseType.Equals;
                AggrFillsGrid.Columns[$"{MilaBex.NorenConstants.GetDescription(ACT.TrdBustInd)}"].AutoFilterValue = $"{MilaBex.NorenConstants.GetDescription(ACT.SPAN)}";
            }
        }

        private void ToggleSwitch_Unchecked(object? sender, RoutedEventArgs e)
        {
            if(AggrFillsGrid != null)
            {
                AggrFillsGrid.Columns[$"{MilaBex.NorenConstants.GetDescription(ACT.TrdBustInd)}"].AutoFilterCriteria = ClauseType.EndsWith;
                AggrFillsGrid.Columns[$"{MilaBex.NorenConstants.GetDescription(ACT.TrdBustInd)}"].AutoFilterValue = $"{MilaBex.NorenConstants.GetDescription(ACT.SPAN)}";
            }
        }

        private void SelectFirstItem()
        {
            viewModel.SelectedItem = (AggFillsInfoItem)AggrFillsGrid.VisibleItems[0];
        }
    }
}
