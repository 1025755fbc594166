/*
 * Edits the set of scrip groups assigned to one profile. SetViewParams records the profile name,
 * clears both lists and sends two requests through ReqBroker. The OnGet callbacks then fill
 * GroupNames (all groups) and AssignedGroups (this profile's groups) on the UI dispatcher. Assign
 * and Deassign only change AssignedGroups locally, and nothing goes out until Submit sends the
 * whole list as an AssignScripGroup message. A successful reply closes the window through
 * CloseWinOnSave, which needs SetWindowRef to have been called first.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace SyvaDex
{
    /// <summary>
    /// ViewModel for assigning Scrip Groups to a Profile
    /// </summary>
    public sealed class AssignScripGroupViewModel : BaseWinViewModel
    {
        #region PRIVATE MEMBERS
        /// <summary>
        /// Stays null until SetWindowRef is called; OnBtnCancel and CloseWinOnSave both call Close
        /// on it.
        /// </summary>
        public AssignScripGroupWin _winRef;
        string _viewProfileName;
        /// <summary>
        /// Read only by OnBtnAssign's single-selection check; the bulk add itself uses
        /// SelectedItems.
        /// </summary>
        string _viewSelectedScripGrp;
        /// <summary>
        /// Read only by OnBtnDeassign's single-selection check, the counterpart of
        /// _viewSelectedScripGrp.
        /// </summary>
        string _viewDeselectedScripGrp;
        ObservableCollection<string> _viewGroups;
        /// <summary>
        /// Working copy of the profile's assignment; OnBtnSubmit sends exactly this list, so local
        /// edits are lost unless submitted.
        /// </summary>
        ObservableCollection<string> _viewAssignedGroups;
        ObservableCollection<string> _viewSelectedItems;
        ObservableCollection<string> _viewSelectedAssignedItems;
        RelayCommand _btnAssign;
        RelayCommand _btnDeassign;
        RelayCommand _btnSubmit;
        RelayCommand _btnReset;
        #endregion

        #region PUBLIC PROPERTIES
        public string viewProfileName
        {
            get { return (_viewProfileName); }
            set
            {
                // Ordinal comparison, so a value differing only in case still counts as a change
                // and raises PropertyChanged.
                if (string.Equals(_viewProfileName, value, StringComparison.Ordinal)) return;
                _viewProfileName = value;
                OnPropertyChanged("viewProfileName");
            }

        }
        public string selectedScripGrp
        {
            get { return _viewSelectedScripGrp; }
            set
            {
                if (string.Equals(_viewSelectedScripGrp, value, StringComparison.Ordinal)) return;
                _viewSelectedScripGrp = value;
                OnPropertyChanged("selectedScripGrp");
            }

        }
        public string deselectedScripGrp
        {
            get { return _viewDeselectedScripGrp; }
            set
            {
                if (string.Equals(_viewDeselectedScripGrp, value, StringComparison.Ordinal)) return;
                _viewDeselectedScripGrp = value;
                OnPropertyChanged("deselectedScripGrp");
            }

        }
        public ObservableCollection<string> GroupNames
        {
            get { return _viewGroups; }
            set
            {
                // Object.Equals on collections compares references, so this notifies only when a
                // different instance is set; adding or removing items is reported by
                // ObservableCollection itself.
                if (Object.Equals(_viewGroups, value)) return;

                _viewGroups = value;
                OnPropertyChanged("GroupNames");
            }

        }

        public ObservableCollection<string> AssignedGroups
        {
            get { return _viewAssignedGroups; }
            set
            {
                if (Object.Equals(_viewAssignedGroups, value)) return;

                _viewAssignedGroups = value;
                OnPropertyChanged("AssignedGroups");
            }

        }

        public ObservableCollection<string> SelectedItems
        {
            get { return _viewSelectedItems; }
            set
            {
                if (Object.Equals(_viewSelectedItems, value)) return;

                _viewSelectedItems = value;
                OnPropertyChanged("SelectedItems");
            }

        }

        public ObservableCollection<string> SelectedAssignedItems
        {
            get { return _viewSelectedAssignedItems; }
            set
            {
                if (Object.Equals(_viewSelectedAssignedItems, value)) return;

                _viewSelectedAssignedItems = value;
                OnPropertyChanged("SelectedAssignedItems");
            }

        }


        public RelayCommand cmdClickAssignGroup
        {
            get { return _btnAssign; }
            set
            {
                if (Object.Equals(_btnAssign, value)) return;
                _btnAssign = value;
                OnPropertyChanged("cmdClickAssignGroup");
            }
        }
        public RelayCommand cmdDeassignGrp
        {
            get { return _btnDeassign; }
            set
            {
                if (Object.Equals(_btnDeassign, value)) return;
                _btnDeassign = value;
                OnPropertyChanged("cmdDeassignGrp");
            }
        }
        /// <summary>
        /// Bound to OnBtnSubmit, which sends the scrip group assignment; it does not modify a user.
        /// </summary>
        public RelayCommand cmdModifyUser
        {
            get { return _btnSubmit; }
            set
            {
                if (Object.Equals(_btnSubmit, value)) return;
                _btnSubmit = value;
                OnPropertyChanged("cmdModifyUser");
            }
        }



        public RelayCommand cmdReset
        {
            get { return _btnReset; }
            set
            {
                if (Object.Equals(_btnReset, value)) return;
                _btnReset = value;
                OnPropertyChanged("cmdReset");
            }
        }



        #endregion
        #region CONSTRUCTOR

        /// <summary>
        /// The collections are created before anything can read them, so the handlers below can
        /// call Clear, Contains and Count without null checks on a fresh instance; OnBtnCancel has
        /// no command here.
        /// </summary>
        public AssignScripGroupViewModel()
        {
            // Initialize the commands !

            this.GroupNames = new ObservableCollection<string>();
            this.AssignedGroups = new ObservableCollection<string>();
            this.SelectedItems = new ObservableCollection<string>();
            this.SelectedAssignedItems = new ObservableCollection<string>();
            cmdClickAssignGroup = new RelayCommand(() => OnBtnAssign());
            cmdDeassignGrp = new RelayCommand(() => OnBtnDeassign());
            cmdModifyUser = new RelayCommand(() => OnBtnSubmit());
            cmdReset = new RelayCommand(() => OnBtnReset());
        }
        #endregion

        #region PUBLIC METHODS


        public void SetWindowRef(AssignScripGroupWin _win)
        {
            this._winRef = _win;
        }


        /// <summary>
        /// The lists are emptied before the requests go out, so the data left over from an earlier
        /// profile is cleared before the callbacks refill the lists.
        /// </summary>
        public void SetViewParams(string strProfileName)
        {
            viewProfileName = strProfileName;
            GroupNames.Clear();
            AssignedGroups.Clear();
            LoadAvlableScripGrps();
            LoadAssignedScripGrps(strProfileName);
        }

        public void LoadAvlableScripGrps()
        {
            // The callback also clears GroupNames before filling it, so reloading twice does not
            // duplicate entries.
            GroupNames.Clear();

            ReqBroker.SendGetScripGrpList(OnGetScripGrpRes);
        }

        public void LoadAssignedScripGrps(string strProfileName)
        {
            // A null or empty profile name sends no request, which leaves AssignedGroups in
            // whatever state the caller left it (cleared, in SetViewParams and OnBtnReset).
            if (!String.IsNullOrEmpty(strProfileName))
                ReqBroker.SendGetAssignedScripGrp(OnGetAssignedScripGrpRes, strProfileName);
        }

        public void OnBtnAssign()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {

                UFT_Helper.ShowMessageBox(App.MainWindow, "Alert...", "Please select item to Assign.", NorenConstants.IconType.Information);

                return;

            }

            // The duplicate warning only fires for a single selection and checks selectedScripGrp,
            // not the item in SelectedItems; with several selected, names already assigned are
            // skipped without a message.
            if (SelectedItems.Count == 1)
            {
                if (AssignedGroups.Contains(selectedScripGrp))
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Alert...", "Selected ScripGroup is already Assigned.", NorenConstants.IconType.Information);
                    return;
                }
            }

            // Example: SelectedItems {A, B} and AssignedGroups {A} gives AssignedGroups {A, B};
            // empty names are never added.
            foreach (string _str in SelectedItems)
            {
                if (!String.IsNullOrEmpty(_str) && !AssignedGroups.Contains(_str))
                    AssignedGroups.Add(_str);
            }

        }

        public void OnBtnDeassign()
        {

            if (SelectedAssignedItems == null || SelectedAssignedItems.Count == 0)
            {

                UFT_Helper.ShowMessageBox(App.MainWindow, "Alert...", "Please select item to Assign.", NorenConstants.IconType.Information);

                return;

            }

            // Mirrors OnBtnAssign: the warning applies only to a single selection, and only when
            // deselectedScripGrp is not among SelectedAssignedItems.
            if (SelectedAssignedItems.Count == 1)
            {
                if (!SelectedAssignedItems.Contains(deselectedScripGrp))
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Alert...", "Selected ScripGroup is not Already Assigned.", NorenConstants.IconType.Information);
                    return;
                }
            }

            // Matches are gathered first and removed in a second pass, so AssignedGroups is not
            // changed while SelectedAssignedItems is being enumerated.
            ObservableCollection<string> TempGrp = new ObservableCollection<string>();

            foreach (string _str in SelectedAssignedItems)
            {
                if (!String.IsNullOrEmpty(_str))
                {
                    if (AssignedGroups.Contains(_str))
                        TempGrp.Add(_str);
                }


            }

            foreach (string _str in TempGrp)
            {
                AssignedGroups.Remove(_str);
            }

        }

        public void OnBtnSubmit()
        {

            if (String.IsNullOrEmpty(viewProfileName))
            {

                UFT_Helper.ShowMessageBox(App.MainWindow, "Alert...", "Profile Name cannot be empty", NorenConstants.IconType.Information);


                return;
            }




            // Count is never negative, so any non-null list, including an empty one, leads to a
            // request.
            if (AssignedGroups != null && AssignedGroups.Count >= 0)
            {
                AssignScripGroup ScripGrpObj = new AssignScripGroup();

                ScripGrpObj.ProfileName = viewProfileName;


                if (AssignedGroups != null && AssignedGroups.Count >= 1)
                {
                    foreach (String _str in AssignedGroups)
                    {
                        if (_str != null)
                            ScripGrpObj.ScripGroupNames.Add(_str);

                    }
                }
                // An empty assignment is sent as the single marker name NONE_SG, not as an empty
                // list. For example, removing every group sends ScripGroupNames = {"NONE_SG"}.
                if (AssignedGroups != null && AssignedGroups.Count == 0)
                {
                    ScripGrpObj.ScripGroupNames.Add("NONE_SG");
                }

                // The source broker and user come from the logged-in session held in NorenStores,
                // not from this view.
                ScripGrpObj.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                ScripGrpObj.SrcUserId = NorenStores.userData.LoggedInUser;



                // The window stays open here; OnAssignScripGrpRes closes it only when the reply
                // reports success.
                ReqBroker.SendAssignScripGrp(OnAssignScripGrpRes, ScripGrpObj);

            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void OnBtnCancel()
        {
            this._winRef.Close();
        }

        /// <summary>
        /// Discards local edits by reloading the profile's assignment. GroupNames is left
        /// untouched, and nothing is reloaded if viewProfileName is empty.
        /// </summary>
        public void OnBtnReset()
        {
            AssignedGroups.Clear();
            LoadAssignedScripGrps(viewProfileName);
        }

        /// <summary>
        /// The message box is owned by the assignment window and is shown before Close, followed by
        /// a toast log entry.
        /// </summary>
        public void CloseWinOnSave()
        {
            UFT_Helper.ShowMessageBox(this._winRef, "Scrip Group Grouping", "Scrip Group Grouping has been saved successfully!", default(NorenConstants.IconType));

            UFT_Helper.ShowLogMessage("Scrip Group Grouping has been saved successfully!", "AssignScripGroup", NorenConstants.LogMsgType.TOAST);


            this._winRef.Close();

        }

        #endregion
        #region CALLBACKS
        public void OnGetScripGrpRes(IExtensible pData, bool bOperationStatus, byte[] resp1, byte[] resp2)
        {
            // The body runs on the UI thread through the dispatcher, because it changes
            // collections exposed to the view.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Any exception in the body is caught and discarded, so a bad response leaves
                // GroupNames as it was when the exception occurred, with no message.
                try
                {
                    KeyFields Res = pData as KeyFields;



                    if (bOperationStatus == true)
                    {

                        if (Res.Keys != null)
                        {
                            GroupNames.Clear(); // ScripGroup Window is opening more than once, which leads to repeated items being added to the same list.

                            foreach (String strML in Res.Keys)
                            {
                                // Whitespace-only names are dropped, and Contains removes
                                // duplicates within one response.
                                if (!String.IsNullOrWhiteSpace(strML) && !GroupNames.Contains(strML))
                                {
                                    GroupNames.Add(strML);
                                }


                            }
                        }

                    }
                }
                catch
                {

                }
            });
        }

        public void OnGetAssignedScripGrpRes(IExtensible pData, bool bOperationStatus, byte[] resp1, byte[] resp2)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {

                    KeyFields Res = pData as KeyFields;

                    // The list is cleared before the status is checked, so a failed response
                    // leaves AssignedGroups empty, not at its previous contents.
                    AssignedGroups.Clear(); // ScripGroup Window is opening more than once, which leads to repeated items being added to the same list.

                    if (bOperationStatus == true)
                    {
                        if (Res != null && Res.Keys != null)
                        {
                            foreach (String strML in Res.Keys)
                            {
                                // Unlike the available list, whitespace-only names are kept and
                                // duplicates are not filtered here.
                                if (!String.IsNullOrEmpty(strML))
                                    AssignedGroups.Add(strML);

                            }
                        }
                    }
                }
                catch
                {

                }
            });

        }

        public void OnAssignScripGrpRes(IExtensible pData, bool bOperationStatus, byte[] resp1, byte[] resp2)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {


                    // On failure nothing is shown and the window stays open, so the user can edit
                    // and submit again.
                    if (bOperationStatus == true)
                    {

                        // This toast is logged before CloseWinOnSave adds its own message box and
                        // toast, so a success produces both.
                        UFT_Helper.ShowLogMessage("Scrip Group Assign Response", "Scrip Group Successfully Assigned : " + viewProfileName, NorenConstants.LogMsgType.TOAST);

                        CloseWinOnSave();

                    }
                }
                catch
                {

                }
            });
        }
        #endregion
    }
}
