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
        private BluUnderlinesWin _window;

        /// <summary>The line whose underlines the window shows, or null for every underline line.</summary>
        private LineBookItem _SearchLine;
        public LineBookItem SearchLine { get => _SearchLine; set => SetProperty(ref _SearchLine, value); }

        private LineBookItem _SelectedUnderLine;
        public LineBookItem SelectedUnderLine { get => _SelectedUnderLine; set => SetProperty(ref _SelectedUnderLine, value); }

        /// <summary>The window this model fills (the latest one created).</summary>
        public void BluUnderlines_Window_Create(BluUnderlinesWin window)
        {
            _window = window;
        }

        /// <summary>Drops the line searched for: the underline lines of the line book again.</summary>
        public void BluUnderlines_ClearSearch()
        {
            SearchLine = null;
            RefreshUnderLines();
        }

        /// <summary>
        /// The underlines (sub-lines) of one line of the line book, as the BLU store holds them from
        /// the line and sub-line broadcasts; none when the store does not know the line.
        /// </summary>
        public void BluUnderlines_SearchBapuShell(LineBookItem line)
        {
            SearchLine = line;
            var subLines = NorenStores.bluStore?.GetBluBkSubLineItems(line.BasketOrdId, line.LineOrdId, line.SubLineOrdId);
            UnderLines = subLines == null ? new ObservableCollection<LineBookItem>() : new ObservableCollection<LineBookItem>(subLines);
        }

        /// <summary>
        /// After the grid's filter changed: the selected underline stays only while the grid still
        /// shows it, else the first row shown is selected (none when no row is shown).
        /// </summary>
        public void BluUnderlines_MasterGrid_UpdateSelection()
        {
            var visible = _window?.MasterGrid.VisibleItems;
            if (visible == null)
                return;
            if (SelectedUnderLine == null || !visible.Contains(SelectedUnderLine))
                SelectedUnderLine = visible.Count > 0 ? visible[0] as LineBookItem : null;
        }

        public void RefreshUnderLines()
        {
            var lines = NorenStores.bluStore?.LineItems?.Where(line => line != null && MilaBex.UFT_Convertor.GetLongValue(line.Pid) > 0);
            UnderLines = lines == null ? new ObservableCollection<LineBookItem>() : new ObservableCollection<LineBookItem>(lines);
        }
    }
}
