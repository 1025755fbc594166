/*
 * Code-behind for a dock window that binds to a shared rules view model, registers itself with it,
 * and forwards grid and property-grid events to it. Row clicks and double-clicks pick a rule and
 * flip its check flag before asking the view model to run its toggling command. Property-grid
 * validation sets or clears the view model's parameter-change flag.
 */
using DevExpress.Utils.Extensions;
using DevExpress.Xpf.Grid;
using MilaBex;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using SyvaDex.Properties;

namespace SyvaDex
{
    public sealed partial class RedProfilesWin : SyreVex.UFT_DockWindow
    {
        public  RedProfilesWin()
        {
            InitializeComponent();
            DataContext = NorenStores.redProfilesViewModel;
            // The view model gets a reference back to this window only after the data context is
            // set.
            NorenStores.redProfilesViewModel.SetMainWindow( this );   
        }
      

        /// <summary>
        /// Recomputed on every read: the encoded literal goes through Dec and then EncLogin.
        /// </summary>
        public static string RoleKey { get => CommonUtil.EncLogin(CommonUtil.Dec("Pxleo3alw3be3c3e3eo"));  }
      
        private void FilterTextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                // The input is blocked unless its text contains a digit, slash or hyphen, so
                // typing 7 passes and x is swallowed.
                var regex = new Regex(@"[0-9/-]+", RegexOptions.CultureInvariant);
                e.Handled = !regex.IsMatch(e.Text);
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException( ex);
            }
        }

      
       
       
        private void PropGrid_OnSelectedObjectsChanged(object sender, RoutedEventArgs e)
        {          
            PropGrid.InvalidateData();    
        }
    
        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);
            // Only during startup does opening the window trigger the view model's page setup.
            if (NorenStores.AppStatus == NorenConstants.AppStatus.StartUp)
            {
                NorenStores.redProfilesViewModel.OnPageTrigger_PLM();
            }               
        }
 
        private void PL_GridCtl_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {            
            NorenStores.redProfilesViewModel.CommandM_ActivateControls();        
        }

        private void PL_GridCtl_OnRowClick(object sender, MouseButtonEventArgs e)
        {
            DevExpress.Xpf.Grid.TableViewHitInfo hitInfo = ((sender as SyreVex.UFT_DataGrid).View as SyreVex.UFT_DgTableView)?.CalcHitInfo(e.OriginalSource as DependencyObject);
            // Clicks on headers or empty space are ignored; only a row cell updates the selected
            // rule.
            if (hitInfo.HitTest == TableViewHitTest.RowCell)
            {              
                NorenStores.redProfilesViewModel.SelectedRule = (sender as SyreVex.UFT_DataGrid).GetRow(hitInfo.RowHandle) as GridViewRules;
                // A click in the first visible column both selects the row and toggles its check
                // flag.
                if (hitInfo.Column.ActualVisibleIndex == 0 && NorenStores.redProfilesViewModel.SelectedRule != null)
                {
                    NorenStores.redProfilesViewModel.SelectedRule.bCheck = !NorenStores.redProfilesViewModel.SelectedRule.bCheck;
                    NorenStores.redProfilesViewModel.CommandM_InitiateToggling_AC();                   
                }
            }
        }

        private void RulesTable_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (NorenStores.redProfilesViewModel.SelectedRule != null)
            {
                // Double-clicking flips the flag of the rule already selected by the preceding
                // click.
                NorenStores.redProfilesViewModel.SelectedRule.bCheck = !NorenStores.redProfilesViewModel.SelectedRule.bCheck;
                NorenStores.redProfilesViewModel.CommandM_InitiateToggling_AC();
            }
        }

        private void PropGrid_OnValidateCell(object sender, DevExpress.Xpf.PropertyGrid.ValidateCellEventArgs e)
        {
            // Only a valid edit marks parameters as changed; the exception handler below clears
            // the mark.
            if (e.IsValid)
            {
                if(NorenStores.redProfilesViewModel is not null)
                    NorenStores.redProfilesViewModel.OnParamValueChange = true;
            }            
        }

        private void PropGrid_OnInvalidCellException(object sender, DevExpress.Xpf.PropertyGrid.InvalidCellExceptionEventArgs e)
        {
            NorenStores.redProfilesViewModel.OnParamValueChange = false;
        }
    }
}
