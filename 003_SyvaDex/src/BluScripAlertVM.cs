/*
 * Backs the window that creates or edits price, volume and order alerts for basket orders or their
 * lines. Orders arrive through ReceiveSelectedItems for a new alert, or through PopulateBluAlert
 * for an existing one. ReceiveEditForm must hand over the window first, because most methods read
 * and write its text boxes directly. CheckAlertType and the two selection setters use SelectAlert
 * and the chosen order's price type to decide which inputs are editable and what value 1 starts
 * with, taking the computed value from CheckForBookItemExpiry. The create command walks whichever
 * book IsBluBookInvoke points at and builds one request per order, or two for NSE orders with a
 * peer scrip. Each request goes out as a place or a modify depending on IsModify, and the reply
 * handlers show and log the returned status.
 */
using MilaBex;
using SyreVex;
using NorenRTD;
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Timers;
using System.Windows;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class BluScripAlertVM : BaseWinViewModel
    {
        /// <summary>
        /// The alert window whose text boxes hold the form's values. Only ReceiveEditForm sets it,
        /// and every use dereferences it with !, so any code that touches it before that call
        /// throws NullReferenceException.
        /// </summary>
        BluCreateScripAlert? ScripAlert;
        /// <summary>
        /// Exchange, trading symbol and token of the alert being edited, copied from the loaded
        /// alert in PopulateBluAlert. While IsModify is true, the create command sends to
        /// fromExchng and fromToken instead of the order's own scrip, and fromExchng also decides
        /// whether the NSE peer branch is taken.
        /// </summary>
        string fromExchng = string.Empty;
        string fromTradSym = string.Empty;
        string fromToken = string.Empty;
        /// <summary>
        /// PopulateBluAlert resets this to 0 and then sets it to value 1 of the loaded alert.
        /// </summary>
        double checkPrice = 0;
        public BluScripAlertVM()
        {
            // These six names are the exact strings compared in CheckAlertType, the selection
            // setters, OnCreateorUpdateBluAlert and CheckForBookItemExpiry. They are also sent as
            // the request's AlertName, so renaming one entry changes behaviour in all of those
            // places.
            AlertTypes = new ObservableCollection<string>()
      {
      "Volume",
      "AlertPrice",
      "UpdationAlert",
      "BuyRange",
      "VolPerChange",
      "OrderUpdationAlert"
      };
            // Starts on the first entry, Volume; ClearAllValuesOnBluScreen returns to the same
            // entry.
            SelectAlert = AlertTypes[0];
            // Both lists are created here, so ReceiveSelectedItems, PopulateBluAlert and
            // CheckAlertType can call Add and Count on them without a null check.
            BluBookSelections = new ObservableCollection<UFT_Stores.BluBookItem>();
            lineBookSelections = new ObservableCollection<UFT_Stores.LineBookItem>();

            // The create command sends the alert. The update price command only writes the typed
            // price back into the selected order through CheckValidOrders and sends nothing.
            this.cmdCreateBluScripAlert = new RelayCommand(this.CmdCreateScripAlert);
            this.cmdUpdatePrice = new RelayCommand(this.UpdatePrice);
        }

        #region Commands

        /// <summary>
        /// Like every property in this class, the setter returns early on an equal value; otherwise
        /// it stores the value and raises PropertyChanged with the property name.
        /// </summary>
        public RelayCommand cmdCreateBluScripAlert
        {
            get { return this._cmdCreateBluScripAlert; }
            set
            {
                if (object.Equals(this._cmdCreateBluScripAlert, value))
                    return;

                this._cmdCreateBluScripAlert = value;

                OnPropertyChanged("cmdCreateBluScripAlert");
            }

        }
        public RelayCommand cmdUpdatePrice
        {
            get { return this._cmdUpdatePrice; }
            set
            {
                if (object.Equals(this._cmdUpdatePrice, value))
                    return;

                this._cmdUpdatePrice = value;

                OnPropertyChanged("cmdUpdatePrice");
            }

        }

        #endregion

        #region Public Property

        RelayCommand _cmdCreateBluScripAlert = null;

        bool _IsBluBookInvoke;
        /// <summary>
        /// True means the create command walks BluBookSelections, false means lineBookSelections.
        /// ReceiveSelectedItems and PopulateBluAlert set it from the kind of order they add.
        /// </summary>
        public bool IsBluBookInvoke
        {
            get { return _IsBluBookInvoke; }
            set
            {
                if (_IsBluBookInvoke == value)
                    return;

                _IsBluBookInvoke = value;

                OnPropertyChanged("IsBluBookInvoke");
            }
        }
        RelayCommand _cmdUpdatePrice = null;
        bool _IsQtyField = true;
        /// <summary>
        /// When true, callBackUpFunction reads value 1 of the request from the CMP box instead of
        /// tbxValue1. Volume, VolPerChange and OrderUpdationAlert set it true, AlertPrice and
        /// UpdationAlert set it false, and BuyRange leaves it unchanged.
        /// </summary>
        public bool IsQtyField
        {
            get { return _IsQtyField; }
            set
            {
                if (_IsQtyField == value)
                    return;

                _IsQtyField = value;

                OnPropertyChanged("IsQtyField");
            }
        }
        bool _IsPriceField;
        public bool IsPriceField
        {
            get { return _IsPriceField; }
            set
            {
                if (_IsPriceField == value)
                    return;

                _IsPriceField = value;

                OnPropertyChanged("IsPriceField");
            }
        }
        bool _IsModify;
        /// <summary>
        /// Marks an edit of an existing alert. In that case the request is sent as a modify
        /// carrying Oi_id, and the stored exchange and token replace the order's own. Stored prices
        /// are not zeroed when orders are added, CheckAlertType neither blanks the boxes nor loads
        /// computed values, and the report refresh after sending is skipped.
        /// </summary>
        public bool IsModify
        {
            get { return _IsModify; }
            set
            {
                if (_IsModify == value)
                    return;

                _IsModify = value;

                OnPropertyChanged("IsModify");
            }
        }
        ObservableCollection<string> _AlertTypes;

        public ObservableCollection<string> AlertTypes
        {
            get { return _AlertTypes; }
            set
            {
                if (_AlertTypes == value)
                    return;

                _AlertTypes = value;

                OnPropertyChanged("AlertTypes");
            }
        }
        string _SelectAlert;

        /// <summary>
        /// Compared as plain text in many places, so only the names listed in AlertTypes lead to a
        /// defined branch. Any other text reaches the default branches of CheckAlertType and
        /// CheckForBookItemExpiry.
        /// </summary>
        public string SelectAlert
        {
            get { return _SelectAlert; }
            set
            {
                if (_SelectAlert == value)
                    return;

                _SelectAlert = value;

                OnPropertyChanged("SelectAlert");
            }
        }


        bool _bVal1Show;

        public bool bVal1Show
        {
            get { return _bVal1Show; }
            set
            {
                if (_bVal1Show == value)
                    return;

                _bVal1Show = value;

                OnPropertyChanged("bVal1Show");
            }
        }
        bool _IsPricebtnEnbl;

        /// <summary>
        /// Gates CheckValidOrders: the typed price is written back to the selected order only while
        /// this is true. It is set true only in the AlertPrice and UpdationAlert paths of
        /// CheckAlertType and of the two selection setters.
        /// </summary>
        public bool IsPricebtnEnbl
        {
            get { return _IsPricebtnEnbl; }
            set
            {
                if (_IsPricebtnEnbl == value)
                    return;

                _IsPricebtnEnbl = value;

                OnPropertyChanged("IsPricebtnEnbl");
            }
        }
        bool _IsAlNamEdtbl = true;

        /// <summary>
        /// Starts true. PopulateBluAlert sets it false after loading an existing alert, and nothing
        /// in this class sets it back.
        /// </summary>
        public bool IsAlNamEdtbl
        {
            get { return _IsAlNamEdtbl; }
            set
            {
                if (_IsAlNamEdtbl == value)
                    return;

                _IsAlNamEdtbl = value;

                OnPropertyChanged("IsAlNamEdtbl");
            }
        }


        string _Value;

        /// <summary>
        /// Value is text while Value2 to Value4 are numbers; ClearAllValuesOnBluScreen resets them
        /// to "-" and 0. The request itself is built from the window's text boxes, not from these
        /// properties.
        /// </summary>
        public string Value
        {
            get { return _Value; }
            set
            {
                if (_Value == value)
                    return;

                _Value = value;

                OnPropertyChanged("Value");
            }
        }
        double _Value2;

        public double Value2
        {
            get { return _Value2; }
            set
            {
                if (_Value2 == value)
                    return;

                _Value2 = value;

                OnPropertyChanged("Value2");
            }
        }
        double _Value3;

        public double Value3
        {
            get { return _Value3; }
            set
            {
                if (_Value3 == value)
                    return;

                _Value3 = value;

                OnPropertyChanged("Value3");
            }
        }
        double _Value4;
        public double Value4
        {
            get { return _Value4; }
            set
            {
                if (_Value4 == value)
                    return;

                _Value4 = value;

                OnPropertyChanged("Value4");
            }
        }
        string _Oi_id;
        /// <summary>
        /// Id of the loaded alert, taken from Items.OiId in PopulateBluAlert and put on the request
        /// in callBackUpFunction when IsModify is true.
        /// </summary>
        public string Oi_id
        {
            get { return _Oi_id; }
            set
            {
                if (_Oi_id == value)
                    return;

                _Oi_id = value;

                OnPropertyChanged("Oi_id");
            }
        }

        ObservableCollection<BluBookItem> _BluBookSelections;

        public ObservableCollection<BluBookItem> BluBookSelections
        {
            get { return _BluBookSelections; }
            set
            {
                if (_BluBookSelections == value)
                    return;

                _BluBookSelections = value;

                OnPropertyChanged("BluBookSelections");
            }
        }

        ObservableCollection<LineBookItem> _lineBookSelections;

        public ObservableCollection<LineBookItem> lineBookSelections
        {
            get { return _lineBookSelections; }
            set
            {
                if (_lineBookSelections == value)
                    return;

                _lineBookSelections = value;

                OnPropertyChanged("lineBookSelections");
            }
        }
        bool _MyProperty;

        public bool MyProperty
        {
            get { return _MyProperty; }
            set
            {
                if (_MyProperty == value)
                    return;

                _MyProperty = value;

                OnPropertyChanged("MyProperty");
            }
        }
        bool _IsVal2Enbl;

        public bool IsVal2Enbl
        {
            get { return _IsVal2Enbl; }
            set
            {
                if (_IsVal2Enbl == value)
                    return;

                _IsVal2Enbl = value;

                OnPropertyChanged("IsVal2Enbl");
            }
        }
        bool _IsVal11nbl = true;

        /// <summary>
        /// CheckAlertType and the selection setters set this together with IsPricebtnEnbl and the
        /// read-only state of tbxValue1. It is cleared when a non-zero computed value is shown
        /// instead of a stored price.
        /// </summary>
        public bool IsVal11nbl
        {
            get { return _IsVal11nbl; }
            set
            {
                if (_IsVal11nbl == value)
                    return;

                _IsVal11nbl = value;

                OnPropertyChanged("IsVal11nbl");
            }
        }

        bool _IsVal3Enbl;

        public bool IsVal3Enbl
        {
            get { return _IsVal3Enbl; }
            set
            {
                if (_IsVal3Enbl == value)
                    return;

                _IsVal3Enbl = value;

                OnPropertyChanged("IsVal3Enbl");
            }
        }
        bool _IsVal4Enbl;

        public bool IsVal4Enbl
        {
            get { return _IsVal4Enbl; }
            set
            {
                if (_IsVal4Enbl == value)
                    return;

                _IsVal4Enbl = value;

                OnPropertyChanged("IsVal4Enbl");
            }
        }
        string _lablValue1;

        /// <summary>
        /// CheckAlertType chooses these captions per alert type. OrderUpdationAlert changes only
        /// lablValue1, so lablValue2 keeps the caption of the previously applied type.
        /// </summary>
        public string lablValue1
        {
            get { return _lablValue1; }
            set
            {
                if (_lablValue1 == value)
                    return;

                _lablValue1 = value;

                OnPropertyChanged("lablValue1");
            }
        }
        string _lablValue2;

        public string lablValue2
        {
            get { return _lablValue2; }
            set
            {
                if (_lablValue2 == value)
                    return;

                _lablValue2 = value;

                OnPropertyChanged("lablValue2");
            }
        }
        string _WinTitle;

        public string WinTitle
        {
            get { return _WinTitle; }
            set
            {
                if (_WinTitle == value)
                    return;

                _WinTitle = value;

                OnPropertyChanged("WinTitle");
            }
        }
        /// <summary>
        /// Selecting a basket order recomputes value 1 for the current alert type, and a computed
        /// value of 0 counts as none. In that case UpdationAlert and AlertPrice show the stored
        /// arrival or offlimit price and enable the price button, while any other type shows "-". A
        /// non-zero value is shown as it is, with the price button and IsVal11nbl switched off.
        /// </summary>
        public BluBookItem SelectedBluItem
        {
            get { return _SelectedBluItem; }
            set
            {
                if (_SelectedBluItem == value)
                    return;

                _SelectedBluItem = value;

                OnPropertyChanged("SelectedBluItem");

                // Setting the selection to null only raises the change event; the window keeps
                // what it shows.
                if (_SelectedBluItem != null)
                {
                    // Needs ScripAlert to be set, since every branch below writes to its text
                    // boxes. Example: for AlertPrice, a computed value of 101.5 goes to the outer
                    // else and shows 101.5. A computed value of 0 shows storeOfflimitPrice
                    // instead, which ReceiveSelectedItems has zeroed for a new alert.
                    var canUpdate = CheckForBookItemExpiry(SelectedBluItem, null, SelectAlert);

                    if (canUpdate == 0)
                    {
                        if (SelectAlert == "UpdationAlert")
                        {
                            IsPricebtnEnbl = true;
                            IsVal11nbl = true;
                            // Delivery and partial market delivery orders show the arrival price
                            // in a read-only box.
                            if (SelectedBluItem.PriceType == BhavCopyKey.DeliveryArrowStr
                                || SelectedBluItem.PriceType == BhavCopyKey.DeliveryPartialMarketArrowStr)
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }
                            else
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = false;
                            }

                            ScripAlert!.tbxValue1.Text = SelectedBluItem.storeArrivalPrice.ToString();
                        }
                        else if (SelectAlert == "AlertPrice" && SelectedBluItem.PriceType != BhavCopyKey.DeliveryPartialMarketArrowStr)
                        {
                            // Reached only for AlertPrice on an order whose price type is not
                            // partial market delivery. A partial market delivery order falls to
                            // the else branch below and shows "-".
                            IsPricebtnEnbl = true;
                            IsVal11nbl = true;
                            if (SelectedBluItem.PriceType == BhavCopyKey.DeliveryArrowStr)
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }
                            else
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }

                            ScripAlert!.tbxValue1.Text = SelectedBluItem.storeOfflimitPrice.ToString();
                        }
                        else
                        {
                            IsPricebtnEnbl = false;
                            ScripAlert!.tbxValue1.Text = "-";
                            ScripAlert!.tbx_CurrentCMP.Text = "-";
                        }
                    }
                    else
                    {
                        // A non-zero computed value is shown and the inputs for this type are
                        // locked.
                        IsPricebtnEnbl = false;
                        IsVal11nbl = false;
                        ScripAlert!.tbxValue1.Text = CheckForBookItemExpiry(SelectedBluItem, null, SelectAlert).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Same handling as SelectedBluItem, but for a line order. For AlertPrice, the computed
        /// value also uses the line's primary protection price.
        /// </summary>
        public LineBookItem SelectedLineItem
        {
            get { return _SelectedLineItem; }
            set
            {
                if (_SelectedLineItem == value)
                    return;

                _SelectedLineItem = value;

                OnPropertyChanged("SelectedLineItem");

                if (_SelectedLineItem != null)
                {
                    var canUpdate = CheckForBookItemExpiry(null, SelectedLineItem, SelectAlert);
                    if (canUpdate == 0)
                    {
                        if (SelectAlert == "UpdationAlert")
                        {
                            IsPricebtnEnbl = true;
                            IsVal11nbl = true;
                            if (SelectedLineItem.PriceType == BhavCopyKey.DeliveryArrowStr
                                || SelectedLineItem.PriceType == BhavCopyKey.DeliveryPartialMarketArrowStr)
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }
                            else
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = false;
                            }

                            ScripAlert!.tbxValue1.Text = SelectedLineItem.storeArrivalPrice.ToString();
                        }
                        else if (SelectAlert == "AlertPrice" && SelectedLineItem.PriceType != BhavCopyKey.DeliveryPartialMarketArrowStr)
                        {
                            IsPricebtnEnbl = true;
                            IsVal11nbl = true;
                            // For a line order under AlertPrice, delivery orders show the offlimit
                            // price read-only and every other allowed price type can edit it.
                            if (SelectedLineItem.PriceType == BhavCopyKey.DeliveryArrowStr)
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }
                            else
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = false;
                            }

                            ScripAlert!.tbxValue1.Text = SelectedLineItem.storeOfflimitPrice.ToString();
                        }
                        else
                        {
                            IsPricebtnEnbl = false;
                            ScripAlert!.tbxValue1.Text = "-";
                            ScripAlert!.tbx_CurrentCMP.Text = "-";
                        }
                    }
                    else
                    {
                        IsPricebtnEnbl = false;
                        IsVal11nbl = false;
                        ScripAlert!.tbxValue1.Text = CheckForBookItemExpiry(null, SelectedLineItem, SelectAlert).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Backing fields of the two selection properties. They are public, and writing them
        /// directly skips the setter's recomputation and change notification.
        /// </summary>
        public BluBookItem _SelectedBluItem;



        public LineBookItem _SelectedLineItem;
        #endregion

        #region Public Function to Recevie BluAlert

        /// <summary>
        /// Must be called with the window before any selection, population or alert-type change,
        /// because those methods write to its text boxes through ScripAlert.
        /// </summary>
        public void ReceiveEditForm(BluCreateScripAlert aladlgActivation)
        {
            ScripAlert = aladlgActivation;
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Run by the update price command. It writes tbxValue1 back into the selected order's
        /// stored arrival price for UpdationAlert, or offlimit price for AlertPrice, and logs the
        /// change without sending anything. A basket selection and a line selection can both be
        /// updated in one call.
        /// </summary>
        private void CheckValidOrders()
        {
            // The warning does not end the method; the checks below simply find nothing selected.
            if (SelectedBluItem == null && SelectedLineItem == null)
            {
                UFT_Helper.ShowMessageBox(ScripAlert!, GuardRailErrorMsgs.ChooseOrder, CustomResourceKey.OrderRemoved, MilaBex.NorenConstants.IconType.Warning);
            }
            if (SelectedBluItem != null && IsPricebtnEnbl == true)
            {
                if (SelectAlert == "UpdationAlert")
                {
                    // GetDoubleValue converts the box text; when the box holds "-", whatever that
                    // conversion returns is what gets stored.
                    SelectedBluItem.storeArrivalPrice = UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue1.Text);
                    UFT_Helper.ShowLogMessage(string.Format("Updating Arrival Price to OMS : --> {0} for Basket Order : {1} {2} ", SelectedBluItem.storeArrivalPrice
                        , SelectedBluItem.TradSym, SelectedBluItem.BasketOrdId), string.Empty);
                }
                if (SelectAlert == "AlertPrice")
                {
                    SelectedBluItem.storeOfflimitPrice = UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue1.Text);
                    UFT_Helper.ShowLogMessage(string.Format("Updating Offlimit Price to OMS : --> {0} for Basket Order : {1}  {2} ", SelectedBluItem.storeOfflimitPrice
                        , SelectedBluItem.TradSym, SelectedBluItem.BasketOrdId), string.Empty);
                }
            }
            if (SelectedLineItem != null && IsPricebtnEnbl == true)
            {
                if (SelectAlert == "UpdationAlert")
                {
                    SelectedLineItem.storeArrivalPrice = UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue1.Text);
                    UFT_Helper.ShowLogMessage(string.Format("Updating Arrival Price to OMS : --> {0} for Basket Order : {1}  {2} {3} ",
                        SelectedLineItem.storeArrivalPrice, SelectedLineItem.TradSym, SelectedLineItem.BasketOrdId, SelectedLineItem.LineOrdId + (UFT_Convertor.GetDoubleValue(SelectedLineItem.SubLineOrdId) > 0 ? "_" + SelectedLineItem.SubLineOrdId : string.Empty)), string.Empty);
                }
                if (SelectAlert == "AlertPrice")
                {
                    SelectedLineItem.storeOfflimitPrice = UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue1.Text);
                    UFT_Helper.ShowLogMessage(string.Format("Updating Offlimit Price to OMS : --> {0} for Basket Order : {1}  {2} {3} ", SelectedLineItem.storeOfflimitPrice
                        , SelectedLineItem.TradSym, SelectedLineItem.BasketOrdId, SelectedLineItem.LineOrdId + (UFT_Convertor.GetDoubleValue(SelectedLineItem.SubLineOrdId) > 0 ? "_" + SelectedLineItem.SubLineOrdId : string.Empty)), string.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the form for a new alert: every value box back to "-", the alert type back to
        /// Volume, IsModify off and both selection lists emptied. The selected item fields and the
        /// from* fields are left as they are.
        /// </summary>
        public void ClearAllValuesOnBluScreen()
        {
            Value = "-";
            Value2 = 0;
            Value3 = 0;
            Value4 = 0;
            ScripAlert!.tbxValue1.Text = "-";
            ScripAlert!.tbxValue2.Text = "-";
            ScripAlert!.tbxValue3.Text = "-";
            ScripAlert!.tbxValue4.Text = "-";
            ScripAlert!.tbx_CurrentCMP.Text = "-";
            SelectAlert = AlertTypes[0];
            IsModify = false;
            if (BluBookSelections.Count > 0)
            {
                BluBookSelections.Clear();
            }
            if (lineBookSelections.Count > 0)
            {
                lineBookSelections.Clear();
            }
        }
        /// <summary>
        /// Adds an order picked for a new alert. Its stored prices are zeroed unless an edit is in
        /// progress, so a stale price from an earlier alert is not offered. IsBluBookInvoke follows
        /// the kind of order added, and when both are passed the line order is handled last and
        /// decides it.
        /// </summary>
        public void ReceiveSelectedItems(BluBookItem bluBookItem, LineBookItem lineBookItem)
        {
            if (bluBookItem != null)
            {
                if (IsModify == false)
                {
                    bluBookItem.storeArrivalPrice = 0;
                    bluBookItem.storeOfflimitPrice = 0;
                }

                BluBookSelections.Add(bluBookItem);
                IsBluBookInvoke = true;
                // Always selects the first entry, not necessarily the order just added. If that
                // entry is already selected, the setter returns early and value 1 is not
                // recomputed.
                SelectedBluItem = BluBookSelections[0];
            }

            if (lineBookItem != null)
            {
                if (IsModify == false)
                {
                    lineBookItem.storeArrivalPrice = 0;
                    lineBookItem.storeOfflimitPrice = 0;
                }

                lineBookSelections.Add(lineBookItem);
                IsBluBookInvoke = false;
                SelectedLineItem = lineBookSelections[0];
            }
        }
        private void UpdatePrice()
        {
            CheckValidOrders();
        }
        private void CmdCreateScripAlert()
        {
            OnCreateorUpdateBluAlert();
        }

        /// <summary>
        /// Sends one alert per selected order of the active book. It stops unless ValidateSMSAlerts
        /// passes. When the orders are on different scrips, it continues only if the prompt returns
        /// 1. Each order is then skipped, sent once or sent twice, as described below.
        /// </summary>
        private void OnCreateorUpdateBluAlert()
        {

            MarketWatchItem mw = null;
            string msg = string.Empty;
            if (ValidateSMSAlerts())
            {
                if (BluBookSelections != null && IsBluBookInvoke == true)
                {
                    if (AreOrderItemsFromDifferentScrip(BluBookSelections, null))
                    {
                        if (UFT_Helper.ShowMessageBox(ScripAlert!, GuardRailErrorMsgs.ScripMismatch, CustomResourceKey.ScripWarning, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
                            return;
                    }
                    // Null entries are ignored.
                    foreach (var item in BluBookSelections)
                    {
                        if (item != null)
                        {
                            // An order-updation alert needs a finished order. An order with no
                            // EndTime is logged and skipped, and the message this sets makes the
                            // pop-up after the loop appear.
                            if (SelectAlert == "OrderUpdationAlert" && string.IsNullOrEmpty(item.EndTime))
                            {
                                msg = $"Active order cannot be cleared {item.BasketOrdId}";
                                UFT_Helper.ShowLogMessage(msg, string.Empty);
                                continue;
                            }

                            // Decides NSE routing: a new alert checks the order's segment, while
                            // an edit checks the exchange stored from the loaded alert.
                            if ((item.ExchSeg == TranslateExchange.NSE && !IsModify)
                                || (((fromExchng == TranslateExchange.NSE) && IsModify)
                                ))
                            {
                                // For the other three types, an NSE order gets two alerts. The
                                // first goes to its own exchange and token, the second to the peer
                                // scrip that ScripsStore finds for the same unique key with
                                // Exch_NSE. When the peer has no token, only the first is sent,
                                // and continue stops the code below from sending a third.
                                if (SelectAlert != "BuyRange" && SelectAlert != "VolPerChange" && SelectAlert != "OrderUpdationAlert")
                                {
                                    SendBluOrdAlert(item.ScripInfo.Exchange, item.ScripInfo.Token, item, null);
                                    mw = ScripsStore.GetPeerOnExch(item?.ScripInfo?.ScripInfo?.UniqueKey, BhavCopyKey.Exch_NSE);

                                    if (string.IsNullOrEmpty(mw?.ScripInfo?.Token))
                                        continue;

                                    SendBluOrdAlert(mw?.Exchange, mw?.ScripInfo?.Token, item, null);
                                    continue;
                                }
                            }
                            // All other cases send once: an edit to the stored exchange and token,
                            // a new alert to the order's segment and token.
                            if (IsModify)
                            {
                                SendBluOrdAlert(fromExchng, fromToken, item, null);
                            }
                            else
                            {
                                SendBluOrdAlert(item.ExchSeg, item?.ScripInfo?.Token, item, null);
                            }



                        }
                    }

                    // msg is only set by the skip branch, so this pop-up appears when at least one
                    // active order was skipped for OrderUpdationAlert.
                    if (BluBookSelections.Count > 0 && SelectAlert == "OrderUpdationAlert" && string.IsNullOrEmpty(msg) == false)
                    {
                        UFT_Helper.ShowPopUpMessage(ScripAlert!, GuardRailErrorMsgs.ChooseOrder, "Active Order Alert", IconType.Error);
                    }


                }
                else if (lineBookSelections != null && IsBluBookInvoke == false)
                {
                    // Line orders go through the same steps as basket orders. The only difference
                    // is that the skip log also carries the line id, plus the sub-line id when it
                    // is not null.
                    if (AreOrderItemsFromDifferentScrip(null, lineBookSelections))
                    {
                        if (UFT_Helper.ShowMessageBox(ScripAlert!, GuardRailErrorMsgs.ScripMismatch, CustomResourceKey.ScripWarning, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
                            return;
                    }
                    foreach (var item in lineBookSelections)
                    {
                        if (item != null)
                        {
                            if (SelectAlert == "OrderUpdationAlert" && string.IsNullOrEmpty(item.EndTime))
                            {
                                if (item.SubLineOrdId != null)
                                {
                                    msg = $"Active order cannot be cleared {item.BasketOrdId}" + '_' + item.LineOrdId + '_' + item.SubLineOrdId;
                                }
                                else
                                {
                                    msg = $"Active order cannot be cleared {item.BasketOrdId}" + '_' + item.LineOrdId;
                                }
                                UFT_Helper.ShowLogMessage(msg, string.Empty);
                                continue;
                            }

                            if ((item.ExchSeg == TranslateExchange.NSE && !IsModify)
                                || (((fromExchng == TranslateExchange.NSE) && IsModify)
                                ))
                            {
                                if (SelectAlert != "BuyRange" && SelectAlert != "VolPerChange" && SelectAlert != "OrderUpdationAlert")
                                {
                                    SendBluOrdAlert(item?.ScripInfo?.Exchange, item?.ScripInfo?.Token, null, item);

                                    mw = ScripsStore.GetPeerOnExch(item?.ScripInfo?.ScripInfo?.UniqueKey, BhavCopyKey.Exch_NSE);

                                    if (string.IsNullOrEmpty(mw?.ScripInfo?.Token))
                                        continue;

                                    SendBluOrdAlert(mw?.Exchange, mw?.ScripInfo?.Token, null, item);
                                    continue;
                                }
                            }
                            if (IsModify)
                            {
                                SendBluOrdAlert(fromExchng, fromToken, null, item);
                            }
                            else
                            {
                                SendBluOrdAlert(item.ExchSeg, item?.ScripInfo?.Token, null, item);

                            }


                        }
                    }
                    if (lineBookSelections.Count > 0 && SelectAlert == "OrderUpdationAlert" && string.IsNullOrEmpty(msg) == false)
                    {
                        UFT_Helper.ShowPopUpMessage(ScripAlert!, GuardRailErrorMsgs.ChooseOrder, "Active Order Alert", IconType.Error);
                    }

                }
                // Only a new alert triggers a refresh of the alert report view model, and only
                // when one exists.
                if (IsModify == false)
                {
                    NorenStores.bluAlertReportVM?.RefreshAllAlert();
                }
            }
        }

        /// <summary>
        /// Returns true when any non-null order names a different scrip from the first one. NFO
        /// orders are identified by their unique key and others by trading symbol, so an NFO first
        /// order compared with a non-NFO one pits a key against a symbol. Index 0 is read without a
        /// check, so the list must hold at least one order. When bluBookItems is non-null, the line
        /// list is not looked at.
        /// </summary>
        private bool AreOrderItemsFromDifferentScrip(ObservableCollection<BluBookItem> bluBookItems, ObservableCollection<LineBookItem> lineBookItems)
        {
            string firstItem, otherItem;
            if (bluBookItems != null)
            {
                var firstBookItem = bluBookItems[0].TradSym;
                firstItem = string.Empty;
                if (bluBookItems[0].Segment == TranslateExchange.NFO_STR)
                {
                    firstItem = bluBookItems[0]?.ScripInfo?.ScripInfo?.UniqueKey;
                }
                else
                {
                    firstItem = bluBookItems[0].TradSym;
                }

                otherItem = string.Empty;
                foreach (var otherBluBookItem in bluBookItems)
                {
                    if (otherBluBookItem != null)
                    {
                        if (otherBluBookItem.Segment == TranslateExchange.NFO_STR)
                        {
                            otherItem = otherBluBookItem?.ScripInfo?.ScripInfo?.UniqueKey;
                        }
                        else
                        {
                            otherItem = otherBluBookItem.TradSym;
                        }
                        // The first order is visited too and equals itself; a null key on both
                        // sides also counts as equal.
                        if (otherItem != firstItem)
                        {
                            return true;
                        }
                    }
                }
            }
            else if (lineBookItems != null)
            {
                var firstLineBookItem = lineBookItems[0].TradSym;
                var firstExchangeSymbol = string.Empty;
                if (lineBookItems[0].Segment == TranslateExchange.NFO_STR)
                {
                    firstExchangeSymbol = lineBookItems[0]?.ScripInfo?.ScripInfo?.UniqueKey;
                }
                else
                {
                    firstExchangeSymbol = lineBookItems[0].TradSym;
                }
                var otherExchangeSymbol = string.Empty;
                foreach (var otherLineBookItem in lineBookItems)
                {
                    if (otherLineBookItem != null)
                    {
                        if (otherLineBookItem.Segment == TranslateExchange.NFO_STR)
                        {
                            otherExchangeSymbol = otherLineBookItem?.ScripInfo?.ScripInfo?.UniqueKey;
                        }
                        else
                        {
                            otherExchangeSymbol = otherLineBookItem.TradSym;
                        }
                        if (otherExchangeSymbol != firstExchangeSymbol)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public void PopulateBluAlert(BluAlItems Items)
        {
            // The from* fields are emptied before the null check, so a null Items still clears the
            // previous alert's exchange, symbol and token.
            fromExchng = string.Empty;
            fromToken = string.Empty;
            fromTradSym = string.Empty;
            if (Items == null)
                return;

            checkPrice = 0;
            if (Items.LineOrdId == 0)
            {
                var bluBookItem = new BluBookItem();
                bluBookItem = NorenStores.bluStore.GetBluBkLines(Items.BasketOrdId.ToString());
                checkPrice = Items.AlertValue1;
                if (bluBookItem != null)
                {
                    BluBookSelections.Add(bluBookItem);
                    IsBluBookInvoke = true;
                }
            }
            else
            {
                var lineBookItem = new LineBookItem();
                var subLineOrdId = Items.SubLineOrdId == 0 ? string.Empty : Items.SubLineOrdId.ToString();
                lineBookItem = NorenStores.bluStore.GetBluBkLine(Items.BasketOrdId.ToString(), Items.LineOrdId.ToString(), subLineOrdId);
                checkPrice = Items.AlertValue1;
                if (lineBookItem != null)
                {
                    lineBookSelections.Add(lineBookItem);
                    IsBluBookInvoke = false;
                }
            }

            // Volume-type alerts keep value 1 in the CMP box and price alerts keep it in
            // tbxValue1. This matches the box that callBackUpFunction reads depending on
            // IsQtyField.
            if (Items.AlertName == "Volume" || Items.AlertName == "VolPerChange")
            {
                IsPriceField = false;
                IsQtyField = true;
                ScripAlert!.tbx_CurrentCMP.Text = (Items.AlertValue1).ToString();
            }
            else
            {
                IsPriceField = true;
                IsQtyField = false;
                ScripAlert!.tbxValue1.Text = (Items.AlertValue1).ToString();
            }

            fromExchng = Items.Exchange;
            fromTradSym = Items.TradingSymbol;
            fromToken = Items.Token;
            ScripAlert!.tbxValue2.Text = (Items.AlertValue2).ToString();
            ScripAlert!.tbxValue3.Text = (Items.AlertValue3).ToString();
            ScripAlert!.tbxValue4.Text = (Items.AlertValue4).ToString();
            // The alert name is set last and the name box is locked, so the loaded type cannot be
            // changed afterwards.
            SelectAlert = Items.AlertName;
            IsAlNamEdtbl = false;
            Oi_id = Items.OiId;
        }

        /// <summary>
        /// Builds the request for the logged-in user with the given exchange, token and current
        /// alert type, fills in the order ids and passes it to callBackUpFunction. A basket order
        /// takes precedence: only its basket id is set and the method returns. For a line order,
        /// the line and sub-line ids are set only when their text is neither empty nor "-";
        /// otherwise those fields stay unset.
        /// </summary>
        private void SendBluOrdAlert(string exchange, string token, BluBookItem? basketItem, LineBookItem? lineBookItem)
        {
            OmsProtos.BluAlert itemBytes = new OmsProtos.BluAlert();
            itemBytes.UserId = NorenStores.userData.LoggedInUser;
            itemBytes.Exchange = exchange;
            itemBytes.Token = token;
            itemBytes.AlertName = SelectAlert;
            if (basketItem != null)
            {
                itemBytes.BasketOrderId = UFT_Convertor.GetLongValue(basketItem.BasketOrdId);
                // The trading symbol passed on is the order's own, not fromTradSym, even during an
                // edit.
                callBackUpFunction(itemBytes, basketItem, null, basketItem.TradSym);
                return;
            }

            if (lineBookItem != null)
            {
                if (!string.IsNullOrEmpty(lineBookItem.LineOrdId) && lineBookItem.LineOrdId != "-")
                {
                    itemBytes.LineOrderId = UFT_Convertor.GetLongValue(lineBookItem.LineOrdId);
                }
                itemBytes.BasketOrderId = UFT_Convertor.GetLongValue(lineBookItem.BasketOrdId);
                if (!string.IsNullOrEmpty(lineBookItem.SubLineOrdId) && lineBookItem.SubLineOrdId != "-")
                {
                    itemBytes.SubLineOrderId = UFT_Convertor.GetLongValue(lineBookItem.SubLineOrdId);
                }
                callBackUpFunction(itemBytes, null, lineBookItem, lineBookItem.TradSym);
            }
        }

        /// <summary>
        /// Takes the alert values from the form (the CMP box holds value 1 for quantity alerts)
        /// and sends the alert: a new one is placed, an edited one is modified under its OiId.
        /// The trading symbol goes with the request as its tag.
        /// </summary>
        private void callBackUpFunction(OmsProtos.BluAlert alert, BluBookItem? basketItem, LineBookItem? lineBookItem, string tradingSymbol)
        {
            alert.AlertValue1 = UFT_Convertor.GetDoubleValue(IsQtyField ? ScripAlert!.tbx_CurrentCMP.Text : ScripAlert!.tbxValue1.Text);
            alert.AlertValue2 = UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue2.Text);
            alert.AlertValue3 = UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue3.Text);
            alert.AlertValue4 = UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue4.Text);
            // The reply to a modify goes to processOrderResponse, and the reply to a new alert
            // goes to processPlaceOrderResp.
            if (IsModify)
            {
                alert.OiId = Oi_id;
                NorenBluApi.BluReqBroker.SendModifyBluAlert(tradingSymbol, alert, processOrderResponse);
            }
            else
            {
                NorenBluApi.BluReqBroker.BluSendAlertReq(tradingSymbol, alert, processPlaceOrderResp);
            }
        }
        /// <summary>
        /// Handles the reply to a new alert, running the body through the application dispatcher so
        /// the window is touched on the UI thread. On error, the request bytes go to
        /// CheckForErrCode and nothing else happens. A reply that is not an OiStatus is ignored.
        /// </summary>
        private void processPlaceOrderResp(ProtoBuf.IExtensible resp, bool isError, byte[] _respBytes, byte[] _reqBytes)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                var either = resp as OmsProtos.OiStatus;
                if (isError == true)
                {
                    MilaBex.NorenUtils.CheckForErrCode(_reqBytes, "onPlaceOrderResponse");
                    return;
                }

                if (either != null)
                {
                    // Example: status PLACE_PENDING with OiId 42 gives "PLACE_PENDING - Oi_Id :
                    // 42", shown after the CreateAlert text with an information icon.
                    // PLACE_SUCCESS shows the PriceAlert resource instead, and any other status
                    // shows the same text as pending but with a warning icon. The text is logged
                    // in all three cases.
                    string smsg = either.OI_STATUS;
                    if (!string.IsNullOrEmpty(either.OiId))
                        smsg = smsg + " - Oi_Id : " + either.OiId;

                    if (either.OI_STATUS == "PLACE_SUCCESS")
                        UFT_Helper.ShowPopUpMessage(ScripAlert!, MultiPopUpCategory.PriceAlert, CustomResourceKey.PriceAlert, IconType.Warning);
                    else if (either.OI_STATUS == "PLACE_PENDING")
                        UFT_Helper.ShowPopUpMessage(ScripAlert!, MultiPopUpCategory.PriceAlert, GuardRailErrorMsgs.CreateAlert + smsg, IconType.Information);
                    else
                        UFT_Helper.ShowPopUpMessage(ScripAlert!, MultiPopUpCategory.PriceAlert, GuardRailErrorMsgs.CreateAlert + smsg, IconType.Warning);

                    UFT_Helper.ShowLogMessage("Price Alert Placed-->" + smsg, "onPlaceOrderResponse");
                }
            });
        }

        /// <summary>
        /// Handles the reply to a modify, treating errors and non-OiStatus replies the same way as
        /// processPlaceOrderResp. A message box appears only when the reply has no OiId; when it
        /// has one, the status is only logged.
        /// </summary>
        private void processOrderResponse(ProtoBuf.IExtensible resp, bool isError, byte[] _respBytes, byte[] _reqBytes)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                var either = resp as OmsProtos.OiStatus;
                if (isError == true)
                {
                    MilaBex.NorenUtils.CheckForErrCode(_reqBytes, "onPlaceOrderResponse");
                    return;
                }

                if (either != null)
                {
                    string smsg = $"Price Alert Updated:  {either.OI_STATUS}";
                    if (!string.IsNullOrEmpty(either.OiId))
                        smsg = smsg + " - Oi_Id : " + either.OiId;
                    else
                    {
                        // UPDATE_SUCCESS is shown with a warning icon, and any other status with
                        // an information icon.
                        if (either.OI_STATUS == "UPDATE_SUCCESS")
                            UFT_Helper.ShowMessageBox(ScripAlert!, "Alerts", smsg, IconType.Warning);
                        else
                            UFT_Helper.ShowMessageBox(ScripAlert!, "Alerts", smsg, IconType.Information);
                    }


                    UFT_Helper.ShowLogMessage(smsg, "onPlaceOrderResponse");

                }
            });
        }


        /// <summary>
        /// Applies the current alert type to the form: captions, which inputs are enabled and, for
        /// a new alert, the starting value 1. During an edit, the boxes keep what PopulateBluAlert
        /// put there and no computed value is loaded.
        /// </summary>
        internal void CheckAlertType()
        {
            if (IsModify == false)
            {
                ScripAlert!.tbxValue1.Text = "-";
                ScripAlert!.tbxValue2.Text = "-";
                ScripAlert!.tbxValue3.Text = "-";
                ScripAlert!.tbxValue4.Text = "-";
                // Done before the switch so that each type starts from blank boxes, unless an edit
                // is loaded.
                ScripAlert!.tbx_CurrentCMP.Text = "-";
            }
            switch (SelectAlert)
            {
                case "Volume":
                    IsPricebtnEnbl = false;
                    lablValue1 = "Volume Qty";
                    lablValue2 = "Trigger No";
                    IsQtyField = true;
                    IsPriceField = false;
                    bVal1Show = true;
                    IsVal11nbl = true;
                    IsVal2Enbl = false;
                    IsVal3Enbl = false;
                    IsVal4Enbl = false;
                    break;
                case "AlertPrice":
                    IsPricebtnEnbl = false;
                    lablValue1 = "Alert Price";
                    lablValue2 = "Trigger No";
                    IsQtyField = false;
                    IsPriceField = true;
                    bVal1Show = true;
                    IsVal11nbl = false;
                    IsVal2Enbl = true;
                    IsVal3Enbl = false;
                    IsVal4Enbl = false;
                    // Only the first selected order decides the value, and when both lists are
                    // non-empty the basket list is used.
                    if (BluBookSelections.Count != 0 && IsModify == false)
                    {
                        ScripAlert!.tbxValue1.Text = (CheckForBookItemExpiry(BluBookSelections[0], null, "AlertPrice")).ToString();
                        // The price is made editable only when there is no computed value (0).
                        // Partial market delivery orders never get an editable alert price here.
                        if (UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue1.Text) == 0 && BluBookSelections[0].PriceType != BhavCopyKey.DeliveryPartialMarketArrowStr)
                        {
                            IsVal11nbl = true;
                            IsPricebtnEnbl = true;
                            if (BluBookSelections[0].PriceType == BhavCopyKey.DeliveryArrowStr)
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }
                            else
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = false;
                            }
                            // The computed 0 is replaced by the stored offlimit price, which is 0
                            // for an order just added through ReceiveSelectedItems.
                            ScripAlert!.tbxValue1.Text = BluBookSelections[0].storeOfflimitPrice.ToString();
                        }
                    }
                    else if (lineBookSelections.Count != 0 && IsModify == false)
                    {
                        ScripAlert!.tbxValue1.Text = (CheckForBookItemExpiry(null, lineBookSelections[0], "AlertPrice")).ToString();
                        if (UFT_Convertor.GetDoubleValue(ScripAlert!.tbxValue1.Text) == 0 && lineBookSelections[0].PriceType != BhavCopyKey.DeliveryPartialMarketArrowStr)
                        {
                            IsVal11nbl = true;
                            IsPricebtnEnbl = true;
                            if (lineBookSelections[0].PriceType == BhavCopyKey.DeliveryArrowStr)
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }
                            else
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = false;
                            }
                            ScripAlert!.tbxValue1.Text = lineBookSelections[0].storeOfflimitPrice.ToString();
                        }
                    }
                    break;
                case "UpdationAlert":
                    lablValue1 = "Arrival Price";
                    lablValue2 = "Alert Price";
                    IsQtyField = false;
                    IsPriceField = true;
                    IsPricebtnEnbl = false;
                    bVal1Show = true;
                    IsVal11nbl = false;
                    IsVal2Enbl = true;
                    IsVal3Enbl = true;
                    IsVal4Enbl = true;
                    if (BluBookSelections.Count != 0 && IsModify == false)
                    {
                        // Value 1 starts as the first order's arrival price, as returned by
                        // CheckForBookItemExpiry.
                        ScripAlert!.tbxValue1.Text = (CheckForBookItemExpiry(BluBookSelections[0], null, "UpdationAlert")).ToString();
                        if (ScripAlert!.tbxValue1.Text == "-")
                        {
                            IsVal11nbl = true;
                            if (BluBookSelections[0].PriceType == BhavCopyKey.DeliveryArrowStr
                                || BluBookSelections[0].PriceType == BhavCopyKey.DeliveryPartialMarketArrowStr)
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }
                            else
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = false;
                            }
                            IsPricebtnEnbl = true;

                            ScripAlert!.tbxValue1.Text = BluBookSelections[0].storeArrivalPrice.ToString();
                        }
                    }
                    else if (lineBookSelections.Count != 0 && IsModify == false)
                    {
                        ScripAlert!.tbxValue1.Text = (CheckForBookItemExpiry(null, lineBookSelections[0], "UpdationAlert")).ToString();
                        if (ScripAlert!.tbxValue1.Text == "-")
                        {
                            IsVal11nbl = true;
                            IsPricebtnEnbl = true;
                            if (lineBookSelections[0].PriceType == BhavCopyKey.DeliveryArrowStr || lineBookSelections[0].PriceType == BhavCopyKey.DeliveryPartialMarketArrowStr)
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = true;
                            }
                            else
                            {
                                ScripAlert!.tbxValue1.IsReadOnly = false;
                            }

                            ScripAlert!.tbxValue1.Text = lineBookSelections[0].storeArrivalPrice.ToString();
                        }
                    }
                    break;
                // BuyRange leaves IsQtyField and IsPriceField as the previous type set them. It is
                // the only type that sets bVal1Show to false.
                case "BuyRange":
                    lablValue1 = "Active Order";
                    lablValue2 = "Alert Price";
                    IsPricebtnEnbl = false;
                    bVal1Show = false;
                    IsVal11nbl = true;
                    IsVal2Enbl = true;
                    IsVal3Enbl = true;
                    IsVal4Enbl = true;
                    break;
                case "VolPerChange":
                    lablValue1 = "Buy Low";
                    lablValue2 = "Trigger No";
                    IsPricebtnEnbl = false;
                    IsQtyField = true;
                    IsPriceField = false;
                    bVal1Show = true;
                    IsVal11nbl = false;
                    IsVal2Enbl = true;
                    IsVal3Enbl = false;
                    IsVal4Enbl = false;
                    // For VolPerChange, the CMP box starts with the scrip's IssueCap, or 0 when
                    // the feed data is missing.
                    if (BluBookSelections.Count != 0 && IsModify == false)
                    {
                        ScripAlert!.tbx_CurrentCMP.Text = CheckForBookItemExpiry(BluBookSelections[0], null, "VolPerChange").ToString();
                    }
                    else if (lineBookSelections.Count != 0 && IsModify == false)
                    {
                        ScripAlert!.tbx_CurrentCMP.Text = CheckForBookItemExpiry(null, lineBookSelections[0], "VolPerChange").ToString();
                    }
                    break;
                case "OrderUpdationAlert":
                    lablValue1 = "Percentage";
                    IsPricebtnEnbl = false;
                    IsQtyField = true;
                    IsPriceField = false;
                    bVal1Show = true;
                    IsVal11nbl = true;
                    IsVal2Enbl = false;
                    IsVal3Enbl = false;
                    IsVal4Enbl = false;
                    break;

                // Any text outside the six names only runs PriceValueCheck on the CMP box with
                // null; all flags stay as the previous type left them.
                default:
                    ScripAlert!.tbx_CurrentCMP.PriceValueCheck(null);
                    break;
            }
        }

        /// <summary>
        /// Returns the computed starting value 1 for an alert type. AlertPrice asks the alert
        /// store, passing the soft limit price, price to fill, transaction type and price type; a
        /// line order also passes its primary protection price, a basket order passes null.
        /// UpdationAlert returns the arrival price and VolPerChange the IssueCap, or 0 when that is
        /// missing. Any other type, or no order at all, yields 0, which callers treat as no value.
        /// When both orders are given, the basket order wins.
        /// </summary>
        public double CheckForBookItemExpiry(BluBookItem? bluBookItem, LineBookItem? lineBookItem, string BookName)
        {
            switch (BookName)
            {
                case "AlertPrice":
                    if (bluBookItem != null)
                    {
                        return NorenStores.bluAlertStore.GetBluAlertValue(bluBookItem.SoftLimitPrice, null, bluBookItem.PriceTofill, bluBookItem.TransType, bluBookItem.PriceType, true);
                    }
                    else if (lineBookItem != null)
                    {
                        return NorenStores.bluAlertStore.GetBluAlertValue(lineBookItem.SoftLimitPrice, lineBookItem.PrimaryProtectionPrice, lineBookItem.PriceTofill, lineBookItem.TransType, lineBookItem.PriceType, true);
                    }
                    // Falls through to the final return 0 when neither order is given.
                    break;
                case "UpdationAlert":
                    if (bluBookItem != null)
                    {
                        return bluBookItem.ArrivalPrice;
                    }
                    else if (lineBookItem != null)
                    {
                        return lineBookItem.ArrivalPrice;
                    }
                    break;
                case "VolPerChange":
                    if (bluBookItem != null)
                    {
                        return bluBookItem?.ScripInfo?.feedInfo?.IssueCap ?? 0;
                    }
                    else if (lineBookItem != null)
                    {
                        return lineBookItem?.ScripInfo?.feedInfo?.IssueCap ?? 0;
                    }
                    break;
                default:
                    return 0;
            }
            return 0;
        }
        #endregion
    }

}
