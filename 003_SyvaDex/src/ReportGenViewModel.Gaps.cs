namespace SyvaDex
{
    public sealed partial class ReportGenViewModel
    {
        /// <summary>
        /// Readies the report window each time it opens: the first report type is selected and
        /// the rows of the previous report are cleared.
        /// </summary>
        public void LoadData()
        {
            if (view == null)
            {
                return;
            }
            view.reportTypeCombo.SelectedIndex = view.reportTypeCombo.Items.Count > 0 ? 0 : -1;
            view.reportGrid.ItemsSource = null;
        }
    }
}
