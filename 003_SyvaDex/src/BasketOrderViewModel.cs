/*
 * Backs a basket order window. Orders entered in the form become BasketItemData rows in
 * BasketsList, which the grid shows, and basket files (one header line, then comma-separated rows)
 * are read into it and written from it. Checked rows are placed through one of three paths chosen
 * by the basket kind flags (normal or AMO, CO, BO); each path either sends a request at once or
 * queues it in pendingOrders for the DispatcherTimer to send one per tick. The same rows can be
 * sent for a basket margin or optimize request, and the reply fills the status bar and may reorder
 * the rows. Init must receive the window before any member that touches it runs, since the
 * constructor leaves window null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using OmsProtos;
using static MilaBex.NorenConstants;

namespace SyvaDex;

public sealed partial class BasketOrderViewModel : BaseWinViewModel
{
    /// <summary>
    /// Column positions of one basket row in the comma-separated files. WriteBasketFile writes
    /// them, and ItemFromLine, AddBasketItemFromLine and ValidateImportLine read them.
    /// GetHeaderItems lists its names in the same order, so moving one index changes the file
    /// layout for writing and reading alike, and files written before the change would no longer
    /// line up.
    /// </summary>
    public static int INDEX_EXCHANGE = 0;
    public static int INDEX_INSTRUMENT = 1;
    public static int INDEX_SYMBOL = 2;
    public static int INDEX_OPTYPE = 3;
    public static int INDEX_STRIKE = 4;
    public static int INDEX_EXPIRY = 5;
    public static int INDEX_ACCOUNT = 6;
    public static int INDEX_TRANSTYPE = 7;
    public static int INDEX_CUSTFIRM = 8;
    public static int INDEX_PRODTYPE = 9;
    public static int INDEX_ORDTYPE = 10;
    public static int INDEX_ORDDUR = 11;
    public static int INDEX_PRICE = 12;
    public static int INDEX_QTY = 13;
    public static int INDEX_TRIGPRICE = 14;
    public static int INDEX_DISCLOSEQTY = 15;
    public static int INDEX_REMARKS = 16;
    public static int INDEX_PRODPROT = 17;
    public static int INDEX_PCODE = 18;
    /// <summary>
    /// INDEX_ISIN and INDEX_SLPRICE both name position 19. In a normal basket row that slot is the
    /// ISIN column, always written empty; in a CO/BO row it holds SLPrice. Which meaning applies
    /// depends on the basket kind flags at the moment the row is written or read.
    /// </summary>
    public static int INDEX_ISIN = 19;
    /// <summary>
    /// Row widths. COL_CNT_NORML (19) covers positions 0 to 18 for a window that is neither CO/BO
    /// nor normal, COL_CNT_NEW (20) adds the ISIN slot for a normal basket, and COL_CNT_COBO (22)
    /// adds the SLPrice, TargetPrice and TrailingSLPrice slots. GetHeaderItems yields 19, 20 or 22
    /// names to match, and IsValidBasketFile uses 19 and 22 as its minimum header widths.
    /// </summary>
    public static int COL_CNT_NORML = 19;
    public static int INDEX_SLPRICE = 19;
    public static int INDEX_TARGETPRICE = 20;
    public static int INDEX_TSLVALUE = 21;
    public static int COL_CNT_COBO = 22;
    public static int COL_CNT_NEW = 20;

    /// <summary>
    /// True for either a cover or a bracket basket. The IsCOBasket and IsBOBasket setters raise it
    /// when they turn on, and clearing it clears both, so the three flags stay in step whichever
    /// one a caller changes through these setters. It also drives the algo placement button: the
    /// button is hidden for CO/BO, and on clearing it is shown again only when the user's enabled
    /// segments contain the same key Init checks as a role.
    /// </summary>
    public bool IsCOBOBasket
    {
        get => isCOBOBasket;
        set
        {
            if (isCOBOBasket == value)
                return;

            isCOBOBasket = value;

            OnPropertyChanged(nameof(IsCOBOBasket)); // nameof(IsCOBOBasket)

            // Clearing the combined flag must also clear both specific flags, or a later
            // IsCOBasket check would still route placement to the cover order path.
            if (!IsCOBOBasket)
            {
                IsBOBasket = false;
                IsCOBasket = false;

                if (NorenStores.userData.EnabledSegSet.Contains("f()/`$ktc"))
                    IsPlaceAlgoVisible = true;
            }
            else
            {
                IsPlaceAlgoVisible = false;
            }
        }
    }

    public bool IsCOBOTrial
    {
        get => isCOBOTrial;
        set
        {
            if (isCOBOTrial == value)
                return;

            isCOBOTrial = value;
            OnPropertyChanged(nameof(IsCOBOTrial)); // nameof(IsCOBOTrial)
        }
    } // to enable & disable controls with trial setting

    public bool IsCOTrialEnabled
    {
        get => isCOTrialEnabled;
        set
        {
            if (isCOTrialEnabled == value)
                return;

            isCOTrialEnabled = value;
            OnPropertyChanged(nameof(IsCOTrialEnabled)); // nameof(IsCOTrialEnabled)
        }
    }

    /// <summary>
    /// Kept as text exactly as typed. AddScritToBasket copies it into the row unchanged, and only
    /// the CO/BO placement paths convert it with ConvertRupeesToPaisa at send time.
    /// </summary>
    public string SLPrice
    {
        get => slPrice;
        set
        {
            if (string.Equals(slPrice, value, StringComparison.Ordinal))
                return;

            slPrice = value;

            OnPropertyChanged(nameof(SLPrice)); // nameof(SLPrice)
        }
    }

    public string TargetPrice
    {
        get => targetPrice;
        set
        {
            if (string.Equals(targetPrice, value, StringComparison.Ordinal))
                return;

            targetPrice = value;

            OnPropertyChanged(nameof(TargetPrice)); // nameof(TargetPrice)
        }
    }

    public string TrailingSLPrice
    {
        get => trailingSLPrice;
        set
        {
            if (string.Equals(trailingSLPrice, value, StringComparison.Ordinal))
                return;

            trailingSLPrice = value;

            OnPropertyChanged(nameof(TrailingSLPrice)); // nameof(TrailingSLPrice)
        }
    }

    /// <summary>
    /// Whether the trailing box is ticked; UpdateTrialState and CheckTrialAllowed clear it whenever
    /// trial is not allowed, and EditSelectedItem sets it only for rows that have a trailing value.
    /// </summary>
    public bool IsTrailingCheck
    {
        get => isTrailingCheck;
        set
        {
            if (isTrailingCheck == value)
                return;

            isTrailingCheck = value;
            OnPropertyChanged(nameof(IsTrailingCheck)); // nameof(IsTrailingCheck)
        }
    }

    /// <summary>
    /// SetMode sets this true for a window that is neither AMO, CO nor BO, and the CO and BO
    /// setters clear it. It picks the 20-column file layout in WriteBasketFile and GetHeaderItems,
    /// and OpenMultiplierFactor opens its editor only while it is set.
    /// </summary>
    public bool IsNormalBasket
    {
        get => isNormalBasket;
        set
        {
            if (isNormalBasket == value)
                return;

            isNormalBasket = value;
            OnPropertyChanged(nameof(IsNormalBasket)); // nameof(IsNormalBasket)
        }
    }

    /// <summary>
    /// Turning CO on clears IsBOBasket and IsNormalBasket and sets IsCOBOBasket, so CO and BO
    /// cannot both end up true through these setters. Turning it off changes nothing else:
    /// IsCOBOBasket stays true until it is cleared directly or BO is turned on.
    /// </summary>
    public bool IsCOBasket
    {
        get => isCOBasket;
        set
        {
            if (isCOBasket == value)
                return;

            isCOBasket = value;

            OnPropertyChanged(nameof(IsCOBasket)); // nameof(IsCOBasket)


            // The cascade runs after the notification, so bindings see CO turn on before the other
            // flags follow.
            if (IsCOBasket)
            {
                IsBOBasket = false;
                IsCOBOBasket = true;
                IsNormalBasket = false;
            }
        }
    }

    /// <summary>
    /// Mirror of IsCOBasket: turning BO on clears CO and the normal flag and sets IsCOBOBasket;
    /// turning it off leaves the combined flag as it is.
    /// </summary>
    public bool IsBOBasket
    {
        get => isBOBasket;
        set
        {
            if (isBOBasket == value)
                return;

            isBOBasket = value;

            OnPropertyChanged(nameof(IsBOBasket)); // nameof(IsBOBasket)


            if (IsBOBasket)
            {
                IsCOBOBasket = true;
                IsCOBasket = false;
                IsNormalBasket = false;

            }
        }
    }

    /// <summary>
    /// DevExpress ObservableCollectionCore behind the grid. Bulk loads call BeginUpdate only when
    /// IsLockUpdate is false, so no second batch is opened while one is running, and EndUpdate only
    /// when IsLockUpdate is true.
    /// </summary>
    public ObservableCollectionCore<BasketItemData> BasketsList
    {
        get => basketsList;
        set
        {
            if (Equals(basketsList, value))
                return;


            basketsList = value;
            OnPropertyChanged(nameof(BasketsList)); // nameof(BasketsList)
        }
    }

    /// <summary>
    /// Basket files listed for the chosen folder. LoadBasketFolder clears and refills it, and
    /// ExportBaskets adds the newly written file when it is not already listed.
    /// </summary>
    public ObservableCollection<string> bsktFilePaths
    {
        get => basketFilePaths;
        set
        {
            if (Equals(basketFilePaths, value))
                return;

            basketFilePaths = value;
            OnPropertyChanged(nameof(bsktFilePaths)); // nameof(bsktFilePaths)
        }
    }

    /// <summary>
    /// Status bar totals, kept as formatted text. UpdateStatusBar fills all four from the visible
    /// rows, and ResetStatusBar writes placeholders when the basket is empty.
    /// </summary>
    public string StatusBarBuyQty
    {
        get => statusBarBuyQty;
        set
        {
            if (string.Equals(statusBarBuyQty, value, StringComparison.Ordinal))
                return;

            statusBarBuyQty = value;
            OnPropertyChanged(nameof(StatusBarBuyQty)); // nameof(StatusBarBuyQty)
        }
    }

    public string StatusBarSellQty
    {
        get => statusBarSellQty;
        set
        {
            if (string.Equals(statusBarSellQty, value, StringComparison.Ordinal))
                return;

            statusBarSellQty = value;
            OnPropertyChanged(nameof(StatusBarSellQty)); // nameof(StatusBarSellQty)
        }
    }

    public string StatusBarBuyVal
    {
        get => statusBarBuyVal;
        set
        {
            if (string.Equals(statusBarBuyVal, value, StringComparison.Ordinal))
                return;

            statusBarBuyVal = value;
            OnPropertyChanged(nameof(StatusBarBuyVal)); // nameof(StatusBarBuyVal)
        }
    }

    public string StatusBarSellVal
    {
        get => statusBarSellVal;
        set
        {
            if (string.Equals(statusBarSellVal, value, StringComparison.Ordinal))
                return;

            statusBarSellVal = value;
            OnPropertyChanged(nameof(StatusBarSellVal)); // nameof(StatusBarSellVal)
        }
    }

    /// <summary>
    /// Choosing a file loads it. A non-blank value first offers to clear the current rows: answer 1
    /// clears them, and any other answer keeps them, so the file's rows are appended. The file is
    /// then read inside one update batch and the totals are recomputed. Because equal values are
    /// ignored, LoadBasketFolder sets this to empty before reselecting, so picking the same path
    /// again still reloads it.
    /// </summary>
    public string selectedFilePath
    {
        get => selectedFile;
        set
        {
            if (string.Equals(selectedFile, value, StringComparison.Ordinal))
                return;

            selectedFile = value;
            OnPropertyChanged(nameof(selectedFilePath));

            // A blank path only notifies; nothing is cleared or read.
            if (!string.IsNullOrWhiteSpace(selectedFile))
            {
                if (BasketsList.Count > 0)
                {
                    if (UFT_Helper.ShowMessageBox(window, "gch}q|pB{ri{w", "MarketWatch DataStructure change", MsgBoxButtons.YesNo,
                            IconType.Question, true) == 1)
                    {
                        ClearBaskets();
                    }
                }

                // The batch is opened only when none is open, and closed afterwards whether
                // ReadBasketFile or this setter opened it.
                if (!BasketsList.IsLockUpdate)
                    BasketsList.BeginUpdate();
                ReadBasketFile(selectedFile);
                if (BasketsList.IsLockUpdate)
                    BasketsList.EndUpdate();

                UpdateStatusBar();
            }
        }
    }

    /// <summary>
    /// Must run before any member that touches the window: window stays null from the constructor
    /// until here. It is assigned first because LoadBasketFolder, called below, writes to
    /// window.cbExchange. Init then creates the window-state and close commands, reapplies the
    /// language, reopens the basket folder last saved under the abag setting (LoadBasketFolder
    /// stores it there), sets the algo button by role, and creates the apply-price command.
    /// </summary>
    public void Init(BasketOrderWindow basketWindow)
    {
        window = basketWindow;
        cmdMaximizeBskt = new(OnMaximize);
        cmdMinimizeBskt = new(OnMinimize);
        cmdCloseBskt = new(OnClose);
        UFT_Helper.ChangeLangauge();
        string cfgPath = NorenStores.settingsStore.GetValue(UFTConstants.abag, string.Empty);
        if (!string.IsNullOrEmpty(cfgPath))
            LoadBasketFolder(cfgPath, true);

        IsPlaceAlgoVisible =
            UFT_Helper.IsRoleEnabled(
                "f()/`$ktc");
        cmdApplyPrice = new(OnApplyPrice);
    }

    /// <summary>
    /// The scrip the entry form works on. SetCurrentScrip is the path that also binds the entry
    /// boxes to its ScripInfo; a plain assignment, as RefreshCurrentScrip does with null, changes
    /// only the value.
    /// </summary>
    public UFT_Stores.MarketWatchItem CurrentScrip
    {
        get => currentScrip;
        set
        {
            if (Equals(currentScrip, value))
                return;

            currentScrip = value;

            OnPropertyChanged(nameof(CurrentScrip)); // nameof(CurrentScrip)
        }
    }

    /// <summary>
    /// Changing the exchange rebuilds every choice list of the form for it and selects the first
    /// entry of each. The order side is the exception: it is kept while the new list still offers
    /// it. Null and equal values are ignored, which is why ResetForm assigns an empty string first.
    /// Any exception inside is swallowed, and the lists stay as far as they got.
    /// </summary>
    public string Exchange
    {
        get => exchange;
        set
        {
            if (string.Equals(exchange, value, StringComparison.Ordinal))
                return;

            if (value == null)
                return;

            try
            {
                exchange = value;
                OnPropertyChanged(nameof(Exchange)); // nameof(Exchange)      


                // Order sides are loaded first, so the SelectedTransType check further down sees
                // the new list.
                TransTypes = NorenStores.userData.GetTransTypes(exchange);

                {
                    // Order types come from the Basket order mode, while products and durations
                    // use the Regular mode.
                    ProdList = NorenStores.userData.GetProductTypes(exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                    OrderTypes = new(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Basket, exchange, string.Empty));
                    // CO/BO baskets drop one order type outright, and a second one unless the user
                    // holds the role checked here. A separate role drops both types from any
                    // basket kind.
                    if (IsCOBOBasket)
                    {
                        if (OrderTypes.Contains("f`$hp``$;ulq"))
                            OrderTypes.Remove("f`$hp``$;ulq");
                        if (!UFT_Helper.IsRoleEnabled("g`%46+${lp``q"))
                            if (OrderTypes.Contains("f`$hp``$Puvh"))
                                OrderTypes.Remove("f`$hp``$Puvh");
                    }

                    if (UFT_Helper.IsRoleEnabled("f+&"))
                    {
                        if (OrderTypes.Contains("f`$hp``$Puvh"))
                            OrderTypes.Remove("f`$hp``$Puvh");

                        if (OrderTypes.Contains("f`$hp``$;ulq"))
                            OrderTypes.Remove("f`$hp``$;ulq");
                    }

                    OrderDurations = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, exchange, string.Empty);
                }

                // Each list falls back to its first entry; an empty list leaves the previous
                // selection in place.
                if (OrderTypes.Count > 0)
                    SelectedOrderType = OrderTypes[0];

                if (ProdList.Count > 0)
                    SelectedProduct = ProdList[0];

                if (OrderDurations.Count > 0)
                    SelectedOrdDur = OrderDurations[0];

                if (TransTypes.Count > 0)
                {
                    if (string.IsNullOrEmpty(SelectedTransType) || !TransTypes.Contains(SelectedTransType))
                        SelectedTransType = TransTypes[0];
                }


                // The window parts run only after Init, while window is set, because the exchange
                // can be assigned earlier.
                if (window != null)
                {
                    window.clientSearchBox.SetExchange(exchange);
                    // The price and market-protection boxes show their choice column for one
                    // exchange only.
                    window.tbPrice.IsChoiceColumnVisible = exchange == "fvo}%dkmld" ? true : false;
                    window.tbMktProt.IsChoiceColumnVisible = exchange == "fvo}%dkmld" ? true : false;

                    // The disclosed-quantity box is re-evaluated with the new exchange and the
                    // duration just selected above.
                    DataValidator.UpdateDisclosedQtyField(window.tbEntry3, exchange, SelectedOrdDur, null);
                    LoadCustFirms(exchange, null, null);
                }

                // The first dealer code of the exchange becomes the default Exch_Pcode.
                ExchPcodeList = NorenStores.entityStore.GetDealers(exchange);
                if (ExchPcodeList.Count > 0)
                {
                    Exch_Pcode = ExchPcodeList[0];
                }

                // Trial controls follow the order type just selected. The type compared here is
                // passed to UpdateTrialState as isMarket true, which turns trial off.
                if (SelectedOrderType == "f`$hp``$Puvh")
                {
                    UpdateTrialState(true);
                }
                else
                {
                    UpdateTrialState(false);
                }
            }
            catch
            {
            }
        }
    }

    public string AccountId
    {
        get => accountId;
        set
        {
            if (string.Equals(accountId, value, StringComparison.Ordinal))
                return;

            accountId = value;
            OnPropertyChanged(nameof(AccountId)); // nameof(AccountId)
        }
    }

    public string CustFirm
    {
        get => custFirm;
        set
        {
            if (string.Equals(custFirm, value, StringComparison.Ordinal))
                return;

            custFirm = value;
            OnPropertyChanged(nameof(CustFirm)); // nameof(CustFirm)
        }
    }

    /// <summary>
    /// Product choices for the exchange, rebuilt by the Exchange setter.
    /// </summary>
    public List<string> ProdList
    {
        get => prodList;
        set
        {
            if (Equals(prodList, value))
                return;

            prodList = value;
            OnPropertyChanged(nameof(ProdList)); // nameof(ProdList)
        }
    }

    public string SelectedProduct
    {
        get => selectedProduct;
        set
        {
            if (string.Equals(selectedProduct, value, StringComparison.Ordinal))
                return;

            selectedProduct = value;
            OnPropertyChanged(nameof(SelectedProduct)); // nameof(SelectedProduct)
        }
    }

    /// <summary>
    /// The Exchange setter removes entries from this collection in place after building it, so the
    /// bound list shows the reduced set.
    /// </summary>
    public ObservableCollection<string> OrderTypes
    {
        get => orderTypes;
        set
        {
            if (Equals(orderTypes, value))
                return;

            orderTypes = value;
            OnPropertyChanged(nameof(OrderTypes)); // nameof(OrderTypes)
        }
    }

    public List<string> OrderDurations
    {
        get => orderDurations;
        set
        {
            if (Equals(orderDurations, value))
                return;

            orderDurations = value;
            OnPropertyChanged(nameof(OrderDurations)); // nameof(OrderDurations)
        }
    }

    public List<string> TransTypes
    {
        get => transTypes;
        set
        {
            if (Equals(transTypes, value))
                return;

            transTypes = value;
            OnPropertyChanged(nameof(TransTypes));
        }
    }

    /// <summary>
    /// Outside Modify mode, a new side refilters the client box and reloads the account and its
    /// firm codes through RefreshAccount. In Modify mode the account of the edited row stays as
    /// EditSelectedItem set it.
    /// </summary>
    public string SelectedTransType
    {
        get => selectedTransType;
        set
        {
            if (string.Equals(selectedTransType, value, StringComparison.Ordinal))
                return;

            selectedTransType = value;
            OnPropertyChanged(nameof(SelectedTransType)); // nameof(SelectedTransType)

            if (selectedTransType != null && Exchange != null)
            {
                if (DefBtnText != "B{`e") // not in modify mode
                {
                    window?.clientSearchBox?.ApplyFilter(Exchange, selectedTransType);
                    RefreshAccount();
                }
            }
        }
    }

    public string SelectedOrderType
    {
        get => selectedOrderType;
        set
        {
            if (string.Equals(selectedOrderType, value, StringComparison.Ordinal))
                return;

            selectedOrderType = value;
            OnPropertyChanged(nameof(SelectedOrderType)); // nameof(SelectedOrderType)
        }
    }

    /// <summary>
    /// Each new duration re-evaluates the disclosed-quantity box (tbEntry3) for the current
    /// exchange. Before Init, window?. passes null for the box.
    /// </summary>
    public string SelectedOrdDur
    {
        get => selectedOrdDur;
        set
        {
            if (string.Equals(selectedOrdDur, value, StringComparison.Ordinal))
                return;

            selectedOrdDur = value;
            OnPropertyChanged(nameof(SelectedOrdDur)); // nameof(SelectedOrdDur)

            DataValidator.UpdateDisclosedQtyField(window?.tbEntry3, Exchange, selectedOrdDur, null);
        }
    }

    public string Price
    {
        get => price;
        set
        {
            if (string.Equals(price, value, StringComparison.Ordinal))
                return;

            price = value;
            OnPropertyChanged(nameof(Price)); // nameof(Price)
        }
    }

    public string TriggerPrice
    {
        get => triggerPrice;
        set
        {
            if (string.Equals(triggerPrice, value, StringComparison.Ordinal))
                return;

            triggerPrice = value;
            OnPropertyChanged(nameof(TriggerPrice)); // nameof(TriggerPrice)
        }
    }

    /// <summary>
    /// Number of extra copies added after each new row; 0 means none. AddDuplicates reads it, and
    /// ResetForm and ClearAll set it back to 0.
    /// </summary>
    public int dupCount
    {
        get => duplicateCount;
        set
        {
            if (duplicateCount == value)
                return;

            duplicateCount = value;
            OnPropertyChanged(nameof(dupCount)); // nameof(dupCount)
        }
    }

    /// <summary>
    /// A new quantity also recomputes the default disclosed quantity from the new value, before it
    /// is stored. In Modify mode this happens only when the old quantity is nonzero, so the first
    /// quantity loaded into a form still at 0 keeps the disclosed quantity; EditSelectedItem then
    /// writes the row's own disclosed quantity anyway.
    /// </summary>
    public long Qty
    {
        get => qty;
        set
        {
            if (qty == value)
                return;

            if (mode == UFTConstants.EntryAction.Modify)
            {
                if (qty != 0)
                {
                    TextDiscQty = DataValidator.GetDefaultDisclosedQty(value, Exchange, TextDiscQty, SelectedOrdDur, string.Empty);
                }
            }
            else
                TextDiscQty = DataValidator.GetDefaultDisclosedQty(value, Exchange, TextDiscQty, SelectedOrdDur, string.Empty);

            qty = value;
            OnPropertyChanged(nameof(Qty)); // nameof(Qty)
        }
    }

    public long TextDiscQty
    {
        get => discQty;
        set
        {
            if (discQty == value)
                return;

            discQty = value;
            OnPropertyChanged(nameof(TextDiscQty)); // nameof(TextDiscQty)
        }
    }

    public string TextRemarks
    {
        get => remarks;
        set
        {
            if (string.Equals(remarks, value, StringComparison.Ordinal))
                return;

            remarks = value;
            OnPropertyChanged(nameof(TextRemarks)); // nameof(TextRemarks)
        }
    }

    /// <summary>
    /// Window title, written by SetMode from the basket kind and the mode.
    /// </summary>
    public string WinTittle
    {
        get => winTitle;
        set
        {
            if (string.Equals(winTitle, value, StringComparison.Ordinal))
                return;

            winTitle = value;
            OnPropertyChanged(nameof(WinTittle)); // nameof(WinTittle)
        }
    }

    /// <summary>
    /// SetMode makes the buttons Visible first and hides them for CO and BO baskets.
    /// </summary>
    public Visibility BtnVisibility
    {
        get => btnVisibility;
        set
        {
            if (btnVisibility == value)
                return;

            btnVisibility = value;
            OnPropertyChanged(nameof(BtnVisibility)); // nameof(BtnVisibility)
        }
    }

    /// <summary>
    /// Init sets this from the role. The CO/BO and AMO setters hide it, and show it again only when
    /// the user's enabled segments contain the same key.
    /// </summary>
    public bool IsPlaceAlgoVisible
    {
        get => isPlaceAlgoVisible;
        set
        {
            if (isPlaceAlgoVisible == value)
                return;

            isPlaceAlgoVisible = value;
            OnPropertyChanged(nameof(IsPlaceAlgoVisible)); // nameof(IsPlaceAlgoVisible)
        }
    }

    /// <summary>
    /// Read by ValidateCoverOrderItem as the side for its circuit checks; it starts true.
    /// </summary>
    public bool IsBuy
    {
        get => isBuy;
        set
        {
            if (isBuy == value)
                return;

            isBuy = value;
            OnPropertyChanged(nameof(IsBuy)); // nameof(IsBuy)
        }
    }

    /// <summary>
    /// An AMO window hides the algo button, and turning AMO off shows it again only when that
    /// segment is enabled. SetMode uses the flag for the title and button choice, and
    /// PlaceNormalBasket uses it to mark every request as AMO and to run the interop question.
    /// </summary>
    public bool IsAmoBasketWindow
    {
        get => isAmoBasketWindow;
        set
        {
            if (isAmoBasketWindow == value)
                return;

            isAmoBasketWindow = value;
            OnPropertyChanged(nameof(IsAmoBasketWindow)); // nameof(IsAmoBasketWindow)

            if (IsAmoBasketWindow)
            {
                IsPlaceAlgoVisible = false;
            }
            else
            {
                if (NorenStores.userData.EnabledSegSet.Contains("f()/`$ktc"))
                    IsPlaceAlgoVisible = true;
            }
        }
    }

    /// <summary>
    /// Multi-selection of the grid. DeleteSelectedItems, OpenMultiplierFactor, ModifyClient and
    /// ModifyOrderSide act on it, and the constructor creates it empty so Count can be read before
    /// anything is selected.
    /// </summary>
    public ObservableCollection<BasketItemData> SelectedBsktItems
    {
        get => selectedBsktItems;
        set
        {
            if (Equals(selectedBsktItems, value))
                return;

            selectedBsktItems = value;
            OnPropertyChanged(nameof(SelectedBsktItems)); // nameof(SelectedBsktItems)
        }
    }

    /// <summary>
    /// The row in focus. EditSelectedItem loads it into the form, and SetMode(Modify) stores it as
    /// ModifyItem.
    /// </summary>
    public BasketItemData SelectedBsktItem
    {
        get => selectedBsktItem;
        set
        {
            if (Equals(selectedBsktItem, value))
                return;

            selectedBsktItem = value;
            OnPropertyChanged(nameof(SelectedBsktItem)); // nameof(SelectedBsktItem)
        }
    }

    /// <summary>
    /// The row DeleteSelectedItems puts back as the grid selection after removing rows.
    /// </summary>
    public BasketItemData curSelectedBsktItem
    {
        get => currentSelectedBsktItem;
        set
        {
            if (Equals(currentSelectedBsktItem, value))
                return;

            currentSelectedBsktItem = value;
            OnPropertyChanged(nameof(curSelectedBsktItem)); // nameof(curSelectedBsktItem)
        }
    }

    /// <summary>
    /// The row being edited in Modify mode, and null in Add mode. DeleteSelectedItems asks for
    /// confirmation before removing this row.
    /// </summary>
    public BasketItemData ModifyItem
    {
        get => modifyItem;
        set
        {
            if (Equals(modifyItem, value))
                return;

            modifyItem = value;
            OnPropertyChanged(nameof(ModifyItem)); // nameof(ModifyItem)
        }
    }

    /// <summary>
    /// Bindable commands. The constructor creates most of them and Init the window ones, each
    /// routed to one of the On... handlers or a public method further down.
    /// </summary>
    public RelayCommand cmdClickOptimizeBasket
    {
        get => optimizeBasketCommand;
        set
        {
            if (Equals(optimizeBasketCommand, value)) return;
            optimizeBasketCommand = value;
            OnPropertyChanged(nameof(cmdClickOptimizeBasket)); // nameof(cmdClickOptimizeBasket)
        }
    }

    public RelayCommand cmdClickBasketOrderMargin
    {
        get => basketOrderMarginCommand;
        set
        {
            if (Equals(basketOrderMarginCommand, value)) return;
            basketOrderMarginCommand = value;
            OnPropertyChanged(nameof(cmdClickBasketOrderMargin)); // nameof(cmdClickBasketOrderMargin)
        }
    }

    public RelayCommand cmdAddToBasket
    {
        get => addToBasketCommand;
        set
        {
            if (Equals(addToBasketCommand, value))
                return;

            addToBasketCommand = value;
            OnPropertyChanged(nameof(cmdAddToBasket)); // nameof(cmdAddToBasket)
        }
    }

    public RelayCommand cmdClearBaskets
    {
        get => clearBasketsCommand;
        set
        {
            if (Equals(clearBasketsCommand, value))
                return;

            clearBasketsCommand = value;
            OnPropertyChanged(nameof(cmdClearBaskets)); // nameof(cmdClearBaskets)
        }
    }

    public RelayCommand cmdPlaceBasket
    {
        get => placeBasketCommand;
        set
        {
            if (Equals(placeBasketCommand, value))
                return;

            placeBasketCommand = value;
            OnPropertyChanged(nameof(cmdPlaceBasket)); // nameof(cmdPlaceBasket)
        }
    }

    public RelayCommand cmdPlacePAmoBasket
    {
        get => placePAmoBasketCommand;
        set
        {
            if (Equals(placePAmoBasketCommand, value))
                return;

            placePAmoBasketCommand = value;
            OnPropertyChanged(nameof(cmdPlacePAmoBasket)); // nameof(cmdPlacePAmoBasket)
        }
    }

    public RelayCommand cmdPlaceAmoBasket
    {
        get => placeAmoBasketCommand;
        set
        {
            if (Equals(placeAmoBasketCommand, value))
                return;

            placeAmoBasketCommand = value;
            OnPropertyChanged(nameof(cmdPlaceAmoBasket)); // nameof(cmdPlaceAmoBasket)
        }
    }

    public RelayCommand cmdImportBasket
    {
        get => importBasketCommand;
        set
        {
            if (Equals(importBasketCommand, value))
                return;

            importBasketCommand = value;
            OnPropertyChanged(nameof(cmdImportBasket)); // nameof(cmdImportBasket)
        }
    }

    public RelayCommand cmdExportBasket
    {
        get => exportBasketCommand;
        set
        {
            if (Equals(exportBasketCommand, value))
                return;

            exportBasketCommand = value;
            OnPropertyChanged(nameof(cmdExportBasket)); // nameof(cmdExportBasket)
        }
    }

    public RelayCommand cmdCheckAll
    {
        get => checkAllCommand;
        set
        {
            if (Equals(checkAllCommand, value))
                return;

            checkAllCommand = value;
            OnPropertyChanged(nameof(cmdCheckAll)); // nameof(cmdCheckAll)
        }
    }

    public RelayCommand cmdDeleteBasket
    {
        get => deleteBasketCommand;
        set
        {
            if (Equals(deleteBasketCommand, value))
                return;

            deleteBasketCommand = value;
            OnPropertyChanged(nameof(cmdDeleteBasket)); // nameof(cmdDeleteBasket)
        }
    }

    public RelayCommand cmdUnCheckAll
    {
        get => unCheckAllCommand;
        set
        {
            if (Equals(unCheckAllCommand, value))
                return;

            unCheckAllCommand = value;
            OnPropertyChanged(nameof(cmdUnCheckAll)); // nameof(cmdUnCheckAll)
        }
    }

    public RelayCommand cmdMinimizeBskt
    {
        get => minimizeCommand;
        set
        {
            if (Equals(minimizeCommand, value))
                return;

            minimizeCommand = value;
            OnPropertyChanged(nameof(cmdMinimizeBskt)); // nameof(cmdMinimizeBskt)
        }
    }

    public RelayCommand cmdCloseBskt
    {
        get => closeCommand;
        set
        {
            if (Equals(closeCommand, value))
                return;

            closeCommand = value;
            OnPropertyChanged(nameof(cmdCloseBskt)); // nameof(cmdCloseBskt)
        }
    }

    public RelayCommand cmdMaximizeBskt
    {
        get => maximizeCommand;
        set
        {
            if (Equals(maximizeCommand, value))
                return;

            maximizeCommand = value;
            OnPropertyChanged(nameof(cmdMaximizeBskt)); // nameof(cmdMaximizeBskt)
        }
    }

    /// <summary>
    /// Takes the price key as its command parameter and passes it straight to ApplyPrice.
    /// </summary>
    public RCommand<object> cmdPrefOnPrice
    {
        get => prefOnPriceCommand;
        set
        {
            if (Equals(prefOnPriceCommand, value))
                return;

            prefOnPriceCommand = value;
            OnPropertyChanged(nameof(cmdPrefOnPrice)); // nameof(cmdPrefOnPrice)
        }
    }

    public RCommand<object> cmdPlaceAlgoBasket
    {
        get => placeAlgoBasketCommand;
        set
        {
            if (Equals(placeAlgoBasketCommand, value))
                return;

            placeAlgoBasketCommand = value;
            OnPropertyChanged(nameof(cmdPlaceAlgoBasket)); // nameof(cmdPlaceAlgoBasket)
        }
    }

    /// <summary>
    /// Opens the scrip alert window for SelectedBsktItem through ShowScripAlert.
    /// </summary>
    public RCommand<object> cmdScripAlert
    {
        get => scripAlertCommand;
        set
        {
            if (Equals(scripAlertCommand, value))
                return;

            scripAlertCommand = value;
            OnPropertyChanged(nameof(cmdScripAlert)); // nameof(cmdScripAlert)
        }
    }

    public RelayCommand cmdApplyPrice
    {
        get => applyPriceCommand;
        set
        {
            if (Equals(applyPriceCommand, value))
                return;

            applyPriceCommand = value;
            OnPropertyChanged(nameof(cmdApplyPrice)); // nameof(cmdApplyPrice)
        }
    }

    public RelayCommand cmdMultiplierFactor
    {
        get => multiplierFactorCommand;
        set
        {
            if (Equals(multiplierFactorCommand, value))
                return;

            multiplierFactorCommand = value;
            OnPropertyChanged(nameof(cmdMultiplierFactor)); // nameof(cmdMultiplierFactor)
        }
    }

    public RelayCommand cmdModifyClient
    {
        get => modifyClientCommand;
        set
        {
            if (Equals(modifyClientCommand, value))
                return;

            modifyClientCommand = value;
            OnPropertyChanged(nameof(cmdModifyClient)); // nameof(cmdModifyClient)
        }
    }

    public RelayCommand cmdModifyOrderSide
    {
        get => modifyOrderSideCommand;
        set
        {
            if (Equals(modifyOrderSideCommand, value))
                return;

            modifyOrderSideCommand = value;
            OnPropertyChanged(nameof(cmdModifyOrderSide)); // nameof(cmdModifyOrderSide)
        }
    }

    /// <summary>
    /// Read from NorenStores on every get; there is no backing field.
    /// </summary>
    public ImageSource appIcon => NorenStores.GetAppIcon();

    /// <summary>
    /// Each placement path turns this off before sending. SetMode(Add), also reached through
    /// ResetForm, turns it back on, and PlaceNormalBasket restores it only when the user cancels at
    /// the interop question.
    /// </summary>
    public bool EnablePlaceBtn
    {
        get => enablePlaceBtn;
        set
        {
            if (enablePlaceBtn == value)
                return;

            enablePlaceBtn = value;

            OnPropertyChanged(nameof(EnablePlaceBtn)); // nameof(EnablePlaceBtn)
        }
    }

    /// <summary>
    /// PlaceAlgoBasket returns at once while this is off and turns it off on each run. SetMode(Add)
    /// enables it and SetMode(Modify) disables it.
    /// </summary>
    public bool EnablePlaceAlgoBtn
    {
        get => enablePlaceAlgoBtn;
        set
        {
            if (enablePlaceAlgoBtn == value)
                return;

            enablePlaceAlgoBtn = value;

            OnPropertyChanged(nameof(EnablePlaceAlgoBtn));
        }
    }

    /// <summary>
    /// True in Add mode and false in Modify mode; SetMode keeps it in step with mode.
    /// </summary>
    public bool bIsAddBskt
    {
        get => isAddBasket;
        set
        {
            if (isAddBasket == value)
                return;

            isAddBasket = value;
            OnPropertyChanged(nameof(bIsAddBskt)); // nameof(bIsAddBskt)
        }
    }

    /// <summary>
    /// Caption of the default button. SetMode writes one text for Add and another for Modify, and
    /// the SelectedTransType setter compares it with the Modify text to tell the modes apart.
    /// </summary>
    public string DefBtnText
    {
        get => defBtnText;
        set
        {
            if (string.Equals(defBtnText, value, StringComparison.Ordinal))
                return;

            defBtnText = value;
            OnPropertyChanged(nameof(DefBtnText)); // nameof(DefBtnText)
        }
    }

    /// <summary>
    /// Market protection percentage as text. SetCurrentScrip fills it with the scrip's default for
    /// the selected order type, and the CO/BO checks accept values from 0 to 100 only.
    /// </summary>
    public string mktProtPerc
    {
        get => marketProtectionPerc;
        set
        {
            if (string.Equals(marketProtectionPerc, value, StringComparison.Ordinal))
                return;

            marketProtectionPerc = value;
            OnPropertyChanged(nameof(mktProtPerc)); // nameof(mktProtPerc)
        }
    }

    /// <summary>
    /// Client choice of the form; EditSelectedItem sets it for client rows.
    /// </summary>
    public bool IsCli
    {
        get => isCli;
        set
        {
            if (isCli == value)
                return;

            isCli = value;
            OnPropertyChanged(nameof(IsCli)); // nameof(IsCli)
        }
    }

    /// <summary>
    /// The other firm choice; EditSelectedItem sets it for rows that carry the non-client firm
    /// code.
    /// </summary>
    public bool IsPro
    {
        get => isPro;
        set
        {
            if (isPro == value)
                return;

            isPro = value;
            OnPropertyChanged(nameof(IsPro)); // nameof(IsPro)
        }
    }

    /// <summary>
    /// Firm codes offered for the chosen account on the exchange. LoadCustFirms refills it and then
    /// picks selectedPcode.
    /// </summary>
    public ObservableCollection<string> srcCustFirm
    {
        get => custFirmSource;
        set
        {
            if (Equals(custFirmSource, value))
                return;

            custFirmSource = value;
            OnPropertyChanged(nameof(srcCustFirm)); // nameof(srcCustFirm)
        }
    }

    /// <summary>
    /// Copied into pCode of each row AddScritToBasket builds.
    /// </summary>
    public string selectedPcode
    {
        get => selectedPcodeValue;
        set
        {
            if (string.Equals(selectedPcodeValue, value, StringComparison.Ordinal))
                return;

            selectedPcodeValue = value;
            OnPropertyChanged(nameof(selectedPcode)); // nameof(selectedPcode)
        }
    }

    /// <summary>
    /// When true, AddScritToBasket fans the order out to every account of selectedCliSet through
    /// AddForClientSet. SetMode(Modify) turns it off, so an edit stays on one account.
    /// </summary>
    public bool IsCliSet
    {
        get => isCliSet;
        set
        {
            if (isCliSet == value)
                return;

            isCliSet = value;
            OnPropertyChanged(nameof(IsCliSet)); // nameof(IsCliSet)
        }
    }

    /// <summary>
    /// Key into ClientGroups. Each group entry is an account and a quantity factor separated by
    /// '|'.
    /// </summary>
    public string selectedCliSet
    {
        get => selectedCliSetValue;
        set
        {
            if (string.Equals(selectedCliSetValue, value, StringComparison.Ordinal)) return;
            selectedCliSetValue = value;
            OnPropertyChanged(nameof(selectedCliSet));
        }
    }

    /// <summary>
    /// Recomputed from userData on every get.
    /// </summary>
    public ObservableCollection<string> cliGrpNames => NorenStores.userData.get_ClientGroupNames();

    /// <summary>
    /// Dealer codes of the current exchange, rebuilt by the Exchange setter.
    /// </summary>
    public ObservableCollection<string> ExchPcodeList
    {
        get => exchPcodeList;
        set
        {
            if (Equals(exchPcodeList, value))
                return;

            exchPcodeList = value;
            OnPropertyChanged(nameof(ExchPcodeList)); // nameof(ExchPcodeList)
        }
    }

    /// <summary>
    /// Dealer code of the form; EditSelectedItem fills it from the AccountId of non-client rows.
    /// </summary>
    public string Exch_Pcode
    {
        get => exchPcode;
        set
        {
            if (string.Equals(exchPcode, value, StringComparison.Ordinal))
                return;

            exchPcode = value;
            OnPropertyChanged(nameof(Exch_Pcode)); // nameof(Exch_Pcode)
        }
    }

    /// <summary>
    /// Set by OnMarginAck once a reply has filled the margin fields; SetMode clears it.
    /// </summary>
    public bool IsCheckMarginClicked
    {
        get => isCheckMarginClicked;
        set
        {
            if (isCheckMarginClicked == value)
                return;

            isCheckMarginClicked = value;
            OnPropertyChanged(nameof(IsCheckMarginClicked));
        }
    }

    /// <summary>
    /// CheckBasketMargin does nothing while the margin panel is hidden.
    /// </summary>
    public bool IsBasketMarginVisible
    {
        get => isBasketMarginVisible;
        set
        {
            if (isBasketMarginVisible == value)
                return;

            isBasketMarginVisible = value;
            OnPropertyChanged(nameof(IsBasketMarginVisible));
        }
    }

    /// <summary>
    /// Backing property for IsMktAsTrade. It raises change notifications under both names, so
    /// bindings to either one refresh.
    /// </summary>
    private bool MarketAsTrade
    {
        get => marketAsTrade;
        set
        {
            if (marketAsTrade == value)
                return;

            marketAsTrade = value;
            OnPropertyChanged(nameof(IsMktAsTrade));
            OnPropertyChanged(nameof(MarketAsTrade));
        }
    }

    /// <summary>
    /// Switching the mode requests the margin again at once, since RequestBasketMargin picks the
    /// market variant of the request by this flag. OptimizeBasket also runs only while it is true.
    /// </summary>
    public bool IsMktAsTrade
    {
        get => MarketAsTrade;
        set
        {
            if (IsMktAsTrade == value)
                return;

            MarketAsTrade = value;
            CheckBasketMargin();

            OnPropertyChanged(nameof(IsMktAsTrade));
        }
    }

    /// <summary>
    /// Time of the last margin or optimize request. Together with ReqMsg it throttles
    /// RequestBasketMargin and RequestOptimizedBasket.
    /// </summary>
    public DateTime dateTime
    {
        get => lastRequestTime;
        set
        {
            if (DateTime.Equals(lastRequestTime, value))
                return;

            lastRequestTime = value;
            OnPropertyChanged(nameof(dateTime));
        }
    }

    public string ReqMsg
    {
        get => reqMsg;
        set
        {
            if (string.Equals(reqMsg, value, StringComparison.Ordinal))
                return;

            reqMsg = value;
            OnPropertyChanged(nameof(ReqMsg));
        }
    }

    /// <summary>
    /// Margin reply fields shown in the status bar. ResetMarginStatus and OnMarginAck set all four
    /// to the same placeholder before filling them.
    /// </summary>
    public string StatusRemarks
    {
        get => statusRemarks;
        set
        {
            if (string.Equals(statusRemarks, value, StringComparison.Ordinal))
                return;

            statusRemarks = value;
            OnPropertyChanged(nameof(StatusRemarks));
        }
    }

    public string StatusRequiredMargin
    {
        get => statusRequiredMargin;
        set
        {
            if (string.Equals(statusRequiredMargin, value, StringComparison.Ordinal))
                return;

            statusRequiredMargin = value;
            OnPropertyChanged(nameof(StatusRequiredMargin));
        }
    }

    public string StatusTotalMargin
    {
        get => statusTotalMargin;
        set
        {
            if (string.Equals(statusTotalMargin, value, StringComparison.Ordinal))
                return;

            statusTotalMargin = value;
            OnPropertyChanged(nameof(StatusTotalMargin));
        }
    }

    public string StatusPostTradeMargin
    {
        get => statusPostTradeMargin;
        set
        {
            if (string.Equals(statusPostTradeMargin, value, StringComparison.Ordinal))
                return;

            statusPostTradeMargin = value;
            OnPropertyChanged(nameof(StatusPostTradeMargin));
        }
    }

    /// <summary>
    /// The window foreground for a plain reply, green when the reply carries remarks.
    /// </summary>
    public Brush StatusBar_Color
    {
        get => statusBarColor;
        set
        {
            if (Equals(statusBarColor, value))
                return;

            statusBarColor = value;
            OnPropertyChanged(nameof(StatusBar_Color));
        }
    }

    /// <summary>
    /// Closes the price-upload, multiplier and client/side editors, then the window. The ?. calls
    /// skip editors that were never created, but window must have been set by Init.
    /// </summary>
    public void CloseWindow()
    {
        NorenStores.uploadPriceViewModel?.CloseWindow();
        NorenStores.bluMultiplierFactorViewModel?.ClosePriceEditor();
        NorenStores.bluApplyClientTransTypeViewModel?.CloseWin();

        window.Close();
    }

    /// <summary>
    /// Returns the entry form to Add mode with defaults; clearBaskets also empties the grid first.
    /// The field defaults are written before SetCurrentScrip, so the scrip's market protection is
    /// computed for the reset order type.
    /// </summary>
    public void ResetForm(bool clearBaskets)
    {
        if (clearBaskets)
            ClearBaskets();

        // Assigning empty first makes the Exchange setter run again even when the control still
        // shows the current exchange, because the setter ignores equal values.
        Exchange = string.Empty;
        Exchange = window.addscripCtrl.GetSelectedExch();
        SetMode(UFTConstants.EntryAction.Add);

        // Duplicate count and quantities go back to their defaults; the Qty setter recomputes the
        // disclosed quantity, which the next line then zeroes.
        dupCount = 0;
        Qty = 1;
        TextDiscQty = 0;
        Price = "g";
        TriggerPrice = "g";
        mktProtPerc = "g";
        TextRemarks = GetDefaultRemarks();

        // Clearing the file choice reloads nothing; the setter acts only on non-blank paths.
        selectedFilePath = string.Empty;
        window.cbExchange.SelectedIndex = -1;


        // The duration is reselected after the file choice is cleared, since the Exchange setter's
        // choice may have been replaced since.
        if (OrderDurations.Count > 0)
            SelectedOrdDur = OrderDurations[0];

        window.addscripCtrl.ResetCtrl();
        window.clientSearchBox.ResetToDefault();
        // The default account depends on the exchange and side, both chosen by the Exchange setter
        // above, so these lines must follow it.
        AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange, SelectedTransType);
        window.clientSearchBox.SetAccount(AccountId, true, Exchange);
        LoadCustFirms(Exchange, null, null);
        UFT_Helper.ApplyDefaultOrderMode(window.rbEntry1, window.rbEntry2, window.cbeEntry1);

        // Reapplies the kept scrip to the entry boxes and recomputes its market protection for the
        // reset order type.
        SetCurrentScrip(CurrentScrip);

        window.addscripCtrl.Focus();

        // The CO/BO fields are cleared last; they do not depend on the exchange.
        TrailingSLPrice = string.Empty;
        IsTrailingCheck = false;

        SLPrice = string.Empty;
        TargetPrice = string.Empty;
    }

    /// <summary>
    /// Each row's scrip is passed to UpdateSubscription with this window's hash code before the
    /// rows go. UpdateStatusBar then sees an empty list and writes the placeholders.
    /// </summary>
    private void ClearBaskets()
    {
        foreach (BasketItemData basketListItem in BasketsList)
        {
            UFT_Stores.MarketWatchStore.UpdateSubscription(basketListItem.mwScripInfo, window.GetHashCode(), false, false);
        }

        BasketsList.Clear();
        UpdateStatusBar();
    }

    /// <summary>
    /// Switches between adding new rows and editing SelectedBsktItem. Add re-enables both place
    /// buttons and clears ModifyItem; Modify disables them and captures the row. The title and
    /// button visibility are chosen in the order AMO, CO, BO, normal, so an AMO window keeps its
    /// buttons visible even with a CO or BO flag set.
    /// </summary>
    public void SetMode(UFTConstants.EntryAction basketMode)
    {
        BtnVisibility = Visibility.Visible;

        mode = basketMode;
        // Cleared first and set again only in the last branch of each case, so IsNormalBasket ends
        // true only for a window that is neither AMO, CO nor BO.
        IsNormalBasket = false;

        switch (basketMode)
        {
            case UFTConstants.EntryAction.Add:
            {
                bIsAddBskt = true;

                ModifyItem = null;

                EnablePlaceBtn = true;
                EnablePlaceAlgoBtn = true;

                DefBtnText = "f{{l";

                if (IsAmoBasketWindow)
                    WinTittle = "WYXt`v_x/XYXt`v_x AMO Basket";
                else if (IsCOBasket)
                {
                    WinTittle = "WYXt`v_x/XYXt`v_x CO Basket";
                    BtnVisibility = Visibility.Hidden;
                }
                else if (IsBOBasket)
                {
                    WinTittle = "WYXt`v_x/XYXt`v_x BO Basket";
                    BtnVisibility = Visibility.Hidden;
                }
                else
                {
                    WinTittle = "MarketWatch DataStructure change";
                    IsNormalBasket = true;
                }


                break;
            }
            case UFTConstants.EntryAction.Modify:
            {
                // Editing one row ends any client-set fan-out.
                IsCliSet = false;

                bIsAddBskt = false;

                ModifyItem = SelectedBsktItem;

                EnablePlaceBtn = false;
                EnablePlaceAlgoBtn = false;

                DefBtnText = "B{`e";

                if (IsAmoBasketWindow)
                    WinTittle = "Edit AMO Basket";
                else if (IsCOBasket)
                {
                    WinTittle = "Edit CO Basket";
                    BtnVisibility = Visibility.Hidden;
                }
                else if (IsBOBasket)
                {
                    WinTittle = "Edit BO Basket";
                    BtnVisibility = Visibility.Hidden;
                }
                else
                {
                    WinTittle = "Edit Normal Basket";
                    IsNormalBasket = true;
                }


                break;
            }
        }

        // A mode change makes the last margin result stale, so the clicked flag is reset.
        IsCheckMarginClicked = false;
    }

    /// <summary>
    /// Loads a scrip into the form: the given market-watch item, or the one selected in market
    /// watch when source is null. An item whose option type is "QBS" is replaced by the scrip of
    /// its SpreadTradingSymbolLeg1, and a leg that is not found aborts. The scrip, price and
    /// quantity are applied 400 ms later on the STA thread, after the add-scrip control has
    /// processed the item.
    /// </summary>
    internal void LoadScrip(object source)
    {
        UFT_Stores.MarketWatchItem scrip = null;
        if (source == null)
        {
            scrip = UFT_Helper.GetSelMwItem(false);
        }
        else
        {
            scrip = source as UFT_Stores.MarketWatchItem;
        }

        if (scrip == null)
            return;
        if (scrip.ScripInfo.OptionType == "QBS")
        {
            scrip = ScripsStore.GetByTradingSymbol(scrip.Exchange, scrip.ScripInfo.SpreadTradingSymbolLeg1);
            if (scrip == null)
                return;
        }

        // The exchange is set first, so the order type, side and product lists exist before price
        // and quantity are chosen from them.
        Exchange = scrip.Exchange;
        window.addscripCtrl.ProcessGlobalScripStore(scrip);
        UFT_Helper.RunOnStaThreadWhenReady.Invoke(400, () =>
        {
            SetCurrentScrip(scrip);
            // The buy side takes AskPrice1 and the sell side BidPrice1, each rounded by
            // GetPriceAsDouble to the scrip's PreciPoints.
            bool buySide = UFT_Convertor.IsBuyTransaction(SelectedTransType, true);
            Price = buySide
                ? UFT_Helper.GetPriceAsDouble(scrip.AskPrice1, scrip.ScripInfo.PreciPoints).ToString()
                : UFT_Helper.GetPriceAsDouble(scrip.BidPrice1, scrip.ScripInfo.PreciPoints).ToString();
            DataValidator.SetDefaultQty(buySide, window.tbPrice, window.tbEntry2, scrip, window, true, false);
            // For the two order types compared here, the price goes back to the form's default
            // text after all.
            if (SelectedOrderType == "f`$hp``$Puvh" || SelectedOrderType == "f`$hp``$;ulq")
                Price = "g";
        });
    }

    /// <summary>
    /// Fills srcCustFirm for exchangeName and an account; a null account means the client box's
    /// selected account. It then picks selectedPcode. With no pcode given, settings value 2 or 3
    /// under aazj selects one of two fixed codes when the matching segment is enabled; otherwise
    /// the first list entry is taken, which needs the list to hold at least one entry. A given
    /// pcode is used as is, except that one code is turned into another, the reverse of the
    /// ParticId mapping in PlaceNormalBasket.
    /// </summary>
    private void LoadCustFirms(string exchangeName, string account, string pcode)
    {
        if (window == null)
            return;

        if (account == null)
            srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchangeName, window.clientSearchBox.__getSelectedViewId());
        else
            srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchangeName, account);

        if (pcode == null)
        {
            int selectPcode = NorenStores.settingsStore.GetValue(UFTConstants.aazj, 0);
            if (selectPcode == 2 && NorenStores.userData.EnabledSegSet.Contains("k}w\"}d\"Qz~"))
            {
                selectedPcode = "k}w\"Qz~";
            }
            else if (selectPcode == 3 && NorenStores.userData.EnabledSegSet.Contains("k}w&%T~&~rqY~"))
            {
                selectedPcode = "k}w&TY~";
            }
            else
            {
                selectedPcode = srcCustFirm[0];
            }
        }
        else
        {
            if (pcode == "k}w\"Qz~")
            {
                selectedPcode = "k}w\"Qz~";
            }
            else if (pcode == "c")
            {
                selectedPcode = "k}w&TY~";
            }
            else
            {
                selectedPcode = pcode;
            }
        }
    }

    /// <summary>
    /// Sets the side to "B", which through the SelectedTransType setter also refilters the client
    /// box. It then focuses the scrip search and, after 150 ms, the header box through
    /// FocusFirstField.
    /// </summary>
    internal void SelectBuy()
    {
        SelectedTransType = "B";
        window.addscripCtrl.FocusScripSearch();
        UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, FocusFirstField);
    }

    /// <summary>
    /// Sets the trailing and trial flags for the current form. A market order (isMarket) turns
    /// trial off. Otherwise trial is allowed when the exchange is listed, in RestrictedItems for BO
    /// or in isCOTAllowed for CO; any other case turns trial and the trailing tick off. A normal
    /// basket leaves every flag as it is. CheckTrialAllowed applies the same rules to explicit
    /// values.
    /// </summary>
    public void UpdateTrialState(bool isMarket)
    {
        if (IsBOBasket)
        {
            if (isMarket)
            {
                IsTrailingCheck = false;
                IsCOBOTrial = false;
                return;
            }

            // The allowed path of a BO basket leaves IsTrailingCheck as the user set it; only the
            // paths that forbid trial clear it.
            if (!string.IsNullOrEmpty(Exchange))
            {
                if (NorenStores.userData.RestrictedItems.Contains(Exchange))
                {
                    if (SelectedOrderType != "f`$hp``$Puvh")
                    {
                        IsCOBOTrial = true;
                        return;
                    }
                }
            }

            IsTrailingCheck = false;
            IsCOBOTrial = false;
        }
        else if (IsCOBasket)
        {
            // A CO basket also drives IsCOTrialEnabled, which a BO basket never changes.
            if (isMarket)
            {
                IsTrailingCheck = false;
                IsCOBOTrial = false;
                IsCOTrialEnabled = false;
                return;
            }

            if (!string.IsNullOrEmpty(Exchange))
            {
                if (NorenStores.userData.isCOTAllowed.Contains(Exchange))
                {
                    if (SelectedOrderType != "f`$hp``$Puvh")
                    {
                        IsCOBOTrial = true;
                        IsCOTrialEnabled = true;
                        return;
                    }
                }
            }

            IsTrailingCheck = false;
            IsCOBOTrial = false;
            IsCOTrialEnabled = false;
        }
    }

    /// <summary>
    /// The same decision as UpdateTrialState for an order type and exchange passed in, for example
    /// from an import line. It writes the form's trial flags as it goes and returns IsCOBOTrial,
    /// which for a normal basket is simply the current value.
    /// </summary>
    public bool CheckTrialAllowed(string orderType, string exchangeName)
    {
        bool isMarket = false;

        if (orderType == "f`$hp``$Puvh")
        {
            isMarket = true;
        }

        if (IsBOBasket)
        {
            if (isMarket)
            {
                IsTrailingCheck = false;
                IsCOBOTrial = false;
            }
            else if (!string.IsNullOrEmpty(exchangeName) && NorenStores.userData.RestrictedItems.Contains(exchangeName) &&
                     orderType != "f`$hp``$Puvh")
            {
                IsCOBOTrial = true;
            }
            else
            {
                IsTrailingCheck = false;
                IsCOBOTrial = false;
            }
        }
        else if (IsCOBasket)
        {
            if (isMarket)
            {
                IsTrailingCheck = false;
                IsCOBOTrial = false;
                IsCOTrialEnabled = false;
            }
            else if (!string.IsNullOrEmpty(exchangeName) && NorenStores.userData.isCOTAllowed.Contains(exchangeName) &&
                     orderType != "f`$hp``$Puvh")
            {
                IsCOBOTrial = true;
                IsCOTrialEnabled = true;
            }
            else
            {
                IsTrailingCheck = false;
                IsCOBOTrial = false;
                IsCOTrialEnabled = false;
            }
        }

        return IsCOBOTrial;
    }

    /// <summary>
    /// Checks the CO/BO fields of the form: tbEntry4 always, tbEntry6 only while trailing is
    /// ticked, and tbEntry5 only for BO, each with ValidatePrice against CurrentScrip. Limit orders
    /// then get circuit checks against the price box; other orders get the protection range check,
    /// 0 to 100 inclusive, so 100 passes and 100.5 or -1 fail. The first failure reports its box
    /// and returns false.
    /// </summary>
    public bool ValidateCoverOrderInputs(
        UFT_Stores.MarketWatchItem scrip,
        bool isLimit)
    {
        if (!DataValidator.ValidatePrice(window.tbEntry4.Text, CurrentScrip.ScripInfo, window.tbEntry4, window, "B})yRbskqor"))
            return false;

        if (IsTrailingCheck &&
            !DataValidator.ValidatePrice(window.tbEntry6.Text, CurrentScrip.ScripInfo, window.tbEntry6, window, "Sv{|}Qor"))
            return false;

        if (IsBOBasket &&
            !DataValidator.ValidatePrice(window.tbEntry5.Text, CurrentScrip.ScripInfo, window.tbEntry5, window, "\\1S|v|}t{sRbskqor"))
            return false;

        // The side is read once from the form for the circuit checks below.
        bool buySide = UFT_Convertor.IsBuyTransaction(SelectedTransType, true);

        if (IsCOBasket)
        {
            if (isLimit)
            {
                if (!DataValidator.CheckPriceOffsetCircuit(buySide, window.tbPrice.Text, window.tbEntry4.Text, window.tbEntry4, CurrentScrip, window))
                    return false;

                if (!DataValidator.ValidatePrice(window.tbPrice.Text, CurrentScrip, window.tbPrice, window, "B{`e"))
                    return false;
            }
            else
            {
                // CO non-limit orders check tbEntry4 against the reference price circuit before
                // the protection range is checked.
                if (!DataValidator.CheckReferencePriceCircuit(buySide, window.tbEntry4.Text, window.tbEntry4, CurrentScrip, window))
                    return false;

                double protPerc = UFT_Convertor.GetDoubleValue(mktProtPerc);
                if (protPerc > 100.0 || protPerc < 0.0)
                {
                    window.tbEntry1.Focus();
                    UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                        "Market protection % must be between 0 and 100", IconType.Information);
                    return false;
                }
            }
        }

        if (IsBOBasket)
        {
            if (isLimit)
            {
                // BO limit orders check both offsets against the price box in one call, then the
                // price itself.
                if (!DataValidator.CheckOffsetsCircuit(buySide, window.tbPrice.Text, window.tbEntry4.Text, window.tbEntry4, window.tbEntry5.Text, window.tbEntry5,
                        CurrentScrip, window))
                    return false;

                if (!DataValidator.ValidatePrice(window.tbPrice.Text, CurrentScrip, window.tbPrice, window, "B{`e"))
                    return false;
            }
            else
            {
                double protPerc = UFT_Convertor.GetDoubleValue(mktProtPerc);
                if (protPerc > 100.0 || protPerc < 0.0)
                {
                    window.tbEntry1.Focus();
                    UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                        "Market protection % must be between 0 and 100", IconType.Information);
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Copies source once for each entry of the selected client group. Each entry is
    /// "account|factor": the account becomes AccountId and the factor multiplies the quantity, so
    /// source QtyToFill 2 with entry "A1|3" gives 6. When checkSlicing is set, slicing is confirmed
    /// once, on the first copy, and that answer applies to all the others. The grid limit is
    /// checked before the loop and before each copy; any exception ends the fan-out with a log
    /// entry.
    /// </summary>
    private void AddForClientSet(BasketItemData source, bool sliceOrder, bool checkSlicing)
    {
        bool bSetTrial = true;

        try
        {
            if (source == null) return;

            if (!IsCliSet) return;

            if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                    $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                    IconType.Warning);

                return;

            }

            foreach (string lItem in NorenStores.userData.ClientGroups[selectedCliSet])
            {
                BasketItemData newItem = new();
                newItem.Product = source.Product;
                // Every copy uses the same fixed firm code, whatever firm source had.
                newItem.CustFirm = "ghdph";

                string[] cliLotDetails = lItem.Split('|');
                newItem.AccountId = cliLotDetails[0];
                newItem.TransType = source.TransType;
                newItem.PriceType = source.PriceType;
                newItem.QtyToFill = source.QtyToFill * SyreVex.GeneralConvertor.ConvertStringToLong(cliLotDetails[1]);
                newItem.QtyLots =
                    UFT_Convertor.GetQtyinLots(
                        UFT_Convertor.GetActualQty(source.QtyToFill, source.mwScripInfo.ScripInfo),
                        source.mwScripInfo.ScripInfo);
                newItem.PriceToFill = source.PriceToFill;
                newItem.TriggerPrice = source.TriggerPrice;
                newItem.DiscQty = source.DiscQty;
                newItem.OrdDuration = source.OrdDuration;
                newItem.Remarks = source.Remarks;
                newItem.MktProtPerc = source.MktProtPerc;
                newItem.Group = source.Group;
                newItem.mwScripInfo = source.mwScripInfo;
                // CO/BO fields are copied only for such baskets, and the target only for BO.
                if (IsCOBOBasket)
                {
                    newItem.SLPrice = source.SLPrice;
                    newItem.IsTrailingSLTicked = source.IsTrailingSLTicked;
                    newItem.TrailingSLPrice = source.TrailingSLPrice;

                    if (IsBOBasket)
                        newItem.TargetPrice = source.TargetPrice;
                }

                if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                {
                    UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                        $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                        IconType.Warning);

                    break;
                }

                if (bSetTrial)
                {
                    bSetTrial = false;
                    // The slicer's first value says whether the user answered; only then does its
                    // second value replace sliceOrder.
                    if (checkSlicing)
                    {
                        (bool, bool) value =
                            UFT_Stores.OrdSlicer.ConfirmBasketItemSlicing(newItem);
                        if (value.Item1)
                            sliceOrder = value.Item2;
                    }
                }

                // A sliced copy adds each slice with its own duplicates, so dupCount applies per
                // slice, not per copy.
                if (sliceOrder)
                {
                    foreach (var slicedItem in UFT_Stores.OrdSlicer.SliceBasketItem(newItem))
                    {
                        BasketsList.Add(slicedItem);
                        AddDuplicates(slicedItem);
                    }
                }
                else
                {
                    BasketsList.Add(newItem);
                    AddDuplicates(newItem);
                }
            }
        }
        catch (Exception)
        {
            UFT_Helper.ShowLogMessage("B{ri{wU}vwSwzl|zpnhMswxHQzz", string.Empty,
                LogMsgType.Error);
        }
    }

    /// <summary>
    /// Adds dupCount copies of source after it, copying every order field including pCode and ISIN.
    /// The grid limit is checked first and again before each copy: with limit 10, dupCount 2 and 9
    /// rows, the first copy makes 10 rows and the second stops with the warning.
    /// </summary>
    private void AddDuplicates(BasketItemData source)
    {
        if (dupCount == 0)
            return;

        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                IconType.Warning);

            return;
        }

        if (!BasketsList.IsLockUpdate)
            BasketsList.BeginUpdate();

        for (int i = 0; i < dupCount; i++)
        {
            BasketItemData item = new();
            item.Product = source.Product;
            item.CustFirm = source.CustFirm;
            item.AccountId = source.AccountId;
            item.TransType = source.TransType;
            item.PriceType = source.PriceType;
            item.QtyToFill = source.QtyToFill;
            item.QtyLots =
                UFT_Convertor.GetQtyinLots(UFT_Convertor.GetActualQty(source.QtyToFill, source.mwScripInfo.ScripInfo),
                    source.mwScripInfo.ScripInfo);
            item.PriceToFill = source.PriceToFill;
            item.TriggerPrice = source.TriggerPrice;
            item.DiscQty = source.DiscQty;
            item.OrdDuration = source.OrdDuration;
            item.Remarks = source.Remarks;
            item.MktProtPerc = source.MktProtPerc;
            item.Group = source.Group;
            item.mwScripInfo = source.mwScripInfo;
            item.pCode = source.pCode;
            item.ISIN = source.ISIN;
            
            // CO/BO fields follow the same rule as in AddForClientSet: only for such baskets, and
            // the target only for BO.
            if (IsCOBOBasket)
            {

                item.SLPrice = source.SLPrice;
                item.IsTrailingSLTicked = source.IsTrailingSLTicked;
                item.TrailingSLPrice = source.TrailingSLPrice;

                if (IsBOBasket)
                    item.TargetPrice = source.TargetPrice;
            }

            if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                    $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                    IconType.Warning);

                break;
            }

            BasketsList.Add(item);
        }

        if (BasketsList.IsLockUpdate)
            BasketsList.EndUpdate();
    }

    /// <summary>
    /// Loads SelectedBsktItem into the form in Modify mode. SetMode runs first, so ModifyItem
    /// captures the row and the SelectedTransType setter sees Modify mode and leaves the account
    /// alone. Exchange is then set from the row, rebuilding the lists before the row's product,
    /// type, side and duration are selected from them.
    /// </summary>
    public void EditSelectedItem()
    {
        if (SelectedBsktItem == null) return;

        SetMode(UFTConstants.EntryAction.Modify);

        // LoadScrip also sets the exchange from the scrip and schedules its delayed price and
        // quantity step.
        LoadScrip(SelectedBsktItem?.mwScripInfo);

        IsCli = true;

        window.clientSearchBox.ResetToDefault();

        Exchange = SelectedBsktItem.Exchange;
        SelectedProduct = SelectedBsktItem.Product;
        SelectedOrderType = SelectedBsktItem.PriceType;
        SelectedTransType = SelectedBsktItem.TransType;
        SelectedOrdDur = SelectedBsktItem.OrdDuration;
        Qty = SelectedBsktItem.QtyToFill;
        Price = SelectedBsktItem.PriceToFill.ToString();
        TriggerPrice = SelectedBsktItem.TriggerPrice.ToString();
        TextDiscQty = SelectedBsktItem.DiscQty;
        TextRemarks = SelectedBsktItem.Remarks;
        mktProtPerc = SelectedBsktItem.MktProtPerc.ToString();
        window.addscripCtrl.ProcessGlobalScripStore(SelectedBsktItem.mwScripInfo);
        // Any firm code other than this one is a client row: its account is restored in the client
        // box and the firm list reloaded for it. Rows with this code have their AccountId shown as
        // Exch_Pcode instead.
        if (SelectedBsktItem.CustFirm != "g`r|qmhPfv")
        {
            IsCli = true;
            window.clientSearchBox.SetAccount(SelectedBsktItem.AccountId, true, Exchange);
            LoadCustFirms(Exchange, SelectedBsktItem.AccountId, null);
            if (SelectedBsktItem.CustFirm == "k}w\"Qz~")
            {
                selectedPcode = "k}w\"Qz~";
            }
            else if (SelectedBsktItem.CustFirm == "k}w&TY~")
            {
                selectedPcode = "k}w&TY~";
            }
        }
        else
        {
            IsPro = true;
            Exch_Pcode = SelectedBsktItem.AccountId;
        }

        // Trailing is ticked only when the row has a trailing value; it is cleared first, so an
        // earlier edit cannot leave it on.
        if (IsCOBOBasket)
        {
            IsTrailingCheck = false;
            SLPrice = SelectedBsktItem.SLPrice;

            if (IsBOBasket)
                TargetPrice = SelectedBsktItem.TargetPrice;

            if (!string.IsNullOrEmpty(SelectedBsktItem.TrailingSLPrice))
            {
                TrailingSLPrice = SelectedBsktItem.TrailingSLPrice;
                IsTrailingCheck = true;
            }
            else
                TrailingSLPrice = string.Empty;
        }
    }

    /// <summary>
    /// Resets the form and asks whether to clear the grid; answer 1 clears. An update batch left
    /// open is closed first, so the grid shows the current rows while the question is on screen.
    /// </summary>
    internal void ClearAll()
    {
        dupCount = 0;
        if (BasketsList.IsLockUpdate)
            BasketsList.EndUpdate();
        ResetForm(false);

        if (BasketsList.Count > 0)
        {
            if (UFT_Helper.ShowMessageBox(window, "gch}q|pB{ri{w", "Eqvwlz}yYU17HbuYiqOsjqT~nNbugdybB8;oM}o1`pStX\\kBrwqEn;LlvxKxu{Bsnckt_89=8Zb?Vmtp4hIjtsjHxgzyMtm~Uwy|y_0<0]g,NcliGlycnAmQu`XM8_\\1",
                    MsgBoxButtons.YesNo, IconType.Question, true)
                == 1)
            {
                ClearBaskets();
            }
        }
    }

    /// <summary>
    /// Entry point of the place buttons. It validates every row again, warns once when a ticked row
    /// has an import or apply error (any answer other than 1 cancels), then dispatches by basket
    /// kind. placeMode matters only to PlaceNormalBasket, and rows with errors are skipped by every
    /// placement path either way.
    /// </summary>
    public void PlaceBasket(string placeMode)
    {
        // GetFilteredBaskets clears the grid filters, so every row takes part, in the grid's
        // current sort order.
        ObservableCollectionCore<BasketItemData> FilterList = GetFilteredBaskets();

        bool bDataErr = false;

        if (FilterList == null)
            return;

        foreach (BasketItemData item in FilterList)
        {
            // Each row is validated again here, just before its error fields are read.
            UFT_Helper.ValidateBasketItemData(item);

            if (!string.IsNullOrEmpty(item.ImportError) || !string.IsNullOrEmpty(item.ApplyError))
            {
                if (item.CheckState)
                    bDataErr = true;
            }
        }

        if (bDataErr)
        {
            if (UFT_Helper.ShowMessageBox((Window)null, "gch}q|pB{ri{w", "Lp~ut`}s>Jhxcigq~snU2z|}>Unzlztxo&7'+.8;yw<8?F_x}}n~usFED?2++",
                    MsgBoxButtons.YesNo, IconType.Question, true) != 1) return;
        }

        if (IsCOBasket)
        {
            PlaceCoverOrderBasket(bDataErr);
            return;
        }

        if (IsBOBasket)
        {
            PlaceBracketOrderBasket(bDataErr);
            return;
        }

        PlaceNormalBasket(bDataErr, placeMode);
    }

    /// <summary>
    /// Builds one request per ticked, error-free row with the fixed BO product, SLPrice and
    /// TargetPrice converted and cast to int, then either sends it at once or queues it for the
    /// timer. The grid limit check uses &gt;, so a basket of exactly the limit still places, while
    /// the adding paths stop at the limit with &gt;=.
    /// </summary>
    public void PlaceBracketOrderBasket(bool hasDataErrors)
    {
        PlaceOrderParams itemOrderReq;

        int delayInMilliSec = NorenStores.userData.BasketPlaceDelay;

        int iTotalOrder = 0;
        bool bUseDelay = false;

        // An empty basket only shows a message; nothing is disabled.
        if (BasketsList.Count == 0)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "whqmy Ot`}y`t4 HahWk_uTkviT{qdWnwqJn|9cm~jo}ey`w_$M>6IYV8d}{d",
                IconType.Information);
            return;
        }

        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count > NorenStores.userData.MaxRecordsInAnyGrid)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                IconType.Warning);

            return;
        }

        // A basket of fewer than 5 items, where every item carries a SeqNum, uses the
        // MinTimeForTriggerOrders interval, when positive, instead of BasketPlaceDelay. One empty
        // SeqNum is enough to keep the general interval.
        if (BasketsList.Count < 5)
        {
            bUseDelay = true;
            foreach (BasketItemData item in BasketsList)
            {
                if (string.IsNullOrEmpty(item.SeqNum))
                {
                    bUseDelay = false;
                    break;
                }
            }

            if (bUseDelay && NorenStores.userData.MinTimeForTriggerOrders > 0)
                delayInMilliSec = NorenStores.userData.MinTimeForTriggerOrders;
        }

        // The button stays disabled after sending; SetMode(Add), reached for example through
        // ResetForm, turns it back on.
        EnablePlaceBtn = false;

        #region place orders

        ObservableCollectionCore<BasketItemData> FilterList = GetFilteredBaskets();
        if (FilterList == null)
            return;

        {
            foreach (BasketItemData item in FilterList)
            {
                if (item.CheckState && string.IsNullOrEmpty(item.ImportError) &&
                    string.IsNullOrEmpty(item.ApplyError))
                {
                    itemOrderReq = new();

                    itemOrderReq.ExchSeg = item.mwScripInfo.Exchange;
                    itemOrderReq.TradingSymbol = item.mwScripInfo.Trading_Symbol;


                    // Quantities go through GetActualQty and prices through ConvertRupeesToPaisa
                    // with each row's own ScripInfo, so every row is scaled by its scrip.
                    itemOrderReq.DiscQty =
                        UFT_Convertor.GetActualQty(item.DiscQty, item.mwScripInfo.ScripInfo);
                    itemOrderReq.QtyToFill =
                        UFT_Convertor.GetActualQty(item.QtyToFill, item.mwScripInfo.ScripInfo);
                    itemOrderReq.PriceType = item.PriceType;
                    itemOrderReq.PriceToFill =
                        PriceConvertor.ConvertRupeesToPaisa(item.PriceToFill, item.mwScripInfo.ScripInfo);
                    // Every BO request is sent with the client firm code, whatever firm the row
                    // carries.
                    itemOrderReq.CustFirm = "ghdph";

                    itemOrderReq.BlPrice = (int)PriceConvertor.ConvertRupeesToPaisa(
                        item.SLPrice,
                        item.mwScripInfo.ScripInfo);

                    itemOrderReq.BpPrice = (int)PriceConvertor.ConvertRupeesToPaisa(
                        item.TargetPrice,
                        item.mwScripInfo.ScripInfo);

                    itemOrderReq.Product = "f(i}";
                    itemOrderReq.AcctId = item.AccountId;

                    // Only rows with the client firm code get a participant id; when the dealer
                    // lookup returns nothing, ResetParticId is called instead of sending an empty
                    // id.
                    if (item.CustFirm == "ghdph")
                    {
                        itemOrderReq.ParticId = NorenStores.entityStore.GetDealer(item.mwScripInfo.Exchange, item.AccountId);
                        if (string.IsNullOrEmpty(itemOrderReq.ParticId))
                            itemOrderReq.ResetParticId();
                    }

                    // One exchange uses the library's transaction-type mapping. The others map a buy
                    // ("B" or "BUY") to one code and every other value to the opposite code.
                    if (item.mwScripInfo.Exchange == "nkyMlyv")
                        itemOrderReq.TransType = UFT_Convertor.GetLibTransType(item.TransType);
                    else
                        itemOrderReq.TransType = UFT_Convertor.IsBuyTransaction(item.TransType, true) ? "f(i}" : "f(i~";
                    // The trailing price is sent only when the row's trailing box was ticked.
                    if (item.IsTrailingSLTicked)
                        itemOrderReq.TrailingPrice = (int)PriceConvertor.ConvertRupeesToPaisa(
                            item.TrailingSLPrice,
                            item.mwScripInfo.ScripInfo);

                    // A trigger price is set only for these two price types; other types leave the
                    // request's trigger field untouched.
                    if (item.PriceType == "f`$lz~rSwuIzw" || item.PriceType == "f`$hp``$;ulq")
                        itemOrderReq.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(
                            item.TriggerPrice,
                            item.mwScripInfo.ScripInfo);
                    itemOrderReq.OrdDuration = item.OrdDuration;
                    itemOrderReq.OrdRemarks = item.Remarks;
                    itemOrderReq.OrdSrc = "gbmt_rg";
                    itemOrderReq.UserId = NorenStores.userData.LoggedInUser;

                    // Protection is applied only when it is positive, and only for the two price
                    // types checked below.
                    if (item.MktProtPerc > 0.0) // SetMarketProtectionPerc
                    {
                        if (item.PriceType == "f`$hp``$;ulq" ||
                            item.PriceType == "f`$hp``$Puvh")
                        {
                            DataValidator.ApplyMarketProtection(ref itemOrderReq, item.mwScripInfo, item.MktProtPerc);
                        }
                    }

                    // && binds tighter than ||, so a row is queued when the short-basket interval
                    // applies or when any BasketPlaceDelay is set, and it is sent at once only
                    // when both are off. With BasketPlaceDelay 0 and MinTimeForTriggerOrders 0
                    // every row goes out directly; with BasketPlaceDelay 200 every row is queued.
                    if (bUseDelay && NorenStores.userData.MinTimeForTriggerOrders > 0 || NorenStores.userData.BasketPlaceDelay > 0)
                        pendingOrders.Add(itemOrderReq);
                    else
                        NorenStores.norenBroker.PlaceNewOrder(itemOrderReq, 0xC,
                            UFTConstants.abfh, item.mwScripInfo.ScripInfo.InstrumentName);

                    iTotalOrder++;
                }
            }

            // With nothing sent, the message appears only when no data error was reported, since
            // the user has already seen that warning.
            if (iTotalOrder == 0)
            {
                if (!hasDataErrors)
                {
                    UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                        "h}qkv~ ht{yo` @q:rqgGux~sW{Rt^OrakRBx{z{gPL$LnatobeBCSVF;:D>EII[}cdLrpfkp`_eaYSZ<:3<8[PNVeo~;TLY[Lr}~KKF^]STU@C44FdggjeaHH,YSClybt?mgTqrI`sx;B]bM2<8{=8oOpoz~gj[pj1oS<e9}333WXie$Y=9Xc|odZXTJJttjmxTWZ^j<bbq7^3RFyyo{os_w'VLBLLJYTBFRVCVWX2'ps,7;4TJC"
                        , IconType.Information);
                    return;
                }
            }
            else
            {
                // Whenever a row was queued, delayInMilliSec is positive: it is either
                // MinTimeForTriggerOrders above 0 or BasketPlaceDelay above 0, so the timer always
                // starts here.
                if (pendingOrders.Count > 0)
                    StartOrderTimer(delayInMilliSec);

                NotifyManager.NotifyLog("g~{p}tQt~u`}q", false);
                UFT_Helper.ShowLogMessage(":AccountId: _78chp{hcQmnxBN^qttTI4H@P@P+_%yig'3xVaooxzu=KMVV\\?PY[QA3;<|jxp8HEE;@nbw[I5=8ur~}tm=UPLQSU\\zxu4;-3Bx{},mkTNWIRWV`p??]SB?uatjg0}uXKMXQQxopdBBaa^4Msxfuw{S{tzey~^m[cKJ^38:=nyllaadbZe@@qhaPSSMPURFBIolet,yQQIIKQ_aADIOOtztV^\\^APsrpAW\\[>HHTNV^L5:1a2c.9;R_S1>653697KPJtSBP]hdnuL]TIQ/njq?0_4_$_7M>6IYV8d}{d",
                    string.Empty, LogMsgType.Error);
            }
        }

        #endregion
    }

    /// <summary>
    /// Same flow as PlaceBracketOrderBasket, with the CO product and no target price; the delay
    /// choice, queueing, limit and empty-result rules are the same.
    /// </summary>
    public void PlaceCoverOrderBasket(bool hasDataErrors)
    {
        PlaceOrderParams itemOrderReq;

        int delayInMilliSec = NorenStores.userData.BasketPlaceDelay;

        int iTotalOrder = 0;
        bool bUseDelay = false;

        if (BasketsList.Count == 0)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "whqmy Ot`}y`t4 HahWk_uTkviT{qdWnwqJn|9cm~jo}ey`w_$M>6IYV8d}{d",
                IconType.Information);
            return;
        }

        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count > NorenStores.userData.MaxRecordsInAnyGrid)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                IconType.Warning);

            return;
        }

        // Fewer than 5 rows that all carry a SeqNum switch to MinTimeForTriggerOrders, as in
        // PlaceBracketOrderBasket; one empty SeqNum keeps BasketPlaceDelay.
        if (BasketsList.Count < 5)
        {
            bUseDelay = true;
            foreach (BasketItemData item in BasketsList)
            {
                if (string.IsNullOrEmpty(item.SeqNum))
                {
                    bUseDelay = false;
                    break;
                }
            }

            if (bUseDelay && NorenStores.userData.MinTimeForTriggerOrders > 0)
                delayInMilliSec = NorenStores.userData.MinTimeForTriggerOrders;
        }

        EnablePlaceBtn = false;

        #region place orders

        ObservableCollectionCore<BasketItemData> FilterList = GetFilteredBaskets();
        if (FilterList == null)
            return;

        {
            foreach (BasketItemData item in FilterList)
            {
                if (item.CheckState && string.IsNullOrEmpty(item.ImportError) &&
                    string.IsNullOrEmpty(item.ApplyError))
                {
                    itemOrderReq = new();

                    itemOrderReq.ExchSeg = item.mwScripInfo.Exchange;
                    itemOrderReq.TradingSymbol = item.mwScripInfo.Trading_Symbol;


                    itemOrderReq.DiscQty =
                        UFT_Convertor.GetActualQty(item.DiscQty, item.mwScripInfo.ScripInfo);
                    itemOrderReq.QtyToFill =
                        UFT_Convertor.GetActualQty(item.QtyToFill, item.mwScripInfo.ScripInfo);
                    itemOrderReq.PriceType = item.PriceType;
                    itemOrderReq.PriceToFill =
                        PriceConvertor.ConvertRupeesToPaisa(item.PriceToFill, item.mwScripInfo.ScripInfo);
                    itemOrderReq.CustFirm = "ghdph";

                    // Cover orders carry only SLPrice, as BlPrice; BpPrice stays unset.
                    itemOrderReq.BlPrice = (int)PriceConvertor.ConvertRupeesToPaisa(
                        item.SLPrice,
                        item.mwScripInfo.ScripInfo);

                    itemOrderReq.Product = "g`r|qm";
                    itemOrderReq.AcctId = item.AccountId;

                    if (item.CustFirm == "ghdph")
                    {
                        itemOrderReq.ParticId = NorenStores.entityStore.GetDealer(item.mwScripInfo.Exchange, item.AccountId);
                        if (string.IsNullOrEmpty(itemOrderReq.ParticId))
                            itemOrderReq.ResetParticId();
                    }

                    // One exchange uses the library mapping of the side; the others send one of
                    // two codes, split by IsBuyTransaction.
                    if (item.mwScripInfo.Exchange == "nkyMlyv")
                        itemOrderReq.TransType = UFT_Convertor.GetLibTransType(item.TransType);
                    else
                        itemOrderReq.TransType = UFT_Convertor.IsBuyTransaction(item.TransType, true) ? "f(i}" : "f(i~";

                    if (item.IsTrailingSLTicked)
                        itemOrderReq.TrailingPrice = (int)PriceConvertor.ConvertRupeesToPaisa(
                            item.TrailingSLPrice,
                            item.mwScripInfo.ScripInfo);

                    if (item.PriceType == "f`$lz~rSwuIzw" || item.PriceType == "f`$hp``$;ulq")
                        itemOrderReq.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(
                            item.TriggerPrice,
                            item.mwScripInfo.ScripInfo);
                    itemOrderReq.OrdDuration = item.OrdDuration;
                    itemOrderReq.OrdRemarks = item.Remarks;
                    itemOrderReq.OrdSrc = "gbmt_rg";
                    itemOrderReq.UserId = NorenStores.userData.LoggedInUser;

                    if (item.MktProtPerc > 0.0) // SetMarketProtectionPerc
                    {
                        if (item.PriceType == "f`$hp``$;ulq" ||
                            item.PriceType == "f`$hp``$Puvh")
                        {
                            DataValidator.ApplyMarketProtection(ref itemOrderReq, item.mwScripInfo, item.MktProtPerc);
                        }
                    }

                    // Queued when the short-basket interval applies or any BasketPlaceDelay is
                    // set, exactly as in the BO path.
                    if (bUseDelay && NorenStores.userData.MinTimeForTriggerOrders > 0 || NorenStores.userData.BasketPlaceDelay > 0)
                        pendingOrders.Add(itemOrderReq);
                    else
                        NorenStores.norenBroker.PlaceNewOrder(itemOrderReq, 0xC,
                            UFTConstants.abfh, item.mwScripInfo.ScripInfo.InstrumentName);

                    iTotalOrder++;
                }
            }

            // No rows sent and no earlier data error gives the same message as the other paths.
            if (iTotalOrder == 0)
            {
                if (!hasDataErrors)
                {
                    UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                        "h}qkv~ ht{yo` @q:rqgGux~sW{Rt^OrakRBx{z{gPL$LnatobeBCSVF;:D>EII[}cdLrpfkp`_eaYSZ<:3<8[PNVeo~;TLY[Lr}~KKF^]STU@C44FdggjeaHH,YSClybt?mgTqrI`sx;B]bM2<8{=8oOpoz~gj[pj1oS<e9}333WXie$Y=9Xc|odZXTJJttjmxTWZ^j<bbq7^3RFyyo{os_w'VLBLLJYTBFRVCVWX2'ps,7;4TJC"
                        , IconType.Information);
                    return;
                }
            }
            else
            {
                if (pendingOrders.Count > 0)
                    StartOrderTimer(delayInMilliSec);

                NotifyManager.NotifyLog("g~{p}tQt~u`}q", false);
                UFT_Helper.ShowLogMessage(":AccountId: _78chp{hcQmnxBN^qttTI4H@P@P+_%yig\\HbjkaodbrRkamo~41~^UthqnmZg<'SS^__[Y_HH<b??IPOhypAL@LWQSaglfWCFs_lk_J8?h8<hZ[gjWUYYPPRILMJ^l{~g/jr?pbj46tfpeld][RWPV7t??JJ\\^iwC|_gxcfWnwqJn|9<=[[<U"
                    , string.Empty, LogMsgType.Error);
            }
        }

        #endregion
    }

    /// <summary>
    /// Places normal and AMO baskets. Rows may be sliced first, product codes go through
    /// ExchProd_Data, firm codes map to CustFirm and ParticId, and AMO rows get the Amo flag plus
    /// either MinRedemFlag or a reset disclosed quantity. Queueing and the empty-result message
    /// follow the same rules as PlaceBracketOrderBasket.
    /// </summary>
    public void PlaceNormalBasket(bool hasDataErrors, string placeMode)
    {
        PlaceOrderParams orderReq;

        int delayInMilliSec = NorenStores.userData.BasketPlaceDelay;

        int iTotalOrder = 0;
        bool bUseDelay = false;

        if (BasketsList.Count == 0)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                "whqmy Ot`}y`t4 HahWk_uTkviT{qdWnwqJn|9cm~jo}ey`w_$M>6IYV8d}{d", IconType.Information);
            return;
        }

        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count > NorenStores.userData.MaxRecordsInAnyGrid)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                IconType.Warning);

            return;
        }

        // Short baskets whose rows all carry a SeqNum, for example after OptimizeBasket, switch to
        // MinTimeForTriggerOrders when it is positive.
        if (BasketsList.Count < 5)
        {
            bUseDelay = true;
            foreach (BasketItemData item in BasketsList)
            {
                if (string.IsNullOrEmpty(item.SeqNum))
                {
                    bUseDelay = false;
                    break;
                }
            }

            if (bUseDelay && NorenStores.userData.MinTimeForTriggerOrders > 0)
                delayInMilliSec = NorenStores.userData.MinTimeForTriggerOrders;
        }

        EnablePlaceBtn = false;

        #region place orders

        ObservableCollectionCore<BasketItemData> baskets = GetFilteredBaskets();
        if (baskets == null)
            return;

        // AMO algo placement checks interop support on eligible rows first. At the first row
        // without it the user is asked once: answer 1 carries on with all rows, and any other
        // answer re-enables the button and places nothing.
        if (IsAmoBasketWindow && placeMode == "PlaceAlgoOrder")
        {
            foreach (BasketItemData item in baskets)
            {
                if (item.CheckState && string.IsNullOrEmpty(item.ImportError) &&
                    string.IsNullOrEmpty(item.ApplyError) && item.mwScripInfo != null)
                {
                    if (!DataValidator.SupportsInterop(item.mwScripInfo))
                    {
                        if (UFT_Helper.ShowMessageBox((Window)null, "Confirm", "A`t*h{yk}.JwsUWF0?_w^Wsrt^]ruRyx{eCYgvS@x[lu}sGYx^Y`GND2-?-f",
                                MsgBoxButtons.YesNoCancel, IconType.Warning, true) == 1)
                        {
                            break;
                        }

                        EnablePlaceBtn = true;
                        return;
                    }
                }
            }
        }

        // SliceBasket may replace the list through ref with sliced rows; false stops placement
        // with the button still disabled.
        if (!UFT_Stores.OrdSlicer.SliceBasket(ref baskets)) return;

        {
            // Read once for the whole loop; it matters only to AMO rows that are not flagged
            // MinRedemFlag.
            bool bCheckSOR = UFT_Helper.IsRoleEnabled(
                "x|q(w|t}plqmrkVMYdmgqeGrw~Sy)xed~{qmtTDFn<fwswtzKK*+`LUW5) %;'XZ`}m|w|qof");
            foreach (BasketItemData item in baskets)
            {
                if (item.CheckState && string.IsNullOrEmpty(item.ImportError) &&
                    string.IsNullOrEmpty(item.ApplyError))
                {
                    orderReq = new();

                    orderReq.ExchSeg = item.mwScripInfo.Exchange;
                    orderReq.TradingSymbol = item.mwScripInfo.Trading_Symbol;

                    orderReq.DiscQty =
                        UFT_Convertor.GetActualQty(item.DiscQty, item.mwScripInfo.ScripInfo);
                    orderReq.QtyToFill =
                        UFT_Convertor.GetActualQty(item.QtyToFill, item.mwScripInfo.ScripInfo);
                    orderReq.PriceType = item.PriceType;
                    orderReq.PriceToFill =
                        PriceConvertor.ConvertRupeesToPaisa(item.PriceToFill, item.mwScripInfo.ScripInfo);

                    if (item.mwScripInfo.Exchange == "nkyMlyv")
                        orderReq.TransType = UFT_Convertor.GetLibTransType(item.TransType);
                    else
                        orderReq.TransType = UFT_Convertor.IsBuyTransaction(item.TransType, true) ? "f(i}" : "f(i~";

                    // Rows with this firm code send their account only when it is present, and
                    // keep the firm code. Every other firm is sent as the client firm, with a
                    // ParticId chosen by the row's own firm: a dealer lookup for the client code,
                    // or one of two fixed codes.
                    if (item.CustFirm == "g`r|qmhPfv")
                    {
                        if (!string.IsNullOrEmpty(item.AccountId))
                        {
                            orderReq.AcctId = item.AccountId;
                        }

                        orderReq.CustFirm = "g`r|qmhPfv";
                    }
                    else
                    {
                        orderReq.AcctId = item.AccountId;
                        orderReq.CustFirm = "ghdph";

                        if (item.CustFirm == "ghdph") // client ,ParticId should be sent only for client
                        {
                            orderReq.ParticId = NorenStores.entityStore.GetDealer(item.mwScripInfo.Exchange, item.AccountId);
                            if (string.IsNullOrEmpty(orderReq.ParticId))
                                orderReq.ResetParticId();
                        }
                        else if (item.CustFirm == "k}w\"Qz~")
                        {
                            orderReq.ParticId = "k}w\"Qz~";
                        }
                        else if (item.CustFirm == "k}w&TY~")
                        {
                            // This mapping is the reverse of the one LoadCustFirms applies to a
                            // given pcode.
                            orderReq.ParticId = "c";
                        }
                    }

                    if (item.PriceType == "f`$lz~rSwuIzw" || item.PriceType == "f`$hp``$;ulq")
                        orderReq.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(
                            item.TriggerPrice,
                            item.mwScripInfo.ScripInfo);

                    // ExchProd_Data turns the row's product into the value sent for the order.
                    orderReq.Product = ExchProd_Data.ConvertProduct(item.Product, UFTDataForm.GuiCmdWindow);
                    orderReq.OrdDuration = item.OrdDuration;
                    orderReq.OrdRemarks = item.Remarks;
                    orderReq.OrdSrc = "gbmt_rg";
                    orderReq.UserId = NorenStores.userData.LoggedInUser;

                    // MinRedemFlag is set for the PlaceMinBskForAmo mode or a scrip without
                    // interop support; otherwise, when the role read above is held, the disclosed
                    // quantity is reset.
                    if (IsAmoBasketWindow)
                    {
                        orderReq.Amo = true;
                        if (placeMode == "PlaceMinBskForAmo" || !DataValidator.SupportsInterop(item.mwScripInfo))
                            orderReq.MinRedemFlag = true;
                        else if (bCheckSOR)
                            orderReq.ResetDiscQty();
                    }

                    if (item.MktProtPerc > 0.0) // SetMarketProtectionPerc
                    {
                        if (item.PriceType == "f`$hp``$;ulq" ||
                            item.PriceType == "f`$hp``$Puvh")
                        {
                            DataValidator.ApplyMarketProtection(ref orderReq, item.mwScripInfo, item.MktProtPerc);
                        }
                    }

                    // AdjustPriceType runs last, so it sees the request's final price type, prices
                    // and protection.
                    DataValidator.AdjustPriceType(ref orderReq, item.mwScripInfo);

                    // Queued or sent directly by the same rule as the other placement paths.
                    if (bUseDelay && NorenStores.userData.MinTimeForTriggerOrders > 0 || NorenStores.userData.BasketPlaceDelay > 0)
                        pendingOrders.Add(orderReq);
                    else
                        NorenStores.norenBroker.PlaceNewOrder(orderReq, 0xC, UFTConstants.abfh,
                            item.mwScripInfo.ScripInfo.InstrumentName);

                    iTotalOrder++;
                }
            }

            if (iTotalOrder == 0)
            {
                if (!hasDataErrors)
                {
                    UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                        "h}qkv~ ht{yo` @q:rqgGux~sW{Rt^OrakRBx{z{gPL$LnatobeBCSVF;:D>EII[}cdLrpfkp`_eaYSZ<:3<8[PNVeo~;TLY[Lr}~KKF^]STU@C44FdggjeaHH,YSClybt?mgTqrI`sx;B]bM2<8{=8oOpoz~gj[pj1oS<e9}333WXie$Y=9Xc|odZXTJJttjmxTWZ^j<bbq7^3RFyyo{os_w'VLBLLJYTBFRVCVWX2'ps,7;4TJC"
                        , IconType.Information);
                    return;
                }
            }
            else
            {
                if (pendingOrders.Count > 0)
                    StartOrderTimer(delayInMilliSec);

                // Placement is logged through NotifyManager and the log only when at least one row
                // was sent or queued.
                NotifyManager.NotifyLog("^vwMbTqpb`_~", false);
                UFT_Helper.ShowLogMessage(
                    "A`t*h{yk}Y.ypx}x~y.ypx}x~BG6CK;(=,c)~gtdaaovU@`ntg_.ppr_fkhUsp}RxwZwT 88[Wzinhpqv_[:<vo`~Td<wPb=MMJQVYDKD;\rrJO`_ippJEM]KM[KRSXobbWMocd:GS<1>5<:k/*0]S4M&(D$|~w}yq[bgr,Q569n|nk_ggvnVS,ence<78HOJX|hqjJHPdblx+@3\\MN_(KG\\ZIARUK_8E??IPOhypAL@LWQSaglfWCFs_lk[/N)R/0\\Ulz|aK",
                    string.Empty, LogMsgType.Error);
            }
        }

        #endregion
    }

    /// <summary>
    /// Sends one queued request per tick, oldest first, and stops the timer on the first tick that
    /// finds the queue empty. With 3 requests queued at 200 ms, they go out at about 200, 400 and
    /// 600 ms and the timer stops at 800 ms.
    /// </summary>
    private void OnOrderTimerTick(object sender, EventArgs e)
    {
        if (pendingOrders.Count == 0)
        {
            orderTimer.Stop();
            return;
        }

        PlaceOrderParams orderReq = pendingOrders[0];
        pendingOrders.RemoveAt(0);

        // A null entry uses up one tick without sending.
        if (orderReq == null)
            return;

        NorenStores.norenBroker.PlaceNewOrder(orderReq, 0xC, UFTConstants.abfh, string.Empty);
    }

    /// <summary>
    /// Restarts the timer with the new interval. A running timer is stopped first, so the queue,
    /// which may still hold requests of an earlier basket, drains at the new pace. A zero delay or
    /// an empty queue leaves the timer as it is.
    /// </summary>
    private void StartOrderTimer(int delayInMilliSec)
    {
        if (delayInMilliSec == 0)
            return;

        if (pendingOrders.Count == 0)
            return;

        if (orderTimer.IsEnabled)
            orderTimer.Stop();

        orderTimer.Interval = TimeSpan.FromMilliseconds(delayInMilliSec);
        orderTimer.Start();
    }

    /// <summary>
    /// Rewrites the price of every ticked row from a key passed by cmdPrefOnPrice. The first key
    /// takes LTP, the second AskPrice1, the third BidPrice1; a row whose source price is 0 or less
    /// is left alone, and rows with two specific price types switch to a third one with protection
    /// and trigger zeroed. The fourth key converts ticked rows to its order type with price and
    /// trigger 0 and the scrip's default protection, unless the type is disabled in settings or the
    /// role blocks it. Rows with an import error are skipped and reported once.
    /// </summary>
    private void ApplyPrice(object parameter)
    {
        string priceType;
        double newPrice;
        bool bDataErr = false;

        if (parameter == null) return;

        priceType = parameter as string;
        if (string.IsNullOrEmpty(priceType)) return;
        if (BasketsList.Count == 0) return;
        // The first three keys share one loop; they differ only in which market price is read.
        if (priceType == "g`}mw" || priceType == "g~{p}t" || priceType == "g{}pty")
        {
            foreach (BasketItemData scripbsktitem in BasketsList)
            {
                if (scripbsktitem.CheckState)
                {
                    if (!string.IsNullOrEmpty(scripbsktitem.ImportError))
                        bDataErr = true;
                    else
                    {
                        newPrice = 0;
                        if (priceType == "g`}mw")
                            newPrice = scripbsktitem.mwScripInfo.LTP;
                        else if (priceType == "g~{p}t")
                            newPrice = scripbsktitem.mwScripInfo.AskPrice1;
                        else
                            newPrice = scripbsktitem.mwScripInfo.BidPrice1;

                        if (!(newPrice <= 0.0))
                        {
                            // A row moved to a priced type loses its protection and trigger, which
                            // only the previous types used.
                            if (scripbsktitem.PriceType == "f`$hp``$Puvh" ||
                                scripbsktitem.PriceType == "f`$hp``$;ulq")
                            {
                                scripbsktitem.PriceType = "f`$lz~r";
                                scripbsktitem.MktProtPerc = 0.0;
                                scripbsktitem.TriggerPrice = 0.0;
                            }
                            scripbsktitem.PriceToFill = newPrice;
                            // The order value is recomputed after the price change, and the totals
                            // are refreshed at the end.
                            DataValidator.UpdateOrderValue(scripbsktitem);
                        }
                    }
                }
            }
        }
        else if (priceType == "f`$hp``$Puvh")
        {
            // Both guards return before any row changes, so a refused conversion leaves the whole
            // basket as it was.
            if (!NorenStores.userData.EnabledOrdTypes.Contains("f`$hp``$Puvh"))
            {
                NotifyManager.NotifyFailedLog(
                    "This Operation is not allowed as this Order Type is Disabled in Settings _ k{p}y<`t{w_{zqkc@XCr_o,.],ff;,Cze/`$-#0Mnjhr8r=AYT\u007Fm~LEIU}X8=>3IOOieswqwLG>ctek|<,86ti'TIDOCEB}yyYK;U`R^]jmg_;:VHR>H^UCVP7;?L-9v@\\LK@ABER9N9?yNUYG<M=_$dJ}nbsaxaIKKE;GF`|r?A{8B`[[qVV"
                    , false);
                return;
            }

            if (UFT_Helper.IsRoleEnabled("f+&"))
            {
                NotifyManager.NotifyFailedLog(
                    "This Operation is not allowed for this UCC/Login ID _;ze}cltqqdf_)|+wq1qw~~bySy~}k/x.q{vvcSwlKheew~t$*,w1='J7_l{x!4~hn\rfpl}$\\}<u33o.#3/4SLy'SgsqS{lmvy2vip5s.~13Z9[=GDMR_SMKEC{onyx2m8g<j|g4=]pN.?#Wyrsn}p>gy{q=wy08obzZ/mws29+|`0iwO'H[pw]blHkqoSC?XCEBBov'u`jWl",
                    false);
                return;
            }

            foreach (BasketItemData scripbsktitem in BasketsList)
            {
                if (scripbsktitem.CheckState)
                {
                    if (!string.IsNullOrEmpty(scripbsktitem.ImportError))
                        bDataErr = true;
                    else
                    {
                        // The scrip's default protection is read for the new type, starting from
                        // the form's default protection text.
                        scripbsktitem.PriceToFill = 0.0;
                        scripbsktitem.TriggerPrice = 0.0;
                        scripbsktitem.PriceType = "f`$hp``$Puvh";
                        scripbsktitem.MktProtPerc = UFT_Convertor.GetDoubleValue(
                            DataValidator.GetMarketProtection(scripbsktitem.mwScripInfo, "f`$hp``$Puvh", "g"));
                        DataValidator.UpdateOrderValue(scripbsktitem);
                    }
                }
            }
        }
        else
        {
            return;
        }

        // One message covers every ticked row skipped for an import error.
        if (bDataErr)
            UFT_Helper.ShowMessageBox(window, "MarketWatch DataStructure change", "KbuT}sH}}z4}ctOch`bC1M<HaSVF{pvshRvktDxmL>?33\r|TJPCRX9\u007f{O<97B<Bqsn;J{udbLWNPMMMMXSR^hltoeqpAitVY_GF- p4QE\\V%gcFF3567FLLLMNONda{uydZXTJtkhgVQZ[`oiw&xd;3==>!/ac{b$Z\\[9E<auld;;;6==Ly'",
                IconType.Error);

        UpdateStatusBar();
    }

    /// <summary>
    /// Removes every selected row inside one update batch. The selection is copied first, so the
    /// loop does not enumerate a collection that the removals may change. In Modify mode, the row
    /// under edit is removed only after the user answers 1; any other row goes without a question.
    /// </summary>
    public void DeleteSelectedItems()
    {
        if (SelectedBsktItems == null) return;
        if (SelectedBsktItems.Count == 0) return;

        List<BasketItemData> temp = new();
        temp.AddRange(SelectedBsktItems);

        if (!BasketsList.IsLockUpdate)
            BasketsList.BeginUpdate();

        foreach (BasketItemData item in temp)
        {
            if (mode != UFTConstants.EntryAction.Modify || ModifyItem != item ||
                UFT_Helper.ShowMessageBox(window, "gch}q|pB{ri{w", "Rv{XnvtpEgrk~n/pX~~Qn}t2ob}Cash/r't8rs?{G@3Ozblk{U<?7+9::~uqp^XPNQQYcxg`oqny[WSUU[qMIELTYVWKGHwl:FGPYfg`kWWAfd`mm76gTglmltiy;<P2:ld;<=]o`^]ec@w",
                    MsgBoxButtons.YesNo, IconType.Question, true) == 1)
            {
                BasketsList.Remove(item);
            }
        }

        if (BasketsList.IsLockUpdate)
            BasketsList.EndUpdate();

        // The selection and focus return to the grid at curSelectedBsktItem.
        window.grdBasket.SelectedItem = curSelectedBsktItem;
        window.tvBasket.Focus();
        UpdateStatusBar();
    }

    /// <summary>
    /// Rereads the scrip from the add-scrip control. CurrentScrip is cleared first, so with no
    /// selection it stays null. Otherwise the form is rebound and the price set from the ask or bid
    /// side as in LoadScrip, but only while the price box is enabled; the default quantity is then
    /// applied.
    /// </summary>
    public void RefreshCurrentScrip()
    {
        if (window != null)
        {
            CurrentScrip = null;
            UFT_Stores.MarketWatchItem _ScripItem = window.addscripCtrl.GetSelectedScrip();
            if (_ScripItem != null)
            {
                SetCurrentScrip(_ScripItem);
                bool buySide = UFT_Convertor.IsBuyTransaction(SelectedTransType, true);
                if (window.tbPrice.IsEnabled)
                    Price = buySide
                        ? UFT_Helper.GetPriceAsDouble(_ScripItem.AskPrice1, _ScripItem.ScripInfo.PreciPoints).ToString()
                        : UFT_Helper.GetPriceAsDouble(_ScripItem.BidPrice1, _ScripItem.ScripInfo.PreciPoints).ToString();

                DataValidator.SetDefaultQty(buySide, window.tbPrice, window.tbEntry2, _ScripItem, window, true, true);
            }
        }
    }


    /// <summary>
    /// Reloads the order sides for the current exchange; a side still offered stays selected, as
    /// the Exchange setter does.
    /// </summary>
    public void LoadTransTypes()
    {
        TransTypes = NorenStores.userData.GetTransTypes(Exchange);
        if (TransTypes.Count > 0 && (string.IsNullOrEmpty(SelectedTransType) || !TransTypes.Contains(SelectedTransType)))
            SelectedTransType = TransTypes[0];
    }

    /// <summary>
    /// The setter ignores an equal exchange, so the lists are rebuilt only when the control shows a
    /// different one.
    /// </summary>
    public void RefreshExchange()
    {
        if (window != null)
        {
            Exchange = window.addscripCtrl.GetSelectedExch();
        }
    }

    /// <summary>
    /// Applies the client box's selected account for the current exchange and reloads its firm
    /// codes; window must be set.
    /// </summary>
    internal void RefreshAccount()
    {
        string temp = window.clientSearchBox.__getSelectedViewId();
        window.clientSearchBox.SetClientId(temp, Exchange);
        LoadCustFirms(Exchange, temp, null);
    }

    /// <summary>
    /// Binds the seven entry boxes to the scrip's ScripInfo, sets mktProtPerc to the default for
    /// the selected order type and updates the depth subscription for the scrip. A scrip without
    /// ScripInfo unbinds the boxes and puts the protection back to its default text. A null scrip
    /// changes nothing at all; in both other cases the disclosed-quantity box is reset.
    /// </summary>
    public void SetCurrentScrip(UFT_Stores.MarketWatchItem scrip)
    {
        if (scrip == null) return;
        CurrentScrip = scrip;
        if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
        {
            window.tbEntry2.SetScripInfo(CurrentScrip.ScripInfo);
            window.tbPrice.SetScripInfo(CurrentScrip.ScripInfo);
            window.tbEntry3.SetScripInfo(CurrentScrip.ScripInfo);
            window.tbMktProt.SetScripInfo(CurrentScrip.ScripInfo);
            window.tbEntry4.SetScripInfo(CurrentScrip.ScripInfo);
            window.tbEntry6.SetScripInfo(CurrentScrip.ScripInfo);
            window.tbEntry5.SetScripInfo(CurrentScrip.ScripInfo);

            mktProtPerc = DataValidator.GetMarketProtection(CurrentScrip, SelectedOrderType, mktProtPerc);
            UFT_Stores.MarketWatchStore.UpdateOnDepthSubscription(scrip, false);
        }
        else
        {
            window.tbEntry2.SetScripInfo(null);
            window.tbPrice.SetScripInfo(null);
            window.tbEntry3.SetScripInfo(null);
            window.tbMktProt.SetScripInfo(null);
            window.tbEntry4.SetScripInfo(null);
            window.tbEntry6.SetScripInfo(null);
            window.tbEntry5.SetScripInfo(null);

            mktProtPerc = "g";
        }

        window.tbEntry3.Text = "g";
    }

    /// <summary>
    /// The grid filters are cleared first, so the result holds every row, in the grid's current
    /// sort order, as a new collection. Before Init, or when the grid returns no rows or throws,
    /// the live BasketsList itself is returned.
    /// </summary>
    public ObservableCollectionCore<BasketItemData> GetFilteredBaskets()
    {
        if (window == null)
            return BasketsList;

        try
        {
            var _new = new ObservableCollectionCore<BasketItemData>();
            // BeginDataUpdate is paired with EndDataUpdate below while the filters are cleared and
            // the rows are copied.
            window.grdBasket.BeginDataUpdate();
            window.tvBasket.ClearFiltersBtnClick(null, null);
            var _visRows = window.grdBasket.DataController.GetAllFilteredAndSortedRows();
            if (_visRows == null) return BasketsList;
            foreach (var _visRow in _visRows) _new.Add(_visRow as BasketItemData);
            window.grdBasket.EndDataUpdate();
            return _new;
        }
        catch (Exception ex)
        {
            UFT_Helper.LogException(ex);
            UFT_Helper.ShowLogMessage("B{ri{wyK{ustmhty\\GDnO", string.Empty,
                LogMsgType.Error);
            window.grdBasket.EndDataUpdate(); //prevent grid lock
        }

        return BasketsList;
    }

    /// <summary>
    /// Writes the whole basket through a save dialog. When no file list is shown yet and the chosen
    /// path passes ValidateBackupPath, which hands back a folder through _CSV, that folder is
    /// loaded as the basket folder; otherwise the new file is just added to the list when it is
    /// missing.
    /// </summary>
    private void ExportBaskets()
    {
        string _CSV = string.Empty;
        if (BasketsList.Count == 0)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                "whqmy Ot`}y`t4 Ts{{8Sfv{t<r}u]!-!$# s~l}uxQo}'20sY", IconType.Information);
            return;
        }

        Microsoft.Win32.SaveFileDialog dlg = new();
        dlg.FileName = "~wb}dZX_cbq_^~~y_1XSMU?~bsri#7{xz~mm}6_yy{Nw";
        dlg.DefaultExt = ".txt";
        dlg.Title = "RbskqorrS\"|y?PYXS5,2$4 #!'\":.q}v\"YVMv2*.,$5 #(qfds]TRuv{}|2aqp`_\\[]b^~ox{|v1ciawvuR]UZ42sbeOOG7@kzy\\V[Nirbej2<=QLFC}997";
        dlg.Filter = "Text |*.txt|All Files |*.*";

        Nullable<bool> result = dlg.ShowDialog();
        if (result == true)
        {
            WriteBasketFile(dlg.FileName);
            if (bsktFilePaths.Count == 0 && UFT_Helper.ValidateBackupPath(dlg.FileName, ref _CSV))
            {
                LoadBasketFolder(_CSV, true);
            }
            else
            {
                if (!bsktFilePaths.Contains(dlg.FileName))
                    bsktFilePaths.Add(dlg.FileName);
            }
        }
    }
    

    /// <summary>
    /// Replaces or extends the grid with rows built elsewhere, turning the window into a plain
    /// basket. The limit check counts the kept rows plus the new ones with &gt;=: with limit 100,
    /// 60 kept and 40 new make 100, and the load is refused.
    /// </summary>
    public void LoadBaskets(List<BasketItemData> items)
    {
        if (BasketsList.Count > 0)
        {
            if (UFT_Helper.ShowMessageBox(window, "gch}q|pB{ri{w", "MarketWatch DataStructure change", MsgBoxButtons.YesNo,
                    IconType.Question, true) == 1)
            {
                ClearBaskets();
            }
        }

        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count + items.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                IconType.Warning);

            return;
        }

        // The kind flags are cleared before ResetForm, so SetMode picks the title and buttons of a
        // normal basket.
        IsAmoBasketWindow = false;
        IsCOBasket = false;
        IsBOBasket = false;

        ResetForm(false);

        if (!BasketsList.IsLockUpdate)
            BasketsList.BeginUpdate();

        foreach (BasketItemData item in items)
        {
            BasketsList.Add(item);
        }

        if (BasketsList.IsLockUpdate)
            BasketsList.EndUpdate();

        // The window is opened only when the load left at least one row.
        if (BasketsList.Count > 0)
            UFT_Invoker.InvokeWindow_Basket_Entry(false, null, false);
    }

    /// <summary>
    /// Opening a file goes through LoadBasketFolder in file mode, which lists the file's folder and
    /// selects the file; the selectedFilePath setter then reads it. A cancelled dialog returns
    /// before the totals are refreshed.
    /// </summary>
    private void ImportBaskets()
    {
        Microsoft.Win32.OpenFileDialog dlg = new();
        dlg.DefaultExt = ".txt";
        dlg.Title = "RbskqoQ9mo..r}twtKb;>4m57?w3<0#*/* %!?;9&";
        dlg.Filter = "Text Files (*.txt)|*.txt|All files (*.*)|*.*";

        Nullable<bool> result = dlg.ShowDialog();

        if (result == true)
        {
            LoadBasketFolder(dlg.FileName, false);
        }
        else
        {
            return;
        }

        if (BasketsList.IsLockUpdate)
            BasketsList.EndUpdate();

        UpdateStatusBar();
    }

    /// <summary>
    /// Writes a header from GetHeaderItems and one comma-separated row per row with a scrip,
    /// replacing any file at path. The row width depends on the basket kind, and slots never set
    /// come out empty, since joins treat null as empty. The expiry gets the same prefix that
    /// AddBasketItemFromLine strips when reading.
    /// </summary>
    private void WriteBasketFile(string path)
    {
        string[] items;
        string _CSV = string.Empty;

        items = null;
        List<string> HeaderItems = GetHeaderItems(IsCOBOBasket, IsNormalBasket);

        _CSV = string.Join(",", HeaderItems) + "\n";

        StringBuilder bText = new();
        int made = 0;

        foreach (BasketItemData item in BasketsList)
        {
            // Rows without a scrip are skipped and are not counted in the exported total.
            if (item.mwScripInfo != null)
            {
                if (IsCOBasket || IsBOBasket)
                    items = new string[COL_CNT_COBO];
                else if (IsNormalBasket)
                    items = new string[COL_CNT_NEW];
                else
                    items = new string[COL_CNT_NORML];

                items[INDEX_EXCHANGE] = item.mwScripInfo.Exchange;
                items[INDEX_INSTRUMENT] = item.mwScripInfo.ScripInfo.InstrumentName;
                items[INDEX_SYMBOL] = item.mwScripInfo.ScripInfo.SymbolName;
                items[INDEX_OPTYPE] = item.mwScripInfo.ScripInfo.OptionType;
                items[INDEX_STRIKE] = item.mwScripInfo.ScripInfo.StrikePrice.ToString();

                if (!string.IsNullOrEmpty(item.mwScripInfo.ScripInfo.ExpiryDate))
                    items[INDEX_EXPIRY] = "g@" + item.mwScripInfo.ScripInfo.ExpiryDate;

                items[INDEX_ACCOUNT] = item.AccountId;
                items[INDEX_TRANSTYPE] = item.TransType;
                items[INDEX_CUSTFIRM] = item.CustFirm;
                items[INDEX_PRODTYPE] = item.Product;
                items[INDEX_ORDTYPE] = item.PriceType;
                items[INDEX_ORDDUR] = item.OrdDuration;
                items[INDEX_PRICE] = item.PriceToFill.ToString();
                items[INDEX_QTY] = item.QtyToFill.ToString();
                items[INDEX_TRIGPRICE] = item.TriggerPrice.ToString();
                items[INDEX_DISCLOSEQTY] = item.DiscQty.ToString();
                items[INDEX_REMARKS] = string.IsNullOrEmpty(item.Remarks) ? string.Empty : item.Remarks;
                items[INDEX_PRODPROT] = item.MktProtPerc.ToString();
                items[INDEX_PCODE] = item.pCode;

                // Positions 19 to 21 hold the CO/BO fields for such baskets; a normal basket
                // writes its empty ISIN at position 19 instead.
                if (IsCOBOBasket)
                {
                    items[INDEX_SLPRICE] = item.SLPrice;
                    items[INDEX_TARGETPRICE] = item.TargetPrice;
                    if (!string.IsNullOrEmpty(item?.TrailingSLPrice)) items[INDEX_TSLVALUE] = item.TrailingSLPrice;
                }
                else if (IsNormalBasket)
                {
                    items[INDEX_ISIN] = string.Empty;
                }

                bText.AppendJoin(",", items);
                bText.Append('\n');

                made++;
            }
        }

        _CSV += bText.ToString();

        if (!string.IsNullOrEmpty(_CSV))
        {
            // A write failure shows a message instead of the count; nothing else changes.
            try
            {
                System.IO.File.WriteAllText(path, _CSV);
                UFT_Helper.ShowMessageBox(window, "T{bs|UGpz{oTak~p{z~", "Exported Baskets: " + made);
            }
            catch (Exception)
            {
                UFT_Helper.ShowMessageBox((Window)null, "gqssyB{riswYpmX", "W{ct|ln{iPl|qu8Xsyskyy{b_8FR2R",
                    IconType.Information);
            }
        }
    }

    /// <summary>
    /// Appends the rows of a basket file, then reports counts. Each non-empty line that does not
    /// start with the first header name is one row, added in its own try so a bad line is logged
    /// and the rest still load. The summary compares the list before and after: 10 rows with 1
    /// invalid, then 15 with 3 invalid, reports 5 added, 3 valid and 2 invalid, and it appears only
    /// when rows were added.
    /// </summary>
    private void ReadBasketFile(string path)
    {
        StringBuilder sb;

        int priorCount;
        int recordCount;
        int invalidAfter;
        int invalidBefore;

        sb = null;

        priorCount = 0;
        recordCount = 0;
        invalidAfter = 0;
        invalidBefore = 0;

        try
        {
            priorCount = BasketsList.Count;

            // Rows already invalid are counted first, so the summary reports only this file's
            // invalid rows.
            foreach (var bItem in BasketsList)
                if (!string.IsNullOrEmpty(bItem.ImportError))
                    invalidBefore++;

            // FileShare.ReadWrite lets the file be read while another program holds it open for
            // writing.
            using (FileStream fs = new(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new(fs))
            {
                string forReadText = sr.ReadToEnd();
                if (string.IsNullOrEmpty(forReadText)) return;
                // Splitting on '\n' keeps any '\r', which AddBasketItemFromLine trims per line.
                string[] lstFileLines = forReadText.Split('\n');
                if (lstFileLines.Length == 0) return;
                // A header alone is not a basket: fewer than two parts is logged and skipped, and
                // returning here also skips the summary. A header followed by a final newline
                // splits into two parts, passes, and adds nothing.
                if (lstFileLines == null || lstFileLines.Length < 2)
                {
                    UFT_Helper.ShowLogMessage("B{ri{wUfjp2" + path + "\"179CKkq}rrO}r", string.Empty,
                        LogMsgType.Error);
                    return;
                }

                string defaultRemarks = GetDefaultRemarks();
                foreach (string line in lstFileLines)
                {
                    // Lines starting with the first header name count as header lines, whether at
                    // the top or repeated further down.
                    if (!string.IsNullOrEmpty(line) && !line.StartsWith("g`r|qm"))
                    {
                        // Reaching the grid limit stops the rest of the file, not just this line.
                        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                        {
                            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                                $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                                IconType.Warning);
                            break;
                        }

                        try
                        {
                            AddBasketItemFromLine(line, defaultRemarks);
                        }
                        catch (Exception)
                        {
                            UFT_Helper.ShowLogMessage("B{ri{w`;_s}v~tlOLWWj9g=vgiqgvjttzjv)xPy!r?(p=7<utA_`zt~SKS[]BBKWfbt~9",
                                string.Empty, LogMsgType.Error);
                        }
                    }
                }

                fs.Close();
                sr.Close();
            }
        }
        catch (Exception)
        {
            UFT_Helper.ShowMessageBox((Window)null, "gqssyB{riswYpmX", "W)xv6#'8FR2RFporCrp{vyFwlqU?TZ+QR ",
                IconType.Information);
        }

        // Counts are taken after the reading, whether it finished or failed part way.
        recordCount = BasketsList.Count;

        foreach (var bItem in BasketsList)
            if (!string.IsNullOrEmpty(bItem.ImportError))
                invalidAfter++;

        sb = new();

        sb.Append("B{ri{w&" + (recordCount - priorCount));
        sb.AppendLine();

        sb.Append("B{ri{wItxVb:" + (recordCount - priorCount - (invalidAfter - invalidBefore)));
        sb.AppendLine();

        sb.Append("B{ri{wlocIdnev: " + (invalidAfter - invalidBefore));

        if (recordCount > priorCount)
            UFT_Helper.ShowMessageBox(window, "T~~{|tdB{ri{wFryzv{xU}}{|wrKmwwsrNewaps", sb.ToString());
    }

    /// <summary>
    /// Checks the CO/BO columns of one import row against scrip and appends a message to errors for
    /// each failed check; the caller stores errors as the row's import error. It returns false only
    /// for an out-of-range protection on a BO non-limit row. circuitMissing is set when a circuit
    /// check cannot run: a circuit limit of 0, or an empty side where one is needed.
    /// CheckTrialAllowed, used for the trailing column, also updates the form's trial flags.
    /// </summary>
    public bool ValidateImportLine(
        List<string> lstLines,
        UFT_Stores.MarketWatchItem scrip,
        bool isLimit,
        ref bool circuitMissing,
        ref string errors)
    {
        string _errorData = string.Empty;

        // A short row is reported, but checking goes on.
        if (lstLines.Count < COL_CNT_COBO)
        {
            UFT_Helper.ShowLogMessage("B{ri{w-lovqwnx`2R\"!10\"}ez#0+~cp(w|t}plqg  tL ,t{.u5^{g)z|fty(rz|?DBWFNHS^Y`9Z:;<>ef}`g]rtkutw^^be:ltUm\\]Vx=?jmE~=Gj~p;OYtgx$hrsavc*Bgt17",
                string.Empty, LogMsgType.Error);
            errors = errors + "B{ri{w{k{';pj^qUf{~v2lwV|f6";
        }

        if (!DataValidator.IsValidPrice(lstLines[INDEX_SLPRICE], scrip.ScripInfo))
        {
            UFT_Helper.ShowLogMessage("B{ri{w2y{s^^_ck_cQs|,~+2WEBSB.F_%xig~p;OYtgx$hrsayj6046Kv^=du",
                string.Empty, LogMsgType.Error);
            errors = errors + "B{ri{w4yu_(frWh_bS|~,2$/rj1";
        }

        // Tick size failures add the scrip's TickSize to the message.
        if (!DataValidator.CheckTickSize(lstLines[INDEX_SLPRICE], scrip.ScripInfo, "B})yRbskqor", false))
        {
            string _errData;
            _errData = "B{ri{wI{uvq,<>wq>2\"//!uvq>{L";
            _errData += scrip.ScripInfo.TickSize.ToString();
            UFT_Helper.ShowLogMessage(_errData, string.Empty, LogMsgType.Error);
            errors += _errData;
            errors += "\n";
        }

        // A trailing value is refused with this one order type.
        if (!string.IsNullOrEmpty(lstLines[INDEX_TSLVALUE]) && lstLines[INDEX_ORDTYPE] == "f`$hp``$Puvh")
        {
            UFT_Helper.ShowLogMessage("B{ri{w6hwUfs~vR|~7~yg,~+2WEBSB.F_%'*/a_g=;t&'4vkr$t{Sukif~+s",
                string.Empty, LogMsgType.Error);
            errors = errors + "B{ri{w6hwUfs~vR|~7~yg,~+2WEBSB.F_%'*/qHsdtw=275PRSHuC}tZ~f{z";
        }

        // Trailing values are further limited per exchange by the same trial rules the form uses.
        if (IsBOBasket &&
            !string.IsNullOrEmpty(lstLines[INDEX_TSLVALUE]) &&
            !CheckTrialAllowed(lstLines[INDEX_ORDTYPE], lstLines[INDEX_EXCHANGE]))
        {
            UFT_Helper.ShowLogMessage("B{ri{w-}zq{!wxm\"8g~f{zN~Wg553z\"My./0]WWZCGBOBgs7 7Cz" + lstLines[INDEX_EXCHANGE],
                string.Empty, LogMsgType.Error);
            errors = errors + "B{ri{w-}zq{!wxm\"8g~f{zN~Wg553z\"My./0]WWZCGBOBgs7 7Cz" + lstLines[INDEX_EXCHANGE] + "\n";
        }

        if (IsCOBasket &&
            !string.IsNullOrEmpty(lstLines[INDEX_TSLVALUE]) &&
            !CheckTrialAllowed(lstLines[INDEX_ORDTYPE], lstLines[INDEX_EXCHANGE]))
        {
            UFT_Helper.ShowLogMessage("B{ri{w-}zq{!wxm\"8g~f{zN~Wg553z\"My./0]WWZIJJAh~}geF` +;pq*4" + lstLines[INDEX_EXCHANGE],
                string.Empty, LogMsgType.Error);
            errors = errors + "B{ri{w-}zq{!wxm\"8g~f{zN~Wg553z\"My./0]WWZIJJAh~}geF` +;pq*4" + lstLines[INDEX_EXCHANGE] + "\n";
        }

        // A trailing value, when present, is checked as a price and against the tick size.
        if (!string.IsNullOrEmpty(lstLines[INDEX_TSLVALUE]))
        {
            if (!DataValidator.IsValidPrice(lstLines[INDEX_TSLVALUE], scrip.ScripInfo))
            {
                UFT_Helper.ShowLogMessage("B{ri{w0h~~`wlyj,<>qt{t1R;&#!~.||#wQr~{X[HTGPs/0.9- 40|0",
                    string.Empty, LogMsgType.Error);

                errors = errors + "B{ri{w0h~~`wlyj,<>qt{t1R;&#!~.||#wQr~{X[HTGPs/0.9- 40|0";
            }

            if (!DataValidator.CheckTickSize(lstLines[INDEX_TSLVALUE], scrip.ScripInfo, "Sv{|}Qor",
                    false))
            {
                string _errData;
                _errData = "B{ri{w0h~~`wlyj,<>wq>2\"//!ok}}vexR^#]rwv4c4H9#xuso\\}CwlqU/";
                _errData += scrip.ScripInfo.TickSize.ToString();
                UFT_Helper.ShowLogMessage(_errData, string.Empty, LogMsgType.Error);
                errors += _errData;
                errors += "\n";
            }
        }

        // When column 17 parses as a bool, the row has one extra column before the protection, so
        // protection is read from column 18: "True" at column 17 moves it, and "2.5" there leaves
        // it at 17.
        int _myIdx = 0;
        bool tempbool;
        if (bool.TryParse(lstLines[17], out tempbool))
            _myIdx = 1;

        // The side is parsed once for the circuit checks below.
        bool buySellTrans = UFT_Convertor.IsBuyTransaction(lstLines[INDEX_TRANSTYPE], true);

        // BO rows check the target price, then either the combined circuit check for limit orders
        // or the protection range for the others.
        if (IsBOBasket)
        {
            if (!DataValidator.IsValidPrice(lstLines[INDEX_TARGETPRICE], scrip.ScripInfo))
            {
                UFT_Helper.ShowLogMessage("B{ri{w1zu}z~{ym-82t~tRYe~{yw(>2&Sy)'%47svt||yp_q{gYp$vpn?AF5DLH6=97|z?HHL3w",
                    string.Empty, LogMsgType.Error);
                errors = errors + "B{ri{w1zu}z~{ym-82t~tRYe~{yw(>2&Sy)'%47svt||yp_q{gYp$vpn?AF5DLH6=97|z?HHL3wn";
            }

            if (!DataValidator.CheckTickSize(lstLines[INDEX_TARGETPRICE], scrip.ScripInfo, "\\1S|v|}t{sRbskqor",
                    false))
            {
                string _errData;
                _errData = "B{ri{w#lovqwn|t}e%r{v~@@HY^ft{||{vzqmjbxwokba1%+.|1%";
                _errData += scrip.ScripInfo.TickSize.ToString();
                UFT_Helper.ShowLogMessage(_errData, string.Empty, LogMsgType.Error);
                errors += _errData;
                errors += "\n";
            }

            if (isLimit)
            {
                // The circuit check needs both circuit limits nonzero and a side; otherwise
                // circuitMissing is set and the check is skipped.
                if (scrip.Upper_Circuit != 0.0 && scrip.Lower_Circuit != 0.0 &&
                    !string.IsNullOrEmpty(lstLines[INDEX_TRANSTYPE]))
                {
                    if (!DataValidator.CheckOffsetsCircuit(buySellTrans, lstLines[INDEX_PRICE], lstLines[INDEX_SLPRICE],
                            lstLines[INDEX_TARGETPRICE], scrip, ref _errorData))
                    {
                        UFT_Helper.ShowLogMessage("B{ri{w-RrvvmQprhw*" + _errorData, string.Empty, LogMsgType.Error);
                        errors = errors + "B{ri{w-RrvvmQprhw*" + _errorData + "\n";
                    }
                }
                else
                {
                    circuitMissing = true;
                }
            }
            else
            {
                double protPerc = UFT_Convertor.GetDoubleValue(lstLines[INDEX_PRODPROT + _myIdx]);
                if (protPerc > 100.0 || protPerc < 0.0)
                {
                    UFT_Helper.ShowLogMessage("B{ri{w0L\rpmaioZd~{z%t|;xz|p}}vvp%$&</}>46]53xw}?1;y-H6I7VV%lvqqw%t><OTGWI]af|w{wvqoSB;C==6;%h",
                        string.Empty, LogMsgType.Error);
                    errors = errors +
                        "B{ri{w0L\rpmaioZd~{z%t|;xz|p}}vvp%$&</}>46]53xw}?1;y-H6I7VV%lvqqw%t><OTGWI]af|w{wvqoSB;C==6;%!n";
                    return false;
                }
            }
        }

        // CO rows check the price offset for limit orders, and the reference price plus the
        // protection range for the others; a CO protection failure is recorded but does not end
        // the check with false.
        if (IsCOBasket)
        {
            if (isLimit)
            {
                if (scrip.Upper_Circuit != 0.0 && scrip.Lower_Circuit != 0.0)
                {
                    if (!DataValidator.CheckPriceOffsetCircuit(buySellTrans, lstLines[INDEX_PRICE], lstLines[INDEX_SLPRICE], scrip,
                            ref _errorData))
                    {
                        UFT_Helper.ShowLogMessage("B{ri{w-RrvvmQprhw*" + _errorData, string.Empty, LogMsgType.Error);
                        errors = errors + "B{ri{w-RrvvmQprhw*" + _errorData + "\n";
                    }
                }
                else
                {
                    circuitMissing = true;
                }
            }
            else
            {
                if (scrip.Upper_Circuit != 0.0 && scrip.Lower_Circuit != 0.0 &&
                    !string.IsNullOrEmpty(lstLines[INDEX_TRANSTYPE]))
                {
                    if (!DataValidator.CheckReferencePriceCircuit(buySellTrans, lstLines[INDEX_SLPRICE], scrip, ref _errorData))
                    {
                        UFT_Helper.ShowLogMessage("B{ri{w-RrvvmQprhw*" + _errorData, string.Empty, LogMsgType.Error);
                        errors = errors + "B{ri{w-RrvvmQprhw*" + _errorData + "\n";
                    }
                }
                else
                {
                    circuitMissing = true;
                }

                double protPerc = UFT_Convertor.GetDoubleValue(lstLines[INDEX_PRODPROT + _myIdx]);
                if (protPerc > 100.0 || protPerc < 0.0)
                {
                    UFT_Helper.ShowLogMessage("B{ri{w0L\rpmaioZd~{z%t|;xz|p}}vvp%$&</}>46]53xw}?1;y-H6I7VV%lvqqw%t><OTGWI]af|w{wvqoSB;C==6;%h",
                        string.Empty, LogMsgType.Error);
                    errors = errors +
                        "B{ri{w0L\rpmaioZd~{z%t|;xz|p}}vvp%$&</}>46]53xw}?1;y-H6I7VV%lvqqw%t><OTGWI]af|w{wvqoSB;C==6;%!n";
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Checks the offsets of one row against its scrip's circuits. The row counts as limit unless
    /// its price type is one of three; BO rows always run the combined offset check, while CO rows
    /// run the offset check when limit and the reference check otherwise. A failure stores its
    /// message in PendingError and returns false, and success clears PendingError.
    /// </summary>
    public bool ValidateCoverOrderItem(BasketItemData item)
    {
        bool isLimit = false;
        string _errorData = string.Empty;

        if (item.PriceType != "f`$hp``$Puvh" && item.PriceType != "QBS" && item.PriceType != "f`$hp``$;ulq")
        {
            isLimit = true;
        }

        if (IsBOBasket)
        {
            if (!DataValidator.CheckOffsetsCircuit(IsBuy, item.PriceToFill.ToString(),
                    item.SLPrice,
                    item.TargetPrice,
                    item.mwScripInfo, ref _errorData))
            {
                UFT_Helper.ShowLogMessage("B{ri{w-RrvvmQprhw*" + _errorData, string.Empty, LogMsgType.Error);
                item.PendingError = "B{ri{w-RrvvmQprhw*" + _errorData;
                return false;
            }
        }

        if (IsCOBasket)
        {
            if (isLimit)
            {
                if (!DataValidator.CheckPriceOffsetCircuit(IsBuy, item.PriceToFill.ToString(), item.SLPrice, item.mwScripInfo, ref _errorData))
                {
                    UFT_Helper.ShowLogMessage("B{ri{w-RrvvmQprhw*" + _errorData, string.Empty, LogMsgType.Error);
                    item.PendingError = "B{ri{w-RrvvmQprhw*" + _errorData;
                    return false;
                }
            }
            else
            {
                if (!DataValidator.CheckReferencePriceCircuit(IsBuy, item.SLPrice, item.mwScripInfo, ref _errorData))
                {
                    UFT_Helper.ShowLogMessage("B{ri{w-RrvvmQprhw*" + _errorData, string.Empty, LogMsgType.Error);
                    item.PendingError = "B{ri{w-RrvvmQprhw*" + _errorData;
                    return false;
                }
            }
        }

        item.PendingError = string.Empty;
        return true;
    }

    /// <summary>
    /// Ticks or unticks every row. In a CO/BO basket a row changes its tick only when
    /// ValidateCoverOrderItem passes, so a failing row keeps whatever tick it had, on check-all and
    /// uncheck-all alike.
    /// </summary>
    public void SetAllChecked(bool isChecked)
    {
        foreach (var item in BasketsList)
        {
            if (IsCOBOBasket)
            {
                if (ValidateCoverOrderItem(item))
                    item.CheckState = isChecked;
            }
            else
            {
                item.CheckState = isChecked;
            }
        }
    }

    /// <summary>
    /// The default remark is the current local time in a fixed custom format; ResetForm and
    /// ReadBasketFile use it for rows without remarks.
    /// </summary>
    public string GetDefaultRemarks() => DateTime.Now.ToString("184\"1301B{ri{w7/4hLLE7#<L");

    /// <summary>
    /// Asks the server for a better order of the ticked rows. It runs only in market-as-trade mode
    /// and needs 2 to 4 ticked rows that share exchange, product, a non-null underlying, one price
    /// type and one account; the first rule that fails shows a message and clears the margin
    /// fields. The rows get SeqNum 0, 1, 2 and so on in list order, the first row fills the
    /// OrderMargin head and the rest go to Basketlists, and OnMarginAck later reorders the grid by
    /// those numbers.
    /// </summary>
    public void OptimizeBasket()
    {
        if (!IsMktAsTrade)
            return;

        List<BasketItemData> selectedBaskets = new();

        foreach (BasketItemData item in BasketsList)
        {
            if (item.CheckState)
                selectedBaskets.Add(item);
        }

        if (selectedBaskets == null || selectedBaskets.Count == 0)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                "ysuuqoRnb#0*\"45!?[3.5)x]SlsInterface Qrdd}ey`w_Mgpv+Ot`}y`t4jo{mbdVf{q8M 201Wn_?9",
                IconType.Information);
            ResetMarginStatus();
            return;
        }

        if (selectedBaskets.Count < 2)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "3Wvai,XEGBKRo<?S)Acpji|hcv7Cphkcr\"*0>/$81UJT;@p66T515Z1Q",
                IconType.Information);
            ResetMarginStatus();
            return;
        }

        if (selectedBaskets.Count > 4)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "MqsgJpmS\"\"Vx-jl` Wgwf{Cphkcr\"*0>/$81UJT;@p66T515Z[XK",
                IconType.Information);
            ResetMarginStatus();
            return;
        }

        foreach (var item in selectedBaskets)
        {
            if (item.mwScripInfo?.Exchange != selectedBaskets[0].mwScripInfo?.Exchange)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "KlsRt6HoUnq?z6n!0.Jnxok8.\\_?-????88",
                    IconType.Information);
                ResetMarginStatus();
                return;
            }
        }

        foreach (var item in selectedBaskets)
        {
            if (item.Product != selectedBaskets[0].Product)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "6Geqqto`ePnyq)~8M$bqfxoV>Fkvg(9/99\"P8zFJ",
                    IconType.Information);
                ResetMarginStatus();
                return;
            }
        }

        foreach (var item in selectedBaskets)
        {
            if (item.mwScripInfo?.UndScrip == null)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "Rsux`lkq%pVx-_kl]KuMulrm=Ys++##$55PEF#$$",
                    IconType.Information);
                ResetMarginStatus();
                return;
            }
            else if (item.mwScripInfo?.UndScrip != selectedBaskets[0].mwScripInfo?.UndScrip)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "JqskJkon\"}||nhJI!#9,--juu#$5]9:5/422K:@6;0`0R1T/-*",
                    IconType.Information);
                ResetMarginStatus();
                return;
            }
        }

        // Every ticked row must have the one price type compared here.
        foreach (var item in selectedBaskets)
        {
            if (item.PriceType != "f`$hp``$Puvh")
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "Bvvqj|HR|x]?[O0/[1/[PO/10!06/5Gblw?5948anXeBEB*",
                    IconType.Information);
                ResetMarginStatus();
                return;
            }
        }

        foreach (var item in selectedBaskets)
        {
            if (item.AccountId != selectedBaskets[0].AccountId)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "WnvapaHvjpb=:[POxMppozsai,XEGBKRo<?S)Acpji|hcv7GCAgcXQ",
                    IconType.Information);
                ResetMarginStatus();
                return;
            }
        }

        try
        {
            OrderMargin om = new();

            // Only the first row supplies the head fields. Its interop key is sent only when not
            // blank, and the interop segment only together with a key.
            BasketItemData scripitem = selectedBaskets[0];

            if (scripitem != null)
            {
                om.ExchSeg = scripitem.mwScripInfo?.Exchange;
                om.AcctId = scripitem.AccountId;
                om.Product = ExchProd_Data.ConvertProduct(scripitem.Product, UFTDataForm.GuiCmdWindow);
                om.QtyToFill = UFT_Convertor.GetActualQty(scripitem.QtyToFill, scripitem.mwScripInfo?.ScripInfo);
                om.TransType = UFT_Convertor.IsBuyTransaction(scripitem.TransType, true) ? "f(i}" : "f(i~";
                om.PriceType = scripitem.PriceType;
                if (scripitem.mwScripInfo != null)
                {
                    om.Token = scripitem.mwScripInfo.Token;
                
                    if (!string.IsNullOrEmpty(scripitem.mwScripInfo.ScripInfo?.InteropKey) &&
                        !string.IsNullOrWhiteSpace(scripitem.mwScripInfo.ScripInfo?.InteropKey))
                    {
                        om.InteropKey = scripitem.mwScripInfo.ScripInfo?.InteropKey;
                        if (!string.IsNullOrEmpty(scripitem.mwScripInfo.ScripInfo?.InteropExchSeg) &&
                            !string.IsNullOrWhiteSpace(scripitem.mwScripInfo.ScripInfo?.InteropExchSeg))
                        {
                            om.InteropExchSeg = scripitem.mwScripInfo.ScripInfo?.InteropExchSeg;
                        }
                    }

                    // The trigger price is included only for the two price types that carry one,
                    // as in the placement paths.
                    if (scripitem.PriceType == "f`$lz~rSwuIzw" || scripitem.PriceType == "f`$hp``$;ulq")
                    {
                        om.TriggerPrice =
                            PriceConvertor.ConvertRupeesToPaisa(scripitem.TriggerPrice, scripitem.mwScripInfo.ScripInfo);
                    }

                    om.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(scripitem.PriceToFill,
                        scripitem.mwScripInfo.ScripInfo);
                }
            }

            // These SeqNum values also let the placement paths use MinTimeForTriggerOrders for a
            // basket of fewer than 5 rows, since that needs every row to carry a SeqNum.
            bool isFirstScrip = true;
            int seq = 0;
            foreach (BasketItemData bskscrip in selectedBaskets)
            {
                bskscrip.SeqNum = (seq++).ToString();
                if (isFirstScrip)
                {
                    isFirstScrip = false;
                }
                else
                {
                    // Every row after the first becomes one Basketlists entry, built with the same
                    // field rules as the head.
                    OrderMarginBasket bskitem = new();

                    bskitem.ExchSeg = bskscrip.mwScripInfo?.Exchange;
                    bskitem.Product = ExchProd_Data.ConvertProduct(bskscrip.Product, UFTDataForm.GuiCmdWindow);
                    bskitem.QtyToFill = UFT_Convertor.GetActualQty(bskscrip.QtyToFill, bskscrip.mwScripInfo?.ScripInfo);
                    bskitem.TransType = UFT_Convertor.IsBuyTransaction(bskscrip.TransType, true) ? "f(i}" : "f(i~";
                    bskitem.PriceType = bskscrip.PriceType;
                    if (bskscrip.mwScripInfo != null)
                    {
                        bskitem.Token = bskscrip.mwScripInfo.Token;
                        if (!string.IsNullOrEmpty(bskscrip.mwScripInfo.ScripInfo?.InteropKey) &&
                            !string.IsNullOrWhiteSpace(bskscrip.mwScripInfo.ScripInfo?.InteropKey))
                        {
                            bskitem.InteropKey = bskscrip.mwScripInfo.ScripInfo?.InteropKey;
                            if (!string.IsNullOrEmpty(bskscrip.mwScripInfo.ScripInfo?.InteropExchSeg) &&
                                !string.IsNullOrWhiteSpace(bskscrip.mwScripInfo.ScripInfo?.InteropExchSeg))
                            {
                                bskitem.InteropExchSeg = bskscrip.mwScripInfo.ScripInfo?.InteropExchSeg;
                            }
                        }
                        

                        if (bskscrip.PriceType == "f`$lz~rSwuIzw" || bskscrip.PriceType == "f`$hp``$;ulq")
                        {
                            bskitem.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(bskscrip.TriggerPrice,
                                bskscrip.mwScripInfo.ScripInfo);
                        }

                        bskitem.PriceToFill =
                            PriceConvertor.ConvertRupeesToPaisa(bskscrip.PriceToFill,
                                bskscrip.mwScripInfo.ScripInfo);
                    }

                    om.Basketlists.Add(bskitem);
                }
            }

            // The message takes the account and the ticked row count for the log line.
            string msg = string.Format("A&%$6VP?hnqj57K;8MOO$ezux)tJ{ljvOqp||}dffxz/0W6yyxvTY'TZIMTDXGirp.{%qkqq'oyq}{ yMJPQ[]t|gybS/{~|vIJraJ/-CW_f8rtkGpj--/<7>/1L4<4>1!6!", om.AcctId, selectedBaskets.Count);
            RequestOptimizedBasket(om, msg);
        }
        catch
        {
        }
    }

    public void ShowScripAlert(object parameter)
    {
        if (SelectedBsktItem == null) return;

        NorenStores.uft_GCommands.OpenWindow("gbmti{`/mbQxwv", SelectedBsktItem);
    }

    /// <summary>
    /// Requests the margin of the ticked rows while the margin panel is visible. It needs 1 to 100
    /// rows of one account and one Group. The request has the same layout as in OptimizeBasket,
    /// with the first row as head and the rest in Basketlists, but no SeqNum is assigned.
    /// Exceptions while building it are swallowed.
    /// </summary>
    public void CheckBasketMargin()
    {
        if (!IsBasketMarginVisible)
            return;

        List<BasketItemData> selectedBaskets = new();

        foreach (BasketItemData item in BasketsList)
        {
            if (item.CheckState)
                selectedBaskets.Add(item);
        }

        if (selectedBaskets == null || selectedBaskets.Count == 0)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                "ysuuqoRnb#0*\"45!?[3.5)x]SlsInterface Qrdd}ey`w_Mgpv+Ot`}y`t4jo{mbdVf{q8M 201Wn_?9",
                IconType.Information);
            ResetMarginStatus();
            return;
        }

        if (selectedBaskets.Count > 100)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "_;gCsqw Weoytm`~rxz 100 Ts{{3_jbucb9gQmuu}8*><<Twg_g?6",
                IconType.Information);
            ResetMarginStatus();
            return;
        }

        foreach (var item in selectedBaskets)
        {
            if (item.AccountId != selectedBaskets[0].AccountId)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "WnvapaHvjpb=:[POxMppozsai,XEGBKRo<?S)Acpji|hcv7GCAgcXQ",
                    IconType.Information);
                ResetMarginStatus();
                return;
            }
        }

        foreach (var item in selectedBaskets)
        {
            if (item.Group != selectedBaskets[0].Group)
            {
                UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "B{pK\u007Fgoyl=s{{KM:_!sx#MbucbUkaoVc~M{_??<5<^mkpr7}@",
                    IconType.Information);
                ResetMarginStatus();
                return;
            }
        }

        try
        {
            OrderMargin om = new();

            BasketItemData scripitem = selectedBaskets[0];

            if (scripitem != null)
            {
                om.ExchSeg = scripitem.mwScripInfo?.Exchange;
                om.AcctId = scripitem.AccountId;
                om.Product = ExchProd_Data.ConvertProduct(scripitem.Product, UFTDataForm.GuiCmdWindow);
                om.QtyToFill = UFT_Convertor.GetActualQty(scripitem.QtyToFill, scripitem.mwScripInfo?.ScripInfo);
                om.TransType = UFT_Convertor.IsBuyTransaction(scripitem.TransType, true) ? "f(i}" : "f(i~";
                om.PriceType = scripitem.PriceType;
                if (scripitem.mwScripInfo != null)
                {
                    om.Token = scripitem.mwScripInfo.Token;
                    if (!string.IsNullOrEmpty(scripitem.mwScripInfo.ScripInfo?.InteropKey) &&
                        !string.IsNullOrWhiteSpace(scripitem.mwScripInfo.ScripInfo?.InteropKey))
                    {
                        om.InteropKey = scripitem.mwScripInfo.ScripInfo?.InteropKey;
                        if (!string.IsNullOrEmpty(scripitem.mwScripInfo.ScripInfo?.InteropExchSeg) &&
                            !string.IsNullOrWhiteSpace(scripitem.mwScripInfo.ScripInfo?.InteropExchSeg))
                        {
                            om.InteropExchSeg = scripitem.mwScripInfo.ScripInfo?.InteropExchSeg;
                        }
                    }

                    if (scripitem.PriceType == "f`$lz~rSwuIzw" || scripitem.PriceType == "f`$hp``$;ulq")
                    {
                        om.TriggerPrice =
                            PriceConvertor.ConvertRupeesToPaisa(scripitem.TriggerPrice, scripitem.mwScripInfo.ScripInfo);
                    }

                    om.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(scripitem.PriceToFill,
                        scripitem.mwScripInfo.ScripInfo);
                }
            }

            bool isFirstScrip = true;
            foreach (BasketItemData bskscrip in selectedBaskets)
            {
                if (isFirstScrip)
                {
                    isFirstScrip = false;
                }
                else
                {
                    OrderMarginBasket bskitem = new();

                    bskitem.ExchSeg = bskscrip.mwScripInfo?.Exchange;
                    bskitem.Product = ExchProd_Data.ConvertProduct(bskscrip.Product, UFTDataForm.GuiCmdWindow);
                    bskitem.QtyToFill = UFT_Convertor.GetActualQty(bskscrip.QtyToFill, bskscrip.mwScripInfo?.ScripInfo);
                    bskitem.TransType = UFT_Convertor.IsBuyTransaction(bskscrip.TransType, true) ? "f(i}" : "f(i~";
                    bskitem.PriceType = bskscrip.PriceType;
                    if (bskscrip.mwScripInfo != null)
                    {
                        bskitem.Token = bskscrip.mwScripInfo.Token;
                        if (!string.IsNullOrEmpty(bskscrip.mwScripInfo.ScripInfo?.InteropKey) &&
                            !string.IsNullOrWhiteSpace(bskscrip.mwScripInfo.ScripInfo?.InteropKey))
                        {
                            bskitem.InteropKey = bskscrip.mwScripInfo.ScripInfo?.InteropKey;
                            if (!string.IsNullOrEmpty(bskscrip.mwScripInfo.ScripInfo?.InteropExchSeg) &&
                                !string.IsNullOrWhiteSpace(bskscrip.mwScripInfo.ScripInfo?.InteropExchSeg))
                            {
                                bskitem.InteropExchSeg = bskscrip.mwScripInfo.ScripInfo?.InteropExchSeg;
                            }
                        }

                        if (bskscrip.PriceType == "f`$lz~rSwuIzw" || bskscrip.PriceType == "f`$hp``$;ulq")
                        {
                            bskitem.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(bskscrip.TriggerPrice,
                                bskscrip.mwScripInfo.ScripInfo);
                        }

                        bskitem.PriceToFill =
                            PriceConvertor.ConvertRupeesToPaisa(bskscrip.PriceToFill,
                                bskscrip.mwScripInfo.ScripInfo);
                    }

                    om.Basketlists.Add(bskitem);
                }
            }

            string msg = string.Format("A&%$6VP?hnqj57K;8MOO$ezux)tJ{ljvOqp||}dffxz/0W6yyxvTY'TZIMTDXGirp.{%qkqq'oyq}{ yMJPQ[]t|gybS/{~|vIJraJ/-CW_f8rtkGpj--/<7>/1L4<4>1!6!", om.AcctId, selectedBaskets.Count);
            RequestBasketMargin(om, msg);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Sends an identical request at most once per 2 seconds: a request goes out when the last one
    /// is older than 2 s or its text differs. Two clicks on the same selection 1 s apart send once,
    /// while a changed selection sends again at once. The reply goes to OnMarginResponse, and
    /// IsMktAsTrade picks the market variant.
    /// </summary>
    public void RequestBasketMargin(OrderMargin orderMargin, string details)
    {
        string msg = "ysuuqoRnb#0*!19\" )9+2 :rdd}ey`w_# $64;#z{}bX~kprw#" + details;

        if (dateTime.AddSeconds(2) < DateTime.Now || ReqMsg != msg)
        {
            dateTime = DateTime.Now;
            ReqMsg = msg;

            UFT_Helper.ShowLogMessage(msg, "Eqsg~k|pBMY", LogMsgType.Error);
            ResetMarginStatus();
            if (IsMktAsTrade)
            {
                MilaBex.ReqBroker.SendGetBasketMarginMarket(orderMargin, OnMarginResponse);
            }
            else
            {
                 MilaBex.ReqBroker.SendGetBasketMargin(orderMargin, OnMarginResponse);
            }
        }
    }

    /// <summary>
    /// The same throttle as RequestBasketMargin, sharing dateTime and ReqMsg. The two message
    /// prefixes differ, so a margin request never holds back an optimize request or the reverse.
    /// </summary>
    public void RequestOptimizedBasket(OrderMargin orderMargin, string details)
    {
        string msg = "lU<:591<0<6?5\"!0:54>\"& ysuuqoRnb#0*!19\" )9+" + details;

        if (dateTime.AddSeconds(2) < DateTime.Now || ReqMsg != msg)
        {
            dateTime = DateTime.Now;
            ReqMsg = msg;

            UFT_Helper.ShowLogMessage(msg, "Eqsg~k|pBMY", LogMsgType.Error);
            ResetMarginStatus();
            MilaBex.ReqBroker.SendGetOptimizedBasket(orderMargin, OnMarginResponse);
        }
    }

    /// <summary>
    /// Puts the same placeholder text in all four margin fields.
    /// </summary>
    public void ResetMarginStatus()
    {
        StatusRemarks = "(";
        StatusRequiredMargin = "(";
        StatusTotalMargin = "(";
        StatusPostTradeMargin = "(";
    }

    /// <summary>
    /// Applies a margin or optimize reply. A reply with MsgStr is an optimize result: its
    /// '^'-separated SeqNum values give the new order of the ticked rows, and unticked rows follow
    /// in their old order. Ticked A(0), B(1), C(2) and unticked D with MsgStr "2^0^1" become C, A,
    /// B, D. The margin fields are then filled from whichever reply fields were set.
    /// </summary>
    public void OnMarginAck(OrderMarginAck ack)
    {
        try
        {
            StatusRemarks = "(";
            StatusRequiredMargin = "(";
            StatusTotalMargin = "(";
            StatusPostTradeMargin = "(";

            StatusBar_Color = window?.basketWindow.Foreground;

            string? t = null;

            // ShouldSerialize... is the protobuf-net test for a field that was set in the reply.
            if (ack.ShouldSerializeMsgStr())
            {
                List<BasketItemData> ordered = new();
                t = "Optimized";
                foreach (string seqNum in ack.MsgStr.Split('^'))
                {
                    foreach (BasketItemData item in BasketsList)
                    {
                        if (item.CheckState && seqNum == item.SeqNum)
                            ordered.Add(item);
                    }
                }

                foreach (BasketItemData item in BasketsList)
                {
                    if (!item.CheckState)
                        ordered.Add(item);
                }

                BasketsList.Clear();
                foreach (BasketItemData item in ordered)
                    BasketsList.Add(item);
            }
            else
            {
                t = "Margin";
            }

            // The totals are recomputed after any reorder, before the margin fields are written.
            UpdateStatusBar();

            if (ack.ShouldSerializeRemarks())
            {
                StatusRemarks = ack.Remarks;
                StatusBar_Color = UFTConstants.Brush_Green;
            }

            double totalMargin = 0.0;
            if (ack.ShouldSerializeMarginUsed())
            {
                totalMargin = PriceConvertor.dConvertPaisaToRupees(ack.MarginUsed, 100u);
                StatusTotalMargin = UFTConstants.CurrencySymbol + string.Format("I_{0:0.00}", totalMargin);
            }

            if (ack.ShouldSerializeMarginUsedPrev())
            {
                double prvMargin = PriceConvertor.dConvertPaisaToRupees(ack.MarginUsedPrev, 100u);
                // Required margin is the difference of the two totals: 1500.00 used against
                // 1200.00 before shows 300.00. Without MarginUsed the total stays 0, so only the
                // previous amount is subtracted.
                double reqMarginVal = totalMargin - prvMargin;
                StatusRequiredMargin = UFTConstants.CurrencySymbol + string.Format("I_{0:0.00}", reqMarginVal);
            }

            if (ack.ShouldSerializeMarginUsedTrade())
            {
                double postMargin = PriceConvertor.dConvertPaisaToRupees(ack.MarginUsedTrade, 100u);
                StatusPostTradeMargin = UFTConstants.CurrencySymbol + string.Format("I_{0:0.00}", postMargin);
            }

            UFT_Helper.ShowLogMessage(
                        string.Format("p(k0\"%8/*#w~{}|z|s0\"",
                            new object[]
                            {
                                t,
                                StatusRequiredMargin,
                                StatusTotalMargin,
                                StatusPostTradeMargin,
                                StatusRemarks
                            }), "Eqsg~k|pBMY",
                        LogMsgType.Error
                );

            // Marks that a reply has filled the fields; SetMode clears it again.
            IsCheckMarginClicked = true;
        }
        catch (Exception ex)
        {
            UFT_Helper.ShowLogMessage("B{ri{w6P#4.0+!1#EH7HR))&||(y+5`w\u007f{<29=", string.Empty,
                LogMsgType.Info);
            UFT_Helper.LogException(ex);
        }
    }

    /// <summary>
    /// Callback for both request kinds. The reply is handled on the UI thread through
    /// Dispatcher.Invoke, which waits until the UI thread has run it. Replies that are not an
    /// OrderMarginAck are ignored, error replies are only logged, and exceptions are swallowed.
    /// </summary>
    public void OnMarginResponse(ProtoBuf.IExtensible response, bool isError, byte[] data, byte[] extra)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                var resp = response as OrderMarginAck;

                if (!isError)
                {
                    if (resp != null) OnMarginAck(resp);
                }
                else
                {
                    UFT_Helper.ShowLogMessage(":MsgStr: _ U}}|p}y~fv^|}p{zt", "Eqsg~k|pBMY", LogMsgType.Error);
                }
            }
            catch
            {
            }
        });
    }

    /// <summary>
    /// Lists the basket files of a folder (isFolder true), or of a file's folder and then selects
    /// that file. The list and selection are cleared first, which also makes reselecting the same
    /// file reload it, and the folder is saved under the abag setting that Init reads. Only names
    /// ending in .txt or .csv, in any case, are listed, and only when IsValidBasketFile accepts
    /// them, except the given file itself.
    /// </summary>
    public void LoadBasketFolder(string path, bool isFolder)
    {
        string csvpath = string.Empty;
        bsktFilePaths.Clear();
        selectedFilePath = string.Empty;
        window.cbExchange.SelectedIndex = -1;

        try
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            if (!isFolder)
            {
                if (!System.IO.File.Exists(path))
                {
                    UFT_Helper.ShowLogMessage("B{ri{wUfjp2" + path + "FpriswTr5BMY", string.Empty,
                        LogMsgType.Error);
                    return;
                }

                // A file path is reduced to its folder; a path without one stops here.
                csvpath = Path.GetDirectoryName(path);
                if (string.IsNullOrEmpty(csvpath)) return;
            }
            else
            {
                csvpath = path;
            }

            if (!Directory.Exists(csvpath)) return;

            NorenStores.settingsStore.SetValue(UFTConstants.abag, csvpath, string.Empty);

            string[] csvfiles = Directory.GetFiles(csvpath).Where(file => file.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".CSV", StringComparison.OrdinalIgnoreCase)).ToArray();

            if (csvfiles == null || csvfiles.Length == 0)
            {
                UFT_Helper.ShowLogMessage("B{ri{wU`{jc_i^{{yRhg<t}{gg#] M}od_T{whow#", string.Empty,
                    LogMsgType.Error);
                return;
            }

            foreach (string item in csvfiles)
            {
                // item == path is an exact string compare, so the given file is listed even when
                // it fails validation, as long as its path is spelled as Directory.GetFiles
                // returns it.
                if (item == path || IsValidBasketFile(item))
                    bsktFilePaths.Add(item);
            }

            // Selecting the file last starts its reading through the selectedFilePath setter.
            if (!isFolder)
                selectedFilePath = path;
        }
        catch (Exception ex)
        {
            UFT_Helper.LogException(ex);
        }
    }

    /// <summary>
    /// A file qualifies when its first line has at least 22 columns in a CO/BO window, or 19
    /// otherwise, and its text does not contain the marker checked below. A 20-column header passes
    /// a normal window but not a CO one. Read errors count as invalid.
    /// </summary>
    private bool IsValidBasketFile(string path)
    {
        if (string.IsNullOrEmpty(path))
            return false;

        try
        {
            using (FileStream fs = new(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new(fs))
            {
                string forReadText = sr.ReadToEnd();
                if (string.IsNullOrEmpty(forReadText)) return false;
                string[] lstFileLines = forReadText.Split('\n');
                if (lstFileLines.Length == 0) return false;

                List<string> itemValues = lstFileLines[0].Replace("\r", string.Empty).Split(',').ToList();

                if (IsCOBasket || IsBOBasket)
                {
                    if (itemValues.Count < COL_CNT_COBO)
                        return false;
                }
                else
                {
                    if (itemValues.Count < COL_CNT_NORML)
                        return false;
                }

                if (forReadText.Contains("h{y~-qyuv|||"))
                    return false;
            }
        }
        catch (Exception ex)
        {
            UFT_Helper.LogException(ex);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Totals cover only rows the grid currently shows that have no import or apply error. The
    /// transaction types "B" (or "BUY"), "2" and "7" count as buy, and every other value counts
    /// as sell.
    /// </summary>
    public void UpdateStatusBar()
    {
        // An empty list shows the placeholders instead of zeros.
        if (BasketsList.Count == 0)
        {
            ResetStatusBar();
            return;
        }

        long totalQty_Buy = 0;
        long totalQty_Sell = 0;

        double totalNotional_Buy = 0;
        double totalNotional_Sell = 0;
        double itemNotional;
        double mulFactor = 1;
        double itemMulFactor = 1;
        ScripData? scripInfo = null;

        // Only the rows the grid shows count, so a grid filter changes the totals; window must be
        // set.
        foreach (BasketItemData item in window.grdBasket.VisibleItems)
        {
            if (item != null && string.IsNullOrEmpty(item.ImportError) &&
                string.IsNullOrEmpty(item.ApplyError))
            {
                // Notional per row is unit price × actual quantity × Multiplier × PriceMultiplier.
                // With unit price 100, GetActualQty returning 50 and both multipliers 1, 5000 is
                // added to that row's side.
                itemNotional = DataValidator.GetUnitPrice(item);
                if (item.mwScripInfo != null && item.mwScripInfo.ScripInfo != null) {
                    scripInfo = item.mwScripInfo.ScripInfo;
                    itemMulFactor = item.mwScripInfo.ScripInfo.Multiplier;
                    mulFactor = item.mwScripInfo.ScripInfo.PriceMultiplier;
                }

                // Quantities are summed as entered (QtyToFill), while values use the actual
                // quantity.
                if (UFT_Convertor.IsBuyTransaction(item.TransType, true) || item.TransType == "2" || item.TransType == "7")
                {
                    totalQty_Buy += item.QtyToFill;
                    totalNotional_Buy += itemNotional * MilaBex.UFT_Convertor.GetActualQty(item.QtyToFill, scripInfo) * itemMulFactor * mulFactor;
                }
                else
                {
                    totalQty_Sell += item.QtyToFill;
                    totalNotional_Sell += itemNotional * MilaBex.UFT_Convertor.GetActualQty(item.QtyToFill, scripInfo) * itemMulFactor * mulFactor;
                }
            }
        }

        StatusBarBuyQty = totalQty_Buy.ToString();
        StatusBarBuyVal = string.Format("I_{0:0.00}", totalNotional_Buy);
        StatusBarSellVal = string.Format("I_{0:0.00}", totalNotional_Sell);
        StatusBarSellQty = totalQty_Sell.ToString();
    }

    /// <summary>
    /// Placeholder texts for the empty basket; the constructor calls this so the bar starts filled.
    /// </summary>
    private void ResetStatusBar()
    {
        StatusBarSellVal = "@ADD2!ADP";
        StatusBarSellQty = "g";
        StatusBarBuyVal = "@ADD2!ADP";
        StatusBarBuyQty = "g";
    }

    /// <summary>
    /// Hands the ticked, error-free rows to bluStore.PlaceBasketOrders in grid sort order. Rows
    /// with two specific price types or two specific durations are logged and left out. The algo
    /// button is turned off before the error question, so cancelling there leaves it off until
    /// SetMode(Add) turns it on.
    /// </summary>
    public void PlaceAlgoBasket(object parameter)
    {
        if (!EnablePlaceAlgoBtn) return;

        List<BasketItemData> baskets = new();

        bool bUseDelay = false;

        int delayInMilliSec = NorenStores.userData.BasketPlaceDelay;

        bool bDataErr = false;

        if (BasketsList.Count == 0)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX", "whqmy Ot`}y`t4 HahWk_uTkviT{qdWnwqJn|9cm~jo}ey`w_$M>6IYV8d}{d",
                IconType.Information);
            return;
        }

        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count > NorenStores.userData.MaxRecordsInAnyGrid)
        {
            UFT_Helper.ShowMessageBox(window, "gqssyB{riswYpmX",
                $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}",
                IconType.Warning);

            return;
        }

        if (BasketsList.Count < 5)
        {
            bUseDelay = true;
            foreach (BasketItemData item in BasketsList)
            {
                if (string.IsNullOrEmpty(item.SeqNum))
                {
                    bUseDelay = false;
                    break;
                }
            }

            if (bUseDelay)
                delayInMilliSec = NorenStores.userData.MinTimeForTriggerOrders;
        }

        EnablePlaceAlgoBtn = false;

        ObservableCollectionCore<BasketItemData> FilterList = GetFilteredBaskets();
        if (FilterList == null)
            return;

        // Only ticked rows with an import or apply error lead to the question.
        foreach (BasketItemData item in FilterList)
        {
            if (!string.IsNullOrEmpty(item.ImportError) || !string.IsNullOrEmpty(item.ApplyError))
            {
                if (item.CheckState)
                    bDataErr = true;
            }
        }

        if (bDataErr &&
            UFT_Helper.ShowMessageBox((Window)null, "gch}q|pB{ri{w", "Lp~ut`}s>Jhxcigq~snU2z|}>Unzlztxo&7'+.8;yw<8?F_x}}n~usFED?2++",
                MsgBoxButtons.YesNo, IconType.Question, true) != 1) return;

        foreach (BasketItemData item in FilterList)
        {
            if (item.CheckState && string.IsNullOrEmpty(item.ImportError) &&
                string.IsNullOrEmpty(item.ApplyError))
            {
                if (item.PriceType == "f`$lz~rSwuIzw" || item.PriceType == "f`$hp``$;ulq")
                {
                    UFT_Helper.ShowLogMessage("B{ri{wB|rtlvK{ sph{yj<0!96~|} H}qdzc~ R}r{vxcwx^j+27E|t|em{' " +
                                           item.mwScripInfo.Exchange + "QsdfV dpsRwys{}|}jfw *" +
                                           item.mwScripInfo.Trading_Symbol, string.Empty, LogMsgType.Error);
                    continue;
                }
                else if (item.OrdDuration == "nqnaa" || item.OrdDuration == "ghbma")
                {
                    UFT_Helper.ShowLogMessage("BmYWk_s}t~Y ývxctid~/7' }gyf~ytpe~:{9%yqwxjenxl=)x{#4?%QV6T?9HQ4\u007fbnc|```RcuTm" +
                                           item.mwScripInfo.Exchange + "QsdfV dpsRwys{}|}jfw *" +
                                           item.mwScripInfo.Trading_Symbol, string.Empty, LogMsgType.Error);
                    continue;
                }

                baskets.Add(item);
            }
        }

        NorenStores.bluStore.PlaceBasketOrders(baskets);
    }

    /// <summary>
    /// Opens the apply-price editor over the whole list; an empty basket does nothing.
    /// </summary>
    public void OpenApplyPrice()
    {
        if (BasketsList == null || BasketsList.Count == 0) return;

        NorenStores.uft_GCommands.OpenWindow("gba`Pstxri{", window, BasketsList);
    }

    /// <summary>
    /// Needs at least one selected row and opens the editor only for a normal basket; the totals
    /// are recomputed right after the call returns.
    /// </summary>
    public void OpenMultiplierFactor()
    {
        if (BasketsList == null || BasketsList.Count == 0) return;

        if (SelectedBsktItems.Count == 0)
        {
            UFT_Helper.ShowMessageBox(window, "gbg`AtrYuzgvk{lo", "#\"\t\t %636(/(/VAURXXj<]gp:G{zp|b8",
                IconType.Error);
            return;
        }

        if (IsNormalBasket)
        {
            NorenStores.uft_GCommands.OpenWindow("gba`\"uuw{lisfylex|ntg", window, BasketsList, SelectedBsktItems);
            UpdateStatusBar();
        }
    }

    /// <summary>
    /// Column names in the INDEX_* order: 19 shared names, then 3 CO/BO names or 1 normal-basket
    /// name, giving 22, 20 or 19 names to match the row widths of WriteBasketFile. ReadBasketFile
    /// uses the first name to recognise header lines.
    /// </summary>
    public static List<string> GetHeaderItems(bool COBOBasket, bool NormalBasket)
    {
        List<string> _lstHeader = new();
        _lstHeader.Add("g`r|qm");
        _lstHeader.Add("h}|z~Y|ntc");
        _lstHeader.Add("gps{yp");
        _lstHeader.Add("hrkqy");
        _lstHeader.Add("l}ysswg");
        _lstHeader.Add("lyQ}wv|||");
        _lstHeader.Add("l~wxvq%`g}g");
        _lstHeader.Add("m|t{i");
        _lstHeader.Add("hqulOx");
        _lstHeader.Add("k8;P{pv}ri");
        _lstHeader.Add("k8;H{wB{ri{");
        _lstHeader.Add("m25y}_{ypR`s~p");
        _lstHeader.Add("k{0qlzK|pp)ocJbx");
        _lstHeader.Add("l{7{y{~)g}y~");
        _lstHeader.Add("ozu7quQqp||");
        _lstHeader.Add("l~ymv0t~z");
        _lstHeader.Add("izzqB{rs");
        _lstHeader.Add("{uv~XQu7uy~p");
        _lstHeader.Add("}s0~r{r~C}t\"g@");
        if (COBOBasket)
        {
            _lstHeader.Add("m=\"&^w1u~z");
            _lstHeader.Add("k}w\"Qz~");
            _lstHeader.Add("k}w&q}w&TY~");
        }
        else if (NormalBasket)
        {
            _lstHeader.Add("h~}{Mt}$k}w;%Rrhp");
        }

        return _lstHeader;
    }

    /// <summary>
    /// ModifyClient and ModifyOrderSide open the same editor over the list and the selection; the
    /// last argument picks the client edit (true) or the side edit (false).
    /// </summary>
    public void ModifyClient()
    {
        if (BasketsList == null || BasketsList.Count == 0) return;

        NorenStores.uft_GCommands.OpenWindow("XGFBNITghix~g", window, BasketsList, SelectedBsktItems, true);
    }

    public void ModifyOrderSide()
    {
        if (BasketsList == null || BasketsList.Count == 0) return;

        NorenStores.uft_GCommands.OpenWindow("XGFBNITghix~g", window, BasketsList, SelectedBsktItems, false);
    }

    /// <summary>
    /// Command targets. PlaceBasket gets null for the normal button, and a mode string for each of
    /// the two AMO buttons, which PlaceNormalBasket compares.
    /// </summary>
    private void OnAddToBasket() => AddScritToBasket();
    private void OnClearBaskets() => ClearAll();
    private void OnPlaceBasket() => PlaceBasket(null);
    private void OnPlacePAmoBasket() => PlaceBasket("PlaceAlgoOrder");
    private void OnPlaceAmoBasket() => PlaceBasket("PlaceMinBskForAmo");
    private void OnImportBasket() => ImportBaskets();
    private void OnExportBasket() => ExportBaskets();
    private void OnCheckAll() => SetAllChecked(true);
    private void OnUnCheckAll() => SetAllChecked(false);
    private void OnDeleteBasket() => DeleteSelectedItems();
    private void OnModifyClient() => ModifyClient();
    private void OnModifyOrderSide() => ModifyOrderSide();
    private void OnBasketOrderMargin() => CheckBasketMargin();
    private void OnOptimizeBasket() => OptimizeBasket();
    private void OnMultiplierFactor() => OpenMultiplierFactor();
    /// <summary>
    /// ^= toggles the Maximized value: Normal (0) becomes Maximized (2), and Maximized becomes
    /// Normal.
    /// </summary>
    private void OnMaximize() => window.WindowState ^= WindowState.Maximized;
    private void OnMinimize() => window.WindowState = WindowState.Minimized;
    private void OnClose() => CloseWindow();
    private void OnApplyPrice() => OpenApplyPrice();

    /// <summary>
    /// SelectBuy calls this through RunOnStaThreadWhenReady after 150 ms.
    /// </summary>
    private void FocusFirstField()
    {
        window.cbHeader.Focus();
    }

    /// <summary>
    /// The public backing fields (isCOBOBasket, isCOBasket, isBOBasket, selectedFile, exchange,
    /// selectedTransType, isAmoBasketWindow) skip the property setters and their cascades when
    /// written directly.
    /// </summary>
    public bool isCOBOBasket;
    /// <summary>
    /// Both trial flags start on until UpdateTrialState or CheckTrialAllowed decide.
    /// </summary>
    private bool isCOBOTrial = true;
    private bool isCOTrialEnabled = true;
    private string slPrice;
    private string targetPrice;
    private string trailingSLPrice;
    private bool isTrailingCheck;
    private bool isNormalBasket;
    public bool isCOBasket;
    public bool isBOBasket;
    private ObservableCollectionCore<BasketItemData> basketsList;
    private ObservableCollection<string> basketFilePaths;
    public string selectedFile = string.Empty;
    private string statusBarBuyQty;
    private string statusBarSellQty;
    private string statusBarBuyVal;
    private string statusBarSellVal;
    /// <summary>
    /// Requests waiting for the order timer, oldest first. The placement paths fill it and
    /// OnOrderTimerTick drains one per tick; it is shared across placements, so a new basket queues
    /// behind what is left.
    /// </summary>
    private List<PlaceOrderParams> pendingOrders;
    /// <summary>
    /// Assigned only in Init, and null before that.
    /// </summary>
    private BasketOrderWindow window;
    /// <summary>
    /// Add or Modify, written by SetMode and read by the Qty setter and DeleteSelectedItems.
    /// </summary>
    private UFTConstants.EntryAction mode;
    /// <summary>
    /// Created in the constructor with OnOrderTimerTick attached; StartOrderTimer sets its
    /// interval.
    /// </summary>
    private DispatcherTimer orderTimer;
    private UFT_Stores.MarketWatchItem currentScrip;
    public string exchange;
    private string accountId;
    /// <summary>
    /// Starts at the client firm code that AddForClientSet and the CO/BO paths also use.
    /// </summary>
    private string custFirm = "ghdph";
    private List<string> prodList;
    private string selectedProduct;
    private ObservableCollection<string> orderTypes;
    private List<string> orderDurations;
    private List<string> transTypes;
    public string selectedTransType;
    private string selectedOrderType;
    private string selectedOrdDur;
    private string price = string.Empty;
    private string triggerPrice = string.Empty;
    private int duplicateCount;
    private long qty;
    private long discQty;
    private string remarks = string.Empty;

    private string winTitle = "MarketWatch DataStructure change";
    private Visibility btnVisibility;
    private bool isPlaceAlgoVisible;
    private bool isBuy = true;
    public bool isAmoBasketWindow;
    private ObservableCollection<BasketItemData> selectedBsktItems;
    private BasketItemData selectedBsktItem;
    private BasketItemData currentSelectedBsktItem;
    private BasketItemData modifyItem;
    private RelayCommand optimizeBasketCommand;
    private RelayCommand basketOrderMarginCommand;
    private RelayCommand addToBasketCommand;
    private RelayCommand clearBasketsCommand;
    private RelayCommand placeBasketCommand;
    private RelayCommand placePAmoBasketCommand;
    private RelayCommand placeAmoBasketCommand;
    private RelayCommand importBasketCommand;
    private RelayCommand exportBasketCommand;
    private RelayCommand checkAllCommand;
    private RelayCommand deleteBasketCommand;
    private RelayCommand unCheckAllCommand;
    private RelayCommand minimizeCommand;
    private RelayCommand closeCommand;
    private RelayCommand maximizeCommand;
    private RCommand<object> prefOnPriceCommand;
    private RCommand<object> placeAlgoBasketCommand;
    private RCommand<object> scripAlertCommand;
    private RelayCommand applyPriceCommand;
    private RelayCommand multiplierFactorCommand;
    private RelayCommand modifyClientCommand;
    private RelayCommand modifyOrderSideCommand;
    private bool enablePlaceBtn = true;
    private bool enablePlaceAlgoBtn = true;
    private bool isAddBasket = true;
    /// <summary>
    /// Starts at the Add-mode text that SetMode also writes.
    /// </summary>
    private string defBtnText = "f{{l";
    /// <summary>
    /// Starts at the same default text that SetCurrentScrip and ResetForm write.
    /// </summary>
    private string marketProtectionPerc = "g";
    private bool isCli = true;
    private bool isPro;
    private ObservableCollection<string> custFirmSource;
    private string selectedPcodeValue = string.Empty;
    private bool isCliSet;
    private string selectedCliSetValue;
    private ObservableCollection<string> exchPcodeList;
    private string exchPcode = string.Empty;
    private bool isCheckMarginClicked;
    private bool isBasketMarginVisible;
    /// <summary>
    /// Starts true, so margin requests begin in the market variant and OptimizeBasket is allowed.
    /// </summary>
    private bool marketAsTrade = true;
    /// <summary>
    /// Starts at construction time; the first request still goes out because ReqMsg starts null and
    /// so differs.
    /// </summary>
    private DateTime lastRequestTime = DateTime.Now;
    private string reqMsg;
    private string statusRemarks;
    private string statusRequiredMargin;
    private string statusTotalMargin;
    private string statusPostTradeMargin;
    private Brush statusBarColor;

    /// <summary>
    /// Creates every collection before any property reads it, the commands that do not need the
    /// window, and the order timer. window and the window commands come later, in Init.
    /// </summary>
    public BasketOrderViewModel()
    {
        BasketsList = new();

        bsktFilePaths = new();

        srcCustFirm = new();
        pendingOrders = new();
        ProdList = new();

        OrderTypes = new();
        OrderDurations = new();
     
        ResetStatusBar();

        cmdAddToBasket = new(OnAddToBasket);
        cmdClearBaskets = new(OnClearBaskets);

        cmdPlaceBasket = new(OnPlaceBasket);
        cmdPlacePAmoBasket = new(OnPlacePAmoBasket);
        cmdPlaceAmoBasket = new(OnPlaceAmoBasket);
        cmdImportBasket = new(OnImportBasket);
        cmdExportBasket = new(OnExportBasket);
        cmdCheckAll = new(OnCheckAll);
        cmdUnCheckAll = new(OnUnCheckAll);
        cmdDeleteBasket = new(OnDeleteBasket);
        // cmdPrefOnPrice passes its parameter straight to ApplyPrice, which reads it as the price
        // key.
        cmdPrefOnPrice = new("(", ApplyPrice);
        cmdPlaceAlgoBasket = new("f()/`$ktc", PlaceAlgoBasket);
        cmdModifyClient = new(OnModifyClient);
        cmdModifyOrderSide = new(OnModifyOrderSide);

        cmdScripAlert = new("}tGji", ShowScripAlert);

        cmdClickBasketOrderMargin = new(OnBasketOrderMargin);
        cmdClickOptimizeBasket = new(OnOptimizeBasket);

        cmdMultiplierFactor = new(OnMultiplierFactor);

        ExchPcodeList = new();

        SelectedBsktItems = new();

        // Order types for the Basket mode with no exchange, replaced when Exchange is first set.
        OrderTypes = new(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Basket, string.Empty, string.Empty));

        orderTimer = new();
        orderTimer.Tick += OnOrderTimerTick;
    }
    /// <summary>
    /// The client box offers the accounts with a participant code on the basket's exchange.
    /// </summary>
    public bool FilterClients(AccountInfo account)
    {
        // An empty Exchange, or an account without participant-code entries, also passes, so
        // before an exchange is chosen every account is offered.
        return account != null && (string.IsNullOrEmpty(Exchange) || account.PcodeInfo.Count == 0
            || account.PcodeInfo.Any(p => p != null && p.ExchSeg == Exchange));
    }

    /// <summary>
    /// Adds the order of the form to the basket: a copy per account of the selected client set
    /// when one is active, else one item followed by its duplicates.
    /// </summary>
    public void AddScritToBasket()
    {
        // A scrip with ScripInfo is required, and the grid limit is checked before anything is
        // built.
        if (CurrentScrip == null || CurrentScrip.ScripInfo == null)
        {
            UFT_Helper.ShowMessageBox(window, "Basket", "Select a scrip.", IconType.Warning);
            return;
        }
        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
        {
            UFT_Helper.ShowMessageBox(window, "Basket", $"Basket item limit reached: {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.Warning);
            return;
        }
        // Text fields are parsed with ParseDouble, so an unparsable price becomes 0. The row
        // starts ticked.
        BasketItemData item = new()
        {
            mwScripInfo = CurrentScrip,
            AccountId = AccountId,
            TransType = SelectedTransType,
            CustFirm = CustFirm,
            Product = SelectedProduct,
            PriceType = SelectedOrderType,
            OrdDuration = SelectedOrdDur,
            PriceToFill = ParseDouble(Price),
            TriggerPrice = ParseDouble(TriggerPrice),
            QtyToFill = Qty,
            DiscQty = TextDiscQty,
            Remarks = TextRemarks,
            MktProtPerc = ParseDouble(mktProtPerc),
            pCode = selectedPcode,
            SLPrice = SLPrice,
            TargetPrice = TargetPrice,
            CheckState = true,
        };
        // Validated before adding, so the row enters the grid with its error fields already set.
        UFT_Helper.ValidateBasketItemData(item);
        // A client set adds one copy per group account instead of this row itself, and no slicing
        // question is asked on this path.
        if (IsCliSet)
        {
            AddForClientSet(item, false, false);
        }
        else
        {
            BasketsList.Add(item);
            AddDuplicates(item);
        }
        UpdateStatusBar();
    }

    /// <summary>
    /// Parses with the invariant culture and NumberStyles.Any: "1,234.5" reads as 1234.5, while
    /// null, empty or "abc" give 0.
    /// </summary>
    private static double ParseDouble(string text)
    {
        return double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double value) ? value : 0;
    }

    /// <summary>
    /// A row of a CO/BO basket may be ticked only while it has no import error.
    /// </summary>
    public bool GetCheckState(BasketItemData item)
    {
        return item != null && string.IsNullOrEmpty(item.ImportError);
    }

    /// <summary>
    /// Shows the basket as it is (no scrip passed): the form's scrip and the status bar are
    /// brought up to date.
    /// </summary>
    public void ShowBasket()
    {
        RefreshCurrentScrip();
        UpdateStatusBar();
    }

    /// <summary>
    /// The window closes: its pending order timer stops and the depth of its scrip is released;
    /// releaseEditors also closes the editors it opened.
    /// </summary>
    public void WindowClosing(bool releaseEditors)
    {
        // Stopping the timer ends the sending of queued requests; any left stay in pendingOrders.
        orderTimer?.Stop();
        UFT_Stores.MarketWatchStore.UpdateOnDepthSubscription(null, true);
        if (releaseEditors)
        {
            NorenStores.uploadPriceViewModel?.CloseWindow();
            NorenStores.bluMultiplierFactorViewModel?.ClosePriceEditor();
            NorenStores.bluApplyClientTransTypeViewModel?.CloseWin();
        }
    }

    /// <summary>
    /// The scrip and order fields of an exported basket line (columns INDEX_EXCHANGE ..
    /// INDEX_QTY, the expiry with the export's prefix); null when the scrip is not known.
    /// </summary>
    internal static BasketItemData ItemFromLine(List<string> cols, string expiryPrefix)
    {
        // At least 14 columns, up to INDEX_QTY, are needed; a 13-column row gives null.
        if (cols == null || cols.Count <= INDEX_QTY)
            return null;
        string expiry = cols[INDEX_EXPIRY] ?? string.Empty;
        // The prefix is stripped only when present, so a row written without it still loads.
        if (!string.IsNullOrEmpty(expiryPrefix) && expiry.StartsWith(expiryPrefix))
            expiry = expiry.Substring(expiryPrefix.Length);
        // Looks the scrip up by exchange, instrument, symbol, option type, strike and expiry; no
        // match gives null.
        UFT_Stores.MarketWatchItem scrip = ScripsStore.GetDerivative(cols[INDEX_EXCHANGE], cols[INDEX_INSTRUMENT], cols[INDEX_SYMBOL],
            cols[INDEX_OPTYPE], cols[INDEX_STRIKE], expiry, false);
        if (scrip == null)
            return null;
        return new BasketItemData
        {
            mwScripInfo = scrip,
            AccountId = cols[INDEX_ACCOUNT],
            TransType = cols[INDEX_TRANSTYPE],
            CustFirm = cols[INDEX_CUSTFIRM],
            Product = cols[INDEX_PRODTYPE],
            PriceType = cols[INDEX_ORDTYPE],
            OrdDuration = cols[INDEX_ORDDUR],
            PriceToFill = ParseDouble(cols[INDEX_PRICE]),
            QtyToFill = UFT_Convertor.ConvertStringToLong(cols[INDEX_QTY]),
            CheckState = true,
        };
    }

    /// <summary>
    /// Adds one line of a basket file: unknown scrips are logged and skipped, a line with bad
    /// values is added with its import error.
    /// </summary>
    private void AddBasketItemFromLine(string line, string defaultRemarks)
    {
        // The '\r' of CRLF files is trimmed before splitting, so the last column parses cleanly.
        List<string> cols = line.TrimEnd('\r').Split(',').ToList();
        BasketItemData item = ItemFromLine(cols, "g@");
        if (item == null)
        {
            UFT_Helper.ShowLogMessage("Basket file: scrip not found: " + line, string.Empty, LogMsgType.Error);
            return;
        }
        // Rows of at least 19 columns also carry trigger, disclosed quantity, remarks, protection
        // and pcode.
        if (cols.Count > INDEX_PCODE)
        {
            item.TriggerPrice = ParseDouble(cols[INDEX_TRIGPRICE]);
            item.DiscQty = UFT_Convertor.ConvertStringToLong(cols[INDEX_DISCLOSEQTY]);
            item.Remarks = cols[INDEX_REMARKS];
            item.MktProtPerc = ParseDouble(cols[INDEX_PRODPROT]);
            item.pCode = cols[INDEX_PCODE];
        }
        if (string.IsNullOrEmpty(item.Remarks))
            item.Remarks = defaultRemarks;
        // CO/BO columns are read only in a CO/BO window and only from rows of 22 columns or more;
        // the row counts as limit when its price is above 0.
        if (IsCOBOBasket && cols.Count >= COL_CNT_COBO)
        {
            item.SLPrice = cols[INDEX_SLPRICE];
            item.TargetPrice = cols[INDEX_TARGETPRICE];
            item.TrailingSLPrice = cols[INDEX_TSLVALUE];
            bool circuitMissing = false;
            string errors = string.Empty;
            ValidateImportLine(cols, item.mwScripInfo, item.PriceToFill > 0, ref circuitMissing, ref errors);
            item.ImportError += errors;
        }
        // General validation runs last, after the import errors are appended.
        UFT_Helper.ValidateBasketItemData(item);
        BasketsList.Add(item);
    }
}
