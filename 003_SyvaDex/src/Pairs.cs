namespace SyvaDex
{
    /// <summary>
    /// One named parameter of a scrip alert set through UFTActions.SetScripAlerts (exchange,
    /// token, value, condition ...).
    /// </summary>
    public sealed class Pairs
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
