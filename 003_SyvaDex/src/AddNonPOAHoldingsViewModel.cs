/*
 * View model for the non-POA holdings form. The constructor builds the segment, product, mode and
 * collateral lists from NorenStores.userData and picks defaults while no window is attached yet.
 * LoadAddHoldingsViewAction must run before ClearFields, Validate, AddHoldings or
 * SetViewModelByObject, because those reach the window's search boxes without a null check.
 * Changing the segment or bSymSearch reconfigures the scrip search box. A selection in that box
 * flows through LoadSearchBox into LoadContractDetails, which copies the ISIN and key or token.
 * The add command validates the form, builds an OmsProtos.NonPoaHoldings message, sends it through
 * ReqBroker and then clears the form.
 */
using MilaBex;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using MarketWatchItem = SyvaDex.UFT_Stores.MarketWatchItem;


namespace SyvaDex
{
    internal sealed class AddNonPOAHoldingsViewModel : BaseWinViewModel
    {
        ICommand clickAddHoldings;
        List<string> modeList;
        int selectedMode;
        /// <summary>
        /// The window passes this delegate to the scrip search box as its selection callback. The
        /// constructor points it at ScripSearchBox_SelectedItemChanged.
        /// </summary>
        public System.Action LoadSearchBox;
        List<string> productList;
        string selectedProduct;
        string currentUniqueKey;
        string totalQty;
        string curToken;
        string curIsin;
        string t1Qty;
        /// <summary>
        /// Values offered for the collateral choice; only "Yes" enables the collateral quantity.
        /// </summary>
        public static string[] CollateralIndicators = ["Yes", "No"];
        List<string> exchSegList;
        string exchSeg;
        /// <summary>
        /// Null until LoadAddHoldingsViewAction is called. The segment and bSymSearch setters skip
        /// search-box work while it is null.
        /// </summary>
        AddNonPOAHoldings? objAddNonPOAHoldings;
        double uploadPrice;
        /// <summary>
        /// Client mode is the default until OnShowWindow receives a pro/client flag.
        /// </summary>
        bool isCli = true;
        bool isPro;
        string dpAccID;
        string exch_pcode = string.Empty;
        bool isCollateral;
        /// <summary>
        /// Source list for ModeList.
        /// </summary>
        public static string[] ModifyHoldingInds = ["CustomModify", "CustomModifyFreeze", "CustomModifyUnFreeze"];
        List<string> collateralIndList;
        string selectedCollateralInd;
        bool bEnableCollateralQty;
        /// <summary>
        /// Public backing field for bSymSearch. Writing it directly skips both the change
        /// notification and the search-box update.
        /// </summary>
        public bool bSymSearchEnabled = true;
        public AddNonPOAHoldingsViewModel()
        {
            IsCollateral = false;

            cmdClickAddHoldings = new RelayCommand(BtnAddHoldings_click);
            // Copies the user's segments into a new list, so changes here do not alter userData.
            ExchSegList = new List<string>(NorenStores.userData.UserExchSegs);


            // If there is at least one segment, CM is chosen whether or not it is in the list. No
            // window is attached yet, so only the value is stored and notified.
            if (ExchSegList.Count > 0)
                SelectedExchSeg = GenConstants.strCM;

            // Product list
            ProductList = new List<string>();
            ModeList = new List<string>(ModifyHoldingInds);
            CollateralIndList = new List<string>(CollateralIndicators);            
            // Collateral is added before cash, each only if the user holds that product. For
            // example, a user with both gets [Collateral, Cash], and Collateral is selected.
            if (NorenStores.userData.UserProducts.Contains(ExchProd_Data.ConvertProduct(GenConstants.strProdCollateral, NorenConstants.UFTDataForm.Coll)))
            {
                ProductList.Add(ExchProd_Data.ConvertProduct(GenConstants.strProdCollateral, NorenConstants.UFTDataForm.Coll));
            }
            if (NorenStores.userData.UserProducts.Contains(ExchProd_Data.ConvertProduct(GenConstants.strProdCash, NorenConstants.UFTDataForm.Coll)))
            {
                ProductList.Add(ExchProd_Data.ConvertProduct(GenConstants.strProdCash, NorenConstants.UFTDataForm.Coll));
            }
            if (ProductList.Count > 0)
            {
                this.SelectedProduct = ProductList[0];
            }
            // Assigned last, after the lists exist, so the callback the window registers reads a
            // fully built view model.
            this.LoadSearchBox = ScripSearchBox_SelectedItemChanged;
        }

