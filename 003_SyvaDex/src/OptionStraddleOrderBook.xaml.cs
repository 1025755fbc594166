/*
 * Shows the legs of a multi-leg algo order in a window. OptStgMultiOrderBook creates an
 * OptStgMultiOBViewModel, binds it and registers itself with it. When the window is shown with an
 * AlgoOrderBookItem as its first argument, LoadAlgoData copies that order's header fields into
 * notifying properties and rebuilds AQMultiOrdersList from the item's AQMultiOrders. Each setter
 * raises a change notification only when the value actually changes. The header colour is chosen
 * from the transaction type.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using FontAwesome.Sharp;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml.XPath;
using SyvaDex;

namespace SyvaDex
{
    public class OptStgMultiOBViewModel : BaseWinViewModel
    {
        private OptStgMultiOrderBook optStgMultiOrderBook;

        /// <summary>
        /// Fixed brushes that LoadAlgoData uses for BGColor: Green for a buy header and Red
        /// otherwise. They are parsed from ARGB hex strings once per view model instance.
        /// </summary>
        public Brush Green = new BrushConverter().ConvertFrom("#FF1E5B57") as SolidColorBrush;
        public Brush Red = new BrushConverter().ConvertFrom("#FF7D2745") as SolidColorBrush;

        private Brush bGColor;
        private string algoId;
        private string userId;
        private string acctId;
        private string stTime;
        private string endTime;
        private string exch;
        private string symbol;
        private string transType;
        private string product;
        private string status;
        private ObservableCollection<AQMultiOrd> aQMultiOrders;

        public Brush BGColor
        {
            get { return bGColor; }
            set
            {
                // Equals with object arguments handles null on either side, so setting null twice
                // raises no second notification.
                if (Equals(bGColor, value))
                    return;

                bGColor = value;
                NotifyPropertyChanged(
                nameof(BGColor));
            }
        }

        public string AlgoId
        {
            get { return algoId; }
            set
            {
                // The comparison is ordinal, so a value that differs only in letter case still
                // counts as a change and is notified. The string properties below follow the same
                // pattern.
                if (string.Equals(algoId, value, StringComparison.Ordinal))
                    return;

                algoId = value;
                NotifyPropertyChanged(
                nameof(AlgoId));
            }
        }

        public string UserId
        {
            get { return userId; }
            set
            {
                if (string.Equals(userId, value, StringComparison.Ordinal))
                    return;

                userId = value;
                NotifyPropertyChanged(
                nameof(UserId));
            }
        }

        public string AcctId
        {
            get { return acctId; }
            set
            {
                if (string.Equals(acctId, value, StringComparison.Ordinal))
                    return;

                acctId = value;
                NotifyPropertyChanged(
                nameof(AcctId));
            }
        }


        public string StTime
        {
            get { return stTime; }
            set
            {
                if (string.Equals(stTime, value, StringComparison.Ordinal))
                    return;

                stTime = value;
                NotifyPropertyChanged(
                nameof(StTime));
            }
        }


        public string EndTime
        {
            get { return endTime; }
            set
            {
                if (string.Equals(endTime, value, StringComparison.Ordinal))
                    return;

                endTime = value;
                NotifyPropertyChanged(
                nameof(EndTime));
            }
        }

        public string Exch
        {
            get { return exch; }
            set
            {
                if (string.Equals(exch, value, StringComparison.Ordinal))
                    return;

                exch = value;
                NotifyPropertyChanged(
                nameof(Exch));
            }
        }

        public string Symbol
        {
            get { return symbol; }
            set
            {
                if (string.Equals(symbol, value, StringComparison.Ordinal))
                    return;

                symbol = value;
                NotifyPropertyChanged(
                nameof(Symbol));
            }
        }

        public string TransType
        {
            get { return transType; }
            set
            {
                if (string.Equals(transType, value, StringComparison.Ordinal))
                    return;

                transType = value;
                NotifyPropertyChanged(
                nameof(TransType));
            }
        }

        public string Product
        {
            get { return product; }
            set
            {
                if (string.Equals(product, value, StringComparison.Ordinal))
                    return;

                product = value;
                NotifyPropertyChanged(
                nameof(Product));
            }
        }

        public string Status
        {
            get { return status; }
            set
            {
                if (string.Equals(status, value, StringComparison.Ordinal))
                    return;

                status = value;
                NotifyPropertyChanged(
                nameof(Status));
            }
        }


        public ObservableCollection<AQMultiOrd> AQMultiOrdersList
        {
            get { return aQMultiOrders; }
            set
            {
                // This is a reference check: assigning the same collection instance is ignored,
                // while a new instance replaces the whole bound list.
                if (Equals(aQMultiOrders, value))
                    return;

                aQMultiOrders = value;
                NotifyPropertyChanged(
                nameof(AQMultiOrdersList));
            }
        }
        public OptStgMultiOBViewModel()
        {
            // Starting with an empty collection lets LoadAlgoData clear and refill this same
            // instance, so the grid keeps one bound list.
            AQMultiOrdersList = new ObservableCollection<AQMultiOrd>();
        }
        public void SetMainWin(OptStgMultiOrderBook _optStgMultiOrderBook)
        {
            optStgMultiOrderBook = _optStgMultiOrderBook;
        }
        /// <summary>
        /// Loading another item replaces every header field. It also clears the earlier legs first,
        /// so legs never accumulate across calls.
        /// </summary>
        public void LoadAlgoData(AlgoOrderBookItem algoOrderBook)
        {
            AQMultiOrdersList.Clear();
            AlgoId = algoOrderBook.OrderNum;
            UserId = algoOrderBook.User;
            AcctId = algoOrderBook.Account;
            // StartTimer and EndTimer become text through ToString, so their format comes from
            // those types.
            StTime = algoOrderBook.StartTimer.ToString();
            EndTime = algoOrderBook.EndTimer.ToString();
            Exch = algoOrderBook.Exchange;
            Symbol = algoOrderBook.TradingSymbol;
            TransType = algoOrderBook.TransactionType;
            Product = algoOrderBook.Product;
            Status = algoOrderBook.UIStatus;
            // Only the exact text "BY" gives Green. Any other value, including null or "SL", gives
            // Red.
            BGColor = TransType == "BY" ? Green : Red;

            // A null or empty leg list leaves AQMultiOrdersList empty after the Clear above.
            if (algoOrderBook.AQMultiOrders != null && algoOrderBook.AQMultiOrders.Count > 0)
            {
                foreach (var mltord in algoOrderBook.AQMultiOrders)
                {
                    AQMultiOrd oj = new AQMultiOrd();
                    // A leg's side is mapped from "B" to "BY", and every other value to "SL", to
                    // match the header's codes. For example, a leg with TransType "S" becomes "SL"
                    // with TransTypeCode -1.
                    oj.TransType = mltord.TransType == "B" ? "BY" : "SL";
                    oj.TrdSymbol = mltord.TradingSymbol;
                    oj.Token = mltord.Token;
                    oj.Qty = mltord.QtyToFill;
                    // The side is stored as a sign: +1 for a "B" leg and -1 for any other value.
                    oj.TransTypeCode = mltord.TransType == "B" ? 1 : -1;
                    AQMultiOrdersList.Add(oj);
                }
            }
        }
    }
    /// <summary>
    /// Interaction logic for OptionStraddleOrderBook.xaml
    /// </summary>
    public partial class OptStgMultiOrderBook : WindowBase
    {
        OptStgMultiOBViewModel vm;
        public OptStgMultiOrderBook()
        {
            InitializeComponent();
            // vm is always null at this point, because the constructor is the first code to set
            // it, so each window gets a fresh view model.
            if (vm == null)
                vm = new OptStgMultiOBViewModel();
            DataContext = vm;
            vm.SetMainWin(this);
        }

        public override void OnShowWindow(object[] args)
        {
            // The base handling runs first, and then the first argument is read. A missing
            // argument, or one that is not an AlgoOrderBookItem, leaves the earlier content
            // untouched.
            base.OnShowWindow(args);

            if (args != null && args.Length > 0)
            {
                AlgoOrderBookItem algoOrderBook = args[0] as AlgoOrderBookItem;
                if (algoOrderBook != null && algoOrderBook != null)
                {
                    vm.LoadAlgoData(algoOrderBook);
                }
            }
        }
    }
}
