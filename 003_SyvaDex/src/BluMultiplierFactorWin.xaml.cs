/*
 * Code-behind for a multiplier-factor window that makes its view model the data context and stores
 * it on NorenStores. When shown, it reloads settings and passes the view model the two grid
 * collections from the calling upload or basket-order window. On closing, it saves the chosen row
 * scope to the settings store.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;
using static SyvaDex.BluUploadWin;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluMultiplierFactorWin.xaml
    /// </summary>
    public sealed partial class BluMultiplierFactorWin : WindowBase
    {
        BluMultiplierFactorViewModel bvm;

        public BluMultiplierFactorWin()
        {
            InitializeComponent();
            if (bvm == null)
            {
                bvm = new BluMultiplierFactorViewModel();
            }
            NorenStores.bluMultiplierFactorViewModel = bvm;
            this.DataContext = bvm;

            bvm.SetView(this);
        }

        public override void OnShowWindow(params object[] previousWindowData)
        {
            base.OnShowWindow(previousWindowData);

            bvm.LoadSettings();

            // With null or empty data there is no caller, so only the settings reload and no focus
            // change happen.
            if (previousWindowData == null || (previousWindowData != null && previousWindowData.Length == 0))
            {
                return;
            }

            // The data is read by position as caller window, upper grid source and lower grid
            // source, so at least three entries are expected.
            object previousClassObj = previousWindowData[0];
            object itemSourceObj = previousWindowData[1];
            object previousLowerGridItemSource = previousWindowData[2];

            // The casts rely on each caller's item type: MultiLU_ItemData for the upload window,
            // BasketItemData for the basket window; other callers are ignored.
            if (previousClassObj is BluUploadWin BluUploadWinobj)
            {
                bvm.SetBluUploadWindow((ObservableCollection<MultiLU_ItemData>)itemSourceObj, BluUploadWinobj, (ObservableCollection<MultiLU_ItemData>)previousLowerGridItemSource);
            }
            else if (previousClassObj is BasketOrderWindow BasketOrderWinobj)
            {
                bvm.SetBasketOrderWindow((ObservableCollection<BasketItemData>)itemSourceObj, BasketOrderWinobj, (ObservableCollection<BasketItemData>)previousLowerGridItemSource);
            }

            UFT_NumericBox_Multifactor.Focus();
        }

        public override void WindowClosing()
        {
            base.WindowClosing();
            string tooltip = string.Empty;
            // All takes precedence over Selected; with neither set, the scope falls back to
            // Visible.
            if (bvm.IsAllCheck)
            {
                tooltip = UFTConstants.uOptionAll;
            }
            else if (bvm.IsSelectedRow)
            {
                tooltip = UFTConstants.uOptionSelected;
            }
            else
            {
                tooltip = UFTConstants.uOptionVisible;
            }
            NorenStores.settingsStore.SetValue(UFTConstants.BlueMultiFactorConv, tooltip, UFTConstants.uOptionVisible);
        }
    }
}
