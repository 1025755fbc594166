using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace SyvaDex
{
    /// <summary>
    /// Named layouts of the main window's docked windows. Each workspace is one layout file in the
    /// workspace folder (UFTConstants.aavf); the names shown in the main window are the files
    /// found there. The layout last in use is saved at exit and restored after login.
    /// </summary>
    public sealed class UFT_WorkSpace
    {
        private const string LayoutExt = ".xml";
        private const string LastLayout = "LastWorkspace";

        /// <summary>
        /// Dock type that new dock windows take; a window created under another type is placed
        /// again when it is shown.
        /// </summary>
        public static bool IsDockable = true;

        /// <summary>
        /// Dock windows open in the main window, by caption (upper case).
        /// </summary>
        public Dictionary<string, SyreVex.UFT_DockWindow> agyp = new Dictionary<string, SyreVex.UFT_DockWindow>(StringComparer.OrdinalIgnoreCase);

        public ObservableCollection<string> WorkspaceNames { get; } = new ObservableCollection<string>();

        /// <summary>
        /// The workspace loaded last (empty when the last-used layout is in place).
        /// </summary>
        public string CurrentWorkSpace { get; private set; } = string.Empty;

        private static string Folder => UFTConstants.aavf;

        private static string LayoutPath(string name) => Path.Combine(Folder, name + LayoutExt);

        private static DevExpress.Xpf.Docking.DockLayoutManager DockManager => NorenStores.NorenWindows?.mainWindow?.pvs;

        /// <summary>
        /// After login: reads the saved workspace names and restores the layout in use at the
        /// last exit.
        /// </summary>
        public void agza()
        {
            WorkspaceNames.Clear();
            try
            {
                if (Directory.Exists(Folder))
                {
                    foreach (string file in Directory.GetFiles(Folder, "*" + LayoutExt).OrderBy(f => f))
                    {
                        string name = Path.GetFileNameWithoutExtension(file);
                        if (name != LastLayout)
                            WorkspaceNames.Add(name);
                    }
                }
                Restore(LastLayout);
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Loads a saved workspace into the main window.
        /// </summary>
        public void agyy(string name)
        {
            if (string.IsNullOrEmpty(name) || !WorkspaceNames.Contains(name))
                return;
            if (Restore(name))
                CurrentWorkSpace = name;
        }

        /// <summary>
        /// At exit: saves the layout in use, so the next login starts with it.
        /// </summary>
        public void agyz()
        {
            Save(LastLayout);
        }

        private static bool Save(string name)
        {
            var manager = DockManager;
            if (manager == null)
                return false;
            try
            {
                Directory.CreateDirectory(Folder);
                manager.SaveLayoutToXml(LayoutPath(name));
                return true;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return false;
            }
        }

        private static bool Restore(string name)
        {
            var manager = DockManager;
            string path = LayoutPath(name);
            if (manager == null || !File.Exists(path))
                return false;
            try
            {
                manager.RestoreLayoutFromXml(path);
                return true;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return false;
            }
        }
    }
}
