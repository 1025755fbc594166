using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex.CustomControls
{
    /// <summary>
    /// The plug-ins' scrip box: finds scrips of one exchange (or all) in the host's scrip
    /// database by trading symbol and hands the chosen one out as ScripData.
    /// </summary>
    public class NpScripSearchBox : NplugDbSearchBox
    {
        /// <summary>
        /// The match grid's columns by name; ShowHideColumns takes them in this order.
        /// </summary>
        private static readonly string[] ColumnOrder =
        {
            "Exchange", "Symbol", "Expiry", "InstrumentName", "TradingSymbol", "OptionType",
            "StrikePrice", "Token", "LotSize", "CompanyName", "ISIN",
        };

        private static readonly Dictionary<string, string> ColumnFields = new Dictionary<string, string>
        {
            ["Exchange"] = nameof(ScripData.Exchange),
            ["Symbol"] = nameof(ScripData.SymbolName),
            ["Expiry"] = nameof(ScripData.ExpiryDate),
            ["InstrumentName"] = nameof(ScripData.InstrumentName),
            ["TradingSymbol"] = nameof(ScripData.TradingSymbol),
            ["OptionType"] = nameof(ScripData.OptionType),
            ["StrikePrice"] = nameof(ScripData.StrikePrice),
            ["Token"] = nameof(ScripData.Token),
            ["LotSize"] = nameof(ScripData.LotSize),
            ["CompanyName"] = nameof(ScripData.CompanyName),
            ["ISIN"] = nameof(ScripData.Isin),
        };

        /// <summary>
        /// Column names of the search database that differ from the ScripData property.
        /// </summary>
        private static readonly Dictionary<string, string> ConditionFields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["MktInd"] = nameof(ScripData.MktIndicator),
        };

        private string exchToLookUp = ExchangePref.AllExchs;
        private string defaultToolTip;
        private Func<ScripData, bool> additionalCond;

        /// <summary>
        /// The match grid's columns, by the names of ColumnOrder; the company-name column also
        /// under "ReferenceABC", the name 002's VWAP control sizes it by.
        /// </summary>
        public Dictionary<string, GridColumn> preDefColumns = new Dictionary<string, GridColumn>();

        public NpScripSearchBox()
        {
            foreach (string name in ColumnOrder)
            {
                UFT_DgColumn column = new UFT_DgColumn { FieldName = ColumnFields[name], Header = name };
                preDefColumns.Add(name, column);
                dgPopup.Columns.Add(column);
            }
            preDefColumns.Add("ReferenceABC", preDefColumns["CompanyName"]);
            ShowHideColumns(true, false, true, true, true, false, false, false, false, true, false);
        }

        public void SetScripSelectionCallBack(Action callback)
        {
            SetSelectionCallBack(callback);
        }

        /// <summary>
        /// The exchange searched; "ALL" (the default) searches every exchange.
        /// </summary>
        public void SetExchToLookUp(string exchange)
        {
            exchToLookUp = string.IsNullOrEmpty(exchange) ? ExchangePref.AllExchs : exchange;
        }

        /// <summary>
        /// Keeps only the matches that meet a condition of the form Field = 'value' or
        /// Field != 'value' (a database column or ScripData property); null or empty removes it.
        /// A condition of another form is refused with ArgumentException.
        /// </summary>
        public void SetAdditionalSearchCond(string condition)
        {
            if (string.IsNullOrWhiteSpace(condition))
            {
                additionalCond = null;
                return;
            }
            Match m = Regex.Match(condition, @"^\s*(\w+)\s*(!=|<>|=)\s*'([^']*)'\s*$");
            if (!m.Success)
                throw new ArgumentException("Unsupported search condition: " + condition, nameof(condition));
            string field = ConditionFields.TryGetValue(m.Groups[1].Value, out string mapped) ? mapped : m.Groups[1].Value;
            bool equal = m.Groups[2].Value == "=";
            string value = m.Groups[3].Value;
            additionalCond = scrip =>
            {
                string actual = Convert.ToString(PropertyAccessorService.GetValue(scrip, field), System.Globalization.CultureInfo.InvariantCulture);
                return string.Equals(actual, value, StringComparison.OrdinalIgnoreCase) == equal;
            };
        }

        public ScripData GetSelectedScrip()
        {
            return SelectedItem as ScripData;
        }

        /// <summary>
        /// True when a scrip is chosen; otherwise tells the user (caption as the title) and
        /// returns false.
        /// </summary>
        public bool IsScripSelected(Window owner, string caption)
        {
            if (GetSelectedScrip() != null)
                return true;
            NorenControlsStore.UFT_Actions?.ShowMessageBox(owner, caption, "Please select a scrip.", ApiConstants.IconType.Warning);
            return false;
        }

        /// <summary>
        /// Chooses the scrip with this exchange and token; notify also calls the selection
        /// callback. An unknown scrip leaves the box empty.
        /// </summary>
        public void SetExchTrdSym(string exchange, string token, bool notify)
        {
            ScripData scrip = targetDb?.GetScripInfo(exchange, token, string.Empty, string.Empty, string.Empty, string.Empty);
            if (scrip == null)
            {
                ClearSelection();
                return;
            }
            Select(scrip, notify);
        }

        public void ClearSeacrh()
        {
            ClearSelection();
        }

        /// <summary>
        /// The columns to show, in ColumnOrder.
        /// </summary>
        public void ShowHideColumns(bool exchange, bool symbol, bool expiry, bool instrumentName, bool tradingSymbol,
            bool optionType, bool strikePrice, bool token, bool lotSize, bool companyName, bool isin)
        {
            bool[] visible = { exchange, symbol, expiry, instrumentName, tradingSymbol, optionType, strikePrice, token, lotSize, companyName, isin };
            for (int i = 0; i < ColumnOrder.Length; i++)
                preDefColumns[ColumnOrder[i]].Visible = visible[i];
        }

        /// <summary>
        /// Unknown column names are ignored.
        /// </summary>
        public void ChangeColumnHeader(string column, string header)
        {
            if (column != null && preDefColumns.TryGetValue(column, out GridColumn c))
                c.Header = header;
        }

        public void SetColumnWidth(string column, double width)
        {
            if (column != null && preDefColumns.TryGetValue(column, out GridColumn c))
                c.Width = width;
        }

        /// <summary>
        /// The tool tip of the empty box.
        /// </summary>
        public void SetDefaultToolTip(string text)
        {
            defaultToolTip = text;
            if (GetSelectedScrip() == null)
                SetToolTipText(text);
        }

        protected override List<object> Search(string text)
        {
            if (targetDb == null)
                return null;
            IEnumerable<ScripData> matches = (targetDb.ExecuteSearchQuery(text, exchToLookUp, false) ?? new List<object>()).OfType<ScripData>();
            if (additionalCond != null)
                matches = matches.Where(additionalCond);
            return matches.Cast<object>().ToList();
        }

        protected override string GetDisplayText(object item)
        {
            ScripData scrip = item as ScripData;
            SetToolTipText(scrip == null ? defaultToolTip : scrip.Exchange + " " + scrip.TradingSymbol);
            return scrip?.TradingSymbol ?? string.Empty;
        }
    }

    /// <summary>
    /// The plug-ins' client box: finds accounts in the host's client database and hands out the
    /// chosen account id. The host sets for every box how a search matches (UpdateSearchMode).
    /// </summary>
    public class NpClientSearchBox : NplugDbSearchBox
    {
        /// <summary>
        /// 0: the text must begin the account id; 1: it must occur in the account name; 2: either.
        /// </summary>
        private static int searchMode = 2;
        /// <summary>
        /// Above 0, a search with a single match takes it at once.
        /// </summary>
        private static long autoSelect;

        private string selectedId = string.Empty;

        public NpClientSearchBox()
        {
            dgPopup.Columns.Add(new UFT_DgColumn { FieldName = "AcId", Header = "Client Id" });
            dgPopup.Columns.Add(new UFT_DgColumn { FieldName = "AcName", Header = "Name" });
        }

        /// <summary>
        /// Applies the user's client search preferences to every client box.
        /// </summary>
        public static void UpdateSearchMode(long autoSelectMode, int mode)
        {
            autoSelect = autoSelectMode;
            searchMode = mode;
        }

        public void SetAccountSelectionCallBack(Action callback)
        {
            SetSelectionCallBack(() =>
            {
                selectedId = GetAccountId(SelectedItem);
                callback?.Invoke();
            });
        }

        public string GetSelectedClientId()
        {
            if (SelectedItem != null)
                selectedId = GetAccountId(SelectedItem);
            return selectedId ?? string.Empty;
        }

        /// <summary>
        /// Chooses the account with this id (the host's record when it knows it); notify also
        /// calls the selection callback.
        /// </summary>
        public void SetAccountId(string accountId, bool notify = false, string exchange = "")
        {
            if (string.IsNullOrEmpty(accountId))
            {
                selectedId = string.Empty;
                ClearSelection();
                return;
            }
            object account = targetDb?.ExecuteClientSearchQuery(accountId, 0)?
                .FirstOrDefault(a => string.Equals(GetAccountId(a), accountId, StringComparison.OrdinalIgnoreCase));
            selectedId = accountId;
            Select(account ?? accountId, notify);
        }

        /// <summary>
        /// True when an account is chosen; otherwise tells the user and returns false.
        /// </summary>
        public bool IsAccountIdSelected(Window owner)
        {
            if (!string.IsNullOrEmpty(GetSelectedClientId()))
                return true;
            NorenControlsStore.UFT_Actions?.ShowMessageBox(owner, "Client", "Please select a client.", ApiConstants.IconType.Warning);
            return false;
        }

        /// <summary>
        /// Shows the account and exchange as the box's tool tip.
        /// </summary>
        public void SetAccountHint(string accountId, string exchange)
        {
            SetToolTipText(string.IsNullOrEmpty(exchange) ? accountId : accountId + " (" + exchange + ")");
        }

        protected override List<object> Search(string text)
        {
            List<object> found = targetDb?.ExecuteClientSearchQuery(text, 0);
            if (found == null)
                return null;
            List<object> matches = found.Where(a => Matches(a, text)).ToList();
            if (autoSelect > 0 && matches.Count == 1)
            {
                Select(matches[0], true);
                return null;
            }
            return matches;
        }

        protected override string GetDisplayText(object item)
        {
            return GetAccountId(item);
        }

        private static bool Matches(object account, string text)
        {
            bool byId = GetAccountId(account).StartsWith(text, StringComparison.OrdinalIgnoreCase);
            string name = PropertyAccessorService.GetValue(account, "AcName")?.ToString() ?? string.Empty;
            bool byName = name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            switch (searchMode)
            {
                case 0: return byId;
                case 1: return byName;
                default: return byId || byName;
            }
        }

        /// <summary>
        /// The id of a host account record (its AcId), or the text of anything else.
        /// </summary>
        private static string GetAccountId(object account)
        {
            if (account == null)
                return string.Empty;
            if (account is string id)
                return id;
            return PropertyAccessorService.GetValue(account, "AcId")?.ToString() ?? account.ToString();
        }
    }
}
