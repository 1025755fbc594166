namespace SyvaDex
{
    public sealed partial class CustomBasketGrpWin
    {
        // The entry boxes as the view model names them: the basket quantity, its price and its
        // notional rate (bps).
        internal UTF_EditBox ucBuyPrice => txtEdit1;
        internal UTF_EditBox ucSellPrice => txtEdit2;
        internal UTF_EditBox txtPrcInBps => txtEdit3;
    }
}