        public ICommand cmdClickAddHoldings
        {
            get { return clickAddHoldings; }
            // Like the other setters, this returns early on an unchanged value, so bindings get no
            // redundant notification.
            set { if (object.Equals(clickAddHoldings, value)) return; clickAddHoldings = value; OnPropertyChanged("cmdClickAddHoldings"); }
        }
        public List<string> ModeList
        {
            get { return modeList; }
            set { if (object.Equals(modeList, value)) return; modeList = value; OnPropertyChanged("ModeList"); }
        }
        public int SelectedMode
        {
            get { return selectedMode; }
            set
            {
                if (selectedMode == value) return;
                selectedMode = value;
                OnPropertyChanged("SelectedMode");
            }
        }
        public List<string> ProductList
        {
            get { return productList; }
            set { if (object.Equals(productList, value)) return; productList = value; OnPropertyChanged("ProductList"); }
        }
        public string SelectedProduct
        {
            get { return selectedProduct; }
            set
            {
                if (string.Equals(selectedProduct, value)) return;
                selectedProduct = value; 
                OnPropertyChanged("SelectedProduct");

            }
        }

        public string CurrentUniqueKey
        {
            get { return currentUniqueKey; }
            set { if (string.Equals(currentUniqueKey, value)) return; currentUniqueKey = value; OnPropertyChanged("CurrentUniqueKey"); }

        }
        public string TotalQty
        {
            get { return totalQty; }
            set
            {
                if (string.Equals(totalQty, value)) return;
                totalQty = value;
                OnPropertyChanged("TotalQty");
            }
        }
        public string CurrentToken
        {
            get { return curToken; }
            set { if (string.Equals(curToken, value)) return; curToken = value; OnPropertyChanged("CurrentToken"); }
        }

        public string CurIsin
        {
            get { return curIsin; }
            set
            {
                if (string.Equals(curIsin, value)) return;
                curIsin = value; 
                OnPropertyChanged("CurIsin");
            }
        }
        public string T1Qty
        {
            get { return t1Qty; }
            set
            {
                if (string.Equals(t1Qty, value)) return;
                t1Qty = value; OnPropertyChanged("T1Qty");
            }
        }
        public List<string> ExchSegList
        {
            get { return exchSegList; }
            set { if (object.Equals(exchSegList, value)) return; exchSegList = value; OnPropertyChanged("ExchSegList"); }
        }
        /// <summary>
        /// Private store for SelectedExchSeg. It also notifies cmbModifyTypes, so anything bound to
        /// that name refreshes when the segment changes.
        /// </summary>
        string SelectedExchSeg_
        {
            get { return exchSeg; }
            set
            {
                if (string.Equals(exchSeg, value)) return;
                exchSeg = value; 
                OnPropertyChanged("SelectedExchSeg");
                OnPropertyChanged("cmbModifyTypes");

            }
        }
        public double UploadPrice { get { return uploadPrice; } set { if (uploadPrice == value) return; uploadPrice = value; OnPropertyChanged("UploadPrice"); } }

        
        public bool IsCli { get { return isCli; } set { if (isCli == value) return; isCli = value; OnPropertyChanged("IsCli"); } }
        public bool IsPro { get { return isPro; } set { if (isPro == value) return; isPro = value; OnPropertyChanged("IsPro"); } }
        public string DpAccID { get { return dpAccID; } set { if (string.Equals(dpAccID, value)) return; dpAccID = value; OnPropertyChanged("DpAccID"); } }
        public string Exch_Pcode { get { return exch_pcode; } set { if (string.Equals(exch_pcode, value)) return; exch_pcode = value; OnPropertyChanged("Exch_Pcode"); } }

