/*
 * Shows exchange segment status. The constructor subscribes to exchange-status feeds and binds a
 * fresh view model, and every OnShowWindow asks that view model to request the segment status
 * again.
 */
namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for MarketStatusWin.xaml
    /// </summary>
    public sealed partial class MarketStatusWin : WindowBase
    {
        public MarketStatusWinViewModel _vm;
        public static string RoleKey { get { return "MarketStatus"; } }
        //---------------------------------------------------------------------
        public MarketStatusWin()
        {
            InitializeComponent();

            _vm = new MarketStatusWinViewModel();
            DataContext = _vm;

            // Subscribed once per window instance, in the constructor rather than on each show.
            MilaBex.FeedBroker.AddExchStatusSubscription(true);
        }

        public override void OnShowWindow(object[] param)
        {
            base.OnShowWindow(param);
            _vm.GetSegmentStatus();
        }
    }
}
