using System.Windows.Input;

namespace SyvaDex
{
    public sealed partial class SorOrdEntryViewModel
    {
        /// <summary>
        /// Enter in the scrip search takes the picked scrip into the form, with its exchange.
        /// </summary>
        public void ScripSearchBox_KeyUpEvent(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter || view == null)
                return;
            UFT_Stores.MarketWatchItem scrip = view.ScripSearchBox.GetSelectedItem();
            if (scrip == null)
                return;
            CurrentScrip = scrip;
            Exchange = scrip.Exchange;
        }
    }
}