        public bool IsCollateral { get { return isCollateral; } set { if (isCollateral == value) return; isCollateral = value; OnPropertyChanged("IsCollateral"); } }
        public List<string> CollateralIndList { get { return collateralIndList; } set { if (object.Equals(collateralIndList, value)) return; collateralIndList = value; OnPropertyChanged("CollateralIndList"); } }
        /// <summary>
        /// Private store that also notifies CollateralIndStatus alongside SelectedCollateralInd.
        /// </summary>
        string SelectedCollateralInd_ { get { return selectedCollateralInd; } set { if (string.Equals(selectedCollateralInd, value)) return; selectedCollateralInd = value; OnPropertyChanged("SelectedCollateralInd"); OnPropertyChanged("CollateralIndStatus"); } }

        /// <summary>
        /// Setting "Yes" enables the collateral quantity; any other value, including null, disables
        /// it.
        /// </summary>
        public string SelectedCollateralInd { get { return SelectedCollateralInd_; }
            set {
                if (string.Equals(SelectedCollateralInd, value)) return;
                SelectedCollateralInd_ = value;
                    if (SelectedCollateralInd_ == "Yes")
                    {
                        IsEnabledCollateralQty = true;
                    }
                    else
                    {
                        IsEnabledCollateralQty = false;
                    }

                OnPropertyChanged("SelectedCollateralInd");
            }
        }

        public bool IsEnabledCollateralQty { get { return bEnableCollateralQty; } set { if (bEnableCollateralQty == value) return; bEnableCollateralQty = value; OnPropertyChanged("IsEnabledCollateralQty"); } }
        
        /// <summary>
        /// A null value is not stored, but the notification is still raised so the bound combo
        /// re-reads the current value.
        /// </summary>
        public string SelectedExchSeg
        {
            get
            {
                return SelectedExchSeg_;
            }
            set
            {
                if (string.Equals(SelectedExchSeg, value)) return;
                if (value is not null)
                {
                    SelectedExchSeg_ = value;

                    // Refresh Scrip Search box
                    if (SelectedExchSeg_ == GenConstants.strCM)
                    {
                        if (objAddNonPOAHoldings != null)
                        {

                            objAddNonPOAHoldings.scripSearchBox.SetExchangeFilter(NorenStores.userData.GetExchListByPE(GenConstants.strCM));
                            // Temporary to allow only search prefence find and name and symbol
                            objAddNonPOAHoldings.scripSearchBox.SetSearchKey("ScripSearchBoxFav");
                            if (bSymSearch)
                                objAddNonPOAHoldings.scripSearchBox.SetUniqueKeySearch(true);
                            else
                                objAddNonPOAHoldings.scripSearchBox.ShowDefaultColumns();

                            // Reset Filter after applying cash filter
                            objAddNonPOAHoldings.scripSearchBox.ResetWatchScrip();
                            // The filter is applied again after ResetWatchScrip. The exchange list
                            // is looked up by segment, which here is the CM segment.
                            objAddNonPOAHoldings.scripSearchBox.SetExchangeFilter(NorenStores.userData.GetExchListByPE(SelectedExchSeg_));
                        }



                    }
                    else
                    {
                        // No Scrip Search Needed for FO so clear the search box and refresh it
                        if (objAddNonPOAHoldings != null)
                        {
                            // Other segments clear the search key and set the raw segment string
                            // as the filter, not an exchange list looked up by segment.
                            objAddNonPOAHoldings.scripSearchBox.SetSearchKey(string.Empty);
                            if (bSymSearch)
                                objAddNonPOAHoldings.scripSearchBox.SetUniqueKeySearch(false);
                            else
                                objAddNonPOAHoldings.scripSearchBox.ShowDefaultColumns();
                            // Reset Filter after applying cash filter
                            objAddNonPOAHoldings.scripSearchBox.ResetWatchScrip();
                            objAddNonPOAHoldings.scripSearchBox.SetExchangeFilter(SelectedExchSeg_);
                        }
                    }
                }
                OnPropertyChanged("SelectedExchSeg");
            }
        }
        /// <summary>
        /// Changing this resets the scrip. Unique-key search is turned on only when the segment is
        /// CM; otherwise the box shows its default columns.
        /// </summary>
        public bool bSymSearch
        {
            get
            {
                return bSymSearchEnabled;
            }
            set
            {
                if (bSymSearchEnabled == value)
                    return;
                bSymSearchEnabled = value;
                OnPropertyChanged("bSymSearch");
                if (objAddNonPOAHoldings != null)
                {
                    objAddNonPOAHoldings.scripSearchBox.ResetWatchScrip();
                    if (bSymSearchEnabled)
                        objAddNonPOAHoldings.scripSearchBox.SetUniqueKeySearch(SelectedExchSeg == GenConstants.strCM ? true : false);
                    else
                        objAddNonPOAHoldings.scripSearchBox.ShowDefaultColumns();
                }
            }
        }
        /// <summary>
        /// Stores the window whose search boxes the rest of this class reads. It must be called
        /// before any method that uses them.
        /// </summary>
        public void LoadAddHoldingsViewAction(AddNonPOAHoldings addPOAHoldings)
        {
            objAddNonPOAHoldings = addPOAHoldings;
        }

