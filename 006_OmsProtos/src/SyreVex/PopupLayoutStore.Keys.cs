namespace SyreVex
{
    public partial class PopupLayoutStore
    {
        /// <summary>
        /// Root element of the layout file; each window is a child element of it.
        /// </summary>
        private const string key_Windows = "Windows";

        /// <summary>
        /// The layout file, in the application's data folder.
        /// </summary>
        private const string key_LayoutFile = "PopupGridLayouts.xml";
    }
}
