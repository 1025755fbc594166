/*
 * Hosts one named market-watch table in a dock window. The constructor records special tables in
 * StringTbls; for ordinary tables other than the default, it builds an AddScripControl whose Enter
 * key feeds AddScripWFeed. SaveScripWindow or ReloadingWatchList then binds the table's view model
 * from MarketWatchStore. Scrips are added to the store inside one grid data-update batch, and
 * double-clicks open the strRepName window for the chosen item. Dock open and close start and stop
 * the feeds, with Greeks extras for the prep table. A sort handler renumbers sIndex to place blank
 * rows between first-letter groups.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SyvaDex
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public sealed partial class MarketWatch : UFT_DockWindow
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        #region ==================== Property ==================
        public string _tblName;
        /// <summary>
        /// True only for windows built with SpecialTbl; passed on when SaveScripWindow creates the
        /// store.
        /// </summary>
        public bool _SpecialTbl;
        public string strCe;

        public UFT_Stores.MarketWatchViewModel _mvm;

        public AddScripControl _AddScripControl;

        /// <summary>
        /// Static, so shared by every market-watch window; it holds the window whose active state
        /// changed most recently.
        /// </summary>
        public static MarketWatch _curInstance;
        #endregion ==================== Property ==================

        //--------------------------------------------------------------------------------------------------------------------------------
        #region =============== Constructor ==================
        public MarketWatch(string caption, bool SpecialTbl)
        {
            InitializeComponent();

            // Special tables get no add-scrip control; the caption is added to StringTbls only if
            // absent, so reopening adds no duplicate.
            if (SpecialTbl)
            {
                _SpecialTbl = true;

                if (!UFT_Stores.MarketWatchStore.StringTbls.Contains(caption))
                    UFT_Stores.MarketWatchStore.StringTbls.Add(caption);
            }
            else if (caption != UFTConstants.strDefTableName)
            {
                // For an EXEC-privilege user the pro table returns here before the control is
                // built. The default table skips this branch altogether, so _AddScripControl stays
                // null in both cases.
                if (caption == UFTConstants.strProTableName && NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.EXEC)
                    return;

                _AddScripControl = new AddScripControl(false);
                _mainMwGrid.Children.Add(_AddScripControl);

                // Enter in the control calls OnAddScripRequested, which takes the control's
                // current search selection.
                _AddScripControl.SetOnKeyEnterFn(OnAddScripRequested);
                _AddScripControl.BindParentWindow(_MrktWatchGridBx);

                _AddScripControl.InitControls();
                _AddScripControl.SetCompactMode(false);
                _AddScripControl.SetFirstExchange();
                _AddScripControl.SetAutoClear(true);
                _AddScripControl.ShowAddButton(true);
            }
        }
        #endregion =============== Constructor ==================

        #region ========== Widow Events And Functions ============

        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            // Set on every change, on activation as well as deactivation, since IsActive is not
            // checked.
            _curInstance = this;
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public void SaveScripWindow(string chckVal)
        {
            // A null or empty name leaves the window unchanged.
            if (string.IsNullOrEmpty(chckVal))
                return;

            _tblName = chckVal;
            // The store is built for the new table name, and ReloadingWatchList then looks it up
            // again by that name.
            new UFT_Stores.MarketWatchStore(_tblName, _SpecialTbl);
            ReloadingWatchList(_tblName);
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public void ReloadingWatchList(string vlTbl)
        {
            // If no view model exists for the name, _mvm becomes null while DataContext and
            // _tblName keep their old values.
            _mvm = UFT_Stores.MarketWatchStore.GetWatchListViewModel(vlTbl);
            if (_mvm == null)
                return;

            // The table the window adds its scrips to (InvokeMarketWatch comes here without
            // SaveScripWindow).
            _tblName = vlTbl;
            DataContext = _mvm;
            _mvm.LoadGrid(this);
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        private void OnAddScripRequested()
        {
            AddScripWFeed(null);
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public void AddScripWFeed(List<UFT_Stores.MarketWatchItem> livAdW)
        {
            List<object> listScrip;
            // A null argument means the call came from the add-scrip control, so the scrips come
            // from its search; otherwise the given items are copied into an object list.
            if (livAdW == null)
                listScrip = _AddScripControl.GetSelectedScripsFromSearch();
            else
            {
                listScrip = new List<object>();
                foreach (var itm in livAdW)
                    listScrip.Add(itm);
            }

            // Nothing is queued for a null or empty list.
            if (listScrip == null || listScrip.Count <= 0) return;

            // The grid work runs in a delegate handed to RunOnStaThreadWhenReady. BeginDataUpdate
            // and EndDataUpdate wrap the adds so the grid refreshes once for the whole batch
            // rather than once per scrip.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(100, () =>
            {
                _MrktWatchGridBx.BeginDataUpdate();

                // Null-conditional because windows without the control can still receive items
                // through this method.
                _AddScripControl?.ResetCtrl();

                UFT_Stores.MarketWatchStore.AddScrips(_tblName, listScrip);

                // Only the prep table also forwards the scrips to its view model; other tables
                // update only the store here.
                if (_tblName == UFTConstants.strPrepTableName)
                    _mvm.AddScripWFeed(listScrip);

                _MrktWatchGridBx.EndDataUpdate();

                // Focus goes to the first added scrip; an item that is not a MarketWatchItem is
                // passed as null.
                _mvm.SetfocustoGridcontrol(listScrip[0] as UFT_Stores.MarketWatchItem);
            });
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        #region =============== GridBox Events ==============

        private void MrktWtchGridBx_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            // With no selected row, nothing opens; otherwise the selection is the single parameter
            // to the strRepName window.
            if (_mvm.SelectedItem == null) return;

            NorenStores.uft_GCommands.OpenWindow(UFTConstants.strRepName, new Object[] { _mvm.SelectedItem });
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        private void MrktWtchCardView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The card layout reads SelectedItemCard but opens the same window as the grid.
            if (_mvm.SelectedItemCard == null) return;

            NorenStores.uft_GCommands.OpenWindow(UFTConstants.strRepName, new Object[] { _mvm.SelectedItemCard });
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        private void MrktWtchGridBx_CopyingToClipboard(object sender, DevExpress.Xpf.Grid.CopyingToClipboardEventArgs e)
        {
            _mvm.CopyScrips();
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        private void MrktWtchGridBx_PastingFromClipboard(object sender, DevExpress.Xpf.Grid.PastingFromClipboardEventArgs e)
        {
            _mvm.PasteScrips();
        }

        private void MrktWtchGridBx_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e)
        {
            DevExpress.Xpf.Grid.TableTextSearchEngine textSearchEngine = _MrktWatchTableView.GetTextSearchEngine();
            if (textSearchEngine == null)
                return;
            // When focus moved because the text search matched the focused row, the selection is
            // narrowed to that one row, so a search hit does not extend an earlier multi-row
            // selection.
            if (textSearchEngine.MatchedItemIndex != null && textSearchEngine.MatchedItemIndex.RowIndex == _MrktWatchTableView.FocusedRowHandle)
            {
                _MrktWatchGridBx.SelectedItems.Clear();
                _MrktWatchGridBx.SelectedItems.Add(_MrktWatchGridBx.CurrentItem);
            }
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        private void DeleteTbHdrTQ_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _mvm.OnClickingHoldButton(false);
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        private void RenameTbHdrTQ_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _mvm.RenameMarketWatchTable();
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        private void MrktWtchGridBx_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Plain Tab and Shift+Tab both call the store's delete with the caption as table name,
            // differing only in the flag. e.Handled takes the result, so Tab keeps its normal
            // navigation when the store returns false. Other modifier combinations pass through.
            if (e.Key == Key.Tab)
            {
                if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
                    e.Handled = UFT_Stores.MarketWatchStore.DeletSelectedScripfromWatchList(Caption.ToString(), true);
                else if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
                    e.Handled = UFT_Stores.MarketWatchStore.DeletSelectedScripfromWatchList(Caption.ToString(), false);
            }
        }

        #endregion ================ GridBox Events =================

        //--------------------------------------------------------------------------------------------------------------------------------
        public override void OnInvokeDockWindow(System.Object[] param)
        {
            base.OnInvokeDockWindow(param);

            // Each invoke resubscribes every row; OnDockWindowClose stops the feed, so the two
            // stay paired.
            _mvm.ForceSubscribeAll();

            if (_tblName == UFTConstants.strPrepTableName)
            {
                // Greeks registration here and StopPillars on close apply only to the prep table.
                GreeksWatchHelper.RegisterGridOption(_mvm, this);
            }
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();

            _mvm.StoplistnigFeedDataOnForm();

            if (_tblName == UFTConstants.strPrepTableName)
            {
                GreeksWatchHelper.StopPillars();
            }
        }

        #endregion ========== Widow Events And Functions ============

        //--------------------------------------------------------------------------------------------------------------------------------
        #region ============== Sorting ================
        void UFT_DataGrid_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Entry times are compared as converted long values rather than as text. Other columns
            // keep the default sort because Handled stays false.
            if (e.Column.FieldName == "sEntryTime")
            {
                e.Result = Comparer.Default.Compare(MilaBex.UFT_Convertor.ConvertStringToLongDateTime(e.Value1?.ToString()),
                    MilaBex.UFT_Convertor.ConvertStringToLongDateTime(e.Value2?.ToString()));
                e.Handled = true;
            }
        }
        #endregion ============== Sorting ================

        //--------------------------------------------------------------------------------------------------------------------------------
        #region ============== Sorting ================

        private void OnStartSortingInventory_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the trading symbol and dname sorts regroup blank rows; other fields keep
                // plain sort order.
                string sortField = _MrktWatchGridBx.SortInfo[0].FieldName;
                if (sortField != nameof(UFT_Stores.MarketWatchItem.Trading_Symbol) && sortField != "dname")
                    return;

                // Reflection reads whichever field is sorted, so one loop serves both
                // Trading_Symbol and dname.
                System.Reflection.PropertyInfo pInfo = typeof(UFT_Stores.MarketWatchItem).GetProperty(sortField);

                List<UFT_Stores.MarketWatchItem> curMrWlIT = new List<UFT_Stores.MarketWatchItem>();
                curMrWlIT.AddRange(_mvm.MrktWatchList.Where(x => !x.IsBlankRow));

                List<UFT_Stores.MarketWatchItem> blankList = _mvm.MrktWatchList.Where(x => x.IsBlankRow).ToList();
                // cnt equals the number of blank rows, which is the most that can be inserted.
                int cnt = _mvm.MrktWatchList.Count - curMrWlIT.Count;
                int inserted = 0;

                if (blankList?.Count > 0)
                {
                    // Each non-blank item is compared with the one before it, and a blank is
                    // inserted at i wherever the first characters differ. Example with ACC, AXIS,
                    // BEL, CIPLA and two blanks: i=1 matches 'A'. i=2 inserts a blank before BEL
                    // and skips ahead, so i=4 compares CIPLA with BEL and inserts the second
                    // blank. The result is ACC, AXIS, blank, BEL, blank, CIPLA, and inserted
                    // reaches cnt.
                    for (int i = 1; i <= curMrWlIT.Count; i++)
                    {
                        // Skips i equal to Count, where curMrWlIT[i] would be out of range; Count
                        // grows with each insert.
                        if (i > curMrWlIT.Count - 1)
                            continue;

                        string curVal = pInfo.GetValue(curMrWlIT[i]).ToString();
                        string preVal = pInfo.GetValue(curMrWlIT[i - 1]).ToString();
                        if (curVal[0] != preVal[0] && blankList.Count > 0)
                        {
                            UFT_Stores.MarketWatchItem blankRow = blankList[0];
                            blankList.RemoveAt(0);

                            blankRow.sIndex = i;
                            curMrWlIT.Insert(i, blankRow);
                            inserted++;
                            // Steps past the inserted blank so the next pass compares the
                            // following item with the one just moved, not with the blank.
                            i++;
                        }

                        if (inserted == cnt)
                            break;
                    }
                }

                // Items are renumbered 0 to n-1 in the new order. curMrWlIT is a local list, so
                // the result reaches the shared MrktWatchList items only through sIndex. Blank
                // rows left over keep their earlier sIndex.
                for (int k = 0; k < curMrWlIT.Count; k++)
                {
                    curMrWlIT[k].sIndex = k;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the handler and is logged. Examples include an empty sort
                // list, a null field value, or an empty string indexed at 0.
                UFT_Helper.LogException(ex);
            }
        }
        #endregion ============== Sorting ================

        //--------------------------------------------------------------------------------------------------------------------------------
    }
    //--------------------------------------------------------------------------------------------------------------------------------
}
