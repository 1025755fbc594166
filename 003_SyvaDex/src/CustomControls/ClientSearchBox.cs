/*
 * Extends the generic search box into a client picker that queries a ClientsDb as the user types
 * and shows the chosen account as "id name ]". The constructor plugs lambdas into the base hooks
 * for search, arrow keys, text changes and popup selection, and sets the OK and Cancel actions.
 * When disableSearch is set, typing auto-completes to the first match instead of filling the
 * popup, and a three-second timer later selects the whole text. Every account selection goes
 * through SetAccount, which updates searchText, oldInstName and the tooltip; the caller's
 * value-changed callback and the store's default client id are then updated. The search type is
 * static and shared, and every instance is kept in a static list so ApplySearchSettings can update
 * them all.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using NorenRTD;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
#pragma warning disable CA1416

namespace SyvaDex.CustomControls
{
    public sealed partial class ClientSearchBox : DbSearchBox
    {
        /// <summary>
        /// One-shot timer started after an auto-complete; searches and arrow keys stop it early.
        /// </summary>
        private DispatcherTimer checkTimer;
        /// <summary>
        /// Callback set through RegisterValueChangedAction and invoked after an account is chosen
        /// by auto-complete, the popup, the arrow keys or ValidateClient.
        /// </summary>
        private Action valueChangedAction;
        /// <summary>
        /// Passed to every ClientsDb query this box makes.
        /// </summary>
        public bool IncludeAllAccounts;
        /// <summary>
        /// First result of the latest auto-complete; SyncSelectedAccount and MoveSelection use it
        /// when nothing is selected yet.
        /// </summary>
        private AccountInfo matchedAccount;

        public ClientSearchBox()
        {
            syncDefaultAccount = true;
            showNotFoundAlert = true;
            tvPopup.ShowColumnHeaders = false;
            dgPopup.MaxHeight = 400;

            // The popup shows only the account name, in a 50 pixel column, because column headers
            // are hidden above.
            var column = new UFT_DgColumn()
            {
                Header = "Name",
                Binding = new Binding("AcName"),
                Width = new GridColumnWidth(50, GridColumnUnitType.Pixel),
            };
            dgPopup.Columns.Add(column);
            onSearch = () => ShowClientList();
            onArrowKeyPress = forward => MoveSelection(forward);
            onTextChanged = () => __synchronizeCodeList();
            onItemSelected = () => OnCompleted();
            dbSearchVM.hintText = "Client Name / Code";
            // The OK action checks the typed text as a client code, and the Cancel action fetches
            // the PAN for the selected client.
            SetOkAction(() => ValidateClient());
            SetCancelAction(() => FetchAccountDetails());
            // The stored value defaults to 0; the second argument is true only for a positive
            // value.
            long value = NorenStores.settingsStore.GetValue(UFTConstants.GridNameFilter, 0);
            SetTimerInterval((double)value, value > 0);
            PreviewTextInput += AjAutoCompleteTextBox_PreviewTextInput;
            txtSearch.PreviewKeyDown += AjAutoCompleteTextBox_PreviewKeyDown;
            txtSearch.MouseRightButtonUp += onRightClickPaste;
            GotFocus += AjAutoCompleteTextBox_GotFocus;

            checkTimer = new DispatcherTimer();
            checkTimer.Interval = TimeSpan.FromMilliseconds(3000);
            checkTimer.Tick += CheckTimer_Tick;

            // -1 means the setting has not been read yet, so only the first instance loads it
            // (default 2) and later instances share that value.
            if (_clientSearchType < 0)
            {
                _clientSearchType = NorenStores.settingsStore.GetValue(UFTConstants.ClientSearchType, 2);
            }

            _clientSearchBoxes.Add(this);
        }

        /// <summary>
        /// True unless DisableDefaultAccountSync is called; it lets a chosen account become the
        /// store's default client when none exists.
        /// </summary>
        private bool syncDefaultAccount;
        /// <summary>
        /// Lets the not-found alert appear once; it is cleared when the alert shows and set again
        /// when an account tooltip is built.
        /// </summary>
        private bool showNotFoundAlert;
        public static int _clientSearchType = -1;
        private static List<ClientSearchBox> _clientSearchBoxes = new List<ClientSearchBox>();

        private Action GetValueChangedAction()
        {
            return valueChangedAction;
        }

        private void SetValueChangedAction(Action value)
        {
            valueChangedAction = value;
        }

        /// <summary>
        /// Sets the shared search type for all boxes, then applies the new timer interval to each
        /// registered box.
        /// </summary>
        public static void ApplySearchSettings(long filterON, int clientSearchType)
        {
            _clientSearchType = clientSearchType;

            if (_clientSearchBoxes == null)
            {
                return;
            }

            foreach (var searchBox in _clientSearchBoxes)
            {
                searchBox.SetTimerInterval(filterON, filterON > 0);
            }
        }

        /// <summary>
        /// Removes characters that match InvalidCharsPattern from the clipboard text so the paste
        /// gets the cleaned text; clipboard failures are logged, not thrown.
        /// </summary>
        private void onRightClickPaste(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string clipboardText = Clipboard.GetText();
                if (!string.IsNullOrEmpty(clipboardText))
                {
                    Clipboard.SetDataObject(Regex.Replace(clipboardText, UFT_Helper.InvalidCharsPattern, string.Empty));
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        private void AjAutoCompleteTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                Regex regex = new Regex("[^0-9]+");
                if (!regex.IsMatch(e.Text))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Runs on each text change. It needs a candidate source and non-empty text, and it clears
        /// the tooltip and stops the popup timer first.
        /// </summary>
        private void __synchronizeCodeList()
        {
            if (selCandidate == null)
            {
                return;
            }

            dbSearchVM.toolTip = null;
            showPopupTimer.Stop();
            var text = txtSearch.Text;

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var results = ((ClientsDb)selCandidate).Get_AccountsWith_NFC(text, _clientSearchType, IncludeAllAccounts);
            if (results != null && results.Count > 0)
            {
                // In auto-complete mode only the first result is used and no list is shown.
                if (disableSearch)
                {
                    matchedAccount = results[0] as AccountInfo;
                    SelectMatchedAccount(matchedAccount);
                    return;
                }

                SetCandidates(results);
            }
            else
            {
                ShowNotFoundToolTip();
            }
        }

        /// <summary>
        /// The alert needs all of these: nothing selected, both access types present, an empty
        /// popup, an existing tooltip object, the alert still armed and more than two typed
        /// characters. So "AB" never alerts but "ABC" can, once.
        /// </summary>
        private void ShowNotFoundToolTip()
        {
            if (IsItemSelected())
            {
                return;
            }

            if (NorenStores.userData.AccessTypes.Contains("ucoTrader")
                && NorenStores.userData.AccessTypes.Contains("udtTrader"))
            {
                if (dbSearchVM.PopupResults.Count == 0)
                {
                    if (txtSearch.ToolTip != null && showNotFoundAlert && !string.IsNullOrWhiteSpace(txtSearch.Text) && txtSearch.Text.Length > 2)
                    {
                        showNotFoundAlert = false;
                        dbSearchVM.toolTip = "Entered client code not found. Use F5 to synch the data.";
                        NotifyManager.NotifyLog("Entered client code not found", false);
                        return;
                    }
                }
                else
                {
                    dbSearchVM.toolTip = null;
                }
            }
        }

        /// <summary>
        /// Replaces the typed text with the match's full display text, then selects the part the
        /// user did not type, so the next keystroke overwrites it.
        /// </summary>
        private void SelectMatchedAccount(AccountInfo account)
        {
            if (account == null)
            {
                return;
            }

            try
            {
                var textLength = 0;
                var acId = 0;

                if (string.IsNullOrEmpty(txtSearch.Text))
                {
                    return;
                }

                // Example: the user typed "AB1" (3 characters) and the display text has 12
                // characters, so the selection starts at 3 with length 9.
                textLength = txtSearch.Text.Length;
                acId = __setItemSetwithOutFilter(account).Length;

                // setChecked is raised around the write so this programmatic text change is
                // not handled as a new search.
                setChecked = true;
                txtSearch.Text = __setItemSetwithOutFilter(account);
                setChecked = false;
                SyncSelectedAccount();

                if (_clientSearchType != 2)
                {
                    txtSearch.Select(textLength, acId - textLength);
                }
                else
                {
                    // Search type 2 selects the whole text instead of only the completed tail.
                    txtSearch.SelectAll();
                }

                if (checkTimer.IsEnabled)
                {
                    checkTimer.Stop();
                }

                // Restarted so the three-second tick counts from this completion.
                checkTimer.Start();
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Selects the full text only if the box still has keyboard focus and an item is selected;
        /// either way the timer fires only once.
        /// </summary>
        private void CheckTimer_Tick(object sender, EventArgs e)
        {
            if (txtSearch.IsKeyboardFocusWithin && IsItemSelected())
            {
                txtSearch.SelectAll();
            }

            checkTimer.Stop();
        }

        /// <summary>
        /// Accepts matchedAccount only while nothing is selected and its combined id and name
        /// starts with the typed text with spaces removed; for example "AB 1" is checked as "AB1".
        /// </summary>
        public void SyncSelectedAccount()
        {
            if (IsItemSelected())
            {
                return;
            }

            if (matchedAccount == null)
            {
                return;
            }

            var text = string.IsNullOrEmpty(txtSearch.Text) ? string.Empty : txtSearch.Text;

            if (!matchedAccount.AcIdAcName.StartsWith(text.Replace(" ", string.Empty)))
            {
                return;
            }

            searchText = matchedAccount;
            oldInstName = matchedAccount;
            SetAccount(matchedAccount, true, string.Empty);
            txtSearch.CaretIndex = txtSearch.Text.Length;
            ShowToolTip(matchedAccount, string.Empty);
            GetValueChangedAction()?.Invoke();
            if (!NorenStores.entityStore.defaultClientIdExists && matchedAccount != null && syncDefaultAccount)
            {
                NorenStores.entityStore.defaultClientId = matchedAccount.AcId;
            }
        }

        /// <summary>
        /// Handles a popup pick. A null item makes SetAccount show the default client text, and the
        /// callback still runs.
        /// </summary>
        private void OnCompleted()
        {
            var account = (AccountInfo)dbSearchVM.SelectedItem;
            SetAccount(account, true, string.Empty);
            txtSearch.CaretIndex = txtSearch.Text.Length;
            GetValueChangedAction()?.Invoke();
            if (!NorenStores.entityStore.defaultClientIdExists && account != null && syncDefaultAccount)
            {
                NorenStores.entityStore.defaultClientId = account.AcId;
            }

            txtSearch.SelectAll();
        }

        /// <summary>
        /// With a selected account, the list is seeded with the first three characters of its name
        /// (search type 1) or its id (any other type). Without one, it uses the first three typed
        /// characters. Anything shorter falls through to the full account list.
        /// </summary>
        public void ShowClientList()
        {
            if (checkTimer.IsEnabled)
            {
                checkTimer.Stop();
            }

            if (!string.IsNullOrWhiteSpace(txtSearch.Text))
            {
                if (searchText != null)
                {
                    string key = string.Empty;
                    if (_clientSearchType == 1)
                    {
                        key = ((AccountInfo)searchText).AcName ?? string.Empty;
                    }
                    else
                    {
                        key = ((AccountInfo)searchText).AcId;
                    }

                    if (key.Length > 2)
                    {
                        // Example: AcId "AB1234" gives the prefix "AB1".
                        string prefix = key.Substring(0, 3);
                        SetCandidates(((ClientsDb)selCandidate).Get_AccountsWith_NFC(prefix, _clientSearchType, false, IncludeAllAccounts));
                        return;
                    }
                }
                else if (txtSearch.Text.Length > 2)
                {
                    string prefix = txtSearch.Text.Substring(0, 3);
                    SetCandidates(((ClientsDb)selCandidate).Get_AccountsWith_NFC(prefix, _clientSearchType, true, IncludeAllAccounts));
                    return;
                }
            }

            SetCandidates(((ClientsDb)selCandidate).Get_AccountInfoWith_NFC(IncludeAllAccounts));
        }

        private bool MoveSelection(bool forward)
        {
            if (checkTimer.IsEnabled)
            {
                checkTimer.Stop();
            }

            // In auto-complete mode the arrows step through accounts in place; otherwise they open
            // the list.
            if (disableSearch)
            {
                AccountInfo account = null;
                if (!IsItemSelected())
                {
                    account = matchedAccount;
                }
                else
                {
                    // Steps from the last chosen account. Hitting the end returns false, and the
                    // account stays as it is.
                    account = ((ClientsDb)selCandidate).Get_AccountNext_Previous((AccountInfo)oldInstName, forward, _clientSearchType);
                    if (account == null)
                    {
                        return false;
                    }
                }

                if (account != null)
                {
                    SetAccount(account, true, string.Empty);
                    GetValueChangedAction()?.Invoke();
                }
                else
                {
                    // Reached only when no account is selected and there is no auto-complete
                    // match.
                    ShowClientList();
                }
            }
            else
            {
                ShowClientList();
            }

            return true;
        }

        private void AjAutoCompleteTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Backspace on a chosen account first shrinks the text to the bare id; the key is
                // consumed only when that happened.
                if (e.Key == Key.Back && IsItemSelected())
                {
                    e.Handled = __tryPickSelectedItem();
                    return;
                }

                if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    // The key is not marked handled, so the paste itself still proceeds, using the
                    // cleaned clipboard text.
                    Clipboard.SetDataObject(Regex.Replace(Clipboard.GetText(), UFT_Helper.InvalidCharsPattern, string.Empty));
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        public bool __tryPickSelectedItem()
        {
            if (!IsItemSelected())
            {
                return false;
            }

            // Highlighted text makes this return false so Backspace deletes the highlight
            // normally.
            if (!string.IsNullOrEmpty(txtSearch.SelectedText))
            {
                return false;
            }

            // Example: "AB123 SOMENAME ]" becomes "AB123".
            txtSearch.Text = __getSelectedViewId();
            return true;
        }

        public void RegisterValueChangedAction(Action value)
        {
            SetValueChangedAction(value);
        }

        /// <summary>
        /// Both the id and the dealer key must be non-empty; otherwise the tooltip is left as it
        /// is.
        /// </summary>
        public void ShowToolTip(string acId, string toolTip)
        {
            if (string.IsNullOrEmpty(acId))
            {
                return;
            }

            if (string.IsNullOrEmpty(toolTip))
            {
                return;
            }

            ShowToolTip(NorenStores.entityStore.GetClientInfo(acId), toolTip);
        }

        public void ShowToolTip(string toolTip)
        {
            if (string.IsNullOrEmpty(toolTip))
            {
                return;
            }

            ShowToolTip(__getSelectedViewModelItem(), toolTip);
        }

        /// <summary>
        /// Show tooltip for client selection.
        /// </summary>
        public void ShowToolTip(AccountInfo account, string toolTip)
        {
            // The toolTip argument is never shown; it is only the key passed to GetDealer, and a
            // Brokerage line is added only when that returns text.
            string tooltip = string.Empty;

            if (account == null)
            {
                dbSearchVM.toolTip = null;
                return;
            }

            // Building an account tooltip re-arms the one-time not-found alert.
            showNotFoundAlert = true;
            tooltip = $@"Client Code : {account.AcId}";
            tooltip += $@"{Environment.NewLine}Client Name : {account.AcName}";

            if (!string.IsNullOrEmpty(toolTip))
            {
                string brokerage = NorenStores.entityStore.GetDealer(toolTip, account);
                if (!string.IsNullOrWhiteSpace(brokerage))
                {
                    tooltip += $@"{Environment.NewLine}Brokerage : {brokerage}";
                }
            }

            if (!string.IsNullOrWhiteSpace(account.PanNum))
            {
                // "NOT_AVAILABLE" is the marker FetchAccountDetails and its callback store when no
                // PAN exists; it is shown as N/A.
                if (account.PanNum == "NOT_AVAILABLE")
                {
                    tooltip = tooltip + $@"{Environment.NewLine}PAN Number : N/A";
                }
                else
                {
                    tooltip = tooltip + $@"{Environment.NewLine}PAN Number : {account.PanNum}";
                }
            }
            else
            {
                // FetchAccountDetails later finds this prompt text and replaces it in place.
                tooltip = tooltip + $@"{Environment.NewLine}PAN Number : Click here to fetch";
            }

            dbSearchVM.toolTip = tooltip;
        }

        public string __getSelectedViewId()
        {
            // Before data loads, the id is read from the text's first space-separated token; after
            // that it comes from the chosen account.
            if (!IsDataLoaded())
            {
                if (string.IsNullOrEmpty(txtSearch.Text))
                {
                    return string.Empty;
                }

                // For Multiple Account.
                string[] charArray = txtSearch.Text.Split(' ');
                if (charArray.Length != 0)
                {
                    return charArray[0];
                }
            }
            else
            {
                if (searchText != null)
                {
                    return ((AccountInfo)searchText).AcId;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the same account that __getSelectedViewId takes its id from, but as the account
        /// object.
        /// </summary>
        public AccountInfo __getSelectedViewModelItem()
        {
            if (!IsDataLoaded())
            {
                if (string.IsNullOrEmpty(txtSearch.Text))
                {
                    return null;
                }

                // For Multiple Account.
                string[] charArray = txtSearch.Text.Split(' ');
                if (charArray.Length != 0)
                {
                    return NorenStores.entityStore.GetClientInfo(charArray[0]);
                }
            }
            else
            {
                if (searchText != null)
                {
                    return (AccountInfo)searchText;
                }
            }

            return null;
        }

        public void SetAccount(string code, bool defaultVal, string toolTip)
        {
            string content;

            if (string.IsNullOrEmpty(code))
            {
                // No code means the default client text is shown instead.
                var data = NorenStores.entityStore.GetDefaultClientNodeName();
                SearchText(data, defaultVal, true);
                return;
            }

            // An unknown code gives an empty display text, though searchText is still looked up.
            content = __getAcIdAcName(code);
            SearchText(content, defaultVal);
            searchText = NorenStores.entityStore.GetClientInfo(code);
            oldInstName = searchText;
            ShowToolTip((AccountInfo)searchText, toolTip);
        }

        public void SetAccount(AccountInfo account, bool defaultVal, string toolTip)
        {
            string content;

            if (account == null)
            {
                var data = NorenStores.entityStore.GetDefaultClientNodeName();
                SearchText(data, defaultVal, true);
                return;
            }

            content = __setItemSetwithOutFilter(account);
            SearchText(content, defaultVal);
            searchText = account;
            oldInstName = searchText;
            ShowToolTip((AccountInfo)searchText, toolTip);
        }

        internal void SelectCurrentAccount(string customMsg)
        {
            if (string.IsNullOrEmpty(NorenStores.entityStore.GetSelectedClientId()))
            {
                return;
            }

            SetAccount(NorenStores.entityStore.GetSelectedClientId(), true, customMsg);
        }

        internal void SelectAccount(string customMsg, string AcId)
        {
            if (string.IsNullOrEmpty(NorenStores.entityStore.GetDefCliIdPref(customMsg, AcId)))
            {
                return;
            }

            SetAccount(NorenStores.entityStore.GetDefCliIdPref(customMsg, AcId), true, customMsg);
        }

        public string __getAcIdAcName(string acId)
        {
            string acName = NorenStores.entityStore.GetClientName(acId);
            if (string.IsNullOrEmpty(acName))
            {
                return string.Empty;
            }

            // Names longer than the limit (35 when wider than 310 pixels, otherwise 18) are cut to
            // limit minus 5 characters plus "..]". For example, a 25-character name in a narrow
            // box becomes 13 characters plus "..]". An unknown id returns an empty string.
            int length = ActualWidth > 310 ? 35 : 18;
            if (acName.Length > length)
            {
                acName = acName.Substring(0, length - 5);
                acName += "..]";
            }

            return acId + " " + acName + " ]";
        }

        public string __setItemSetwithOutFilter(AccountInfo account)
        {
            if (account == null)
            {
                return string.Empty;
            }

            // A null name becomes empty, so the result is the id followed by " ]" after the
            // separator space.
            string acName = account.AcName ?? string.Empty;
            int length = ActualWidth > 310 ? 35 : 18;
            if (acName.Length > length)
            {
                acName = acName.Substring(0, length - 5);
                acName += "..]";
            }

            return account.AcId + " " + acName + " ]";
        }

        public bool ValidateSelection(Window ownerWindow)
        {
            bool success = false;

            if (!CanValidate())
            {
                return false;
            }

            // Once data is loaded, the typed text can still pass if it is exactly a known client
            // code; a match marks the item selected and may become the default client.
            if (IsDataLoaded())
            {
                success = IsItemSelected();
                if (!success && !string.IsNullOrEmpty(txtSearch.Text))
                {
                    var account = NorenStores.entityStore.GetClientInfo(txtSearch.Text);
                    if (account != null)
                    {
                        showPopupTimer.Stop();
                        SetItemSelected(true);
                        searchText = account;
                        success = true;

                        if (!NorenStores.entityStore.defaultClientIdExists && account != null && syncDefaultAccount)
                        {
                            NorenStores.entityStore.defaultClientId = account.AcId;
                        }
                    }
                }
            }
            else
            {
                // Before data loads, any non-empty text counts as a valid selection.
                success = !string.IsNullOrEmpty(txtSearch.Text);
            }

            if (!success)
            {
                txtSearch.Focus();
                UFT_Helper.ShowMessageBox(ownerWindow, UFT_Helper.MessageCaption, UFT_Helper.AskingUserToSelectClientMsg, NorenConstants.IconType.Information);
            }

            return success;
        }

        public void ResetToDefault()
        {
            // The default text is written under setChecked so it is not treated as a search, and
            // the chosen account and tooltip are cleared.
            setChecked = true;
            SearchText(NorenStores.entityStore.GetDefaultClientNodeName(), true, true);
            setChecked = false;
            searchText = null;
            dbSearchVM.toolTip = null;
        }

        public void DisableDefaultAccountSync()
        {
            syncDefaultAccount = false;
        }

        /// <summary>
        /// Validating client and bind if Client Code is found.
        /// </summary>
        public void ValidateClient()
        {
            // Needs loaded data and at least 3 non-blank characters, and returns early when an
            // account is already chosen.
            if (!IsDataLoaded())
                return;

            var text = txtSearch.Text;

            if (string.IsNullOrWhiteSpace(text))
                return;

            if (text.Length < 3)
            {
                NotifyManager.NotifyWarning("At least 3 characters required.", false);
                dbSearchVM.toolTip = null;
                return;
            }

            if (searchText != null)
                return;

            // The text is looked up as an exact client code; a hit is handled like a normal
            // selection.
            var acc = NorenStores.entityStore.GetClientInfo(text);

            if (acc != null)
            {
                SetAccount(acc.AcId, true, string.Empty);
                if (!NorenStores.entityStore.defaultClientIdExists && syncDefaultAccount)
                    NorenStores.entityStore.defaultClientId = acc.AcId;
                GetValueChangedAction()?.Invoke();
                return;
            }

            // On a miss the box is marked selected and the store is asked to query the typed code.
            SetItemSelected(true);
            dbSearchVM.toolTip = null;
            NorenStores.entityStore.QueryClientInfo(text);
        }

        /// <summary>
        /// fetch pan details for acId.
        /// </summary>
        public void FetchAccountDetails()
        {
            // Needs loaded data and a selected account.
            if (!IsDataLoaded() || !IsItemSelected() || __getSelectedViewModelItem() == null)
            {
                return;
            }

            var account = __getSelectedViewModelItem();
            //check and show existing data
            if (!string.IsNullOrWhiteSpace(account.PanNum) && !string.IsNullOrWhiteSpace(dbSearchVM.toolTip))
            {
                var exTooltip = dbSearchVM.toolTip;
                //remove fetch details from tool tip
                if (exTooltip.Contains("Click here to fetch"))
                {
                    exTooltip = account.PanNum == "NOT_AVAILABLE" ? exTooltip.Replace("Click here to fetch", "N/A")
                        : exTooltip.Replace("Click here to fetch", "PAN Number : " + account.PanNum);
                    dbSearchVM.toolTip = exTooltip;
                }

                return;
            }

            // Storing the marker before sending means a repeated call before the reply takes the
            // branch above instead of sending again.
            account.PanNum = "NOT_AVAILABLE";

            NorenStores.reqBroker.SendGetAccountDetails(__accountDetailsCallBack, account.AcId, "NSECASH");
        }

        public void __accountDetailsCallBack(IExtensible state, bool isResSer, byte[] incomingSerBytes, byte[] state2)
        {
            // The reply is handled on the UI thread through the application dispatcher, since it
            // touches the account and the tooltip.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Only the case where isResSer is false and state2 carries bytes is handled;
                // state2 is deserialized as client details.
                if (!isResSer && state2 != null)
                {
                    OmsProtos.ClientDetails response = UFT_Convertor.ProtoDeSerializer<OmsProtos.ClientDetails>(state2, true);
                    if (response == null)
                    {
                        return;
                    }

                    var account = NorenStores.entityStore.GetClientInfo(response.AcctId);

                    if (account == null)
                    {
                        return;
                    }

                    // Only a masked PAN is stored; a blank PAN gets the "NOT_AVAILABLE" marker
                    // instead.
                    account.PanNum = DataValidator.MaskSensitiveText(response.PanNum);

                    if (string.IsNullOrWhiteSpace(response.PanNum))
                    {
                        account.PanNum = "NOT_AVAILABLE";
                    }

                    // Re-running the fetch rewrites the tooltip prompt, but only for whatever
                    // account is selected at that moment.
                    FetchAccountDetails();

                    NotifyManager.NotifyLog($"Client account details fetched for account id {account.AcId}. Pan Number {account.PanNum}", false);
                }
            });
        }

        private void AjAutoCompleteTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Runs only when the text is still the default client text; the caret move is deferred
            // through RunOnStaThreadWhenReady with 150.
            if (IsKeyboardFocusWithin && !string.IsNullOrEmpty(txtSearch.Text) && txtSearch.Text == NorenStores.entityStore.GetDefaultClientNodeName())
            {
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, new Action(MoveCaretToEnd));
            }
        }

        private void MoveCaretToEnd()
        {
            txtSearch.CaretIndex = txtSearch.Text.Length;
        }
    }
}
