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
        /// Dock windows open in the main window, by caption (upper case): the invoker's
        /// NorenStores.HashdocWindow, where the market watches it opens are kept.
        /// </summary>
        public Dictionary<string, SyreVex.UFT_DockWindow> DockWindows = NorenStores.HashdocWindow;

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
        public void RestoreLastLayout()
        {
            try
            {
                ReadNames();
                Restore(LastLayout);
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        private void ReadNames()
        {
            WorkspaceNames.Clear();
            if (Directory.Exists(Folder))
            {
                foreach (string file in Directory.GetFiles(Folder, "*" + LayoutExt).OrderBy(f => f))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    if (name != LastLayout)
                        WorkspaceNames.Add(name);
                }
            }
        }

        public bool IsWorkspaceExisits(string name)
        {
            return WorkspaceNames.Contains(name);
        }

        /// <summary>
        /// Saves the layout in use as a new workspace, which becomes the current one. The flag
        /// (false from the settings' workspace tab) changes nothing here.
        /// </summary>
        public void SaveWorkspace(string name, bool flag)
        {
            if (string.IsNullOrEmpty(name) || !Save(name))
                return;
            if (!WorkspaceNames.Contains(name))
                WorkspaceNames.Add(name);
            CurrentWorkSpace = name;
        }

        /// <summary>
        /// Saves the layout in use over an existing workspace (true from the update button, false
        /// for the auto save before another workspace loads; the flag changes nothing here).
        /// </summary>
        public void UpdateWorkspace(string name, bool flag)
        {
            if (IsWorkspaceExisits(name))
                Save(name);
        }

        /// <summary>
        /// Removes a workspace and its layout file.
        /// </summary>
        public void DeleteWorkspace(string name)
        {
            if (!IsWorkspaceExisits(name))
                return;
            try
            {
                File.Delete(LayoutPath(name));
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return;
            }
            WorkspaceNames.Remove(name);
            if (CurrentWorkSpace == name)
                CurrentWorkSpace = string.Empty;
        }

        /// <summary>
        /// Replaces the workspaces by the default ones of the folder: its layout files are copied
        /// over those of the workspace folder and the names are read again.
        /// </summary>
        public void ReplaceWorkspace(string folder)
        {
            try
            {
                Directory.CreateDirectory(Folder);
                foreach (string file in Directory.GetFiles(folder, "*" + LayoutExt))
                    File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)), true);
                ReadNames();
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Loads a saved workspace into the main window.
        /// </summary>
        public void LoadWorkSpace(string name)
        {
            if (string.IsNullOrEmpty(name) || !WorkspaceNames.Contains(name))
                return;
            if (Restore(name))
                CurrentWorkSpace = name;
        }

        /// <summary>
        /// At exit: saves the layout in use, so the next login starts with it.
        /// </summary>
        public void SaveLastLayout()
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
