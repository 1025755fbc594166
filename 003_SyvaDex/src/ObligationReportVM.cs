using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Threading;
using MilaBex;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the physical obligation report (PhysicalOPReport): the open positions of the
    /// user's accounts in stock derivatives (physically settled at expiry), asked for again on
    /// every load and, while the window is open and connected, on a timer; their prices follow
    /// the feed while it is subscribed.
    /// </summary>
    public sealed class ObligationReportVM : BaseWinViewModel
    {
        /// <summary>The stock derivative instruments whose open positions settle by delivery.</summary>
        public static readonly string[] PhysicalInstruments = { "FUTSTK", "OPTSTK" };

        private PhysicalOPReport window;
        private long requestNumber;
        private bool feedSubscribed;

        public ObservableCollection<PositionsItem> ReportList { get; } = new ObservableCollection<PositionsItem>();

        /// <summary>Reloads the report while the window is open (started and stopped by the window).</summary>
        public readonly DispatcherTimer _timerReport = new DispatcherTimer { Interval = TimeSpan.FromMinutes(1) };

        public ObligationReportVM()
        {
            _timerReport.Tick += (s, e) => LoadReport(false);
        }

        public void LoadReport(PhysicalOPReport win)
        {
            window = win;
        }

        /// <summary>Asks for the positions of the user's accounts under a new request number (the echo the replies are matched on).</summary>
        public void LoadReport(bool refresh)
        {
            requestNumber++;
            ReqBroker.SendGetAllPositionsInt(OnPositions, NorenStores.userData.LoggedInUser, "PhysicalOP", requestNumber.ToString());
        }

        private void OnPositions(IExtensible response, bool isEnd, byte[] echo, byte[] trailer)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                string tag = echo == null ? string.Empty : Encoding.ASCII.GetString(echo);
                // The echo is "message|source|reqNo" (ReqBroker.SendGetAllPositionsInt), with no message here.
                if (tag != "|PhysicalOP|" + requestNumber)
                    return;
                if (isEnd)
                {
                    NorenUtils.CheckForErrCode(trailer, "Physical obligation");
                    return;
                }
                if (response is GetPositions position)
                    AddPosition(position);
            });
        }

        /// <summary>An open stock-derivative position takes (or replaces) its row; any other position drops its row.</summary>
        public void AddPosition(GetPositions position)
        {
            for (int i = ReportList.Count - 1; i >= 0; i--)
            {
                PositionsItem old = ReportList[i];
                if (old.AcctId == position.AcctId && old.ExchSeg == position.ExchSeg && old.Token == position.Token && old.Product == ExchProd_Data.ConvertProduct(position.Product, NorenConstants.UFTDataForm.Grid))
                {
                    old.UnsubscribeItem();
                    ReportList.RemoveAt(i);
                }
            }
            long net = position.DayBuyQty + position.CfBuyQty - position.DaySellQty - position.CfSellQty;
            if (net == 0 || Array.IndexOf(PhysicalInstruments, position.InstrumentName) < 0)
                return;
            var item = new PositionsItem(position);
            if (feedSubscribed)
                item.SubscribeLtp();
            ReportList.Add(item);
        }

        public void SubscribeFeed()
        {
            feedSubscribed = true;
            foreach (PositionsItem item in ReportList)
                item.SubscribeLtp();
        }

        public void UnsubscribeFeed()
        {
            feedSubscribed = false;
            foreach (PositionsItem item in ReportList)
                item.UnsubscribeItem();
        }
    }
}
