using SyvaDex.UFT_Stores;

namespace SyvaDex;

public sealed partial class OptionCalculatorViewModel
{
    /// <summary>
    /// Follows the loaded contract's quote (and its underlying's) and fills the option price, the
    /// implied volatility and the greeks from them; the spot comes from the underlying when it is
    /// known.
    /// </summary>
    private void RefreshScripQuote()
    {
        if (this.scripItem == null) { return; }

        MarketWatchStore.UpdateSubscription(this.scripItem, this.GetHashCode(), true, false, false);
        if (this.scripItem.UndScrip != null) {
            MarketWatchStore.UpdateSubscription(this.scripItem.UndScrip, this.GetHashCode(), true, false, false);
        }
        this.GetDataFromScrips(this.scripItem.UndScrip != null);
    }

    /// <summary>Vega and rho per percentage point (the model gives them per unit of rate).</summary>
    private double ScaleGreek(double value) => value / 100d;

    /// <summary>Theta per calendar day (the model gives it per year).</summary>
    private double ScaleTheta(double value) => value / 365d;
}
