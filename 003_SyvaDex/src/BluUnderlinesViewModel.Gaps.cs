using System.Collections.ObjectModel;
using System.Linq;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BluUnderlinesViewModel
    {
        /// <summary>
        /// Underline (algo leg) lines of the line book: the lines that carry a parent id.
        /// </summary>
        private ObservableCollection<LineBookItem> _UnderLines = new ObservableCollection<LineBookItem>();
        public ObservableCollection<LineBookItem> UnderLines { get => _UnderLines; set => SetProperty(ref _UnderLines, value); }

        /// <summary>
        /// Lines changed: the underline lines are taken again from the line book.
        /// </summary>
        public void jbo()
        {
            var lines = NorenStores.bluStore?.LineItems?.Where(line => line != null && MilaBex.UFT_Convertor.GetLongValue(line.Pid) > 0);
            UnderLines = lines == null ? new ObservableCollection<LineBookItem>() : new ObservableCollection<LineBookItem>(lines);
        }
    }
}
