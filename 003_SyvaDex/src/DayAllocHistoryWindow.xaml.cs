using System.Windows;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for DayAllocHistoryWindow.xaml
    /// </summary>
    public sealed partial class DayAllocHistoryWindow : SyreVex.WindowBase
    {
        /// <summary>
        /// Binds every DayAllocHistoryWindow to one view model kept in NorenStores, creating it on
        /// first use. Its Parent is re-pointed at the newest window so message boxes open over it.
        /// </summary>
        public DayAllocHistoryWindow()
        {
            InitializeComponent();             
            if(NorenStores.dayAllocHistoryViewModel == null)
            {
                NorenStores.dayAllocHistoryViewModel = new DayAllocHistoryViewModel();
            }
            this.DataContext = NorenStores.dayAllocHistoryViewModel;
            NorenStores.dayAllocHistoryViewModel.SetParent(this);
        }

    }
}
