namespace SyvaDex
{
    /// <summary>
    /// What is known of one exchange's scrip download: kept by ScripsStore per exchange and saved
    /// as JSON, so the next login can ask only for what changed since UpdTime.
    /// </summary>
    public sealed class ExchDwnldInfo
    {
        public string ExchName { get; set; }

        /// <summary>
        /// Server time of the last full download of this exchange (0 when none is recorded).
        /// </summary>
        public ulong UpdTime { get; set; }

        public int ScripCount { get; set; }
    }
}
