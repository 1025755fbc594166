/*
 * Backs the dialog that converts one holding's quantity for an account and symbol. It validates
 * the chosen HoldingsItem, fills a label and an availability flag for each non-zero quantity kind,
 * and on the convert command sends a Holdings request built from the selected kind. The window
 * calls PrepareToShow before showing. That call stores the window, holding and conversion mode,
 * resets all flags through PrepareLabel, then fills labels through SetLbltext, and
 * PrepareCheckboxCaption runs after the window is shown. The is-flags record which options exist,
 * while the chk-flags record which one is picked and are read by Convert, which then closes the
 * window.
 */
using MilaBex;
using SyreVex;
using System;
using System.Windows;

namespace SyvaDex
{
    public sealed class ConvertT0NrmlViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Owning window, stored by PrepareToShow. SetLbltext and Convert close it and
        /// PrepareCheckboxCaption reads its radio buttons, so all three need PrepareToShow to have
        /// run first.
        /// </summary>
        ConvertT0NrmlWindow win;
        string _winTitle;
        /// <summary>
        /// Header texts built by PrepareLabel with a prefix, e.g. "Account :" followed by the
        /// holding's account id.
        /// </summary>
        string _strAcctId;
        string _strSymb;
        /// <summary>
        /// Text for each quantity option, filled by SetLbltext only when that quantity is non-zero;
        /// PrepareLabel does not clear these.
        /// </summary>
        string _lblHoldnQty;
        string _lblHoldNColltr;
        string _lblDPHoldQty;
        string _lblBenHoldQty;
        string _lblUnpldgQty;
        string _lblBrkColltr;
        /// <summary>
        /// Selection flags: PrepareLabel clears them all and Convert reads them in a fixed priority
        /// order; this class never sets them to true itself.
        /// </summary>
        bool _chkHoldngQty;
        bool _chkHoldngNColltrl;
        bool _chkDPHoldngQty;
        bool _chkBenHoldngQty;
        bool _chkUnpldgQty;
        bool _chkBrkColltrlQty;
        /// <summary>
        /// Availability flags: set true by SetLbltext for each option whose quantity is non-zero,
        /// after PrepareLabel has cleared them.
        /// </summary>
        bool _isHoldngQty;
        bool _isHoldngNColltrl;
        bool _isDPHoldngQty;
        bool _isBenHoldngQty;
        bool _isUnpldgQty;
        bool _isBrkColltrlQty;
        /// <summary>
        /// Holding chosen in PrepareToShow; Convert copies its HoldingData fields into the request.
        /// </summary>
        HoldingsItem HoldingsItemSelected;
        RelayCommand _cmdConvert;
        /// <summary>
        /// Conversion mode from the caller; it chooses the window title and is forwarded to
        /// SendConvertHolding.
        /// </summary>
        bool IsCTBconversion;

        /// <summary>
        /// Each property below stores the new value and raises OnPropertyChanged with its own name
        /// only when the value differs; strings compare by value.
        /// </summary>
        public string winTitle
        {
            get { return _winTitle; }
            set
            {
                if (_winTitle != value)
                {
                    _winTitle = value;
                    OnPropertyChanged("winTitle");
                }
            }
        }

        public string strAcctId
        {
            get { return _strAcctId; }
            set
            {
                if (_strAcctId != value)
                {
                    _strAcctId = value;
                    OnPropertyChanged("strAcctId");
                }
            }
        }

        public string strSymb
        {
            get { return _strSymb; }
            set
            {
                if (_strSymb != value)
                {
                    _strSymb = value;
                    OnPropertyChanged("strSymb");
                }
            }
        }

        public string lblHoldnQty
        {
            get { return _lblHoldnQty; }
            set
            {
                if (_lblHoldnQty != value)
                {
                    _lblHoldnQty = value;
                    OnPropertyChanged("lblHoldnQty");
                }
            }
        }

        public string lblHoldNColltr
        {
            get { return _lblHoldNColltr; }
            set
            {
                if (_lblHoldNColltr != value)
                {
                    _lblHoldNColltr = value;
                    OnPropertyChanged("lblHoldNColltr");
                }
            }
        }

        public string lblDPHoldQty
        {
            get { return _lblDPHoldQty; }
            set
            {
                if (_lblDPHoldQty != value)
                {
                    _lblDPHoldQty = value;
                    OnPropertyChanged("lblDPHoldQty");
                }
            }
        }

        public string lblBenHoldQty
        {
            get { return _lblBenHoldQty; }
            set
            {
                if (_lblBenHoldQty != value)
                {
                    _lblBenHoldQty = value;
                    OnPropertyChanged("lblBenHoldQty");
                }
            }
        }

        public string lblUnpldgQty
        {
            get { return _lblUnpldgQty; }
            set
            {
                if (_lblUnpldgQty != value)
                {
                    _lblUnpldgQty = value;
                    OnPropertyChanged("lblUnpldgQty");
                }
            }
        }

