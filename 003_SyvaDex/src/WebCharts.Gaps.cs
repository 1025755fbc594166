namespace SyvaDex
{
    public sealed partial class WebCharts
    {
        /// <summary>
        /// The theme this chart page was last loaded with (MainWindowViewModel.UpdateChartThemes reloads the page
        /// when the selected theme differs).
        /// </summary>
        public string LoadedTheme;
    }
}
