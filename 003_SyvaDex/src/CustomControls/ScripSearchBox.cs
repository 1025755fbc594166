/*
 * A WPF search box for picking a scrip (a tradable instrument), built on a DbSearchBox base with a
 * DevExpress grid as its result popup. The constructor builds the grid columns and connects four
 * base callbacks: text changes run InitScripDbSearch, searches run OnTextChanged, arrow keys run
 * SearchAndSelect, and item selection runs OnSelectedItemChanged. The mode flags (symbol name,
 * ISIN, unique key, company name, or none) decide which ScripsDb query runs, what text is shown
 * for a chosen item, and whether a detail tooltip is built. Whatever the path, a choice ends in
 * the Exchange, Token and Symbol properties and the optional SelectionCallback. In autocomplete
 * mode, ApplyAutoComplete and a one-shot DispatcherTimer handle text completion and selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf.Grid;
using SyreVex;
using DevExpress.Xpf.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using SyvaDex;
using SyvaDex.UFT_Stores;
using System.Windows.Data;
using System.Data;
using MilaBex;

namespace SyvaDex.CustomControls
{
    public sealed partial class ScripSearchBox : SyvaDex.DbSearchBox
    {
        public ScripSearchBox()
            : base()
        {

            // ColumnMap must exist before InitScripSearchGrid runs, because that method registers
            // each column in it; excludedExchanges is created here so InitExcList and SetScrip can
            // use it without null checks.
            this.dgPopup.SelectionMode = MultiSelectMode.Row;
            this.ColumnMap = new Dictionary<string, UFT_DgColumn>();
            this.excludedExchanges = new List<string>();

            InitScripSearchGrid();
            this.SearchText(true);

            // These four delegates are the hooks the base calls. Their targets read the mode flags
            // at call time, so a mode set after construction still takes effect.
            this.onArrowKeyPress = new Func<bool, bool>(this.SearchAndSelect);
            this.onSearch = (Action)(() => OnTextChanged());
            this.onTextChanged = (Action)(() => InitScripDbSearch());
            this.onItemSelected = (Action)(() => OnSelectedItemChanged());


            this.dbSearchVM.toolTip = defaultToolTip;
            this.dbSearchVM.hintText = "Search Script";
            // A one-shot timer, started again by ApplyAutoComplete. On its tick it selects all the
            // text once the user has stayed focused on a chosen item. It starts at 3000 ms and
            // SetAutoComplete can change it through SetTimerInterval.
            this.Timer = new System.Windows.Threading.DispatcherTimer();
            this.Timer.Interval = TimeSpan.FromMilliseconds(3000);
            this.Timer.Tick += new EventHandler(DispatcherTimer_Tick);
            this.ResetSearch();

            // The initial key is stored as both key and text; SetSearchKey compares later keys
            // against it to decide whether to reset the current scrip.
            this.CurrentSearchKey = "FilterPopupDefaultFilter";
            this.CurrentSearchText = this.CurrentSearchKey;

        }

        #region Private Members
        private string token;
        private string exchange;
        private string symbol;
        /// <summary>
        /// A filter expression passed to every ScripsDb query, built by SetExchangeFilter, for
        /// example "[ExchangeSearch] = 'X&amp;'".
        /// </summary>
        private string excList;
        public Dictionary<string, UFT_DgColumn> ColumnMap;
        /// <summary>
        /// Exchanges whose items SetScrip refuses; InitExcList fills it.
        /// </summary>
        private List<string> excludedExchanges;
        private bool isSymbolNameSearch;
        private bool isUniqueKeySearch;
        private bool isCompanyNameSearch;
        private bool isIsinSearch;
        private bool isAutoComplete;
        /// <summary>
        /// The first match found by the last autocomplete query. AcceptAutoComplete commits it, and
        /// SearchAndSelect falls back to it.
        /// </summary>
        private SyvaDex.UFT_Stores.MarketWatchItem autoCompleteItem;
        private Action selectionCallback;
        private string searchKey;
        private string searchText;
        public string ExcList2;
        private System.Windows.Threading.DispatcherTimer Timer;
        /// <summary>
        /// Passed to each ScripsDb query as its broad-search argument; it starts true.
        /// </summary>
        private bool isBroadSearch = true;
        private string defaultToolTip = "Enter a script to search";
        #endregion

        #region public properties

        public string Token
        {
            get { return this.token; }
            set { this.token = value; }
        }

        /// <summary>
        /// Gets the exchnage of the script.
        /// </summary>
        /// <value>The exchange.</value>
        public string Exchange
        {
            get { return this.exchange; }
            set { this.exchange = value; }
        }

        public string Symbol
        {
            get { return this.symbol; }
            set { this.symbol = value; }
        }

        public string ExcList
        {
            get { return this.excList; }
            set { this.excList = value; }
        }
        #endregion

        #region private properties

        private bool IsSymbolNameSearch
        {
            get { return this.isSymbolNameSearch; }
            set { this.isSymbolNameSearch = value; }
        }

        private bool IsUniqueKeySearch
        {
            get { return this.isUniqueKeySearch; }
            set { this.isUniqueKeySearch = value; }
        }

        private bool IsCompanyNameSearch
        {
            get { return this.isCompanyNameSearch; }
            set { this.isCompanyNameSearch = value; }
        }

        private bool IsIsinSearch
        {
            get { return this.isIsinSearch; }
            set { this.isIsinSearch = value; }
        }

        private bool IsBroadSearch
        {
            get { return this.isBroadSearch; }
            set { this.isBroadSearch = value; }
        }

        private bool IsAutoComplete
        {
            get { return this.isAutoComplete; }
            set { this.isAutoComplete = value; }
        }

        private Action SelectionCallback
        {
            get { return this.selectionCallback; }
            set { this.selectionCallback = value; }
        }

        private string CurrentSearchKey
        {
            get { return this.searchKey; }
            set { this.searchKey = value; }
        }

        private string CurrentSearchText
        {
            get { return this.searchText; }
            set { this.searchText = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the eleven popup columns, adding each to the grid and to ColumnMap under its
        /// initial header. SetColumnsVisibility indexes all eleven keys directly, so removing or
        /// renaming an entry here makes it throw KeyNotFoundException. Keys stay fixed even after
        /// SetColumnHeader changes a displayed header.
        /// </summary>
        private void InitScripSearchGrid()
        {
            UFT_DgColumn tradingSymbolColumn = new UFT_DgColumn();
            tradingSymbolColumn.Header = "Trading Symbol";
            tradingSymbolColumn.Binding = new Binding("Trading_Symbol");
            tradingSymbolColumn.BestFitMode = BestFitMode.Smart;
            tradingSymbolColumn.Width = new GridColumnWidth(80.0);
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)tradingSymbolColumn);
            this.ColumnMap.Add("Trading Symbol", tradingSymbolColumn);

            UFT_DgColumn symbolNameColumn = new UFT_DgColumn();
            symbolNameColumn.Header = "Symbol Name";
            symbolNameColumn.Binding = new Binding("ScripInfo.SymbolName");
            symbolNameColumn.BestFitMode = BestFitMode.Smart;
            symbolNameColumn.Width = new GridColumnWidth(150.0, GridColumnUnitType.Pixel);
            symbolNameColumn.Visible = false;
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)symbolNameColumn);
            this.ColumnMap.Add("Symbol Name", symbolNameColumn);

            UFT_DgColumn expiryDate = new UFT_DgColumn();
            expiryDate.Header = "Expiry";
            expiryDate.Binding = new Binding("Expiry");
            expiryDate.BestFitMode = BestFitMode.Smart;
            expiryDate.Width = new GridColumnWidth(70.0);
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)expiryDate);
            this.ColumnMap.Add("Expiry", expiryDate);

            UFT_DgColumn symbolColumn = new UFT_DgColumn();
            symbolColumn.Header = "Symbol";
            symbolColumn.Binding = (BindingBase)new Binding("Symbol");
            symbolColumn.Width = new GridColumnWidth(130.0);
            symbolColumn.BestFitMode = BestFitMode.Smart;
            symbolColumn.Visible = false;
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)symbolColumn);
            this.ColumnMap.Add("Symbol", symbolColumn);

            UFT_DgColumn instNameColumn = new UFT_DgColumn();
            instNameColumn.Header = "InstrumentName";
            instNameColumn.Binding = new Binding("ScripInfo.InstrumentName");
            instNameColumn.Width = new GridColumnWidth(160.0);
            instNameColumn.BestFitMode = BestFitMode.Smart;
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)instNameColumn);
            this.ColumnMap.Add("InstrumentName", instNameColumn);

            UFT_DgColumn optTypeColumn = new UFT_DgColumn();
            optTypeColumn.Header = "Option Type";
            optTypeColumn.Binding = new Binding("ScripInfo.OptionType");
            optTypeColumn.BestFitMode = BestFitMode.Smart;
            optTypeColumn.Width = new GridColumnWidth(100.0);
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)optTypeColumn);
            this.ColumnMap.Add("Option Type", optTypeColumn);

            UFT_DgColumn sPriceColumn = new UFT_DgColumn();
            sPriceColumn.Header = "StrikePrice";
            sPriceColumn.Binding = new Binding("ScripInfo.StrikePrice");
            sPriceColumn.BestFitMode = BestFitMode.Smart;
            sPriceColumn.Width = new GridColumnWidth(100.0);
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)sPriceColumn);
            this.ColumnMap.Add("StrikePrice", sPriceColumn);

            UFT_DgColumn tokenCol = new UFT_DgColumn();
            tokenCol.Header = "Token";
            tokenCol.BestFitMode = BestFitMode.Smart;
            tokenCol.Width = new GridColumnWidth(100.0);

            // The Token column shows a value that StrikePriceFormatter computes from two bound
            // properties, Token and strikePrice, rather than the raw token.
            MultiBinding tokenBinding = new MultiBinding();
            tokenBinding.Converter = new StrikePriceFormatter();
            Binding binding1 = new Binding();
            binding1.Path = new System.Windows.PropertyPath("Token", Array.Empty<object>());
            Binding binding2 = new Binding();
            binding2.Path = new System.Windows.PropertyPath("strikePrice", Array.Empty<object>());
            tokenBinding.Bindings.Add(binding1);
            tokenBinding.Bindings.Add(binding2);
            tokenCol.Binding = tokenBinding;

            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)tokenCol);
            this.ColumnMap.Add("Token", tokenCol);

            UFT_DgColumn comNameCol = new UFT_DgColumn();
            comNameCol.Header = "Company Name";
            comNameCol.Binding = new Binding("ScripInfo.CompanyName");
            comNameCol.BestFitMode = BestFitMode.Smart;
            comNameCol.Width = new GridColumnWidth(120.0);
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)comNameCol);
            this.ColumnMap.Add("Company Name", comNameCol);

            UFT_DgColumn isinCol = new UFT_DgColumn();
            isinCol.Header = "ISIN";
            isinCol.Binding = new Binding("ScripInfo.Isin");
            isinCol.BestFitMode = BestFitMode.Smart;
            isinCol.Visible = false;
            isinCol.Width = new GridColumnWidth(150.0);
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)isinCol);
            this.ColumnMap.Add("ISIN", isinCol);

            UFT_DgColumn uniqueKeyCol = new UFT_DgColumn();
            uniqueKeyCol.Header = "Unique Key";
            uniqueKeyCol.Binding = new Binding("ScripInfo.UniqueKey");
            uniqueKeyCol.BestFitMode = BestFitMode.Smart;
            uniqueKeyCol.Width = new GridColumnWidth(200.0);
            this.dgPopup.Columns.Add((DevExpress.Xpf.Grid.GridColumn)uniqueKeyCol);
            this.ColumnMap.Add("Unique Key", uniqueKeyCol);
        }

        /// <summary>
        /// The text-changed handler: it runs one ScripsDb query chosen by mode, in the priority
        /// order symbol name, ISIN, unique key, company name, then the plain GetScrips query. Empty
        /// text or an empty result leaves the candidates unchanged. In autocomplete mode only the
        /// first result is kept and applied to the text; otherwise the whole list goes to the
        /// popup.
        /// </summary>
        private void InitScripDbSearch()
        {
            if (selCandidate == null) return;

            if (!this.IsSymbolNameSearch && !this.IsUniqueKeySearch && !this.IsCompanyNameSearch && !this.IsIsinSearch)
                this.dbSearchVM.toolTip = this.defaultToolTip;
            // Symbol and autoCompleteItem are cleared before the query, so an earlier choice does
            // not survive new typing, even when the query returns nothing.
            this.showPopupTimer.Stop();
            this.Symbol = string.Empty;
            this.autoCompleteItem = null;
            string text = this.txtSearch.Text;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            List<object> mwItems = null;
            if (this.IsSymbolNameSearch)
                mwItems = ((SyvaDex.ScripsDb)this.selCandidate).GetScrips(text, this.ExcList, this.IsBroadSearch, this.IsAutoComplete, string.Empty, false, this.ExcList2);
            else if (this.IsIsinSearch)
                mwItems = ((SyvaDex.ScripsDb)this.selCandidate).GetScripsStartWith(text, this.ExcList, this.IsBroadSearch, string.Empty, false);
            else if (this.IsUniqueKeySearch)
                mwItems = ((SyvaDex.ScripsDb)this.selCandidate).SearchScrips(text, this.ExcList, this.IsBroadSearch, string.Empty, false);
            else if (this.IsCompanyNameSearch)
                mwItems = ((SyvaDex.ScripsDb)this.selCandidate).ScanScripByInstrument(text, this.ExcList, this.IsBroadSearch, string.Empty, false);
            else
                mwItems = ((SyvaDex.ScripsDb)this.selCandidate).GetScrips(text, this.ExcList, this.IsBroadSearch, string.Empty, false, false);

            if (mwItems == null || mwItems.Count == 0) return;

            if (this.IsAutoComplete)
            {
                this.autoCompleteItem = mwItems[0] as SyvaDex.UFT_Stores.MarketWatchItem;
                this.ApplyAutoComplete(mwItems[0] as SyvaDex.UFT_Stores.MarketWatchItem);
                return;
            }

            this.SetCandidates(mwItems);
        }

        /// <summary>
        /// Copies the popup's selected item into the text box, tooltip and the
        /// Exchange/Token/Symbol properties, then calls the callback. The SelectedItem is cast
        /// directly, so it must be a MarketWatchItem.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            this.txtSearch.Text = this.GetTextToBind((SyvaDex.UFT_Stores.MarketWatchItem)this.dbSearchVM.SelectedItem);
            this.txtSearch.FontWeight = FontWeights.Bold;
            this.txtSearch.CaretIndex = this.txtSearch.Text.Length;
            this.UpdateToolTip((SyvaDex.UFT_Stores.MarketWatchItem)this.dbSearchVM.SelectedItem);
            this.Token = ((SyvaDex.UFT_Stores.MarketWatchItem)this.dbSearchVM.SelectedItem).Token;
            this.Exchange = ((SyvaDex.UFT_Stores.MarketWatchItem)this.dbSearchVM.SelectedItem).Exchange;
            this.Symbol = ((SyvaDex.UFT_Stores.MarketWatchItem)this.dbSearchVM.SelectedItem).Trading_Symbol;
            this.SelectionCallback?.Invoke();
        }

        /// <summary>
        /// Completes the typed text from the given item and selects the added part. pos starts as
        /// the text length, or as the length of the first word if the text has spaces. Typing "AB"
        /// with SymbolName "ABCD" replaces the text with "ABCD", giving pos 2 and selLength 4, so
        /// Select(2, 2) highlights "CD". When the text converts to a positive number and the item's
        /// token starts with it (for example "12" and token "12345"), the text is left as typed and
        /// the selection starts at 0.
        /// </summary>
        private void ApplyAutoComplete(SyvaDex.UFT_Stores.MarketWatchItem e_WatchScrip_Item)
        {
            if (e_WatchScrip_Item == null)
                return;
            try
            {
                int pos = 0;
                int selLength = 0;

                if (string.IsNullOrEmpty(this.txtSearch.Text))
                    return;

                pos = this.txtSearch.Text.Length;
                string[] strArray = this.txtSearch.Text.Split(' ');
                if (strArray != null && strArray.Length > 1)
                    pos = strArray[0].Length;
                if (MilaBex.UFT_Convertor.GetLongValue(this.txtSearch.Text) > 0L && e_WatchScrip_Item.ScripInfo.Token.StartsWith(this.txtSearch.Text))
                {
                    // setChecked is raised only around the text change and lowered right after, so
                    // the base sees the programmatic edit as flagged.
                    this.setChecked = true;
                    pos = 0;
                    selLength = e_WatchScrip_Item.ScripInfo.SymbolName.Length;
                }
                else
                {
                    selLength = e_WatchScrip_Item.ScripInfo.SymbolName.Length;
                    this.setChecked = true;
                    this.txtSearch.Text = e_WatchScrip_Item.ScripInfo.SymbolName;
                }
                this.setChecked = false;

                // AcceptAutoComplete may overwrite the text with GetTextToBind's value before the
                // selection range below is applied to it.
                this.AcceptAutoComplete();
                // Clamping keeps the length argument to Select non-negative when the symbol name
                // is shorter than the first word typed.
                if (selLength < pos)
                    selLength = pos;

                this.txtSearch.Select(pos, selLength - pos);

                // Restarting the timer makes the select-all on tick happen one full interval after
                // the last completion.
                if (Timer.IsEnabled)
                    Timer.Stop();
                Timer.Start();
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Runs once per Start. It selects the whole text only if the box still has keyboard focus
        /// and the base reports an item selected, then stops the timer.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (this.txtSearch.IsKeyboardFocusWithin && this.IsItemSelected())
                this.txtSearch.SelectAll();
            this.Timer.Stop();
        }

        /// <summary>
        /// The search handler. In autocomplete mode with nothing selected, it queries by the typed
        /// prefix only, stripping the highlighted completion: with text "ABCD" and "CD" selected,
        /// input becomes "AB". Otherwise the text is matched as a token, using
        /// GetScripsByTokenMatch or GetScripsByToken depending on the symbol-name flag.
        /// </summary>
        private void OnTextChanged()
        {
            if (this.IsAutoComplete && !this.IsItemSelected())
            {
                string input = this.txtSearch.Text;
                try
                {
                    if (!string.IsNullOrEmpty(this.txtSearch.SelectedText))
                        input = this.txtSearch.Text.Remove(input.Length - this.txtSearch.SelectedText.Length);
                }
                catch
                {
                    input = this.txtSearch.Text;
                }
                this.SetCandidates(((SyvaDex.ScripsDb)this.selCandidate).GetScrips(input, this.ExcList, this.IsBroadSearch, this.IsAutoComplete, string.Empty, false, this.ExcList2));
            }
            else
            {
                // Without autocomplete the typed text is looked up as a token or a symbol name.
                if (string.IsNullOrEmpty(this.txtSearch.Text))
                    return;

                if (!this.IsSymbolNameSearch)
                    this.SetCandidates(((SyvaDex.ScripsDb)this.selCandidate).GetScripsByTokenMatch(this.txtSearch.Text, false));
                else
                    this.SetCandidates(((SyvaDex.ScripsDb)this.selCandidate).GetScripsByToken(this.txtSearch.Text, false));
            }
        }

        /// <summary>
        /// The arrow-key handler. It returns false only when autocomplete is on and the text is
        /// empty; every other path returns true. In autocomplete symbol-name mode it commits an
        /// item directly instead of filling the popup, and calls the callback only when an item was
        /// found.
        /// </summary>
        private bool SearchAndSelect(bool h)
        {
            if (this.IsAutoComplete)
            {
                if (string.IsNullOrEmpty(this.txtSearch.Text))
                    return false;
                if (!this.IsSymbolNameSearch)
                {
                    this.SetCandidates(((SyvaDex.ScripsDb)this.selCandidate).GetScripsByTokenMatch(this.txtSearch.Text, false));
                }
                else
                {
                    SyvaDex.UFT_Stores.MarketWatchItem e_WatchScrip_Item = null;
                    // The cached autocomplete item is used unless the base reports the state
                    // checked by IsItemSelected, in which case the store is queried again with the last item
                    // and h.
                    if (!this.IsItemSelected())
                        e_WatchScrip_Item = this.autoCompleteItem;
                    else
                        e_WatchScrip_Item = ((SyvaDex.ScripsDb)this.selCandidate).ScanScrip(this.txtSearch.Text, (SyvaDex.UFT_Stores.MarketWatchItem)this.oldInstName, h);
                    if (e_WatchScrip_Item != null)
                    {
                        this.SetScrip(e_WatchScrip_Item, true);
                        this.SelectionCallback?.Invoke();
                    }
                }
            }
            else if (!string.IsNullOrEmpty(this.txtSearch.Text))
            {
                if (!this.IsSymbolNameSearch)
                {
                    this.SetCandidates(((SyvaDex.ScripsDb)this.selCandidate).GetScripsByTokenMatch(this.txtSearch.Text, false));
                }
                else
                {
                    this.SetCandidates(((SyvaDex.ScripsDb)this.selCandidate).GetScripsByToken(this.txtSearch.Text, false));
                }
            }
            return true;
        }

        /// <summary>
        /// In any of the four special modes the tooltip is removed. Otherwise it lists the Token
        /// and Symbol lines, followed by only those optional fields that carry a value. For
        /// example, an item with a strike price of 0 and a lot size of 50 gets a "Lot: 50" line but
        /// no StrikePrice line. A null item leaves the default tooltip.
        /// </summary>
        private void UpdateToolTip(SyvaDex.UFT_Stores.MarketWatchItem h)
        {
            string text = this.defaultToolTip;
            if (this.IsSymbolNameSearch || this.IsUniqueKeySearch || this.IsCompanyNameSearch || this.IsIsinSearch)
            {
                this.dbSearchVM.toolTip = null;
                return;
            }
            if (h != null)
            {
                text = "Token: " + h.Token;
                text = text + Environment.NewLine + "Symbol: " + h.ScripInfo.SymbolName;
                if (!string.IsNullOrEmpty(h.ScripInfo.UniqueKey))
                    text = text + Environment.NewLine + "Unique Key: " + h.ScripInfo.UniqueKey;
                if (!string.IsNullOrEmpty(h.ScripInfo.InstrumentName))
                    text = text + Environment.NewLine + "Name: " + h.ScripInfo.InstrumentName;
                if (!string.IsNullOrEmpty(h.ScripInfo.OptionType))
                    text = text + Environment.NewLine + "Option: " + h.ScripInfo.OptionType;
                if (h.ScripInfo.StrikePrice != 0.0)
                    text = text + Environment.NewLine + "StrikePrice: " + h.ScripInfo.StrikePrice.ToString();
                if (!string.IsNullOrEmpty(h.ScripInfo.ExpiryDate))
                    text = text + Environment.NewLine + "Expiry: " + h.ScripInfo.ExpiryDate;
                if (h.ScripInfo.TickSize > 0.0)
                    text = text + Environment.NewLine + "Tick: " + h.ScripInfo.TickSize.ToString();
                if (h.ScripInfo.LotSize > 0)
                    text = text + Environment.NewLine + "Lot: " + h.ScripInfo.LotSize.ToString();
                if (!string.IsNullOrEmpty(h.ScripInfo.SpreadTradingSymbolLeg1))
                    text = text + Environment.NewLine + "SpreadTradingSymbolLeg1: " + h.ScripInfo.SpreadTradingSymbolLeg1;
                if (!string.IsNullOrEmpty(h.ScripInfo.SpreadTradingSymbolLeg2))
                    text = text + Environment.NewLine + "SpreadTradingSymbolLeg2: " + h.ScripInfo.SpreadTradingSymbolLeg2;
            }
            this.dbSearchVM.toolTip = text;
        }

        /// <summary>
        /// Chooses the field shown in the text box for an item, checked in the order unique key,
        /// symbol name, ISIN, company name, with the trading symbol as the fallback. A null item
        /// gives an empty string.
        /// </summary>
        private string GetTextToBind(SyvaDex.UFT_Stores.MarketWatchItem h)
        {
            if (h == null)
                return string.Empty;
            if (this.IsUniqueKeySearch)
                return h.ScripInfo.UniqueKey;
            if (this.IsSymbolNameSearch)
                return h.ScripInfo.SymbolName;
            if (this.IsIsinSearch)
                return h.ScripInfo.Isin;
            if (this.IsCompanyNameSearch)
                return h.ScripInfo.CompanyName;
            return h.Trading_Symbol;
        }

        #endregion

        /// <summary>
        /// A positive value switches autocomplete on and is passed on as the timer interval; for
        /// example 500 enables it at 500, while 0 or a negative value turns it off.
        /// </summary>
        internal void SetAutoComplete(long h)
        {
            this.IsAutoComplete = h > 0L;
            this.SetTimerInterval((double)h, h > 0L);
        }

        internal void Callback(Action h)
        {
            this.SelectionCallback = h;
        }

        #region Public Methods

        /// <summary>
        /// Commits the cached autocomplete item only when no item is already selected and the
        /// current text is still a prefix of its symbol name or token. This stops a stale
        /// completion from being accepted after the user has typed something different. It updates
        /// the same state as OnSelectedItemChanged, then calls the callback.
        /// </summary>
        public void AcceptAutoComplete()
        {
            if (this.IsItemSelected())
                return;
            if (this.autoCompleteItem == null)
                return;
            if (!this.autoCompleteItem.ScripInfo.SymbolName.StartsWith(this.txtSearch.Text) && !this.autoCompleteItem.ScripInfo.Token.StartsWith(this.txtSearch.Text))
                return;
            this.SetScrip(this.autoCompleteItem, true);
            this.txtSearch.Text = this.GetTextToBind(this.autoCompleteItem);
            this.txtSearch.FontWeight = FontWeights.Bold;
            this.txtSearch.CaretIndex = this.txtSearch.Text.Length;
            this.UpdateToolTip(this.autoCompleteItem);
            this.Token = this.autoCompleteItem.Token;
            this.Exchange = this.autoCompleteItem.Exchange;
            this.Symbol = this.autoCompleteItem.Trading_Symbol;
            this.SelectionCallback?.Invoke();
        }

        /// <summary>
        /// When the check done by IsDataLoaded fails, the item is looked up again by "exchange:token". It
        /// returns null if the text or token is empty.
        /// </summary>
        public SyvaDex.UFT_Stores.MarketWatchItem GetSelectedItem()
        {
            // The stored lookup key joins exchange and token with a pipe; Exchange "X" and Token
            // "101" look up "X|101".
            if (!this.IsDataLoaded())
            {
                if (string.IsNullOrEmpty(this.txtSearch.Text) || string.IsNullOrEmpty(this.Token))
                    return null;
                else
                    return SyvaDex.ScripsStore.GetByTokenKey(Exchange + "|" + Token);
            }
            // When data is loaded, the base's searchText field holds the item stored by SetScrip,
            // cast back to MarketWatchItem.
            if (base.searchText != null)
                return (SyvaDex.UFT_Stores.MarketWatchItem)base.searchText;
            return null;
        }


        /// <summary>
        /// Uses a colon in the instrument id ("X:101"), unlike the pipe-joined key that SetScrip
        /// and GetSelectedItem pass to ScripsStore.
        /// </summary>
        public void GetInstIdAndExchange(ref string instId, ref string symbol)
        {
            instId = Exchange + ":" + Token;
            symbol = Symbol;
        }

        /// <summary>
        /// Every SetScrip overload leads to the item overload: exchange and token build the
        /// "exchange|token" key, and the key is resolved through ScripsStore.GetByTokenKey. An
        /// empty part stops the chain with no change.
        /// </summary>
        public void SetScrip(string exchange, string token, bool update)
        {
            if (string.IsNullOrEmpty(exchange) || string.IsNullOrEmpty(token))
                return;
            SetScrip(exchange + "|" + token, update);
        }

        public void SetScrip(string h, bool l)
        {
            if (string.IsNullOrEmpty(h))
                return;
            SyvaDex.UFT_Stores.MarketWatchItem e_WatchScrip_Item = SyvaDex.ScripsStore.GetByTokenKey(h);
            this.SetScrip(e_WatchScrip_Item, l);
        }

        /// <summary>
        /// Ignores a null item or one whose exchange is in excludedExchanges, leaving the current
        /// state unchanged. Otherwise it records the item as the base search value and as
        /// oldInstName, which SearchAndSelect scans from, and displays it. The flag l is passed on
        /// to the base SearchText call.
        /// </summary>
        public void SetScrip(SyvaDex.UFT_Stores.MarketWatchItem e_WatchScrip_Item, bool l)
        {
            if (e_WatchScrip_Item == null)
                return;
            if (this.excludedExchanges != null && this.excludedExchanges.Count > 0 && this.excludedExchanges.Contains(e_WatchScrip_Item.Exchange))
                return;
            this.Exchange = e_WatchScrip_Item.Exchange;
            this.Symbol = e_WatchScrip_Item.Trading_Symbol;
            this.Token = e_WatchScrip_Item.Token;
            base.searchText = e_WatchScrip_Item;
            this.oldInstName = base.searchText;
            this.SearchText(this.GetTextToBind(e_WatchScrip_Item), l);
            this.UpdateToolTip(e_WatchScrip_Item);
        }

        /// <summary>
        /// Returns whether the box holds a usable value. With data loaded, a non-empty Symbol
        /// passes; otherwise it passes only when the base reports an item selected. Without data,
        /// any non-empty text passes. On failure the text box gets focus, and an error box is shown
        /// only when a message l is given.
        /// </summary>
        public bool Validate(System.Windows.Window h, string l)
        {
            bool flag = true;
            if (this.IsDataLoaded())
            {
                if (string.IsNullOrEmpty(this.Symbol))
                    flag = this.IsItemSelected();
            }
            else
                flag = !string.IsNullOrEmpty(this.txtSearch.Text);
            if (!flag)
            {
                ((System.Windows.UIElement)this.txtSearch).Focus();
                if (!string.IsNullOrEmpty(l))
                    UFT_Helper.ShowMessageBox(h, "Script: ", l, MilaBex.NorenConstants.IconType.Error);
            }
            return flag;
        }

        /// <summary>
        /// Returns false whenever CanValidate does. Otherwise, with data loaded it returns
        /// HasValidSelection, and without data it returns whether the text is non-empty.
        /// </summary>
        public bool GetErrorStatus()
        {
            bool flag1 = true;
            if (!this.CanValidate())
                return false;
            if (this.IsDataLoaded())
                flag1 = this.HasValidSelection();
            else
                flag1 = !string.IsNullOrEmpty(this.txtSearch.Text);
            return flag1;
        }

        /// <summary>
        /// Only in symbol-name mode with a stored search text does it look up a single item by that
        /// text and commit it; a missing item returns early, before the focus step. In every other
        /// case it moves focus to h when h is given.
        /// </summary>
        public void SelectBySearchText(System.Windows.UIElement h)
        {
            if (!string.IsNullOrEmpty(this.CurrentSearchText) && this.IsSymbolNameSearch)
            {
                SyvaDex.UFT_Stores.MarketWatchItem e_WatchScrip_Item = null;
                object obj = ((SyvaDex.ScripsDb)this.selCandidate).GetOneScripItemFromKey(this.CurrentSearchText, false);
                if (obj == null)
                    return;
                e_WatchScrip_Item = obj as SyvaDex.UFT_Stores.MarketWatchItem;
                this.SetScrip(e_WatchScrip_Item, true);
                this.SelectionCallback?.Invoke();
            }
            h?.Focus();
        }

        /// <summary>
        /// Clears the text and the selected scrip. setChecked is held true while the text is
        /// emptied, as in ApplyAutoComplete, so the base sees the edit as programmatic.
        /// </summary>
        public void ResetWatchScrip()
        {
            this.setChecked = true;
            this.txtSearch.Text = string.Empty;
            this.Exchange = string.Empty;
            this.Token = string.Empty;
            this.Symbol = string.Empty;
            base.searchText = null;
            if (!this.IsSymbolNameSearch && !this.IsUniqueKeySearch && !this.IsCompanyNameSearch && !this.IsIsinSearch)
                this.dbSearchVM.toolTip = this.defaultToolTip;
            this.setChecked = false;
        }

        public void SetSearchEnabled(bool h)
        {
            this.dbSearchVM.EnableSearch = h;
        }

        /// <summary>
        /// Empty or "ALL" is stored as given, with no filter expression; any other value x becomes
        /// "[ExchangeSearch] = 'x&amp;'".
        /// </summary>
        public void SetExchangeFilter(string h)
        {
            if (string.IsNullOrEmpty(h) || h == "ALL")
            {
                this.ExcList = h;
                return;
            }
            this.ExcList = "[ExchangeSearch] = '" + h + "&'";
        }

        /// <summary>
        /// Builds an equality filter for one exchange and an In list for several: ["X","Y"] gives
        /// "[ExchangeSearch] In ('X&amp;','Y&amp;')". A null or empty list clears the filter.
        /// </summary>
        public void SetExchangeFilter(List<string> excs)
        {
            if (excs == null || excs.Count == 0)
            {
                this.ExcList = string.Empty;
                return;
            }
            if (excs.Count == 1)
            {
                this.ExcList = "[ExchangeSearch] = '" + excs[0] + "&'";
                return;
            }
            for (int i = 0; i < excs.Count; i++)
            {
                string exc = excs[i];
                if (i == 0)
                    this.ExcList = "[ExchangeSearch] In ('" + exc + "&'";
                else
                    this.ExcList = this.ExcList + ",'" + exc + "&'";
            }
            this.ExcList = this.ExcList + ")";
        }

        /// <summary>
        /// Appends ";Default" to a non-blank key, so "abc" becomes "abc;Default", while null or
        /// blank gives "Default" (a blank key such as "  " keeps its spaces). Switching to a
        /// different key clears the current scrip.
        /// </summary>
        public void SetSearchKey(string h)
        {
            if (!string.IsNullOrWhiteSpace(h))
                h += ";";
            h += "Default";
            if (!string.IsNullOrEmpty(this.CurrentSearchKey) && this.CurrentSearchKey != h)
                this.ResetWatchScrip();
            this.CurrentSearchText = h;
            this.CurrentSearchKey = h;
        }

        /// <summary>
        /// Unlike the overload above, this one always appends ";" to the key and stores the
        /// separate text l, which SelectBySearchText later looks up.
        /// </summary>
        public void SetSearchKey(string h, string l)
        {
            h += ";";
            if (!string.IsNullOrEmpty(this.CurrentSearchKey) && this.CurrentSearchKey != h)
                this.ResetWatchScrip();
            this.CurrentSearchText = l;
            this.CurrentSearchKey = h;
        }

        /// <summary>
        /// Appends without removing duplicates; a null list makes AddRange throw
        /// ArgumentNullException.
        /// </summary>
        public void InitExcList(List<string> excChange)
        {
            if (this.excludedExchanges == null)
                return;
            this.excludedExchanges.AddRange(excChange);
        }

        public void ShowTradingSymbolColumns()
        {
            this.SetColumnsVisibility(false, true, false, false, true, false, false, false, false, false, false);
        }

        /// <summary>
        /// Turns on symbol-name mode, which changes the query, the displayed text and the tooltip,
        /// and shows the Symbol Name and Option Type columns.
        /// </summary>
        public void SetSymbolNameSearch()
        {
            this.IsSymbolNameSearch = true;
            dbSearchVM.toolTip = null;
            dbSearchVM.bShowToolTip = false;
            this.SetColumnsVisibility(false, false, true, false, false, true, false, false, false, false, false);
        }

        public void SetSymbolNameSearchWithExpiry()
        {
            this.IsSymbolNameSearch = true;

            dbSearchVM.toolTip = null;
            dbSearchVM.bShowToolTip = false;
            this.SetColumnsVisibility(true, false, true, false, false, false, false, false, false, false, false);
        }

        /// <summary>
        /// ISIN and unique-key modes are exclusive with each other, so each setter clears the other
        /// flag; GetTextToBind and InitScripDbSearch still give symbol-name mode priority.
        /// </summary>
        public void SetIsinSearch()
        {
            this.IsIsinSearch = true;
            this.IsUniqueKeySearch = false;
            dbSearchVM.toolTip = (null);
            dbSearchVM.bShowToolTip = false;
            this.SetColumnsVisibility(false, false, false, false, false, false, false, false, false, true, true);
        }

        public void SetCompanyNameSearch()
        {
            this.IsCompanyNameSearch = true;
            dbSearchVM.toolTip = null;
            dbSearchVM.bShowToolTip = false;
            this.SetColumnsVisibility(false, false, false, false, false, false, false, false, true, true, false);
        }

        /// <summary>
        /// Turning unique-key mode off restores the default tooltip and the same column set as
        /// ShowDefaultColumns.
        /// </summary>
        public void SetUniqueKeySearch(bool h)
        {
            this.IsIsinSearch = false;
            if (h)
            {
                this.IsUniqueKeySearch = h;
                dbSearchVM.toolTip = null;
                dbSearchVM.bShowToolTip = false;
                this.SetColumnsVisibility(false, false, false, true, false, false, false, false, false, true, false);
            }
            else
            {
                this.IsUniqueKeySearch = h;

                dbSearchVM.toolTip = this.defaultToolTip;

                this.SetColumnsVisibility(false, false, false, false, true, true, true, true, true, true, false);
            }
        }

        public void SetBroadSearch(bool h)
        {
            this.IsBroadSearch = h;
        }

        public void ShowDefaultColumns()
        {
            this.SetColumnsVisibility(false, false, false, false, true, true, true, true, true, true, false);
        }

        /// <summary>
        /// The arguments follow a fixed order that differs from the order the columns are created
        /// in; for example the first argument controls Expiry, not Trading Symbol. All eleven
        /// ColumnMap keys must exist.
        /// </summary>
        public void SetColumnsVisibility(
          bool argExpires,
          bool argTradingSymbol,
          bool argSymbolName,
          bool argSymbol,
          bool argInstrumentName,
          bool argOption,
          bool argStrikePrice,
          bool argToken,
          bool argCompName,
          bool argUKey,
          bool argISIN)
        {
            this.ColumnMap["Expiry"].Visible = argExpires;
            this.ColumnMap["Trading Symbol"].Visible = argTradingSymbol;
            this.ColumnMap["Symbol Name"].Visible = argSymbolName;
            this.ColumnMap["Symbol"].Visible = argSymbol;
            this.ColumnMap["InstrumentName"].Visible = argInstrumentName;
            this.ColumnMap["Option Type"].Visible = argOption;
            this.ColumnMap["StrikePrice"].Visible = argStrikePrice;
            this.ColumnMap["Token"].Visible = argToken;
            this.ColumnMap["Company Name"].Visible = argCompName;
            this.ColumnMap["Unique Key"].Visible = argUKey;
            this.ColumnMap["ISIN"].Visible = argISIN;
        }

        public void SetDefaultToolTip(string h)
        {
            this.defaultToolTip = h;
        }

        /// <summary>
        /// h is the ColumnMap key (the header the column was created with); an unknown key or an
        /// empty argument is ignored.
        /// </summary>
        public void SetColumnHeader(string h, string l)
        {
            if (string.IsNullOrEmpty(h) || string.IsNullOrEmpty(l))
                return;

            if (!this.ColumnMap.ContainsKey(h))
                return;

            this.ColumnMap[h].Header = l;
        }

        /// <summary>
        /// An empty or unknown key is ignored; otherwise the width is replaced with the value l.
        /// </summary>
        public void SetColumnWidth(string h, double l)
        {
            if (string.IsNullOrEmpty(h))
                return;
            if (!this.ColumnMap.ContainsKey(h))
                return;
            this.ColumnMap[h].Width = new GridColumnWidth(l);
        }
        #endregion
    }
}
