namespace SyvaDex
{
    public sealed partial class FillBook
    {
        /// <summary>
        /// Applies the "show my trades" choice again to the Account filter (the logged-in user's
        /// fills only, or every account).
        /// </summary>
        public void ShowFilter()
        {
            cmbShowMyTrade_Checked(null, null);
        }
    }
}
