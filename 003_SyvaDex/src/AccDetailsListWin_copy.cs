using DevExpress.Xpf.Grid;
using SyreVex;
using System.Windows.Input;

namespace SyvaDex;

/// <summary>
/// Interaction logic for AccDetailsListWin.xaml
/// </summary>
public sealed partial class AccDetailsListWin : WindowBase
{
    #region Class variables


    #region Public Variables

    public AccDetailsListVM viewModel;

    #endregion

    #endregion 

    #region Constructor
    /// <summary>
    /// Reuses one shared view model in NorenStores.accDetailsListVM across instances, creating it only on first
    /// construction, so every window binds to the same state.
    /// </summary>
    public AccDetailsListWin()
    {
        InitializeComponent();
        if (NorenStores.accDetailsListVM == null)
        {
            NorenStores.accDetailsListVM = new AccDetailsListVM();
        }
        viewModel = NorenStores.accDetailsListVM;
        viewModel.SetWindow(this);
        DataContext = viewModel;
    }
    #endregion

    #region Public Properties

    public static string RoleKey => n.cor(-184319570);

    #endregion

    #region Public Methods

    /// <summary>
    /// Each showing clears SelectedAcc before LoadAccounts runs, so the detail panels start empty instead of
    /// showing the previous account.
    /// </summary>
    public override void OnShowWindow(object[] h)
    {
        base.OnShowWindow(h);
        if (NorenStores.accDetailsListVM != null)
        {
            NorenStores.accDetailsListVM.SelectedAcc = null;
            NorenStores.accDetailsListVM.LoadAccounts();
        }
    }

    private void OnAccountsRowDoubleClick(object h, RowDoubleClickEventArgs l)
    {
        if (NorenStores.accDetailsListVM == null)
        {
            return;
        }
        NorenStores.accDetailsListVM.RequestAccountDetails();
    }

    private void OnAccountsGridPreviewKeyDown(object h, KeyEventArgs l)
    {
        if (NorenStores.accDetailsListVM == null)
        {
            return;
        }
        // Only Enter opens details; every other key passes through to the grid untouched.
        if (l.Key != Key.Return)
        {
            return;
        }
        NorenStores.accDetailsListVM.RequestAccountDetails();
    }

    /// <summary>
    /// Unlike double-click and Enter, this also calls RequestAccountDetails whenever the focused row moves.
    /// </summary>
    private void OnAccountsFocusedRowChanged(object h, FocusedRowChangedEventArgs l)
    {
        if (NorenStores.accDetailsListVM == null)
        {
            return;
        }
        NorenStores.accDetailsListVM.RequestAccountDetails();
    }

    #endregion


}
