namespace SyvaDex
{
    /// <summary>
    /// The selection state that ClientSearchBox and ScripSearchBox ask their base for. The data
    /// source is selCandidate (set through SetOkName), the selected and last items are searchText
    /// and oldInstName.
    /// </summary>
    public partial class DbSearchBox
    {
        /// <summary>
        /// Marks the text as accepted without a committed item (a code checked by the owner).
        /// Cleared by typing, like searchText.
        /// </summary>
        bool itemSelected;

        /// <summary>
        /// True while the box shows a committed item or the owner has marked its text accepted;
        /// typing clears both.
        /// </summary>
        public bool IsItemSelected()
        {
            return itemSelected || searchText != null;
        }

        public void SetItemSelected(bool value)
        {
            itemSelected = value;
        }

        /// <summary>
        /// Without a data source the box works on the typed text only.
        /// </summary>
        public bool IsDataLoaded()
        {
            return selCandidate != null;
        }

        /// <summary>
        /// A disabled box is reported as not valid.
        /// </summary>
        public bool CanValidate()
        {
            return IsEnabled;
        }

        /// <summary>
        /// Opens or closes the result list; it opens only when there are results to show.
        /// </summary>
        public void SetPopupOpen(bool open)
        {
            popup.IsOpen = open && dbSearchVM.PopupResults.Count > 0;
        }
    }
}
