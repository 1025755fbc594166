namespace SyvaDex
{
    /// <summary>
    /// View model of the open trigger report: the row selected in its grid.
    /// </summary>
    public sealed class OpenTriggerReportViewModel : BaseWinViewModel
    {
        /// <summary>The report's open trigger orders (the closed report shows its closed ones).</summary>
        public DevExpress.Xpf.Core.ObservableCollectionCore<ScripAlItems> TriggerOrderList => NorenStores.triggerOrderReportViewModel.TriggerOrderList;

        private ScripAlItems _SelectedItem;
        public ScripAlItems SelectedItem { get => _SelectedItem; set => SetProperty(ref _SelectedItem, value); }
    }
}
