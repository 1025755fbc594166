using SyreVex;
using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;


namespace SyvaDex
{
    /// <summary>
    /// One row of the multi-line order popup. For an ANY-exchange line it keeps separate NSE and
    /// BSE prices and disclosed quantities.
    /// </summary>
    public sealed class mulPlaceLineItem : ObservableObject
    {
        /// <summary>
        /// Static, so every line item shares the last window passed to SetMwRef. qtyToPlc and
        /// CalcNsebseQty use it without a null check, so it must be set before either runs.
        /// </summary>
        private static PlacelineProWin mWinRef;
        private bool bChk;
        private bool bIsBuyBlock;
        private string _dscqty = "";
        private string _dscqty_bse = "";
        private string _ordPrc = "";
        private string _bsePrc = "";
        private LineBookItem b_lineItem;
        private string strTrdSym;
        public MarketWatchItem nseScripInfo;
        public MarketWatchItem bseScripInfo;
        public MarketWatchItem undScripInfo;
        private string bluid;
        private string qtyPlc;
        private string _trigPrc;
        private ObservableCollection<string> _srcOrdTyps;
        private string _selOrdTyp;
        private ObservableCollection<string> _srcCustFrm;
        private string _selPrCode = string.Empty;
        public string BseSelectedDuration;
        private string strFmtNseBse;
        public string NSEQty;
        public string BSEQty;
        private bool _bIsAnyExch;
        private bool _bUnderTanTea;
        private bool _bPriceEnbld = true;
        private string _strErrMsg;
        public mulPlaceLineItem(LineBookItem lineItem, MarketWatchItem scripInfoNse, bool bIsBuyBlock, bool init_chkd)
        {
            // Runs first. When init_chkd is true, the setter already calls RecalculateData on any
            // registered window before the other fields are set.
            bChecked = init_chkd;
            this.bIsBuyBlock = bIsBuyBlock;
            this.lineItem = lineItem;
            string blId = lineItem.BasketOrdId;
            // Only the part after the first 8 characters is kept. For example, "ABCDEFGH123"
            // becomes "123". Ids of 8 characters or fewer stay whole.
            if (lineItem.BasketOrdId.Length > 8)
            {
                blId = lineItem.BasketOrdId.Remove(0, 8);
            }
            // A sub-line id above zero gives "123.4.2". Otherwise a line id above zero gives
            // "123.4". Otherwise the basket part stands alone.
            if (GeneralConvertor.GetLongValue(lineItem.SubLineOrdId) > 0)
            {
                blId = blId + "."+ lineItem.LineOrdId + "."+ lineItem.SubLineOrdId;
            }
            else if (GeneralConvertor.GetLongValue(lineItem.LineOrdId) > 0)
            {
                blId = blId + "."+ lineItem.LineOrdId;
            }
            bluId = blId;
            bIsAnyExch = lineItem.ExchSeg == "ANY" ? true : false;
            bool bIsBuy = lineItem.TransType == "BUY" ? true : false;
            // Both MKT and SL-MKT lines offer only "MKT", so no limit price is ever filled for
            // them.
            if (lineItem.PriceType == "MKT" || lineItem.PriceType == "SL-MKT")
            {
                srcOrdTypes = new ObservableCollection<string>() { "MKT" };
                strSelOrdType = "MKT";
            }
            else if (bIsBuyBlock)
            {
                srcOrdTypes = new ObservableCollection<string>() { "L" };
                strSelOrdType = "L";
            }
            else
            {
                // An SL-LMT line can also switch to L. Every other type offers only L, but the
                // selection still starts as the line's own price type.
                if (lineItem.PriceType == "SL-LMT")
                {
                    srcOrdTypes = new ObservableCollection<string>() { "SL-LMT", "L" };
                }
                else
                {
                    srcOrdTypes = new ObservableCollection<string>() { "L" };
                }
                // Selecting SL-LMT clears both prices and locks price edit. So the default prices
                // below must be assigned after this line.
                strSelOrdType = lineItem.PriceType;
            }
            // Proprietary codes apply only to PCPO lines. An ANY line looks them up with an empty
            // exchange.
            if (lineItem.CustFirm == "PCPO")
            {
                string exchForPro = (lineItem.ExchSeg == "ANY") ? string.Empty : scripInfoNse.Exchange;
                // TAN/TEA accounts get exactly one code, the direct pro code.
                if (lineItem.bIsUnderTan || lineItem.bIsUnderTea)
                {
                    srcCustFirm = new ObservableCollection<string>() { NorenStores.entityStore.GetDealer(exchForPro, lineItem.AccId) };
                    if (srcCustFirm.Count > 0)
                    {
                        selectedPcode = srcCustFirm[0];
                    }
                }
                else
                {
                    srcCustFirm = NorenStores.entityStore.GetDealers(exchForPro);
                    // Preference 2 picks PRO and 3 picks PRO_WC, but only when that code is in
                    // GLOBALS.pCodesDrv. Otherwise the first listed code is used, and an empty
                    // list leaves the selection empty.
                    int iSelCode = NorenStores.settingsStore.GetValue(UFTConstants.SELECTED_PRO_CODE, 0);
                    if (iSelCode == 2 && GLOBALS.pCodesDrv.Contains("PRO"))
                    {
                        selectedPcode = "PRO";
                    }
                    else if (iSelCode == 3 && GLOBALS.pCodesDrv.Contains("PRO_WC"))
                    {
                        selectedPcode = "PRO_WC";
                    }
                    else if (srcCustFirm.Count > 0)
                    {
                        selectedPcode = srcCustFirm[0];
                    }
                }
            }
            // An ANY line needs a scrip for each exchange. The passed scrip is reused for the
            // exchange it already belongs to.
            if (bIsAnyExch)
            {
                // trdSymbol set in constructor
                if (bIsBuyBlock)
                {
                    // For buy block the NSE side must be an OPTCUR instrument and is found by
                    // symbol. The BSE side uses the unique key of lineItem's own scrip.
                    nseScripInfo = scripInfoNse.Exchange == "NSE" && scripInfoNse.InstrumentName == "OPTCUR" ? scripInfoNse :
                ScripsStore.GetDerivative("NSE", "OPTCUR", scripInfoNse.ScripInfo.SymbolName, null, null, null, false);
                    bseScripInfo = scripInfoNse.Exchange == "BSE" ? scripInfoNse :
                ScripsStore.GetPeerOnExch(lineItem.ScripInfo.ScripInfo.UniqueKey, "BSE");
                }
                else
                {
                    nseScripInfo = scripInfoNse.Exchange == "NSE" ? scripInfoNse : ScripsStore.GetPeerOnExch(scripInfoNse.ScripInfo.UniqueKey, "NSE");
                    bseScripInfo = scripInfoNse.Exchange == "BSE" ? scripInfoNse : ScripsStore.GetPeerOnExch(scripInfoNse.ScripInfo.UniqueKey, "BSE");
                }
                bool bRet = false;
                string price_str = string.Empty;
                string priceBse_str = string.Empty;
                DataValidator.ValidateOrdPrice(lineItem, ref bRet, ref price_str, nseScripInfo, bIsBuy);
                // Reset so the BSE call starts from the same state as the NSE call.
                bRet = false;
                DataValidator.ValidateOrdPrice(lineItem, ref bRet, ref priceBse_str, bseScripInfo, bIsBuy);
                // Defaults are filled only when L is offered. A zero or unparsable price leaves
                // the field empty.
                if (srcOrdTypes.Contains("L"))
                {
                    if (GeneralConvertor.GetDoubleValue(price_str) != 0)
                    {
                        ordPrice = price_str;
                    }
                    if (GeneralConvertor.GetDoubleValue(priceBse_str) != 0)
                    {
                        bsePrice = priceBse_str;
                    }
                }
            }
            else
            {
                bool bRet = false;
                string price_str = string.Empty;
                DataValidator.ValidateOrdPrice(lineItem, ref bRet, ref price_str, scripInfoNse, bIsBuy);
                // With a non-zero default price, an SL-LMT line is switched to L. That re-enables
                // price edit, and the price is set afterwards so it is not cleared.
                if (GeneralConvertor.GetDoubleValue(price_str) != 0)
                {
                    if (srcOrdTypes.Contains("L"))
                    {
                        strSelOrdType = "L";
                    }
                    ordPrice = price_str;
                }
            }
            // Set before any disclosed quantity is assigned, since both discQty setters read it.
            bUnderTanTea = lineItem.bIsUnderTan || lineItem.bIsUnderTea ? true : false;
            // qtyToPlc takes its exchange from this scrip when revalidating the disclosed
            // quantity.
            undScripInfo = scripInfoNse;
            trdSymbol = scripInfoNse.Trading_Symbol;
        }
        //
        // Summary: Sets the value of the mWinRef member of type PlacelineProWin.
        //
        // Parameters:
        //   pw: PlacelineProWin window object to refer to from the line items
        public static void SetMwRef(PlacelineProWin pw)
        {
            mWinRef = pw;
        }

