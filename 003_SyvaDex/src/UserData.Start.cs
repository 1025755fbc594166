using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    internal sealed partial class UserData
    {
        /// <summary>
        /// The terminal is set up for account overview (configuration bIsAcOViewEnabled): then only
        /// overview users (privilege 4 with the overview flag) may log in, otherwise they may not
        /// (ValidateAccountOverview).
        /// </summary>
        public bool bIsAcOViewEnabled
        {
            get
            {
                string value = UFTConfig.GetConfigValue(nameof(bIsAcOViewEnabled));
                return !string.IsNullOrWhiteSpace(value) && SyreVex.GeneralConvertor.GetBoolValue(value.Trim());
            }
        }

        /// <summary>
        /// Asks for the open positions again (after the request endpoint reconnected), so the
        /// positions book matches the server; nothing is asked while no positions book exists.
        /// </summary>
        public void LoadOpenPosition()
        {
            NorenStores.positionsViewModel?.RefreshAll();
        }

        /// <summary>
        /// The products reply of the start-up requests ended: the per-segment product lists built
        /// from the previous product info are dropped, so BuildExchProducts builds them anew.
        /// </summary>
        public void ClearProducts()
        {
            _ExchProducts.Clear();
            _ExchSpecialProds.Clear();
            SpecialProdTypes.Clear();
        }

        /// <summary>
        /// As ClearProducts, for the per-segment instrument lists (LoadExchInstruments fills them).
        /// </summary>
        public void ClearExchanges()
        {
            ExchInstruments.Clear();
        }
    }
}
