namespace SyvaDex
{
    /// <summary>
    /// The basket that UFT_Invoker.InvokeWindow_AmoAndBasketTransactions(BasketInfo, ...) takes;
    /// the method opens the basket window and reads nothing of it.
    /// </summary>
    public sealed class BasketInfo
    {
    }
}
