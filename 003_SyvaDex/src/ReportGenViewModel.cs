namespace SyvaDex
{
    /// <summary>
    /// View model of the report generator window (ReportGeneratorWindow), hooked to the window
    /// once it is its DataContext.
    /// </summary>
    public sealed partial class ReportGenViewModel : BaseWinViewModel
    {
        private ReportGeneratorWindow view;

        public void InitPropertyChanged(ReportGeneratorWindow window)
        {
            view = window;
        }
    }
}
