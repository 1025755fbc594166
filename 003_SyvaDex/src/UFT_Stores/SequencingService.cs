namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Assigns sequential SequenceNumber (1-based) to items in any MTObservableCollection
    /// implementing ISequencedObject.
    /// </summary>
    public static class SequencingService
    {
        public static MTObservableCollection<T> ApplySequencing<T>(
            MTObservableCollection<T> items)
            where T : ISequencedObject
        {
            // Numbering starts at one and follows enumeration order, so three items get 1, 2 and
            // 3. An empty collection is left unchanged.
            int seq = 1;
            foreach (T item in items)
            {
                ((ISequencedObject)item).SequenceNumber = seq;
                seq++;
            }
            // This is the same instance that was passed in, not a copy.
            return items;
        }
    }
}
