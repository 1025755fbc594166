/*
 * Backs a WPF SPAN margin calculator window. Rows of positions are gathered in three ways: by
 * manual scrip selection, by importing a comma-separated text file, or by fetching an account's
 * positions. Each row is stored both in a dictionary under a composite key and in a bound
 * collection. Checked rows are sent as one span calculation request, and the reply's margin
 * components are copied, summed and formatted into status strings. SetSCParentElem must run before
 * most methods, since they read and drive the window's controls through spc. Replies arrive on
 * callbacks that marshal onto the UI thread, and position replies are filtered by request number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;
using Application = System.Windows.Application;


namespace SyvaDex
{
    /// <summary>
    /// Every property setter here returns early when the value is unchanged, so PropertyChanged is
    /// raised only on a real change. Collection-typed properties compare by reference, so refilling
    /// the same collection raises nothing from the setter.
    /// </summary>
    public sealed class SpanCalcViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Starts in client mode. When true, the account comes from the client search box or from
        /// Account; otherwise it comes from Exch_Pcode.
        /// </summary>
        bool isCli = true;
        public bool IsCli
        {
            get => isCli;
            set
            {
                if (isCli == value)
                    return;
                isCli = value;
                OnPropertyChanged("IsCli");
            }
        }

        /// <summary>
        /// The window this model drives. It stays null until SetSCParentElem, and methods that
        /// touch controls assume it has been set.
        /// </summary>
        SpanCalculator spc;

        /// <summary>
        /// Read only in IsQtyValid, where it decides whether an empty Exch_Pcode is rejected
        /// outside client mode.
        /// </summary>
        bool isPro;
        public bool IsPro
        {
            get => isPro;
            set
            {
                if (isPro == value)
                    return;
                isPro = value;
                OnPropertyChanged("IsPro");
            }
        }

        bool isInst;
        public bool IsInst
        {
            get => isInst;
            set
            {
                if (isInst == value)
                    return;
                isInst = value;
                OnPropertyChanged("IsInst");
            }
        }

        /// <summary>
        /// Set once by the constructor from whether the user privilege is INVESTOR.
        /// </summary>
        bool bInvestor;
        public bool bIsInv
        {
            get => bInvestor;
            set
            {
                if (bInvestor == value)
                    return;
                bInvestor = value;
                OnPropertyChanged("bIsInv");
            }
        }

        /// <summary>
        /// Filled from entityStore.GetUnsubscribedClients() in the constructor, and its first entry
        /// becomes the default Exch_Pcode. The same lookup validates account ids read from imported
        /// files.
        /// </summary>
        ObservableCollection<string> exchpcodelist;
        public ObservableCollection<string> ExchPcodeList
        {
            get { return exchpcodelist; }
            set
            {
                if (Equals(exchpcodelist, value))
                    return;
                exchpcodelist = value;
                OnPropertyChanged("ExchPcodeList");
            }
        }
        /// <summary>
        /// Stamped on rows in client mode by AddToSpanGrid(key, fromPos, item). It is set by
        /// LoadAccount and by DoGetPositions, not by the client search box directly.
        /// </summary>
        string account;
        public string Account
        {
            get { return account; }
            set
            {
                if (true == string.Equals(account, value))
                    return;
                account = value;
                OnPropertyChanged("Account");
            }
        }

        /// <summary>
        /// Starts as an empty string. An empty value makes IsQtyValid (with IsPro set) and
        /// DoGetPositions refuse pro-account mode.
        /// </summary>
        string exch_pcode = String.Empty;
        public string Exch_Pcode
        {
            get { return exch_pcode; }
            set
            {
                if (true == string.Equals(exch_pcode, value))
                    return;
                exch_pcode = value;
                OnPropertyChanged("Exch_Pcode");
            }
        }

        /// <summary>
        /// The status strings are written only by onrecv_spanCalcAsync and blanked by the reset and
        /// clear paths. The plain ones come from the reply's overall fields.
        /// </summary>
        string statusSpan;
        public string StatusSpan
        {
            get { return statusSpan; }
            set
            {
                if (string.Equals(statusSpan, value) == true)
                    return;
                statusSpan = value;
                OnPropertyChanged("StatusSpan");
            }
        }
        string statusExposureMargin;
        public string StatusExposureMargin
        {
            get { return statusExposureMargin; }
            set
            {
                if (string.Equals(statusExposureMargin, value) == true)
                    return;
                statusExposureMargin = value;
                OnPropertyChanged("StatusExposureMargin");
            }
        }
        string statusTotalMargin;
        public string StatusTotalMargin
        {
            get { return statusTotalMargin; }
            set
            {
                if (string.Equals(statusTotalMargin, value) == true)
                    return;
                statusTotalMargin = value;
                OnPropertyChanged("StatusTotalMargin");
            }
        }
        string statusTotalAddn;
        public string StatusTotalAddn
        {
            get { return statusTotalAddn; }
            set
            {
                if (string.Equals(statusTotalAddn, value) == true)
                    return;
                statusTotalAddn = value;
                OnPropertyChanged("StatusTotalAddn");
            }
        }
        string statusTotalTender;
        public string StatusTotalTender
        {
            get { return statusTotalTender; }
            set
            {
                if (string.Equals(statusTotalTender, value) == true)
                    return;
                statusTotalTender = value;
                OnPropertyChanged("StatusTotalTender");
            }
        }
        string statusTotalDelivery;
        public string StatusTotalDelivery
        {
            get { return statusTotalDelivery; }
            set
            {
                if (string.Equals(statusTotalDelivery, value) == true)
                    return;
                statusTotalDelivery = value;
                OnPropertyChanged("StatusTotalDelivery");
            }
        }
        string statusTotalSpecial;
        public string StatusTotalSpecial
        {
            get { return statusTotalSpecial; }
            set
            {
                if (string.Equals(statusTotalSpecial, value) == true)
                    return;
                statusTotalSpecial = value;
                OnPropertyChanged("StatusTotalSpecial");
            }
        }
        /// <summary>
        /// This group mirrors the one above using the reply's SpanTrade, ExposureTrade and other
        /// Trade fields.
        /// </summary>
        string statusSpanAT;
        public string StatusSpanAT
        {
            get { return statusSpanAT; }
            set
            {
                if (string.Equals(statusSpanAT, value) == true)
                    return;
                statusSpanAT = value;
                OnPropertyChanged("StatusSpanAT");
            }
        }
        string statusExposureMarginAT;
        public string StatusExposureMarginAT
        {
            get { return statusExposureMarginAT; }
            set
            {
                if (string.Equals(statusExposureMarginAT, value) == true)
                    return;
                statusExposureMarginAT = value;
                OnPropertyChanged("StatusExposureMarginAT");
            }
        }
        string statusTotalMarginAT;
        public string StatusTotalMarginAT
        {
            get { return statusTotalMarginAT; }
            set
            {
                if (string.Equals(statusTotalMarginAT, value) == true)
                    return;
                statusTotalMarginAT = value;
                OnPropertyChanged("StatusTotalMarginAT");
            }
        }
        string statusTotalAddnAT;
        public string StatusTotalAddnAT
        {
            get { return statusTotalAddnAT; }
            set
            {
                if (string.Equals(statusTotalAddnAT, value) == true)
                    return;
                statusTotalAddnAT = value;
                OnPropertyChanged("StatusTotalAddnAT");
            }
        }
        string statusTotalTenderAT;
        public string StatusTotalTenderAT
        {
            get { return statusTotalTenderAT; }
            set
            {
                if (string.Equals(statusTotalTenderAT, value) == true)
                    return;
                statusTotalTenderAT = value;
                OnPropertyChanged("StatusTotalTenderAT");
            }
        }
        string statusTotalDeliveryAT;
        public string StatusTotalDeliveryAT
        {
            get { return statusTotalDeliveryAT; }
            set
            {
                if (string.Equals(statusTotalDeliveryAT, value) == true)
                    return;
                statusTotalDeliveryAT = value;
                OnPropertyChanged("StatusTotalDeliveryAT");
            }
        }
        string statusTotalSpecialAT;
        public string StatusTotalSpecialAT
        {
            get { return statusTotalSpecialAT; }
            set
            {
                if (string.Equals(statusTotalSpecialAT, value) == true)
                    return;
                statusTotalSpecialAT = value;
                OnPropertyChanged("StatusTotalSpecialAT");
            }
        }

        /// <summary>
        /// The constructor fills this with "Sell" then "Buy" and selects "Sell".
        /// </summary>
        List<string> combotranstype;
        public List<string> comboTranstype
        {
            get { return combotranstype; }
            set 
            {
                if (Equals(combotranstype, value))
                    return;
                combotranstype = value;
                OnPropertyChanged("comboTranstype");
            }

        }

        List<string> optionTypeList;
        public List<string> OptionTypeList
        {
            get { return optionTypeList; }
            set
            {
                if (Equals(optionTypeList, value))
                    return;
                optionTypeList = value;
                OnPropertyChanged("OptionTypeList");
            }
        }

        ObservableCollection<string> optioninstrsrc;
        public ObservableCollection<string> optionInstrsrc
        {
            get { return optioninstrsrc; }
            set
            {
                if (Equals(optioninstrsrc, value))
                    return;
                optioninstrsrc = value;
                OnPropertyChanged("optionInstrsrc");
            }
        }

        string selectedinst;
        public string selectedInst
        {
            get { return selectedinst; }
            set
            {
                if (string.Equals(selectedinst, value) == true)
                    return;
                selectedinst = value;
                OnPropertyChanged("selectedInst");
            }
        }

        ObservableCollection<string> optionexchsrc;
        public ObservableCollection<string> optionExchSrc
        {
            get { return optionexchsrc; }
            set
            {
                if (Equals(optionexchsrc, value))
                    return;
                optionexchsrc = value;
                OnPropertyChanged("optionExchSrc");
            }
        }

        /// <summary>
        /// Receives the raw margin components and both totals from each span reply. resetParams
        /// clears it on the reset, clear and last-row-removed paths.
        /// </summary>
        UFT_Stores.SpanCalcParams spanCalcParams;
        public UFT_Stores.SpanCalcParams spanData
        {
            get { return spanCalcParams; }
            set
            {
                if (Equals(spanCalcParams, value))
                    return;
                spanCalcParams = value;
                OnPropertyChanged("spanData");
            }
        }

        int netQty;
        public int NetQty
        {
            get => netQty;
            set
            {
                if (netQty == value)
                    return;
                netQty = value;
                OnPropertyChanged("NetQty");
            }
        }

        /// <summary>
        /// Net quantity typed for a manual add. It may be negative, and IsQtyValid validates its
        /// absolute value. The label beside it reads "Lots" or "Qty" depending on the selected
        /// exchange.
        /// </summary>
        long qty;
        public long Qty
        {
            get => qty;
            set
            {
                if (qty == value)
                    return;
                qty = value;
                OnPropertyChanged("Qty");
            }
        }

        /// <summary>
        /// Open buy and sell quantities for a manual add. Like Qty, each passes through
        /// UFT_Convertor.GetActualQty before it reaches a row, and a zero leaves the row's value
        /// untouched.
        /// </summary>
        long openBuyQty;
        public long OpenBuyQty
        {
            get => openBuyQty;
            set
            {
                if (openBuyQty == value)
                    return;
                openBuyQty = value;
                OnPropertyChanged("OpenBuyQty");
            }
        }

        long openSellQty;
        public long OpenSellQty
        {
            get => openSellQty;
            set
            {
                if (openSellQty == value)
                    return;
                openSellQty = value;
                OnPropertyChanged("OpenSellQty");
            }
        }

        ObservableCollection<string> expdatesrc;
        public ObservableCollection<string> expDateSrc
        {
            get { return expdatesrc; }
            set
            {
                if (Equals(expdatesrc, value))
                    return;
                expdatesrc = value;
                OnPropertyChanged("expDateSrc");
            }
        }

        ObservableCollection<string> prodlist;
        public ObservableCollection<string> ProdList
        {
            get { return prodlist; }
            set
            {
                if (Equals(prodlist, value))
                    return;
                prodlist = value;
                OnPropertyChanged("ProdList");
            }
        }

        string selectedprd;
        public string selectedPrd
        {
            get { return selectedprd; }
            set
            {
                if (string.Equals(selectedprd, value) == true)
                    return;
                selectedprd = value;
                OnPropertyChanged("selectedPrd");
            }
        }

        string selectedTransTypeItem;
        public string SelectedTransTypeItem
        {
            get { return selectedTransTypeItem; }
            set
            {
                if (string.Equals(selectedTransTypeItem, value) == true)
                    return;
                selectedTransTypeItem = value;
                OnPropertyChanged("SelectedTransTypeItem");
            }
        }

        /// <summary>
        /// The commands are created once in the constructor. cmdAddToSpanGrid adds the selected
        /// scrip, and cmdGetMargin sends the checked rows for calculation.
        /// </summary>
        RelayCommand cmdaddtospangrid;
        public RelayCommand cmdAddToSpanGrid
        {
            get { return cmdaddtospangrid; }
            set
            {
                if (Equals(cmdaddtospangrid, value))
                    return;
                cmdaddtospangrid = value;
                OnPropertyChanged("cmdAddToSpanGrid");
            }
        }

        RelayCommand cmdreset;
        public RelayCommand cmdReset
        {
            get { return cmdreset; }
            set
            {
                if (Equals(cmdreset, value))
                    return;
                cmdreset = value;
                OnPropertyChanged("cmdReset");
            }
        }

        RelayCommand cmdcheckall;
        public RelayCommand cmdCheckAll
        {
            get { return cmdcheckall; }
            set
            {
                if (Equals(cmdcheckall, value))
                    return;
                cmdcheckall = value;
                OnPropertyChanged("cmdCheckAll");
            }
        }

        RelayCommand cmduncheckall;
        public RelayCommand cmdUnCheckAll
        {
            get { return cmduncheckall; }
            set
            {
                if (Equals(cmduncheckall, value))
                    return;
                cmduncheckall = value;
                OnPropertyChanged("cmdUnCheckAll");
            }
        }

        RelayCommand cmdgetmargin;
        public RelayCommand cmdGetMargin
        {
            get { return cmdgetmargin; }
            set
            {
                if (Equals(cmdgetmargin, value))
                    return;
                cmdgetmargin = value;
                OnPropertyChanged("cmdGetMargin");
            }
        }

        RelayCommand cmdclearrow;
        public RelayCommand cmdClearRow
        {
            get { return cmdclearrow; }
            set
            {
                if (Equals(cmdclearrow, value))
                    return;
                cmdclearrow = value;
                OnPropertyChanged("cmdClearRow");
            }
        }

        RelayCommand cmdclickdefacc;
        public RelayCommand cmdClickDefAcc
        {
            get { return cmdclickdefacc; }
            set
            {
                if (Equals(cmdclickdefacc, value))
                    return;
                cmdclickdefacc = value;
                OnPropertyChanged("cmdClickDefAcc");
            }
        }

        RelayCommand cmdgetpositions;
        public RelayCommand cmdGetPositions
        {
            get { return cmdgetpositions; }
            set
            {
                if (Equals(cmdgetpositions, value))
                    return;
                cmdgetpositions = value;
                OnPropertyChanged("cmdGetPositions");
            }
        }

        RelayCommand cmdimportfile;
        public RelayCommand cmdImportFile
        {
            get { return cmdimportfile; }
            set
            {
                if (Equals(cmdimportfile, value))
                    return;
                cmdimportfile = value;
                OnPropertyChanged("cmdImportFile");
            }
        }

        /// <summary>
        /// Maps each row's composite key to the same SpanGridItems object held in spangridList, so
        /// a quantity changed through the dictionary shows in the visible row. The two stores must
        /// be added to, removed from and cleared together.
        /// </summary>
        public Dictionary<string, SpanGridItems> spanGridDict;

        ObservableCollection<SpanGridItems> spangridlist;
        public ObservableCollection<SpanGridItems> spangridList
        {
            get { return spangridlist; }
            set
            {
                if (Equals(spangridlist, value))
                    return;
                spangridlist = value;
                OnPropertyChanged("spangridList");
            }
        }

        Dictionary<string, MarketWatchItem> mwlist;
        public Dictionary<string, MarketWatchItem> mwList
        {
            get { return mwlist; }
            set
            {
                if (Equals(mwlist, value))
                    return;
                mwlist = value;
                OnPropertyChanged("mwList");
            }
        }

        /// <summary>
        /// The grid's current row, read only by DoRemoveRow.
        /// </summary>
        SpanGridItems selectedSpanGridRow;
        public SpanGridItems SelectedSpanGridRow
        {
            get { return selectedSpanGridRow; }
            set
            {
                if (Equals(selectedSpanGridRow, value))
                    return;
                selectedSpanGridRow = value;
                OnPropertyChanged("SelectedSpanGridRow");
            }
        }

        /// <summary>
        /// Set true by DoGetPositions and to the caller's flag by SetInstrItem.
        /// DoContinueGetFromPos passes it on, so an empty grid shows a warning only when it is
        /// true.
        /// </summary>
        bool bshowpopup;
        public bool bShowPopup
        {
            get => bshowpopup;
            set
            {
                if (bshowpopup == value)
                    return;
                bshowpopup = value;
                OnPropertyChanged("bShowPopup");
            }
        }

        /// <summary>
        /// Incremented before each positions request and sent with it. onrecv_positionCalcAsync
        /// drops frames whose echoed number differs, so replies to an earlier request are ignored
        /// once a newer one has been sent.
        /// </summary>
        long requestNumer;
        public long RequestNumer
        {
            get => requestNumer;
            set
            {
                if (requestNumer == value)
                    return;
                requestNumer = value;
                OnPropertyChanged("RequestNumer");
            }
        }

        /// <summary>
        /// Reset to zero per positions request. It is incremented for each position handed to the
        /// grid, including ones AddToSpanGrid then drops for all-zero quantities.
        /// </summary>
        int poscount;
        public int posCount
        {
            get => poscount;
            set
            {
                if (poscount == value)
                    return;
                poscount = value;
                OnPropertyChanged("posCount");
            }
        }

        /// <summary>
        /// When true, every row and request uses the fixed account id "BSE000", and IsQtyValid
        /// skips its account checks. DoGetPositions refuses to run in this mode.
        /// </summary>
        bool defaultaccount;
        public bool defaultAccount
        {
            get => defaultaccount;
            set
            {
                if (defaultaccount == value)
                    return;
                defaultaccount = value;
                OnPropertyChanged("defaultAccount");
            }
        }

        /// <summary>
        /// The scrip chosen for the last manual add. New manual rows take their symbol name from
        /// it, and Onfrmt_MarketWatchItem does nothing until it is set.
        /// </summary>
        MarketWatchItem marketWatchItem;
        private MarketWatchItem MarketWatchItem
        {
            get { return marketWatchItem; }
            set
            {
                if (Equals(marketWatchItem, value))
                    return;
                marketWatchItem = value;
                OnPropertyChanged("MarketWatchItem");
            }
        }

        /// <summary>
        /// Sets up collections and commands. spc is still null here, so window wiring waits for
        /// SetSCParentElem. cmdAddToSpanGrid calls AddFromFile with null, which selects its
        /// manual-add branch rather than a file import.
        /// </summary>
        public SpanCalcViewModel()
        {
            comboTranstype=new List<string>();
            comboTranstype.Add("Sell");
            comboTranstype.Add("Buy");
            SelectedTransTypeItem = "Sell";
            spanData = new UFT_Stores.SpanCalcParams();
            optionExchSrc = new ObservableCollection<string>();
            expDateSrc = new ObservableCollection<string>();
            optionInstrsrc = new ObservableCollection<string>();
            // If the lookup returns null or an empty list, Exch_Pcode stays empty.
            ExchPcodeList = NorenStores.entityStore.GetUnsubscribedClients();

            if (ExchPcodeList != null && ExchPcodeList.Count > 0)
            {
                Exch_Pcode = ExchPcodeList[0];
            }

            ProdList = new ObservableCollection<string>();

            OptionTypeList = new  List<string>();


            cmdAddToSpanGrid = new RelayCommand(() => AddFromFile(null));

            cmdGetMargin = new RelayCommand(() => AddToSpanGrid(true));

            cmdClearRow = new RelayCommand(() => DoRemoveRow());

            spanGridDict = new Dictionary<string, SpanGridItems>();
            spangridList = new ObservableCollection<SpanGridItems>();

            mwList = new Dictionary<string, MarketWatchItem>();

            cmdReset=new RelayCommand(() => DoClearFromCurrGrid());

            cmdCheckAll = new RelayCommand(() => DoCheckUnCheckAllRows(true));

            cmdUnCheckAll = new RelayCommand(() => DoCheckUnCheckAllRows(false));

            cmdClickDefAcc=new RelayCommand(() => DoClickDefAccCheck());

            cmdGetPositions=new RelayCommand(() => DoGetPositions());

            cmdImportFile=new RelayCommand(() => DoOpenImportFile());
            
            if (spc != null)
            {
                spc.rbExc.IsChecked = true;
            }

            // Investor users get bIsInv true; every other privilege gets false.
            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.INVESTOR)
                bIsInv = true;
            else
                bIsInv = false;
        }

        /// <summary>
        /// Stores the window, empties any rows left in the list, and hooks the exchange combo so
        /// that choosing an exchange refills products. Only the list is cleared here; spanGridDict
        /// keeps its entries.
        /// </summary>
        public void SetSCParentElem(SpanCalculator span_Calculator)
        {
            spc = span_Calculator;
            spangridList.Clear();
            spc.addScrip.cbExch.SelectionChanged += Mysdg_SelectionChanged;
        }

        /// <summary>
        /// Forwards the scrip picked in the window, if any, to Onfrmt_MarketWatchItem.
        /// </summary>
        public void OnSetMarketWatchItem()
        {
            if (spc != null)
            {
                var mwi = spc.addScrip.GetSelectedScrip();
                if (mwi != null)
                {
                    Onfrmt_MarketWatchItem(mwi);
                }

            }
        }

        /// <summary>
        /// Returns unless MarketWatchItem holds a scrip from an earlier manual add. The scrip
        /// request that follows uses the passed item's exchange and token, and its reply goes to
        /// the shared scrip master handler. When the stored scrip has no ScripInfo, the quantity
        /// box is given a null scrip.
        /// </summary>
        public void Onfrmt_MarketWatchItem(MarketWatchItem mw)
        {
            if (MarketWatchItem == null)
                return;
            if (MarketWatchItem.ScripInfo != null)
            {
                spc.quantity.SetScripInfo(MarketWatchItem.ScripInfo);
                MilaBex.ReqBroker.Send_GetScripsInfoRequest(NorenStores.NorenUFT_Handler.OnGetScripMaster, mw.Exchange, mw.Token, false);
            }
            else
            {
                spc.quantity.SetScripInfo((ScripData)null);
            }
        }

        /// <summary>
        /// Clears everything without asking: rows, margin parameters, status strings, the three
        /// quantity inputs, default-account mode and the client search box. It then returns to
        /// client mode with the default-account area enabled.
        /// </summary>
        public void DoReset()
        {
            if (spanData != null)
            {
                spanData.resetParams();
            }

            spangridList.Clear();
            spanGridDict.Clear();
            StatusTotalMargin = string.Empty;
            StatusExposureMargin = string.Empty;
            StatusSpan = string.Empty;
            StatusTotalAddn = string.Empty;
            StatusTotalTender = string.Empty;
            StatusTotalDelivery = string.Empty;
            StatusTotalSpecial = string.Empty;
            StatusTotalMarginAT = string.Empty;
            StatusExposureMarginAT = string.Empty;
            StatusSpanAT = string.Empty;
            StatusTotalAddnAT = string.Empty;
            StatusTotalTenderAT = string.Empty;
            StatusTotalDeliveryAT = string.Empty;
            StatusTotalSpecialAT = string.Empty;
            Qty = 0;
            OpenBuyQty = 0;
            OpenSellQty = 0;
            defaultAccount = false;
            IsCli = true;
            spc.sbxClient.ResetToDefault();
            spc.grd_def_acc.IsEnabled = true;
        }

        /// <summary>
        /// Replaces the product list with the regular-order products for the new exchange and
        /// selects the first one. The quantity label becomes "Lots" when ExchangePref reports the
        /// exchange as logged in lots.
        /// </summary>
        private void Mysdg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ProdList.Clear();
            var prods = NorenStores.userData.GetProductTypes(spc.addScrip.cbExch.SelectedItem.ToString(),
                UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
            foreach (var prod in prods)
            {
                ProdList.Add(prod);
            }
            if (prods != null && prods.Count > 0)
                selectedPrd = prods[0];
            if (ExchangePref.IsExchLoggedInLots(spc.addScrip.cbExch.SelectedItem.ToString()))
                spc.lblQty.Text = "Lots";
            else
                spc.lblQty.Text = "Qty";
        }

        /// <summary>
        /// Builds one PositionsSpanCalc from the checked rows and sends it; the reply arrives in
        /// onrecv_spanCalcAsync. getFromPos only decides whether the empty cases warn. Without it,
        /// an empty grid returns silently, and a grid with no checked rows still sends a request
        /// with no positions.
        /// </summary>
        public void AddToSpanGrid(bool getFromPos)
        {
            if (spangridList.Count <= 0)
            {
                if (getFromPos)
                    UFT_Helper.ShowMessageBox(null, "Message", "", MilaBex.NorenConstants.IconType.WARNING);
                return;
            }
            OmsProtos.PositionDataSpan posData;
            OmsProtos.PositionsSpanCalc posSpanCalc = new OmsProtos.PositionsSpanCalc();

            // The account is chosen in priority order: the fixed default id, then the client
            // search box in client mode, then Exch_Pcode.
            if (defaultAccount)
                posSpanCalc.AcctId = "BSE000";
            else
            {
                if (IsCli)
                {
                    posSpanCalc.AcctId = spc.sbxClient.__getSelectedViewId();
                }
                else
                {
                    posSpanCalc.AcctId = Exch_Pcode;
                }
            }

            int checkedrows = 0;
            foreach (var items in spangridList)
            {
                if (items.CheckState == true)
                {
                    checkedrows++;
                    posData = new OmsProtos.PositionDataSpan();
                    posData.ExchSeg = items.Exchange;
                    posData.InstrumentName = items.Instrument;
                    // MCX rows send the scrip's OrgSymbolName instead of the row's display symbol,
                    // so an MCX row needs mwitem with ScripInfo set.
                    if (items.Exchange == "MCX")
                        posData.SymbolName = items.mwitem.ScripInfo.OrgSymbolName;
                    else
                        posData.SymbolName = items.SymbolName;
                    // The row's product text is converted to its order-placement form by
                    // ExchProd_Data.ConvertProduct before sending.
                    posData.Product = ExchProd_Data.ConvertProduct(items.Product, MilaBex.NorenConstants.UFTDataForm.OrderPlacement);
                    posData.ExpiryDate = items.ExpiryDate;
                    posData.NetQty = items.NetQty;//netqty is already converted while adding the item to the grid
                    posData.OpenBuyQty = items.openBuyQty;
                    posData.OpenSellQty = items.openSellQty;

                    // Only instruments whose name starts with "OP" carry a strike and option type.
                    // The strike string is converted from rupees to paisa against the row's scrip,
                    // and a row without mwitem passes null scrip info.
                    if (items.Instrument.StartsWith("OP"))
                    {
                        posData.StrikePrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(items.StrikePrice,items.mwitem?.ScripInfo).ToString();
                        posData.OptionType = items.OptionType;
                    }
                    posSpanCalc.Positions.Add(posData);
                }
            }

            if (checkedrows == 0 & getFromPos)
            {
                UFT_Helper.ShowMessageBox(null, "Message", "Please select atleast one row", MilaBex.NorenConstants.IconType.WARNING);
                return;
            }
            ReqBroker.SendSpanCalcReq(onrecv_spanCalcAsync, posSpanCalc);
        }

        /// <summary>
        /// Adds or updates one row. For a manual add (fromPos false), the scrip and fields are read
        /// from the window. For a position (fromPos true), a prepared item is passed in. An
        /// existing key from a manual add accumulates the converted inputs onto the row, while one
        /// from positions overwrites its three quantities. Either way the row's account is stamped
        /// again.
        /// </summary>
        public void AddToSpanGrid(string key, bool fromPos, SpanGridItems spgitem)
        {
            MarketWatchItem mwitem;
            if (fromPos)
            {
                if (spgitem == null || spgitem.mwitem == null)
                    return;
                mwitem = spgitem.mwitem;
            }
            else
            {
                mwitem = spc.addScrip.GetSelectedScrip();
            }

            if (mwitem == null)
                return;
            if (spanGridDict.ContainsKey(key))
            {
                SpanGridItems spgitem1;
                if (!fromPos)
                {
                    spgitem1 = spanGridDict[key];

                    // With a row holding NetQty 50 and an entry that converts to 25, the row
                    // becomes 75. A zero entry leaves its field as it was, and a negative Qty
                    // lowers the net.
                    if(Qty!=0)
                        spgitem1.NetQty += UFT_Convertor.GetActualQty(Qty,mwitem.ScripInfo);
                    if(OpenBuyQty!=0)
                        spgitem1.openBuyQty +=  UFT_Convertor.GetActualQty(OpenBuyQty,mwitem.ScripInfo);
                    if(OpenSellQty!=0)
                        spgitem1.openSellQty += UFT_Convertor.GetActualQty(OpenSellQty, mwitem.ScripInfo);
                }
                else
                {
                    // A position whose open buy, open sell and net quantities are all zero is
                    // ignored; it neither updates nor adds a row.
                    if (spgitem.openBuyQty == 0 && spgitem.openSellQty == 0 && spgitem.NetQty == 0)
                        return;

                    spgitem1 = spanGridDict[key];
                    // spgitem's quantities were already converted by GetActualQty in
                    // UpdatespanCalcGrid and are stored as they are, as in the
                    // new-row branch below.
                    spgitem1.NetQty = spgitem.NetQty;
                    spgitem1.openBuyQty = spgitem.openBuyQty;
                    spgitem1.openSellQty = spgitem.openSellQty;
                }

                // In client mode the row takes Account, not the search box's current id. In pro
                // mode it takes Exch_Pcode.
                if (!defaultAccount)
                {
                    spgitem1.AccountId = IsCli ? Account : Exch_Pcode;
                }
                else
                {
                    spgitem1.AccountId = "BSE000";
                }
                return;
            }
            else
            {
                // New manual rows take exchange, expiry and instrument from the window's combos,
                // plus strike and option type for "OP" instruments. The product comes from the
                // product text, and new rows start checked.
                SpanGridItems spgitemnew;
                if (!fromPos)
                {
                    spgitemnew = new SpanGridItems();
                    spgitemnew.Exchange = spc.addScrip.cbExch.SelectedItem.ToString();
                    spgitemnew.ExpiryDate = spc.addScrip.cbExpiryDate.SelectedItem.ToString();
                    var instr = spc.addScrip.cbInstr.SelectedItem.ToString();
                    spgitemnew.Instrument = instr;
                    if (instr.StartsWith("OP"))
                    {
                        spgitemnew.StrikePrice = spc.addScrip.cbStrikePrice.SelectedItem.ToString();
                        spgitemnew.OptionType = spc.addScrip.cbOptType.SelectedItem.ToString();
                    }
                    spgitemnew.SymbolName = MarketWatchItem.ScripInfo.SymbolName;
                    spgitemnew.Product = spc.prod.Text.ToString();
                    spgitemnew.mwitem = mwitem;

                    if (Qty != 0)
                        spgitemnew.NetQty += UFT_Convertor.GetActualQty(Qty, mwitem.ScripInfo);
                    if (OpenBuyQty != 0)
                        spgitemnew.openBuyQty += UFT_Convertor.GetActualQty(OpenBuyQty, mwitem.ScripInfo);
                    if (OpenSellQty != 0)
                        spgitemnew.openSellQty += UFT_Convertor.GetActualQty(OpenSellQty, mwitem.ScripInfo);

                    spgitemnew.CheckState = true;
                }
                else
                {
                    if (spgitem.openBuyQty == 0 && spgitem.openSellQty == 0 && spgitem.NetQty == 0)
                        return;
                    // From positions the prepared item itself is stored, so later overwrites
                    // through this key change this same object.
                    spgitemnew = spgitem;
                }

                if (!defaultAccount)
                {
                    spgitemnew.AccountId = IsCli ? Account : Exch_Pcode;
                }
                else
                {
                    spgitemnew.AccountId = "BSE000";
                }
                // Dictionary.Add throws on a duplicate key, which the ContainsKey branch above
                // rules out. The list receives the same object right after, keeping both stores in
                // step.
                spanGridDict.Add(key, spgitemnew);
                spangridList.Add(spgitemnew);
            }
        }

        /// <summary>
        /// File-import add. A new key stores the row as given, with quantities already converted; a
        /// repeated key adds the incoming, already converted quantities onto the existing row.
        /// </summary>
        public void AddToSpanGrid(string key, SpanGridItems itemToAdd)
        {
            if (itemToAdd == null)
                return;

            if (!spanGridDict.ContainsKey(key))
            {
                var spgitemnew = itemToAdd;
                spanGridDict.Add(key, spgitemnew);
                spangridList.Add(spgitemnew);
                return;
            }
            else
            {
                var spgitemexist = spanGridDict[key];

                // For two file lines sharing a key, with net quantities 100 and -40, the row ends
                // at 60. Its other fields stay as the first line set them.
                if (itemToAdd.NetQty != 0)
                    spgitemexist.NetQty += itemToAdd.NetQty;
                if (itemToAdd.openBuyQty != 0)
                    spgitemexist.openBuyQty += itemToAdd.openBuyQty;
                if (itemToAdd.openSellQty != 0)
                    spgitemexist.openSellQty += itemToAdd.openSellQty;
            }
        }

        /// <summary>
        /// With a file name, it replaces the grid with rows parsed from that file. With null or
        /// whitespace, it adds the scrip selected in the window instead. Any exception in either
        /// branch, such as an unreadable file or a combo with no selection, is logged and ends the
        /// call, keeping rows already added.
        /// </summary>
        public void AddFromFile(string fileName)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    MarketWatchItem mw = null;

                    // The grid is emptied before the file is read, so a file that yields no valid
                    // rows leaves it empty.
                    spanGridDict.Clear();
                    spangridList.Clear();
                    
                    var allLines = File.ReadAllLines(fileName);
                    for (int l = 0; l < allLines.Length; l++)
                    {
                        // Fields by index: 0 exchange, 1 instrument, 2 symbol, 3 product, 4
                        // expiry, 5 option type, 6 strike, 7 account, 8 open buy, 9 open sell, 10
                        // net quantity. Field 11 is counted but not read. Split applies no
                        // quoting, so a comma inside a value changes the count and the line is
                        // rejected.
                        var fields = allLines[l].Split(',');

                        // Skip the header line
                        if (fields[0].StartsWith("ex"))
                            continue;
                        // Check for the correct number of fields
                        if (fields.Length != 12)
                        {
                            UFT_Helper.ShowLogMessage($"Invalid Line {l + 1}, skipping.");
                            continue;
                        }

                        // Get the scrip information
                        mw = ScripsStore.FindContract(fields[0], fields[2], fields[4], fields[6], fields[5]);
                        if (mw == null)
                        {
                            // The log text orders the scrip fields differently from the lookup
                            // call above.
                            var str_span = string.Format("{0}-{1}-{2}-{3}-{4}-{5}", fields[0], fields[1], fields[2], fields[5], fields[6], fields[4]);
                            UFT_Helper.ShowLogMessage("unable to get the scrip information of the Scrip " + str_span + ", skipping.");
                            continue;
                        }
                        // Check for valid account id
                        if (fields[7] != string.Empty && !NorenStores.entityStore.GetUnsubscribedClients().Contains(fields[7]))
                        {
                            UFT_Helper.ShowLogMessage($"Invalid Line {l + 1}, Pro account Id, skipping.");
                            continue;
                        }
                        // Check the user Id assigned privileges
                        if (!NorenStores.userData.IsProductEnabled(fields[3], mw.Exchange, UFTConstants.OrderMode.Regular))
                        {
                            UFT_Helper.ShowLogMessage($"Invalid Line {l + 1}, skipping.");
                            continue;
                        }

                        // Check quantity validations
                        if (!DataValidator.CheckLotSize(fields[10], mw.ScripInfo, "Qty", true))
                        {
                            // Only the net quantity in field 10 is lot-checked here. The open
                            // quantities are parsed below without this check.
                            UFT_Helper.ShowLogMessage($"Invalid NetQty - {fields[10]} , Lotsize - {mw.ScripInfo.LotSize}, Line {l + 1}, skipping.");
                            continue;
                        }

                        // Set the Span Grid item
                        SpanGridItems spanGridItems = new SpanGridItems();

                       spanGridItems.CheckState = true;
                       spanGridItems.Exchange = fields[0];
                       spanGridItems.Instrument = fields[1];
                       spanGridItems.SymbolName = fields[2];
                       spanGridItems.Product = fields[3];
                       spanGridItems.ExpiryDate = fields[4];
                       spanGridItems.OptionType = fields[5];
                       // An empty account field stays empty on the row. Non-empty ones have
                       // already passed the unsubscribed-clients check.
                       spanGridItems.AccountId = fields[7];

                       // Each quantity column is parsed to a long and passed through GetActualQty
                       // with the contract's scrip info. Rows therefore hold converted values,
                       // which AddToSpanGrid(bool) later sends unchanged.
                       var openBQty = GeneralConvertor.ConvertStringToLong(fields[8]);
                       spanGridItems.openBuyQty = UFT_Convertor.GetActualQty(openBQty, mw.ScripInfo);
                       var openSQty = GeneralConvertor.ConvertStringToLong(fields[9]);
                       spanGridItems.openSellQty = UFT_Convertor.GetActualQty(openSQty, mw.ScripInfo);

                       var netQty = GeneralConvertor.ConvertStringToLong(fields[10]);
                       spanGridItems.NetQty= UFT_Convertor.GetActualQty(netQty, mw.ScripInfo);
                        // A blank strike is kept as given. Otherwise it is parsed to a double and
                        // formatted to the contract's PreciPoints, so strikes written differently
                        // in the file but formatting to the same text share a key.
                        spanGridItems.StrikePrice = string.IsNullOrWhiteSpace(fields[6]) ? fields[6]
                                                     : UFT_Convertor.GetInPreci_Str(UFT_Convertor.GetDoubleValue(fields[6]), mw.ScripInfo.PreciPoints);

                        spanGridItems.mwitem = mw;

                        // Add the option to the SpanItemsDict and Span Observable Collection
                        if (fields[1].StartsWith("OP"))
                        {
                            // Keys follow exchange_symbol_expiry_product_instrument, then
                            // strike_optiontype for options or "_X" otherwise. For example,
                            // exchange EX, instrument OPX, symbol SYM, product P, expiry EXP, type
                            // CE and strike "100.00" give "EX_SYM_EXP_P_OPX_100.00_CE".
                            // DoRemoveRow rebuilds the same layout from a row.
                            var strprc = (fields[0] + "_" + fields[2] + "_" + fields[4] + "_" + fields[3] + "_" + fields[1] + "_" + spanGridItems.StrikePrice + "_" + fields[5]);
                            AddToSpanGrid(strprc, spanGridItems);
                        }
                        else
                        {
                            var strprc_nonOpt = (fields[0] + "_" + fields[2] + "_" + fields[4] + "_" + fields[3] + "_" + fields[1] + "_X");
                            AddToSpanGrid(strprc_nonOpt, spanGridItems);
                        }
                    }

                    if (spangridList.Count > 0)
                    {
                        // This counts distinct rows, so three valid lines where two share a key
                        // report "Imported 2". Nothing is logged when no line was valid.
                        var str = "Imported " + spangridList.Count.ToString();
                        UFT_Helper.ShowLogMessage(str, string.Empty);
                    }


                        return;
                }
                else
                {
                    // The scrip selected in the window becomes MarketWatchItem, and IsQtyValid
                    // must pass. The key is then built from the scrip's exchange and symbol, with
                    // the expiry, selectedPrd and instrument taken from the window.
                    if (spc.addScrip.GetSelectedScrip() == null)
                    {
                        UFT_Helper.ShowMessageBox(null, "Message", "Update Qty", MilaBex.NorenConstants.IconType.WARNING);
                        return;
                    }
                    MarketWatchItem = spc.addScrip.GetSelectedScrip();
                    if (spc.addScrip.GetSelectedScrip() != null)
                    {
                        MarketWatchItem = spc.addScrip.GetSelectedScrip();
                    }
                    if (MarketWatchItem == null)
                    {
                        return;
                    }

                    if (IsQtyValid() == false)
                        return;

                    if (spc.addScrip.cbInstr.SelectedItem.ToString().StartsWith("OP"))
                    {
                        // Option keys add the strike and option type from the combos, matching the
                        // layout used by file import and positions.
                        var str = MarketWatchItem.ScripInfo.Exchange + "_" + MarketWatchItem.ScripInfo.SymbolName + "_" + spc.addScrip.cbExpiryDate.SelectedItem.ToString() + "_" + selectedPrd + "_" +
                                 spc.addScrip.cbInstr.SelectedItem?.ToString() + "_" + spc.addScrip.cbStrikePrice.SelectedItem.ToString() + "_" + spc.addScrip.cbOptType.SelectedItem?.ToString();
                        AddToSpanGrid(str, false, null);
                    }
                    else
                    {
                        var strnonOpt = MarketWatchItem.ScripInfo.Exchange + "_" + MarketWatchItem.ScripInfo.SymbolName + "_" + spc.addScrip.cbExpiryDate.SelectedItem.ToString() + "_" + selectedPrd + "_" +
                                 spc.addScrip.cbInstr.SelectedItem?.ToString() + "_X";
                        AddToSpanGrid(strnonOpt, false, null);
                    }
                }
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
            }
        }
        /// <summary>
        /// Requires at least one non-zero quantity, then validates each non-zero one against
        /// MarketWatchItem's scrip with DataValidator.ValidateQty, which is also given the control
        /// to report against. Outside default-account mode it also requires a client id in client
        /// mode, or an Exch_Pcode when IsPro is set. With neither mode set, no account is required.
        /// </summary>
        public bool IsQtyValid()
        {
            if (Qty == 0 && OpenBuyQty == 0 && OpenSellQty == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Message", "Only values greater than zero are allowed", MilaBex.NorenConstants.IconType.WARNING);
                spc.quantity.Focus();
                return false;
            }

            if (Qty != 0)
            {
                if (Qty < 0)
                {
                    // A negative net quantity is validated without its minus sign, so -50 is
                    // checked as "50". The open quantities below are passed as typed.
                    if (!DataValidator.ValidateQty(Qty.ToString().Replace("-", string.Empty), MarketWatchItem.ScripInfo, spc.quantity,null,"netQty"))
                        return false;
                }
                else
                {
                    if (!DataValidator.ValidateQty(Qty.ToString(), MarketWatchItem.ScripInfo, spc.quantity, null, "netQty"))
                        return false;
                }
            }
            if (OpenBuyQty != 0)
            {
                if (!DataValidator.ValidateQty(OpenBuyQty.ToString(), MarketWatchItem.ScripInfo, spc.openBuyQty, null, "netQty"))
                    return false;
            }
            if (OpenSellQty != 0)
            {
                if (!DataValidator.ValidateQty(OpenSellQty.ToString(), MarketWatchItem.ScripInfo, spc.openSellQty, null, "netQty"))
                    return false;
            }

            if (!defaultAccount)
            {
                if (IsCli)
                {
                    // The id is read from the search box here, not from Account.
                    if (string.IsNullOrEmpty(spc.sbxClient.__getSelectedViewId().ToString()))
                    {
                        UFT_Helper.ShowMessageBox(null, "Message", "Select Client Id", MilaBex.NorenConstants.IconType.WARNING);
                        spc.sbxClient.FocusSearchLater();
                        return false;
                    }
                }
                else if (IsPro == true)
                {
                    if (string.IsNullOrEmpty(Exch_Pcode))
                    {
                        UFT_Helper.ShowMessageBox(null, "Message", "Select Client Id", MilaBex.NorenConstants.IconType.WARNING);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fetches the selected account's positions to rebuild the grid. It refuses in
        /// default-account mode or when no account is chosen. A non-empty grid is cleared only
        /// after the user confirms; any answer other than 1 leaves everything as it was. The
        /// request is tagged "SGETP1", so its end-of-stream frame does not trigger a margin
        /// calculation.
        /// </summary>
        public void DoGetPositions()
        {
            bShowPopup = true;
            if (defaultAccount)
            {
                UFT_Helper.ShowMessageBox(null, "Message", "Select Client Id", MilaBex.NorenConstants.IconType.WARNING);
                return;
            }

            if (IsCli)
            {
                if (string.IsNullOrEmpty(spc.sbxClient.__getSelectedViewId().ToString()))
                {
                    UFT_Helper.ShowMessageBox(null, "Message", "Select Client Id", MilaBex.NorenConstants.IconType.WARNING);
                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(Exch_Pcode))
                {
                    UFT_Helper.ShowMessageBox(null, "Message", "Select Pro Account", MilaBex.NorenConstants.IconType.WARNING);
                    return;
                }
            }
            // The account fetched is the search box id in client mode, else Exch_Pcode.
            var pcode = IsCli ? spc.sbxClient.__getSelectedViewId().ToString() : Exch_Pcode;

            if (string.IsNullOrEmpty(pcode))
                return;
            if (spangridList.Count >= 1)
            {
                // Account is set here only when rows already exist, for the confirmation text and
                // for the rows about to be added.
                Account = IsCli ? spc.sbxClient.__getSelectedViewId() : Exch_Pcode;
                var str =
                    $"Applying this change will clear all the existing records of {Account}. Do you want to proceed?";
                if (UFT_Helper.ShowMessageBox(null, "Alert",
                        str, MilaBex.NorenConstants.MsgBoxButtons.OkCancel,
                        MilaBex.NorenConstants.IconType.QUESTION) != 1)
                {
                    return;
                }
                else
                {
                    spangridList.Clear();
                    spanGridDict.Clear();
                    StatusTotalMargin = string.Empty;
                    StatusExposureMargin = string.Empty;
                    StatusSpan = string.Empty;
                    StatusTotalAddn = string.Empty;
                    StatusTotalTender = string.Empty;
                    StatusTotalDelivery = string.Empty;
                    StatusTotalSpecial = string.Empty;
                    StatusTotalMarginAT = string.Empty;
                    StatusExposureMarginAT = string.Empty;
                    StatusSpanAT = string.Empty;
                    StatusTotalAddnAT = string.Empty;
                    StatusTotalTenderAT = string.Empty;
                    StatusTotalDeliveryAT = string.Empty;
                    StatusTotalSpecialAT = string.Empty;
                }
            }
            string poscalcReqNo;
            // Incrementing before sending makes any still-arriving frames of an earlier request
            // fail the number check in onrecv_positionCalcAsync.
            poscalcReqNo = (++RequestNumer).ToString();
            UFT_Helper.ShowLogMessage(string.Format("Applying default qty for squared off positions.Please renter qty in spangrid for proper inputs"), "SpanCalculator");
            posCount = 0;
            ReqBroker.SendGetPositionsInt(onrecv_positionCalcAsync, pcode, true, "SGETP1", poscalcReqNo, null,null);
        }
        /// <summary>
        /// Turns one GetPositions frame into grid rows. Positions without scrip data, and those in
        /// the CDS, MCD or MCX segments, are skipped. Other non-ABS segments go straight to
        /// UpdatespanCalcGrid.
        /// </summary>
        public void onrecv_PositionAsync(GetPositions getPositions)
        {
            PositionsItem posItem = new PositionsItem(getPositions, false, false, false, false, false);
            // skip closed scrips
            if (posItem == null) return;
            if (posItem.mwItem == null) return;
            if (posItem.mwItem.ScripInfo == null) return;
            if (posItem.ExchSeg == "CDS" || posItem.ExchSeg == "MCD" || posItem.ExchSeg == "MCX") return;
            // For an ABS-classified segment the margin rows come from its child orders in
            // derivative segments, not from the parent. A child in a non-derivative segment, or
            // without scrip data, is skipped, and later children are still processed.
            if (NorenStores.userData.IsExchClassificationAbs(getPositions.ExchSeg))
            {
                if (getPositions.ChildOrders != null)
                {
                    foreach (var childOrders in getPositions.ChildOrders)
                    {
                        if (childOrders != null)
                        {
                            if (NorenStores.userData.IsExchClassificationDer(childOrders.ExchSeg))
                            {
                                PositionsItem childpositionItem = new PositionsItem(childOrders, posItem, false);
                                if (childpositionItem.mwItem == null) continue;
                                if (childpositionItem.mwItem.ScripInfo == null) continue;
                                UpdatespanCalcGrid(childpositionItem);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            else
            {
                UpdatespanCalcGrid(posItem);
            }
        }
        /// <summary>
        /// Net quantity is the carried-forward plus day buys minus the carried-forward plus day
        /// sells, each converted first. For example, converted buys of 50 and 25 against sells of 0
        /// and 100 give -25. A strike of zero or less is stored as empty. The row goes to
        /// AddToSpanGrid with fromPos true, keyed in the same layout as the other paths.
        /// </summary>
        public void UpdatespanCalcGrid(PositionsItem posItem)
        {
            var spgitemnew = new SpanGridItems();
            spgitemnew.mwitem = posItem.mwItem;
            spgitemnew.Instrument = posItem.mwItem.ScripInfo.InstrumentName;
            spgitemnew.Exchange = posItem.ExchSeg;
            spgitemnew.CheckState = true;
            spgitemnew.SymbolName = posItem.mwItem.ScripInfo.SymbolName;
            spgitemnew.OptionType = posItem.mwItem.ScripInfo.OptionType;
            spgitemnew.Product = posItem.Product;

            if (posItem.StrikePrice > 0)
            {
                spgitemnew.StrikePrice = posItem.StrikePrice.ToString();
            }
            else
            {
                spgitemnew.StrikePrice = string.Empty;
            }
            spgitemnew.ExpiryDate = posItem.mwItem.ScripInfo.ExpiryDate;
            spgitemnew.NetQty = (UFT_Convertor.GetActualQty(posItem.CfBuyQty, spgitemnew.mwitem.ScripInfo) +
                                UFT_Convertor.GetActualQty(posItem.DayBuyQty, spgitemnew.mwitem.ScripInfo)) -
                                ( UFT_Convertor.GetActualQty(posItem.CfSellQty, spgitemnew.mwitem.ScripInfo) +
                                UFT_Convertor.GetActualQty(posItem.DaySellQty, spgitemnew.mwitem.ScripInfo) );

            spgitemnew.openBuyQty = UFT_Convertor.GetActualQty(posItem.OpenBuyQty, spgitemnew.mwitem.ScripInfo);
            spgitemnew.openSellQty = UFT_Convertor.GetActualQty(posItem.OpenSellQty, spgitemnew.mwitem.ScripInfo);
            if (posItem.mwItem.ScripInfo.InstrumentName.StartsWith("OP"))
            {
                // The key uses posItem.StrikePrice's default ToString, the same text stored on the
                // row, so DoRemoveRow can rebuild it.
                var strprc = posItem.mwItem.ScripInfo.Exchange + "_" + posItem.mwItem.ScripInfo.SymbolName + "_" + posItem.mwItem.ScripInfo.ExpiryDate + "_" + posItem.Product +
                                                    "_" + posItem.mwItem.ScripInfo.InstrumentName + "_" + posItem.StrikePrice + "_" + posItem.mwItem.ScripInfo.OptionType;
                AddToSpanGrid(strprc, true, spgitemnew);
                posCount++;
                return;
            }
            else
            {
                var strprc_nonOpt = posItem.mwItem.ScripInfo.Exchange + "_" + posItem.mwItem.ScripInfo.SymbolName + "_" + posItem.mwItem.ScripInfo.ExpiryDate + "_" + posItem.Product +
                                   "_" + posItem.mwItem.ScripInfo.InstrumentName + "_X";
                AddToSpanGrid(strprc_nonOpt, true, spgitemnew);
                posCount++;
            }
        }

        /// <summary>
        /// Works like DoGetPositions but for the given account, skipping the confirmation and
        /// account-mode checks and clearing the grid at once. The "SGETP2" tag makes the
        /// end-of-stream frame call DoContinueGetFromPos, so margins are requested as soon as the
        /// positions load. getFromPos decides whether an empty result warns.
        /// </summary>
        public void SetInstrItem(string symbol, bool getFromPos)
        {
            bShowPopup = getFromPos;
            if (string.IsNullOrEmpty(symbol))
            {
                UFT_Helper.ShowMessageBox(null, "Message", "Select Client Id", MilaBex.NorenConstants.IconType.WARNING);
                return;
            }
            if (spangridList.Count >= 1)
            {
                spangridList.Clear();
                spanGridDict.Clear();
                StatusTotalMargin = string.Empty;
                StatusExposureMargin = string.Empty;
                StatusSpan = string.Empty;
                StatusTotalAddn = string.Empty;
                StatusTotalTender = string.Empty;
                StatusTotalDelivery = string.Empty;
                StatusTotalSpecial = string.Empty;
                StatusTotalMarginAT = string.Empty;
                StatusExposureMarginAT = string.Empty;
                StatusSpanAT = string.Empty;
                StatusTotalAddnAT = string.Empty;
                StatusTotalTenderAT = string.Empty;
                StatusTotalDeliveryAT = string.Empty;
                StatusTotalSpecialAT = string.Empty;
            }
            string poscalcReqNo;
            poscalcReqNo = (++RequestNumer).ToString();
            UFT_Helper.ShowLogMessage(string.Format("Applying default qty for squared off positions.Please renter qty in spangrid for proper inputs"), "SpanCalculator");
            posCount = 0;
            ReqBroker.SendGetPositionsInt(onrecv_positionCalcAsync, symbol, true, "SGETP2", poscalcReqNo, null,null);
        }
        /// <summary>
        /// The window was invoked for an account: it becomes the current account; with applyLastFilter
        /// its positions are fetched again as with the last request.
        /// </summary>
        public void LoadAccount(string accountId, bool applyLastFilter)
        {
            Account = accountId;
            if (applyLastFilter)
                DoGetPositions();
        }

        /// <summary>
        /// Sends the margin request after a "SGETP2" positions load, unless the client search box
        /// has no selection.
        /// </summary>
        public void DoContinueGetFromPos()
        {
            if (string.IsNullOrEmpty(spc.sbxClient.__getSelectedViewId()))
                return;
            AddToSpanGrid(bShowPopup);
        }
        /// <summary>
        /// Rows, margin parameters and account mode are reset only when the user answers 1. The
        /// status strings are blanked whichever button is pressed.
        /// </summary>
        public void DoClearFromCurrGrid()
        {
            if (UFT_Helper.ShowMessageBox(null, "Message", "This will clear your SPAN Calculator Grid", MilaBex.NorenConstants.MsgBoxButtons.OkCancel,
                    MilaBex.NorenConstants.IconType.APP) == 1)
            {
                spangridList.Clear();
                spanGridDict.Clear();
                if(spanData!=null)
                    spanData.resetParams();
                defaultAccount = false;
                IsCli = true;
                spc.sbxClient.ResetToDefault();
                spc.grd_def_acc.IsEnabled = true;
            }
            StatusTotalMargin = string.Empty;
            StatusExposureMargin = string.Empty;
            StatusSpan = string.Empty;
            StatusTotalAddn = string.Empty;
            StatusTotalTender = string.Empty;
            StatusTotalDelivery = string.Empty;
            StatusTotalSpecial = string.Empty;
            StatusTotalMarginAT = string.Empty;
            StatusExposureMarginAT = string.Empty;
            StatusSpanAT = string.Empty;
            StatusTotalAddnAT = string.Empty;
            StatusTotalTenderAT = string.Empty;
            StatusTotalDeliveryAT = string.Empty;
            StatusTotalSpecialAT = string.Empty;
            doReset();
        }
        public void doReset()
        {
            SpanParamItem spanparam = new SpanParamItem();
            OmsProtos.SpanAndExposureMargin spanAndMargin = new OmsProtos.SpanAndExposureMargin();
            spanparam.CopyFrom(spanAndMargin);
        }

        /// <summary>
        /// Rebuilds the selected row's key in the same layout as the add paths and removes the
        /// entry from both stores, checking each separately. When the last row goes, the status
        /// strings and margin parameters are cleared too.
        /// </summary>
        public void DoRemoveRow()
        {
            if (SelectedSpanGridRow == null)
                return;

            string key;

            if (SelectedSpanGridRow.Instrument.StartsWith("OP"))
            {
                key = SelectedSpanGridRow.Exchange + "_" + SelectedSpanGridRow.SymbolName + "_" + SelectedSpanGridRow.ExpiryDate + "_" + SelectedSpanGridRow.Product +
                    "_" + SelectedSpanGridRow.Instrument + "_" + SelectedSpanGridRow.StrikePrice + "_" + SelectedSpanGridRow.OptionType;
            }
            else
            {
                key = SelectedSpanGridRow.Exchange + "_" + SelectedSpanGridRow.SymbolName + "_" + SelectedSpanGridRow.ExpiryDate + "_" + SelectedSpanGridRow.Product +
                    "_" + SelectedSpanGridRow.Instrument + "_X";
            }

            if (spanGridDict.ContainsKey(key))
            {
                spanGridDict.Remove(key);
            }

            if (spangridList.Contains(SelectedSpanGridRow))
            {
                spangridList.Remove(SelectedSpanGridRow);
            }
            if (spangridList.Count == 0)
            {
                StatusTotalMargin = string.Empty;
                StatusExposureMargin = string.Empty;
                StatusSpan = string.Empty;
                StatusTotalAddn = string.Empty;
                StatusTotalTender = string.Empty;
                StatusTotalDelivery = string.Empty;
                StatusTotalSpecial = string.Empty;
                StatusTotalMarginAT = string.Empty;
                StatusExposureMarginAT = string.Empty;
                StatusSpanAT = string.Empty;
                StatusTotalAddnAT = string.Empty;
                StatusTotalTenderAT = string.Empty;
                StatusTotalDeliveryAT = string.Empty;
                StatusTotalSpecialAT = string.Empty;
                if(spanData!=null)
                    spanData.resetParams();

            }
        }

        /// <summary>
        /// Runs after the default-account checkbox toggles defaultAccount. When it is on, the
        /// account-selection area is disabled and ignores input. When it is off, the area is
        /// re-enabled and the client search box is set again to its current selection.
        /// </summary>
        public void DoClickDefAccCheck()
        {
            if (defaultAccount)
            {
                spc.grd_def_acc.Focusable = false;
                spc.grd_def_acc.IsHitTestVisible = false;
                spc.grd_def_acc.IsEnabled = false;
                return;
            }
            else
            {
                spc.grd_def_acc.Focusable = true;
                spc.grd_def_acc.IsHitTestVisible = true;
                spc.grd_def_acc.IsEnabled = true;
                spc.sbxClient.SetClientId(spc.sbxClient.__getSelectedViewId(), string.Empty);
            }
        }

        /// <summary>
        /// Sets every row's CheckState; AddToSpanGrid(bool) sends only checked rows.
        /// </summary>
        public void DoCheckUnCheckAllRows(bool bVal)
        {
            foreach (var item in spangridList)
            {
                item.CheckState = bVal;
            }
        }

        /// <summary>
        /// Lets the user pick a .txt file and imports it through AddFromFile. Cancelling the dialog
        /// leaves the grid unchanged.
        /// </summary>
        private void DoOpenImportFile()
        {
            var fileDialog = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension
            fileDialog.DefaultExt = ".txt";
            fileDialog.Title = "Open Span Book";
            fileDialog.Filter = "Text documents (.txt)|*.txt";

            // Display OpenFileDialog by calling ShowDialog method
            Nullable<bool> result = fileDialog.ShowDialog();
            // Import the selected file
            if (result == true)
            {
                // Open document
                string filename = fileDialog.FileName;
                AddFromFile(filename);
            }
            return;
        }

        /// <summary>
        /// Runs the reply on the UI thread through Dispatcher.Invoke, which blocks the calling
        /// thread until done. An end-of-stream frame only logs, and only when eosReason holds an
        /// error code. Otherwise the six margin components and their trade variants are copied into
        /// spanData, and each total is their sum: Span 1000 and Exposure 500 with the rest zero
        /// give TotalMargin 1500. A reply of another type leaves spanAndMargin null, and the
        /// resulting exception is swallowed by the empty catch.
        /// </summary>
        public void onrecv_spanCalcAsync(IExtensible resp, bool EOS, byte[] orggrpid, byte[] eosReason)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    OmsProtos.SpanAndExposureMargin spanAndMargin = resp as OmsProtos.SpanAndExposureMargin;
                    if (EOS)
                    {
                        if (MilaBex.NorenUtils.CheckForErrCode(eosReason, "SpanCalculator"))
                        {
                            UFT_Helper.ShowLogMessage("Not a valid response. Please recheck the Span Calculator values", string.Empty);
                        }
                        return;
                    }
                    var spandata = new SpanParamItem();
                    spandata.CopyFrom(spanAndMargin);

                    spanData.Span = spanAndMargin.Span;
                    spanData.Exposure = spanAndMargin.Exposure;
                    spanData.Additional = spanAndMargin.Additional;
                    spanData.Tender = spanAndMargin.Tender;
                    spanData.Delivery = spanAndMargin.Delivery;
                    spanData.Special = spanAndMargin.Special;

                    spanData.SpanTrade = spanAndMargin.SpanTrade;
                    spanData.ExposureTrade = spanAndMargin.ExposureTrade;
                    spanData.AdditionalTrade = spanAndMargin.AdditionalTrade;
                    spanData.TenderTrade = spanAndMargin.TenderTrade;
                    spanData.DeliveryTrade = spanAndMargin.DeliveryTrade;
                    spanData.SpecialTrade = spanAndMargin.SpecialTrade;

                    spanData.TotalMargin = spanAndMargin.Span + spanAndMargin.Exposure + spanAndMargin.Additional + spanAndMargin.Tender + spanAndMargin.Delivery + spanAndMargin.Special;
                    spanData.TotalMarginAT = spanAndMargin.SpanTrade + spanAndMargin.ExposureTrade + spanAndMargin.AdditionalTrade + spanAndMargin.TenderTrade + spanAndMargin.DeliveryTrade + spanAndMargin.SpecialTrade;

                    double span = spanAndMargin.Span;
                    // Each displayed value is UFTConstants.CurrencySymbol followed by the number in "N"
                    // format, which uses the current culture's group separator and two decimals,
                    // e.g. 1234567.5 becomes "1,234,567.50" under an English culture.
                    StatusSpan =UFTConstants.CurrencySymbol+string.Format("{0:N}",span);
                    double exm = spanAndMargin.Exposure;
                    StatusExposureMargin =UFTConstants.CurrencySymbol+string.Format("{0:N}", exm);
                    double addn = spanAndMargin.Additional;
                    StatusTotalAddn = UFTConstants.CurrencySymbol+string.Format("{0:N}", addn);
                    double tender = spanAndMargin.Tender;
                    StatusTotalTender = UFTConstants.CurrencySymbol+string.Format("{0:N}", tender);
                    double delivery = spanAndMargin.Delivery;
                    StatusTotalDelivery = UFTConstants.CurrencySymbol+string.Format("{0:N}", delivery);
                    double special = spanAndMargin.Special;
                    StatusTotalSpecial = UFTConstants.CurrencySymbol+string.Format("{0:N}", special);
                    // The displayed total is summed again from the local doubles, so it equals
                    // spanData.TotalMargin.
                    double totalmargin = span + exm + addn +tender + delivery + special;
                    StatusTotalMargin = UFTConstants.CurrencySymbol + string.Format("{0:N}", totalmargin);
                    double span_Trade = spanAndMargin.SpanTrade;
                    StatusSpanAT =UFTConstants.CurrencySymbol+string.Format("{0:N}", span_Trade);
                    double e_Trade = spanAndMargin.ExposureTrade;
                    StatusExposureMarginAT = UFTConstants.CurrencySymbol+string.Format("{0:N}", e_Trade);
                    double a_Trade = spanAndMargin.AdditionalTrade;
                    StatusTotalAddnAT =UFTConstants.CurrencySymbol+ string.Format("{0:N}", a_Trade);
                    double t_Trade = spanAndMargin.TenderTrade;
                    StatusTotalTenderAT = UFTConstants.CurrencySymbol+string.Format("{0:N}", t_Trade);
                    double d_Trade = spanAndMargin.DeliveryTrade;
                    StatusTotalDeliveryAT =UFTConstants.CurrencySymbol+ string.Format("{0:N}", d_Trade);
                    double s_Trade = spanAndMargin.SpecialTrade;
                    StatusTotalSpecialAT = UFTConstants.CurrencySymbol+string.Format("{0:N}", s_Trade);
                    double totmaA_Trade = span_Trade+e_Trade+a_Trade+t_Trade+d_Trade+s_Trade;
                    StatusTotalMarginAT =UFTConstants.CurrencySymbol+string.Format("{0:N}", totmaA_Trade);
                }
                catch { }
            });
        }

        /// <summary>
        /// orggrpid is read as ASCII text split on '|'. Field 2 is the request number, and field 1
        /// is checked for the "SGETP2" tag. Frames for any other request number are dropped, and
        /// each data frame goes to onrecv_PositionAsync. On end of stream, only an "SGETP2" request
        /// continues to the margin request.
        /// </summary>
        private void onrecv_positionCalcAsync(IExtensible resp, bool EOS, byte[] orggrpid, byte[] eosReason)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                string[] rspFields = null;
                if (orggrpid != null)
                    rspFields = Encoding.ASCII.GetString(orggrpid).Split('|');
                // A missing orggrpid, or one with fewer than three fields, yields 0 for the
                // number.
                var frameRequestNo = (rspFields != null && rspFields.Length > 2) ? GeneralConvertor.GetLongValue(rspFields[2]) : 0;
                if (frameRequestNo != RequestNumer)
                    return;
                if (EOS)
                {
                    if (rspFields[1].Contains("SGETP2"))
                        DoContinueGetFromPos();
                    return;
                }
                onrecv_PositionAsync(resp as GetPositions);
            });
        }
    }
}
