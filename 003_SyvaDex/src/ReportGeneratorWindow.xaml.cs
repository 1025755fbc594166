/*
 * Holds the report generator window, the ReportItem row type the report exporters read, and a
 * helper that sends chart-data requests. The window creates a new view model, publishes it in the
 * shared NorenStores store and binds to it. ReqHandler turns a pipe-separated instrument key and a
 * configured start date into a chart request posted to a URL from application settings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;
using OmsProtos;
using DevExpress.Xpf.Editors;

namespace SyvaDex
{
	public sealed partial class ReportGeneratorWindow : WindowBase
    {
        /// <summary>
        /// Each new window replaces the view model held in NorenStores.reportGenViewModel, so other
        /// code reading that store sees the model of the most recently opened window.
        /// </summary>
        public ReportGeneratorWindow()
        {
            InitializeComponent();
            NorenStores.reportGenViewModel = new ReportGenViewModel();
            DataContext = NorenStores.reportGenViewModel;
            // Called after DataContext is set, so the view model is wired to this window only once
            // the window already points at it.
            NorenStores.reportGenViewModel.InitPropertyChanged(this);
            myClients.SetOkName(NorenStores.clientsDb);

            // Access keys on the ribbon are refreshed only when the access-key setting is on.
            if (UFT_Helper.GetSettingValue(nameof(NorenVariables.QP_EnableAccessKeys)))
            {
                dxRibbon.RefreshAccessKeys();
            }
        }
	}


	/// <summary>
	/// A flat row with one string property per report column; the exporters pick different subsets
	/// of these members and read them without checks.
	/// </summary>
	public class ReportItem
    {
        public ReportItem() { }
        /// <summary>
        /// These descriptive members start as empty strings, so exporting an item that never set
        /// them writes blank cells.
        /// </summary>
        public string instr { get; set; } = string.Empty;
        public string symbol { get; set; } = string.Empty;
        public string expDate { get; set; } = string.Empty;
        public string strike { get; set; } = string.Empty;
        public string optionType { get; set; } = string.Empty;
        public string securityName { get; set; } = string.Empty;
        public string instType { get; set; } = string.Empty;
        public string bookType { get; set; } = string.Empty;
        public string bookTypeName { get; set; } = string.Empty;
        public string auctionNum { get; set; } = string.Empty;
        public string auctionMktType { get; set; } = string.Empty;

        /// <summary>
        /// From here the string properties default to null.
        /// </summary>
        public string trdNum { get; set; }
        public string ordNum { get; set; }
        public string trdStatus { get; set; }
        public int trdActionFlag { get; set; }
        public string priceType { get; set; }
        public string product { get; set; }
        public string mrktType { get; set; }
        public string exchUserId { get; set; }
        public string exchUsrInfo { get; set; }
        public string branchNum { get; set; }
        public string buySell { get; set; }
        public string setlMnt { get; set; }
        public string trdQty { get; set; }
        public string trdPrice { get; set; }
        public string procli { get; set; }
        public string account { get; set; }
        public string accountName { get; set; }
        public string userId { get; set; }
        public string pCode { get; set; }
        public string oCFlag { get; set; }
        public string cUFlag { get; set; }
        public string activityTime { get; set; }
        public string lastModTime { get; set; }
        public string orderNum { get; set; }
        public string oppBrokerId { get; set; }
        public string ordEnterModTime { get; set; }
        public string uiDevcode { get; set; }
        public string ordSrc { get; set; }
        public string uiStatus { get; set; }
        public string reportType { get; set; }
        public string appInstallId { get; set; }
        public string ipAddr { get; set; }
        /// <summary>
        /// respParam and scripData are public fields, not properties, so WPF bindings cannot target
        /// them.
        /// </summary>
        public SafBroadcastParams respParam;
        public ScripData scripData;
        public UFT_Stores.MarketWatchItem mwItem { get; set; }
    }

    static class ReqHandler
    {
        /// <summary>
        /// Returns true once the POST has been started; the chart data itself arrives later through
        /// streamCallbk, so true does not mean data was received.
        /// </summary>
        public static bool ReqChartData(string item, ResponseHandler streamCallbk, bool isShowRecent, bool isEffective, string dateSelectedEOD)
        {
            bool result;
            try
            {
                string url;
                long dtAgo;
                // Split runs before the empty check, so a null item throws here and the catch
                // returns false.
                var data = item.Split('|');
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                    return result;
                }
                if (data.Length < 2)
                {
                    result = false;
                    return result;
                }
                long endtime = DateTimeOffset.Now.ToUnixTimeSeconds();
                // The symbol joins the first and third pipe-separated parts and skips the second,
                // so "A|B|C" becomes "A|C".
                var cData = new ChartApi
                {
                    sym = data[0] + "|" + data[2]
                };
                // When the start-date setting is empty, from is never assigned and the request
                // carries only to.
                if (!string.IsNullOrEmpty(NorenStores.settingsStore.GetValue(UFTConstants.abfa, string.Empty)))
                {
                    // The setting is parsed to a DateTime and converted to a DateTimeOffset at the
                    // local offset, then to Unix seconds.
                    dtAgo = ((DateTimeOffset)Convert.ToDateTime(NorenStores.settingsStore.GetValue(UFTConstants.abfa, string.Empty))).ToUnixTimeSeconds();
                    if (dtAgo != 0)
                        cData.from = dtAgo.ToString();
                    else
                        cData.from = dateSelectedEOD;
                }

                // The request always ends at the current time in Unix seconds.
                cData.to = endtime.ToString();
                UFT_Helper.ShowLogMessage(string.Format("Chart Request:: Ex:{0} Token:{1}", data[0], data[2]), "CHART", NorenConstants.LogMsgType.Information);

                // The URL comes from the ApiChartDayURL app setting; without it the request is
                // logged as failed and not sent.
                url = System.Configuration.ConfigurationManager.AppSettings["ApiChartDayURL"]?.ToString();
                if (!string.IsNullOrEmpty(url))
                {
                    SolriLiatores.restClient.PostRequestAsync(new NorenApiResponseList<ChartDataResponse, ChartDataItem>(streamCallbk.Invoke), url, cData.ToJsonString(), null);
                    result = true;
                }
                else
                {
                    UFT_Helper.ShowLogMessage("Unable to get chart url", "CHART", NorenConstants.LogMsgType.Information);
                    result = false;
                }
            }
            catch
            {
                // Any exception, from parsing, indexing or sending, yields false.
                result = false;
            }
            return result;
        }
    }
}