        //
        // Summary: Gets or sets the value that indicates whether this instance is checked or not
        //
        // Remarks:
        //     The underlying member for the property is System.Boolean
        public bool bChecked
        {
            get { return bChk; }
            set
            {
                if (bChk != value)
                {
                    bChk = value;
                    OnPropertyChanged("bChecked");
                    // Unchecking clears the quantity, which also clears the error and the
                    // disclosed quantity.
                    if (!bChk)
                    {
                        qtyToPlc = string.Empty;
                    }
                    mWinRef?.MyVm.RefreshLineQty();
                }
            }
        }

        //
        // Summary: Gets or sets the value of line book item of SyvaDex.UFT_Stores.LineBookItem
        //
        // Remarks:
        //     Underlying this is b_lineItem of type SyvaDex.UFT_Stores.LineBookItem
        public LineBookItem lineItem
        {
            get { return b_lineItem; }
            set
            {
                if (!object.Equals(b_lineItem, value))
                {
                    b_lineItem = value;
                    OnPropertyChanged("lineItem");
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the trading symbol of the instrument traded in this line
        //
        // Remarks:
        //     Underlying this is strTrdSym of type string
        public string trdSymbol
        {
            get { return strTrdSym; }
            set
            {
                if (strTrdSym != value)
                {
                    strTrdSym = value;
                    OnPropertyChanged("trdSymbol");
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the id of the line
        //
        // Remarks:
        //     Underlying this is bluid of type string
        public string bluId
        {
            get { return bluid; }
            set
            {
                if (bluid != value)
                {
                    bluid = value;
                    OnPropertyChanged("bluId");
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the quantity of this line to be placed
        //
        // Remarks:
        //     Underlying this is qtyPlc of type string
        public string qtyToPlc
        {
            get { return qtyPlc; }
            set
            {
                if (qtyPlc != value)
                {
                    qtyPlc = value;
                    OnPropertyChanged("qtyToPlc");
                    // Any quantity change drops the previous error for this line.
                    strErr = string.Empty;
                    // Buy block and pre-AMO lines never carry a disclosed quantity.
                    if (!bIsBuyBlock && !mWinRef.MyVm.IsPreAMO)
                    {
                        discQty = DataValidator.ReValidateDiscQty(qtyPlc, undScripInfo.Exchange, discQty, mWinRef.MyVm.SelectedOrderDur, lineItem.TransType);
                    }
                    else
                    {
                        discQty = string.Empty;
                    }
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the disclosed quantity for this line
        //
        // Remarks:
        //     Underlying this is _dscqty of type string
        public string discQty
        {
            get { return _dscqty; }
            set
            {
                if (_dscqty != value)
                {
                    // Buy block and TAN/TEA lines force the value to empty. The change is still
                    // raised, so a bound field shows the empty value again instead of what was
                    // typed.
                    if (bIsBuyBlock || true == bUnderTanTea)
                    {
                        _dscqty = "";
                        OnPropertyChanged("discQty");
                    }
                    else
                    {
                        _dscqty = value;
                        OnPropertyChanged("discQty");
                    }
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the disclosed quantity for this line
        //
        // Remarks:
        //     Underlying this is _dscqty_bse of type string
        public string bseDiscQty
        {
            get { return _dscqty_bse; }
            set
            {
                if (_dscqty_bse != value)
                {
                    // Same rule as discQty. A non-ANY line also never keeps a BSE disclosed
                    // quantity.
                    if (bIsBuyBlock || true == bUnderTanTea || !bIsAnyExch)
                    {
                        _dscqty_bse = "";
                        OnPropertyChanged("bseDiscQty");
                    }
                    else
                    {
                        _dscqty_bse = value;
                        OnPropertyChanged("bseDiscQty");
                    }
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the order price to be sent for while placing order for this line
        //
        // Remarks:
        //     Underlying this is _ordPrc of type string
        public string ordPrice
        {
            get { return _ordPrc; }
            set
            {
                if (_ordPrc != value)
                {
                    _ordPrc = value;
                    OnPropertyChanged("ordPrice");
                }
            }
        }
        public string bsePrice
        {
            get { return _bsePrc; }
            set
            {
                if (_bsePrc != value)
                {
                    _bsePrc = value;
                    OnPropertyChanged("bsePrice");
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the trigger price to be sent for while placing order for this line
        //
        // Remarks:
        //     This will be updated only when required  i.e when the trigger price is mandatory SL ORDER types
        public string trigPrice
        {
            get { return _trigPrc; }
            set
            {
                if (_trigPrc != value)
                {
                    _trigPrc = value;
                    OnPropertyChanged("trigPrice");
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the list of possible order types for this line
        //
        public ObservableCollection<string> srcOrdTypes   // "L", "MKT", "SL-LMT", "SL-MKT"
        {
            get { return _srcOrdTyps; }
            set
            {
                if (!object.Equals(_srcOrdTyps, value))
                {
                    _srcOrdTyps = value;
                    OnPropertyChanged("srcOrdTypes");
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating the selected price type of this line
        //
        // Remarks:
        //     Underlying this member is _selOrdTyp. This is type of the member is string.
        public string strSelOrdType
        {
            get { return _selOrdTyp; }
            set
            {
                if (_selOrdTyp != value)
                {
                    _selOrdTyp = value;
                    OnPropertyChanged("strSelOrdType");
                    // SL-LMT sends no limit price, so both prices are cleared and locked. Any
                    // other type unlocks them.
                    if (_selOrdTyp == "SL-LMT")
                    {
                        ordPrice = string.Empty;
                        bsePrice = string.Empty;
                        bEnblPriceEdit = false;
                    }
                    else
                    {
                        bEnblPriceEdit = true;
                    }
                }
            }
        }

        //
        // Summary: Gets or sets the list of items of possible customer firm for this line based on exch, pan and account
        //
        // Remarks:
        //     Underlying this is _srcCustFrm of type ObservableCollection<string>
        public ObservableCollection<string> srcCustFirm
        {
            get { return _srcCustFrm; }
            set
            {
                if (!object.Equals(_srcCustFrm, value))
                {
                    _srcCustFrm = value;
                    OnPropertyChanged("srcCustFirm");
                }
            }
        }

        //
        // Summary: Gets or sets the selected item of possible customer firm for this line based on exch, pan and account
        //
        // Remarks:
        //     Underlying this is _selPrCode of type string
        public string selectedPcode
        {
            get { return _selPrCode; }
            set
            {
                if (_selPrCode != value)
                {
                    _selPrCode = value;
                    OnPropertyChanged("selectedPcode");
                }
            }
        }
        /// <summary>
        /// Display text joining the two split quantities, filled by CalcNsebseQty.
        /// </summary>
        public string nsebseQty
        {
            get { return strFmtNseBse; }
            set
            {
                if (strFmtNseBse != value)
                {
                    strFmtNseBse = value;
                    OnPropertyChanged("nsebseQty");
                }
            }
        }
        //
        // Summary: Function to update calculate NSE and BSE quantities for line place order
        //
        public void CalcNsebseQty()
        {
            // For example, NSEQty "30" and BSEQty "20" give "30/20".
            nsebseQty = NSEQty + "/" + BSEQty;
            if (!bIsBuyBlock && !mWinRef.MyVm.IsPreAMO && false == bUnderTanTea)
            {
                // NSE is revalidated against the window's order duration, BSE against BseSelectedDuration.
                discQty = DataValidator.ReValidateDiscQty(NSEQty, "NSE", discQty, mWinRef.MyVm.SelectedOrderDur, lineItem.TransType);
                bseDiscQty = DataValidator.ReValidateDiscQty(BSEQty, "BSE", bseDiscQty, BseSelectedDuration, lineItem.TransType);
                // Checked after revalidation, so an exchange with no quantity always ends up with
                // an empty disclosed quantity.
                if (GeneralConvertor.GetLongValue(NSEQty) <= 0)
                {
                    discQty = string.Empty;
                }
                if (GeneralConvertor.GetLongValue(BSEQty) <= 0)
                {
                    bseDiscQty = string.Empty;
                }
            }
            else
            {
                discQty = string.Empty;
                bseDiscQty = string.Empty;
            }
        }

        //
        // Summary: Gets or sets the value indicating whether the scrip in this line is any exchange or not
        public bool bIsAnyExch
        {
            get { return _bIsAnyExch; }
            set
            {
                if (_bIsAnyExch != value)
                {
                    _bIsAnyExch = value;
                    OnPropertyChanged("bIsAnyExch");
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating whether the account is under TAN or TEA
        //
        //
        public bool bUnderTanTea
        {
            get { return _bUnderTanTea; }
            set
            {
                if (_bUnderTanTea != value)
                {
                    _bUnderTanTea = value;
                    OnPropertyChanged("bUnderTanTea");
                }
            }
        }

        //
        // Summary: Gets or sets the value indicating whether the price can be edited or not
        //
        public bool bEnblPriceEdit
        {
            get { return _bPriceEnbld; }
            set
            {
                if (_bPriceEnbld != value)
                {
                    _bPriceEnbld = value;
                    OnPropertyChanged("bEnblPriceEdit");
                }
            }
        }

        //
        // Summary: Gets or sets the value of the string that contain the error for this line
        //
        public string strErr
        {
            get { return _strErrMsg; }
            set
            {
                if (_strErrMsg != value)
                {
                    _strErrMsg = value;
                    OnPropertyChanged("strErr");
                }
            }
        }
    }
}
