/*
 * Hosts the message grid for the shared MessageTypeViewModel and defines two WPF value converters.
 * The window takes the view model from NorenStores, attaches itself through InitializeView and
 * requests the user's messages at once. On load it restores the saved grid filter and ticks the
 * radio button of each message code found in it. CreateRMSFilterString turns the radio buttons, or
 * a time search text, into the filter expression that the view model applies and saves.
 */
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Ribbon;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class MessageTypeWindow : UFT_DockWindow
    {
        private MessageTypeViewModel m_vm;
        public Dictionary<UIMsgType, System.Windows.Media.Brush> MessageTypeColorMap = new Dictionary<UIMsgType, System.Windows.Media.Brush>();
        /// <summary>
        /// InitializeComponent runs first, so the grid and radio buttons exist before the view
        /// model keeps a reference to this window. DataContext is set before the request, so rows
        /// added by replies are already bound.
        /// </summary>
        public MessageTypeWindow()
        {
            InitializeComponent();
            m_vm = NorenStores.messageTypeViewModel;
            NorenStores.messageTypeViewModel.InitializeView(this);
            DataContext = m_vm;
            m_vm.GetAllUserMessage();
        }

        public static string RoleKey
        {
            get => UFTRoles.MSG_LOGS;
        }
        /// <summary>
        /// A missing setting gives an empty filter. The radio buttons are cleared first, then each
        /// code is matched as a substring; for example a filter containing "CC " and "MM " checks
        /// rad1 and rad4.
        /// </summary>
        private void MessageViewLoadedHandler(object sender, RoutedEventArgs e)
        {
            var filterString = UFT_SettingStore.GetSetting(UFTConstants.sUFT_MESSAGE_TYPE_FILTER, false)?.Value ?? string.Empty;
            grdData.FilterString = filterString;
            rad7.IsChecked = rad6.IsChecked = rad5.IsChecked = rad4.IsChecked = rad1.IsChecked = rad0.IsChecked = false;
            if (!string.IsNullOrEmpty(filterString))
            {
                if (filterString.Contains("CC "))
                {
                    rad1.IsChecked = true;
                }
                if (filterString.Contains("UU "))
                {
                    rad0.IsChecked = true;
                }
                if (filterString.Contains("MM "))
                {
                    rad4.IsChecked = true;
                }
                if (filterString.Contains("BB "))
                {
                    rad5.IsChecked = true;
                }
                if (filterString.Contains("SS "))
                {
                    rad6.IsChecked = true;
                }
                if (filterString.Contains("NN "))
                {
                    rad7.IsChecked = true;
                }
                if (filterString.Contains("TT "))
                {
                    rad8.IsChecked =true;
                }
            }
        }

        /// <summary>
        /// A non-empty whereString produces a single clause on the Time field, and the radio
        /// buttons are not read. Otherwise each checked button adds its UFTConstants clause and the
        /// clauses are joined with " AND "; for example rad4 plus rad1 gives the market clause, "
        /// AND ", then the client trades clause. When nothing is checked the result is empty, which
        /// clears the grid filter.
        /// </summary>
        public string CreateRMSFilterString(string whereString)
        {
            List<string> whereList = new List<string>();
            if (!string.IsNullOrEmpty(whereString))
            {
                whereList.Add($@" new Field(""Time"").Contains(""{whereString}"") ");
            }
            else
            {
                if (rad4.IsChecked == true)
                {
                    whereList.Add(UFTConstants.UIMSGTYPE_MARKET_MSGS);
                }
                if (rad1.IsChecked == true)
                {
                    whereList.Add(UFTConstants.UIMSGTYPE_CLIENT_TRADES);
                }
                if (rad7.IsChecked == true)
                {
                    whereList.Add(UFTConstants.UIMSGTYPE_INFO);
                }
                if (rad5.IsChecked == true)
                {
                    whereList.Add(UFTConstants.UIMSGTYPE_BUY_RECOMM_MSG);
                }
                if (rad6.IsChecked == true)
                {
                    whereList.Add(UFTConstants.UIMSGTYPE_SELL_RECOMM_MSG);
                }
                if (rad0.IsChecked == true)
                {
                    whereList.Add(UFTConstants.UIMSGTYPE_ALERT);
                }
                if (radAll.IsChecked == true)
                {
                    whereList.Add(UFTConstants.UIMSGTYPE_EXCH_MSGS);
                }
                if (rad8.IsChecked == true)
                {
                    whereList.Add(UFTConstants.UIMSGTYPE_EXPOSURE);
                }
            }
            return string.Join(" AND ", whereList);
        }
    }

    /// <summary>
    /// Picks a row brush from a UIMsgType value that is passed boxed, and returns null for unlisted
    /// types. It is one-way, so ConvertBack always throws.
    /// </summary>
    public sealed class MessagesColorConverter : System.Windows.Data.IValueConverter
    {
        public MessagesColorConverter()
        {

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((UIMsgType)value)
            {
                case UIMsgType.BUY_RECOMMENDATION: return UFTConstants.BuyColor;
                case UIMsgType.SELL_RECOMMENDATION: return UFTConstants.SellColor;
                case UIMsgType.MKT_MSGS: return MessageTypeViewModel.TYPE_BUY_SIGNAL;
                case UIMsgType.INFO: return MessageTypeViewModel.TYPE_SELL_SIGNAL;
                case UIMsgType.BUY_RECOMM_MSG: return MessageTypeViewModel.TYPE_TURN_OVER;
                case UIMsgType.SELL_RECOMM_MSG: return MessageTypeViewModel.TYPE_INFO;
                case UIMsgType.MESSAGE: return MessageTypeViewModel.TYPE_BUY_MESSAGE;
                case UIMsgType.EXCHANGE_CUST_MSG: return MessageTypeViewModel.TYPE_SELL_MESSAGE;
                case UIMsgType.TURN_OVER_EXPO: return MessageTypeViewModel.TYPE_EXCHANGE;
                default: return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public sealed class MktIndConv : System.Windows.Data.IValueConverter
    {
        public MktIndConv()
        {

        }

        /// <summary>
        /// For a MarketWatchItem it returns MktInd when set, and otherwise the scrip's
        /// MktIndicator, which is null when ScripInfo is null. Null or any other value gives an
        /// empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            else
            {
                if (value is UFT_Stores.MarketWatchItem)
                {
                    UFT_Stores.MarketWatchItem data = value as UFT_Stores.MarketWatchItem;
                    if (!string.IsNullOrEmpty(data.MktInd))
                    {
                        return data.MktInd;
                    }
                    else
                    {
                        return data.ScripInfo?.MktIndicator;
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
