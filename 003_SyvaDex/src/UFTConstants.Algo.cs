using System.Windows;

namespace SyvaDex
{
    // Members the algo order entries and the BLU windows use and no other part declares.
    public static partial class UFTConstants
    {
        /// <summary>The visibility a converter falls back to when its input cannot be read (WPF's default).</summary>
        public static readonly Visibility DefaultVisibility = Visibility.Visible;

        /// <summary>What the POV order entry is cleared for (AlgoPOVViewModel.ClearAfterPlace).</summary>
        public enum OEType { Buy, Sell, BuyModify, SellModify }

        /// <summary>What the averaging order entry is cleared for (AlgoAveragingViewModel.ClearUI).</summary>
        public enum OEWinMode { oe_normal, oe_buyNow, oe_modifyNormal, oe_modifyCO }
    }
}
