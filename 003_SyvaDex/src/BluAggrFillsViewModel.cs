/*
 * Drives the aggregated-fills window. It exposes the store's fill collection to the grid, keeps
 * the selection and the current basket item, and turns user commands into work. Refresh sends a
 * request built from CurrentBluItem, and the reply lands in the store rather than here. Modify and
 * bust gather the selected fills of the first selected account, hand them to a shared
 * AggrFillsAccModifyViewModel and open one window; bust also passes a true flag. The parameterless
 * modify and bust overloads drive the window's soft toggle, so the window must first register
 * itself through the window overload.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Windows;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;


namespace SyvaDex
{
    public sealed class BluAggrFillsViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set only by the BluAggrFillsWindow overload of cmdAggrMod_ExcuteCommand. The toggle
        /// methods dereference it without a null check, so they throw NullReferenceException until
        /// a window has registered.
        /// </summary>
        public BluAggrFillsWindow? AggrFillsWindow;

        private RelayCommand _cmdToggleSwitch;
        /// <summary>
        /// Bound command that flips the window's soft toggle through ToggleSwitchSoftClick_Command.
        /// </summary>
        public RelayCommand cmdToggleSwitch
        {
            get => _cmdToggleSwitch;
            set
            {
                // Setters in this class skip notification when object.Equals finds the new value
                // equal to the old one, so reassigning the same instance raises no
                // PropertyChanged.
                if (object.Equals(_cmdToggleSwitch, value)) return;
                _cmdToggleSwitch = value;
                OnPropertyChanged(string.Intern(SDG.aqp));
            }
        }

        /// <summary>
        /// The current items list of <see cref="AggrFillsInfoList"/>.
        /// </summary>
        public ObservableCollection<AggFillsInfoItem> AggrFillsInfoList => NorenStores.bluStore.CollectionOfFwdFillItems;

        /// <summary>
        /// Starts as an empty collection from the constructor. Modify and bust read it and treat
        /// null or empty as no selection.
        /// </summary>
        private ObservableCollection<AggFillsInfoItem> _selectedItems;
        public ObservableCollection<AggFillsInfoItem> SelectedItems
        {
            get => _selectedItems;
            set
            {
                if (object.Equals(_selectedItems, value)) return;
                _selectedItems = value;
                OnPropertyChanged(string.Intern(SDG.byh));
            }
        }

        /// <summary>
        /// Passed as the first window argument by modify and bust. It is set to the first visible
        /// grid row when the window is shown.
        /// </summary>
        private AggFillsInfoItem _selectedItem;
        public AggFillsInfoItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (object.Equals(_selectedItem, value)) return;
                _selectedItem = value;
                OnPropertyChanged(string.Intern(SDG.byu));
            }
        }

        private RCommand<object> _cmdAggrModify;
        /// <summary>
        /// The current command of <see cref="BluAggrFillsViewModel"/>.
        /// </summary>
        /// <value>
        /// The current instance of <see cref="RCommand{T}"/> holding the command.
        /// </value>
        public RCommand<object> cmdAggrModify
        {
            get => _cmdAggrModify;
            set
            {
                if (object.Equals(_cmdAggrModify, value)) return;
                _cmdAggrModify = value;
                OnPropertyChanged(string.Intern(SDG.bzy));
            }
        }

        private RCommand<object> _cmdAggrBust;
        /// <summary>
        /// The current command of <see cref="BluAggrFillsViewModel"/>.
        /// </summary>
        /// <value>
        /// The current instance of <see cref="RCommand{T}"/> holding the command.
        /// </value>
        public RCommand<object> cmdAggrBust
        {
            get => _cmdAggrBust;
            set
            {
                if (object.Equals(_cmdAggrBust, value)) return;
                _cmdAggrBust = value;
                OnPropertyChanged(string.Intern(SDG.bzk));
            }
        }

        private RelayCommand _cmdRefresh;
        /// <summary>
        /// The current command of <see cref="BluAggrFillsViewModel"/>.
        /// </summary>
        /// <value>
        /// The current instance of <see cref="RelayCommand"/> holding the command.
        /// </value>
        public RelayCommand cmdRefresh
        {
            get => _cmdRefresh;
            set
            {
                if (object.Equals(_cmdRefresh, value)) return;
                _cmdRefresh = value;
                OnPropertyChanged(string.Intern(SDG.bzj));
            }
        }

        /// <summary>
        /// Set through the BluBookItem overload of cmdAggrMod_ExcuteCommand and read by
        /// CallAggrFillsInfo for the basket order id.
        /// </summary>
        private UFT_Stores.BluBookItem _currentBluItem;
        public UFT_Stores.BluBookItem CurrentBluItem
        {
            get => _currentBluItem;
            set
            {
                if (object.Equals(_currentBluItem, value)) return;
                _currentBluItem = value;
                OnPropertyChanged(string.Intern(SDG.bzi));
            }
        }

        public BluAggrFillsViewModel()
        {
            cmdRefresh = new RelayCommand(cmdRefresh_ExecuteCommand);
            cmdAggrModify = new RCommand<object>(MilaBex.NorenConstants.GetDescription(ACT.Aggregate_Fill_Modify), cmdAggrMod_ExcuteCommand);
            cmdAggrBust = new RCommand<object>(MilaBex.NorenConstants.GetDescription(ACT.Aggregate_Fill_Bust), cmdAggrBust_ExecuteCommand);
            // Created before any command can run, so modify and bust find a collection rather than
            // null.
            SelectedItems = new ObservableCollection<AggFillsInfoItem>();
            cmdToggleSwitch = new RelayCommand(ToggleSwitchSoftClick_Command);
        }

        /// <summary>
        /// Flips the soft toggle: true becomes false and false becomes true. Null stays null, so a
        /// toggle left indeterminate is not changed.
        /// </summary>
        public void cmdAggrMod_ExcuteCommand()
        {
            var isChecked = AggrFillsWindow.ToggleSwitchSoft.IsChecked;
            AggrFillsWindow.ToggleSwitchSoft.IsChecked = isChecked is null ? null : !isChecked.GetValueOrDefault();
        }

        /// <summary>
        /// Registers the window whose toggle the parameterless overloads act on. The window calls
        /// this from its constructor.
        /// </summary>
        public void cmdAggrMod_ExcuteCommand(BluAggrFillsWindow window)
        {
            AggrFillsWindow = window;
        }

        public void cmdAggrMod_ExcuteCommand(UFT_Stores.BluBookItem h)
        {
            CurrentBluItem = h;
        }

        /// <summary>
        /// Forces the toggle off. The window calls this each time it is shown, which raises its
        /// Unchecked handler if the toggle was on.
        /// </summary>
        public void cmdAggrBust_ExecuteCommand()
        {
            AggrFillsWindow.ToggleSwitchSoft.IsChecked = false;
        }

        /// <summary>
        /// CurrentBluItem must be set. The reply goes to the LineFills callback, not back
        /// to this method, and the grid reads its rows from the store.
        /// </summary>
        public void CallAggrFillsInfo()
        {
            OmsProtos.BasketOrderParams args = new();
            // The basket id is converted from CurrentBluItem through GetULongValue, and the
            // timestamp is set on args before the request is sent.
            args.BasketOrderId = GetULongValue(CurrentBluItem.BasketOrdId);
            DataValidator.SetTimeStamp(args);
            NorenBluApi.BluReqBroker.BluGetAggregatedFills(NorenStores.NorenBlu_Handler.FHandle_Blu_LineFills_Request, args);
        }

        /// <summary>
        /// Collects fills for modification. Example: if the selected fills belong to accounts A, A
        /// and B, the two A fills are marked CheckState true and passed with account A to
        /// LoadFillsList, and the B fill is left out without a message.
        /// </summary>
        public void cmdAggrMod_ExcuteCommand(object parameter)
        {
            ObservableCollection<AggFillsInfoItem> fi;
            string callingPgm = string.Empty;
            fi = new ObservableCollection<AggFillsInfoItem>();
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, I1I1lIllIIIi.string_28, I1I1lIllIIIi.string_29, IconType.Error);
                return;
            }
            var cAccId = SelectedItems[0].AcctId;
            foreach (AggFillsInfoItem item in SelectedItems)
            {
                if (item.AcctId == cAccId)
                {
                    // Any taken fill whose TrdBustInd equals the SPAN description ends the whole
                    // action with a log message. Fills earlier in the loop keep CheckState true,
                    // and no window is opened.
                    if (item.TrdBustInd == MilaBex.NorenConstants.GetDescription(ACT.SPAN))
                    {
                        UFT_Helper.ShowLogMessage($"BluOrderId {item.BluOrdId} FillId {item.FillId} is already busted", string.Empty, LogMsgType.Info);
                        return;
                    }
                    item.CheckState = true;
                    fi.Add(item);
                }
            }
            if (fi.Count == 0)
            {
                // The error text depends on whether one or several items were selected. With one
                // item, the message body is callingPgm, which is still empty here.
                if (SelectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, I1I1lIllIIIi.string_28, callingPgm, IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, I1I1lIllIIIi.string_28, I1I1lIllIIIi.string_30, IconType.Error);
                }
                return;
            }
            // The modify view model is created once on first use and shared through NorenStores,
            // so modify and bust reuse one instance, which is loaded with the fills before the
            // window opens.
            if (NorenStores.aggrFillsAccModifyViewModel is null)
            {
                NorenStores.aggrFillsAccModifyViewModel = new AggrFillsAccModifyViewModel();
            }
            NorenStores.aggrFillsAccModifyViewModel.LoadFillsList(fi, cAccId);
            // Only SelectedItem is passed here, and the fill list reaches the window through the
            // shared view model.
            NorenStores.uft_GCommands.OpenWindow(string.Intern(SDG.bzh), [SelectedItem]);
        }

        /// <summary>
        /// Applies the same selection rules and messages as the modify path; only the window
        /// arguments differ.
        /// </summary>
        public void cmdAggrBust_ExecuteCommand(object parameter)
        {
            ObservableCollection<AggFillsInfoItem> fi;
            string callingPgm = string.Empty;
            fi = new ObservableCollection<AggFillsInfoItem>();
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, I1I1lIllIIIi.string_28, I1I1lIllIIIi.string_29, IconType.Error);
                return;
            }
            var cAccId = SelectedItems[0].AcctId;
            foreach (AggFillsInfoItem item in SelectedItems)
            {
                if (item.AcctId == cAccId)
                {
                    if (item.TrdBustInd == MilaBex.NorenConstants.GetDescription(ACT.SPAN))
                    {
                        UFT_Helper.ShowLogMessage($"BluOrderId {item.BluOrdId} FillId {item.FillId} is already busted", string.Empty, LogMsgType.Info);
                        return;
                    }
                    item.CheckState = true;
                    fi.Add(item);
                }
            }
            if (fi.Count == 0)
            {
                if (SelectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, I1I1lIllIIIi.string_28, callingPgm, IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, I1I1lIllIIIi.string_28, I1I1lIllIIIi.string_30, IconType.Error);
                }
                return;
            }
            if (NorenStores.aggrFillsAccModifyViewModel is null)
            {
                NorenStores.aggrFillsAccModifyViewModel = new AggrFillsAccModifyViewModel();
            }
            NorenStores.aggrFillsAccModifyViewModel.LoadFillsList(fi, cAccId);
            // The extra true is the only difference from the modify call, and it lets the opened
            // window tell a bust from a modify.
            NorenStores.uft_GCommands.OpenWindow(string.Intern(SDG.bzh), [SelectedItem, true]);
        }
        private void cmdRefresh_ExecuteCommand()
        {
            // Refresh re-sends the request only; the grid updates once the store's collection
            // changes.
            CallAggrFillsInfo();
        }

        private void ToggleSwitchSoftClick_Command()
        {
            // Routes the toggle command to the parameterless modify overload, which flips the
            // toggle.
            cmdAggrMod_ExcuteCommand();
        }
    }
}
