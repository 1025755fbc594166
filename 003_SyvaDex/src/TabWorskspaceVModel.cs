/*
 * Backs the workspace tab: it names and selects saved window layouts, and turns save, load,
 * delete, update and restore-defaults clicks into calls on the shared workspace store in
 * NorenStores. Each command's exec method forwards to a worker method. That worker checks the
 * input, asks for confirmation where the action overwrites or removes something, and then calls
 * the store. Save and load also push the chosen name into the main window's view model, so both
 * views show the same workspace. RestoreLastWorkpace fills the options from the settings store,
 * and SaveLastWorkpace writes the float options back and applies them to docking and grid column
 * dragging.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using MilaBex;
using SyreVex;
using System.Windows;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public class TabWorskspaceVModel : BaseWinViewModel
    {
        private string selectedWorkSpace;
        private string workspaceName;
        private bool checkDisableFloat;
        private bool autoSave;
        /// <summary>
        /// Starts true, matching the true passed when RestoreLastWorkpace reads this setting.
        /// </summary>
        private bool saveClosed = true;
        private bool defaultFloat;
        private RelayCommand cmdSWspace;
        private RelayCommand cmdLWspace;
        private RelayCommand cmdDWspace;
        private RelayCommand cmdUWspace;
        private RelayCommand cmdRDWspace;

        /// <summary>
        /// Owner window for most message boxes here, and the window that is activated after a load.
        /// </summary>
        public Window _targetWin { get => NorenStores.NorenWindows.mainWindow; }
        /// <summary>
        /// Returns the store's own observable collection, so names added or removed there show in
        /// the bound list without copying.
        /// </summary>
        public ObservableCollection<string> WorkspaceNames { get => NorenStores.uftWorkSpace.WorkspaceNames; }

        public string SelectedWorkSpace
        {
            get => selectedWorkSpace;
            set
            {
                if (string.Equals(selectedWorkSpace, value, StringComparison.Ordinal))
                    return;
                selectedWorkSpace = value;
                NotifyPropertyChanged(nameof(SelectedWorkSpace));
            }
        }

        public string WorkspaceName
        {
            get => workspaceName;
            set
            {
                if (string.Equals(workspaceName, value, StringComparison.Ordinal))
                    return;
                workspaceName = value;
                NotifyPropertyChanged(nameof(WorkspaceName));
            }
        }

        /// <summary>
        /// Unlike the auto-save flags, this and bDefaultFloat are not stored by their setters;
        /// SaveLastWorkpace persists and applies them.
        /// </summary>
        public bool chkDisableFloat
        {
            get => checkDisableFloat;
            set
            {
                if (checkDisableFloat == value)
                    return;
                checkDisableFloat = value;
                NotifyPropertyChanged(nameof(chkDisableFloat));
            }
        }

        /// <summary>
        /// Persisted on each real change. When RestoreLastWorkpace assigns a stored value that
        /// differs from the field, this setter writes it straight back.
        /// </summary>
        public bool bAutoSave
        {
            get => autoSave;
            set
            {
                if (autoSave == value)
                    return;
                autoSave = value;
                NotifyPropertyChanged(nameof(bAutoSave));
                NorenStores.settingsStore.SetValue(UFTConstants.strLastWorkspaceSaved, autoSave, false);
            }
        }

        public bool bSaveClosed
        {
            get => saveClosed;
            set
            {
                if (saveClosed == value)
                    return;
                saveClosed = value;
                NotifyPropertyChanged(nameof(bSaveClosed));
                // Stored under its own key, with true passed both here and when
                // RestoreLastWorkpace reads it.
                NorenStores.settingsStore.SetValue(UFTConstants.strLastSaveOnClosed, saveClosed, true);
            }
        }

        public bool bDefaultFloat
        {
            get => defaultFloat;
            set
            {
                if (defaultFloat == value)
                    return;
                defaultFloat = value;
                NotifyPropertyChanged(nameof(bDefaultFloat));
            }
        }

        public RelayCommand cmdSaveWorkspace { get => cmdSWspace; set { if (object.Equals(cmdSWspace, value)) return; cmdSWspace = value; NotifyPropertyChanged("cmdSaveWorkspace"); } }
        public RelayCommand cmdLoadWorkspace { get => cmdLWspace; set { if (object.Equals(cmdLWspace, value)) return; cmdLWspace = value; NotifyPropertyChanged("cmdLoadWorkspace"); } }
        public RelayCommand cmdDeleteWorkspace { get => cmdDWspace; set { if (object.Equals(cmdDWspace, value)) return; cmdDWspace = value; NotifyPropertyChanged("cmdDeleteWorkspace"); } }
        public RelayCommand cmdUpdateWorkspace { get => cmdUWspace; set { if (object.Equals(cmdUWspace, value)) return; cmdUWspace = value; NotifyPropertyChanged("cmdUpdateWorkspace"); } }
        public RelayCommand cmdRestoreDefWspace { get => cmdRDWspace; set { if (object.Equals(cmdRDWspace, value)) return; cmdRDWspace = value; NotifyPropertyChanged("cmdRestoreDefWspace"); } }

        /// <summary>
        /// All five commands are created once here; their setters raise change notifications, so
        /// bindings pick up any later replacement.
        /// </summary>
        public TabWorskspaceVModel()
        {
            cmdSaveWorkspace = new RelayCommand(execSaveWorkspace);
            cmdLoadWorkspace = new RelayCommand(execLoadWorkspace);
            cmdDeleteWorkspace = new RelayCommand(execDeleteWorkspace);
            cmdUpdateWorkspace = new RelayCommand(execUpdateWorkspace);
            cmdRestoreDefWspace = new RelayCommand(execRestoreDefWspace);
        }

        private void execSaveWorkspace()
        {
            SaveWorkspaceName();
        }

        /// <summary>
        /// Refuses an empty name and a name the store already reports as existing, each with an
        /// information box, so SaveWorkspace is only reached with a new, non-empty name.
        /// </summary>
        private void SaveWorkspaceName()
        {
            if (string.IsNullOrEmpty(WorkspaceName))
            {
                UFT_Helper.ShowMessageBox(_targetWin, NorenConstants.UFT_APP_DISPLAYNAME, "Please enter workspacename!", IconType.Information);
                return;
            }

            if (NorenStores.uftWorkSpace.IsWorkspaceExisits(WorkspaceName))
            {
                UFT_Helper.ShowMessageBox(_targetWin, NorenConstants.UFT_APP_DISPLAYNAME,
                    "Workspacename already exists!\r\nPlease choose a different name.", IconType.Information);
                return;
            }

            NorenStores.uftWorkSpace.SaveWorkspace(WorkspaceName, false);
            // Keeps the main window's selector in step with the workspace just saved.
            NorenStores.mainWindowViewModel.SelectedWorkSpace = WorkspaceName;

            NotifyManager.NotifyLog("Workspace saved - " + WorkspaceName, false);
            UFT_Helper.ShowLogMessage("Workspace saved - " + WorkspaceName, string.Empty, NorenConstants.LogMsgType.FYI);
            // The input is cleared only after both log lines have used the name; pressing save
            // again then hits the empty-name message.
            WorkspaceName = string.Empty;
        }

        private void execLoadWorkspace()
        {
            LoadWorkspaceName(string.Empty);
        }

        /// <summary>
        /// A non-empty argument wins over the tab's selection, and execLoadWorkspace passes an
        /// empty string so the selection is used. For example, LoadWorkspaceName("Evening") loads
        /// Evening even if the list shows another name.
        /// </summary>
        public void LoadWorkspaceName(string workspace)
        {
            var wspace = SelectedWorkSpace;
            if (!string.IsNullOrEmpty(workspace))
                wspace = workspace;

            if (string.IsNullOrEmpty(wspace))
            {
                UFT_Helper.ShowMessageBox(_targetWin, NorenConstants.UFT_APP_DISPLAYNAME, "Please select any workspaces!", IconType.Information);
                return;
            }

            // The update runs before LoadWorkSpace, so it is handed the value CurrentWorkSpace has
            // before the new workspace is loaded.
            if (bAutoSave)
                NorenStores.uftWorkSpace.UpdateWorkspace(NorenStores.uftWorkSpace.CurrentWorkSpace, false);
            NorenStores.uftWorkSpace.LoadWorkSpace(wspace);
            NorenStores.mainWindowViewModel.SelectedWorkSpace = wspace;

            // Only a visible main window is activated and focused.
            if (_targetWin.IsVisible)
            {
                _targetWin.Activate();
                _targetWin.Focus();
            }

            // Runs last, after the store has loaded the workspace and the main window selection is
            // set.
            MarketWatchStore.RestoreGridColumns();
        }

        private void execDeleteWorkspace()
        {
            DeleteWorkspaceName();
        }

        /// <summary>
        /// Works only on the list selection. The store is called only when the Yes/No box returns
        /// 1; any other answer leaves the workspace untouched.
        /// </summary>
        private void DeleteWorkspaceName()
        {
            if (string.IsNullOrEmpty(SelectedWorkSpace))
            {
                UFT_Helper.ShowMessageBox(_targetWin, NorenConstants.UFT_APP_DISPLAYNAME, "Please select any workspaces!", IconType.Information);
                return;
            }

            if (UFT_Helper.ShowMessageBox(_targetWin, NorenConstants.UFT_APP_DISPLAYNAME,
                "Delete Selected workspace - " + SelectedWorkSpace + " ?",
                NorenConstants.MsgBoxButtons.YESNO, NorenConstants.IconType.Question, true, string.Empty) != 1)
                return;

            NorenStores.uftWorkSpace.DeleteWorkspace(SelectedWorkSpace);
        }

        private void execUpdateWorkspace()
        {
            UpdateWorkspaceName();
        }

        /// <summary>
        /// Same guard and confirmation as delete; the selected workspace, not CurrentWorkSpace, is
        /// the one passed to the store.
        /// </summary>
        private void UpdateWorkspaceName()
        {
            if (string.IsNullOrEmpty(SelectedWorkSpace))
            {
                UFT_Helper.ShowMessageBox(_targetWin, NorenConstants.UFT_APP_DISPLAYNAME, "Please select any workspaces!", IconType.Information);
                return;
            }

            var strMsg = "Update Selected workspace - " + SelectedWorkSpace + "?";

            if (UFT_Helper.ShowMessageBox(_targetWin, NorenConstants.UFT_APP_DISPLAYNAME, strMsg,
                NorenConstants.MsgBoxButtons.YESNO, NorenConstants.IconType.Question, true, string.Empty) != 1)
                return;
            NorenStores.uftWorkSpace.UpdateWorkspace(SelectedWorkSpace, true);
        }

        private void execRestoreDefWspace()
        {
            RestoreDefWspace();
        }

        private void RestoreDefWspace()
        {
            // Default layouts are read from the Workspace folder under the application base path.
            var wspacepath = UFTConstants.APP_BASEPATH + "\\Workspace\\";
            if (!Directory.Exists(wspacepath))
            {
                UFT_Helper.ShowMessageBox(null, NorenConstants.UFT_APP_DISPLAYNAME, "Workspace not available to restore!", IconType.Information);
                return;
            }

            var files = Directory.GetFiles(wspacepath);
            // Fewer than two files counts as nothing to restore, so a folder holding one file
            // shows the same message as a missing folder.
            if (files == null || files.Length < 2)
            {
                UFT_Helper.ShowMessageBox(null, NorenConstants.UFT_APP_DISPLAYNAME, "Workspace not available to restore!", IconType.Information);
                return;
            }

            var strMsg = "Replace all workspaces to it's defaults?";
            if (UFT_Helper.ShowMessageBox(_targetWin, NorenConstants.UFT_APP_DISPLAYNAME, strMsg, NorenConstants.MsgBoxButtons.YESNO, NorenConstants.IconType.Question, true, string.Empty) != 1)
                return;
            // Only after a Yes does the store replace the workspaces from this folder path.
            NorenStores.uftWorkSpace.ReplaceWorkspace(wspacepath);
        }

        /// <summary>
        /// Clears the input, resyncs the selection, then stores and applies the two float options,
        /// each under the key RestoreLastWorkpace reads it from.
        /// </summary>
        public void SaveLastWorkpace()
        {
            WorkspaceName = string.Empty;
            SelectedWorkSpace = NorenStores.uftWorkSpace.CurrentWorkSpace;

            NorenStores.settingsStore.SetValue(UFTConstants.strSaveDefaultFloat, chkDisableFloat, false);
            NorenStores.settingsStore.SetValue(UFTConstants.strEnableNewFloat, bDefaultFloat, false);

            // bDefaultFloat sets IsDockable. chkDisableFloat sets SaveNewDocuments and, inverted,
            // the column drag mode of both grid types, so true there gives drag mode false.
            UFT_WorkSpace.IsDockable = bDefaultFloat;
            NorenStores.mainWindowViewModel.dockSettings.SaveNewDocuments = chkDisableFloat;
            UFT_DataGrid.SetColumnDragMode(!chkDisableFloat);
            UFT_TreeGrid.SetColumnDragMode(!chkDisableFloat);
        }

        /// <summary>
        /// Assigning through the setters raises change notifications, and for bAutoSave and
        /// bSaveClosed it also writes back any value that differs from the field. The values passed
        /// to GetValue are false for every option except save-on-closed, which gets true.
        /// </summary>
        public void RestoreLastWorkpace()
        {
            SelectedWorkSpace = NorenStores.uftWorkSpace.CurrentWorkSpace;
            bAutoSave = NorenStores.settingsStore.GetValue(UFTConstants.strLastWorkspaceSaved, false);
            bSaveClosed = NorenStores.settingsStore.GetValue(UFTConstants.strLastSaveOnClosed, true);
            bDefaultFloat = NorenStores.settingsStore.GetValue(UFTConstants.strEnableNewFloat, false);
            chkDisableFloat = NorenStores.settingsStore.GetValue(UFTConstants.strSaveDefaultFloat, false);
        }
    }
}
