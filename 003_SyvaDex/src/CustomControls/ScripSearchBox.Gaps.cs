using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvaDex.CustomControls
{
    public sealed partial class ScripSearchBox
    {
        private System.Windows.Controls.SelectionChangedEventHandler selectionChanged;

        /// <summary>
        /// Raised when a scrip is picked in the box (the selected item of its search list changes to
        /// a scrip), for the forms that wire it in XAML (BluOrderEntry).
        /// </summary>
        public event System.Windows.Controls.SelectionChangedEventHandler SelectionChanged
        {
            add
            {
                if (selectionChanged == null)
                    dbSearchVM.PropertyChanged += OnSearchSelectionChanged;
                selectionChanged += value;
            }
            remove
            {
                selectionChanged -= value;
                if (selectionChanged == null)
                    dbSearchVM.PropertyChanged -= OnSearchSelectionChanged;
            }
        }

        private void OnSearchSelectionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(DbSearchBoxViewModel.SelectedItem) || dbSearchVM.SelectedItem == null)
                return;
            selectionChanged?.Invoke(this, new System.Windows.Controls.SelectionChangedEventArgs(
                System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, Array.Empty<object>(), new[] { dbSearchVM.SelectedItem }));
        }

        private System.Collections.ObjectModel.ObservableCollection<SyvaDex.UFT_Stores.MarketWatchItem> scripPairSource;

        /// <summary>
        /// The scrips the form was filled with before (its scrip pairs); Select offers them in the
        /// drop-down while nothing is typed.
        /// </summary>
        public void SetScripPairSource(System.Collections.ObjectModel.ObservableCollection<SyvaDex.UFT_Stores.MarketWatchItem> pairs)
        {
            scripPairSource = pairs;
        }

        /// <summary>
        /// Puts the focus in the box with its text selected; with scrip pairs set and nothing
        /// typed, the drop-down offers them.
        /// </summary>
        public void Select()
        {
            FocusSearchText(true);
            if (scripPairSource != null && scripPairSource.Count > 0 && !HasSearchText())
                SetCandidates(scripPairSource.Cast<object>().ToList());
        }

        /// <summary>
        /// The block order type the box picks a scrip for (BLOCK, ...), as the block order form
        /// selected it.
        /// </summary>
        public string BlockType { get; private set; } = string.Empty;

        public void SetBlockType(string blockType)
        {
            BlockType = blockType ?? string.Empty;
        }

        /// <summary>
        /// The label of the box, shown as the hint of the empty box (e.g. "SCRIP&lt;BLOCK&gt;").
        /// </summary>
        public void SetLabel(string label)
        {
            dbSearchVM.hintText = label;
        }

        /// <summary>
        /// On while the box serves a Blu line on exchange ANY (EnableAny).
        /// </summary>
        public bool IsAnyExchange { get; private set; }

        /// <summary>
        /// The ANY mode of the Blu line forms: a line on exchange ANY is traded on NSE or BSE, so
        /// while the mode is on the search offers scrips of both; switching it off drops that
        /// exchange filter again.
        /// </summary>
        public void EnableAny(bool any)
        {
            IsAnyExchange = any;
            SetExchangeFilter(any ? new List<string> { "NSE", "BSE" } : null);
        }

        /// <summary>
        /// In ANY mode the search is kept to the given exchanges (those of the basket's segment);
        /// outside ANY mode, or without exchanges, the filter stays as it is.
        /// </summary>
        public void SetExchangeIfAny(List<string> exchanges)
        {
            if (!IsAnyExchange || exchanges == null || exchanges.Count == 0)
                return;
            SetExchangeFilter(exchanges);
        }

        /// <summary>
        /// Whether anything is typed in the search text.
        /// </summary>
        public bool HasSearchText()
        {
            return !string.IsNullOrEmpty(txtSearch.Text);
        }

        /// <summary>
        /// Puts the focus in the search text, with what is typed there selected when asked.
        /// </summary>
        public void FocusSearchText(bool selectAll)
        {
            txtSearch.Focus();
            if (selectAll)
                txtSearch.SelectAll();
        }

        /// <summary>
        /// Side of the order the box picks a scrip for (the feed buy flag for a buy, else the side
        /// text); set by the IOI form when its side changes.
        /// </summary>
        public string TransType { get; private set; } = string.Empty;

        public void SetTransType(string transType)
        {
            TransType = transType ?? string.Empty;
        }
        private bool focusSameExchColumn;
        private System.Windows.UIElement previousFocusElement;
        private List<string> initExchanges;

        /// <summary>
        /// Text put after the symbol of the scrips this box shows (e.g. an exchange marker), null for none.
        /// </summary>
        public string closingTag { get; set; }

        /// <summary>
        /// On: Tab leaves the box only once a scrip is picked; off: Tab always leaves it.
        /// </summary>
        public void mFocusSameExchColmn(bool value)
        {
            focusSameExchColumn = value;
        }

        /// <summary>
        /// Searches on the symbol name only (what the user types as the first keys): the box's
        /// symbol-name search, whose picked scrip shows its symbol name (the add-scrip control
        /// looks the contract up by that name with the instrument, expiry, option and strike).
        /// </summary>
        public void SearchByPeekingKeys()
        {
            SetSymbolNameSearch();
        }

        /// <summary>
        /// Searches on every key of a scrip (symbol name and code).
        /// </summary>
        public void SearchByAllKeys()
        {
            searchBy = SearchByOption.Both;
        }

        /// <summary>
        /// A value above zero hides the leftmost (trading symbol) column of the list; zero or less
        /// shows it again.
        /// </summary>
        public void IgnoreSearchLeftMostColumnValue(long value)
        {
            if (ColumnMap.TryGetValue("Trading Symbol", out UFT_DgColumn column))
                column.Visible = value <= 0;
        }

        /// <summary>
        /// Adds a column of the scrip's field to the list (once), with its width.
        /// </summary>
        public void mAddMySynbolcol(string field, double width)
        {
            if (string.IsNullOrEmpty(field) || ColumnMap.ContainsKey(field))
                return;
            var column = new UFT_DgColumn
            {
                Header = field,
                Binding = new System.Windows.Data.Binding(field),
                Width = new DevExpress.Xpf.Grid.GridColumnWidth(width),
            };
            dgPopup.Columns.Add(column);
            ColumnMap.Add(field, column);
        }

        /// <summary>
        /// The element the focus goes back to when Tab is pressed in the box before a scrip is
        /// picked (null: none).
        /// </summary>
        public void SetPreviousFocusElement(System.Windows.UIElement element)
        {
            previousFocusElement = element;
        }

        /// <summary>
        /// Whether Tab may leave the box: with a picked scrip always; without one only when the
        /// box does not hold the focus (mFocusSameExchColmn), in which case the focus goes back to
        /// the previous element when one is set.
        /// </summary>
        public bool JumpOutOfScrpitSearchBox()
        {
            if (IsItemSelected() || !string.IsNullOrEmpty(Token))
                return true;
            if (!focusSameExchColumn)
                return true;
            previousFocusElement?.Focus();
            return false;
        }

        /// <summary>
        /// Opens the list of the box with what the search found so far.
        /// </summary>
        public void OpenExchDropdown()
        {
            txtSearch.Focus();
            List<object> candidates = GetSearchCandidates();
            if (candidates != null && candidates.Count > 0)
                SetCandidates(candidates);
        }

        /// <summary>
        /// Picks the scrip whose symbol is the given text (blank: the text typed in the box);
        /// false, with the message in the window when given, when none is found.
        /// </summary>
        public bool SetSearchSymbol(System.Windows.Window owner, string symbol)
        {
            string text = string.IsNullOrEmpty(symbol) ? txtSearch.Text : symbol;
            if (!string.IsNullOrEmpty(Token) && (string.IsNullOrEmpty(symbol) || symbol == Symbol))
                return true;
            if (!string.IsNullOrEmpty(text) && selCandidate is SyvaDex.ScripsDb db
                && db.GetOneScripItemFromKey(text, false) is SyvaDex.UFT_Stores.MarketWatchItem item)
            {
                SetScrip(item, true);
                return true;
            }
            return Validate(owner, owner == null ? null : "Script not found: " + text);
        }

        /// <summary>
        /// The exchanges the box starts with (the form's quote exchanges); SelectDefaultExchange
        /// then narrows the search to the first of them.
        /// </summary>
        public void SetInitData(List<string> exchanges)
        {
            initExchanges = exchanges;
            SetExchangeFilter(exchanges);
        }

        public void SelectDefaultExchange()
        {
            string exchange = initExchanges?.FirstOrDefault() ?? NorenStores.userData.UserExchSegs?.FirstOrDefault();
            if (!string.IsNullOrEmpty(exchange))
                SetExchangeFilter(exchange);
        }

        /// <summary>
        /// Searches on all the exchange segments of the user.
        /// </summary>
        public void SearchExchanges()
        {
            SetExchangeFilter(NorenStores.userData.UserExchSegs);
        }

        /// <summary>
        /// After a product is chosen the search keeps to the exchange segments that offer it.
        /// </summary>
        public void OnProductTypeChosenTask(string product)
        {
            if (string.IsNullOrEmpty(product) || NorenStores.userData.UserExchSegs == null)
                return;
            SetExchangeFilter(NorenStores.userData.UserExchSegs.Where(seg => NorenStores.userData.GetProductTypes(seg, false).Contains(product)).ToList());
        }

        /// <summary>
        /// Shows the symbol in the box as chosen elsewhere, without starting a search.
        /// </summary>
        public void UpdateWatchListData(string symbol)
        {
            SearchText(symbol ?? string.Empty, false);
        }

        /// <summary>
        /// Accounts picked in the list are added to the given collection (shared with the form).
        /// </summary>
        public void SetCheckedItems(System.Collections.ObjectModel.ObservableCollection<object> checkedItems)
        {
            if (checkedItems == null)
                return;
            Action picked = onItemSelected;
            onItemSelected = () =>
            {
                picked?.Invoke();
                object item = dbSearchVM.SelectedItem;
                if (item != null && !checkedItems.Contains(item))
                    checkedItems.Add(item);
            };
        }

        /// <summary>
        /// A bookmark is a saved search key: the box then searches in it.
        /// </summary>
        public void InitBookMarks(string bookMark)
        {
            SetSearchKey(bookMark);
        }

        /// <summary>
        /// The caption of the bookmark, shown as the hint of the empty box.
        /// </summary>
        public void BookMarkCaption(string caption)
        {
            dbSearchVM.hintText = caption;
        }
        /// <summary>
        /// The search mode of the box: 1 symbol name, 2 unique key, 3 company name, 4 ISIN,
        /// anything else the default trading symbol search.
        /// </summary>
        public void SetSearchBoxMode(int mode)
        {
            switch (mode)
            {
                case 1: SetSymbolNameSearch(); break;
                case 2: SetUniqueKeySearch(true); break;
                case 3: SetCompanyNameSearch(); break;
                case 4: SetIsinSearch(); break;
                default: ShowDefaultColumns(); break;
            }
        }

        /// <summary>
        /// The text SearchScrip looks up (a trading symbol).
        /// </summary>
        private string pendingSearch;

        /// <summary>
        /// Sets the text the next SearchScrip looks up.
        /// </summary>
        public void SetExchangeCode(string text)
        {
            pendingSearch = text;
        }

        /// <summary>
        /// Puts the text given by SetExchangeCode into the box with the search on, as if typed.
        /// Nothing happens without a text.
        /// </summary>
        public void SearchScrip()
        {
            if (string.IsNullOrEmpty(pendingSearch))
                return;
            SearchText(pendingSearch, true);
        }

        /// <summary>
        /// The expiries of the selected scrip's symbol on its exchange, nearest first; empty
        /// without a selected scrip.
        /// </summary>
        public List<object> GetExpiryList()
        {
            SyvaDex.UFT_Stores.MarketWatchItem item = GetSelectedItem();
            if (item?.ScripInfo == null)
                return new List<object>();
            return SyvaDex.ScripsStore.GetExpiries(item.Exchange, item.ScripInfo.SymbolName);
        }

        /// <summary>
        /// Switches the selected contract to the one of the same symbol, strike and option type
        /// with the given expiry, when the store has it.
        /// </summary>
        public void UpdateExpiry(string expiry)
        {
            SyvaDex.UFT_Stores.MarketWatchItem item = GetSelectedItem();
            if (item?.ScripInfo == null || string.IsNullOrEmpty(expiry) || item.ScripInfo.ExpiryDate == expiry)
                return;
            SyvaDex.UFT_Stores.MarketWatchItem contract = SyvaDex.ScripsStore.FindContract(item.Exchange, item.ScripInfo.SymbolName, expiry,
                item.ScripInfo.StrikePrice.ToString(System.Globalization.CultureInfo.CurrentCulture), item.ScripInfo.OptionType);
            if (contract == null)
                return;
            SetScrip(contract, false);
            SelectionCallback?.Invoke();
        }

        /// <summary>
        /// Whether an exchange filter is set; setting false clears it (before another exchange's
        /// filter is applied).
        /// </summary>
        public bool IsFiltered
        {
            get => !string.IsNullOrEmpty(ExcList);
            set
            {
                if (!value)
                    ExcList = string.Empty;
            }
        }
        /// <summary>
        /// Limits the search to the exchanges that have option contracts among the loaded scrips.
        /// </summary>
        public void onlyOptExch()
        {
            SetExchangeFilter(ScripsStore.GetOptionExchanges().Select(exchange => exchange.ToString()).ToList());
        }

        /// <summary>
        /// Whether index scrips are left out of the search. The search offers every scrip of the
        /// master, indices included (false, as the option strategy entry asks); no caller asks for true.
        /// </summary>
        public bool IndicesSkipped { get; private set; }

        public void SkipIndices(bool skip)
        {
            IndicesSkipped = skip;
        }
    }
}
