namespace SyvaDex
{
    /// ------------------------------
    /// <summary>
    /// <para> Price Band description class </para>
    /// </summary>
    /// ------------------------------
    public sealed class PriceBandSpeed
    {
        /// <summary>
        /// Reached only through the Get/Set methods, unlike Value, so it is not a property a
        /// binding can use.
        /// </summary>
        private string description;
        /// <summary>
        /// <para> Band value </para>
        /// </summary>
        public string Value { get; set; }

        public string GetDescription()
        {
            return description;
        }
        public void SetDescription(string value)
        {
            description = value;
        }
    }
}
