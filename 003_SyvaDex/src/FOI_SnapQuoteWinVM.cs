/*
 * Lists the fields a snap quote chooser can show and lets the user switch each one on or off, or
 * all at once. Init rebuilds the list from the grid collection of the chooser held by the owning
 * window, so it runs only after that window has its chooser. Each item carries the chooser along
 * with its grid.
 */
using SyreVex;
using NorenRTD;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using SyvaDex;

namespace SyvaDex
{
    public sealed class FOI_SnapQuoteWinVM : BaseViewModel
    {
        private FOI_SnapQuoteWin mwin;
        private ObservableCollection<SqFoiItem> sqFoiItem;
        private SqFoiItem foiItem;
        private RelayCommand cmdSelAll;
        private RelayCommand cmdDeSelAll;

        /// <summary>
        /// The window is kept so Init can reach its chooser; the commands are built once here.
        /// </summary>
        public FOI_SnapQuoteWinVM(FOI_SnapQuoteWin mwina)
        {
            mwin = mwina;

            sqFieldsOfInterest = [];

            cmdSelectAll = new(SqSelectAllCmd);
            cmdUnSelectAll = new(SqDeselectAllCmd);
        }
      
        public ObservableCollection<SqFoiItem> sqFieldsOfInterest
        {
            get => sqFoiItem;
            set
            {
                if (Equals(sqFoiItem, value))
                    return;

                sqFoiItem = value;

                OnPropertyChanged(nameof(sqFieldsOfInterest));
            }
        }

        public SqFoiItem selectedField
        {
            get => foiItem;
            set
            {
                if (Equals(foiItem, value))
                    return;

                foiItem = value;

                OnPropertyChanged(nameof(selectedField));
            }
        }

        public RelayCommand cmdSelectAll
        {
            get => cmdSelAll;
            set
            {
                if (Equals(cmdSelAll, value)) return;
                cmdSelAll = value;

                OnPropertyChanged(nameof(cmdSelectAll));
            }
        }

        public RelayCommand cmdUnSelectAll
        {
            get => cmdDeSelAll;
            set
            {
                if (Equals(cmdDeSelAll, value)) return;
                cmdDeSelAll = value;

                OnPropertyChanged(nameof(cmdUnSelectAll));
            }
        }

        /// <summary>
        /// Clears first so a second showing does not duplicate entries; with no chooser or no grid
        /// list, the list stays empty.
        /// </summary>
        internal void Init()
        {
            sqFieldsOfInterest.Clear();

            if (mwin.wmWindow == null)
                return;

            if (mwin.wmWindow.SF_ListBoxGrid_ == null)
                return;

            foreach (Grid field in mwin.wmWindow.SF_ListBoxGrid_)
            {
                // Each grid's Tag is passed as the item's key, which is null when the Tag is not a
                // string.
                sqFieldsOfInterest.Add(new SqFoiItem(field, field.Tag as string, mwin.wmWindow));
            }
        }

        /// <summary>
        /// Gives every listed field the same visibility; an empty list changes nothing.
        /// </summary>
        void SelectDeselectSqFoi(bool isSel)
        {
            if (mwin == null)
                return;

            foreach (var item in sqFieldsOfInterest)
            {
                item.IsFieldVisible = isSel;
            }
        }

        void SqSelectAllCmd() => SelectDeselectSqFoi(true);

        void SqDeselectAllCmd() => SelectDeselectSqFoi(false);
    }
}
