/*
 * Holds a bindable collection of slice preview items and refills it in place from a plain list
 * passed to importData.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace SyvaDex.UFT_Windows
{
    public sealed class SlicePreViewVmodel : BaseWinViewModel
    {
        public SlicePreViewVmodel()
        {
            srcSliceInfo = new ObservableCollection<SlicePreviewItem>();
        }
        ObservableCollection<SlicePreviewItem> _SlicePreview;
        /// <summary>
        /// Assigning the same collection instance again returns early, so RaisePropertyChanged is
        /// skipped.
        /// </summary>
        public ObservableCollection<SlicePreviewItem> srcSliceInfo { get => _SlicePreview; set { if (Equals(_SlicePreview, value)) return; _SlicePreview = value; RaisePropertyChanged(nameof(srcSliceInfo)); } }

        internal void importData(List<SlicePreviewItem> incomeInfo)
        {
            // Clearing before the null check means a null or empty list still empties the preview
            // instead of keeping the old items.
            srcSliceInfo.Clear();
            if (incomeInfo == null || incomeInfo.Count == 0) return;
            foreach (var item in incomeInfo)
                srcSliceInfo.Add(item);
        }

 }
}
