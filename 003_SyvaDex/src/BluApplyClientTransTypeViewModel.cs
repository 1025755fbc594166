/*
 * Applies a chosen client account, a TransType value (MKT, LMT or a toggle between them), or both,
 * to upload rows (MultiLU_ItemData) or basket rows (BasketItemData). The owning dialog calls Init
 * with itself once. On each show it calls OnShowWindow to set the check boxes and restore the
 * saved scope, then one of the two collection Init overloads, which fixes the row kind through
 * IsBluUpload. The update command checks the inputs, builds the row set for the chosen scope and
 * passes it to the matching ApplyAtClientTransType overload. That overload edits the rows in
 * place, shows any warnings, refreshes the owning view, closes the dialog and focuses the owner's
 * grid.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.CodeView;
using MilaBex;
using NorenRTD;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;


namespace SyvaDex
{
    /// <summary>
    /// Applies a client account and/or an order side to uploaded rows (MultiLU_ItemData) or basket
    /// rows (BasketItemData), limited to all rows, selected rows, or rows sharing an account with a
    /// selected row.
    /// </summary>
    public sealed class BluApplyClientTransTypeViewModel : BaseWinViewModel
    {

        #region Public Data members

        /// <summary>
        /// Set by Init(window) and read for ClientBox, message-box ownership and Close, so it must
        /// be set before any update runs.
        /// </summary>
        public BluApplyClientTransTypeWin mwBluApplyClientTransTypeWin;
        private bool _IsTranstypeChecked;
        private bool _IsClientChecked;
        private bool _IsCli = true;
        private bool _IsAllCheck;
        private bool _IselectedSameAcct;
        private bool _IsSelectedRow;
        /// <summary>
        /// The combo box choices. The first entry is empty, so nothing is picked until the user
        /// chooses one.
        /// </summary>
        private List<string> _TransTypes;
        private string _SelectedTransType;
        private ObservableCollection<MultiLU_ItemData> _BluItems;
        private ObservableCollection<MultiLU_ItemData> _SelectedBluItems;
        /// <summary>
        /// The upload window whose grid gets focus after an upload-row update. It is set only by
        /// the MultiLU Init overload.
        /// </summary>
        private BluUploadWin _win;

        private ObservableCollection<BasketItemData> _MasterItems;
        private ObservableCollection<BasketItemData> _SelectedMasterItems;
        private BasketOrderWindow _BasketWin;
        private RelayCommand? _cmdUpdateClientTranstype;
        private RelayCommand? _cmdModifyClient;
        private RelayCommand? _cmdModifyOrderSide;
        /// <summary>
        /// Chooses which pair of collections UpdateClientTranstype reads. It stays false, meaning
        /// basket rows, unless the MultiLU Init overload ran.
        /// </summary>
        private bool _IsBluUpload = false;

        #endregion


        #region C'tor

        public BluApplyClientTransTypeViewModel()
        {
            cmdUpdateClientTranstype = new RelayCommand(() => UpdateClientTranstype());
            cmdModifyClient = new RelayCommand(() => ModifyClient());
            cmdModifyOrderSide = new RelayCommand(() => ModifyOrderSide());

            // Because the empty string is added first, SelectedTransType starts empty.
            // UpdateClientTranstype then rejects an update while the TransType box is checked and
            // nothing has been chosen.
            TransTypes = new List<string>();
            TransTypes.Add(string.Empty);
            TransTypes.Add(NorConstants.MKT);
            TransTypes.Add(NorConstants.LMT);
            TransTypes.Add(UFTConstants.TOGGLE_TYPE);            
            SelectedTransType = TransTypes[0];
           
        }
        #endregion


        #region BlockTrade data bound functions
        /// <summary>
        /// Attaches the owning window.
        /// </summary>
        /// <param name="window"></param>
        public void Init(BluApplyClientTransTypeWin window)
        {
            this.mwBluApplyClientTransTypeWin = window;
        }
        /// <summary>
        /// Edits upload rows in place in one pass over the given set. TransType is applied before
        /// the client, so a row that fails the client step still keeps its TransType change.
        /// Messages are collected during the loop and shown once at the end, after which the dialog
        /// closes.
        /// </summary>
        public void ApplyAtClientTransType(ObservableCollection<MultiLU_ItemData> CollectionItems)
        {
            bool IsWarningMsgBx = false;
            bool IsClientModification = false;

            //Blocktradelist item change
            foreach (MultiLU_ItemData item in CollectionItems)
            {
                // Rows the user has not ticked are left untouched even when they fall in the
                // chosen scope.
                if (item.CheckState == false)
                    continue;

                // A row with a validation error gets neither change; it only causes one warning to
                // be shown after the loop.
                if (!string.IsNullOrEmpty(item.ValidationErr))
                {
                    IsWarningMsgBx = true;
                    continue;
                }

                //TransType change
                if (IsTranstypeChecked == true)
                {
                    // Toggle swaps buy and sell per row; a row holding any other side keeps it.
                    if (SelectedTransType == UFTConstants.TOGGLE_TYPE)
                    {                      
                        // For example, under the toggle an MKT row becomes LMT, an LMT row becomes
                        // MKT, and a row with an empty or other value is left as it was.
                        if (item.TransType == NorConstants.MKT)
                            item.TransType = NorConstants.LMT;                       
                        else if (item.TransType == NorConstants.LMT)
                            item.TransType = NorConstants.MKT;                        
                    }
                    else
                    {
                        item.TransType = SelectedTransType;
                    }
                }

                //Client Customer validations for AccId and PCode
                if (IsClientChecked == true)
                {                    
                    // At this point the TransType change has already been applied to a CUSTOMER
                    // row; continue only skips the account and PCode update.
                    if (item.CustFirm == UFTConstants.CUSTOMER)
                    {
                        IsClientModification = true; //Means accid of one or more order was not changed to FA/PRO
                        continue;
                    }
                    // The account is written first because GetDealer looks up the PCode by the
                    // row's exchange and its new AccountId.
                    item.AccountId = mwBluApplyClientTransTypeWin.ClientBox.__getSelectedViewId();
                    item.PCode = NorenStores.entityStore.GetDealer(item.Exchange, item.AccountId);
                }
            }
            
            // However many CUSTOMER rows were skipped, this message is shown once.
            if (IsClientModification == true)
            {
                UFT_Helper.ShowMessageBox(UFTConstants.CUSTOMER_ERR_MSG); //customer, erroe msg box for client
            }

            if (IsWarningMsgBx)
            {
                UFT_Helper.ShowMessageBox(mwBluApplyClientTransTypeWin, UFTConstants.cap_warning, "Please verify the MTM related fields");               
            }

            // The dialog closes after a single pass, so in the same-account mode all account
            // groups are passed in together before Close is called.
            NorenStores.bluUploadViewModel?.RefilterBlotter(); // for manual refresh
            mwBluApplyClientTransTypeWin.Close();
            // Focus goes back to the upload window's grid, which relies on bluwin having been set
            // by the MultiLU Init overload.
            bluwin.dgBasket.Focus();
        }

        /// <summary>
        /// Toggles the client modification.
        /// </summary>
        public void ModifyClient()
        {
            // Runs through cmdModifyClient. The setter raises the change notification that updates
            // the bound check box.
            IsClientChecked = !IsClientChecked;
        }

        /// <summary>
        /// Toggles the order type modification.
        /// </summary>
        public void ModifyOrderSide()
        {
            // Runs through cmdModifyOrderSide, flipping the TransType check box in the same way.
            IsTranstypeChecked = !IsTranstypeChecked;
        }

        /// <summary>
        /// Bound to cmdUpdateClientTranstype. It checks the inputs in order: at least one box
        /// checked, then a valid client selection if the client box is checked, then a chosen
        /// TransType if that box is checked. Any failure returns with the dialog still open.
        /// </summary>
        public void UpdateClientTranstype()
        {
            ObservableCollection<MultiLU_ItemData> ChangeItmInCollection = new ObservableCollection<MultiLU_ItemData>();
            ObservableCollection<BasketItemData> ChangeBasketItmInCollection = new ObservableCollection<BasketItemData>();
            List <string> strfinaltrn = new List<string>();
            
            if (IsClientChecked == false && IsTranstypeChecked == false)
            {
                UFT_Helper.ShowMessageBox(mwBluApplyClientTransTypeWin, UFTConstants.cap_warning, "Please Select Atleast ClientType or TransType checkbox");
                return;
            }

            if (IsClientChecked)
            {
                // If the client box rejects its current selection, nothing is applied and the
                // dialog stays open.
                if (mwBluApplyClientTransTypeWin.ClientBox.ValidateSelection(mwBluApplyClientTransTypeWin) == false)
                    return;
            }

            if (IsTranstypeChecked == true && string.IsNullOrEmpty(SelectedTransType))
            {
                mwBluApplyClientTransTypeWin.NewOrderType.Focus();
                UFT_Helper.ShowMessageBox(mwBluApplyClientTransTypeWin, UFTConstants.err_cap, "Please select  (MKT, LMT) order type");
                return;
            }

            // Scope precedence is all rows, then selected rows, then same account. If none of the
            // three flags is set, no row is changed and the dialog stays open.
            if (IsBluUpload)
            {
                if (IsAllCheck)
                {
                    ApplyAtClientTransType(BluItems);
                    return;
                }

                if (IsSelectedRow)
                {
                    ApplyAtClientTransType(SelectedBluItems);
                    return;
                }

                if (IsselectedSameAcct)
                {
                    // Collects the distinct accounts of the selected rows. For example, selected
                    // rows with accounts A, B and A give the list [A, B].
                    foreach (var selectitem in SelectedBluItems)
                    {
                        if (strfinaltrn.Contains(selectitem.AccountId) == false)
                        {
                            strfinaltrn.Add(selectitem.AccountId);
                        }
                    }
                    // Filters the full item list rather than the selection, so unselected rows
                    // sharing an account are included. Their CheckState is still tested in
                    // ApplyAtClientTransType.
                    ChangeItmInCollection = new ObservableCollection<MultiLU_ItemData>(BluItems.Where(d => strfinaltrn.Contains(d.AccountId)).ToList());
                    ApplyAtClientTransType(ChangeItmInCollection);
                }

            }
            else
            {
                // The basket branch follows the same precedence over NormalBasketItems and
                // SelectedBasketItems, which the basket Init overload supplies.
                if (IsAllCheck)
                {
                    ApplyAtClientTransType(NormalBasketItems);
                    return;
                }

                if (IsSelectedRow)
                {
                    ApplyAtClientTransType(SelectedBasketItems);
                    return;
                }

                if (IsselectedSameAcct)
                {
                    foreach (var selectitem in SelectedBasketItems)
                    {
                        if (strfinaltrn.Contains(selectitem.AccountId) == false)
                        {
                            strfinaltrn.Add(selectitem.AccountId);
                        }
                    }
                    // As in the upload branch, every basket row whose account appears among the
                    // selected rows' accounts goes into the set, in the order of
                    // NormalBasketItems.
                    ChangeBasketItmInCollection = new ObservableCollection<BasketItemData>(NormalBasketItems.Where(d => strfinaltrn.Contains(d.AccountId)).ToList());
                    ApplyAtClientTransType(ChangeBasketItmInCollection);
                }
            }
        }


        /// <summary>
        /// Basket counterpart of the upload overload. It differs in three ways: it skips rows with
        /// an ImportError, it rechecks the trigger price of SL_LMT rows after a TransType change,
        /// and it derives CustFirm from the dealer code.
        /// </summary>
        private void ApplyAtClientTransType(ObservableCollection<BasketItemData> CollectionItems)
        {

            bool IsWarningMsgBx = false;
            bool IsClientModification = false;

            //Blocktradelist item change
            foreach (BasketItemData item in CollectionItems)
            {
                if (item.CheckState == false)
                    continue;

                // A basket row with an import error is left unchanged and only triggers the
                // warning after the loop.
                if (!string.IsNullOrEmpty(item.ImportError))
                {
                    IsWarningMsgBx = true;
                    continue;
                }

                //TransType change
                if (IsTranstypeChecked == true)
                {
                    if (SelectedTransType == UFTConstants.TOGGLE_TYPE)
                    {
                        if (item.TransType == NorConstants.MKT)
                            item.TransType = NorConstants.LMT;
                        else if (item.TransType == NorConstants.LMT)
                            item.TransType = NorConstants.MKT;
                    }
                    else
                    {
                        item.TransType = SelectedTransType;
                    }

                    string strErr = string.Empty;
                    bool isBuy;
                    // ApplyError is cleared on every TransType change, so it holds only the result
                    // of the check that follows.
                    item.ApplyError = string.Empty;
                    // isBuy is the row's side after the change, and only the SL_LMT check reads it.
                    isBuy = item.TransType == NorConstants.MKT ? true : false;
                    //No validation for MKT  order.
                    if (item.PriceType == UFTConstants.OrderType.SL_LMT)
                    {
                        // Only SL_LMT rows are checked, using the row's trigger price, fill price
                        // and scrip info. On failure the message goes into ApplyError, and the row
                        // keeps its new TransType.
                        if (!DataValidator.ValidateTriggerPrice(isBuy, item.TriggerPrice.ToString(), item.PriceToFill.ToString(), item.mwScripInfo.ScripInfo, ref strErr))
                        {
                            item.ApplyError = strErr;
                        }
                    }
                }


                //Client Customer validations for AccId and PCode
                if (IsClientChecked == true)
                {
                    if (item.CustFirm == UFTConstants.CUSTOMER)
                    {
                        IsClientModification = true; //Means accid of one or more order was not changed to FA/PRO
                        continue;
                    }
                    item.AccountId = mwBluApplyClientTransTypeWin.ClientBox.__getSelectedViewId();
                    // Uses the exchange and the account just written, so the dealer code matches
                    // the new client.
                    item.pCode = NorenStores.entityStore.GetDealer(item.Exchange, item.AccountId);
                    // CustFirm is reset to CUST before the code-based override. For example, a
                    // pCode of TMIS gives OWN, TCNC gives DRV, and an empty or any other code
                    // leaves CUST.
                    item.CustFirm = UFTConstants.CUST;
                    if (!string.IsNullOrEmpty(item.pCode))
                    {
                        if (item.pCode == UFTConstants.TMIS)
                        {
                            item.CustFirm = UFTConstants.OWN;
                        }
                        else if (item.pCode == UFTConstants.TCNC)
                        {
                            item.CustFirm = UFTConstants.DRV;
                        }
                    }
                }
            }

            if (IsClientModification == true)
            {
                UFT_Helper.ShowMessageBox(UFTConstants.CUSTOMER_ERR_MSG); //customer
            }

            if (IsWarningMsgBx)
            {
                UFT_Helper.ShowMessageBox(mwBluApplyClientTransTypeWin, UFTConstants.cap_warning, "Please verify the MTM related fields");
            }
            // The status bar is refreshed before the dialog closes; the call is skipped if no
            // basket view model is registered.
            NorenStores.basketOrderViewModel?.UpdateStatusBar(); // for manual refresh
            mwBluApplyClientTransTypeWin.Close();
            // Focus goes back to the basket window's grid, which relies on basketwin having been
            // set by the basket Init overload.
            basketwin.grdBasket.Focus();
        }


        /// <summary>
        /// Sets the initial check states and the saved applies-to selection.
        /// </summary>
        /// <param name="clientModify"></param>
        public void OnShowWindow(bool clientModify)
        {
            // On open exactly one box is checked: the client box when clientModify is true, the
            // TransType box otherwise.
            if (clientModify == true)
            {
                IsClientChecked = true;
                IsTranstypeChecked = false;
            }
            else
            {
                IsClientChecked = false;
                IsTranstypeChecked = true;
            }

            // The saved scope is read from a settings key that is itself the appliesto_3 constant.
            // Its value is one of the three appliesto constants written by the dialog on closing.
            var type = NorenStores.settingsStore.GetValue(UFTConstants.appliesto_3, string.Empty);
            if (!string.IsNullOrEmpty(type))
            {
                // Only the flag matching the saved value is set to true; none of the three scope
                // flags is cleared here.
                if (type == UFTConstants.appliesto_1)
                    this.IsAllCheck = true;
                else if (type == UFTConstants.appliesto_2)
                    this.IsSelectedRow = true;
                else if (type == UFTConstants.appliesto_3)
                    this.IsselectedSameAcct = true;
            }
            // The client box and TransType choice are reset on each show, so no earlier selection
            // carries over.
            mwBluApplyClientTransTypeWin.ClientBox.ResetToDefault();
            SelectedTransType = TransTypes[0];
        }

        /// <summary>
        /// Sets the upload rows, the upload window and the selection, and switches IsBluUpload on,
        /// so the next update edits these rows.
        /// </summary>
        public void Init(ObservableCollection<MultiLU_ItemData> items, BluUploadWin window, ObservableCollection<MultiLU_ItemData> selectedItems)
        {
            BluItems = items;
            bluwin = window;
            SelectedBluItems = selectedItems;
            IsBluUpload = true;
        }

        /// <summary>
        /// Sets the basket rows, the basket window and the selection, and switches IsBluUpload off.
        /// The upload collections set earlier remain but are no longer read.
        /// </summary>
        public void Init(ObservableCollection<BasketItemData> items, BasketOrderWindow window, ObservableCollection<BasketItemData> selectedItems)
        {
            NormalBasketItems = items;
            basketwin = window;
            SelectedBasketItems = selectedItems;
            IsBluUpload = false;
        }

        public void CloseWin()
        {
            // Close is called only while the dialog is visible.
            if (mwBluApplyClientTransTypeWin.IsVisible)
            {
                mwBluApplyClientTransTypeWin.Close();
            }
        }

        #endregion

        #region DataBound properties


        /// <summary>
        /// Each bound property setter returns early when the value is unchanged, so change
        /// notifications fire only on a real change.
        /// </summary>
        public bool IsTranstypeChecked
        {
            get { return _IsTranstypeChecked; }
            set
            {
                if (_IsTranstypeChecked == value)
                    return;
                _IsTranstypeChecked = value;
                this.OnPropertyChanged(nameof(IsTranstypeChecked));
            }
        }

        public bool IsClientChecked
        {
            get { return _IsClientChecked; }
            set
            {
                if (_IsClientChecked == value)
                    return;
                _IsClientChecked = value;
                this.OnPropertyChanged(nameof(IsClientChecked));
            }
        }

        public bool IsCli
        {
            get { return _IsCli; }
            set
            {
                if (_IsCli == value)
                    return;
                _IsCli = value;
                this.OnPropertyChanged(nameof(IsCli));
            }
        }

        public bool IsAllCheck
        {
            get { return _IsAllCheck; }
            set
            {
                if (_IsAllCheck == value)
                    return;
                _IsAllCheck = value;
                this.OnPropertyChanged(nameof(IsAllCheck));
            }
        }

        public bool IsselectedSameAcct
        {
            get { return _IselectedSameAcct; }
            set
            {
                if (_IselectedSameAcct == value)
                    return;
                _IselectedSameAcct = value;
                this.OnPropertyChanged(nameof(IsselectedSameAcct));
            }
        }

        public bool IsSelectedRow
        {
            get { return _IsSelectedRow; }
            set
            {
                if (_IsSelectedRow == value)
                    return;
                _IsSelectedRow = value;
                this.OnPropertyChanged(nameof(IsSelectedRow));
            }
        }


        public List<string> TransTypes
        {
            get { return _TransTypes; }
            set
            {
                // Collections are compared with object.Equals, which for these types is reference
                // equality. Passing the same collection instance again raises no notification.
                if (object.Equals(_TransTypes, value) == true)
                    return;

                _TransTypes = value;
                this.OnPropertyChanged(nameof(TransTypes));
            }
        }
        public string SelectedTransType
        {
            get { return _SelectedTransType; }
            set
            {
                // string.Equals compares values ordinally, so re-selecting the same TransType
                // raises no notification.
                if (string.Equals(_SelectedTransType, value))
                    return;

                _SelectedTransType = value;
                this.OnPropertyChanged(nameof(SelectedTransType));
            }
        }

        public ObservableCollection<MultiLU_ItemData> BluItems
        {
            get { return _BluItems; }
            set
            {
                if (object.Equals(_BluItems, value) == true)
                    return;

                _BluItems = value;
                this.OnPropertyChanged(nameof(BluItems));
            }
        }

        public ObservableCollection<MultiLU_ItemData> SelectedBluItems
        {
            get { return _SelectedBluItems; }
            set
            {
                if (object.Equals(_SelectedBluItems, value) == true)
                    return;

                _SelectedBluItems = value;
                this.OnPropertyChanged(nameof(SelectedBluItems));
            }
        }





        public BluUploadWin bluwin
        {
            get { return _win; }
            set
            {
                if (object.Equals(_win, value) == true)
                    return;

                _win = value;
                this.OnPropertyChanged(nameof(bluwin));
            }
        }


        public ObservableCollection<BasketItemData> NormalBasketItems
        {
            get { return _MasterItems; }
            set
            {
                if (object.Equals(_MasterItems, value) == true)
                    return;

                _MasterItems = value;
                this.OnPropertyChanged(nameof(NormalBasketItems));
            }
        }

        public ObservableCollection<BasketItemData> SelectedBasketItems
        {
            get { return _SelectedMasterItems; }
            set
            {
                if (object.Equals(_SelectedMasterItems, value) == true)
                    return;

                _SelectedMasterItems = value;
                this.OnPropertyChanged(nameof(SelectedBasketItems));
            }
        }

        public BasketOrderWindow basketwin
        {
            get { return _BasketWin; }
            set
            {
                if (object.Equals(_BasketWin, value) == true)
                    return;

                _BasketWin = value;
                this.OnPropertyChanged(nameof(basketwin));
            }
        }
        public RelayCommand? cmdUpdateClientTranstype
        {
            get { return _cmdUpdateClientTranstype; }
            set
            {
                if (object.Equals(_cmdUpdateClientTranstype, value) == true)
                    return;

                _cmdUpdateClientTranstype = value;
                this.OnPropertyChanged(nameof(cmdUpdateClientTranstype));
            }
        }
        public RelayCommand? cmdModifyClient
        {
            get { return _cmdModifyClient; }
            set
            {
                if (object.Equals(_cmdModifyClient, value) == true)
                    return;

                _cmdModifyClient = value;
                this.OnPropertyChanged(nameof(cmdModifyClient));
            }
        }
        public RelayCommand? cmdModifyOrderSide
        {
            get { return _cmdModifyOrderSide; }
            set
            {
                if (object.Equals(_cmdModifyOrderSide, value) == true)
                    return;

                _cmdModifyOrderSide = value;
                this.OnPropertyChanged(nameof(cmdModifyOrderSide));
            }
        }
        /// <summary>
        /// Set only by the two collection Init overloads. UpdateClientTranstype reads it to choose
        /// the upload branch or the basket branch.
        /// </summary>
        public bool IsBluUpload
        {
            get { return _IsBluUpload; }
            set
            {
                if (_IsBluUpload == value)
                    return;
                _IsBluUpload = value;
                this.OnPropertyChanged(nameof(IsBluUpload));
            }
        }
        #endregion
    }
}
