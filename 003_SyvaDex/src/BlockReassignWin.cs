/*
 * Backs a window that moves basket orders, their lines or their sub-lines to another user, and
 * also runs the reconcile sequence as a chain of steps. ReassignBluViewModel is filled through
 * LoadItems and bound to grids. On the reassign command it sends one BasketOrderParams request
 * through BluOrdBroker for each chosen row, naming the selected user as the new owner, then drops
 * the sent rows and may close the window. SetWindow must be called before any reassign path runs.
 * ReconcileHelper keeps two keyed action tables: main actions run once on each StartReconcile,
 * while sub-steps run one at a time, each RemoveSubStatus starting the next, until the table is
 * empty and the app is marked finished.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using x = SyvaDex.n;
using OmsProtos;
using NorenRTD;
using SyvaDex;
using SyvaDex.UFT_Stores;
using static MilaBex.PriceConvertor;
using DevExpress.Mvvm;
using System.Runtime.InteropServices;

namespace SyvaDex
{
    /// <summary>
    /// Each setter returns early when the new value equals the old one, so bindings hear only of
    /// real changes. IsLineReassign and IsUnderLineReassign choose the mode, and with both false
    /// whole baskets are reassigned.
    /// </summary>
    public sealed class ReassignBluViewModel : BaseWinViewModel
    {
        #region Fields
        /// <summary>
        /// Set only by SetWindow; every reassign path reads its grids or uses it to own messages
        /// and to close, so SetWindow must run before either command fires.
        /// </summary>
        private ReassignBLUWin reassignWindow;
        private RelayCommand reassignBasketCommand;
        private RelayCommand checkStateInverseCommand;
        /// <summary>
        /// Shared by both LoadItems overloads to skip rows already loaded; only the keys matter,
        /// since every value added is 0.
        /// </summary>
        private Dictionary<string, int> reassignMap;
        private bool lineCheck;
        private bool sublineCheck;
        private string selectedUser;
        private ObservableCollection<BluBookItem> basketList;
        private ObservableCollection<LineBookItem> basketLineList;
        private ObservableCollection<LineBookItem> selectedLineItems;
        private bool lineVisible;
        private bool sblineVisible;
        private LineBookItem selectedLineItem;
        private string title = x.cor(-184545353);
        private bool bskVisible = true;
        #endregion

        #region UI Events

        public RelayCommand cmdReassignBasket 
        {
            get => reassignBasketCommand;
            set
            {
                if (object.Equals(reassignBasketCommand, value))
                    return;
                reassignBasketCommand = value;
                OnPropertyChanged(x.cor(-184434640));
            }
        }

        public RelayCommand cmdCheckstateInvers
        {
            get => checkStateInverseCommand;
            set 
            {
                if (object.Equals(checkStateInverseCommand, value))
                    return;
                checkStateInverseCommand = value;
                OnPropertyChanged(x.cor(-184396220));
            }
        }
        #endregion

        #region Properties
        public Dictionary<string, int> ReassignMap
        {
            get => reassignMap;
            set
            {
                if (object.Equals(reassignMap, value))
                    return;
                reassignMap = value;
                OnPropertyChanged(x.cor(-184545500));
            }
        }

        /// <summary>
        /// Read straight from the login user list in NorenStores; the setter stores nothing and
        /// only raises a change notification when a different list is passed, so bindings read the
        /// store again.
        /// </summary>
        public ObservableCollection<string> EnabledUser
        {
            get => NorenStores.userData.get_LoginUserList();
            set 
            {
                if (object.Equals(EnabledUser, value))
                    return;
                OnPropertyChanged(x.cor(-184318834));
            }
        }

        public string WindowTitle
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                    return;
                title = value;
                OnPropertyChanged(x.cor(-184318350));
            }
        }

        /// <summary>
        /// When true, Reassign takes the line path even if IsUnderLineReassign is also true.
        /// </summary>
        public bool IsLineReassign
        {
            get => lineCheck;
            set
            {
                if (lineCheck == value)
                    return;
                lineCheck = value;
                OnPropertyChanged(x.cor(-184545482));
            }
        }

        public bool IsUnderLineReassign
        {
            get => sublineCheck;
            set 
            {
                if (sublineCheck == value)
                    return;
                sublineCheck = value;
                OnPropertyChanged(x.cor(-184546083));
            }
        }

        public string SelectedUser
        {
            get => selectedUser;
            set
            {
                if (string.Equals(selectedUser, value, StringComparison.Ordinal))
                    return;
                selectedUser = value;
                OnPropertyChanged(x.cor(-184318832));
            }
        }

        public ObservableCollection<BluBookItem> ReassignBasketList
        {
            get => basketList;
            set 
            {
                if (object.Equals(basketList, value))
                    return;
                basketList = value;
                OnPropertyChanged(x.cor(-184546073));
            }
        }

        public ObservableCollection<LineBookItem> ReassignBasketLineList
        {
            get => basketLineList;
            set 
            {
                if (object.Equals(basketLineList, value))
                    return;
                basketLineList = value;
                OnPropertyChanged(x.cor(-184546162));
            }
        }

        public ObservableCollection<LineBookItem> SelectedLineItems
        {
            get => selectedLineItems;
            set
            {
                if (object.Equals(selectedLineItems, value))
                    return;
                selectedLineItems = value;
                OnPropertyChanged(x.cor(-184447891));
            }
        }

        public bool EnabledBasket
        {
            get => bskVisible;
            set 
            {
                if (bskVisible == value)
                    return;
                bskVisible = value;
                OnPropertyChanged(x.cor(-184546131));
            }
        }

        public bool EnabledBasketLine
        {
            get => lineVisible;
            set
            {
                if (lineVisible == value)
                    return;
                lineVisible = value;
                OnPropertyChanged(x.cor(-184546127));
            }
        }

        public bool EnableUnderline
        {
            get => sblineVisible;
            set 
            {
                if (sblineVisible == value)
                    return;
                sblineVisible = value;
                OnPropertyChanged(x.cor(-184546215));
            }
        }

        public LineBookItem SelectedLineItem
        {
            get => selectedLineItem;
            set 
            {
                if (object.Equals(selectedLineItem, value))
                    return;
                selectedLineItem = value;
                OnPropertyChanged(x.cor(-184412812));
            }
        }
        #endregion

        /// <summary>
        /// The collections and the map are created before any LoadItems call, so loading can add to
        /// them without null checks; both commands forward to private handlers.
        /// </summary>
        public ReassignBluViewModel()
        {
            SelectedLineItems = new ObservableCollection<LineBookItem>();
            cmdReassignBasket = new RelayCommand(() => OnReassignCommand());
            cmdCheckstateInvers = new RelayCommand(() => OnCheckStateInverse());
            ReassignMap = new Dictionary<string, int>();
            ReassignBasketLineList = new ObservableCollection<LineBookItem>();
            ReassignBasketList = new ObservableCollection<BluBookItem>();
        }

        public void LoadItems(List<LineBookItem> lineList)
        { 
            string orderkey = string.Empty;
            foreach (var line in lineList)
            { 
                if(line == null) continue;

                if (string.IsNullOrEmpty(line.SubLineOrdId))
                {
                    orderkey = $"{line.BasketOrdId}_{line.LineOrdId}";
                }
                else
                {
                    orderkey = $"{line.BasketOrdId}_{line.LineOrdId}{line.SubLineOrdId}";
                }

                if (!ReassignMap.ContainsKey(orderkey))
                {
                    ReassignBasketLineList.Add(line);
                    ReassignMap.Add(orderkey, 0);
                }
            }
        }

        /// <summary>
        /// Same de-duplication as the line overload, keyed only by BasketOrdId; rows already
        /// present are left as they are.
        /// </summary>
        public void LoadItems(List<BluBookItem> basketList)
        {
            string orderkey = string.Empty;


            foreach (var basket in basketList)
            {
                if (basket == null) continue;

                orderkey = basket.BasketOrdId;

                if (!ReassignMap.ContainsKey(orderkey))
                {
                    ReassignBasketList.Add(basket);
                    ReassignMap.Add(orderkey, 0);
                }
            }
        }

        /// <summary>
        /// Picks exactly one mode in priority order: line, then sub-line, then whole basket.
        /// </summary>
        public void Reassign() //When CmdReassign Button Event Triggered
        {
            if (IsLineReassign)
            {
                ReassignLines();
                return;
            }
            
            if (IsUnderLineReassign)
            {
                ReassignSubLines();
                return;
            }

            ReassignBaskets();
        }

        /// <summary>
        /// Sends a sub-line owner change for every checked row in ReassignBasketLineList, including
        /// rows a grid filter may hide, since it walks the list itself. isModified stays true only
        /// if no request went out, and that choice decides the final message.
        /// </summary>
        public void ReassignSubLines()
        {
            OmsProtos.BasketOrderParams request;
            string emsg = string.Empty;
            bool isModified = true;

            ObservableCollection<LineBookItem> removeList = new ObservableCollection<LineBookItem>();

            // Nothing is sent without a target user; the warning returns before any row is
            // touched.
            if (string.IsNullOrEmpty(SelectedUser))
            {
                UFT_Helper.ShowMessageBox(reassignWindow, x.cor(-184317225), x.cor(-184415807));
                return;
            }

            // Iterates a copy so the list is not changed while it is being enumerated; sent rows
            // are removed afterwards through removeList.
            foreach (LineBookItem line in ReassignBasketLineList.ToList())
            {
                if (line != null && line.bChkState)
                {
                    ScripData scrip = null;
                    long NsecsClient = 0;
                    long timeSecond = 0;

                    // A row without scrip info is logged and skipped, and emsg keeps only the
                    // latest such message.
                    if (line.ScripInfo == null)
                    {
                        string scripMsg = $"Unable To Find ScripInfo {line.ExchSeg} {line.TradSym} , Try Reappend";
                        emsg = string.Format(scripMsg);
                        UFT_Helper.ShowLogMessage(emsg, string.Empty);
                    }
                    else
                    {
                        scrip = line.ScripInfo.ScripInfo;

                        if (scrip != null)
                        {
                            request = new OmsProtos.BasketOrderParams();

                            timeSecond = DateTimeOffset.Now.ToUnixTimeSeconds();
                            NsecsClient = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                            // Keeps the digits of the millisecond clock that go past the length of
                            // the seconds value and scales them to nanoseconds. With a 10-digit
                            // seconds value and a millisecond string ending in 045, the substring
                            // is 045, which parses to 45 and becomes 45000000.
                            NsecsClient = long.Parse(NsecsClient.ToString().Substring(timeSecond.ToString().Length)) * 1000000;

                            request.OrdSrc = x.cor(-184317505);
                            request.QtyToFill = line.Qtytofill;
                            request.PriceToFill = ConvertRupeesToPaisa(line.PriceTofill, scrip);
                            request.AcctId = line.AccId;
                            request.UserId = line.UserId;
                            request.BasketOrderId = ulong.Parse(line.BasketOrdId);
                            request.LineOrderId = ulong.Parse(line.LineOrdId);
                            // ulong.Parse throws for a null, empty or non-numeric id, which ends
                            // the whole loop after any earlier requests have already been sent.
                            request.SubLineOrderId = ulong.Parse(line.SubLineOrdId);
                            request.SubLineOwnerUserId = SelectedUser;
                            request.ExecutionMode = x.cor(-184415442);
                            request.PriceType = line.PriceType;
                            request.NorenTimeStamp = (ulong)timeSecond;
                            request.NorenNsecs = (ulong)NsecsClient;

                            // Replies go to OnSubLineActionReply; the row counts as done as soon
                            // as the request is sent, not when a reply arrives.
                            BluOrdBroker.BluModifyBasketSubLineAssignedUser(NorenStores.NorenBlu_Handler.OnSubLineActionReply,request);
                            // Updates the stored next-order quantity and price under the parent
                            // line key; the basket path passes true where this passes false.
                            NorenStores.bluStore.SetQtyPriceForNextOrder(x.cor(-184546193) + line.BasketOrdId + x.cor(-184318481) + line.LineOrdId,false,false);

                            isModified = false;
                            removeList.Add(line);
                        }                        
                    }
                }
            }

            foreach (LineBookItem line in removeList)
            {
                ReassignBasketLineList.Remove(line);
            }

            // Only one outcome applies: nothing was sent, or some rows hit a scrip error, or the
            // run was clean and the window closes once no line rows remain.
            if (isModified)
            {
                UFT_Helper.ShowMessageBox(reassignWindow, x.cor(-184319985), x.cor(-184546273));
            }
            else if (!string.IsNullOrEmpty(emsg))
            {
                UFT_Helper.ShowMessageBox(reassignWindow, x.cor(-184319985), emsg);
            }
            else if (ReassignBasketLineList.Count == 0)
            {
                reassignWindow.Close();
            }
        }

        /// <summary>
        /// Same flow as ReassignSubLines, but sets the line owner and walks
        /// grdBasketLines.VisibleItems, so checked rows hidden by a grid filter are not sent.
        /// </summary>
        public void ReassignLines()
        {
            OmsProtos.BasketOrderParams request;
            string emsg = string.Empty;
            bool isModified = true;

            ObservableCollection<LineBookItem> removeList = new ObservableCollection<LineBookItem>();

            if (string.IsNullOrEmpty(SelectedUser))
            {
                UFT_Helper.ShowMessageBox(reassignWindow, x.cor(-184317225), x.cor(-184415807));
                return;
            }

            foreach (LineBookItem line in reassignWindow.grdBasketLines.VisibleItems)
            {
                if (line != null && line.bChkState)
                {
                    ScripData scrip = null;
                    long NsecsClient = 0;
                    long timeSecond = 0;

                    if (line.ScripInfo == null)
                    {
                        string scripMsg = $"Unable To Find ScripInfo {line.ExchSeg} {line.TradSym} , Try Reappend";
                        emsg = string.Format(scripMsg);
                        UFT_Helper.ShowLogMessage(emsg, string.Empty);
                    }
                    else
                    {
                        scrip = line.ScripInfo.ScripInfo;

                        if (scrip != null)
                        {
                            request = new OmsProtos.BasketOrderParams();

                            timeSecond = DateTimeOffset.Now.ToUnixTimeSeconds();
                            NsecsClient = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                            NsecsClient = long.Parse(NsecsClient.ToString().Substring(timeSecond.ToString().Length)) * 1000000;

                            request.OrdSrc = x.cor(-184317505);
                            request.QtyToFill = line.Qtytofill;
                            request.PriceToFill = ConvertRupeesToPaisa(line.PriceTofill, scrip);
                            request.AcctId = line.AccId;
                            request.UserId = line.UserId;
                            request.BasketOrderId = ulong.Parse(line.BasketOrdId);
                            // LineOwnerUserId, not SubLineOwnerUserId, is what sets this request
                            // apart from the sub-line one, and no sub-line id is parsed here.
                            request.LineOwnerUserId = SelectedUser.ToString();
                            request.LineOrderId = ulong.Parse(line.LineOrdId);
                            request.ExecutionMode = x.cor(-184415442);
                            request.PriceType = line.PriceType;
                            request.NorenTimeStamp = (ulong)timeSecond;
                            request.NorenNsecs = (ulong)NsecsClient;

                            BluOrdBroker.BluModifyBasketLineAssignedUser(NorenStores.NorenBlu_Handler.OnReassignReply,
                           request);

                            NorenStores.bluStore.SetQtyPriceForNextOrder(x.cor(-184545846) + line.BasketOrdId + x.cor(-184318481) + line.LineOrdId,false,false);

                            isModified = false;
                            removeList.Add(line);
                        }
                    }
                }
            }

            foreach (LineBookItem line in removeList)
            {
                ReassignBasketLineList.Remove(line);
            }

            if (isModified)
            {
                UFT_Helper.ShowMessageBox(reassignWindow, x.cor(-184319985), x.cor(-184545817));
            }
            else if (!string.IsNullOrEmpty(emsg))
            {
                UFT_Helper.ShowMessageBox(reassignWindow, x.cor(-184319985), emsg);
            }
            else if (ReassignBasketLineList.Count == 0)
            {
                reassignWindow.Close();
            }
        }

        /// <summary>
        /// Sends an owner change for every visible basket row; unlike the line paths it ignores
        /// check state and removes no rows. Any scrip error keeps the window open with the latest
        /// message; otherwise the window closes, even if no basket was visible.
        /// </summary>
        public void ReassignBaskets()
        {
            OmsProtos.BasketOrderParams request;
            string emsg = string.Empty;

            if (string.IsNullOrEmpty(SelectedUser))
            {
                UFT_Helper.ShowMessageBox(reassignWindow, x.cor(-184317225), x.cor(-184415807));
                return;
            }

            foreach (BluBookItem bsk in reassignWindow.grdBasket.VisibleItems)
            {
                if (bsk != null)
                {
                    ScripData scrip = null;
                    long NsecsClient = 0;
                    long timeSecond = 0;

                    if (bsk.ScripInfo == null)
                    {
                        string scripMsg = $"Unable To Find ScripInfo {bsk.ExchSeg} {bsk.TradSym} , Try Reappend";
                        emsg = string.Format(scripMsg);
                        UFT_Helper.ShowLogMessage(emsg, string.Empty);
                    }
                    else
                    {
                        scrip = bsk.ScripInfo.ScripInfo;

                        if (scrip != null)
                        {
                            request = new OmsProtos.BasketOrderParams();

                            timeSecond = DateTimeOffset.Now.ToUnixTimeSeconds();
                            NsecsClient = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                            NsecsClient = long.Parse(NsecsClient.ToString().Substring(timeSecond.ToString().Length)) * 1000000;

                            // For one exchange segment the symbol comes from the scrip's unique
                            // key and the segment is sent as well; for all others the scrip's
                            // trading symbol is used.
                            if (bsk.ExchSeg == x.cor(-184318552))
                            {
                                request.TradingSymbol = bsk.ScripInfo.ScripInfo.UniqueKey;
                                request.Segment = bsk.Segment;
                            }
                            else
                            {
                                request.TradingSymbol = bsk.ScripInfo.Trading_Symbol;
                            }

                            request.ExchSeg = bsk.ExchSeg;
                            // Maps the basket's side code to the protocol's side code; any value
                            // other than the one compared maps to the second code.
                            request.TransType = bsk.TransType == x.cor(-184318925) ? x.cor(-184309645) : x.cor(-184309637);
                            request.PriceType = bsk.PriceType.ToString();
                            request.OrdSrc = x.cor(-184317505);
                            request.BasketOrderId = ulong.Parse(bsk.BasketOrdId);
                            // The quantity goes through GetActualQty with the scrip, while the
                            // line paths send Qtytofill unchanged.
                            request.QtyToFill = UFT_Convertor.GetActualQty(bsk.Qtytofill, scrip);
                            request.BasketInitiatorUserId = bsk.BktInitiatorUserId;
                            request.AcctId = bsk.AccId;
                            request.UserId = bsk.UserId;
                            request.BasketOwnerUserId = SelectedUser.ToString();
                            request.OrdRemarks = bsk.OrdRemarks;
                            request.ClOrdId = bsk.ClOrdId;
                            request.OrgClOrdId = bsk.OrgClOrdId;
                            request.NorenTimeStamp = (ulong)timeSecond;
                            request.NorenNsecs = (ulong)NsecsClient;
                            request.OrdDuration = bsk.OrderDur.ToString();
                            request.BasketLogic = bsk.BasketLogic;

                            // A zero price is not converted, so PriceToFill keeps the request's
                            // default.
                            if (bsk.PriceTofill != 0)
                            {
                                request.PriceToFill = ConvertRupeesToPaisa(bsk.PriceTofill, scrip);
                            }

                            BluOrdBroker.BluModifyBasketAssignedUser(NorenStores.NorenBlu_Handler.OnReassignReply,request);
                            NorenStores.bluStore.SetQtyPriceForNextOrder(x.cor(-184432871) + bsk.BasketOrdId,true,false);
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(emsg))
            {
                UFT_Helper.ShowMessageBox(reassignWindow, x.cor(-184319985), emsg);
            }
            else
            {
                reassignWindow.Close();
            }
        }

        public void SetWindow(ReassignBLUWin _window)
        {
            reassignWindow = _window;
        }

        /// <summary>
        /// Acts only in line or sub-line mode, and marks every loaded row as checked, whether or
        /// not the grid shows it.
        /// </summary>
        public void CheckAllLines()
        {
            if (!IsLineReassign && !IsUnderLineReassign)
            {
                return;
            }

            if (ReassignBasketLineList == null)
            {
                return;
            }

            foreach (var bsklinedet in ReassignBasketLineList)
            {
                bsklinedet.bChkState = true;
            }
        }

        /// <summary>
        /// Flips the check state of each row selected in the grid, so a selection mixing checked
        /// and unchecked rows swaps both.
        /// </summary>
        void InvertSelectedLines()
        {
            if (!IsLineReassign && !IsUnderLineReassign)
            {
                return;
            }

            if (ReassignBasketLineList == null || SelectedLineItems == null)
            {
                return;
            }

            foreach (var item in SelectedLineItems)
            {
                item.bChkState = !item.bChkState;
            }
        }

        void OnReassignCommand()
        {
            Reassign();
        }

        void OnCheckStateInverse()
        {
            InvertSelectedLines();
        }
    }

    internal sealed partial class ReconcileHelper
    {
        #region Fields
        //status window key: main cammand
        private Dictionary<string, Action> reconcileStatus;
        //status mainkey:  subcommand
        private Dictionary<string, Action> reconcilesSubStatus;
        /// <summary>
        /// Created on the first StartReconcile and reused after that; UpdateStatus uses it, so
        /// StartReconcile must run before RemoveSubStatus or UpdateStatus.
        /// </summary>
        private UFT_Windows.Tools.ReconcileStatusWin reconcileWin;//Status Window
        /// <summary>
        /// Reset to 0 each time a new sub-step is dispatched.
        /// </summary>
        public long recocnileTimeStamp = 0;
        /// <summary>
        /// When true, the order and trade recovery requests resume from the last recorded order and
        /// fill points instead of 0; it is cleared when a run finishes.
        /// </summary>
        public bool isRetainOrderId;
        #endregion

        #region Contructors

        public ReconcileHelper()
        {
            reconcilesSubStatus = new Dictionary<string, Action>();
            reconcileStatus = new Dictionary<string, Action>();
        }
        #endregion

        #region MethodsP
        /// <summary>
        /// Rebuilds the sub-step table from the enabled roles, fires the live basket fetches and
        /// every registered main action, then opens the status window and starts the first
        /// sub-step. reconcileStatus is not cleared, so its main actions run again on each start.
        /// </summary>
        public void StartReconcile()
        {
            if (reconcileWin == null)
                reconcileWin = new UFT_Windows.Tools.ReconcileStatusWin();

            reconcilesSubStatus.Clear();
            if (UFT_Helper.IsRoleEnabled(x.cor(-184478126)) || UFT_Helper.IsRoleEnabled(x.cor(-184478086)))
            {
                ulong orderid = 0;
                if (isRetainOrderId)
                    orderid = OrderBookItem.LastOrderUpdatePoint;

                // The request counter is incremented inside the lambda, so it advances when the
                // step is dispatched, not when it is queued.
                reconcilesSubStatus.Add(x.cor(-184455432)  , () => ReqBroker.Send_Order_RecoveryReq(NorenStores.NorenUFT_Handler.OnOrdGetAllUserOrders,
                OrdersStore.OrderRecoveryReqNo = OrdersStore.OrderRecoveryReqNo + 1,NorenStores.NorenUFT_Handler.safOrdBatchProcessor.SetReqNumber,orderid));
            }
            
            if (UFT_Helper.IsRoleEnabled(x.cor(-184478098)))
            {
                ulong tradeid = 0;
                if (isRetainOrderId)
                    tradeid = FillBookItem.LastFillPoint;

                reconcilesSubStatus.Add(x.cor(-184455537), () => ReqBroker.Send_Trade_RecoveryReq(NorenStores.NorenUFT_Handler.OnOrdGetAllUserTrades,
                TradesStore.TradeRecoveryReqNo = TradesStore.TradeRecoveryReqNo + 1,NorenStores.NorenUFT_Handler.safTrdBatchProcessor.SetReqNumber,tradeid));
            }
            
            if (UFT_Helper.IsRoleEnabled(x.cor(-184455534)))
                reconcilesSubStatus.Add(x.cor(-184455517), () => ReqBroker.Send_OFSOrder_RecoveryReq());

            LiveOrders();
            foreach (var element in reconcileStatus)
            {
                element.Value?.Invoke();
            }

            reconcileWin.OpenReconcileStatus();
            UpdateStatus();
        }

        /// <summary>
        /// When both conditions hold, BluGetGlobalPauseRequest1 runs only once, because
        /// LiveConnection guards the second call.
        /// </summary>
        void LiveOrders()
        {
            // Records whether the first role has already sent the global pause request.
            bool LiveConnection = false;
            if (UFT_Helper.IsRoleEnabled(x.cor(-184413480)))
            {
                LiveConnection = true;
                NorenStores.bluStore.BluOrdPendingBaskGet();
                NorenStores.bluStore.BluGetGlobalPauseRequest1();
            }
            if (UFT_Helper.IsRoleEnabled(x.cor(-184458093)))
            {
                NorenStores.bluStore.BluOrdPendingLineGet();
                if (!LiveConnection)
                    NorenStores.bluStore.BluGetGlobalPauseRequest1();
            }
        }

        /// <summary>
        /// Ignores an empty key or a null action; the first action added for a key is kept and
        /// later ones are dropped.
        /// </summary>
        public void AddReconcileStatus(Action reconactions, string reconstatus)
        {
            if (string.IsNullOrEmpty(reconstatus)
                || reconactions is null)
                return;

            if (!reconcileStatus.ContainsKey(reconstatus))
                reconcileStatus.Add(reconstatus, reconactions);
        }

        /// <summary>
        /// Same rules as AddReconcileStatus; an added step runs only when UpdateStatus reaches it.
        /// </summary>
        public void AddReconcileSubStatus(Action reconactions, string reconstatus)
        {
            if (string.IsNullOrEmpty(reconstatus)
                || reconactions is null)
                return;

            if (!reconcilesSubStatus.ContainsKey(reconstatus))
                reconcilesSubStatus.Add(reconstatus, reconactions);
        }

        /// <summary>
        /// Called when a step completes; UpdateStatus runs only if the key was still pending, so a
        /// repeated or unknown key cannot advance the chain twice.
        /// </summary>
        public void RemoveSubStatus(string RcvCmd)
        {
            if (reconcilesSubStatus.ContainsKey(RcvCmd))
            {
                reconcilesSubStatus.Remove(RcvCmd);
                UpdateStatus();
            }
        }

        /// <summary>
        /// Status Window Update Based on SubCmd keys
        /// </summary>
        public void UpdateStatus()
        {
            // An empty table means every step has finished: the app is marked Finished, the event
            // is logged, and isRetainOrderId is reset so the next run starts from 0 unless it is
            // set again.
            if (reconcilesSubStatus.Count == 0)
            {
                NorenStores.SetAppStatus(MilaBex.NorenConstants.AppStatus.Finished);

                NotifyManager.NotifyLog(x.cor(-184545892), false);

                UFT_Helper.ShowLogMessage(x.cor(-184545892), string.Empty);
                isRetainOrderId = false;

                reconcileWin.StatusViewModel.Update_Reconcile_Status();
                return;
            }

            // Dispatches only the first entry the dictionary enumerates; the next one runs when
            // RemoveSubStatus removes this key.
            var disp = reconcilesSubStatus.First();
            var action = disp.Value;
            
            recocnileTimeStamp = 0;

            reconcileWin.StatusViewModel.Update_Reconcile_Status(disp.Key);
            action?.Invoke();
        }
        #endregion
    }
}
