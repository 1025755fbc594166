/*
 * Drives a window that shows the derivative chain of one market watch row and can save the shown
 * rows to a watch list. LoadList(mrkt) fetches the chain from MarketWatchStore, fills
 * MrktWatchList and subscribes each row live with depth, using the window's hash code as
 * subscriber ID. LoadList() releases those same subscriptions, clears the grid and resets the
 * group choice, so it must run before a new chain is loaded or the window closes. The save command
 * reads the grid's rows in their filtered and sorted order. Depending on bNewGrp, it creates a new
 * list named EnteredGrpName or imports into the existing list chosen in selGrpName.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SyvaDex.Properties;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class DerChainVm : BaseWinViewModel
    {
        /// <summary>
        /// The owning window; its GetHashCode() is the subscriber ID for both subscribe and
        /// unsubscribe, so the two calls only match for the same window instance.
        /// </summary>
        private DerChainWin Win;

        public DerChainVm(DerChainWin win)
        {
            Win = win;
            // Both collections are created here, so LoadList and the grid can use them without
            // null checks.
            MrktWatchList = new ObservableCollectionCore<MarketWatchItem>();
            SelectedItems = new ObservableCollection<MarketWatchItem>();

            cmdDefBtnClk = new RelayCommand(CmdBtnClick);
        }

        /// <summary>
        /// Static default group name shared by every instance; LoadList() presets EnteredGrpName to
        /// it and selects it only if such a group exists.
        /// </summary>
        private static string selGroupName = "Watchlist1";

        private ObservableCollectionCore<MarketWatchItem> mrktWatchList;
        public ObservableCollectionCore<MarketWatchItem> MrktWatchList
        {
            get => mrktWatchList;
            set
            {
                if (Equals(mrktWatchList, value)) return;
                mrktWatchList = value;
                OnPropertyChanged(nameof(MrktWatchList));
            }
        }

        private ObservableCollection<MarketWatchItem> selecteditems;
        public ObservableCollection<MarketWatchItem> SelectedItems
        {
            get => selecteditems;
            set
            {
                if (Equals(selecteditems, value)) return;
                selecteditems = value;
                OnPropertyChanged(nameof(SelectedItems));
            }
        }

        private MarketWatchItem selecteditem;
        public MarketWatchItem SelectedItem
        {
            get => selecteditem;
            set
            {
                if (Equals(selecteditem, value)) return;
                selecteditem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Fetched from the store on every read; no change notification is raised for it in this
        /// class.
        /// </summary>
        public ObservableCollection<string> GrpNamesList => MarketWatchStore.GetGroupNames();

        private string enteredGrpName;
        public string EnteredGrpName
        {
            get => enteredGrpName;
            set
            {
                if (string.Equals(enteredGrpName, value, System.StringComparison.Ordinal)) return;
                enteredGrpName = value;
                OnPropertyChanged(nameof(EnteredGrpName));
            }
        }

        private string selGrp_Name;
        public string selGrpName
        {
            get => selGrp_Name;
            set
            {
                if (string.Equals(selGrp_Name, value, System.StringComparison.Ordinal)) return;
                selGrp_Name = value;
                OnPropertyChanged(nameof(selGrpName));
            }
        }

        private RelayCommand _cmdDefBtnClk;
        public RelayCommand cmdDefBtnClk
        {
            get => _cmdDefBtnClk;
            set
            {
                if (Equals(_cmdDefBtnClk, value)) return;
                _cmdDefBtnClk = value;
                OnPropertyChanged(nameof(cmdDefBtnClk));
            }
        }


        /// <summary>
        /// Starts true, so saving creates a new list from EnteredGrpName; when false, rows are
        /// imported into the group in selGrpName.
        /// </summary>
        private bool _bNewGrp = true;
        public bool bNewGrp
        {
            get => _bNewGrp;
            set
            {
                if (_bNewGrp == value) return;
                _bNewGrp = value;
                OnPropertyChanged(nameof(bNewGrp));
            }
        }
        /// Count of total number of marketwatchitems
        private int _iCount;
        public int iCount
        {
            get => _iCount;
            set
            {
                if (_iCount == value) return;
                _iCount = value;
                OnPropertyChanged(nameof(iCount));
            }
        }

        /// <summary>
        /// Loads the list of scrip watch into the grid
        /// </summary>
        /// <param name="mrkt"></param>
        internal void LoadList(MarketWatchItem mrkt)
        {
            // A null or blank row, or an empty chain, returns before Clear, so the grid keeps
            // whatever it showed before.
            if (mrkt == null || mrkt.IsBlankRow) return;

            var lstmrkt = MarketWatchStore.FetchDChain(mrkt);

            if (lstmrkt == null || lstmrkt.Count == 0) return;

            MrktWatchList.Clear();

            // The lock state decides both calls: after BeginUpdate here the collection is locked,
            // so the adds are batched and the EndUpdate below releases the lock.
            if (!MrktWatchList.IsLockUpdate)
            {
                MrktWatchList.BeginUpdate();
            }

            foreach (var mrkt1 in lstmrkt)
            {
                MrktWatchList.Add(mrkt1);
            }

            if (MrktWatchList.IsLockUpdate)
            {
                MrktWatchList.EndUpdate();
            }
            //subscribe for depth
            foreach (var wat in lstmrkt)
            {
                // Subscriptions start only after the grid is filled, each with SEND_TL_DEPTH set
                // and the same window ID that LoadList() later uses to release them.
                MarketWatchStore.ProcessandLive_Subscribe_Unsubscribe_MarketWatch(wat, ID: Win.GetHashCode(), isAdd: true, isNenu: false, SEND_TL_DEPTH: true);
            }
        }

        /// <summary>
        /// Resets the grid and group selection before a new chain is shown or the window closes;
        /// each existing row's subscription under the window's ID is released before the grid is
        /// cleared.
        /// </summary>
        internal void LoadList()
        {
            // Unsubscribing has to come before Clear, because afterwards the rows that identify
            // the subscriptions are gone.
            foreach (var item in MrktWatchList)
            {
                MarketWatchStore.ProcessandLive_Subscribe_Unsubscribe_MarketWatch(item, ID: Win.GetHashCode(), isAdd: false, isNenu: false);
            }

            MrktWatchList.Clear();
            EnteredGrpName = selGroupName;

            // If the default group does not exist, the selection is emptied, so saving into an
            // existing list first asks the user to pick one.
            if (MarketWatchStore.GetGroupNames().Contains(selGroupName))
            {
                selGrpName = selGroupName;
            }
            else
            {
                selGrpName = string.Empty;
            }
        }
        /// <summary>
        /// import the symbols available on grid to the given watch list
        /// </summary>
        private void SaveGrid_Symbs()
        {
            // The rows come in the grid's filtered and sorted order, with MrktWatchList as
            // fallback in load order.
            var lstmrkt = FetchGridSymbols();

            if (lstmrkt is null || lstmrkt.Count == 0)
            {
                //not record to process
                UFT_Helper.ShowMessageBox(Win, UFTMessages.REC_LST_MSG, MessageCaptions.INFO, NorenConstants.IconType.Information);
                return;
            }

            if (bNewGrp)
            {
                var grpname = EnteredGrpName;
                // Continues only when WatchGrpWinViewModel.IfDuplicateExistsInGrpNames returns
                // true for the entered name; otherwise the save is abandoned.
                if (!WatchGrpWinViewModel.IfDuplicateExistsInGrpNames(grpname, Win)) return;

                //Create and save the scrip list
                UFT_Invoker.InvokeMarketWatch(grpname, false);
                NotifyManager.NotifyLog(MessageCaptions.DER_CHAIN_SAVE_SCRIP_LST + grpname, false);

                // Add all the records to New Scrip List Id
                foreach (var mrkt in lstmrkt)
                {
                    // Each row is added by its exchange-delimiter-token key; a null group name is
                    // passed as an empty string.
                    MarketWatchStore.AddUnsubMWSNToUFTGroup(grpname ?? string.Empty, mrkt.Exchange + MilaBex.Constants.EXCHANGE_DELIMITER + mrkt.Token, true, false, true);
                }
            }
            else
            {
                //Existing Scrip List
                if (string.IsNullOrEmpty(selGrpName))
                {
                    UFT_Helper.ShowMessageBox(Win, UFTMessages.SAVE_SELECT_LST_MSG, MessageCaptions.INFO, NorenConstants.IconType.Information);
                    return;
                }

                if (!UFT_Helper.UserConfirmation(UFTMessages.SAVE_SCRIP_LST_CONFIRM_MSG))
                { return; }

                // A name with no matching watch list view model ends the save without a message.
                var wl = MarketWatchStore.GetWatchListViewModel(selGrpName);

                if (wl is null) return;

                // Save before changing
                UFT_Invoker.InvokeMarketWatch(selGrpName, false);

                var lstmrkttoAdd = new List<MarketWatchItem>();
                lstmrkttoAdd.AddRange(lstmrkt);

                // The second ImportSymbol argument is true only when the chosen list has the
                // default group name.
                if(selGrpName == selGroupName)
                {
                    wl.ImportSymbol(lstmrkttoAdd,true);
                }
                else
                {
                    wl.ImportSymbol(lstmrkttoAdd, false);
                }
            }
        }


        /// <summary>
        /// BeginDataUpdate is paired with EndDataUpdate on every path: a null row set, the normal
        /// return and a caught exception. Rows that are not MarketWatchItem are added as null by
        /// the as cast. Without a window, or on failure, the unfiltered MrktWatchList is returned
        /// instead.
        /// </summary>
        private ObservableCollectionCore<MarketWatchItem> FetchGridSymbols()
        {
            if (Win == null) return MrktWatchList;
            try
            {
                ObservableCollectionCore<MarketWatchItem> _lstTemp = new ObservableCollectionCore<MarketWatchItem>();

                Win.dgMultipleChainWindow.BeginDataUpdate();

                //Get the Data from the grid in its filtered and sorted order
                var filteredandSortedMrktData = Win.dgMultipleChainWindow.DataController.GetAllFilteredAndSortedRows();

                //If no record found, return
                if (filteredandSortedMrktData is null)
                {
                    Win.dgMultipleChainWindow.EndDataUpdate();
                    return MrktWatchList;
                }

                foreach (var item in filteredandSortedMrktData)
                {
                    _lstTemp.Add(item as MarketWatchItem);
                }
                Win.dgMultipleChainWindow.EndDataUpdate();
                return _lstTemp;
            }
            catch (System.Exception ex)
            {
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage(MessageCaptions.SAVE_SCRIP_LST_FAIL_MSG, string.Empty, NorenConstants.LogMsgType.Info);
                Win.dgMultipleChainWindow.EndDataUpdate();
            }
            return MrktWatchList;
        }

        /// <summary>
        /// Bound through cmdDefBtnClk, set in the constructor; the only action is the save.
        /// </summary>
        private void CmdBtnClick()
        {
            SaveGrid_Symbs();
        }

    }
}
