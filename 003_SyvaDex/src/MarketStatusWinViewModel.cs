/*
 * Requests and applies exchange segment status for the market status window. GetSegmentStatus
 * clears the tradable flags in ExchProd_Data and then sends a market-status request. The reply is
 * applied by the four-argument overload. The list the view shows is read straight from
 * ExchProd_Data, so it reflects whatever that reply updated.
 */
using System.Collections.ObjectModel;

namespace SyvaDex
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public sealed class MarketStatusWinViewModel : BaseWinViewModel
    {
        /// <summary>
        /// No copy is held here; each get returns the collection ExchProd_Data supplies.
        /// </summary>
        public ObservableCollection<ExchStatusInfo> MrktStatusList { get { return ExchProd_Data.GetexchStatusInfo(); } }
        //--------------------------------------------------------------------------------------------------------------------------------
        public MarketStatusWinViewModel()
        {
            cmdRefresh = new RelayCommand(OnRefreshClicked);
        }

        #region ================= Properties =================

        private RelayCommand _cmdRefresh;
        public RelayCommand cmdRefresh
        {
            get
            {
                return _cmdRefresh;
            }
            set
            {
                if (Equals(_cmdRefresh, value))
                    return;
                _cmdRefresh = value;
                OnPropertyChanged(nameof(cmdRefresh));
            }
        }
       
        #endregion Properties =================

        public void GetSegmentStatus()
        {
            ExchProd_Data.ReseterMarketStatusTradable();

            // The method group resolves to the four-argument overload below, which becomes the
            // reply callback.
            MilaBex.ReqBroker.SendReq_GetMarketStatus(GetSegmentStatus);
        }

        public void GetSegmentStatus(ProtoBuf.IExtensible pack, bool stream, byte[] extra, byte[] simulation)
        {
            // Dispatcher.Invoke runs the update synchronously on the UI thread. Only a
            // non-streamed reply is applied, and a packet of another type reaches
            // ResetMarketStatusTradable as null.
            App.Current.Dispatcher.Invoke(delegate 
            {
                if (stream == false)
                    ExchProd_Data.ResetMarketStatusTradable(pack as OmsProtos.MarketStatusMsg);
            });
        }


        //--------------------------------------------------------------------------------------------------------------------------------
        private void OnRefreshClicked()
        {
            GetSegmentStatus();
        }
        //--------------------------------------------------------------------------------------------------------------------------------
    }
}
