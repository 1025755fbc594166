using System.Collections.Specialized;
using SyreVex;

namespace FrontEnd.Tests.SyreVex
{
    /// <summary>
    /// The books' row list (order, trade, OFS and algo books, the limits grid, the logs window); no
    /// other test goes through it.
    /// </summary>
    public class NorenCollectionTests
    {
        [Fact]
        public void Batched_rows_raise_one_reset_on_update()
        {
            var list = new NorenCollection<string>();
            var events = new List<NotifyCollectionChangedAction>();
            list.CollectionChanged += (s, e) => events.Add(e.Action);

            list.AddNext("a");
            list.AddNext("b");
            list.AddNext("c");
            list.RemoveSafely("b");
            Assert.Empty(events);
            Assert.True(list.IsLocked);

            Assert.True(list.Update());
            Assert.Equal(new[] { NotifyCollectionChangedAction.Reset }, events);
            Assert.False(list.IsLocked);
            Assert.Equal(new[] { "a", "c" }, list);

            // Nothing pending: no event unless forced.
            Assert.False(list.Update());
            Assert.Single(events);
            Assert.True(list.Update(true));
            Assert.Equal(2, events.Count);
        }

        [Fact]
        public void Trim_drops_the_oldest_rows_until_the_next_update()
        {
            var list = new NorenCollection<int>();
            for (int i = 0; i < 5; i++)
                list.AddNext(i);
            list.Update();

            list.TrimCollection(2);
            Assert.True(list.IsLocked);
            Assert.Equal(new[] { 2, 3, 4 }, list);
        }
    }
}
