/*
 * Declares thirteen color entries with values 0 to 12 in declaration order, covering buy and sell
 * variants for fixed, pending, line and underline states.
 */
using DevExpress.Mvvm;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace SyvaDex.UFT_Stores
{
    public enum BluColor
    {
        BluTT,
        BuyBlu,
        SellBlu,
        FixBuy,
        FixSell,
        LineBuy,
        LineSell,
        UnderLineBuy,
        UnderLineSell,
        FixBuyPending,
        FixSellPending,
        SuspendedLine,
        SuspendedUnderline
    }
}
