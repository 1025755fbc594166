/*
 * Turns text and numeric inputs into objects and values for trading screens. CSTrdItem reads
 * marker characters at the start of a custom trade field name and sets its popup key, token keys
 * and action kind. The action kind is found by matching the name against public property names of
 * ScripData, SafBroadcastParams or ReportItem. Calculators finds a bond's yield by searching a
 * present-value function. The remaining types cover a cancel/modify dialog row, a change-to-brush
 * converter, a change-password window and OHLC chart data built from string or numeric sources.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using static MilaBex.NorenConstants;


using FontAwesome.Sharp;

using DevExpress.Xpf.Grid;
using System.Windows.Data;
using DevExpress.Mvvm.POCO;
using System.Text.Json;




namespace SyvaDex;

public sealed partial class CSTrdItem
  {
      public string Key;
  public int Position;
  public string StratId;
  public string TrdRate;
  public string CloseRate;

   public Dictionary<string, string> AdditionalInfo;
   public bool IsPopup;
   public string PopupKey;
   public string Tag;
   // Markers of the field names of a custom trade file: a popup column ("<sep>popupKey]key"), a
   // token key ("<tokKey>urlKey<popsep>key"), a tag (no action), a scrip field and a line field.
   private const string sep = "!";
   private const string tokKey = "@";
   private const string popsep = "#";
   private const string tagText = "~";
   private const string scripKey = "$";
   private const string lineKey = "%";
   /// <summary>
   /// Static and shared by every instance. It is created only when the first token-keyed name
   /// ("@...#...") is parsed. Plain names parsed before that are not recorded; plain names parsed
   /// after it are added.
   /// </summary>
   public static List<string> TokenKeys;
   public CSTrdItem(string key, int pos, string stratid, string trdrate, string closerate, TradeValueConversion trdact, string additionalInfo)
   {
       string[] pairItems;
       string[] popups;

       if (key.StartsWith(sep))
       {
           key = key.Remove(0, 1);

           // The popup form needs exactly one ']'. With none or several, only the leading "!" is
           // dropped and IsPopup stays false.
           popups = key.Split(']');
           if (popups != null && popups.Length == 2)
           {
               PopupKey = popups[0];
               key = popups[1];
               IsPopup = true;
           }
       }

       else if (key.StartsWith(tokKey) && key.Contains(popsep))
       {
           if (TokenKeys is null)
           {
               TokenKeys = new List<string>();
           }
           int index = key.IndexOf(popsep);
           // Takes the text between the leading "@" and the first "#".
           string urlKey = key.Substring(1, index - 1);
           key = key.Replace(tokKey + urlKey + popsep, string.Empty);
           TokenKeys.Add(urlKey);
       }
       else if (TokenKeys is not null)
       {
           TokenKeys.Add(key);
       }

      Key = key;
       Position = pos;
       StratId = stratid;
       TrdRate = trdrate;
       CloseRate = closerate;
       TrdAction = trdact;

       // Names starting with "~" keep ActionKey None and only have their info parsed.
       if (!key.StartsWith(tagText))
       {
           // A lone "$" is left as is. The stripped name gets Scrip only when ScripData has a
           // property of that exact name.
           if (key.StartsWith(scripKey) && key.Length > 1)
           {
               Key = key = key.Substring(1);
               
               if(IsScrip(typeof(ScripData), key))   
               {
                   ActionKey = CSTrdActionKey.Scrip;
               }
           }

           // This check runs even after a "$" name was stripped. So a stripped name starting with
           // an uppercase letter can still have its ActionKey set to Saf by the next branch.
           if (key.StartsWith(lineKey) && key.Length>1)
           {
               Key = key = key.Substring(1);
               ActionKey = CSTrdActionKey.Line;
           }
           else if (char.IsUpper(key[0]))
           {
               if (IsScrip(typeof(OmsProtos.SafBroadcastParams), key))
               {
                   ActionKey = CSTrdActionKey.Saf;
               }
           }
           
           else if(IsScrip(typeof(ReportItem), key))   
           {
               ActionKey = CSTrdActionKey.Book;
           }
       }


       if (string.IsNullOrWhiteSpace(additionalInfo))
       {
           return;
       }

       // Example: "a:1;b:2;c" adds a→1 and b→2. "c" is skipped because it does not split into
       // exactly two parts. A repeated name keeps its first value.
       pairItems = additionalInfo.Split(';');
       if (pairItems == null || pairItems.Length == 0)
       {
           return;
       }

       AdditionalInfo = new Dictionary<string, string>();

       foreach (var item in pairItems)
       {
           popups = item.Split(':');

           if (popups != null && popups.Length == 2 && !AdditionalInfo.ContainsKey(popups[0]))
           {
               AdditionalInfo.Add(popups[0], popups[1]);
           }
       }
   }

   /// <summary>
   /// Case-sensitive match against the public instance property names of the given type. No
   /// property is read or invoked.
   /// </summary>
   public static bool IsScrip(Type xxx ,  string key)
   {
       return xxx.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Any(x => x.Name == key);
   }

   /// <summary>
   /// Stays None unless one of the name checks in the constructor matches.
   /// </summary>
   public CSTrdActionKey ActionKey = CSTrdActionKey.None;
   public TradeValueConversion TrdAction;
}
public sealed partial class Calculators
{
    
    /// <summary>
    /// Present value of a bond. It adds one coupon of ltp*pc discounted at rate hqprice for each of
    /// the _mom_days periods, plus the face ltp discounted over all periods. Example: pc 0.03, 2
    /// periods, ltp 100, rate 0 gives 3+3+100 = 106.
    /// </summary>
    public static double Momentum(double pc, int _mom_days, double ltp, double hqprice)
    {
        var alfa = 0.0;
        var wei = ltp * pc;
        for (var j = 1; j <= _mom_days; j++)
        {
            alfa = alfa + (wei / Math.Pow(1 + hqprice, j));
        }
        alfa = alfa + (ltp / Math.Pow(1 + hqprice, _mom_days));
        return alfa;
    }
    /// <summary>
    /// Solves Momentum(pc, n, ltp, r) = hqprice for r, the per-period yield, with hqprice used as
    /// the target price. It starts from the usual approximation. A computed price above the target
    /// means the rate is too low, so the rate moves up; otherwise it moves down. The step halves
    /// each time, so the rate can move at most 2 from the starting guess.
    /// </summary>
    public static double YldtoMat(double pc, int _mom_days, double ltp,
             double hqprice)
    {
        double result = 0.0;
        double wei = pc * ltp;
        double step = 1.0;
        // Example: pc 0.015, n 6, face 100, price 95 gives (1.5 + 5/6) / 97.5 ≈ 0.0239.
        result = (wei + (ltp - hqprice) / _mom_days) / ((ltp + hqprice) / 2);
        double atm = Momentum(pc, _mom_days, ltp, result);
        while (Math.Abs(atm - hqprice) > 0.0000001)
        {

            if (atm > hqprice)
            {
                result += step;
                atm = Momentum(pc, _mom_days, ltp, result);

            }
            else
            {
                result -= step;
                atm = Momentum(pc, _mom_days, ltp, result);
            }
            step = step / 2.0;
        }

        return result;
    }
    public static double BondYield(DateTime SetDate, DateTime MatDate, double cpnrate, double price, double facevalue)
    {
        // Semi-annual coupons over the whole half-years to maturity; cpnrate and the result are
        // annual fractions and price and facevalue are per 100 of face.
        int periods = Math.Max(1, (int)Math.Round(((MatDate.Year - SetDate.Year) * 12 + MatDate.Month - SetDate.Month) / 6.0));
        // Halves the annual coupon to a per-period rate and doubles the per-period yield back to
        // an annual one. The face value is passed as the redemption amount and the price as the
        // target.
        return 2 * YldtoMat(cpnrate / 2, periods, facevalue, price);
    }
}
public sealed partial class CancelModDlgSrcItem : ObservableObject
{
    #region Properties

    private LineBookItem? _LineItem;
    public LineBookItem? lineItem
    {
        get => _LineItem;
        set
        {
            if (Equals(_LineItem, value))
            {
                return;
            }

            _LineItem = value;
            OnPropertyChanged(PropertyNames.lineItem);
        }
    }

    private LineBookItem? _ParentlineItem;
    public LineBookItem? ParentlineItem
    {
        get => _ParentlineItem;
        set
        {
            if (Equals(_ParentlineItem, value))
            {
                return;
            }

            _ParentlineItem = value;
            OnPropertyChanged(PropertyNames.ParentlineItem);
        }
    }

    private string _bluId;
    public string bluId
    {
        get => _bluId;
        set
        {
            if (string.Equals(_bluId, value, StringComparison.Ordinal))
            {
                return;
            }

            _bluId = value;
            OnPropertyChanged(PropertyNames.bluId);
        }
    }

    public long CntXXX;

    #endregion Properties


    /// <summary>
    /// Builds the short id shown for a row. It drops the first 8 characters of BasketOrdId when the
    /// id is longer than 8, then appends the line and sub-line ids when they are positive. Example:
    /// "ABCDEFGH123" with LineOrdId "4" and SubLineOrdId "0" gives "123-4".
    /// </summary>
    public CancelModDlgSrcItem(LineBookItem mbi, LineBookItem parent)
    {
        ParentlineItem = parent;
        lineItem = mbi;
        // This local shadows the property, so the final value is assigned through this.bluId. That
        // raises one change notification.
        var bluId = mbi.BasketOrdId;
        if (mbi.BasketOrdId.Length > 8)
        {
            bluId = mbi.BasketOrdId.Remove(0, 8);
        }

        // A positive sub-line id adds both the line and sub-line parts. The line id alone is added
        // only when the sub-line id is not positive.
        if (GeneralConvertor.GetLongValue(mbi.SubLineOrdId) > 0)
        {
            bluId += "-" + mbi.LineOrdId + "-" + mbi.SubLineOrdId;
        }
        else if (GeneralConvertor.GetLongValue(mbi.LineOrdId) > 0)
        {
            bluId += "-" + mbi.LineOrdId;
        }

        this.bluId = bluId;
    }
}
/// <summary>
/// Picks a card brush from a numeric change value. Brushes are looked up once, when the type is
/// first used. A resource that is missing or is not a Brush leaves its field null.
/// </summary>
public sealed class CardViewColorConverter : System.Windows.Data.IValueConverter
{
    private static readonly Brush c1Brush = UFT_Helper.StaticResourceFind("MainWindowBackb") as Brush;
    private static readonly Brush c2Brush = UFT_Helper.StaticResourceFind("CardRedColorBrush") as Brush;
    private static readonly Brush c3Brush = UFT_Helper.StaticResourceFind("CardRedLightColorBrush") as Brush;
    private static readonly Brush c4Brush = UFT_Helper.StaticResourceFind("CardGrayColorBrush") as Brush;
    private static readonly Brush c5Brush = UFT_Helper.StaticResourceFind("CardGreenColorBrush") as Brush;
    private static readonly Brush c6Brush = UFT_Helper.StaticResourceFind("CardGreenLightColorBrush") as Brush;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Any value that is not a boxed double, including null, ints and strings, gets the gray
        // brush.
        if (value is double ivalue)
        {
        }
        else
        {
            return c4Brush;
        }

        // Bands: at most -5 gives the window background; -5 to -1 red; -1 to 0 light red; 0 up to
        // 1 gray; 1 through 5 green; above 5 light green. Example: -2 is red, 0.5 gray, 5 green,
        // 5.1 light green.
        if (ivalue <= -5)
        {
            return c1Brush;
        }

        if (ivalue < -1)
        {
            return c2Brush;
        }

        if (ivalue < 0)
        {
            return c3Brush;
        }

        if (ivalue < 1)
        {
            return c4Brush;
        }

        if (ivalue <= 5)
        {
            return c5Brush;
        }

        return c6Brush;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
public sealed partial class ChangePasswordWin : WindowBase
{
    /// <summary>
    /// Registers this instance in NorenStores.NorenWindows so other code can reach the window. Only
    /// the latest constructed instance stays registered.
    /// </summary>
    public ChangePasswordWin()
    {
        InitializeComponent();

        tbCurPass.SetWaterMark("Enter Existing Password", "*", 20);
        tbNewPass.SetWaterMark("Enter New Password", "*", "Upper+Lower AlphaNumeric, Minimum Length " + CALVERIXConfig.PWDMINSIZE, 20);
        tbConfirmPass.SetWaterMark("Confirm New Password", "*", "Minimum Length " + CALVERIXConfig.PWDMINSIZE, 20);

        NorenStores.NorenWindows.changePasswordWin = this;
    }

    /// <summary>
    /// Checks the fields in a fixed order and stops at the first failure, focusing the field
    /// concerned. Only after every check passes and the user confirms does it send the request. The
    /// server reply goes to OnChangeUserPwd.
    /// </summary>
    private void HandleEvents(object sender, RoutedEventArgs e)
    {
        var curpassword = tbCurPass.Password();
        var password = tbNewPass.Password();
        var cpassword = tbConfirmPass.Password();

        if (string.IsNullOrEmpty(curpassword))
        {
            tbCurPass.InputFocus();
            UFT_Helper.ShowMessageBox(this, "Invalid Entry", "Please enter current password", IconType.Error);
            return;
        }

        if (string.IsNullOrEmpty(password))
        {
            tbNewPass.InputFocus();
            UFT_Helper.ShowMessageBox(this, "Invalid Entry", "Please enter new password", IconType.Error);
            return;
        }

        if (string.IsNullOrEmpty(cpassword))
        {
            tbConfirmPass.InputFocus();
            UFT_Helper.ShowMessageBox(this, "Invalid Entry", "Please enter confirm password", IconType.Error);
            return;
        }

        // On a mismatch, both the new and confirm boxes are cleared so they are typed again
        // together. The current password is kept.
        if (!cpassword.Equals(password))
        {
            tbNewPass.InputFocus();
            UFT_Helper.ShowMessageBox(this, "Invalid Entry", "Password and Confirm Password should be same", IconType.Error);
            tbNewPass.Clear();
            tbConfirmPass.Clear();
            return;
        }

        // Case-sensitive comparison with the login id.
        if (password.Equals(NorenStores.userData.LoggedInUser))
        {
            tbNewPass.InputFocus();
            UFT_Helper.ShowMessageBox(this, "Invalid Entry", "New password can't be same as the LoginID", MsgBoxButtons.OK, IconType.Warning, true, string.Empty);
            return;
        }

        var cres = UFT_Helper.ShowMessageBox(null, "Change Password", "Are you sure want to change your password", MsgBoxButtons.YesNo, IconType.Quest, true, string.Empty);
        // Any result other than 1, the value taken here as confirmation, cancels without sending.
        if (cres != 1)
        {
            return;
        }

        ReqBroker.SendChangePassword(new OnResponse(NorenStores.NorenUFT_Handler.OnChangeUserPwd), NorenStores.userData.LoggedInUser, cpassword, curpassword, "CALVERIX");
    }

    public override void OnShowWindow(object[] _psPara)
    {
        base.OnShowWindow(_psPara);

        // Clears the fields each time the window is shown, so values typed earlier are not shown
        // again.
        ClearCache();
    }

    internal void ClearCache()
    {
        tbCurPass.Clear();
        tbNewPass.Clear();
        tbConfirmPass.Clear();
        // Focus is posted at Loaded priority so it runs after the window has been laid out.
        // Setting it directly here could be lost while the window is still appearing.
        Dispatcher.BeginInvoke(new Action(setfocus), DispatcherPriority.Loaded);
    }

    private void setfocus()
    {
        tbCurPass.InputFocus();
    }
}
/// <summary>
/// Chart request message naming the symbol and the from/to range, all as strings.
/// </summary>
[Serializable]
public sealed class ChartApi : NorenStreamMessage
{
    public ChartApi() { }
    public string sym { get; set; }
    public string from { get; set; }
    public string to { get; set; }
}
public sealed class ChartData : ObservableObject
{
    #region Properties
    private DateTime _date;
    public DateTime Date
    {
        get => _date;
        set
        {
            if (DateTime.Equals(_date, value))
            {
                return;
            }

            _date = value;
            OnPropertyChanged(PropertyNames.Date);
        }
    }

    /// <summary>
    /// Divisor from raw integer rates to prices. It is set by the TimepriceParams update and not
    /// copied by the ChartData overload.
    /// </summary>
    public double _mpc = 100;
    private double _price;
    public double Price
    {
        get => _price;
        set
        {
            if (_price == value)
            {
                return;
            }

            _price = value;
            OnPropertyChanged(PropertyNames.Price);
        }
    }

    private double _open;
    public double Open
    {
        get => _open;
        set
        {
            if (_open == value)
            {
                return;
            }

            _open = value;
            OnPropertyChanged(PropertyNames.Open);
        }
    }

    private double _close;
    public double Close
    {
        get => _close;
        set
        {
            if (_close == value)
            {
                return;
            }

            _close = value;
            OnPropertyChanged(PropertyNames.Close);
        }
    }

    private double _high;
    public double High
    {
        get => _high;
        set
        {
            if (_high == value)
            {
                return;
            }

            _high = value;
            OnPropertyChanged(PropertyNames.High);
        }
    }

    private double _low;
    public double Low
    {
        get => _low;
        set
        {
            if (_low == value)
            {
                return;
            }

            _low = value;
            OnPropertyChanged(PropertyNames.Low);
        }
    }

    private long _volume;
    public long Volume
    {
        get => _volume;
        set
        {
            if (_volume == value)
            {
                return;
            }

            _volume = value;
            OnPropertyChanged(PropertyNames.Volume);
        }
    }

    private System.Windows.Media.Color _VolumeColor;
    public System.Windows.Media.Color VolumeColor
    {
        get => _VolumeColor;
        set
        {
            if (System.Windows.Media.Color.Equals(_VolumeColor, value))
            {
                return;
            }

            _VolumeColor = value;
            OnPropertyChanged(PropertyNames.VolumeColor);
        }
    }
    #endregion

    public ChartData()
    {
    }

    public ChartData(ChartData source)
    {

        UpdateFromSource(source);
    }

    /// <summary>
    /// Each field is set only when its string parses. Unparsable or null values leave it 0. Close
    /// also sets Price, and volume is parsed as a double and truncated to long.
    /// </summary>
    public ChartData(ChartDataItem source)
    {
        if (double.TryParse(source.OpenRate(), out var res))
        {
            Open = res;
        }
        if (double.TryParse(source.HighRate(), out res))
        {
            High = res;
        }
        if (double.TryParse(source.LowRate(), out res))
        {
            Low = res;
        }
        if (double.TryParse(source.CloseRate(), out res))
        {
            Close = res;
            this.Price = res;
        }
        if (double.TryParse(source.Volume(), out res))
        {
            Volume = (long)res;
        }
        if (long.TryParse(source.TimeStamp(), out var lngval))
        {
            Date = UFT_Convertor.GetDateAndTimeFromLong((ulong)lngval, string.Empty);
        }
        UpdateColor();
    }

    /// <summary>
    /// Copies every value field but recomputes the colour instead of copying VolumeColor. The color
    /// then always matches the copied Open and Close.
    /// </summary>
    public void UpdateFromSource(ChartData source)
    {
        Date = source.Date;
        Price = source.Price;
        Open = source.Open;
        Close = source.Close;
        High = source.High;
        Low = source.Low;
        Volume = source.Volume;

        UpdateColor();
    }

    /// <summary>
    /// Raw integer rates are divided by PricePrecision times Multiplier, or by 100 when there is no
    /// item. Example: OpenRate 12345 with divisor 100 gives 123.45. Each rate is assigned raw and
    /// then divided, so it raises two change notifications.
    /// </summary>
    public void UpdateFromSource(OmsProtos.TimepriceParams source, MarketWatchItem item)
    {
        _mpc = item == null ? 100 : item.ScripInfo.PricePrecision * item.ScripInfo.Multiplier;
        Open = source.OpenRate; Open = Open / _mpc;
        High = source.HighRate; High = High / _mpc;
        Low = source.LowRate; Low = Low / _mpc;
        Close = source.CloseRate; Close = Close / _mpc;
        Price = Close;
        Volume = source.DifferentialVolume;
        Date = UFT_Convertor.GetDateAndTimeFromLong(source.NorenTimeStamp, string.Empty);

        UpdateColor();
    }

    /// <summary>
    /// Must run after Open and Close are set. Up or flat bars get a half-transparent green, down
    /// bars a half-transparent red.
    /// </summary>
    public void UpdateColor()
    {
        if (Close >= Open)
        {
            VolumeColor = System.Windows.Media.Color.FromArgb(127, 80, 205, 80);
        }
        else
        {
            VolumeColor = System.Windows.Media.Color.FromArgb(127, 255, 0, 0);
        }
    }
}
/// <summary>
/// Holds each candle field as a raw string, read and written through method pairs rather than
/// properties. Parsing happens in ChartData.
/// </summary>
[Serializable]
public sealed class ChartDataItem : NorenResponseMsg
{
    private string _sym;
    private string _o;
    private string _h;
    private string _l;
    private string _c;
    private string _tt;
    private string _v;
    public ChartDataItem() { }

    public string Symbol()
    {
        return _sym;
    }

    public void Symbol(string value)
    {
        _sym = value;
    }

    public string OpenRate()
    {
        return _o;
    }

    public void OpenRate(string value)
    {
        _o = value;
    }

    public string HighRate()
    {
        return _h;
    }

    public void HighRate(string value)
    {
        _h = value;
    }

    public string LowRate()
    {
        return _l;
    }

    public void LowRate(string value)
    {
        _l = value;
    }

    public string CloseRate()
    {
        return _c;
    }

    public void CloseRate(string value)
    {
        _c = value;
    }

    public string TimeStamp()
    {
        return _tt;
    }

    public void TimeStamp(string value)
    {
        _tt = value;
    }

    public string Volume()
    {
        return _v;
    }

    public void Volume(string value)
    {
        _v = value;
    }
}
public sealed class ChartDataResponse : NorenListResponseMsg<ChartDataItem>
{
    public ChartDataResponse() { }
    /// <summary>
    /// Returns the ValueList of the base list message.
    /// </summary>
    public List<ChartDataItem> GetItems()
    {
        return ValueList;
    }
}
