/*
 * Keeps the list of open positions for an alerts window and lets the user square off the selected
 * ones. AddPosition filters incoming positions and keys each one by account, segment, product and
 * token in positionsById, so a repeat updates the stored row instead of adding another. New rows
 * join both PositionsList and the selection, so every shown row starts selected. Square-off checks
 * the market protection value, may ask for confirmation, places an opposite-side order for each
 * selected position's net quantity, then removes those rows and may hide the window. SetWindow
 * must be called before square-off, because those paths use the window's controls and title.
 */
using MilaBex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    using PositionsItem = UFT_Stores.PositionsItem;

    public sealed class PositionAlertsViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set by SetWindow; square-off reads its title, text box, panel and popup without a null
        /// check, so it must be set before those run.
        /// </summary>
        private PositionAlerts positionAlerts;
        private ICommand clickClosePositionCommand;
        private RelayCommand refreshCommand;
        private bool isWrongDataSelected;
        private List<string> prodList;
        private ObservableCollection<PositionsItem> positionsList;
        private ObservableCollection<PositionsItem> selectedPositionItems;
        private bool isSquareOffConfirm = true;
        private bool isRefreshClicked;
        /// <summary>
        /// Maps "AcctId~ExchSeg~Product~Token" to the row object in PositionsList; AddPosition and
        /// RemovePosition keep the two in step.
        /// </summary>
        private Dictionary<string, PositionsItem> positionsById = new();
        /// <summary>
        /// Held as text and parsed only when square-off starts.
        /// </summary>
        private string marketProtectionPercent = DataValidator.DefaultMktProtPerc;

        public PositionAlertsViewModel()
        {
            PositionsList = [];
            SelectedPositionItems = [];
            // Subscribed so that IsWrongDataSelected is worked out again after every change to the
            // selection.
            SelectedPositionItems.CollectionChanged += SelectionChanged;
            cmdClickClosePosition = new RelayCommand(AccountSquareOffSelected);
            cmdRefresh = new RelayCommand(AccountRefresh);
        }

        #region Properties

        public ICommand cmdClickClosePosition
        {
            get => clickClosePositionCommand;
            set
            {
                if (Equals(clickClosePositionCommand, value))
                    return;
                clickClosePositionCommand = value;
                RaisePropertyChanged();
            }
        }

        public RelayCommand cmdRefresh
        {
            get => refreshCommand;
            set
            {
                if (Equals(refreshCommand, value))
                    return;
                refreshCommand = value;
                RaisePropertyChanged();
            }
        }

        public bool IsWrongDataSelected
        {
            get => isWrongDataSelected;
            set
            {
                if (isWrongDataSelected == value)
                    return;
                isWrongDataSelected = value;
                RaisePropertyChanged();
            }
        }

        public bool IsSquareOffConfirm
        {
            get => isSquareOffConfirm;
            set
            {
                if (isSquareOffConfirm == value) return;
                isSquareOffConfirm = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Fetched from user data on each read, so every AddPosition call asks for the list again.
        /// </summary>
        public List<string> EnabledExch => NorenStores.userData.GetExchSegmentList();

        public List<string> ProdList
        {
            get => prodList;
            set
            {
                if (Equals(prodList, value))
                    return;
                prodList = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<PositionsItem> PositionsList
        {
            get => positionsList;
            set
            {
                if (Equals(positionsList, value))
                    return;
                positionsList = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<PositionsItem> SelectedPositionItems
        {
            get => selectedPositionItems;
            set
            {
                if (Equals(selectedPositionItems, value))
                    return;
                selectedPositionItems = value;
                RaisePropertyChanged();
            }
        }

        public string mktProtPerc
        {
            get => marketProtectionPercent;
            set
            {
                if (string.Equals(marketProtectionPercent, value, StringComparison.Ordinal))
                    return;
                marketProtectionPercent = value;
                RaisePropertyChanged();
            }
        }

        public bool IsRefreshClicked
        {
            get => isRefreshClicked;
            set
            {
                if (isRefreshClicked == value)
                    return;
                isRefreshClicked = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        public void SetWindow(PositionAlerts posAlt) => positionAlerts = posAlt;
        /// <summary>
        /// Refresh does not clear the list at once. It sets a flag, and the next incoming position
        /// clears the list, the id map and the selection before it is added. So an emptied list
        /// shows up only when a new position arrives.
        /// </summary>
        public void AddPosition(PositionsItem pos)
        {
            if (IsRefreshClicked)
            {
                PositionsList.Clear();
                positionsById.Clear();
                SelectedPositionItems.Clear();
                IsRefreshClicked = false;
            }

            // A position passes only if its account is one of the entity store's accounts, its
            // segment is enabled and its net quantity is nonzero; one with NetQty 0 is dropped
            // here, so an existing row with the same id is not updated either.
            if (NorenStores.entityStore.GetAccounts().Contains(pos.AcctId) && EnabledExch.Contains(pos.ExchSeg) && pos.NetQty != 0)
            {
                // Replaced with the regular-mode product types of this position's segment, so the
                // bound list follows the last segment seen.
                ProdList = NorenStores.userData.GetProductTypes(pos.ExchSeg, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                if (ProdList.Contains(pos.Product))
                {
                    // For example, account A1, segment X, product P and token 22 give "A1~X~P~22";
                    // RemoveAccountPositions and AccountClosePosition build the same format, so
                    // all three must match.
                    var id = $"{pos.AcctId}~{pos.ExchSeg}~{pos.Product}~{pos.Token}";

                    // On first sight the item is added and selected, then given its id; later
                    // arrivals pass their data into the stored item, so the list keeps the first
                    // object.
                    if (!positionsById.TryGetValue(id, out var posItem))
                    {
                        PositionsList.Add(pos);
                        positionsById.TryAdd(id, pos);
                        SelectedPositionItems.Add(pos);
                        pos.UpdatePosition(id);
                    }
                    else
                        posItem?.UpdatePosition(pos, false, false);

                    // The main positions view is refreshed after each accepted position, whether
                    // it was added or updated.
                    NorenStores.positionsViewModel?.RefreshView();
                }
            }
        }

        public void RemoveAccountPositions(List<string> selectedAccounts)
        {
            var selectedLogins = new List<string>();
            // The first entry is matched as a substring of AcctId and each later entry as a
            // substring of ExchSeg; an empty list throws on index 0, and a one-entry list collects
            // no ids because the loop starts at 1.
            var itms = PositionsList.Where(posItm => posItm.AcctId.Contains(selectedAccounts[0]));
            for (int i = 1; i < selectedAccounts.Count; i++)
            {
                var keys = itms.Where(posItm => posItm.ExchSeg.Contains(selectedAccounts[i])).Select(posItm =>
                {
                    string id = $"{posItm.AcctId}~{posItm.ExchSeg}~{posItm.Product}~{posItm.Token}";
                    return id;
                });
                selectedLogins.AddRange(keys);
            }

            RemovePositions(selectedLogins);
        }

        public void RemovePositions(List<string> filteredAccLogins)
        {
            foreach (var acc in filteredAccLogins)
                RemovePosition(acc);
        }

        /// <summary>
        /// Unknown ids are skipped silently; only PositionsList and positionsById are changed here.
        /// </summary>
        public void RemovePosition(string filteredAccLogins)
        {
            if (positionsById.TryGetValue(filteredAccLogins, out var item))
            {
                PositionsList.Remove(item);
                positionsById.Remove(filteredAccLogins);
            }
        }

        /// <summary>
        /// ConfirmSquareOff and CancelSquareOff are the accept and cancel callbacks given to the
        /// popup; cancelling does nothing and leaves the selection as it was.
        /// </summary>
        public void ConfirmSquareOff() => AccountClosePosition();
        public void CancelSquareOff() { }
        public void AccountClosePosition()
        {
            long running_qty;
            var id_list = new List<string>();
            foreach (PositionsItem item in SelectedPositionItems)
            {
                var id = $"{item.AcctId}~{item.ExchSeg}~{item.Product}~{item.Token}";
                running_qty = 0;
                // Compares total buys (carry-forward plus day) with total sells; for example,
                // CfBuy 10, DayBuy 5, CfSell 0 and DaySell 3 give 15 against 3, so 12 is converted
                // through the scrip info and a sell order is placed.
                if (item.CfBuyQty + item.DayBuyQty > item.CfSellQty + item.DaySellQty)
                {
                    running_qty = item.CfBuyQty + item.DayBuyQty - (item.CfSellQty + item.DaySellQty);
                    running_qty = UFT_Convertor.GetActualQty(running_qty, item.mwItem.ScripInfo);
                    UFT_Helper.CreateAndPlacePooledOrders(item, nameof(MilaBex.NorenConstants.TransType.S), running_qty,
                        positionAlerts.Title, mktProtPerc, null, null);
                }
                else if (item.CfBuyQty + item.DayBuyQty < item.CfSellQty + item.DaySellQty)
                {
                    running_qty = item.CfSellQty + item.DaySellQty - (item.CfBuyQty + item.DayBuyQty);
                    running_qty = UFT_Convertor.GetActualQty(running_qty, item.mwItem.ScripInfo);
                    UFT_Helper.CreateAndPlacePooledOrders(item, MilaBex.NorenConstants.TransType.B.ToString(), running_qty,
                        positionAlerts.Title, mktProtPerc, null, null);
                }
                else
                {
                    // When the totals are equal, the item is logged and skipped, so it stays in
                    // the list.
                    UFT_Helper.ShowLogMessage($"Position is zero, Sqroff not required {id}", string.Empty, default(LogMsgType));
                    continue;
                }

                // Only items that got an order are collected for removal.
                id_list.Add(id);
            }
            RemovePositions(id_list);
            // When this setting is false, the window hides once no rows are left; when it is true,
            // the window stays open.
            if (!UFT_Helper.GetSettingValue("IsRemoveZeroQtyOnSqrOff"))
                HideIfEmpty();
        }

        public void AccountSquareOffSelected()
        {
            // An empty selection shows a notice over the main window and stops before any check or
            // order.
            if (SelectedPositionItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, NotificationTitle.Information,
                    "Select Position to Sqr.Off.", IconType.Information);
                return;
            }

            var percentage = UFT_Convertor.GetDoubleValue(mktProtPerc);
            // The bounds are inclusive, so "0" and "100" pass while "150" focuses the text box,
            // shows a warning and places nothing.
            if (percentage > 100 || percentage < 0)
            {
                positionAlerts.txtMktProtPerc.Focus();
                UFT_Helper.ShowMessageBox(positionAlerts, NotificationTitle.Information,
                    "Invalid Market Protection.\nPercentage between 0-100.",
                    IconType.Warning);
                return;
            }

            var msg = $"Square off Net Qty Position(s): {SelectedPositionItems.Count}";

            // Confirmation is on by default; the popup shows the count and calls ConfirmSquareOff
            // only on accept, otherwise orders go out at once.
            if (IsSquareOffConfirm)
                positionAlerts.confirmationPopup.Show(positionAlerts.mainPanel, msg, ConfirmSquareOff, CancelSquareOff);
            else
                AccountClosePosition();
        }

        /// <summary>
        /// Only raises the flag; the clearing happens in AddPosition.
        /// </summary>
        public void AccountRefresh() => IsRefreshClicked = true;
        private void SelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Recomputed from the whole selection rather than from the changed items in e; an
            // empty selection leaves it false.
            IsWrongDataSelected = false;
            foreach (var item in SelectedPositionItems)
            {
                if (item.IsWrongData)
                {
                    IsWrongDataSelected = true;
                    break;
                }
            }
        }

        public void HideIfEmpty()
        {
            // A null PositionsList makes the comparison false, so the window hides only when the
            // list exists and is empty.
            if (PositionsList?.Count == 0)
            {
                positionAlerts?.Hide();
            }
        }
    }
}
