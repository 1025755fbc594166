using System.Collections.Generic;

namespace SyvaDex.CustomControls
{
    public sealed partial class ScripSearchBox
    {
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
    }
}