        public string lblBrkColltr
        {
            get { return _lblBrkColltr; }
            set
            {
                if (_lblBrkColltr != value)
                {
                    _lblBrkColltr = value;
                    OnPropertyChanged("lblBrkColltr");
                }
            }
        }

        public bool chkHoldngQty
        {
            get { return _chkHoldngQty; }
            set
            {
                if (_chkHoldngQty != value)
                {
                    _chkHoldngQty = value;
                    OnPropertyChanged("chkHoldngQty");
                }

            }
        }

        public bool chkHoldngNColltrl
        {
            get { return _chkHoldngNColltrl; }
            set
            {
                if (_chkHoldngNColltrl != value)
                {
                    _chkHoldngNColltrl = value;
                    OnPropertyChanged("chkHoldngNColltrl");
                }
            }
        }

        public bool chkDPHoldngQty
        {
            get { return _chkDPHoldngQty; }
            set
            {
                if (_chkDPHoldngQty != value)
                {
                    _chkDPHoldngQty = value;
                    OnPropertyChanged("chkDPHoldngQty");
                }
            }
        }

        public bool chkBenHoldngQty
        {
            get { return _chkBenHoldngQty; }
            set
            {
                if (_chkBenHoldngQty != value)
                {
                    _chkBenHoldngQty = value;
                    OnPropertyChanged("chkBenHoldngQty");
                }
            }
        }

        public bool chkUnpldgQty
        {
            get { return _chkUnpldgQty; }
            set
            {
                if (_chkUnpldgQty != value)
                {
                    _chkUnpldgQty = value;
                    OnPropertyChanged("chkUnpldgQty");
                }
            }
        }

        public bool chkBrkColltrlQty
        {
            get { return _chkBrkColltrlQty; }
            set
            {
                if (_chkBrkColltrlQty != value)
                {
                    _chkBrkColltrlQty = value;
                    OnPropertyChanged("chkBrkColltrlQty");
                }
            }
        }

        public bool isHoldngQty
        {
            get { return _isHoldngQty; }
            set
            {
                if (_isHoldngQty != value)
                {
                    _isHoldngQty = value;
                    OnPropertyChanged("isHoldngQty");
                }
            }
        }

        public bool isHoldngNColltrl
        {
            get { return _isHoldngNColltrl; }
            set
            {
                if (_isHoldngNColltrl != value)
                {
                    _isHoldngNColltrl = value;
                    OnPropertyChanged("isHoldngNColltrl");
                }
            }
        }

        public bool isDPHoldngQty
        {
            get { return _isDPHoldngQty; }
            set
            {
                if (_isDPHoldngQty != value)
                {
                    _isDPHoldngQty = value;
                    OnPropertyChanged("isDPHoldngQty");
                }
            }
        }

        public bool isBenHoldngQty
        {
            get { return _isBenHoldngQty; }
            set
            {
                if (_isBenHoldngQty != value)
                {
                    _isBenHoldngQty = value;
                    OnPropertyChanged("isBenHoldngQty");
                }
            }
        }

        public bool isUnpldgQty
        {
            get { return _isUnpldgQty; }
            set
            {
                if (_isUnpldgQty != value)
                {
                    _isUnpldgQty = value;
                    OnPropertyChanged("isUnpldgQty");
                }
            }
        }

        public bool isBrkColltrlQty
        {
            get { return _isBrkColltrlQty; }
            set
            {
                if (_isBrkColltrlQty != value)
                {
                    _isBrkColltrlQty = value;
                    OnPropertyChanged("isBrkColltrlQty");
                }
            }
        }

        /// <summary>
        /// Assigned once in the constructor; Equals keeps a repeat assignment of the same command
        /// from raising a change.
        /// </summary>
        public RelayCommand cmdConvert
        {
            get { return _cmdConvert; }
            set
            {
                if (!Equals(_cmdConvert, value))
                {
                    _cmdConvert = value;
                    OnPropertyChanged("cmdConvert");
                }
            }
        }

        public ConvertT0NrmlViewModel()
        {
            // Executing the command runs Convert with no parameter.
            cmdConvert = new RelayCommand(cmdConvert_Execute);
        }