        /// <summary>
        /// Always copies the ISIN from the selected item. CM stores the scrip's unique key and
        /// other segments store the item's token, which is what Validate later checks. Without a
        /// selected item or scrip info, nothing changes.
        /// </summary>
        void LoadContractDetails()
        {
            if (objAddNonPOAHoldings != null)
            {                
                MarketWatchItem? curItem = objAddNonPOAHoldings.scripSearchBox.GetSelectedItem();
                if (curItem != null && curItem.ScripInfo is not null)
                {
                    CurIsin = curItem.ScripInfo.Isin;
                    if (SelectedExchSeg == GenConstants.strCM)
                        CurrentUniqueKey = curItem.ScripInfo.UniqueKey;
                    else
                        CurrentToken = curItem.Token;
                }
            }
        }
        /// <summary>
        /// Returns without sending if validation fails. Any exception is shown as an error message
        /// and the fields are kept.
        /// </summary>
        void AddHoldings()
        {
            if (!Validate())
                return;
            try
            {
                var objpoaItem = new OmsProtos.NonPoaHoldings();
                // The account comes from the selected client in client mode or from Exch_Pcode in
                // pro mode. If neither flag is set, AcctId is left unset.
                if (IsCli)
                    objpoaItem.AcctId = objAddNonPOAHoldings.clientSearchBox.__getSelectedViewId();
                else if (IsPro)
                    objpoaItem.AcctId = Exch_Pcode;

                // The product is converted from the collateral display form used in ProductList to
                // the trading form the message carries.
                objpoaItem.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Trad);
                // Non-numeric quantity text throws here and is reported by the catch block.
                objpoaItem.TotalQty = System.Convert.ToDouble(TotalQty);
                // The price is converted from rupees to paisa by PriceConvertor with a factor of
                // 100.
                objpoaItem.UploadPrice = PriceConvertor.lConvertRupeesToPaisa(UploadPrice, 100); ;

                objpoaItem.DpAcctNum = DpAccID;
                objpoaItem.T1Qty = T1Qty;

                objpoaItem.Isin = CurIsin;
               
                ReqBroker.SendAddNonPoAHoldings(objpoaItem);
                // Success is logged only after the send call returns without an exception.
                UFT_Helper.ShowLogMessage("NonPOA Holdings", "RecordProcessedSuccess", NorenConstants.LogMsgType.Security);

                ClearFields();

            }
            catch (System.Exception ex)
            {
                UFT_Helper.ShowMessageBox((System.Windows.Window)objAddNonPOAHoldings, "Err_Info", ex.Message, NorenConstants.IconType.MessageBoxError);
            }
        }

