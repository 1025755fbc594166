/*
 * A window that shows one position with its child rows for product conversion. Its constructor
 * replaces NorenStores.positionsTreeViewModel with a new view model and binds to it, which lets
 * other code reach the open tree. ShowPositions sets visibility and enabling, then loads the rows,
 * and closing the window clears them.
 */
using SyvaDex.UFT_Stores;
using SyvaDex;
using System.Windows.Controls;
using System.Windows;
using MilaBex;
using SyreVex;
using DevExpress.Xpf.Grid.HierarchyPresenter;
using System.IO.Pipes;
using DevExpress.Xpf.Grid;
using System.Windows.Automation.Peers;
using System.Windows.Automation;

namespace SyvaDex
{
    public sealed partial class PositionsTree : WindowBase
    {
        private PositionsTreeViewModel mViewModel;

        public PositionsTree()
        {
            InitializeComponent();
            NorenStores.positionsTreeViewModel = new PositionsTreeViewModel();
            mViewModel = NorenStores.positionsTreeViewModel;
            DataContext = mViewModel;
            mViewModel.SetWindow(this);

        }

        private void UFT_DataGrid_CopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            mViewModel.CopiedData();
        }

        public void ShowPositions(PositionsItem mPosition, bool isAdmin, bool isConvShown, bool enablePosConv)
        {
            if (isAdmin)
            {
                // In admin mode only a SuperAdmin gets the stored setting; every other admin has
                // conversion hidden.
                if (NorenStores.userData.UserPrivilege  == NorenConstants.UserPrev.SuperAdmin)
                    mViewModel.ProdConvShown = UFT_Helper.GetSettingValue(C47.E67(16967));
                else
                    mViewModel.ProdConvShown = false;
            }
            else
                mViewModel.ProdConvShown = isConvShown;

            // Only ever turns conversion on; false leaves the current state alone, including a
            // disable made elsewhere.
            if (enablePosConv)
                mViewModel.IsPositionConvEnabled = enablePosConv;

            mViewModel.GetPositionItems(mPosition);
        }

        public override void WindowClosing()
        {
            mViewModel.TempPositionClear();
        }
    }
}
