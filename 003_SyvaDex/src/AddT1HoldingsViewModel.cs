using MilaBex;
using MarketWatchItem = SyvaDex.UFT_Stores.MarketWatchItem;

namespace SyvaDex
{
    /// <summary>
    /// View model of the add-T1-holdings window (AddT1HoldingsWindow): the BTST holdings of an
    /// account, in the CNC or MIS product.
    /// </summary>
    public sealed class AddT1HoldingsViewModel : HoldingsEntryViewModel
    {
        public AddT1HoldingsViewModel()
            : base(true, ExchProd_Data.ConvertProduct("CNC", NorenConstants.UFTDataForm.AddHoldings),
                ExchProd_Data.ConvertProduct("MIS", NorenConstants.UFTDataForm.AddHoldings))
        {
        }

        public System.Action ScripSelected => LoadSearchBox;

        public void Load(AddT1HoldingsWindow win) => Attach(win, win.scripSearchBox, win.clientSearchBox);

        public void Reset() => ClearForm();

        public void Load(HoldingsItem item) => FillFrom(item);

        public void Load(string segment, MarketWatchItem scrip) => FillFrom(segment, scrip);
    }
}
