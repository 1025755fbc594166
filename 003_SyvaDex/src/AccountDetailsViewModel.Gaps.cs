namespace SyvaDex
{
    public sealed partial class AccountDetailsViewModel
    {
        /// <summary>
        /// The regions of a broker were stored again (EntityStore.StoreRegions, as DealerDetailsViewModel.OnRegionsStored):
        /// the window's bindings are read anew.
        /// </summary>
        public void OnRegionsStored()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
