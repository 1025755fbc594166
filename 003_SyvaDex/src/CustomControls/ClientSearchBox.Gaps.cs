using System.Collections.Generic;
using System.Linq;

namespace SyvaDex.CustomControls
{
    public sealed partial class ClientSearchBox
    {
        /// <summary>
        /// Empties the box (no account chosen, search enabled) and puts the cursor in it.
        /// </summary>
        public void ClearAndFocussed()
        {
            searchText = null;
            SearchText(true);
            FocusSearchLater();
        }

        /// <summary>
        /// Empties the box: no account chosen, search enabled (the BLU settings tab's "clear client").
        /// </summary>
        public void aiiq()
        {
            searchText = null;
            SearchText(true);
        }

        /// <summary>
        /// Brings the box's tool tip in line with the account now chosen (none after aiiq); called
        /// after the box was set or cleared in code.
        /// </summary>
        public void aiip()
        {
            ShowToolTip(__getSelectedViewModelItem(), string.Empty);
        }

        /// <summary>
        /// Offers only the accounts registered with the participant code (pcode) given, as the
        /// holdings windows do for a client's own holdings; showList also opens the list. Nothing
        /// changes while the box has no clients db (SetOkName) or the code is blank.
        /// </summary>
        public void LoadClientByPrefTyp(string pcode, bool showList)
        {
            if (string.IsNullOrWhiteSpace(pcode) || selCandidate is not ClientsDb clients)
            {
                return;
            }
            List<object> accounts = clients.Get_AccountInfoWith_NFC(IncludeAllAccounts)
                .Where(item => item is AccountInfo account && account.PcodeInfo.Any(p => p != null && p.ParticId == pcode))
                .ToList();
            SetCandidates(accounts);
            if (!showList)
            {
                NotifyNoSearch(false);
            }
        }

        private System.Func<AccountInfo, bool> clientFilter;

        /// <summary>
        /// The exchange the form trades on. A picked account with no participant code on that
        /// exchange is dropped and the box goes back to its default text.
        /// </summary>
        public void SetExchange(string exchange)
        {
            if (searchText is AccountInfo account && !IsOnExchange(account, exchange))
            {
                ResetToDefault();
            }
        }

        /// <summary>
        /// Selects the account again for the given exchange (after an exchange change).
        /// </summary>
        public void SetClientId(string acId, string exchange)
        {
            if (string.IsNullOrEmpty(acId))
            {
                ResetToDefault();
                return;
            }
            SetAccount(acId, true, string.Empty);
            SetExchange(exchange);
        }

        /// <summary>
        /// The form's own account filter (exchange and transaction type rules), used by ApplyFilter.
        /// </summary>
        public void SetFilterCallback(System.Func<AccountInfo, bool> filter)
        {
            clientFilter = filter;
        }

        /// <summary>
        /// Offers only the accounts the form's filter accepts for the exchange and transaction type,
        /// without opening the list.
        /// </summary>
        public void ApplyFilter(string exchange, string transType)
        {
            SetExchange(exchange);
            if (selCandidate is not ClientsDb clients)
            {
                return;
            }
            List<object> accounts = clients.Get_AccountInfoWith_NFC(IncludeAllAccounts)
                .Where(item => item is AccountInfo account && IsOnExchange(account, exchange) && (clientFilter == null || clientFilter(account)))
                .ToList();
            SetCandidates(accounts);
            NotifyNoSearch(false);
        }

        private static bool IsOnExchange(AccountInfo account, string exchange)
        {
            return string.IsNullOrEmpty(exchange) || account.PcodeInfo.Count == 0
                || account.PcodeInfo.Any(p => p != null && p.ExchSeg == exchange);
        }
    }
}
