namespace EquitySipPlugin
{
    /// <summary>
    /// User levels as IUFTActions.GetUserPrivilege numbers them (the host's user privilege: 1
    /// admin, 2 region, 3 branch, 4 group, 5 client, 6 user). The SIP list is filtered by broker
    /// for broker and branch users, by user id for user and group logins and by account for a
    /// client's own log-in; a region log-in sends no filter.
    /// </summary>
    public enum UserPrevType
    {
        UP_BROKER = 1,
        UP_BRANCH = 3,
        UP_OTHERUSER = 4,
        UP_SELFACCTID = 5,
        UP_SELFUSER = 6,
    }
}
