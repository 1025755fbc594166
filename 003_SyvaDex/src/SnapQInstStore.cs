/*
 * Keeps a bounded pool of snap quote windows, each under a name made from a fixed prefix and a
 * number, and shows a row picked in many books in one of them. Handle_NewScripSelected turns the
 * row into a market watch item and then picks a window: the first unpinned one, or the last shown
 * window once the pool is full, or a new window under the next free name. sqWinDict and
 * sqFreeNameList share state, because a name leaves the free list when its window enters the
 * dictionary. SaveSnapQuoteWindows stores the scrips of pinned windows, and
 * RestoreSnapQuoteWindows reopens those windows pinned. The other methods pass position, fill and
 * colour changes on to every window in the dictionary.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using FontAwesome.Sharp;
using Microsoft.Win32;
using MilaBex;
using SyreVex;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;
using Microsoft.Web.WebView2.Wpf;

namespace SyvaDex
{
    public sealed class SnapQInstStore
    {
        private bool cmdPosInfo;
        private bool IsAdmin;
        private SnapQuoteWindow lastWindow;
        private List<string> sqFreeNameList;
        public Dictionary<string, SnapQuoteWindow> sqWinDict;
        public bool ToPinAfterShow;
        /// <summary>
        /// The default of 3 is replaced in the constructor by 6 or 3, depending on the extended
        /// role.
        /// </summary>
        private int numWindows = 3;

        public SnapQInstStore()
        {
            sqWinDict = new Dictionary<string, SnapQuoteWindow>();
            // With the extended role the names run from the prefix plus "1" to the prefix plus
            // "6".
            numWindows = UFT_Helper.IsRoleEnabled(UFTConstants.FEATURE_SNAPQ_EXTENDED) ? 6 : 3;
            cmdPosInfo = UFT_Helper.IsRoleEnabled(UFTConstants.FEATURE_SNAPQ_POSINFO) ? true : false;
            IsAdmin = NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.allow_admin ? true : false;

            sqFreeNameList = new List<string>();
            // The names are added in ascending order, so each new window takes the lowest free
            // number.
            for (int i = 1; i <= numWindows; i++)
            {
                sqFreeNameList.Add(UFTConstants.PREFIX_SNAP_QUOTE + i.ToString());
            }

            // The pin-after-show setting is read only here, so a later change to it is not seen by
            // this instance.
            ToPinAfterShow = NorenStores.settingsStore.GetValue(UFTConstants.USTG_COMMON_SNAPQ_PIN, false);
        }

        public void Handle_NewScripSelected(object[] param)
        {
            if (!UFT_Helper.IsRoleEnabled(UFTConstants.FEATURE_SNAPQ)) { return; }

            MarketWatchItem scrip = null;
            object obj;
            // With no argument, the selected market watch item is used, and the call ends when
            // nothing is selected.
            if (param == null || param.Length == 0)
            {
                obj = UFT_Helper.GetSelMwItem(false);
                if (obj == null) { return; }
            }
            else
            {
                obj = param[0];
            }

            switch (obj)
            {
                case MarketWatchItem mwi:
                    scrip = mwi;
                    break;
                case OrderBookItem obi:
                    scrip = obi.mwItem;
                    break;
                case PositionsItem pi:
                    // A position on an interop exchange with a default segment is shown as its
                    // peer scrip on the interop exchange, found by UniqueKey. Other interop
                    // positions use their own item, and the rest are looked up by symbol.
                    if (NorenStores.userData.InteropExchs.Contains(pi.ExchSeg))
                    {
                        //check and use syn Underlying Scrip instead
                        if (NorenStores.userData.DefaultExchSegs != null && NorenStores.userData.DefaultExchSegs.ContainsKey(pi.ExchSeg))
                        {
                            string synUnd = NorenStores.userData.GetInteropExchange(pi.ExchSeg);
                            scrip = ScripsStore.GetPeerOnExch(pi.UniqueKey, synUnd);
                        }
                        else
                            scrip = pi.mwItem;
                    }
                    else
                        scrip = ScripsStore.GetByTradingSymbol(pi.ExchSeg, pi.TradingSymbol);
                    break;
                case BluBookItem bbi:
                    scrip = bbi.ScripInfo;
                    break;
                case LineBookItem lbi:
                    scrip = lbi.ScripInfo;
                    break;
                case BluSubLineItem blSub:
                    scrip = ScripsStore.GetByTradingSymbol(blSub.ExchSeg, blSub.TradSym);
                    break;
                case FillBookItem fi:
                    scrip = ScripsStore.GetByTradingSymbol(fi.Exchange, fi.TradingSymbol);
                    break;
                case HoldingsItem hi:
                    // A holding prefers its NSE item over its BSE item. With neither, scrip stays
                    // null and the window is still shown.
                    if (hi.NSEmwItem != null)
                    {
                        scrip = ScripsStore.GetByTradingSymbol(hi.NSEmwItem.Exchange, hi.NSEmwItem.Trading_Symbol);
                    }
                    else if (hi.BSEmwItem != null)
                    {
                        scrip = ScripsStore.GetByTradingSymbol(hi.BSEmwItem.Exchange, hi.BSEmwItem.Trading_Symbol);
                    }
                    break;
                case OpChainItem opi:
                    // An option chain row shows the call when the strike is at or below the
                    // underlying's last price, and the put otherwise. For example, strike 100 with
                    // LTP 105 shows the call.
                    scrip = opi.callScrip.ScripInfo.StrikePrice <= opi.callScrip.UndScrip.LTP ? opi.callScrip : opi.putScrip;
                    break;
                case ConstituentItem ci:
                    scrip = ScripsStore.GetByTradingSymbol(ci.Exchange, ci.TrdSym);
                    break;
                default:
                    // Any other row type falls back to the selected market watch item.
                    scrip = UFT_Helper.GetSelMwItem(false);
                    break;
            }

            SnapQuoteWindow anyAvailWindow = null;
            // The first unpinned window in the dictionary's enumeration order is reused.
            foreach (var wnd in sqWinDict)
            {
                if (!wnd.Value.viewModel.bIsPinned) { anyAvailWindow = wnd.Value; break; }
            }
            if (anyAvailWindow == null)
            {
                // When every window is pinned and the pool is full, the last shown window is
                // reused even though it is pinned.
                if (sqWinDict.Count > 0 && sqWinDict.Count == this.numWindows)
                {
                    //reuse lastwindow, when favorites names are exhausted
                    anyAvailWindow = lastWindow;
                }
                else
                {
                    // No free name is left, so nothing is shown.
                    if (sqFreeNameList.Count == 0) { return; }

                    string sFreeName = sqFreeNameList[0];

                    sqFreeNameList.RemoveAt(0);

                    anyAvailWindow = new SnapQuoteWindow(sFreeName);

                    sqWinDict.Add(sFreeName, anyAvailWindow);
                }
            }

            // Remembered as the window to reuse when every window is pinned.
            lastWindow = anyAvailWindow;

            UFT_Invoker.InvokeWindow(anyAvailWindow, false, new object[] { scrip });

            // An unpinned window is pinned through its pin command. A window that is already
            // pinned only has its focus list entry renewed.
            if (ToPinAfterShow)
            {
                if (!anyAvailWindow.viewModel.bIsPinned) { anyAvailWindow.viewModel.OnPinSqClicked(); }
                else UFTFocusAssist.AddRemoveFromList(anyAvailWindow.viewModel.bIsPinned, anyAvailWindow, false);
            }
        }

        internal void SendPosInfo(PositionsItem pi, String netrid, bool remove)
        {
            foreach (var wnd in sqWinDict)
            {
                wnd.Value.viewModel.SetPositionBlock(pi, netrid, remove);
            }
        }

        internal void Handle_PosNetInfo(bool reciveAny)
        {
            foreach (var wnd in sqWinDict)
            {
                wnd.Value.viewModel.Handle_PosNetInfo(reciveAny);
            }
        }

        internal void SaveSnapQuoteWindows()
        {
            // Each entry has the form "name-exchange:token". Only pinned windows that show a scrip
            // add one.
            List<string> sqUniqList = new List<string>();

            String uniq;
            String exch;
            String token;
            String sSQWindowString;

            foreach (var wnd in sqWinDict)
            {
                uniq = String.Empty;
                if (wnd.Value.viewModel.bIsPinned == true)
                {
                    //save to config
                    if (wnd.Value.viewModel.CurrentScrip == null) { continue; }
                    exch = wnd.Value.viewModel.CurrentScrip.Exchange;
                    token = wnd.Value.viewModel.CurrentScrip.Token;
                    uniq = wnd.Value.strUniqId + "-" + exch + ":" + token;
                    sqUniqList.Add(uniq);
                }

                // Every window's position is saved, pinned or not.
                WindowBase.SaveWindowPoints(wnd.Value.strUniqId, wnd.Value.Top, wnd.Value.Left);
            }

            sSQWindowString = String.Empty;
            UFT_Helper.TrySerializeString(sqUniqList, ref sSQWindowString);

            // When serialization yields nothing, the stored list is left as it was.
            if (string.IsNullOrWhiteSpace(sSQWindowString)) { return; }

            NorenStores.settingsStore.SetValue(UFTConstants.USTG_COMMON_SNAPQ_RESTORE, sSQWindowString, string.Empty);
        }

        internal void RestoreSnapQuoteWindows()
        {
            if (!UFT_Helper.IsRoleEnabled(UFTConstants.FEATURE_SNAPQ)) { return; }

            string[] parts;
            SnapQuoteWindow newWindow;

            List<string> lstOut = new List<string>();

            string json_str = NorenStores.settingsStore.GetValue(UFTConstants.USTG_COMMON_SNAPQ_RESTORE, string.Empty);

            if (string.IsNullOrWhiteSpace(json_str)) { return; }

            UFT_Helper.TryDeserailizeString(json_str, ref lstOut);

            if (lstOut == null || lstOut.Count == 0) { return; }

            foreach (var line in lstOut)
            {
                if (string.IsNullOrWhiteSpace(line)) { continue; }

                // Entries that do not split into exactly two parts on '-' are skipped, so a hyphen
                // in the exchange or token would drop that entry.
                parts = line.Split('-');
                if (parts == null || parts.Length != 2) { continue; }

                // A name that is not free already has its window, so it is not opened twice.
                if (!sqFreeNameList.Contains(parts[0])) { continue; } // already opened

                // The ':' goes back to '|' to form the token key, so "NSE:22" becomes "NSE|22".
                MarketWatchItem scrip = ScripsStore.GetByTokenKeyOrDynamic(parts[1].Replace(":", "|"));
                if (scrip == null) { continue; }

                newWindow = new SnapQuoteWindow(parts[0]);

                sqWinDict.Add(parts[0], newWindow);

                sqFreeNameList.Remove(parts[0]);

                // Restored windows start pinned and are registered with the focus list, as a
                // pinned window is.
                newWindow.viewModel.bIsPinned = true;

                lastWindow = newWindow;

                UFT_Invoker.InvokeWindow(newWindow, false, new object[] { scrip });

                UFTFocusAssist.AddRemoveFromList(true, newWindow, true);
            }
        }

        internal void TurnOffDDOM()
        {
            foreach (var wnd in sqWinDict)
            {
                // Passing true turns the depth trading mode off in every window.
                wnd.Value.viewModel.DDOMSwitch(true);
            }
        }

        internal void Handle_AppearanceChanged_BuySellColor(Brush buyBrush, Brush sellBrush)
        {
            foreach (var wnd in sqWinDict)
            {
                // A null brush leaves that colour as it is.
                if (buyBrush != null) { wnd.Value.viewModel.SQBuyColor = buyBrush; }
                if (sellBrush != null) { wnd.Value.viewModel.SQSellColor = sellBrush; }
            }
        }

        internal void SetIndFromUnd(bool enabled)
        {
            foreach (var wnd in sqWinDict)
            {
                wnd.Value.viewModel.bIndSetlFrmUnd = enabled;
            }
        }

        internal void Handle_NewFill(FillBookItem fillBookItem)
        {
            // Fills are passed on only with the position info feature, and a non-admin user sees
            // only their own fills.
            if (!cmdPosInfo || fillBookItem == null || fillBookItem.ScripInfo == null) { return; }

            if (!IsAdmin && NorenStores.userData.LoggedInUser != fillBookItem.User) { return; }

            foreach (var wnd in sqWinDict)
            {
                // A fill reaches only visible windows whose current scrip has the same trading
                // symbol. The timer may be null, so the update is skipped then.
                if (wnd.Value.IsVisible && wnd.Value.viewModel.CurrentScrip != null && wnd.Value.viewModel.CurrentScrip.Trading_Symbol == fillBookItem.ScripInfo.Trading_Symbol)
                {
                    wnd.Value.viewModel.Timer_1?.StackUpdate();
                }
            }
        }


        public void SyreVexHandler(IExtensible protobuf, bool deleted, byte[] bRid, byte[] bUser)
        {
            // The decoded record id is the key the windows use to match a position block.
            Action noParam = delegate
            {
                string Uid = string.Empty;
                if (bRid != null)
                {
                    Uid = Encoding.ASCII.GetString(bRid);
                }

                if (!deleted)
                {
                    // The message is read as a position record, and a live record is sent on for
                    // display.
                    PositionsItem posItem = new PositionsItem(protobuf as OmsProtos.GetPositions, false, false, false, false, false);
                    SendPosInfo(posItem, Uid, false);
                    return;
                }
                else
                {
                    // A deleted record sends no item, with remove set, so windows drop the block
                    // for that id.
                    SendPosInfo(null, Uid, true);
                }
            };
            // Invoke blocks the calling thread until the windows are updated on the UI thread.
            Application.Current.Dispatcher.Invoke(noParam);
        }
    }
}
