/*
 * Hosts the derivative chain grid and passes its lifecycle to DerChainVm. Each show first resets
 * the view model, which releases the previous chain's subscriptions. It then loads the chain of
 * the row passed in, or of the currently selected market watch row, and restores the saved grid
 * layout once per window instance. Closing releases the subscriptions and saves the layout.
 * Copying to the clipboard stores the selected rows in NorenStores.CopiedItems, and a double-click
 * opens the order page for the selected row.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class DerChainWin : WindowBase
    {
        #region Declarations

        /// <summary>
        /// True until the first show that gets past the row checks; it is cleared before the
        /// directory and file checks, so a missing layout file is not looked for again.
        /// </summary>
        bool _layoutAutoStoreFlag;

        private DerChainVm vm;
        #endregion

        #region Constructor
        public DerChainWin()
        {
            _layoutAutoStoreFlag = true;

            InitializeComponent();
            DataContext = vm = new DerChainVm(this);

        }
        #endregion

        #region Public members

        #region Properties

        public static string RoleKey => nameof(RolesEnum.UN_TRADE_CHAIN);

        #endregion

        #region Functions

        public override void OnShowWindow(object[] obj)
        {
            base.OnShowWindow(obj);
            // The reset runs before the row lookup, so the old chain is released even if no new
            // row is found and the method returns early.
            vm.LoadList();

            MarketWatchItem selectedsc;
            if (obj == null || ((obj != null) && obj.Length == 0))
            {
                selectedsc = UFT_Helper.GetSelMwItem(false) as MarketWatchItem;
                // This return also skips the layout restore, and the flag stays set, so the next
                // show tries again.
                if (selectedsc == null) return;
            }
            else
            {
                // If the first argument is not a MarketWatchItem, the cast gives null, so no chain
                // is loaded but the layout is still restored.
                selectedsc = obj[0] as MarketWatchItem;
            }

            if (selectedsc != null)
            {
                vm.LoadList(selectedsc);
            }

            if (_layoutAutoStoreFlag)
            {
                _layoutAutoStoreFlag = false;
                var directory = UFTConstants.aavf;
                if (string.IsNullOrEmpty(directory)) return;
                var xmlfilename = Path.Combine(directory, "Der_ChainLayout.xml");
                if (!File.Exists(xmlfilename)) return;

                //symbol window dont store theme, but column width, column size column chooser all this to be persisted
                dgMultipleChainWindow.RestoreLayoutFromXml(xmlfilename);
            }
        }
        /// <summary>
        /// Subscriptions are released first; the layout is then written whether or not a file
        /// existed, unless the layout directory in UFTConstants.aavf is empty.
        /// </summary>
        public override void WindowClosing()
        {
            vm.LoadList();
            var directory = UFTConstants.aavf;
            if (string.IsNullOrEmpty(directory)) return;
            var xmlfilename = Path.Combine(directory, "Der_ChainLayout.xml");
            dgMultipleChainWindow.SaveLayoutToXml(xmlfilename);
        }
        #endregion

        #endregion

        #region Private Members
        
        #region Events
        /// <summary>
        /// With no selection the earlier CopiedItems stay unchanged; otherwise they are replaced by
        /// a new list of the selected rows.
        /// </summary>
        private void gridControl1_CopyingToClipboard(object sender, DevExpress.Xpf.Grid.CopyingToClipboardEventArgs e)
        {
            if (vm.SelectedItems == null || vm.SelectedItems.Count == 0)
            {
                return;
            }
            var lstScripInfo = new List<MarketWatchItem>();
            foreach (var item in vm.SelectedItems)
            {
                lstScripInfo.Add(item as MarketWatchItem);
            }
            NorenStores.CopiedItems = lstScripInfo;
        }
        /// <summary>
        /// Uses the view model's SelectedItem, not the row in the event arguments, and does nothing
        /// when nothing is selected.
        /// </summary>
        private void tableViewTradeBook_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            if (vm.SelectedItem != null)
            {
                UFT_Invoker.InvokeOrderPage1(vm.SelectedItem, true, false, 0, null);
            }
        }

        #endregion
        #endregion
    }
}
