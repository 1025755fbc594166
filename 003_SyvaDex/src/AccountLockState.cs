namespace SyvaDex
{
    /// <summary>
    /// The account lock (NorenStores.AccountLock): while it is enabled, orders may be placed for
    /// the locked account only (DataValidator.CheckAccountRestriction). It starts unlocked.
    /// </summary>
    internal sealed class AccountLockState
    {
        public bool IsEnabled { get; set; }

        /// <summary>
        /// The locked account.
        /// </summary>
        public AccountInfo Account { get; set; }

        public string AccountId => Account?.AcId;
    }
}
