namespace SyvaDex
{
    public sealed partial class MainWindowViewModel
    {
        /// <summary>
        /// Docking choices of the main window that the settings' workspace tab sets.
        /// </summary>
        public DockSettingsItem dockSettings { get; } = new DockSettingsItem();

        public sealed class DockSettingsItem
        {
            /// <summary>The workspace tab's "Disable Float" choice.</summary>
            public bool SaveNewDocuments { get; set; }
        }
    }
}
