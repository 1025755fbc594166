namespace SyvaDex
{
    public sealed partial class BluUploadViewModel
    {
        /// <summary>
        /// The upload was accepted within the total basket limit: the form is cleared for the next
        /// upload (scrip, price and selected basket).
        /// </summary>
        public void ClearForm()
        {
            CurrentScrip = null;
            Price = string.Empty;
            SelectedBsktItem = null;
        }
    

        /// <summary>
        /// The baskets shown in the window's grid (the baskets of the BLU book).
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<UFT_Stores.BluBookItem> _Baskets = new System.Collections.ObjectModel.ObservableCollection<UFT_Stores.BluBookItem>();
        public System.Collections.ObjectModel.ObservableCollection<UFT_Stores.BluBookItem> Baskets { get => _Baskets; set => SetProperty(ref _Baskets, value); }

        /// <summary>
        /// The order type needs no target sub id of the client (NOE, SLM): the sub ids are not
        /// refreshed when the client changes.
        /// </summary>
        private bool _IsSubIdFixed;
        public bool IsSubIdFixed { get => _IsSubIdFixed; set => SetProperty(ref _IsSubIdFixed, value); }

        /// <summary>
        /// Fills the grid with the BLU book's baskets; with reset the form is cleared first.
        /// </summary>
        public void LoadData(bool reset)
        {
            if (reset)
                ClearForm();
            RefilterBlotter();
        }

        /// <summary>
        /// Takes the BLU book's baskets into the grid again, keeping the selected basket when it
        /// is still there.
        /// </summary>
        public void RefilterBlotter()
        {
            UFT_Stores.BluBookItem selected = SelectedBsktItem;
            Baskets = NorenStores.bluStore?.BasketItems == null
                ? new System.Collections.ObjectModel.ObservableCollection<UFT_Stores.BluBookItem>()
                : new System.Collections.ObjectModel.ObservableCollection<UFT_Stores.BluBookItem>(NorenStores.bluStore.BasketItems);
            SelectedBsktItem = selected != null && Baskets.Contains(selected) ? selected : null;
        }

        /// <summary>
        /// Sets the form up for the order type picked: for the types without a target sub id
        /// (fixSubId) the client's sub ids are dropped.
        /// </summary>
        public void Configure(bool fixSubId)
        {
            IsSubIdFixed = fixSubId;
            if (fixSubId)
            {
                EnabledSubId.Clear();
                SelectedTargetSubId = null;
            }
        }

        /// <summary>
        /// The basket double-clicked in the grid: its summary opens.
        /// </summary>
        public void OpenSelectedItem()
        {
            if (SelectedBsktItem == null) return;
            NorenStores.bluActions.ShowSummary(new System.Collections.ObjectModel.ObservableCollection<UFT_Stores.BluBookItem> { SelectedBsktItem });
        }
    }
}