        /// <summary>
        /// Returns false without preparing when the holding is missing, has a blank ISIN, or has no
        /// HoldingData. Only the first two cases show a warning, owned by no window because win is
        /// not yet stored. Otherwise the result is that of SetLbltext, which is false when every
        /// quantity it checks is zero.
        /// </summary>
        public bool PrepareToShow(ConvertT0NrmlWindow winref, HoldingsItem hldgItem, bool bIsCtb)
        {
            if (hldgItem == null)
            {
                UFT_Helper.ShowMessageBox(null, "Convert T0 to NRML : ", "Missing holding item..", NorenConstants.IconType.Warning);
                return false;
            }

            if (String.IsNullOrWhiteSpace(hldgItem.ISIN))
            {
                UFT_Helper.ShowMessageBox(null, "Convert T0 to NRML : ", "Missing ISIN number", NorenConstants.IconType.Warning);
                return false;
            }

            if (hldgItem.HoldingData == null)
            {
                return false;
            }

            // These must be stored before PrepareLabel, which reads HoldingsItemSelected and
            // IsCTBconversion, and before SetLbltext, which may close win.
            this.HoldingsItemSelected = hldgItem;
            this.IsCTBconversion = bIsCtb;
            this.win = winref;
            PrepareLabel();

            bool res = SetLbltext(this.HoldingsItemSelected);
            if (!res)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets resDt to false as soon as any option is offered, so it stays true only if all
        /// quantities checked are zero. Holding and collateral are offered together when both are
        /// non-zero, and the plain holding option appears only when collateral is zero. A non-zero
        /// collateral with zero holding offers neither. Example: holding 100, collateral 0, DP 50
        /// gives the holding and DP options and returns true.
        /// </summary>
        private bool SetLbltext(HoldingsItem hldgItem)
        {
            bool resDt = true;

            if (hldgItem.HoldingData.HoldingQty != 0 && hldgItem.HoldingData.CollateralQty != 0)
            {
                resDt = false;
                isHoldngNColltrl = true;
                // The "#.########" format drops trailing zeros, shows up to eight decimals and
                // writes no leading zero: 12.5 gives "12.5", 100 gives "100" and 0.25 gives ".25".
                lblHoldNColltr = "Holding Qty: " + hldgItem.HoldingData.HoldingQty.ToString("#.########") +
                    " :: Collateral Qty: " + hldgItem.HoldingData.CollateralQty.ToString("#.########") + " ";
            }
            else if (hldgItem.HoldingData.HoldingQty != 0)
            {
                resDt = false;
                isHoldngQty = true;
                lblHoldnQty = "Holding Qty: " + hldgItem.HoldingData.HoldingQty.ToString("#.########") + " ";
            }

            // Broker collateral, DP, beneficiary and unpledged quantities are each checked on
            // their own, so several of these options can be offered at once.
            if (hldgItem.HoldingData.BrokerCollateralQty != 0)
            {
                resDt = false;
                isBrkColltrlQty = true;
                lblBrkColltr = "Broker Collateral Qty: " + hldgItem.HoldingData.BrokerCollateralQty.ToString("#.########") + " ";
            }

            if (hldgItem.HoldingData.DpHoldingQty != 0)
            {
                resDt = false;
                isDPHoldngQty = true;
                lblDPHoldQty = "DP Holding Qty: " + hldgItem.HoldingData.DpHoldingQty.ToString("#.########") + " ";
            }

            if (hldgItem.HoldingData.BenfHoldingQty != 0)
            {
                resDt = false;
                isBenHoldngQty = true;
                lblBenHoldQty = "Beneficiary Holding: " + hldgItem.HoldingData.BenfHoldingQty.ToString("#.########") + " ";
            }

            if (hldgItem.HoldingData.UnplgdHoldingQty != 0)
            {
                resDt = false;
                isUnpldgQty = true;
                lblUnpldgQty = "Unpledged Qty: " + hldgItem.HoldingData.UnplgdHoldingQty.ToString("#.########") + " ";
            }


            // With nothing to convert, the window is closed before the warning, which still names
            // it as owner, and false goes back through PrepareToShow to the window.
            if (resDt)
            {
                win.Close();
                UFT_Helper.ShowMessageBox(win, "Convert T0 to NRML : ", "No Qty available to convert..", NorenConstants.IconType.Warning);
                return false;
            }

            return true;
        }

        private void cmdConvert_Execute()
        {
            Convert();
        }

        /// <summary>
        /// Builds the request from the holding's shared fields plus only the quantity of the
        /// selected option, sends it with the conversion mode, and closes the window. It returns
        /// without sending or closing when HoldingData is null, and HoldingsItemSelected must
        /// already be set by PrepareToShow.
        /// </summary>
        public void Convert()
        {
            if (this.HoldingsItemSelected.HoldingData == null)
            {
                return;
            }

            OmsProtos.Holdings hldings = new OmsProtos.Holdings();
            hldings.AcctId = this.HoldingsItemSelected.HoldingData.AcctId;
            hldings.Product = this.HoldingsItemSelected.HoldingData.Product;
            hldings.CollateralMode = this.HoldingsItemSelected.HoldingData.CollateralMode;
            hldings.HairCut = this.HoldingsItemSelected.HoldingData.HairCut;
            hldings.ClosePrice = this.HoldingsItemSelected.HoldingData.ClosePrice;
            hldings.IsCollateral = this.HoldingsItemSelected.HoldingData.IsCollateral;
            hldings.BrokerHairCut = this.HoldingsItemSelected.HoldingData.BrokerHairCut;
            hldings.UploadPrice = this.HoldingsItemSelected.HoldingData.UploadPrice;
            hldings.CollateralCap = this.HoldingsItemSelected.HoldingData.CollateralCap;
            hldings.Isin = this.HoldingsItemSelected.ISIN;

            // Only the first checked option in this order is copied. If several flags were true,
            // holding with collateral wins over holding, and so on down to unpledged; with none
            // checked, no option quantity is set.
            if (chkHoldngNColltrl)
            {
                hldings.HoldingQty = this.HoldingsItemSelected.HoldingData.HoldingQty;
                hldings.CollateralQty = this.HoldingsItemSelected.HoldingData.CollateralQty;
            }
            else if (chkHoldngQty)
            {
                hldings.HoldingQty = this.HoldingsItemSelected.HoldingData.HoldingQty;
            }
            else if (chkBrkColltrlQty)
            {
                hldings.BrokerCollateralQty = this.HoldingsItemSelected.HoldingData.BrokerCollateralQty;
            }
            else if (chkDPHoldngQty)
            {
                hldings.DpHoldingQty = this.HoldingsItemSelected.HoldingData.DpHoldingQty;
            }
            else if (chkBenHoldngQty)
            {
                hldings.BenfHoldingQty = this.HoldingsItemSelected.HoldingData.BenfHoldingQty;
            }
            else if (chkUnpldgQty)
            {
                hldings.UnplgdHoldingQty = this.HoldingsItemSelected.HoldingData.UnplgdHoldingQty;
            }

            // The four segment broker collateral quantities are copied whenever non-zero, whatever
            // option is selected.
            if (this.HoldingsItemSelected.HoldingData.FxBrokerCollateralQty != 0)
            {
                hldings.FxBrokerCollateralQty = this.HoldingsItemSelected.HoldingData.FxBrokerCollateralQty;
            }

            if (this.HoldingsItemSelected.HoldingData.EqtBrokerCollateralQty != 0)
            {
                hldings.EqtBrokerCollateralQty = this.HoldingsItemSelected.HoldingData.EqtBrokerCollateralQty;
            }

            if (this.HoldingsItemSelected.HoldingData.DerBrokerCollateralQty != 0)
            {
                hldings.DerBrokerCollateralQty = this.HoldingsItemSelected.HoldingData.DerBrokerCollateralQty;
            }

            if (this.HoldingsItemSelected.HoldingData.ComBrokerCollateralQty != 0)
            {
                hldings.ComBrokerCollateralQty = this.HoldingsItemSelected.HoldingData.ComBrokerCollateralQty;
            }

            // Stamps the request with the logged-in user and broker from the shared store.
            hldings.SrcUserId = NorenStores.userData.LoggedInUser;
            hldings.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();

            // The response is routed to the plugin broker's OmsResponse handler, and the window is
            // closed right after this call returns.
            ReqBroker.SendConvertHolding(hldings, this.IsCTBconversion, NorenStores.PluginBroker.OmsResponse);
            win.Close();

        }

        /// <summary>
        /// Pre-selects the first visible radio button among the window's checkboxStack children, so
        /// one option is chosen when the dialog opens; it is called after the window is shown. Any
        /// exception is discarded, leaving the selection as it was.
        /// </summary>
        public void PrepareCheckboxCaption()
        {
            try
            {
                foreach (var item in win.checkboxStack.Children)
                {
                    var radioButton = item as System.Windows.Controls.RadioButton;
                    if (radioButton != null && radioButton.Visibility == Visibility.Visible)
                    {
                        radioButton.IsChecked = true;
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets the title by conversion mode and clears both flag sets, so no option stays
        /// available or picked from an earlier call. It then builds the account and symbol headers,
        /// so HoldingsItemSelected must be set before this runs.
        /// </summary>
        private void PrepareLabel()
        {
            if (IsCTBconversion)
            {
                winTitle = "Convert CTB to Nrml-A";
            }
            else
            {
                winTitle = "Convert T0 to NRML :";
            }

            // Chained assignment sets all six properties to false, each raising a change only if
            // it was true.
            isHoldngNColltrl = isHoldngQty = isDPHoldngQty = isBenHoldngQty = isUnpldgQty = isBrkColltrlQty = false;
            chkHoldngNColltrl = chkHoldngQty = chkDPHoldngQty = chkBenHoldngQty = chkUnpldgQty = chkBrkColltrlQty = false;

            strAcctId = "Account :" + this.HoldingsItemSelected.AcctId;
            strSymb = "Symbol :" + this.HoldingsItemSelected.NSESymbol;
        }
    }
}
