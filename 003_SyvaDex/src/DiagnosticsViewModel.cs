using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace SyvaDex
{
    /// <summary>
    /// View model of the diagnostics window (Diagnostics): the state of the request, order, feed
    /// and touchline connections and of the other broker connections.
    /// </summary>
    public sealed partial class DiagnosticsViewModel : BaseWinViewModel
    {
        private readonly Diagnostics view;

        public DiagnosticsViewModel(Diagnostics window)
        {
            view = window;
        }

        private BrokerInfo _ReqInfo = new BrokerInfo();
        public BrokerInfo ReqInfo { get => _ReqInfo; set => SetProperty(ref _ReqInfo, value); }

        private BrokerInfo _OrdInfo = new BrokerInfo();
        public BrokerInfo OrdInfo { get => _OrdInfo; set => SetProperty(ref _OrdInfo, value); }

        private BrokerInfo _FeedInfo = new BrokerInfo();
        public BrokerInfo FeedInfo { get => _FeedInfo; set => SetProperty(ref _FeedInfo, value); }

        private BrokerInfo _TchLineInfo = new BrokerInfo();
        public BrokerInfo TchLineInfo { get => _TchLineInfo; set => SetProperty(ref _TchLineInfo, value); }

        /// <summary>
        /// The other broker connections.
        /// </summary>
        private ObservableCollection<BrokerInfo> _BrokersInfo = new ObservableCollection<BrokerInfo>();
        public ObservableCollection<BrokerInfo> BrokersInfo { get => _BrokersInfo; set => SetProperty(ref _BrokersInfo, value); }

        /// <summary>
        /// Refresh timer of the RTD (Excel link) figures; stopped when the window closes.
        /// </summary>
        private DispatcherTimer _UFT_RtdTimer = new DispatcherTimer();
        public DispatcherTimer UFT_RtdTimer { get => _UFT_RtdTimer; set => SetProperty(ref _UFT_RtdTimer, value); }
    }
}
