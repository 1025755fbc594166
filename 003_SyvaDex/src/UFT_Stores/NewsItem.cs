namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// One news item as the news list and the news popup show it, taken from a News message
    /// (only the fields the message carries are set).
    /// </summary>
    public sealed class NewsItem
    {
        public long NewsId { get; set; }

        public string NewsDate { get; set; }

        public string Impact { get; set; }

        public string Sentiment { get; set; }

        public string Category { get; set; }

        public string Headline { get; set; }

        public string NewsText { get; set; }

        public string CompCode { get; set; }

        public string CompName { get; set; }

        /// <summary>
        /// The instrument the news is about (exchange segment and token).
        /// </summary>
        public string ExchSeg { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// A second instrument, used when the first one is not found.
        /// </summary>
        public string ExchSeg2 { get; set; }

        public string Token2 { get; set; }
    }
}
