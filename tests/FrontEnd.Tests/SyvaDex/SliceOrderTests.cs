using System.Reflection;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Core;
using SyreVex;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The slice order window's cut by slice quantity (SliceOrderViewModel.TakingRemainingLots, which
    /// AddBskt hands a row of the form or of a basket file when slicing by quantity): rows of the
    /// slice quantity and one row of a remainder that is whole lots. The view model's constructor
    /// builds a WPF timer and AddBskt names the window, so the test takes an uninitialized view
    /// model, gives it the basket list and calls the cut itself.
    /// </summary>
    public class SliceOrderTests
    {
        [Fact]
        public void SliceByQuantityCutsRowsAndAddsTheRemainderRow()
        {
            var vm = (SliceOrderViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SliceOrderViewModel));
            vm.BasketsList = new ObservableCollectionCore<BasketItemData>();
            var scrip = new MarketWatchItem(new ScripData { LotSize = 50 });
            var row = new BasketItemData { mwScripInfo = scrip, QtyToFill = 1000, Remarks = "R1" };

            typeof(SliceOrderViewModel).GetMethod("TakingRemainingLots", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(vm, new object[] { 1000L, 300L, row });

            Assert.Equal(new long[] { 300, 300, 300, 100 }, vm.BasketsList.Select(r => r.QtyToFill));
            Assert.Equal("R1 | Slice 4 of 1000", vm.BasketsList[3].Remarks);
            Assert.Equal("4", vm.sliceNo);
        }
    }
}
