namespace SyvaDex
{
    public sealed partial class ObavvaStore
    {
        /// <summary>
        /// Forgets the limit levels seen so far (the level choice empties until limits come again).
        /// </summary>
        public void ClearLevels()
        {
            m_LvlDCT.Clear();
            olvlComboItems.Clear();
        }

        /// <summary>
        /// Drops every limit row (the limits grid empties until limits come again).
        /// </summary>
        public void ClearLimits()
        {
            m_LimitDCT.Clear();
            oLimitsList.Clear();
        }
    }
}
