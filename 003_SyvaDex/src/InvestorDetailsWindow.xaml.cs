/*
 * Holds the code-behind for an investor-details window, several WPF value converters, and an
 * IssueCap calculator window with its view model. The investor window creates its view model,
 * publishes it in NorenStores, binds it, and then adds an "Additional Details" group to the tile
 * layout. The calculator window clears its view model each time it is shown. It then takes an item
 * from prms[0] or from the current market-watch selection, and unwraps order, fill, position and
 * other book items to a market-watch item or ScripInfo. The view model converts between a quantity
 * and its percentage of the feed's IssueCap, and bakQty remembers the last quantity converted. The
 * converters map brushes, role and privilege checks, bar-link visibility, paise amounts and limit
 * signs for bindings.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.RichEdit;
using FontAwesome.Sharp;
using SyreVex;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using SyvaDex.UFT_Stores;
using MilaBex;

namespace SyvaDex
{
    public sealed partial class InvestorDetailsWindow : WindowBase
    {
        /// <summary>
        /// The same instance that is stored in NorenStores.investorDetailsViewModel and used as
        /// this window's DataContext.
        /// </summary>
        private InvestorDetailsViewModel myContext;
        /// <summary>
        /// Created in the constructor and placed inside the "Additional Details" group, after the
        /// view model has already been initialized.
        /// </summary>
        public AccountLayout addDetailsLayout;
        
        public InvestorDetailsWindow()
        {
            this.InitializeComponent();
            // The view model is published in the shared store before anything else uses it, so
            // code that reads NorenStores.investorDetailsViewModel sees this window's instance. Each new window
            // replaces the previous one there.
            NorenStores.investorDetailsViewModel = new InvestorDetailsViewModel();
            myContext = NorenStores.investorDetailsViewModel;
            this.DataContext = myContext;
            // The view model is bound and handed the window before the extra layout group exists,
            // so addDetailsLayout is still null during this call.
            myContext.Initialize(this);
            
            var grp = new LayoutGroup();
            grp.Header = "Additional Details";
            addDetailsLayout = new AccountLayout();
            grp.Children.Add(addDetailsLayout);
            // Inserting at index 2 makes the group the third child, which needs at least two
            // existing children in tilesLayout; a smaller collection makes Insert throw.
            tilesLayout.Children.Insert(2, grp);
        }

        public override void OnShowWindow(object[] prms)
        {
            // The base window handling runs first, then keyboard focus is placed according to the
            // view model's mode.
            base.OnShowWindow(prms);

            // In add mode the client id box gets focus and the early return keeps focus off the
            // account id box.
            if (myContext.IsAddInvestor)
            {
                tbxClientId.Focus();
                return;
            }

            tbxAccId.Focus();
        }

        private void OnAccIdDropDownOpened(object? sender, EventArgs e)
        {
            // The account id list is repopulated, with an empty string argument, every time the
            // drop-down opens.
            myContext.PopulateAccIds(string.Empty);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The cast picks the Initialize overload that takes an AccountLayout, since a bare
            // null would not select between it and the window overload.
            myContext.Initialize((AccountLayout)null);
        }

        private void userExchDetailsView_Validate(object sender, GridCellValidationEventArgs e)
        {
            // The flag is set to true on every cell validated and cleared only on failure, so it
            // reflects the most recently validated cell.
            myContext.IsValidGridRows = true;
            // The row's ExchSeg and the cell text are what DataValidator.AllowZeroValue decides
            // on.
            string exch = ((UIUserExchDetails)e.Row).ExchSeg;

            // A null cell value fails validation the same way as a disallowed zero value.
            if (e.Value == null || !DataValidator.AllowZeroValue(exch, e.Value.ToString()))
            {
                e.ErrorContent = "Brokerage Value of " + exch + " can not be set ZERO";
                e.IsValid = false;
                myContext.IsValidGridRows = false;
            }
        }
    }

    /// <summary>
    /// Swaps the two shared UFTConstants brushes, red to green and green to red. Brush does not
    /// overload ==, so only those exact instances match; any other brush, or a value that is not a
    /// brush, gives null.
    /// </summary>
    public sealed class InvetTransColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            Brush brushValue = value as Brush;
            if (brushValue == UFTConstants.Brush_Red)
            {
                return UFTConstants.Brush_Green;
            }
            else if (brushValue == UFTConstants.Brush_Green)
            {
                return UFTConstants.Brush_Red;
            }
            return null; // Default case
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back throws.
            throw new NotImplementedException();
        }
    }

    public sealed partial class IsNonZeroValueConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            double d;
            // True only for a non-null value whose text parses as a double under NumberStyles.Any
            // with the binding culture and is not zero; for example "0.00" and "abc" give false,
            // and "-3" gives true.
            return value != null && double.TryParse(value.ToString(), System.Globalization.NumberStyles.Any, culture, out d) && d != 0.0;
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Returns true unless the parameter names a resolvable type with a non-empty static Role that
    /// is missing from the user's EnabledSegSet.
    /// </summary>
    public sealed class IsRoleEnabled : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null)
            {
                return true;
            }

            // Type.GetType resolves a bare name only within the calling assembly or core library;
            // an unresolved name leaves the element enabled.
            Type t = Type.GetType(parameter as string);
            if (t == null)
            {
                return true;
            }

            // GetValue(null) reads a static property, and the null-conditional yields null when
            // the type has no Role property, which also counts as enabled.
            string role = t.GetProperty("Role")?.GetValue(null) as string;
            if (string.IsNullOrEmpty(role))
            {
                return true;
            }

            return NorenStores.userData.EnabledSegSet.Contains(role) ? true : false;
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public sealed class IsRoleEnabledAlsoInv : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Uses the same type and Role lookup as IsRoleEnabled, with a CLIENT privilege check added
        /// in front of it.
        /// </summary>
        public object Convert(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if(parameter == null)
            {
                return true;
            }

            // Any privilege other than CLIENT (investor) disables the element before roles are checked. A null
            // parameter is still enabled, because that check comes first.
            if (NorenStores.userData.UserPrivilege != MilaBex.NorenConstants.UserPrev.CLIENT)
            {
                return false;
            }

            Type t = Type.GetType(parameter as string);
            if (t == null)
            {
                return true;
            }

            string role = t.GetProperty("Role")?.GetValue(null) as string;
            if (string.IsNullOrEmpty(role))
            {
                return true;
            }

            // Reached only for CLIENT users with a resolved, non-empty role; the result is
            // membership of that role in EnabledSegSet.
            return NorenStores.userData.EnabledSegSet.Contains(role) ? true : false;
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public sealed partial class IssueCapCalculator : WindowBase
    {
        private IssueCapVModel myContext;

        public IssueCapCalculator()
        {
            this.InitializeComponent();
            // The view model keeps this window so that its Initialize() can focus tbxQty.
            this.DataContext = myContext = new IssueCapVModel(this);
        }

        public override void OnShowWindow(object[] prms)
        {
            base.OnShowWindow(prms);
            // Clearing first means a show with no usable item leaves the symbol and both values
            // blank instead of showing the previous scrip.
            myContext.Initialize();

            object item;
            // With no parameters the selected market-watch item is used; if nothing is selected
            // the window stays in its cleared state.
            if (prms == null || (prms != null && prms.Length == 0))
            {
                item = UFT_Helper.GetSelMwItem(false);
                if (item == null)
                {
                    return;
                }
            }
            else
            {
                item = prms[0];
            }

            // Each book type is unwrapped to its market-watch item or ScripInfo, and other types
            // are ignored. An exception while unwrapping is logged, not rethrown.
            try
            {
                if (item is MarketWatchItem)
                {
                    myContext.Initialize(item as MarketWatchItem);
                }
                else if (item is OrderBookItem)
                {
                    myContext.Initialize((item as OrderBookItem).mwItem);
                }
                else if (item is FillBookItem)
                {
                    myContext.Initialize((item as FillBookItem).ScripInfo);
                }
                else if (item is PositionsItem)
                {
                    myContext.Initialize((item as PositionsItem).mwItem);
                }
                else if (item is BluBookItem)
                {
                    myContext.Initialize((item as BluBookItem).ScripInfo);
                }
                else if (item is LineBookItem)
                {
                    myContext.Initialize((item as LineBookItem).ScripInfo);
                }
            }
            catch(Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        private void btnPerc_Click(object sender, RoutedEventArgs e)
        {
            // The percentage button works from the quantity and the quantity button works from the
            // percentage, through the same methods as the bound commands.
            myContext?.Calculate();
        }

        private void btnQty_Click(object sender, RoutedEventArgs e)
        {
            myContext?.Calculate(false);
        }
    }

    public sealed partial class IssueCapVModel : BaseWinViewModel
    {
        /// <summary>
        /// Used only to move focus to the quantity box on reset.
        /// </summary>
        private IssueCapCalculator myWin;

        public IssueCapVModel(SyvaDex.IssueCapCalculator window)
        {
            myWin = window;

            // Commands are assigned once here; GetQty and GetPerc run the same calculations as the
            // window's buttons.
            cmdGetQty = new RelayCommand(GetQty);
            cmdGetPerc = new RelayCommand(GetPerc);
        }

        private MarketWatchItem _curMwItem;
        public MarketWatchItem CurMwItem { get => _curMwItem; 
            set
            {
                // Each setter below raises PropertyChanged only when the value actually changes.
                if (object.Equals(_curMwItem, value))
                {
                    return;
                }
                _curMwItem = value;
                RaisePropertyChanged();
            }
        }

        private long _textQty;
        public long textQty
        {
            get { return _textQty; }
            set
            {
                if (this._textQty != value)
                {
                    this._textQty = value;
                    RaisePropertyChanged();
                }
            }
        }

        private double _textPerc = 0;
        public double textPerc
        {
            get { return _textPerc; }
            set
            {
                if (this._textPerc != value)
                {
                    this._textPerc = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _exchtsym = string.Empty;
        public string ExchtrdSym
        {
            get { return _exchtsym; }
            set
            {
                // Ordinal comparison, so a change in letter case still counts as a change.
                if (string.Equals(_exchtsym, value, StringComparison.Ordinal))
                {
                    return;
                }
                _exchtsym = value;
                RaisePropertyChanged();
            }
        }

        public void Initialize(MarketWatchItem mwItem)
        {
            if (mwItem == null)
            {
                return;
            }

            CurMwItem = mwItem;
            // With no feed data yet, a subscription is requested under this view model's hash
            // code; until feedInfo is present, Calculate treats IssueCap as zero and clears both
            // values.
            if (mwItem.feedInfo == null)
            {
                MarketWatchStore.UpdateSubscription(mwItem, GetHashCode(), true, false, true);
            }

            // For example, Exchange "NSE" and symbol "ABC" give "NSE:ABC".
            ExchtrdSym = mwItem.Exchange + ":" + mwItem.Trading_Symbol;
        }

        public void Initialize()
        {
            ExchtrdSym = string.Empty;
            CurMwItem = null;
            textQty = 0;
            textPerc = 0;
            bakQty = 0;
            bakPerc = 0;

            myWin.tbxQty.Focus();
        }


        /// <summary>
        /// bakQty holds the quantity whose percentage was last computed or set; both fields are
        /// reset by Initialize().
        /// </summary>
        public long bakQty;
        public double bakPerc;
        public void Calculate()
        {
            try
            {
                long issueCap = 0;
                if (CurMwItem != null && CurMwItem.feedInfo != null && CurMwItem.feedInfo.IssueCap != 0)
                {
                    // Casting to long drops any fractional part of IssueCap.
                    issueCap = (long)CurMwItem.feedInfo.IssueCap;
                }

                // Without an IssueCap nothing can be derived, so both inputs are cleared.
                if (issueCap == 0)
                {
                    textQty = 0;
                    textPerc = 0;
                    return;
                }

                if (textQty == 0)
                {
                    textPerc = 0;
                    return;
                }

                // An unchanged quantity keeps the percentage already shown, including one typed by
                // the user before Calculate(false).
                if(bakQty == textQty)
                {
                    return;
                }

                // Example: 50,000 of 10,000,000 gives 0.5, and 1 of 3 gives 33.3333 after decimal
                // rounding to four places with Math.Round's default to-even rule.
                double perc = textQty * 100.0 / issueCap;
                var roundedPerc = decimal.ToDouble(Math.Round(Convert.ToDecimal(perc), 4));
                textPerc = roundedPerc;
                bakQty = textQty;
            }
            catch(Exception e)
            {
                UFT_Helper.LogException(e);
            }
        }

        /// <summary>
        /// Calculate(true) is Calculate(). With false the quantity is worked out from the
        /// percentage instead: 0.5 of an issue cap of 10,000,000 gives 50,000 (fractions of a
        /// share are dropped).
        /// </summary>
        public void Calculate(bool percFromQty)
        {
            if (percFromQty)
            {
                Calculate();
                return;
            }
            try
            {
                long issueCap = 0;
                if (CurMwItem != null && CurMwItem.feedInfo != null && CurMwItem.feedInfo.IssueCap != 0)
                {
                    issueCap = (long)CurMwItem.feedInfo.IssueCap;
                }

                if (issueCap == 0)
                {
                    textQty = 0;
                    textPerc = 0;
                    return;
                }

                // The cast truncates toward zero, so a result of 49,999.9 becomes 49,999.
                textQty = (long)(textPerc * issueCap / 100.0);
                // The percentage shown was the input, so a following Calculate() for this quantity
                // is skipped instead of rounding the percentage again.
                bakQty = textQty;
            }
            catch(Exception e)
            {
                UFT_Helper.LogException(e);
            }
        }

        private RelayCommand _cmdGetQty;
        public RelayCommand cmdGetQty { get => _cmdGetQty; 
            set
            {
                if (object.Equals(_cmdGetQty, value))
                {
                    return;
                }
                _cmdGetQty = value;
                RaisePropertyChanged();
            } 
        }

        private RelayCommand _cmdGetPerc;
        public RelayCommand cmdGetPerc { get => _cmdGetPerc; 
            set
            {
                if (object.Equals(_cmdGetPerc, value))
                {
                    return;
                }
                _cmdGetPerc = value;
                RaisePropertyChanged();
            } 
        }

        /// <summary>
        /// Command targets: GetQty derives the quantity from the percentage, and GetPerc does the
        /// reverse.
        /// </summary>
        private void GetQty()
        {
            Calculate(false);
        }
        private void GetPerc()
        {
            Calculate();
        }
    }

    /// <summary>
    /// Returns a bool rather than a Visibility: true only when the value is a BarItemLinkCollection
    /// holding at least one visible link. Null, other types and empty collections give false.
    /// </summary>
    public sealed class ItemCountBasedVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if(value == null)
            {
                return false;
            }

            BarItemLinkCollection bic = value as BarItemLinkCollection;

            if(bic != null)
            {
                if(bic.Count == 0)
                {
                    return false;
                }

                foreach(BarItemLinkBase i in bic)
                {
                    if (i.IsVisible)
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public sealed class LPaiseToRupee : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast requires a boxed long; a boxed int or other type throws
            // InvalidCastException. The value goes to PriceConvertor.ConvertPaisaToRupees with 100
            // as its second argument.
            return PriceConvertor.ConvertPaisaToRupees((long)value, 100);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects a boxed double, which goes to PriceConvertor.ConvertRupeesToPaisa with null
            // as its second argument.
            return PriceConvertor.ConvertRupeesToPaisa((double)value, null);
        }
    }

    public sealed class LimitsForegroundConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, 
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int. 1 picks GreenParse and -1 picks RedParse, each
            // falling back to Parse when it returns null; any other number uses Parse.
            if ((int)value == 1)
            {
                if (RedViewLimitsViewModel.GreenParse() == null)
                {
                    return RedViewLimitsViewModel.Parse();
                }
                return RedViewLimitsViewModel.GreenParse();
            }
            else if ((int)value == -1)
            {
                if (RedViewLimitsViewModel.RedParse() == null)
                {
                    return RedViewLimitsViewModel.Parse();
                }
                return RedViewLimitsViewModel.RedParse();
            }
            else
            {
                return RedViewLimitsViewModel.Parse();
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
