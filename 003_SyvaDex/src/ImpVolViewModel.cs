/*
 * Backs the implied-volatility window with six values: bid, ask and last-trade IV for the cash and
 * futures legs, filled from a scrip-info reply. SetScrip stores the scrip and sends the request,
 * and Refreshdata repeats it for the stored scrip. The reply arrives in callbackCashScripInfo,
 * which moves to the UI thread and passes the Impvol block to showCalciv for rounding and display.
 * SetParentWin must run before Closewin or showCalciv, since both use the stored window.
 */
using System;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using NorenBluApi;
using OmsProtos;
using SyvaDex.UFT_Stores;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    public sealed class ImpVolViewModel : BaseWinViewModel
    {
        private RelayCommand _cmdCloseIVWin;
        private RelayCommand _cmdRefreshIV;
        private MarketWatchItem _currentScrip;
        private double _cashBidIv;
        private double _cashAskIv;
        private double _cashLtpIv;
        private double _futBidIv;
        private double _futAskIv;
        private double _futLtpIv;

        /// <summary>
        /// Set by SetParentWin; Closewin and showCalciv use it without a null check.
        /// </summary>
        public ImpVolWindow _impVolWindow;

        public ImpVolViewModel()
        {
            #region Commands
            cmdRefreshIV = new RelayCommand(Refreshdata);
            cmdCloseIVWin = new RelayCommand(Closewin);
            #endregion

        }
        #region Command Interfaces

        public RelayCommand cmdCloseIVWin
        {
            get { return _cmdCloseIVWin; }
            set
            {
                if (Equals(_cmdCloseIVWin, value)) return;
                _cmdCloseIVWin = value;
                OnPropertyChanged("cmdCloseIVWin");
            }
        }

        public RelayCommand cmdRefreshIV
        {
            get { return _cmdRefreshIV; }
            set
            {
                if (Equals(_cmdRefreshIV, value)) return;
                _cmdRefreshIV = value;
                OnPropertyChanged("cmdRefreshIV");
            }
        }

        #endregion

        #region Properties

        public MarketWatchItem CurrentScrip
        {
            get { return _currentScrip; }
            set
            {
                if (Equals(_currentScrip, value)) return;
                _currentScrip = value;
                OnPropertyChanged("CurrentScrip");
            }
        }

        public double CashBidIV
        {
            get { return _cashBidIv; }
            set
            {
                // Each setter returns early on an equal value, so a repeated reply with unchanged
                // figures raises no change notification.
                if (_cashBidIv == value) return;
                _cashBidIv = value;
                OnPropertyChanged("CashBidIV");
            }
        }

        public double CashAskIV
        {
            get { return _cashAskIv; }
            set
            {
                if (_cashAskIv == value) return;
                _cashAskIv = value;
                OnPropertyChanged("CashAskIV");
            }
        }

        public double CashLTPIV
        {
            get { return _cashLtpIv; }
            set
            {
                if (_cashLtpIv == value) return;
                _cashLtpIv = value;
                OnPropertyChanged("CashLTPIV");
            }
        }
        public double FutBidIV
        {
            get { return _futBidIv; }
            set
            {
                if (_futBidIv == value) return;
                _futBidIv = value;
                OnPropertyChanged("FutBidIV");
            }
        }

        public double FutAskIV
        {
            get { return _futAskIv; }
            set
            {
                if (_futAskIv == value) return;
                _futAskIv = value;
                OnPropertyChanged("FutAskIV");
            }
        }

        public double FutLTPIV
        {
            get { return _futLtpIv; }
            set
            {
                if (_futLtpIv == value) return;
                _futLtpIv = value;
                OnPropertyChanged("FutLTPIV");
            }
        }
        #endregion

        #region Events and Events Handler

        public void Refreshdata()
        {
            // Does nothing when no scrip has been set; otherwise it sends the same request as
            // SetScrip again.
            if (CurrentScrip != null) MilaBex.ReqBroker.Send_GetScripsInfoRequest(callbackCashScripInfo, CurrentScrip.Exchange, CurrentScrip.Token, true, "");
        }
        public void Closewin()
        {
            _impVolWindow.Close();
        }

        public void SetParentWin(ImpVolWindow parentwin)
        {
            _impVolWindow = parentwin;
        }

        public void SetScrip(MarketWatchItem setScrip)
        {
            CurrentScrip = setScrip;
            // setScrip must be non-null, because its Exchange and Token are read directly. The
            // result is handled asynchronously in callbackCashScripInfo.
            ReqBroker.Send_GetScripsInfoRequest(callbackCashScripInfo, setScrip.Exchange, setScrip.Token, true, "");
        }
        #endregion

        #region Other Methods
        public void ClearWindow()
        {
            // Zeroing goes through the setters, so bound fields update and show 0 until the next
            // reply.
            CashBidIV = 0;
            CashAskIV = 0;
            CashLTPIV = 0;
            FutAskIV = 0;
            FutBidIV = 0;
            FutLTPIV = 0;
        }

        public void showCalciv(Impvol impvol)
        {
            // Each figure is rounded to six decimals, for example 0.12345678 becomes 0.123457.
            CashBidIV = Math.Round(impvol.BidIvCash, 6);
            CashAskIV = Math.Round(impvol.AskIvCash, 6);
            CashLTPIV = Math.Round(impvol.LtpIvCash, 6);
            FutAskIV = Math.Round(impvol.AskIvFut, 6);
            FutBidIV = Math.Round(impvol.BidIvFut, 6);
            FutLTPIV = Math.Round(impvol.LtpIvFut, 6);
            // The window's ivWindow element takes focus after each update.
            _impVolWindow.ivWindow.Focus();
        }

        #endregion

        #region Callbacks
        public void callbackCashScripInfo(ProtoBuf.IExtensible obj, bool isTimeout, byte[] humanContext, byte[] machineContext)
        {
            // Invoke runs the body on the UI thread and blocks the calling thread until it
            // finishes, so the property updates happen where bindings expect them.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // A timeout, a reply that is not Scripdetails, or one without Impvol leaves the
                // current values untouched.
                if (isTimeout) return;
                Scripdetails scrip = obj as Scripdetails;
                if (scrip == null) return;

                if (scrip.Impvol == null) return;

                showCalciv(scrip.Impvol);
            });
        }
        #endregion
    }
}
