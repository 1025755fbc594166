/*
 * Backs a window that lists algo names, each with a check box, and stores which of them are
 * assigned to each user. Names come from GetAllAlgoNames through UsersResponse, which keeps only
 * the part of each key before its first dot. responses() unchecks every row and asks for the
 * user's current set, which AlgoTypeResponse then checks back on. assign() sends the checked
 * names, joined with '|', for the user chosen in the window's ediViewer. Initialize must run
 * before assign or responses, because both read the window.
 */
using OmsProtos;
using ProtoBuf;
using DocumentFormat.OpenXml.Wordprocessing;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.Native;

namespace SyvaDex
{
    public sealed class AssignAlgoVM : BaseWinViewModel
    {
        AssignAlgoWin _win;
        #region properties
        /// <summary>
        /// Each row pairs a name with a CheckState; the handlers, the check commands and the
        /// window's check-column click all change rows in place rather than replacing the list.
        /// </summary>
        private ObservableCollection<AlgoSet> _algoNameList;
        public ObservableCollection<AlgoSet>
            AlgoNameList
        {
            get { return _algoNameList; }
            set
            {
                if (object.Equals(_algoNameList, value)) return;
                _algoNameList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Nothing in this class adds to it; ToggleChk flips the CheckState of whatever rows it
        /// holds.
        /// </summary>
        private ObservableCollection<AlgoSet> _selectedAlgoNames;
        public ObservableCollection<AlgoSet>
            SelectedAlgoNames
        {
            get { return _selectedAlgoNames; }
            set
            {
                if (object.Equals(_selectedAlgoNames, value)) return;
                _selectedAlgoNames = value;
                OnPropertyChanged();
            }
        }

        private AlgoSet _selectedAlgoNm;
        public AlgoSet
            SelectedAlgoNm
        {
            get { return _selectedAlgoNm; }
            set
            {
                if (object.Equals(_selectedAlgoNm, value)) return;
                _selectedAlgoNm = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties
        #region Commands properties

        private RelayCommand _cmdAssign;

        public RelayCommand cmdAssign
        {
            get { return _cmdAssign; }
            set
            {
                if (object.Equals(_cmdAssign, value)) return;
                _cmdAssign = value;
                OnPropertyChanged();
            }
        }
        private RelayCommand _cmdChkAll;
        public RelayCommand cmdChkAll
        {
            get { return _cmdChkAll; }
            set
            {
                if (object.Equals(_cmdChkAll, value)) return;
                _cmdChkAll = value;
                OnPropertyChanged();
            }
        }
        private RelayCommand _cmdUnchkAll;
        public RelayCommand cmdUnchkAll
        {
            get { return _cmdUnchkAll; }
            set
            {
                if (object.Equals(_cmdUnchkAll, value)) return;
                _cmdUnchkAll = value;
                OnPropertyChanged();
            }
        }

        private RelayCommand _cmdRefresh;

        public RelayCommand cmdRefresh
        {
            get { return _cmdRefresh; }
            set
            {
                if (object.Equals(_cmdRefresh, value)) return;
                _cmdRefresh = value;
                OnPropertyChanged();
            }
        }

        private RelayCommand _cmdToggleChk;

        public RelayCommand cmdToggleChk
        {
            get { return _cmdToggleChk; }
            set
            {
                if (object.Equals(_cmdToggleChk, value)) return;
                _cmdToggleChk = value;
                OnPropertyChanged();
            }
        }


        #endregion

        /// <summary>
        /// Holds the unique name prefixes from the last reply; each UsersResponse replaces it.
        /// </summary>
        List<string>? bracketOrders = new List<string>();

        public void UsersResponse(IExtensible result,
            bool localOnly, byte[] payload, byte[] correlationToken)
        {
            // Invoke blocks the calling thread until the UI thread has run the body, so
            // AlgoNameList, which the view is bound to, is changed only on its own thread. Any
            // exception in the body is discarded, and rows added before it stay.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (!localOnly)
                    {
                        if (result == null)
                            return;
                        var response = result as KeyFields;
                        if (response == null || response.Keys == null)
                            return;
                        // Rows are appended, not replaced; Refresh is what clears the list before
                        // asking again.
                        bracketOrders = GetUniques(response.Keys);
                        foreach (var acnm in bracketOrders)
                        {
                            AlgoSet data = new AlgoSet();
                            data.AlgoName = acnm;
                            data.CheckState = false;
                            AlgoNameList.Add(data);
                        }
                    }
                }
                catch { }
            });
        }


        public AssignAlgoVM()
        {
            AlgoNameList = new ObservableCollection<AlgoSet>();
            SelectedAlgoNames = new ObservableCollection<AlgoSet>();
            cmdAssign = new RelayCommand(assign);
            cmdChkAll = new RelayCommand(ChkAll);
            cmdUnchkAll = new RelayCommand(UnchkAll);
            cmdRefresh = new RelayCommand(Refresh);
            cmdToggleChk = new RelayCommand(ToggleChk);
        }
        internal void Initialize(AssignAlgoWin win)
        {
            _win = win;
        }

        List<string> bracketAssignOrder = new List<string>();
        /// <summary>
        /// Keeps the text before the first dot of each key, without repeats: keys A.1, A.2 and B
        /// give A and B. A key with no dot is kept whole.
        /// </summary>
        private List<string> GetUniques(List<string> bracketOrders)
        {
            return bracketOrders.Select(x => x.Split('.')[0]).Distinct().ToList();
        }

        /// <summary>
        /// Rebuilds bracketAssignOrder from scratch on each call, and sends nothing when no user is
        /// chosen in ediViewer.
        /// </summary>
        private void assign()
        {
            bracketAssignOrder.Clear();
            string? user = _win.ediViewer.GetUser();
            if (user == null)
                return;
            foreach (var orderSet in AlgoNameList)
            {
                if (orderSet.CheckState)
                {
                    bracketAssignOrder.Add(orderSet.AlgoName);
                }
            }
            // Checked rows ALPHA and GAMMA are sent as ALPHA|GAMMA, the form AlgoTypeResponse
            // splits on; with none checked, an empty string is sent.
            var data=string.Join("|", bracketAssignOrder);
            MilaBex.ReqBroker.SendAlgoData(user, data);
            NotifyManager.NotifyLog("Algo Orders Send to " + user, 1, false);
        }

        private void AlgoTypeResponse(IExtensible result,
           bool localOnly, byte[] payload, byte[] correlationToken)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (!localOnly)
                    {
                        if (result == null)
                            return;
                        var response = result as UserDataStore;
                        if (response == null)
                            return;
                        // Matching is exact and case-sensitive. Names in the reply that have no
                        // row are ignored, and rows it does not name keep the unchecked state
                        // responses set before the request.
                        string[] algoType = response.Data.Split('|');
                        foreach (var data in AlgoNameList)
                        {
                            if (algoType.Contains(data.AlgoName))
                            {
                                data.CheckState = true;
                            }
                        }
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Called by the window on Enter or a double-click in ediViewer. Unchecking first means a
        /// row the user has no assignment for stays clear once the reply arrives.
        /// </summary>
        public void responses()
        {
            string? user = _win.ediViewer.GetUser();

            AlgoNameList.ForEach(x => x.CheckState = false);
            MilaBex.ReqBroker.GetAlgoData(user, AlgoTypeResponse);
        }
        private void ChkAll()
        {
            AlgoNameList.ForEach(x => x.CheckState = true);
        }
        private void UnchkAll()
        {
            AlgoNameList.ForEach(x => x.CheckState = false);
        }

        /// <summary>
        /// Clearing happens at once, so the grid is empty until UsersResponse refills it, and
        /// earlier check states are lost.
        /// </summary>
        private void Refresh()
        {
            AlgoNameList.Clear();
            MilaBex.ReqBroker.GetAllAlgoNames(UsersResponse);
        }
        /// <summary>
        /// Each selected row flips on its own, so a mixed selection stays mixed, with its states
        /// swapped.
        /// </summary>
        private void ToggleChk()
        {
            foreach(var orderSet in SelectedAlgoNames)
            {
                orderSet.CheckState = !orderSet.CheckState;
            }
        }
    }
}
