/*
 * View model for the scrip properties window. LoadScrip fills in a current scrip, a title and a
 * display name, and each setter raises a change notification only when the value actually changes.
 */
#nullable disable warnings

using System;

using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;

using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// Scrip properties window viewmodel
    /// </summary>
    public sealed class OFSScripPropViewModel : BaseViewModel
    {
        #region Private Fields

        private MarketWatchItem scurrscrip;  

        #endregion

        #region Constructors and Destructors

        public OFSScripPropViewModel()
        {
        }
        #endregion

        private string _winTitle;

        private string _CompNameSymName;
        #region Public Properties

        /// <summary>
        /// The current scrip of this window
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get => this.scurrscrip;
            set
            {
                // Uses the static Equals, so an equal item, or null over null, raises no
                // notification.
                if (Equals(this.scurrscrip, value))
                {
                    return;
                }

                this.scurrscrip = value;
                this.OnPropertyChanged(n.cor(-184310284));
            }
        }

        public string winTitle
        {
            get => _winTitle;
            set
            {
                // The comparison is ordinal, so a change only in letter case still counts as a
                // change and notifies.
                if (string.Equals(_winTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _winTitle = value;
                this.OnPropertyChanged(n.cor(-184320924));
            }
        }

        public string CompNameSymName
        {
            get => _CompNameSymName;
            set
            {
                if (string.Equals(_CompNameSymName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CompNameSymName = value;
                this.OnPropertyChanged(n.cor(-184435018));
            }
        }

        #endregion

        #region Methods

        internal void LoadScrip(MarketWatchItem mwitem, OFSScripPropWindow qw)
        {
            this.CurrentScrip = mwitem;

            // The title is the exchange, a separator string, then the trading symbol. The display
            // name prefers the company name and falls back to the symbol name when the company
            // name is null, empty or whitespace; for example, a company name of "  " gives
            // SymbolName. Both mwitem and its ScripInfo must be non-null.
            this.winTitle = mwitem.Exchange + n.cor(-184302345) + mwitem.Trading_Symbol;
            this.CompNameSymName = string.IsNullOrWhiteSpace(mwitem.ScripInfo.CompanyName)
                ? mwitem.ScripInfo.SymbolName :  mwitem.ScripInfo.CompanyName;

        }
        #endregion
    }
}
