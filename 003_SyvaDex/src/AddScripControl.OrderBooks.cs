using System.Windows;

namespace SyvaDex
{
    public sealed partial class AddScripControl
    {
        // Which segment groups the picker is set to offer (the immediate slice order's settings);
        // kept like the other settings of the control.
        public bool CashShown { get; private set; } = true;
        public bool BfoShown { get; private set; } = true;
        public bool CurrencyShown { get; private set; } = true;
        public bool BDShown { get; private set; } = true;

        public void ShowCash(bool show = true) => CashShown = show;
        public void ShowBfo(bool show) => BfoShown = show;
        public void ShowCurrency(bool show = true) => CurrencyShown = show;
        public void ShowBD(bool show) => BDShown = show;

        /// <summary>The picker's main grid (its search and option rows).</summary>
        public FrameworkElement ScripGrid => grdMain;
    }
}
