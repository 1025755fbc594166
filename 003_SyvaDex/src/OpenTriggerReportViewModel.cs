namespace SyvaDex
{
    /// <summary>
    /// View model of the open trigger report: the row selected in its grid.
    /// </summary>
    public sealed class OpenTriggerReportViewModel : BaseWinViewModel
    {
        private ScripAlItems _SelectedItem;
        public ScripAlItems SelectedItem { get => _SelectedItem; set => SetProperty(ref _SelectedItem, value); }
    }
}
