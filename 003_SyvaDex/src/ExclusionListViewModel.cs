/*
 * Holds the exclusion list state behind the ExclusionList window. ExcludedClientsList is the
 * editable list, and CurExcludedClientsList is a baseline of the last fetched or successfully sent
 * ids. Fetched ids arrive through OnFecthClientList, which marshals onto the UI thread and passes
 * them to OnFecthClients to strip a two-character prefix. UpdateExclusionList compares the two
 * lists and, after confirmation, sends the ids with "1A" prepended. Only a successful response
 * advances the baseline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using SyreVex;
using MilaBex;
using System.Windows;
using System.Collections.ObjectModel;
using OmsProtos;
using SyvaDex.CustomControls;

namespace SyvaDex
{
    sealed public class ExclusionListViewModel : BaseWinViewModel
    { 
        /// <summary>
        /// The window gives access to the client combo and the grid selection; every button handler
        /// depends on it.
        /// </summary>
        ExclusionList wndExclusion = null;
        string selExch;
        string selAcc;
        bool updateList = false;

        RelayCommand enterCmd;
        RelayCommand updateCmd;

        ObservableCollection<string> exclusionClients;
        ObservableCollection<string> curExclusionClients;

        public ExclusionListViewModel(ExclusionList w)
        {
            wndExclusion = w;
            // Starts true; the segment change handler sets it false and a failed fetch sets it
            // back to true.
            bUpdateList = true;
            ExcludedClientsList = new ObservableCollection<string>();
           
            cmdEnter = new RelayCommand(new Action(BtnEnter_Click));
            cmdUpdate = new RelayCommand(new Action(BtnUpdate_Click));            
        }

        public List<string> EnabledExch
        {
            // Returns a new copy on each read, so edits to the returned list do not reach the
            // user's exchanges; a null UserExchs throws ArgumentNullException.
            get { return new List<string>(NorenStores.userData.UserExchs);}            
        }
        public string SelectedExch
        {
            get { return selExch; }
            set
            {
                if (string.Equals(selExch, value, StringComparison.Ordinal))
                    return;
                selExch = value;
                RaisePropertyChanged(nameof(SelectedExch));
            }
        }
        public string SelectedAcc
        {
            get { return selAcc; }
            set
            {
                if (string.Equals(selAcc, value, StringComparison.Ordinal))
                    return;
                selAcc = value;
                RaisePropertyChanged(nameof(SelectedAcc));
            }
        }
        public bool bUpdateList
        {
            get { return updateList; }
            set
            {
                if (updateList == value)
                    return;
                updateList = value;
                RaisePropertyChanged(nameof(bUpdateList));
            }
        }

        public RelayCommand cmdEnter
        {
            get { return enterCmd; }
            set
            {
                if (object.Equals(enterCmd, value))
                    return;
                enterCmd = value;
                RaisePropertyChanged(nameof(cmdEnter));
            }
        }

        public RelayCommand cmdUpdate
        {
            get { return updateCmd; }
            set
            {
                if (object.Equals(updateCmd, value))
                    return;
                updateCmd = value;
                RaisePropertyChanged(nameof(cmdUpdate));
            }
        }

        public ObservableCollection<string> ExcludedClientsList
        {
            get { return exclusionClients; }
            set
            {
                if (object.Equals(exclusionClients, value))
                    return;
                exclusionClients = value;
                RaisePropertyChanged(nameof(ExcludedClientsList));
            }
        }

        public ObservableCollection<string> CurExcludedClientsList
        {
            get { return curExclusionClients; }
            set
            {
                if (object.Equals(curExclusionClients, value))
                    return;
                curExclusionClients = value;
                RaisePropertyChanged(nameof(CurExcludedClientsList));
            }
        }

        /// <summary>
        /// Mutates the caller's list in place, then builds two separate collections from it, so
        /// edits to ExcludedClientsList leave the baseline unchanged.
        /// </summary>
        public void OnFecthClients(List<string> clientlist)
        {
            try
            {
                if (clientlist == null)
                    return;
                for (int i = 0; i < clientlist.Count; i++)
                {
                    // Ids that are null, blank or shorter than 3 characters are logged and kept
                    // unchanged in the list, not dropped.
                    if (string.IsNullOrWhiteSpace(clientlist[i]) || clientlist[i].Length < 3)
                    {
                        UFT_Helper.ShowLogMessage("clientlist[i] is null, empty or white space or its length is less than 4");
                        continue;
                    }
                    // Drops the first two characters: "ABC12" becomes "C12", and a 3-character id
                    // keeps one character.
                    clientlist[i] = clientlist[i].Substring(2);
                }
                   
                ExcludedClientsList = new ObservableCollection<string>(clientlist);
                CurExcludedClientsList = new ObservableCollection<string>(clientlist);

            }
            catch (Exception ex) 
            { 
                UFT_Helper.LogException(ex);
            }
        }

        #region Button Events

        private void BtnEnter_Click()
        {
            // The combo's own validation runs first; the exchange is checked only after it passes.
            if (!wndExclusion.Cmb_Client.ValidateSelection(wndExclusion))
            {
                return;
            }
            if (SelectedExch == null)
            {
                UFT_Helper.ShowMessageBox(wndExclusion, "No Exchange Selected", "Please Select Exchange and then enter Client ID !", MilaBex.NorenConstants.IconType.Warning);
                return;
            }
            // A non-empty id is added once, and the combo is reset both after an add and after the
            // duplicate warning. An empty id instead shows an error and leaves the combo as it is.
            string item = wndExclusion.Cmb_Client.__getSelectedViewId();
            if (!string.IsNullOrWhiteSpace(item))
            {
                if (!ExcludedClientsList.Contains(item))
                {
                    ExcludedClientsList.Add(item);
                }
                else
                    UFT_Helper.ShowMessageBox(wndExclusion, "Already found !", "Item exists in exclusion list !", MilaBex.NorenConstants.IconType.Warning);
                wndExclusion.Cmb_Client.ResetToDefault();
                return;
            }
            UFT_Helper.ShowMessageBox(wndExclusion, "Error !", "No client found, please check the client list and add into the exclusion list !", MilaBex.NorenConstants.IconType.Warning);
        }

        public void RemoveSelected()
        {            
            // Walks from the last selected item to the first, so if removing a row also drops it
            // from SelectedItems, the lower indices still point at items not yet visited.
            for (int i = wndExclusion.grdClientList.SelectedItems.Count - 1; i >= 0; i--)
            {
                ExcludedClientsList.Remove(wndExclusion.grdClientList.SelectedItems[i].ToString());
            }
        }
        private void BtnUpdate_Click()
        {
            UpdateExclusionList();
        }

        private void UpdateExclusionList()
        {
            bool bSameAsBefore = true;
            // Lists count as unchanged when their counts match and every baseline id is in the
            // current list, so order is ignored: [A, B] against [B, A] is no change. If either
            // list is null, the edit is treated as unchanged.
            if (CurExcludedClientsList != null && ExcludedClientsList != null)
                bSameAsBefore = (CurExcludedClientsList.Count == ExcludedClientsList.Count)
                                && CurExcludedClientsList.All(s => ExcludedClientsList.Contains(s));
            if (!bSameAsBefore)
            {
                if (UFT_Helper.ShowMessageBox(wndExclusion, "Update Exclusion List !",
                    "Are you sure you want to update Exclusion List ?", NorenConstants.MsgBoxButtons.YesNo,
                    NorenConstants.IconType.QuestionMark, false, string.Empty)
                !=(int)NorenConstants.MessageBox_Btnclicked.Btn_Yes)
                {
                    return;
                }
                 
                // ids is a separate copy, so prefixing with "1A" does not alter the displayed ids.
                List<string> ids = new(ExcludedClientsList);

                for (int i = 0; i < ids.Count; i++)
                {
                    ids[i] = "1A" + ids[i];
                }
                // sent is taken before the request, so edits made while the request is pending do
                // not leak into the new baseline.
                List<string> sent = ExcludedClientsList.ToList();
                ReqBroker.SendUpdateExclusionList((sender, isEnd, s, r) =>
                {
                    OnUpdateExclusion(sender, isEnd, s, r);
                    if (isEnd && NorenUtils.IsSuccesCode(r))
                        Application.Current.Dispatcher.Invoke(delegate { CurExcludedClientsList = new ObservableCollection<string>(sent); });
                }, SelectedExch, ids);
                // The baseline advances to the sent ids only when the end of the response reports
                // success. After a failed update it keeps the previous ids.
            }
            else
            {
                UFT_Helper.ShowMessageBox(wndExclusion, "Exclusion List Found No Change !", 
                    "No changes found in exclusion list !",MilaBex.NorenConstants.IconType.Warning);
            }

        }
        #endregion

        public void OnFecthClientList(IExtensible sender, bool failed, byte[] s, byte[] r)
        {
            // All handling runs on the UI thread because it changes bound properties and shows
            // messages.
            Application.Current.Dispatcher.Invoke(delegate
            {
                OmsProtos.RedExclutionList rcl = sender as OmsProtos.RedExclutionList;
                if (failed)
                {
                    // A failed fetch sets bUpdateList back to true, logs, and lets CheckForErrCode
                    // inspect the response bytes; the lists stay as they were.
                    bUpdateList = true;
                    UFT_Helper.ShowLogMessage("Exclusion List fetch failed !", "Exclusion List Updated !", NorenConstants.LogMsgType.Info);
                    NorenUtils.CheckForErrCode(r, "Exclusion List Updated !");
                    return;
                }
                OnFecthClients(rcl.EntityIds);
            });
        }

        public void OnUpdateExclusion(IExtensible sender, bool failed, byte[] s, byte[] r)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                // Only failures produce output here; success needs no message, and the baseline is
                // advanced by the callback set up in UpdateExclusionList.
                if (failed)
                {
                    UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.mainWindow, "Update Failed !", "Exclusion List update failed !", NorenConstants.IconType.Error);
                    UFT_Helper.ShowLogMessage("Exclusion List update failed !", "Exclusion List Updated !", NorenConstants.LogMsgType.Info);
                    NorenUtils.CheckForErrCode(r, "Exclusion List Updated !");
                }
            });
        }
    }
}
