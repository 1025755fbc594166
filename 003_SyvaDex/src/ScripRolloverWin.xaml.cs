/*
 * Lists market-watch subscriptions whose previous trading symbols need rolling over, pairs each
 * one with a replacement contract, and lets the user apply or delete the checked rollovers. The
 * window creates its view model with a reference to itself. The view model reads
 * MarketWatchStore's previous-symbol dictionary, resolves new contracts through ScripsStore, and
 * persists changes with SaveFeedAndSubscriptionDicts. The confirm view shows first; DoContinue
 * hides it, resizes the window and fills the list. The other commands then apply or delete rows
 * and close the window once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MilaBex;
using SyvaDex.UFT_Stores;
using SyreVex;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ScripRolloverWin.xaml
    /// </summary>
    public sealed partial class ScripRolloverWin : WindowBase
    {
        private ScripRolloverWinVmodel _vmodel;

        public ScripRolloverWin()
        {
            InitializeComponent();
            // The same instance goes into the field and the DataContext, so XAML bindings and code
            // act on one view model.
            base.DataContext = _vmodel = new ScripRolloverWinVmodel(this);
        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
        }
    }

    public sealed class ScripRolloverWinVmodel : BaseWinViewModel
    {
        private RelayCommand _cmdContinue, _cmdDelete, _cmdConfrmRollover;
        private ObservableCollectionCore<RolleOverItem> _srcRollOverItems;
        private bool _bShowConfirm;
        /// <summary>
        /// Kept so the view model can own message boxes, resize the window and close it.
        /// </summary>
        private ScripRolloverWin _sobjWndw;

        public ScripRolloverWinVmodel(ScripRolloverWin w)
        {
            // Starts true so the confirmation view shows first; DoContinue switches it off.
            _bShowConfirm = true;
            _sobjWndw = w;

            // The wiring is crossed relative to the names: cmdContinue applies rollovers through
            // DoConfrmRollover, while cmdConfrmRollover runs DoContinue (prompt, resize,
            // populate).
            this.cmdContinue = new RelayCommand(new Action(DoConfrmRollover));
            this.cmdDelete = new RelayCommand(new Action(DoDelete));
            this.cmdConfrmRollover = new RelayCommand(new Action(DoContinue));
            this.srcScripsToRollOver = new ObservableCollectionCore<RolleOverItem>();
        }

        public RelayCommand cmdContinue
        {
            get { return _cmdContinue; }
            set { if (object.Equals(_cmdContinue, value)) return; _cmdContinue = value; this.OnPropertyChanged(); }
        }

        public RelayCommand cmdDelete
        {
            get { return _cmdDelete; }
            set { if (object.Equals(_cmdDelete, value)) return; _cmdDelete = value; this.OnPropertyChanged(); }
        }

        public RelayCommand cmdConfrmRollover
        {
            get { return _cmdConfrmRollover; }
            set { if (object.Equals(_cmdConfrmRollover, value)) return; _cmdConfrmRollover = value; this.OnPropertyChanged(); }
        }

        public bool bShowConfirm
        {
            get { return _bShowConfirm; }
            set { if (_bShowConfirm == value) return; _bShowConfirm = value; this.OnPropertyChanged(); }
        }

        public ObservableCollectionCore<RolleOverItem> srcScripsToRollOver 
        {
            get { return _srcRollOverItems; }
            set { if (object.Equals(_srcRollOverItems, value)) return; _srcRollOverItems = value; this.OnPropertyChanged(); }
        }

        internal void PopulateItems()
        {
            // Already populated, so a repeat call adds no duplicate rows.
            if (srcScripsToRollOver.Count > 0) return;
            if (MarketWatchStore.SubScriptPrevTrdSymDict.Count <= 0)
            {
                _sobjWndw.Close();
                return;
            }

            // Adds are batched between BeginUpdate and EndUpdate, and each call is guarded by the
            // IsLockUpdate state.
            if (!srcScripsToRollOver.IsLockUpdate) srcScripsToRollOver.BeginUpdate();
            foreach(var item in MarketWatchStore.SubScriptPrevTrdSymDict)
            {
                {
                    bool bTryParseFailed = false;
                    // Keys without '|' are ignored. For "EX|SYM1", the exchange is "EX" and the
                    // old symbol is "SYM1"; parts after a second bar are dropped. The value
                    // entries are joined with strArrMarker and are the same entries
                    // DoConfrmRollover later uses as watch-list keys.
                    if (item.Key.Contains('|'))
                    {
                        var prevTrdSym = item.Key.Split('|');
                        string expiryDates = string.Empty;
                        string subScrips = string.Join(RolleOverItem.strArrMarker, item.Value);
                        var newScrip = TryParseOtherWatchItem(prevTrdSym[0], prevTrdSym[1], ref expiryDates, out bTryParseFailed);
                        // Only flagged failures are skipped. A null result without the flag still
                        // adds a row with no new scrip, which DoConfrmRollover then treats as
                        // skipped.
                        if (bTryParseFailed) continue;
                        srcScripsToRollOver.Add(new RolleOverItem(prevTrdSym[0], prevTrdSym[1], newScrip, expiryDates, subScrips));
                        continue;
                    }
                }
            }
            if (srcScripsToRollOver.IsLockUpdate) srcScripsToRollOver.EndUpdate();

            // Nothing could be resolved, so the dictionaries are saved and the window closes.
            if (srcScripsToRollOver.Count == 0)
            {
                MarketWatchStore.SaveFeedAndSubscriptionDicts();
                _sobjWndw.Close();
                return;
            }
        }

        /// <summary>
        /// Returns the replacement contract for one old symbol, or null. The out flag marks spread
        /// symbols with no CE/PE marker and events-feed symbols, which the caller drops;
        /// expiryDates is filled only on the ordinary exchange path.
        /// </summary>
        private MarketWatchItem TryParseOtherWatchItem(string exch, string prevTrdSym, ref string expiryDates, out bool bSpreadOrExchNotFound)
        {
            bSpreadOrExchNotFound = false;
            if (string.IsNullOrEmpty(exch) || string.IsNullOrEmpty(prevTrdSym)) return null;
            if(exch == AppConstants.SpreadFeedType)
            {
                // Replace swaps every "CE " occurrence, so "X CE 100" becomes "X PE 100". Without
                // either marker the flag is set, but the lookup still runs and the caller discards
                // it.
                if(prevTrdSym.Contains("CE "))
                    prevTrdSym = prevTrdSym.Replace("CE ", "PE ");
                else if (prevTrdSym.Contains("PE "))
                    prevTrdSym = prevTrdSym.Replace("PE ", "CE ");
                else
                    bSpreadOrExchNotFound = true;
                return ScripsStore.GetByTradingSymbol(exch, prevTrdSym);
            }
            else if(exch == AppConstants.EventsFeedType)
            {
                bSpreadOrExchNotFound = true;
                return null;
            }
            // Uses the same "exchange|symbol" key form as SubScriptPrevTrdSymDict.
            string contKey = exch + "|" + prevTrdSym;
            if (!MarketWatchStore.PrevToNewScrip_Dict.ContainsKey(contKey)) return null;
            var mws = MarketWatchStore.PrevToNewScrip_Dict[contKey];
            // The strike goes to the lookup as text, built with ToString.
            var mw = ScripsStore.GetContractItem(exch, mws.SymbolName, mws.InstrumentName, mws.OptionType, mws.StrikePrice.ToString());
            if (mw != null)
            {
                // Produces display text such as "oldExpiry -> newExpiry".
                expiryDates = mws.ExpiryDate + " -> " + mw.ExpiryDate;
                return mw;
            }
            return null;
        }

        private void DoContinue()
        {
            // Proceeds only when the message box returns 1.
            if (UFT_Helper.ShowMessageBox(_sobjWndw, AppConstants.AppTitle, "You might loose data on your order book" + AppConstants.NewLine +
                "Continue?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) != 1) return;

            bShowConfirm = false;
            _sobjWndw.Width = 900;
            _sobjWndw.Height = 450;
            _sobjWndw.SizeToContent = SizeToContent.Manual;
            PopulateItems();
        }

        private void DoConfrmRollover()
        {
            if (srcScripsToRollOver.Count == 0)
            {
                _sobjWndw.Close();
                return;
            }

            bool bChkBoxChkd = false;
            List<RolleOverItem> srcRemoveThese = new List<RolleOverItem>();
            List<string> lstSkipScrips = new List<string>();
            foreach (RolleOverItem item in srcScripsToRollOver)
            {
                // Rows that are unchecked or have no new scrip are recorded as "exchange|symbol"
                // keys to leave out.
                if (!item.CheckState || item.NewScrip == null) lstSkipScrips.Add(item.Exch + "|" + item.PrevTrdSym);
            }

            // Differing counts mean at least one row will be applied, which sets the flag tested
            // after the apply loop.
            if (lstSkipScrips.Count != srcScripsToRollOver.Count)
            {
                bChkBoxChkd = true;
                if (UFT_Helper.ShowMessageBox(_sobjWndw, AppConstants.AppTitle, "There are Un-confirmed Scip rollovers" + AppConstants.NewLine +
                    "Do you want to apply all?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) != 1) return;
            }

            Dictionary<string, List<string>> dictWatchScrips = new Dictionary<string, List<string>>();
            foreach (string strWatch in MarketWatchStore.SavedWatchLists)
            {
                if (string.IsNullOrEmpty(strWatch)) continue;
                Dictionary<string, List<string>> dictWatch = null;
                // Each saved string deserializes to a dictionary, and only its first pair (watch
                // name to scrip keys) is used. TryAdd keeps the first list when a name repeats.
                UFT_Helper.TryDeserailizeString<Dictionary<string, List<string>>>(strWatch, ref dictWatch);
                if (dictWatch == null || dictWatch.Count == 0) continue;
                var watchPair = dictWatch.First();
                dictWatchScrips.TryAdd(watchPair.Key, watchPair.Value);
                if (watchPair.Value.Count > 0)
                {
                    // This edits the same list object stored in dictWatchScrips. Positions found
                    // later are therefore indexes within the filtered list.
                    foreach (string skipScrip in lstSkipScrips) watchPair.Value.Remove(skipScrip);
                }
            }

            foreach (RolleOverItem item in srcScripsToRollOver)
            {
                if(item.CheckState && item.NewScrip != null)
                {
                    var oldSubScrip = item.Exch + "|" + item.PrevTrdSym;
                    if (!MarketWatchStore.SubScriptPrevTrdSymDict.ContainsKey(oldSubScrip)) continue;
                    foreach (string mw in MarketWatchStore.SubScriptPrevTrdSymDict[oldSubScrip])
                    {
                        int pos = -1;
                        // pos stays -1 when the watch name is unknown or the old key is not in its
                        // list.
                        if (dictWatchScrips.TryGetValue(mw, out List<string> lstWatchScrips) && lstWatchScrips != null) pos = lstWatchScrips.IndexOf(oldSubScrip);
                        MarketWatchStore.TryRemoveSubScript(mw, item.Exch + "|" + item.NewTrdSym, false, false, false, pos);
                    }
                    
                    srcRemoveThese.Add(item);
                }
            }

            // Reached only when no row qualified. The apply loop then changed nothing, so the rows
            // stay and an info message is shown.
            if(!bChkBoxChkd)
            {
                UFT_Helper.ShowMessageBox(_sobjWndw, AppConstants.AppTitle, "One or more scrips were not confirmed for roll over!" + AppConstants.NewLine +
                    "Confirm the rollovers, Click - 'No' to un-check all.", NorenConstants.IconType.Info);
                return;
            }

            // Rows are removed after the loop, because changing a collection during foreach
            // throws.
            foreach (var item in srcRemoveThese) srcScripsToRollOver.Remove(item);
            MarketWatchStore.SaveFeedAndSubscriptionDicts();

            if (srcScripsToRollOver.Count == 0)
            {
                _sobjWndw.Close();
                return;
            }
        }

        private void DoDelete()
        {
            if(srcScripsToRollOver.Count == 0)
            {
                _sobjWndw.Close();
                return;
            }

            // check if atleast one checkbox is checked, flag it.
            // prompt to confirm delete.
            // iterate thru. list, remove all the checked items.
            // refresh and save feed and subscript
            // check if list is 0, if it is, then close the window

            bool bChkBoxChkd = false;
            List<RolleOverItem> srcRemoveThese = new List<RolleOverItem>();
            foreach(RolleOverItem roItem in srcScripsToRollOver)
            {
                if(roItem.CheckState)
                {
                    // The prompt appears once, on the first checked row. Declining returns before
                    // anything is removed.
                    if(!bChkBoxChkd)
                    {
                        bChkBoxChkd = true;
                        if (UFT_Helper.ShowMessageBox(_sobjWndw, AppConstants.AppTitle, "You might loose data on your order book" + AppConstants.NewLine +
                            "Continue?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) != 1) return;
                    }
                    // Collected here and removed after the loop, because removing during
                    // enumeration would throw.
                    srcRemoveThese.Add(roItem);
                }
            }

            if (!bChkBoxChkd)
            {
                UFT_Helper.ShowMessageBox(_sobjWndw, AppConstants.AppTitle, "Check atleast one scrip to delete from the list!", NorenConstants.IconType.Info);
                return;
            }
            
            // Removes the checked rows from the list, then saves the feed and subscription
            // dictionaries.
            foreach(var item in srcRemoveThese) srcScripsToRollOver.Remove(item);
            MarketWatchStore.SaveFeedAndSubscriptionDicts();

            if (srcScripsToRollOver.Count == 0)
            {
                _sobjWndw.Close();
                return;
            }
        }

    }
}
