using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// This class is made to maintain the Image changings for Line Book Ord State update.
    /// </summary>
    public sealed class LineBookImageSelector : TreeListNodeImageSelector
    {
        /// <summary>
        /// This BitmapImages instances going to hold the BitmapImage based on the provided relative URI.
        /// </summary>
        private BitmapImage Loaded;
        private BitmapImage Closed;
        private BitmapImage Others;

        public LineBookImageSelector()
        {
            // Any load failure is swallowed and leaves that field null, so rows in that state show
            // no icon.
            try
            {
                this.Loaded = new BitmapImage(new Uri(@"/Resources/Icons/16/Loaded.png", UriKind.Relative));
                this.Closed = new BitmapImage(new Uri(@"/Resources/Icons/16/Closed.png", UriKind.Relative));
                this.Others = new BitmapImage(new Uri(@"/Resources/Icons/16/Others.png", UriKind.Relative));
            }
            catch { }
        }

        /// <summary>
        /// This method is an overridden method for <see cref="TreeListNodeImageSelector"/>. 
        /// Created this method to differentiate the Images while the BasketState changes.
        /// </summary>
        /// <param name="rowData">TreeListRowData is representing the target element to which the RowData logics need to implement.</param>
        /// <returns>Returns an ImageSource instance of the selected Image. Returns null if the row is not a line book item or its state has no image.</returns>
        public override ImageSource? Select(TreeListRowData rowData)
        {
            // Rows that are not LineBookItem get no image.
            if (rowData.Row is not LineBookItem lItems) return null;

            // States are matched as exact, case-sensitive strings; any other state gets no icon.
            switch (lItems.BasketState)
            {
                case "Loaded":
                    return Loaded;
                case "Closed":
                    return Closed;
                case "Others":
                    return Others;
                default:
                    return null;
            }
        }
    }
}
