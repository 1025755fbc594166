namespace SyvaDex
{
    /// <summary>
    /// Kinds of message the message window lists (recommendations, market and exchange messages, information ...).
    /// </summary>
    public enum UIMsgType
    {
        MESSAGE,
        INFO,
        MKT_MSGS,
        BUY_RECOMMENDATION,
        SELL_RECOMMENDATION,
        BUY_RECOMM_MSG,
        SELL_RECOMM_MSG,
        TURN_OVER_EXPO,
        EXCHANGE_CUST_MSG
    }
}
