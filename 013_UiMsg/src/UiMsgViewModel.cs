/*
 * Drives a WPF message-composer window that publishes three kinds of UiMsgData broadcasts, trade
 * calls (type 1), research calls (type 2) and admin messages (type 3), through
 * ReqHandler.PublishUiMessage. The window is attached with SetTargetWin and must be set before
 * validation, sending or ResetUI, because those read its combos, text boxes and scrip search boxes
 * directly. Recipients are chosen by the IsSpecificUser, IsPrev and IsUserSet flags, checked in
 * that order, and no flag set means everyone. SetSubKey turns the same choice into routing keys,
 * and for an imported user file each send method publishes once per entry of UserList. User lookup
 * is asynchronous: SearchUserId sends an entity search whose replies arrive in
 * OnSearchUserIdResponse, which runs on the UI thread, fills EnabledUser and records each id's
 * privilege code in UserIdPrevMap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using OmsProtos;
using SyreVex;
using System.Windows;
using Microsoft.Win32;
using System.IO;

namespace UiMsg
{
    public class UiMsgViewModel : ViewModelBase
    {
        /// <summary>
        /// Window attached by SetTargetWin; search, validation, ResetUI and the send paths read its
        /// controls, so it must be set before any of them run.
        /// </summary>
        private UiMsgWindow targetWin;
    
        // File
        public string _selectedfilepath;

        /// <summary>
        /// Backing field for NoOfUsers, the count of non-empty lines last read by ReadUserData; it
        /// appears only in the upload-user log lines.
        /// </summary>
        public long _noofuser;

        /// <summary>
        /// Maps each user id seen in search results to the privilege code the server returned; the
        /// first code seen for an id is kept, and later results for the same id do not overwrite
        /// it. GetPrevForUserId reads it.
        /// </summary>
        public Dictionary<string, UInt32> UserIdPrevMap { get; set; }

        //Trade msg control
        public string _trademsg;
        
        /// <summary>
        /// Backing field for EnabledTypes, the four recipient choices filled in the constructor.
        /// </summary>
        public List<string> _types;

        public List<string> _enabledtranstype;

        /// <summary>
        /// Backing field for EnabledPrev; a privilege's position in this list plus one is the code
        /// that gets sent.
        /// </summary>
        public List<string> _enabledprev;

        public List<string> _enabledusermain;

        /// <summary>
        /// Backing field for EnabledUser, the ids from the most recent search response shown in the
        /// user lookup.
        /// </summary>
        public List<string> _enableduser;

        public string _transtype;

        public string _user;

        public string _prev;

        public string _type;

        /// <summary>
        /// Recipient flags: every send method, SetSubKey and GenericValidation check
        /// IsSpecificUser, then IsPrev, then IsUserSet; the first true one wins and none true means
        /// all users.
        /// </summary>
        public bool _isspecuser;
        
        public bool _isprev;

        public bool _isuserset;

        /// <summary>
        /// Derived from SelectedFilePath by its setter rather than set on its own.
        /// </summary>
        public bool _isfileselected;

        /// <summary>
        /// Backing field for EnabledExch; assigning the property also selects its first entry.
        /// </summary>
        public List<string> _enabledexch;

        public string _Exch;

        public string _ordertype;

        public string price { get; set; }

        /// <summary>
        /// BO and CO flags decide which extra prices are validated and sent; when both are true
        /// SendTradeCallMessage takes the BO branch.
        /// </summary>
        public bool _isbo;

        public bool _isco;

        //Research msg
        public string _researchmsg;

        //Adminm
        public string _adminmsg;

        /// <summary>
        /// Backing field for SelectedPrivilegeIndex, a zero-based index into EnabledPrev; ResetUI
        /// sets it to -1 for no selection.
        /// </summary>
        public int _selectedprivindex;

        /// <summary>
        /// Commands bound to the window; each is created with just an action that calls one method
        /// of this class.
        /// </summary>
        public RelayCommand cmdTradeSendMsg { get; set; }

        public RelayCommand cmdResearchSendMsg { get; set; }

        public RelayCommand cmdAdminSendMsg { get; set; }

        public RelayCommand cmdResetTradeMsg { get; set; }

        public RelayCommand cmdResetResearchMsg { get; set; }

        public RelayCommand cmdResetAdminMsg { get; set; }

        public RelayCommand cmdSearchUserId { get; set; }

        public RelayCommand cmdImportUser { get; set; }

        /// <summary>
        /// Builds the fixed pick lists and commands, then picks defaults: "All" recipients, LMT
        /// order type and BUY. EnabledExch is not set here, so ResetUI and ResetUIControl need it
        /// assigned before they run.
        /// </summary>
        public UiMsgViewModel()
        {
            EnabledTypes = new List<string>();

            EnabledPrev = new List<string>();

            EnabledUser = new List<string>();

            EnabledOrderTypes = new List<string>();

            EnabledTransType = new List<string>();

            EnabledUserMain = new List<string>();

            UserIdPrevMap = new Dictionary<string, uint>();

            EnabledTypes.Add("All");

            EnabledTypes.Add("Privilege");

            EnabledTypes.Add("Specific User");

            EnabledTypes.Add("Upload User");

            // Replaces the empty list made just above with a copy of the constant privilege names;
            // SelectedPrivilegeIndex plus one is sent as the privilege code, so this list's order
            // decides which code each name stands for.
            EnabledPrev = new List<string>(UiMsgConstants.StrUserPrivilege);

            EnabledOrderTypes.Add("LMT");

            EnabledOrderTypes.Add("CO");

            EnabledOrderTypes.Add("BO");

            EnabledTransType.Add("BUY");

            EnabledTransType.Add("SELL");

            cmdTradeSendMsg = new RelayCommand(() => { SendTradeCallMessage(); });

            cmdResearchSendMsg = new RelayCommand(() => { SendResearchCallMessage(); });

            cmdAdminSendMsg = new RelayCommand(() => { SendAdminMessage(); });

            cmdResetTradeMsg = new RelayCommand(() => { ClearTradeMsg(); });

            cmdResetResearchMsg = new RelayCommand(() => { ClearResearchMsg(); });

            cmdResetAdminMsg = new RelayCommand(() => { ClearAdminMsg(); });

            cmdSearchUserId = new RelayCommand(() => { SearchUserId(); });

            cmdImportUser = new RelayCommand(() => { ImportUser(); });

            // These setters only store the value and notify, so they need no attached window yet.
            SelectedType = EnabledTypes[0];

            SelectedOrderType = EnabledOrderTypes[0];

            SelectedTransType = EnabledTransType[0];

            // UserList is created here; ImportUser, ReadUserData, ResetUI and the send loops all
            // depend on it being non-null.
            UserList = new List<string>();
        }

        /// <summary>
        /// Import user method to get list of user ids
        /// </summary>
        public void ImportUser()
        {
            // Shows a modal file picker limited to .txt files; cancelling leaves the current file
            // path and user list untouched.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = ".txt";
            ofd.Title = "Import User File";
            ofd.Filter = "Text Files (.txt)|*.txt";

            if (ofd.ShowDialog() == true)
            {
                // A path that does not exist is logged and ignored, leaving SelectedFilePath and
                // UserList unchanged.
                if (!File.Exists(ofd.FileName))
                {
                    UiMsgPlugnStores.uftactions.AddLog("File Path : " + ofd.FileName + " not valid",
                        "REQUEST", SyreVex.ApiConstants.LogMsgType.DEFAULT);
                    return;
                }

                // Setting the path first updates IsFileSelected through the setter, before the
                // users are read.
                SelectedFilePath = ofd.FileName;

                ReadUserData(SelectedFilePath);
            }
        }

        /// <summary>
        /// This method reads uploaded user text data
        /// </summary>
        /// <param name="strFilePath">file path</param>
        public void ReadUserData(string strFilePath)
        {
            // Reads the whole file as text, one user id per line; both "\n" and "\r\n" endings
            // work because "\r" is stripped from each piece after splitting. Example:
            // "u1\r\nu2\r\n\r\n" splits into "u1\r", "u2\r", "\r" and "", giving UserList [u1, u2]
            // and NoOfUsers 2.
            string strdata = string.Empty;

            // The old list is cleared before reading, so an empty file leaves UserList empty while
            // NoOfUsers keeps its earlier value, since the method returns before the count is
            // stored.
            UserList.Clear();

            // file read all lines
            string filedata = File.ReadAllText(strFilePath);

            // check for empty file
            if (string.IsNullOrEmpty(filedata))
            {
                return ;
            }
            
            //split the string to get each user id
            string[] arruser = filedata.Split('\n');

            if (arruser.Length == 0)
            {
                return;
            }

            foreach (string strid in arruser)
            {
                // remove any new line characters '\r'
                strdata = strid.Replace("\r", string.Empty);

                // Blank lines, including the one after a trailing newline, are skipped; lines
                // holding only spaces are kept as they are.
                if(!string.IsNullOrEmpty(strdata))
                    UserList.Add(strdata);
            }

            if(UserList.Count == 0)
            {
                return;
            }

            // Only reached when at least one id was read.
            NoOfUsers = UserList.Count;
        }

        /// <summary>
        /// Send Entity Search Entity Request to get List of User Ids
        /// </summary>
        public void SearchUserId()
        {
            // Uses whatever text is in the lookup combo as the search string; empty text sends
            // nothing, but the previous results are still cleared.
            string strUserId = targetWin.UserCombo.Text;

            // clear pre enabled user list
            if (EnabledUser.Count > 0)
                EnabledUser.Clear();

            if (!string.IsNullOrEmpty(strUserId))
            {          
                // The search runs asynchronously; results come back through
                // OnSearchUserIdResponse, possibly over several calls.
                UiMsgPlugnStores.ReqApi.SendEntitySearchUserId(OnSearchUserIdResponse, strUserId);
            }
        }

        /// <summary>
        /// Handler for Search User id response
        /// </summary>
        /// <param name="Response"></param>
        /// <param name="IsEndofResp"></param>
        /// <param name="EchoBack"></param>
        /// <param name="Payload"></param>
        public void OnSearchUserIdResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            // The callback may arrive on a non-UI thread, so all of its work, including touching
            // the window's combo, runs synchronously on the dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                EntityList entitydata = Response as EntityList;

                // The final callback only refreshes the lookup and logs, returning before any
                // entities it carries are read; the count logged is EnabledUser's size at that
                // moment, i.e. the ids from the last non-final response.
                if (IsEndofResp == true)
                {
                    // Resetting the combo box is needed to show all the user ids in the look up 
                    targetWin.UserCombo.Text = string.Empty;

                    // show popup
                    targetWin.UserCombo.ShowPopup();

                    UiMsgPlugnStores.uftactions.AddLog("Response Received for Entity Search, Total Number of Entities Retrieved: " + EnabledUser.Count, "REQUEST", ApiConstants.LogMsgType.DEFAULT);
                    return;
                }

                // Each non-final response replaces EnabledUser through SetEnabledUser rather than
                // adding to it.
                if (entitydata != null)
                    SetEnabledUser(entitydata);
            });
        }

        /// <summary>
        /// Full reset of the window: points both scrip search boxes at the shared database,
        /// restores default selections and prices, and clears all three messages, the search
        /// results and the imported user file. Requires targetWin to be set and EnabledExch to hold
        /// at least one entry.
        /// </summary>
        public void ResetUI()
        {
            // control
            targetWin.ScripSearchBox.SetTargetDbRef(UiMsgPlugnStores.uftdb);
            targetWin.RsrchScripSearchBox.SetTargetDbRef(UiMsgPlugnStores.uftdb);
            SelectedType = EnabledTypes[0];
            // Setting SelectedExch also clears the trade scrip search box through its setter.
            SelectedExch = EnabledExch[0];
            Price = "0";
            StopPrice = "0";
            ProfitPrice = "0";
            TradeMessage = string.Empty;
            ResearchMsg = string.Empty;
            adminMessage = string.Empty;
            SelectedOrderType = EnabledOrderTypes[0];
            // -1 means no privilege is selected.
            SelectedPrivilegeIndex = -1;

            if (EnabledUser.Count > 0)
                EnabledUser.Clear();

            // file
            UserList.Clear();

            // Clearing the path also sets IsFileSelected to false.
            SelectedFilePath = string.Empty;

            NoOfUsers = 0;
        }


        /// <summary>
        /// Lighter reset run after every send: clears prices, messages, exchange (and with it the
        /// trade scrip search) and order type, but keeps the recipient mode, selected user or
        /// privilege and the imported user list, so the next message can go to the same recipients.
        /// </summary>
        public void ResetUIControl()
        {
            // control 
            SelectedExch = EnabledExch[0];
            Price = "0";
            StopPrice = "0";
            ProfitPrice = "0";
            TradeMessage = string.Empty;
            ResearchMsg = string.Empty;
            adminMessage = string.Empty;
            SelectedOrderType = EnabledOrderTypes[0];
        }

        /// <summary>
        /// Collects the ids of one search response into a new list and assigns it to EnabledUser,
        /// replacing what was there.
        /// </summary>
        public void SetEnabledUser(EntityList entitydata)
        {
            List<string> list = new List<string>();

            foreach(EntityListItem item in entitydata.Entities)
            {
                list.Add(item.Id);
                // add in map
                if(UserIdPrevMap.ContainsKey(item.Id) == false)
                {
                    // Records a privilege only for ids not yet in the map; nothing in this class
                    // clears the map, so it grows across searches.
                    UserIdPrevMap.Add(item.Id, item.UserPrivilege);
                }
            }

            EnabledUser = list;

            OnPropertyChanged("EnabledUser");
        }

        /// <summary>
        /// Must be called before the window's commands run, since most methods here read
        /// targetWin's controls.
        /// </summary>
        public void SetTargetWin(UiMsgWindow win)
        {
            targetWin = win;
        }

        /// <summary>
        /// Builds and publishes a trade call (UiMsgType 1). It validates, builds routing keys and
        /// the common fields (exchange, recommended price, symbol, BO/CO prices, disclaimer,
        /// sender), fills the recipient fields for the chosen mode, publishes once or once per
        /// imported user, and finally resets the input controls.
        /// </summary>
        public void SendTradeCallMessage()
        {
            if (ValiDateTradeUIEntry() == false)
                return;

            string logmsg = string.Empty;

            // Keys for the single-publish modes; the upload branch rebuilds them per user.
            string[] subkeys = SetSubKey();

            long missingNsec = 0;

            long unixTime = 0;

            string logprevmsg = string.Empty;

            UiMsgData uidata = new UiMsgData();

            // Log text accumulates here; in specific-user and privilege modes a prefix held in
            // logprevmsg goes in front of it, and in "All" mode that prefix stays empty.
            logmsg = "TRADING CALL: ";

            // set Exchseg
            uidata.ExchSeg = SelectedExch;

            // set Recommendation prize
            uidata.RecoPrice = Price;

            // Trading symbol
            ScripData scripdetails = targetWin?.ScripSearchBox.GetSelectedScrip();

            if(scripdetails != null)
            {
                // With no scrip selected TradingSymbol stays unset; validation has already
                // rejected that case.
                uidata.TradingSymbol = scripdetails.TradingSymbol;
            }

            // Trans type or Trade type 
            if (SelectedTransType == "BUY")
            {
                // Produces text of the form "TRADING CALL: BUY <exchange> <symbol> @Reco Price
                // :<price>"; any value other than "BUY" is logged as SELL.
                logmsg += "BUY " + uidata.ExchSeg +" "+ uidata.TradingSymbol + " @Reco Price :" + Price;
            }
            else
            {
                logmsg += "SELL " + uidata.ExchSeg + " " + uidata.TradingSymbol + " @Reco Price :" + Price;
            }

            // Only if BO is there validate stop price and profit price
            if (IsBO == true)
            {
                // With IsBO true both stop and profit prices are sent and IsCO is not looked at;
                // with only IsCO true just the stop price is sent.
                uidata.StopPrice = StopPrice;

                uidata.ProfitPrice = ProfitPrice;

                logmsg += " ,Stop Price :" + uidata.StopPrice +
                          " ,Profit Price :" + uidata.ProfitPrice;
            }
            else if (IsCO == true)
            {
                uidata.StopPrice = StopPrice;

                logmsg += " ,Stop Price :" + uidata.StopPrice;
            }

            // The trade text travels in the disclaimer field, not in MsgStr as the other two
            // message types use.
            uidata.DisclaimerStr = TradeMessage;

            logmsg += " " + TradeMessage;

            // The sender id comes from the host's logged-in user.
            uidata.SrcUserId = UiMsgPlugnStores.uftactions.GetLoggedInUser();

            // Others only set common fields
            // for Specific user set user id
            if (IsSpecificUser == true)
            {
                uidata.UserId = SelectedUser;

                // Code 6 goes with a single user id in both the specific-user and upload modes,
                // matching the "6" in SetSubKey's keys.
                uidata.UserPrivilege = 6;

                logprevmsg = "TRADECALL MSG: User - " + SelectedUser +" Message - ";
            }
            else if(IsPrev == true)
            {
                // for privilege based set only privilege index
                if(string.IsNullOrEmpty(SelectedPrev) == false)
                {
                    // Zero-based list index to one-based privilege code: index 0 sends 1, index 4
                    // sends 5. The code is set only when a privilege name is selected.
                    uidata.UserPrivilege = (uint)(SelectedPrivilegeIndex + 1);

                    logprevmsg = "TRADECALL MSG: Privilege - " + SelectedPrev + " Message - ";
                }
            }
            else if(IsUserSet == true)
            {
                // Publishes one message per imported id, reusing the same UiMsgData object with
                // UserId and the timestamp overwritten each time. An empty UserList publishes
                // nothing, but the controls are still reset.
                foreach(string user in UserList)
                {
                    // Keys end with this user's id: ["UI_MSG", "6", user].
                    subkeys = SetSubKey(user);

                    uidata.UserId = user;

                    uidata.UserPrivilege = 6;

                    uidata.UiMsgType = 1;

                    uidata.TransType = (SelectedTransType == "BUY" ? "B" : "S");

                    unixTime = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();

                    long unixtimemil = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();

                    // The sub-second part is the digits of the millisecond count left after
                    // skipping as many digits as the seconds count has, scaled to nanoseconds.
                    // Example: a ten-digit seconds count and a thirteen-digit millisecond count
                    // ending in 456 leave "456", so NorenNsecs becomes 456000000.
                    missingNsec = (long.Parse(unixtimemil.ToString().Substring(unixTime.ToString().Length))) * 1000000;

                    // for common set algotime
                    uidata.NorenTimeStamp = (ulong)unixTime;

                    uidata.NorenNsecs = (ulong)missingNsec;

                    //publish 
                    ReqHandler.PublishUiMessage(uidata, subkeys);

                    // The log line is rebuilt and written once per user; it names the file and the
                    // user count but not the user id.
                    logprevmsg = string.Format("TRADECALL MSG : No of users - {0}  File Path - {1} ",
                        NoOfUsers, SelectedFilePath);

                    logprevmsg += logmsg; 

                    UiMsgPlugnStores.uftactions.AddLog(logprevmsg, "SENT MSG", ApiConstants.LogMsgType.DEFAULT);
                }

                //clear
                ResetUIControl();

                // only for upload item
                return;
            }

            // UiMsgType 1 marks a trade call; TransType is sent as "B" for BUY and "S" for any
            // other selection.
            uidata.UiMsgType = 1;

            uidata.TransType = (SelectedTransType == "BUY" ? "B" : "S");

            // Same timestamp split as in the upload loop: whole seconds in NorenTimeStamp, the
            // sub-second part as nanoseconds in NorenNsecs.
            unixTime = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();

            long missingnanosec = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();

            missingNsec = (long.Parse(missingnanosec.ToString().Substring(unixTime.ToString().Length))) * 1000000;

            // for common set algotime
            uidata.NorenTimeStamp = (ulong)unixTime;

            uidata.NorenNsecs = (ulong)missingNsec;

            //publish 
            ReqHandler.PublishUiMessage(uidata, subkeys);

            // In "All" mode logprevmsg is empty, so only the trade text is logged.
            logprevmsg += logmsg;

            // Log
            UiMsgPlugnStores.uftactions.AddLog(logprevmsg, "SENT MSG", ApiConstants.LogMsgType.DEFAULT);

            //clear
            ResetUIControl();
        }

        /// <summary>
        /// Builds the routing keys for one publish: "UI_MSG" first, then a privilege code, then a
        /// user id when one user is targeted. The user argument is read only in upload mode; other
        /// modes ignore it.
        /// </summary>
        public string[] SetSubKey(string user = "")
        {
            string[] subkeys;

            // Specific user gives ["UI_MSG", "6", SelectedUser]; GenericValidation rejects an
            // empty SelectedUser before a send gets here.
            if (IsSpecificUser == true)
            {
                subkeys = new string[3];

                subkeys[0] = "UI_MSG";

                subkeys[1] = "6";

                subkeys[2] = SelectedUser.ToString();
            }
            else if (IsPrev == true)
            {
                // Privilege mode gives ["UI_MSG", index+1], e.g. index 2 gives ["UI_MSG", "3"].
                subkeys = new string[2];

                subkeys[0] = "UI_MSG";

                subkeys[1] = (SelectedPrivilegeIndex + 1).ToString();
            }
            else if(IsUserSet == true)
            {
                subkeys = new string[3];

                subkeys[0] = "UI_MSG";

                subkeys[1] = "6";

                subkeys[2] = user.ToString();
            }
            else
            {
                // No recipient flag set, i.e. everyone: ["UI_MSG", "0"].
                subkeys = new string[2];

                subkeys[0] = "UI_MSG";

                subkeys[1] = "0";
            }

            return subkeys;
        }

        /// <summary>
        /// Builds and publishes a research call (UiMsgType 2) carrying ResearchMsg and the scrip
        /// chosen in the research search box; recipient handling, timestamps and the final control
        /// reset follow the same pattern as SendTradeCallMessage.
        /// </summary>
        public void SendResearchCallMessage()
        {
            if (ValidateResearchUIEntry() == false)
                return;
            
            string[] subkeys = SetSubKey();

            long missingNsec = 0;

            long unixTime = 0;

            ScripData scripdetails = null;

            string logmsg = "RESEARCH CALL: ";

            UiMsgData uidata = new UiMsgData();

            // set Message Type
            uidata.UiMsgType = 2;

            uidata.MsgStr = this.ResearchMsg;

            //Only if research is  for specific user or privilege set this fields
            if (IsSpecificUser == true)
            {
                uidata.UserId = SelectedUser;

                // setting user id so for this user privilege will be auto set so not using radi type 
                // btn checking
                uidata.UserPrivilege = 6;

                // In "All" mode no prefix is added, so the log is "RESEARCH CALL: " followed by
                // the symbol and the text.
                logmsg = logmsg + " User - " + SelectedUser + "  Message - ";
            }
            else if (IsPrev == true)
            {
                // for privilege based set only privilege index
                if (string.IsNullOrEmpty(SelectedPrev) == false)
                {
                    uidata.UserPrivilege = (uint)(SelectedPrivilegeIndex + 1);

                    logmsg = logmsg + " Privilege - " + SelectedPrev + "  Message - ";
                }
            }
            else if(IsUserSet)
            {
                // Per-user publish as in the trade path; the sender, scrip fields and timestamp
                // are recomputed inside the loop for each id.
                foreach(string user in UserList)
                {
                    subkeys = SetSubKey(user);

                    uidata.UserId = user;

                    // setting user id so for this user privilege will be auto set so not using radi type 
                    // btn checking
                    uidata.UserPrivilege = 6;

                    // set source user
                    uidata.SrcUserId = UiMsgPlugnStores.uftactions.GetLoggedInUser();

                    scripdetails = targetWin?.RsrchScripSearchBox.GetSelectedScrip();

                    if (scripdetails != null)
                    {
                        // ExchSeg comes from the scrip's own Exchange here, whereas trade calls
                        // use SelectedExch.
                        uidata.ExchSeg = scripdetails.Exchange;

                        uidata.TradingSymbol = scripdetails.TradingSymbol;

                        logmsg = logmsg + scripdetails.TradingSymbol + ", ";
                    }

                    unixTime = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();

                    long unixtimemil = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();

                    missingNsec = (long.Parse(unixtimemil.ToString().Substring(unixTime.ToString().Length))) * 1000000;

                    // for common set algotime
                    uidata.NorenTimeStamp = (ulong)unixTime;

                    uidata.NorenNsecs = (ulong)missingNsec;

                    //publish 
                    ReqHandler.PublishUiMessage(uidata, subkeys);

                    // Replaces the text built so far, so each per-user log line holds only the
                    // user count, file path and message.
                    logmsg = string.Format("RESEARCH CALL MSG : No of users - {0}  File Path - {1} Message : ",
                        NoOfUsers, SelectedFilePath);

                    logmsg += uidata.MsgStr;

                    //log
                    UiMsgPlugnStores.uftactions.AddLog(logmsg, "SENT MSG", ApiConstants.LogMsgType.DEFAULT);
                }

                //clear controls
                ResetUIControl();
                // Upload mode ends here and skips the single-publish code below.
                return;
            }

            // set source user id 
            uidata.SrcUserId = UiMsgPlugnStores.uftactions.GetLoggedInUser();

            scripdetails = targetWin?.RsrchScripSearchBox.GetSelectedScrip();

            if (scripdetails != null)
            {
                uidata.ExchSeg = scripdetails.Exchange;

                uidata.TradingSymbol = scripdetails.TradingSymbol;
                
                logmsg = logmsg + scripdetails.TradingSymbol + ", ";
            }

            unixTime = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();

            long unixtimemillis = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();

            missingNsec = (long.Parse(unixtimemillis.ToString().Substring(unixTime.ToString().Length))) * 1000000;

            // for common set algotime
            uidata.NorenTimeStamp = (ulong)unixTime;

            uidata.NorenNsecs = (ulong)missingNsec;

            //publish 
            ReqHandler.PublishUiMessage(uidata, subkeys);

            // Example result in privilege mode: "RESEARCH CALL:  Privilege - <name>  Message -
            // <symbol>, <text>".
            logmsg += uidata.MsgStr;

            //log
            UiMsgPlugnStores.uftactions.AddLog(logmsg, "SENT MSG", ApiConstants.LogMsgType.DEFAULT);

            //clear controls
            ResetUIControl();
        }

        /// <summary>
        /// Publishes an admin message (UiMsgType 3) with adminMessage as MsgStr; unlike the other
        /// two it carries no scrip, exchange or price fields.
        /// </summary>
        public void SendAdminMessage()
        {
            if (ValidateAdminUiEntry() == false)
                return;

            // Computed before the mode check; upload mode overwrites it for each user.
            string[] subkeys = SetSubKey();

            long missingNsec = 0, unixTime = 0;

            string logmsg = string.Empty;

            UiMsgData uimsgdata = new UiMsgData();

            uimsgdata.UiMsgType = 3;

            uimsgdata.MsgStr = this.adminMessage;

            if (IsSpecificUser == true)
            {
                uimsgdata.UserId = SelectedUser;

                // setting user id so for this user privilege will be auto set so not using radi type 
                // btn checking
                uimsgdata.UserPrivilege = 6;

                // In "All" mode logmsg stays empty, so only the message text is logged.
                logmsg = "ADMIN MSG:  User - " + SelectedUser + " Message - ";
            }
            else if(IsPrev == true)
            {
                // As in the other senders, the privilege code is set only when a privilege name is
                // selected.
                if(string.IsNullOrEmpty(SelectedPrev) == false)
                {
                    uimsgdata.UserPrivilege = (uint)(SelectedPrivilegeIndex + 1);

                    logmsg = "ADMIN MSG: Privilege - " + SelectedPrev + "  Message - ";
                }
            }
            else if(IsUserSet == true)
            {
                // One publish per imported id, reusing one UiMsgData object as the other senders
                // do.
                foreach(string user in UserList)
                {
                    subkeys = SetSubKey(user);

                    // setting user id so for this user privilege will be auto set so not using radi type 
                    // btn checking
                    uimsgdata.UserId = user;

                    uimsgdata.UserPrivilege = 6;

                    // set source user id 
                    uimsgdata.SrcUserId = UiMsgPlugnStores.uftactions.GetLoggedInUser();

                    unixTime = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();

                    long unixtimemil = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();

                    missingNsec = (long.Parse(unixtimemil.ToString().Substring(unixTime.ToString().Length))) * 1000000;

                    // for common, set algotime
                    uimsgdata.NorenTimeStamp = (ulong)unixTime;

                    uimsgdata.NorenNsecs = (ulong)missingNsec;

                    ReqHandler.PublishUiMessage(uimsgdata, subkeys);

                    // log string
                    logmsg = string.Format("ADMIN MSG: No of users - {0}  File Path - {1} Message - ",
                        NoOfUsers, SelectedFilePath);

                    logmsg += uimsgdata.MsgStr;

                    UiMsgPlugnStores.uftactions.AddLog(logmsg, "SENT MSG", ApiConstants.LogMsgType.DEFAULT);
                }

                //clear only controls
                ResetUIControl();
                return;
            }

            // set source user id 
            uimsgdata.SrcUserId = UiMsgPlugnStores.uftactions.GetLoggedInUser();

            unixTime = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();

            long unixtimemillis = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();

            // Same seconds and nanoseconds split as in SendTradeCallMessage.
            missingNsec = (long.Parse(unixtimemillis.ToString().Substring(unixTime.ToString().Length)))*1000000;

            // for common set algotime
            uimsgdata.NorenTimeStamp = (ulong)unixTime;

            uimsgdata.NorenNsecs = (ulong)missingNsec;

            ReqHandler.PublishUiMessage(uimsgdata, subkeys);

            // log string
            logmsg += uimsgdata.MsgStr;

            UiMsgPlugnStores.uftactions.AddLog(logmsg, "SENT MSG", ApiConstants.LogMsgType.DEFAULT);

            //clear only controls
            ResetUIControl();
        }

        /// <summary>
        /// Each Clear method resets only its own message text, leaving recipients, prices and scrip
        /// selections as they are.
        /// </summary>
        public void ClearTradeMsg()
        {
            TradeMessage = string.Empty;
        }

        public void ClearResearchMsg()
        {
            ResearchMsg = string.Empty;
        }

        public void ClearAdminMsg()
        {
            adminMessage = string.Empty;
        }

        #region UI validation

        /// <summary>
        /// Trade validation, stopping at the first failure after showing a message box: recipient
        /// checks, then scrip, price, BO/CO prices, then the disclaimer text. Price checks go to
        /// the host's ORD_ValidatePrice with the scrip, text box and window, and read the text
        /// boxes' Text rather than the bound properties.
        /// </summary>
        public bool ValiDateTradeUIEntry()
        {
            ScripData scripdetails = null;

            if (GenericValidation() == false)
                return false;

            // validate scrip
            scripdetails = targetWin?.ScripSearchBox.GetSelectedScrip();

            if (scripdetails == null)
            {
                // Clears the search box so a fresh lookup starts after the message.
                targetWin.ScripSearchBox.ClearSeacrh();

                UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg", 
                    "Please Select Trading Symbol", ApiConstants.IconType.Information);

                return false;
            }

            // Validate Price
            if (UiMsgPlugnStores.uftactions.ORD_ValidatePrice(targetWin.PriceTxt.Text, scripdetails,
                targetWin.PriceTxt, targetWin, "Price") == false)
            {
                return false;
            }

            // Only if BO is there validate stop price and profit price
            if (IsBO == true)
            {
                // For BO both the stop-loss and the profit price must pass.
                if (UiMsgPlugnStores.uftactions.ORD_ValidatePrice(targetWin.StopPriceTxt.Text, scripdetails,
                targetWin.StopPriceTxt, targetWin, "Stop Loss Price") == false)
                {
                    return false;
                }

                if (UiMsgPlugnStores.uftactions.ORD_ValidatePrice(targetWin.ProfitPriceTxt.Text, scripdetails,
                targetWin.ProfitPriceTxt, targetWin, "Profit Price") == false)
                {
                    return false;
                }
            }

            // Checked separately from the BO block rather than as its else branch.
            if(IsCO == true)
            {
                if (UiMsgPlugnStores.uftactions.ORD_ValidatePrice(targetWin.StopPriceTxt.Text, scripdetails,
                targetWin.StopPriceTxt, targetWin, "Stop Loss Price") == false)
                {
                    return false;
                }
            }

            // validate message
            if(string.IsNullOrEmpty(TradeMessage) || 
                string.IsNullOrWhiteSpace(TradeMessage))
            {
                // A message of only whitespace counts as missing.
                UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg",
                    "Please Enter Disclaimer Message", ApiConstants.IconType.Information);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Research validation: recipient checks, a scrip in the research search box, and non-blank
        /// research text.
        /// </summary>
        public bool ValidateResearchUIEntry()
        {
            if (GenericValidation() == false)
                return false;

            // validate scrip
            if (targetWin?.RsrchScripSearchBox.GetSelectedScrip() == null)
            {
                targetWin.RsrchScripSearchBox.ClearSeacrh();

                UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg",
                    "Please Select Trading Symbol", ApiConstants.IconType.Information);

                return false;
            }

            // validate message
            if (string.IsNullOrEmpty(ResearchMsg) || 
                string.IsNullOrWhiteSpace(ResearchMsg))
            {
                UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg",
                    "Please Enter Message", ApiConstants.IconType.Information);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Recipient checks shared by all three senders: a message type must be chosen;
        /// specific-user mode needs both combo text and a SelectedUser; privilege mode needs
        /// privilege combo text. Upload and "All" modes pass with no further checks, so an upload
        /// with no file or an empty list is not stopped here.
        /// </summary>
        public bool GenericValidation()
        {
            // validate type

            if (string.IsNullOrEmpty(targetWin.TypeCombo.Text))
            {
                UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg",
                    "Please Select Message Type", ApiConstants.IconType.Information);

                return false;
            }
            
            if(IsSpecificUser == true)
            {
                // validate user
                if (string.IsNullOrEmpty(targetWin.UserCombo.Text))
                {
                    UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg",
                        "Please Select User", ApiConstants.IconType.Information);

                    return false;
                }

                // Typed combo text is not enough; SelectedUser must also be set.
                if (string.IsNullOrEmpty(SelectedUser))
                {
                    UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg",
                        "Please Select Valid User", ApiConstants.IconType.Information);

                    return false;
                }
            }
            else if(IsPrev == true)
            {
                // Validate privlege
                if (string.IsNullOrEmpty(targetWin.PrevCombo.Text))
                {
                    UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg",
                        "Please Select Privilege", ApiConstants.IconType.Information);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Admin validation: recipient checks plus non-blank admin text.
        /// </summary>
        public bool ValidateAdminUiEntry()
        {
            if (GenericValidation() == false)
                return false;

            // Admin message validation
            if (string.IsNullOrEmpty(adminMessage) || 
                string.IsNullOrWhiteSpace(adminMessage))
            {
                UiMsgPlugnStores.uftactions.ShowMessageBox(null, "UiMsg",
                    "Please Enter Message", ApiConstants.IconType.Information);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns a user's stored privilege code into its name: 1 Master, 2 Admin, 3 Region, 4
        /// Dealer, 5 Investor; any other code returns an empty string. The id must have come from a
        /// search response, because the dictionary indexer throws KeyNotFoundException for an
        /// unknown id.
        /// </summary>
        public string GetPrevForUserId(string userid)
        {
            uint privindex = UserIdPrevMap[userid];

            switch (privindex)
            {
                case 1:
                    return "Master";

                case 2:
                    return "Admin";

                case 3:
                    return "Region";

                case 4:
                    return "Dealer";

                case 5:
                    return "Investor";
            }

            return string.Empty;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Setting the path also keeps IsFileSelected in step: true for a non-empty path, false for
        /// null or empty.
        /// </summary>
        public string SelectedFilePath
        {
            get { return _selectedfilepath; }
            set
            {
                _selectedfilepath = value;

                if (string.IsNullOrEmpty(SelectedFilePath) == false)
                {
                    IsFileSelected = true;
                }
                else
                {
                    IsFileSelected = false;
                }

                OnPropertyChanged("SelectedFilePath");
            }
        }

        /// <summary>
        /// Set by ReadUserData after a successful read and reset to 0 by ResetUI.
        /// </summary>
        public long NoOfUsers
        {
            get { return _noofuser; }
            set
            {
                _noofuser = value;

                OnPropertyChanged("NoOfUsers");
            }
        }

        public string TradeMessage
        {
            get
            {
                return _trademsg;
            }
            set
            {
                _trademsg = value;
                OnPropertyChanged("TradeMessage");
            }
        }

        public List<string> EnabledTypes
        {
            get { return _types; }
            set
            {
                _types = value;
                OnPropertyChanged("EnabledTypes");
            }
        }

        /// <summary>
        /// Auto-property without change notification; it is filled and cleared in place, so
        /// bindings to it are not told of changes.
        /// </summary>
        public List<string> UserList { get; set; }
                
        public List<string> EnabledTransType
        {
            get { return _enabledtranstype; }
            set
            {
                _enabledtranstype = value;
                OnPropertyChanged("EnabledTransType");
            }
        }

        public List<string> EnabledPrev
        {
            get { return _enabledprev; }
            set
            {
                _enabledprev = value;
                OnPropertyChanged("EnabledPrev");
            }
        }
        public List<string> EnabledUserMain
        {
            get { return _enabledusermain; }
            set
            {
                _enabledusermain = value;
                OnPropertyChanged("EnabledUserMain");
            }
        }

        /// <summary>
        /// SearchUserId and ResetUI clear this list in place, which raises no notification;
        /// assigning a new list, as SetEnabledUser does, notifies.
        /// </summary>
        public List<string> EnabledUser
        {
            get
            { return _enableduser; }
            set
            {
                _enableduser = value;
                OnPropertyChanged("EnabledUser");
            }
        }

        public string SelectedTransType
        {
            get
            {
                return _transtype;
            }
            set
            {
                _transtype = value;
                OnPropertyChanged("SelectedTransType");
            }
        }

        /// <summary>
        /// The id sent in specific-user mode; GenericValidation requires it to be non-empty.
        /// </summary>
        public string SelectedUser
        {
            get { return _user; }
            set
            {
                _user = value;
                OnPropertyChanged("SelectedUser");
            }

        }

        public string SelectedPrev
        {
            get { return _prev; }
            set
            {
                _prev = value;
                OnPropertyChanged("SelectedPrev");
            }
        }
   
        public string SelectedType
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
                OnPropertyChanged("SelectedType");
            }
        }

        /// <summary>
        /// When true, messages go to SelectedUser only and this mode takes precedence over IsPrev
        /// and IsUserSet.
        /// </summary>
        public bool IsSpecificUser
        {
            get { return _isspecuser; }

            set
            {
                _isspecuser = value;
                OnPropertyChanged("IsSpecificUser");
            }
        }

        public bool IsPrev
        {
            get { return _isprev; }

            set
            {
                _isprev = value;
                OnPropertyChanged("IsPrev");
            }
        }

        /// <summary>
        /// Upload mode; consulted only when IsSpecificUser and IsPrev are both false.
        /// </summary>
        public bool IsUserSet
        {
            get { return _isuserset; }

            set
            {
                _isuserset = value;
                OnPropertyChanged("IsUserSet");
            }
        }

        /// <summary>
        /// This property mainly for controlling display of scrip search 
        /// if file is slected then we will hide selecting search for prev and specific user 
        /// </summary>
        public bool IsFileSelected
        {
            get { return _isfileselected; }

            set
            {
                _isfileselected = value;
                OnPropertyChanged("IsFileSelected");
            }
        }

        /// <summary>
        /// Assigning a list with entries also selects its first exchange, which points the trade
        /// scrip search box at it through SelectedExch; a null list would throw at Count.
        /// </summary>
        public List<string> EnabledExch
        {
            get { return _enabledexch; }
            set
            {
                _enabledexch = value;

                if(EnabledExch.Count > 0)
                {
                    SelectedExch = EnabledExch[0];
                }

                OnPropertyChanged("EnabledExch");
            }
        }

        /// <summary>
        /// Each change points the trade scrip search box at the new exchange and clears its current
        /// selection, so changing exchange forces a new scrip pick.
        /// </summary>
        public string SelectedExch
        {
            get { return _Exch; }
            set
            {
                _Exch = value;

                targetWin?.ScripSearchBox?.SetExchToLookUp(_Exch);

                targetWin?.ScripSearchBox.ClearSeacrh();

                OnPropertyChanged("SelectedExch");
            }
        }

        public string SelectedOrderType
        {
            get { return _ordertype; }
            set
            {
                _ordertype = value;
                OnPropertyChanged("SelectedOrderType");
            }
        }

        /// <summary>
        /// Auto-property without change notification, filled once in the constructor with LMT, CO
        /// and BO.
        /// </summary>
        public List<string> EnabledOrderTypes { get; set; }

        /// <summary>
        /// Recommended price as text; it is sent as typed, while validation reads PriceTxt.Text
        /// from the window.
        /// </summary>
        public string Price
        {
            get { return _Price; }
            set
            {
                _Price = value;
                OnPropertyChanged("Price");
            }
        }

        /// <summary>
        /// Price fields start as "0", the same value ResetUI and ResetUIControl restore.
        /// </summary>
        public string _Price = "0";

        public string _stopPrice = "0";

        public string _ProfitPrice = "0";

        public string StopPrice
        {
            get { return _stopPrice; }
            set
            {
                _stopPrice = value;
                OnPropertyChanged("StopPrice");
            }
        }
        public string ProfitPrice
        {
            get { return _ProfitPrice; }
            set
            {
                _ProfitPrice = value;
                OnPropertyChanged("ProfitPrice");
            }
        }

        /// <summary>
        /// Also read by ValiDateTradeUIEntry to require valid stop and profit prices.
        /// </summary>
        public bool IsBO
        {
            get { return _isbo; }
            set
            {
                _isbo = value;
                OnPropertyChanged("IsBO");
            }
        }

        public bool IsCO
        {
            get { return _isco; }

            set
            {
                _isco = value;
                OnPropertyChanged("IsCO");
            }
        }

        public string ResearchMsg
        {
            get { return _researchmsg; }
            set
            {
                _researchmsg = value;
                OnPropertyChanged("ResearchMsg");
            }
        }

        /// <summary>
        /// The lower-case name is also the change-notification name, so bindings must use it as
        /// written.
        /// </summary>
        public string adminMessage
        {
            get { return _adminmsg; }
            set
            {
                _adminmsg = value;
                OnPropertyChanged("adminMessage");
            }
        }

        /// <summary>
        /// Zero-based index into EnabledPrev, sent plus one as the privilege code; -1 after
        /// ResetUI.
        /// </summary>
        public int SelectedPrivilegeIndex
        {
            get { return _selectedprivindex; }

            set
            {
                _selectedprivindex = value;
                OnPropertyChanged("SelectedPrivilegeIndex");
            }
        }
        #endregion 
    }
}
