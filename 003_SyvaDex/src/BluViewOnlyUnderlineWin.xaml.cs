/*
 * Code-behind for the read-only underline window. It binds to one BluViewOnlyUndOrdViewModel
 * shared through NorenStores and turns check boxes and the saved setting into grid filter text. On
 * show it clears the view model, restores the saved filter and ticks the matching boxes, then
 * loads the passed LineBookItem. That order matters: ClearData blanks FilterString, and
 * UpdateGridData totals only the rows the restored filter leaves visible. The view model's filter
 * command calls FilterOrderBook to build new filter text.
 */
using System;
using System.Collections.Generic;
using NorenStores = SyvaDex.NorenStores;
using BluViewOnlyUndOrdViewModel = SyvaDex.BluViewOnlyUndOrdViewModel;
using System.Windows;
using SyreVex;
using DevExpress.Xpf.Grid;
using System.Linq;
using System.Windows.Controls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluViewOnlyUnderlineWin.xaml
    /// </summary>
    public sealed partial class BluViewOnlyUnderlineWin : WindowBase
    {
        BluViewOnlyUndOrdViewModel viewModel;

        public BluViewOnlyUnderlineWin()
        {
            InitializeComponent();
            // Created once and then reused, so every window instance binds to the same view model;
            // SetDockLayout then points it at this window.
            if (NorenStores.bluViewOnlyUndOrdViewModel == null)
                NorenStores.bluViewOnlyUndOrdViewModel = new BluViewOnlyUndOrdViewModel();
            viewModel = NorenStores.bluViewOnlyUndOrdViewModel;
            DataContext = viewModel;
            viewModel.SetDockLayout(this);
            LayoutManager.Register(UFTTag.ubi, uft_GrdMain);
        }
        public override void OnShowWindow(params object[] par)
        {
            base.OnShowWindow(par);

            // With no arguments the window only shows and keeps its previous rows.
            if (par == null || par?.Length == 0)
                return;
            var obj = par[0];
            NorenStores.bluViewOnlyUndOrdViewModel.ClearData();
            GetLineItemOrderBookFilter();
            // A first argument of any other type leaves the grid empty after ClearData.
            UFT_Stores.LineBookItem CurLine = obj as UFT_Stores.LineBookItem;
            if (CurLine != null && CurLine is not null)
                NorenStores.bluViewOnlyUndOrdViewModel.UpdateGridData(CurLine);

            return;
        }
        public void GetLineItemOrderBookFilter()
        {
            var strfilterbook = NorenStores.settingsStore.GetValue(UFTConstants.UFTundflword,string.Empty);
            uft_GrdMain.FilterString = strfilterbook;

            // All boxes are unticked before the checks below, so none stays ticked from an earlier
            // filter.
            BluChkBox.IsChecked = BluGttChkbox.IsChecked = 
                BluInChkbox.IsChecked = BluOrdChkbox.IsChecked = false;
            
            if (!string.IsNullOrEmpty(strfilterbook))
            {
                if (strfilterbook.Contains(UFTTag.lblPendingstatus))
                {
                    BluOrdChkbox.IsChecked = true;
                }
                if (strfilterbook.Contains(UFTTag.BluState))
                {
                    BluChkBox.IsChecked = true;
                }
                if (strfilterbook.Contains(UFTTag.BluAlgo))
                {
                    BluGttChkbox.IsChecked = true;
                }
                if (strfilterbook.Contains(UFTTag.BluAlgoInstruction))
                {
                    BluInChkbox.IsChecked = true;
                }
            }
        }
        public string FilterOrderBook(string filterstr)
        {
            List<string> filters = new List<string>();
            // Non-empty search text wins: the result is one symbol condition and the check boxes
            // are ignored.
            if (!string.IsNullOrEmpty(filterstr))
            {
                filters.Add(UFTTag.Symbol + filterstr + UFTTag.Symcond);
                return string.Join(" OR ", filters);
            }
            // A ticked BluOrdChkbox gives an empty filter that shows all rows, whatever the other
            // boxes say. With no box ticked, the join is empty too.
            if (BluOrdChkbox.IsChecked == true)
                return string.Empty;
            if (BluChkBox.IsChecked == true)
                filters.Add(UFTTag.BluStateFilter);
            if (BluGttChkbox.IsChecked == true)
                filters.Add(UFTTag.BluAlgoFilter);
            if (BluInChkbox.IsChecked == true)
                filters.Add(UFTTag.BluAlgoInstructionFilter);
            // For example, BluChkBox and BluInChkbox ticked give BluStateFilter OR
            // BluAlgoInstructionFilter.
            return string.Join(" OR ", filters);
        }

        private void SetColumnFilteringFromChkbox(object sender, RoutedEventArgs e)
        {
            // Recomputes only the summary over the rows visible now; FilterString is not rebuilt
            // here.
            viewModel.GetBluLineItems();
        }
    }
}
