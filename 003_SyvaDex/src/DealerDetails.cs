/*
 * Code-behind for the dealer details window: it creates the window's view model, stores it in the
 * shared NorenStores holder, binds it as the DataContext and passes it the window. The grid
 * handlers then route row double-clicks, row validation and cell edits to that single view model.
 */
using SyreVex;
using System.Windows.Controls;
using System.Windows.Forms;
using DevExpress.Xpf.Grid;
using EventArgs = System.EventArgs;

namespace SyvaDex
{
    public sealed partial class DealerDetails : WindowBase
    {
        private DealerDetailsViewModel m_DealerDetailsViewModel;
        public DealerDetails()
        {
            InitializeComponent();
            // Each new window replaces the shared instance in NorenStores, and any code still
            // holding the previous reference keeps the old view model.
            NorenStores.dealerDetailsViewModel = new DealerDetailsViewModel();
            m_DealerDetailsViewModel = NorenStores.dealerDetailsViewModel;
            DataContext = m_DealerDetailsViewModel;
            // This runs last, after InitializeComponent and the DataContext assignment, so the
            // view model receives a window whose controls exist and are already bound.
            m_DealerDetailsViewModel.WinLoadActions(this);
        }
        public override void OnShowWindow(object[] args)
        {
            tiv1.Focus();
            base.OnShowWindow(args);
        }
        private void tbl_DWCcl_exch_seg_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            m_DealerDetailsViewModel.UpdateDWCStatusSelections();
        }
        private void tbl_SPANexch_seg_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            m_DealerDetailsViewModel.UpdateSPANExchangeSelections();
        }
        private void gridscriptconfig_ValidateRow(object sender, EventArgs e)
        {
            // An empty property name tells WPF bindings that every property may have changed, so
            // the whole view re-reads the view model after a row is validated.
            m_DealerDetailsViewModel.OnPropertyChanged(string.Empty);
        }
        private void tbl_exch_seg_CellValueChanging(object sender, GridCellValidationEventArgs e)
        {
            // The flag is reset on every edit, so it reflects only the cell currently being
            // changed and is cleared again below if that value fails.
            m_DealerDetailsViewModel.IsValidGridRows = true;
            // The cast assumes each row is a UIUserExchDetails and throws here otherwise;
            // a null value is treated as invalid.
            string strExchange = ((UIUserExchDetails)e.Row).ExchSeg;
            if (e.Value == null || DataValidator.ValidateFields(strExchange, e.Value.ToString()) == false)
            {
                e.ErrorContent = $"Enter Valid {strExchange} Percentage.";
                e.IsValid = false;
                m_DealerDetailsViewModel.IsValidGridRows = false;
            }
        }
    }
}
