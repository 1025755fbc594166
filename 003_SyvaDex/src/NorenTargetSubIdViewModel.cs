/*
 * Keeps a list of target sub-IDs for each account and syncs it with the server through ConfigData
 * messages in the group "NorenTargetSubId". The user picks a client and types an ID;
 * AddTargetSubId merges that ID into the account's list in TargetSubIdDict, and AssignTargetSubId
 * sends the current account's list as one comma-joined string. GetTargetSubId asks the server for
 * an account's list. The reply comes back through OnConfigDataMessage on the UI thread and is
 * merged by OnGetTargetSubIdList. SetViewCtrl must be called before adding, because adding reads
 * the text box and client search box on that control.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SyvaDex.UFT_Windows;

namespace SyvaDex
{
    public sealed class NorenTargetSubIdViewModel : BaseWinViewModel
    {
        public NOETargetSubId NOETargetSubIdUC { get; set; }
        /// <summary>
        /// Keyed by account ID. While an account is current, its value is the same collection
        /// object that TargetSubIdList points at, so edits made through either one show in both.
        /// </summary>
        public Dictionary<string, ObservableCollection<string>> TargetSubIdDict { get; set; } = new Dictionary<string, ObservableCollection<string>>();
        private ObservableCollection<string> _targetSubIdList;
        public ObservableCollection<string> TargetSubIdList //list items - all entries
        {
            get { return _targetSubIdList; }
            set
            {
                // Notifies only when a different collection instance is set. Adding items to the
                // current collection raises that collection's own change events instead.
                if (Equals(_targetSubIdList, value)) { return; }

                _targetSubIdList = value;
                OnPropertyChanged("TargetSubIdList");
            }
        }
        public void SetViewCtrl(NOETargetSubId _noeTargetSubIdViewCtrl)
        {
            this.NOETargetSubIdUC = _noeTargetSubIdViewCtrl; ;
        }
        private string _targetSubIdTxt;
        public string TargetSubIdTxt
        {
            get
            {
                return _targetSubIdTxt;
            }
            set
            {
                if (string.Equals(_targetSubIdTxt, value)) { return; }
                _targetSubIdTxt = value;
                OnPropertyChanged("TargetSubIdTxt");
            }
        }
        private RelayCommand _cmdAddTargetSubId;
        public RelayCommand cmdAddTargetSubId
        {
            get
            {
                return _cmdAddTargetSubId;
            }
            set
            {
                if (Equals(_cmdAddTargetSubId, value)) { return; }
                _cmdAddTargetSubId = value;
                OnPropertyChanged("cmdAddTargetSubId");
            }
        }
        private RelayCommand _cmdAssignSubId;
        public RelayCommand cmdAssignSubId
        {
            get
            {
                return _cmdAssignSubId;
            }
            set
            {
                if (Equals(_cmdAssignSubId, value)) { return; }
                _cmdAssignSubId = value;
                OnPropertyChanged("cmdAssignSubId");
            }
        }
        private string _accountId;
        public string AccountId
        {
            get
            {
                return _accountId;
            }
            set
            {
                if (string.Equals(_accountId, value)) { return; }

                _accountId = value;
                OnPropertyChanged("AccountId");
            }
        }
        private string _targetSubId;
        public string TargetSubId
        {
            get
            {
                return _targetSubId;
            }
            set
            {
                if (string.Equals(_targetSubId, value)) { return; }

                _targetSubId = value;
                OnPropertyChanged("TargetSubId");
            }
        }   
        public NorenTargetSubIdViewModel()
        {
            TargetSubIdList = new ObservableCollection<string>();
            TargetSubIdDict = new Dictionary<string, ObservableCollection<string>>();

            this.cmdAddTargetSubId = new RelayCommand(() => this.AddTargetSubId());
            this.cmdAssignSubId = new RelayCommand(() => this.AssignTargetSubId());
        }

        /// <summary>
        /// Sends the current AccountId with its list joined by commas; for example, ["A","B","C"]
        /// becomes "A,B,C", since a comma is added only between items. An empty list appends
        /// nothing to Data.
        /// </summary>
        public void SetTargetSubId()
        {
            OmsProtos.ConfigData config = new OmsProtos.ConfigData();
            config.Group = "NorenTargetSubId";
            config.Name = AccountId;
            for (int i = 0; i < TargetSubIdList.Count; i++)
            {
                config.Data += TargetSubIdList[i];
                if(i < TargetSubIdList.Count - 1)
                {
                    config.Data += ",";
                }
            }

            // AccountId here is whichever account was set last, either by AddTargetSubId or by a
            // server reply.
            MilaBex.ReqBroker.SetNOETargetSubId(config);
        }

        public void AddTargetSubId()
        {
            // An empty box stops with a warning before the client selection is checked.
            if (string.IsNullOrEmpty(NOETargetSubIdUC._targetSubId.Text))
            {
                UFT_Helper.ShowMessageBox(NOETargetSubIdUC,
                    "Setting Target Sub ID - Error", 
                    "Please fill TargetSubId",
                    MilaBex.NorenConstants.IconType.Warning);
                    return;
            }
            if (!NOETargetSubIdUC.cucSBGlobatClientSearchBox.ValidateSelection(NOETargetSubIdUC))
            {
                // Invalid user selection
               UFT_Helper.ShowMessageBox(NOETargetSubIdUC,
                    "Setting Target Sub ID - Error",
                    "Invalid Client selection!",
                    MilaBex.NorenConstants.IconType.Warning);
                return;
            }
            // Set only after both checks pass, so a rejected add leaves the previous account
            // current.
            AccountId = NOETargetSubIdUC.cucSBGlobatClientSearchBox.__getSelectedViewId();

            string newTargetSubId = NOETargetSubIdUC._targetSubId.Text;

            if (TargetSubIdDict.ContainsKey(AccountId))
            {
                TargetSubIdList = TargetSubIdDict[AccountId];
                // A duplicate ID for a known account is skipped without any message.
                if (!TargetSubIdList.Contains(newTargetSubId))
                {
                    TargetSubIdList.Add(newTargetSubId);
                }
            }
            else
            {
                // For a new account the ID goes into a fresh list, and that list becomes the
                // account's list.
                TargetSubId = NOETargetSubIdUC._targetSubId.Text;
                TargetSubIdList = new ObservableCollection<string>();
                TargetSubIdList.Add(TargetSubId);
                TargetSubIdDict.Add(AccountId, TargetSubIdList);
            }
        }

        public void AssignTargetSubId()
        {
            SetTargetSubId();
        }

        /// <summary>
        /// The parameter hides the AccountId property, which this call leaves unchanged. Data is
        /// sent empty, and the list arrives later through OnConfigDataMessage.
        /// </summary>
        public void GetTargetSubId(string AccountId)
        {
            OmsProtos.ConfigData ConfigData = new OmsProtos.ConfigData
            {
                Group = "NorenTargetSubId",
                Name = AccountId,
                Data = string.Empty
            };

            MilaBex.ReqBroker.GetNOETargetSubId(ConfigData, OnConfigDataMessage);
        }

        /// <summary>
        /// Merges a server list into the account's collection and makes that account current. For a
        /// known account, "A,B" adds only the IDs not already present. For a new account, the split
        /// list is used as it is, duplicates included. An empty Data splits into one empty-string
        /// entry, which is added like any other entry.
        /// </summary>
        public void OnGetTargetSubIdList(OmsProtos.ConfigData ConfigData)
        {
            List<string> strList = new List<string>();
            AccountId = ConfigData.Name;
            if (TargetSubIdDict.ContainsKey(ConfigData.Name))
            {
                TargetSubIdList = TargetSubIdDict[ConfigData.Name];
                strList = ConfigData.Data.Split(',').ToList();
                foreach (string targetSubId in strList)
                {
                    if (!TargetSubIdList.Contains(targetSubId))
                    {
                        TargetSubIdList.Add(targetSubId);
                    }
                }
            }
            else
            {
                strList = ConfigData.Data.Split(',').ToList();
                TargetSubIdList = new ObservableCollection<string>(strList);
                TargetSubIdDict.Add(ConfigData.Name, TargetSubIdList);
            }
        }

        /// <summary>
        /// Called with each streamed reply. It runs the merge on the UI thread and waits there
        /// until it finishes.
        /// </summary>
        public void OnConfigDataMessage(ProtoBuf.IExtensible msg, bool stream_close, byte[] metadata_header, byte[] metadata_trailer)
        {
            bool isClosed = stream_close;

            OmsProtos.ConfigData configMsg = msg as OmsProtos.ConfigData;

            Application.Current.Dispatcher.Invoke(() =>
            {
                // A close notification returns without touching the lists, even if a message came
                // with it.
                if(isClosed == true)
                {
                   return;
                }

                // A message that is not ConfigData casts to null and is ignored.
                if(configMsg != null)
                {
                    OnGetTargetSubIdList(configMsg);
                }
            });
        }
    }
}
