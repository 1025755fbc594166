namespace SyvaDex.Enums
{
    /// <summary>
    /// User levels as IUFTActions.GetUserPrivilege numbers them (the host's user privilege).
    /// </summary>
    public enum UserPrivileges
    {
        /// <summary>
        /// A client's own log-in (the mutual fund screens open on the client's first account).
        /// </summary>
        MutualFundsUser = 5,
    }
}