        /// <summary>
        /// Resets the segment to the first list entry, which need not be CM, so the search box is
        /// reconfigured through the segment setter. Both quantity fields go back to
        /// GenStrings.LStrQty and the product returns to the first list entry.
        /// </summary>
        public void ClearFields()
        {
            if (ExchSegList.Count > 0)
                SelectedExchSeg = ExchSegList[0];

            // Uses the window without a null check, so it must be attached first.
            objAddNonPOAHoldings.scripSearchBox.ResetWatchScrip();
            objAddNonPOAHoldings.scripSearchBox.SetSearchEnabled(true);
            TotalQty = GenStrings.LStrQty;
            UploadPrice = 0;
            CurIsin = null;
            if (ProductList.Count > 0)
                SelectedProduct = ProductList[0];
            DpAccID = null;
            T1Qty = GenStrings.LStrQty;
        }

         /// <summary>
         /// Checks run in order, and the first failure shows its message and returns false: client
         /// selection, pro account code, scrip and key for the segment, then DP account.
         /// </summary>
         bool Validate()
        {
           
            if (IsCli)
            {
                // Dummy call for chk of client
                if (!objAddNonPOAHoldings.clientSearchBox.ValidateSelection((System.Windows.Window)objAddNonPOAHoldings))
                    return false;
            }
            // In pro mode an account code is required.
            if (IsPro && string.IsNullOrEmpty(Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox((System.Windows.Window)objAddNonPOAHoldings, "Err_Info", "EnterUserID", NorenConstants.IconType.MessageBoxError);
                return false;
            }
            // CM requires a symbol and a unique key. Other segments require a scrip and a token,
            // matching what LoadContractDetails stores for each case.
            if (SelectedExchSeg == GenConstants.strCM)
            {
                if (!objAddNonPOAHoldings.scripSearchBox.Validate((System.Windows.Window)objAddNonPOAHoldings, "Symbol"))
                    return false;
                if (string.IsNullOrEmpty(CurrentUniqueKey) || string.IsNullOrWhiteSpace(CurrentUniqueKey))
                {
                    // The search box is reset so the user must pick the scrip again.
                    objAddNonPOAHoldings.scripSearchBox.ResetWatchScrip();
                    UFT_Helper.ShowMessageBox((System.Windows.Window)objAddNonPOAHoldings, "Err_Info", "Symbol", NorenConstants.IconType.MessageBoxError);
                    return false;
                }
            }
            else
            {
                // Dummy call for chk of scrip
                if (!objAddNonPOAHoldings.scripSearchBox.Validate((System.Windows.Window)objAddNonPOAHoldings, GenStrings.Scrip))
                    return false;
                if (string.IsNullOrEmpty(CurrentToken) || string.IsNullOrWhiteSpace(CurrentToken))
                {
                    objAddNonPOAHoldings.scripSearchBox.ResetWatchScrip();
                    UFT_Helper.ShowMessageBox((System.Windows.Window)objAddNonPOAHoldings, "Err_Info", GenStrings.Scrip, NorenConstants.IconType.MessageBoxError);
                    return false;
                }
            }
            // The DP account is required for every segment and mode.
            if (string.IsNullOrWhiteSpace(DpAccID))
            {
                UFT_Helper.ShowMessageBox((System.Windows.Window)objAddNonPOAHoldings, "Err_Info", GenStrings.LStrDPAccID, NorenConstants.IconType.MessageBoxError);
                
                return false;
            }
            return true;
        }
        /// <summary>
        /// The segment is set first because its setter resets the search box; the scrip is placed
        /// afterwards and LoadContractDetails then reads it back.
        /// </summary>
        public void SetViewModelByObject(string strExchSeg, MarketWatchItem objMarketWatchItem)
        {
            SelectedExchSeg = strExchSeg;

            objAddNonPOAHoldings.scripSearchBox.SetScrip(objMarketWatchItem, true);

            LoadContractDetails();
        }
        /// <summary>
        /// Runs through cmdClickAddHoldings when the add button is pressed.
        /// </summary>
        void BtnAddHoldings_click()
        {
           
            this.AddHoldings();
            return;
        }
        /// <summary>
        /// Called through LoadSearchBox whenever the scrip search box selection changes.
        /// </summary>
        void ScripSearchBox_SelectedItemChanged()
        {
            LoadContractDetails();
        }
    }
}
