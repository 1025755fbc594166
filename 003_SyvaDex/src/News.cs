/*
 * Handles news items and the screens that show them. NewsHandlerData receives protobuf News
 * responses and runs each one on the UI thread. Depending on the response, it hands list entries
 * to the shared news store, turns a notification into a NewsItem for a popup, or flags a scrip as
 * having news. NewsPopViewModel backs the popup and is a single instance shared through
 * NorenStores by every NewsPopup. It shows one item and opens a buy or sell order page for that
 * item's scrip. NewsViewModel backs the news window, exposing the store's list and requesting news
 * for the selected tab, while NeutralTheme is a one-way converter returning the market watch row
 * colour.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.RichEdit;
using MilaBex;
using ProtoBuf;
using static MilaBex.NorenConstants;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace SyvaDex
{

    /// <summary>
    /// Response handlers that share one signature: the protobuf object, an error flag and two byte
    /// arrays. Each body runs through Dispatcher.Invoke, which blocks the calling thread until the
    /// UI thread has run it.
    /// </summary>
    internal sealed class NewsHandlerData
    {

        public NewsHandlerData() {}

        public void Setting_NewsSubscriptionList_HandleData(IExtensible tsObj, bool Err, byte[] errbytes, byte[] Cookey)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // An error response is treated as the end of the list and logs how many items the
                // news list now holds.
                if (Err == true)
                {
                    UFT_Helper.ShowLogMessage(UFT_Helper.STR_MSG_NEWS_ENDED +  SyvaDex.UFT_Stores.NewsStore.NewsList.Count);
                    return;
                }

                OmsProtos.News newsObj = tsObj as OmsProtos.News;
               
                NorenStores.newsStore.HandleNewsObject(newsObj);
                return;
            });
        }

        /// <summary>
        /// Handled the same way as Setting_NewsSubscriptionList_HandleData, for its own response.
        /// </summary>
        public void NewsRefreshTime_HandleData(IExtensible tsObj, bool Err, byte[] errbytes, byte[] Cookey)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (Err == true)
                {                    
                    UFT_Helper.ShowLogMessage(UFT_Helper.STR_MSG_NEWS_ENDED + SyvaDex.UFT_Stores.NewsStore.NewsList.Count);
                    return;
                }
                else
                {
                    OmsProtos.News newsObj = tsObj as OmsProtos.News;

                    NorenStores.newsStore.HandleNewsObject(newsObj);
                    return;
                }
            });
        }


        public void Setting_NewsNotification_HandleData(IExtensible tsObj, bool Err, byte[] errbytes, byte[] Cookey)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (Err == true)
                {
                    // The error code is looked up in Cookey, not errbytes. A not-found code is
                    // logged as the end of notifications, and any other code is logged as a
                    // failure.
                    if (NorenUtils.CheckForErrCode(Cookey, NorenConstants.STR_NEWSNOTFOUND_ERRORCODE) == true)
                    {
                        UFT_Helper.ShowLogMessage(UFT_Helper.STR_MSG_NEWSNOTIFIY_ENDED);
                    }
                    else
                    {
                        UFT_Helper.ShowLogMessage(UFT_Helper.STR_MSG_NEWSNOTIFIY_FAILED);
                    }
                    return;
                }
              
                OmsProtos.News newsObj = tsObj as OmsProtos.News;

                if (newsObj is not null)
                {
                    // NewsId is copied unconditionally. Every other field is copied only when its
                    // ShouldSerialize method reports it as set, so absent fields keep the NewsItem
                    // defaults.
                    var news_info = new SyvaDex.UFT_Stores.NewsItem();
                    news_info.NewsId = newsObj.NewsId;                       
                    
                    if (newsObj.ShouldSerializeNewsDate() == true) news_info.NewsDate = newsObj.NewsDate;                       
                    if (newsObj.ShouldSerializeImpact() == true) news_info.Impact = newsObj.Impact;
                    if (newsObj.ShouldSerializeSentiment() == true) news_info.Sentiment = newsObj.Sentiment;
                    if (newsObj.ShouldSerializeExchSeg() == true) news_info.ExchSeg = newsObj.ExchSeg;
                    if (newsObj.ShouldSerializeToken() == true) news_info.Token = newsObj.Token;
                    if (newsObj.ShouldSerializeCategory() == true) news_info.Category = newsObj.Category;
                    if (newsObj.ShouldSerializeHeadline() == true) news_info.Headline = newsObj.Headline;
                    if (newsObj.ShouldSerializeNewsText() == true) news_info.NewsText = newsObj.NewsText;
                    if (newsObj.ShouldSerializeCompCode() == true) news_info.CompCode = newsObj.CompCode;
                    if (newsObj.ShouldSerializeCompName() == true) news_info.CompName = newsObj.CompName;                        
                    // The second-leg segment and token give BuyScrip and SellScrip a fallback
                    // lookup when the first leg is not found in ScripsStore.
                    if (newsObj.ShouldSerializeExchSegLeg2() == true) news_info.ExchSeg2 = newsObj.ExchSegLeg2;
                    if (newsObj.ShouldSerializeTokenLeg2() == true) news_info.Token2 = newsObj.TokenLeg2;
                    
                    // Only a News object reaches this call; any other response type is ignored.
                    UFT_Invoker.InvokeWindow_News(news_info);
                }

                return;
            });

        }



        public void RefreshMWNewsStatus_HandleData(IExtensible tsObj, bool Err, byte[] errbytes, byte[] Cookey)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (Err == true)
                {
                    UFT_Helper.ShowLogMessage(UFT_Helper.STR_MSG_REFRESHNEWSSTATUS_ENDED);
                    return;
                }

                OmsProtos.News newsObj = tsObj as OmsProtos.News;

                if (newsObj is not null)
                {                    
                    // Here NewsId acts as a status. A value of 0 ends the handling, 1 marks the
                    // scrip as having news, and any other value changes nothing; this handler
                    // never clears bIsNewsAvailable.
                    if (newsObj.NewsId == 0)
                    {
                        return;
                    }
                    // The scrip is found by exchange segment and token; a pair that is not in the
                    // store leaves nothing to mark.
                    var scrip = ScripsStore.GetByToken(newsObj.ExchSeg, newsObj.Token);

                    if (scrip is not null)
                    {
                        if (newsObj.NewsId == 1)
                        {
                            scrip.bIsNewsAvailable = true;
                        }                        
                    }
                }
               

                return;
            });

        }

    }


    /// <summary>
    /// One instance serves every popup (see NewsPopup), so its state is whichever item was shown
    /// last.
    /// </summary>
    public sealed class NewsPopViewModel : BaseWinViewModel
    {
        string description;
        string str_news;
        UFT_Stores.NewsItem currentNews;
        RelayCommand _cmdBtnBuyScrip;
        RelayCommand _cmdBtnSellScrip;
        RelayCommand _cmdCloseWin;

        public NewsPopViewModel()
        {          
            cmdBtnBuyScrip = new RelayCommand(ExecuteBuyScripCommand);
            cmdBtnSellScrip = new RelayCommand(ExecuteSellScripCommand);
            cmdCloseWin = new RelayCommand(ExecuteClose_Command);

        }

        /// <summary>
        /// The window the close command acts on; SetWindow replaces it each time a NewsPopup is
        /// built.
        /// </summary>
        NewsPopup _NewsPopup;
                
        public void SetWindow(NewsPopup win)
        {
            _NewsPopup = win;
        }

        public string Description 
        { 
            get
            {
                return description;
            }

            set
            {
                // Setters return early on an equal value so that no PropertyChanged fires; strings
                // are compared ordinally.
                if (string.Equals(description, value, StringComparison.Ordinal)) return;
                description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }
        
        public string strNews
        {
            get
            {
                return str_news;
            }
            set
            {
                if (string.Equals(str_news, value, StringComparison.Ordinal)) return;
                str_news = value;
                RaisePropertyChanged(nameof(strNews));
            }
        }

        public SyvaDex.UFT_Stores.NewsItem CurrentNews
        {
            get
            {
                return currentNews;
            }

            set
            {
                if (Equals(currentNews, value)) return;
                currentNews = value;
                RaisePropertyChanged(nameof(CurrentNews));
            }
        }

        public RelayCommand cmdBtnBuyScrip
        {
            get
            {
                return _cmdBtnBuyScrip;
            }
            set
            {
                if (Equals(_cmdBtnBuyScrip, value)) return;
                _cmdBtnBuyScrip = value;
                RaisePropertyChanged(nameof(cmdBtnBuyScrip));
            }
        }

        public RelayCommand cmdBtnSellScrip
        {
            get
            {
                return _cmdBtnSellScrip;
            }
            set
            {
                if (Equals(_cmdBtnSellScrip, value)) return;
                _cmdBtnSellScrip = value;
                RaisePropertyChanged(nameof(cmdBtnSellScrip));
            }
        }

        public RelayCommand cmdCloseWin
        {
            get
            {
                return _cmdCloseWin;
            }
            set
            {
                if (Equals(_cmdCloseWin, value)) return;
                _cmdCloseWin = value;
                RaisePropertyChanged(nameof(cmdCloseWin));
            }
        }

        /// <summary>
        /// A null item is ignored and leaves the previous item on display. Description receives the
        /// headline and strNews the body text.
        /// </summary>
        public void HandleDisplay(UFT_Stores.NewsItem obj)
        {
            if (obj == null) return;
            Description = obj.Headline;
            strNews = obj.NewsText;
            CurrentNews = obj;
            return;            
        }

        public void BuyScrip()
        {
            if(CurrentNews == null)
            {
                return;
            }
            // The NSE segment must be enabled for the user whatever segment the news item names.
            // Otherwise a warning is logged and shown, and no order page opens.
            if (!NorenStores.userData.IsExchSegEnabled(NorenConstants.STR_NSE_FULLFORM))
            {
                UFT_Helper.ShowLogMessage("User have no activated exchange NSE");
                UFT_Helper.ShowMessageBox(null, UFT_Helper.ERRORSTR_SCRIPNOTAVAILABLENOEXCHANGE, "User have no activated exchange NSE", IconType.WARNING);
                return;
            }            
            // Worked example: if the item's first-leg segment and token are not in ScripsStore,
            // the second-leg pair is tried. The not-available warning appears only when both
            // lookups miss.
            var scrip = ScripsStore.GetByToken(CurrentNews.ExchSeg, CurrentNews.Token);

            if (scrip == null)
            {
                scrip = ScripsStore.GetByToken(CurrentNews.ExchSeg2, CurrentNews.Token2);
                if (scrip == null)
                {
                    UFT_Helper.ShowMessageBox(null, UFT_Helper.ERRORSTR_SCRIPNOTAVAILABLENOEXCHANGE, UFT_Helper.ERRORSTR_SCRIPNOTAVAILABLE, IconType.WARNING);
                    return;
                }                
            }
            
            // The second argument, true here, is the only one that differs from SellScrip, which
            // passes false.
            UFT_Invoker.InvokeOrderPage1(scrip, true, false, 0, null);            
        }

        /// <summary>
        /// Mirrors BuyScrip, with the same NSE check and the same fallback to the second leg.
        /// </summary>
        public void SellScrip()
        {
            if (CurrentNews == null)
            {
                return;
            }
            if (!NorenStores.userData.IsExchSegEnabled(NorenConstants.STR_NSE_FULLFORM))
            {
                UFT_Helper.ShowLogMessage("User have no activated exchange NSE");
                UFT_Helper.ShowMessageBox(null, UFT_Helper.ERRORSTR_SCRIPNOTAVAILABLENOEXCHANGE, "User have no activated exchange NSE", IconType.WARNING);
                return;
            }
            
            var scrip = ScripsStore.GetByToken(CurrentNews.ExchSeg, CurrentNews.Token);

            if (scrip == null)
            {                
                scrip = ScripsStore.GetByToken(CurrentNews.ExchSeg2, CurrentNews.Token2);
                if (scrip == null)
                {
                    UFT_Helper.ShowMessageBox(null, UFT_Helper.ERRORSTR_SCRIPNOTAVAILABLENOEXCHANGE, UFT_Helper.ERRORSTR_SCRIPNOTAVAILABLE, IconType.WARNING);
                    return;
                }
            }

            UFT_Invoker.InvokeOrderPage1(scrip, false, false, 0, null);
        }

        private void ExecuteBuyScripCommand()
        {
            BuyScrip();
        }

        private void ExecuteSellScripCommand()
        {
            SellScrip();
        }

        private void ExecuteClose_Command()
        {
            // Requires SetWindow to have been called first, as NewsPopup's constructor does.
            _NewsPopup.Close();
        }
    }
    /// <summary>
    /// Interaction logic for NewsPopup.xaml
    /// </summary>
    public sealed partial class NewsPopup : SyreVex.WindowBase
    {
        /// <summary>
        /// Creates the shared view model on first use and rebinds it to this window, so the close
        /// command targets the newest popup.
        /// </summary>
        public NewsPopup()
        {
            InitializeComponent();
            if (NorenStores.newsPopViewModel is null)
            {
                NorenStores.newsPopViewModel = new NewsPopViewModel();
            }
            this.DataContext = NorenStores.newsPopViewModel;
            NorenStores.newsPopViewModel.SetWindow(this);

        }
    }
    
    public sealed class NeutralTheme : IValueConverter
    {
        public NeutralTheme() { }
        /// <summary>
        /// Ignores the bound value and parameter and always returns the current market watch row
        /// colour, so every bound element follows that one setting.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return UFT_Stores.MarketWatchViewModel.getMarketWatchRowColor;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A binding that writes back through this converter throws.
            throw new NotSupportedException();
        }
    }

    public sealed class NewsViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set by SetWindow; the parameterless RequestForNewsCBT reads its tab control, so it must
        /// be set before the Get News command runs.
        /// </summary>
        private NewsWin NewsWin;
        UFT_Stores.NewsItem _selectedListItem_;
        RelayCommand _cmdGetNews;

        public NewsViewModel()
        {
            cmdGetNews = new RelayCommand(ExecuteGetNews);
        }

        /// <summary>
        /// Has no setter of its own; views see additions and removals through the
        /// ObservableCollection's own change events.
        /// </summary>
        public ObservableCollection<SyvaDex.UFT_Stores.NewsItem> NewsList
        {
            get
            {
                return UFT_Stores.NewsStore.NewsList;
            }
        }

        public UFT_Stores.NewsItem SelectedListItem
        {
            get
            {
                return _selectedListItem_;
            }
            set
            {
                if (Equals(_selectedListItem_, value)) return;
                _selectedListItem_ = value;
                RaisePropertyChanged(nameof(SelectedListItem));
            }
        }

        public RelayCommand cmdGetNews
        {
            get
            {
                return _cmdGetNews;
            }
            set
            {
                if (Equals(_cmdGetNews, value)) return;
                _cmdGetNews = value;
                RaisePropertyChanged(nameof(cmdGetNews));
            }
        }

        public void SetWindow(NewsWin win)
        {
            NewsWin = win;
        }

        /// <summary>
        /// The tag is the news window's selected tab index. Index 0 requests the refresh time, 1 a
        /// BSE subscription and 2 an NSE subscription, and any other index sends nothing. For
        /// example, with the third tab selected, index 2 asks for the NSE subscription.
        /// </summary>
        public void RequestForNewsCBT(int alCBT_Tag)
        {
            if (alCBT_Tag == 0)
            {
                NorenStores.newsStore.RequestForNewsRefreshTime();
            }
            else if (alCBT_Tag == 1)
            {
                NorenStores.newsStore.RequestForNewsSubscription(UFT_Stores.StringConstants.BSE);
                return;
            }
            else if (alCBT_Tag == 2)
            {
                NorenStores.newsStore.RequestForNewsSubscription(UFT_Stores.StringConstants.NSE);
                return;
            }

        }
        public void RequestForNewsCBT()
        {
            // With no tab control, nothing is requested.
            if (NewsWin.tabControl != null)
            {
                RequestForNewsCBT(NewsWin.tabControl.SelectedIndex);
            }
        }
        private void ExecuteGetNews()
        {
            RequestForNewsCBT();
            return;
        }
    }
}
