using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Adds a sequence to a book's collection item by item (the books refill their sorted lists
    /// this way).
    /// </summary>
    internal static class CollectionRangeExtensions
    {
        public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
