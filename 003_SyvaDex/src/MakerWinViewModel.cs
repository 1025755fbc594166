/*
 * Backs the maker window's cash-limit request form. The window hands itself over through wRef, and
 * the submit command runs OnClickSubmit and then SubmitIat. SubmitIat checks that a client is
 * selected and that cash is entered. It then builds an OmsProtos.Limits packet from the selected
 * client, the converted cash and the remarks, logs it, sends it through ReqBroker for approval and
 * clears the form. wRef must run before any submit or reset, because both read the window's
 * controls through it.
 */
namespace SyvaDex
{
    internal sealed class MakerWinViewModel : BaseWinViewModel
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        private MakerWin _made;
        //--------------------------------------------------------------------------------------------------------------------------------
        public MakerWinViewModel()
        {
            // Set once here; the setter below raises a change notification only when a different
            // command object is assigned.
            cmdClickSubmit = new RelayCommand(OnClickSubmit);
        }

        #region ================= Properties =================

        private System.Windows.Input.ICommand _cmdClickSubmit;
        public System.Windows.Input.ICommand cmdClickSubmit
        {
            get { return this._cmdClickSubmit; }
            set
            {
                if (Equals(this._cmdClickSubmit, value)) return;
                this._cmdClickSubmit = value;
                this.OnPropertyChanged("cmdClickSubmit");
            }
        }

        private string _Cash;
        public string Cash
        {
            get { return this._Cash; }
            set
            {
                // The ordinal comparison means only an exact text change notifies; assigning the
                // same string again raises nothing.
                if (string.Equals(this._Cash, value, StringComparison.Ordinal)) return;
                this._Cash = value;
                this.OnPropertyChanged("Cash");
            }
        }

        private string _Remarks;
        public string Remarks
        {
            get { return this._Remarks; }
            set
            {
                if (string.Equals(this._Remarks, value, StringComparison.Ordinal)) return;
                this._Remarks = value;
                this.OnPropertyChanged("Remarks");
            }
        }
        #endregion Properties =================

        //--------------------------------------------------------------------------------------------------------------------------------
        public void wRef(MakerWin xAu)
        {
            // Must run before SubmitIat or ResetIat, which both reach controls through _made; the
            // MakerWin constructor calls it right after creating this instance.
            _made = xAu;
        }

        public void SubmitIat()
        {
            //----------
            if (!_made._clientSearchBox.ValidateSelection(_made))
            {
                // The client is checked before the cash, so with both missing only the client
                // message appears; nothing is sent on either failure.
                UFT_Helper.ShowMessageBox(_made, "Maker Checker", "Please select a client.", MilaBex.NorenConstants.IconType.Error);
                return;
            }

            //----------
            if (string.IsNullOrEmpty(Cash))
            {
                UFT_Helper.ShowMessageBox(_made, "Maker Checker", "Please enter cash value.", MilaBex.NorenConstants.IconType.Error);
                // Focus returns to the cash box so the value can be typed straight away.
                _made._TxtCash.Focus();
                return;
            }

            //----------
            OmsProtos.Limits pack = new OmsProtos.Limits();

            pack.EntityId = _made._clientSearchBox.__getSelectedViewId();
            // The cash text is converted by ConvertRupeesToPaisa and cast to double for the
            // packet. Remarks is not validated and may go out null or empty.
            pack.AuxDaylongCash = (double)MilaBex.PriceConvertor.ConvertRupeesToPaisa(Cash, null);
            pack.RemarksText = Remarks;


            UFT_Helper.ShowLogMessage("RMS Cash Request: " + pack.EntityId + " --> Value: " + Cash);
            MilaBex.ReqBroker.SendRequestToApproveLimits(pack);

            // The form is cleared as soon as the request is handed to ReqBroker; no reply is
            // awaited here.
            ResetIat();
        }

        public void ResetIat()
        {
            // Assigning null raises change notifications for Cash and Remarks, and the client
            // search is reset along with them.
            Cash = null;
            Remarks = null;
            _made._clientSearchBox.ResetSearch();
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        private void OnClickSubmit()
        {
            SubmitIat();
        }
        //--------------------------------------------------------------------------------------------------------------------------------
    }
}
