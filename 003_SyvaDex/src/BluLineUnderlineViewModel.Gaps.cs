using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BluLineUnderlineViewModel
    {
        /// <summary>
        /// Lines of the line book that can be underlined, as the window shows them.
        /// </summary>
        private ObservableCollection<LineBookItem> _UnderlineLines = new ObservableCollection<LineBookItem>();
        public ObservableCollection<LineBookItem> UnderlineLines { get => _UnderlineLines; set => SetProperty(ref _UnderlineLines, value); }

        /// <summary>
        /// The lines of the line book that can be underlined (option lines).
        /// </summary>
        public List<LineBookItem> GetUnderlineLines()
        {
            return NorenStores.bluStore?.LineItems?.Where(line => line != null && CanUnderline(line)).ToList() ?? new List<LineBookItem>();
        }

        /// <summary>
        /// Lines changed: the underline lines are taken again from the line book.
        /// </summary>
        public void RefreshUnderlineLines()
        {
            UnderlineLines = new ObservableCollection<LineBookItem>(GetUnderlineLines());
        }
    }
}
