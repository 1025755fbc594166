/*
 * Backs a market watch grid window: it holds the watched items shown in the grid, the selection
 * and the toolbar visibility, and exposes relay commands for deleting, reloading, opening the
 * search box and saving. Items come from MarketWatchStore when the model is built, and later from
 * find results or the store's added-items list. Each add or remove also calls
 * MarketWatchStore.UpdateSubscription, with this instance's hash code as the subscriber id.
 * SetTargetWindow wires the window, the search and save commands and the saved toolbar setting.
 * Quote streaming is switched on and off per window through ActivateMarketWatchStream and
 * DeActivateMarketWatchStream, and only while the app status is Ready.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using MilaBex;
using static MilaBex.NorenConstants;
using SyreVex;
using NorenRTD;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Mime;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex.UFT_Stores
{
    public sealed class AUMarketWatchViewModel : BaseWinViewModel
	{

        /// <summary>
        /// Window this model drives; it stays null until SetTargetWindow, and
        /// GetMarketWatchItemList and SearchBoxLogic return early while it is null.
        /// </summary>
        AUMarketWatch targetwinField = null;
        public AUMarketWatch targetwin
        {
            get { return targetwinField; }
            set
            {
                if (!object.Equals(targetwinField, value))
                {
                    targetwinField = value;
                    NotifyPropertyChanged(nameof(this.targetwin));
                }
            }
        }

		/// <summary>
		/// Only the delete and reload commands are created here; cmdOpenScripSearch and
		/// cmdSaveWatchGrp stay null until SetTargetWindow runs.
		/// </summary>
		public AUMarketWatchViewModel():base()
		{
			cmdDeleteScrip = new RelayCommand(OnDeleteScrip);
            cmdReloadAll = new RelayCommand(OnBindReloadAllSecurities);

            SelectedItems = new ObservableCollection<MarketWatchItem>();
            MrktWatchList = MarketWatchStore.GetAllItems(); 
		}

        public void SetTargetWindow(AUMarketWatch h)
        {
            targetwin = h;
            cmdOpenScripSearch = new RelayCommand(OnOpenScripSearchDlg);
            // Restores toolbar visibility from settings, with true passed as the default;
            // SearchBoxLogic writes the same key back whenever it toggles the toolbar.
            bShowHideToolBar = NorenStores.settingsStore.GetValue(UFTConstants.aHideShowNewToolbar,true);
            cmdSaveWatchGrp = new RelayCommand(OnCmdSaveWatchGrp);
        } 
           

        #region "PubFields"



        RelayCommand cmdDeleteScripField;
        public RelayCommand cmdDeleteScrip
        {
            get { return cmdDeleteScripField; }
            set
            {
                if (!object.Equals(cmdDeleteScripField, value))
                {
                    cmdDeleteScripField = value;
                    NotifyPropertyChanged(nameof(this.cmdDeleteScrip));
                }
            }
        }

        RelayCommand cmdReloadAllField;
        public RelayCommand cmdReloadAll
        {
            get { return cmdReloadAllField; }
            set
            {
                if (!object.Equals(cmdReloadAllField, value))
                {
                    cmdReloadAllField = value;
                    NotifyPropertyChanged(nameof(this.cmdReloadAll));
                }
            }
        }

        RelayCommand cmdOpenScripSearchField;
        public RelayCommand cmdOpenScripSearch
        {
            get { return cmdOpenScripSearchField; }
            set
            {
                if (!object.Equals(cmdOpenScripSearchField, value))
                {
                    cmdOpenScripSearchField = value;
                    NotifyPropertyChanged(nameof(this.cmdOpenScripSearch));
                }
            }
        }


        /// <summary>
        /// Starts as true, so the toolbar counts as shown until SetTargetWindow reads the stored
        /// setting.
        /// </summary>
        bool bShowHideToolBarFlag = true;
        public bool bShowHideToolBar
        {
            get { return bShowHideToolBarFlag; }
            set
            {
                if (bShowHideToolBarFlag != value)
                {
                    bShowHideToolBarFlag = value;
                    NotifyPropertyChanged(nameof(this.bShowHideToolBar));
                }
            }
        }

        #endregion Pubfields


        ObservableCollection<MarketWatchItem> MrktWatchListField = null;
        public ObservableCollection<MarketWatchItem> MrktWatchList
        {
            get { return MrktWatchListField; }
            set
            {
                if (!object.Equals(MrktWatchListField, value))
                {
                    MrktWatchListField = value;
                    NotifyPropertyChanged(nameof(this.MrktWatchList));
                }
            }
        }


        MarketWatchItem SelectedItemField;
        public MarketWatchItem SelectedItem
        {
            get { return SelectedItemField; }
            set
            {
                if (!Object.Equals(SelectedItemField, value))
                {
                    SelectedItemField = value;
                    NotifyPropertyChanged(nameof(this.SelectedItem));
                }
            }
        }


        /// <summary>
        /// Grid multi-selection; DeleteScipsInMarketWatch works on a copy of it rather than on this
        /// collection.
        /// </summary>
        ObservableCollection<MarketWatchItem> SelectedItemsField;
        public ObservableCollection<MarketWatchItem> SelectedItems
        {
            get { return SelectedItemsField; }
            set
            {
                if (!object.Equals(SelectedItemsField, value))
                {
                    SelectedItemsField = value;
                    NotifyPropertyChanged(nameof(this.SelectedItems));
                }
            }
        }
        /// <summary>
        /// After a delete, SelectedItem is reset to this value.
        /// </summary>
        MarketWatchItem CurSelectedItemField;
        public MarketWatchItem CurSelectedItem
        {
            get { return CurSelectedItemField; }
            set
            {
                if (!Object.Equals(CurSelectedItemField, value))
                {
                    CurSelectedItemField = value;
                    NotifyPropertyChanged(nameof(this.CurSelectedItem));
                }
            }
        }
        /// <summary>
        /// This and the brushes below are static, so all market watch windows share them, and their
        /// setters raise no change notification.
        /// </summary>
        static bool IsBackgroundColorFlag = true;
        static public bool IsBackgroundColor
        {
            get { return IsBackgroundColorFlag; }
            set
            {
                IsBackgroundColorFlag = value;
            }
        }

        static bool IsTrndColorCheckFlag = true;
        static public bool IsTrndColorCheck
        {
            get { return IsTrndColorCheckFlag; }
            set
            {
                IsTrndColorCheckFlag = value;
            }
        }

        static Brush UpPriceBrushField = new SolidColorBrush(Colors.LawnGreen);
        public static Brush UpPriceBrush
        {
            get { return UpPriceBrushField; }
            set
            {
                UpPriceBrushField = value;
            }
        }

        static Brush DownPriceBrushField = new SolidColorBrush(Colors.Tomato);
        public static Brush DownPriceBrush
        {
            get { return DownPriceBrushField; }
            set
            {
                DownPriceBrushField = value;
            }
        }

        static Brush NotChangedBackBrushField = new SolidColorBrush(Colors.Transparent);
        static public Brush NotChangedBackBrush
        {
            get { return NotChangedBackBrushField; }
            set
            {
                NotChangedBackBrushField = value;
            }
        }

        /// <summary>
        /// Read once, when the class is first initialized; it is null if App.MainWindow is not yet
        /// set at that moment.
        /// </summary>
        static Brush NotChangedForeBrushField = App.MainWindow?.Foreground;
        static public Brush NotChangedForeBrush
        {
            get { return NotChangedForeBrushField; }
            set
            {
                NotChangedForeBrushField = value;
            }
        }

        RelayCommand cmdSaveWatchGrpField;
        public RelayCommand cmdSaveWatchGrp
        {
            get { return cmdSaveWatchGrpField; }
            set
            {
                if (!object.Equals(cmdSaveWatchGrpField, value))
                {
                    cmdSaveWatchGrpField = value;
                    NotifyPropertyChanged(nameof(this.cmdSaveWatchGrp));
                }
            }
        }


        #region "priv med"


        //AU_Date: 03/02/2021, Find to add 
        public void SetMarketWatchItemsFromFindToAdd(List<Object> foundMarketWatchItems,bool showErrMsgMarketWatchItemExists)
        {
            // The foreach casts each entry of the object list to MarketWatchItem.
            foreach (MarketWatchItem mkwitem in foundMarketWatchItems)
            {
                // A null entry ends the whole call, so any items after it are not added.
                if (mkwitem == null)
                {
                    return;
                }
                // Looks up the watcher's instance by the key built from Exchange, the
                // m.c(-387507267) string and Token, and that instance, not the found object, is
                // what is added, so Contains compares against instances already in the list.
                var tmpMkwitem = FeedScripWatcher.GetMarketWatchItem(mkwitem.Exchange + m.c(-387507267) + mkwitem.Token);
                if (tmpMkwitem != null)
                {
                    // A non-blank item already in the list ends the call, with a message only when
                    // showErrMsgMarketWatchItemExists is true; blank rows pass this check and can
                    // be added again.
                    if (tmpMkwitem.IsBlankRow == false && MrktWatchList.Contains(tmpMkwitem))
                    {
                        if (showErrMsgMarketWatchItemExists)
                            UFT_Helper.ShowMessageBox(null, m.c(-387509203), m.c(-387533646));
                        return;
                    }
                    MrktWatchList.Add(tmpMkwitem);
                    MarketWatchStore.UpdateSubscription(tmpMkwitem.auParentItem, GetHashCode(), false, false,false);                    
                }
            }
        }


        /// <summary>
        /// Rebuilds MrktWatchList in the grid's current filtered-and-sorted row order and then
        /// clears the grid's sorting, so the collection order itself matches what the user saw.
        /// With no window attached, the list is returned unchanged.
        /// </summary>
        public ObservableCollection<MarketWatchItem> GetMarketWatchItemList()
        {
            if (targetwin == null)
                return MrktWatchList;
            //AU_Bug:000089, Sort order with backup grid
            try
            {
                targetwin.DG.BeginDataUpdate();
                // Filters are cleared first, so the fetched rows include every item and not only
                // the visible ones.
                targetwin.tv.ClearFiltersBtnClick(null,null);
                var rows = targetwin.DG.DataController.GetAllFilteredAndSortedRows();
                if (rows == null)
                    return MrktWatchList;
                // The list is cleared and refilled inside BeginDataUpdate, so the grid is not
                // refreshed for each single change.
                MrktWatchList.Clear();
                foreach (var row in rows)
                {
                    MrktWatchList.Add(row as MarketWatchItem);
                }
                targetwin.DG.EndDataUpdate();
                targetwin.DG.ClearSorting();
            }
            catch (Exception ex) {
                // On an exception the data-update lock is released and the list is returned in
                // whatever state it had reached.
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage(m.c(-387624993), string.Empty, LogMsgType.Error);
                targetwin.DG.EndDataUpdate();
            } 
            return MrktWatchList;
        }

        public void DeleteScipsInMarketWatch()
        {
            if (SelectedItems == null)
                return;
            // Works on a copy, because removing rows from the grid's source can change the bound
            // selection collection while it is being enumerated.
            var backup = new ObservableCollection<MarketWatchItem>(SelectedItems);
            targetwin.DG.BeginDataUpdate();
            foreach (MarketWatchItem row in backup)
            {
                MrktWatchList.Remove(row);
                // Drops this view model's subscription for the row's parent item; this call passes
                // two booleans, where the add paths pass three.
                MarketWatchStore.UpdateSubscription(row.auParentItem, GetHashCode(), false, false);
            }
            targetwin.DG.EndDataUpdate();
            SelectedItem = this.CurSelectedItem;
        }

        public void ReloadAllSecurities()
        {
            //AU_Bug:000088, Filtered msg are not properly loaded, even items in the window is added by filtered item. 
            foreach (var item in MarketWatchStore.ListOfAllItemAdded)
            {
                // Adds each store item this window lacks, in the store list's order, and
                // subscribes only those newly added; items already present stay where they are.
                if (MrktWatchList.Contains(item) == false)
                {
                    MrktWatchList.Add(item);                    
                    MarketWatchStore.UpdateSubscription(item.auParentItem, GetHashCode(), false, false,false);
                }
                
            }
        }

        /// <summary>
        /// When selectSymbolInput is true, the toolbar is shown and the search box lacks focus, it
        /// only focuses the search box. In every other case it toggles the toolbar, focusing the
        /// search box when the toolbar appears or the grid view when it hides, and stores the new
        /// state.
        /// </summary>
        public void SearchBoxLogic(bool selectSymbolInput)
        {
            if (targetwin == null)
                return;
            if (selectSymbolInput && !targetwin.asc.IsKeyboardFocusWithin && bShowHideToolBar)
            {
                targetwin.asc?.FocusOnScripSearchBox();
            }
            else
            {
                bShowHideToolBar = !bShowHideToolBar;

                // When the toolbar has just been shown, the search box is focused the same way as
                // in the branch above.
                if (bShowHideToolBar)  targetwin.asc?.FocusOnScripSearchBox();

                if (bShowHideToolBar == false) targetwin.tv.Focus();
                
                // Saves the toggled state under the same key SetTargetWindow reads, so the next
                // window opens with the same toolbar visibility.
                NorenStores.settingsStore.SetValue(UFTConstants.aHideShowNewToolbar, bShowHideToolBar, true);
            }
        }
        private void OnCmdSaveWatchGrp()
        {
            // Saves the store's items through MarketWatchStore, not only this window's list.
            MarketWatchStore.SaveAllItemsToJason();
        }

        internal void ActivateMarketWatchStream()
        {
            // Returns without subscribing until the app is Ready or while the list is null or
            // empty; blank rows are skipped in the loop.
            if (NorenStores.AppStatus != AppStatus.Ready) return;
            if (MrktWatchList == null || MrktWatchList.Count == 0) return;
            foreach (var item in MrktWatchList)
            {
                if (item.IsBlankRow == false)
                {
                    // Uses the same exchange-and-token key as the find-to-add lookup, with this
                    // instance's hash code identifying the subscriber.
                    MarketWatchStore.SubscribeQuote(item.Exchange + m.c(-387507267) + item.Token, GetHashCode());
                }
            }            
        }

        internal void DeActivateMarketWatchStream()
        {
            // Mirrors ActivateMarketWatchStream with the same guards, so it unsubscribes only the
            // non-blank rows that method would have subscribed.
            if (NorenStores.AppStatus != AppStatus.Ready) return;
            if (MrktWatchList == null || MrktWatchList.Count == 0) return;
            foreach (var item in MrktWatchList)
            {
                if (item.IsBlankRow == false)
                {
                    MarketWatchStore.UnSubscribeQuote(item.Exchange + m.c(-387507267) + item.Token, GetHashCode(),false);
                }
            }
        }
        #endregion "priv med"

        #region "Bind med"
        /// <summary>
        /// Command handlers bound to the relay commands; each one forwards to the matching public
        /// method.
        /// </summary>
        private void OnDeleteScrip()
        {
            DeleteScipsInMarketWatch();
        }
        private void OnBindReloadAllSecurities()
        {
            ReloadAllSecurities();
        }

        /// <summary>
        /// Passing true means that when the toolbar is already visible the search box is only
        /// focused, and the toolbar is not hidden.
        /// </summary>
        private void OnOpenScripSearchDlg()
        {
            SearchBoxLogic(true);
        }

        #endregion "Bind med"

    }
}
