namespace SyvaDex
{
    public sealed partial class CustomBasketGrpWinVm
    {
        /// <summary>
        /// Before a new selection is loaded: the window's grids show the basket entries and the
        /// lines of the selected one, and the inputs start from their defaults.
        /// </summary>
        public void BindItemsSources()
        {
            wnd.gdItemsList.ItemsSource = srcGrpItems;
            wnd.gdLinkedItemsList.ItemsSource = srcLinesUnderGrp;
            pDefaultCSBSettings();
        }
    }
}
