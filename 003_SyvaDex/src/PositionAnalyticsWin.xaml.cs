/*
 * Hosts the position analytics dock window and binds it to the shared positionAnalyticsViewModel
 * held in NorenStores, passing the window to that view model when it is constructed.
 * Double-clicking the summary grid filters the positions grid down to the selected summary row and
 * then calls AssignSelectedSymbolToTB. Closing, invoking or restoring the layout of the window
 * clears the grid's filters through gridView, and closing also calls cleardata first. Text typed
 * into a bound TextEdit is checked against a numeric rule and reverted when it fails, and ApplyCTM
 * is then queued on the view model.
 */
using DataTable = System.Data.DataTable;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic;
using DevExpress.Xpf.Bars;
using SyreVex;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PropertyGrid;
using SyvaDex.UFT_Stores;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Charts;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Editors;
using System.Text.RegularExpressions;
using DevExpress.Xpf.Core;


namespace SyvaDex
{
    public sealed partial class PositionAnalyticsWin : SyreVex.UFT_DockWindow
    {
        #region MemberVar

        /// <summary>
        /// Holds the last text in the validated TextEdit that passed the check, so that rejected
        /// input can be rolled back to it; it is reset to empty whenever the box is blank.
        /// </summary>
        string previousText = string.Empty;

        #endregion MemberVar

        #region Constructor

        public PositionAnalyticsWin()
        {
            this.InitializeComponent();
            this.DataContext = NorenStores.positionAnalyticsViewModel;
            NorenStores.positionAnalyticsViewModel.rceveYourPositonsCount(this);
        }

        #endregion Constructor

        private void dataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With no selected summary row there is nothing to filter on, so the grid filters are
            // left alone and no symbol is handed on.
            if (NorenStores.positionAnalyticsViewModel?.SelectedSummaryItem == null)
                return;

            ((ColumnBase)this.gridPosition.Columns["SymbolName"]).AutoFilterCriteria = ClauseType.Equals;
            ((ColumnBase)this.gridPosition.Columns["SymbolName"]).AutoFilterValue = NorenStores.positionAnalyticsViewModel?.SelectedSummaryItem.SymbolName;

            ((ColumnBase)this.gridPosition.Columns["Product"]).AutoFilterCriteria = ClauseType.Equals;
            ((ColumnBase)this.gridPosition.Columns["Product"]).AutoFilterValue = NorenStores.positionAnalyticsViewModel?.SelectedSummaryItem.Product;

            ((ColumnBase)this.gridPosition.Columns["AcctId"]).AutoFilterCriteria = ClauseType.Equals;
            ((ColumnBase)this.gridPosition.Columns["AcctId"]).AutoFilterValue = NorenStores.positionAnalyticsViewModel?.SelectedSummaryItem.AcctId;

            // The three equality filters on SymbolName, Product and AcctId narrow the positions
            // grid to the rows of the chosen summary row before the symbol is handed on.
            NorenStores.positionAnalyticsViewModel.AssignSelectedSymbolToTB();
            return;
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // The view model data is cleared before the filters are reset, so the window opens
            // again unfiltered and without the old data.
            NorenStores.positionAnalyticsViewModel.cleardata();
            gridView?.ClearFiltersBtnClick(null, null);
        }

        public override void OnInvokeDockWindow(object[] obj)
        {            
            base.OnInvokeDockWindow(obj);
            gridView?.ClearFiltersBtnClick(null, null);
        }

        public override void OnLayoutRestored()
        {
            base.OnLayoutRestored();
            gridView?.ClearFiltersBtnClick(null, null);
        }

        public static string RoleKey { get => "PositionAnalytics"; }

        /// <summary>
        /// Runs on each edit-value change of a TextEdit.
        /// </summary>
        private void EditValueValidation(object sender, EditValueChangedEventArgs e)
        {
            TextEdit textEdit = sender as TextEdit;
            string newText = textEdit.Text;

            if (string.IsNullOrWhiteSpace(newText))
            {
                previousText = string.Empty;
                return;
            }
            // A value is accepted only if it parses as a double, is at most 99.99, and is made
            // only of digits with at most one dot. For example, "12.5" is kept, "100" fails the
            // limit, and "-1" parses but fails the pattern.
            if (double.TryParse(newText, out double result) && result <= 99.99 && Regex.IsMatch(newText, @"^\d*\.?\d*$"))
            {
                previousText = newText;
            }
            else
            {
                // This puts back the last accepted text and moves the caret one place left of
                // where it was, capped at the length of the restored text.
                int currentIndex = textEdit.CaretIndex;
                textEdit.Text = previousText;
                textEdit.CaretIndex = Math.Min(currentIndex - 1, textEdit.Text.Length);
            }
            // This runs after both accepted and reverted input. Blank input returns earlier, so
            // clearing the box does not queue ApplyCTM from here.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(250, new Action(()=>NorenStores.positionAnalyticsViewModel.ApplyCTM()));

        }

        private void BEP_Changed(object sender, EditValueChangedEventArgs e)
        {
        }
    }
}
