/*
 * Drives the window for adding lines to a basket order or modifying one existing line. The
 * OnReLoginCallBack overloads load a basket (BluBookItem or BasketAcceptItemData) or a line
 * (LineBookItem) into bindable properties. Each sets Exchange, which rebuilds order types and
 * dealer codes, and then calls HandlerCall to switch between the place and modify layouts. New
 * lines are checked by ValidateFields and collected in BasketsLineList by CreateBasketLine.
 * CmdCreateLineRun then sends them through PlaceBasketLines, or sends ModifyBasketLine for a
 * loaded line, and ReLoginCall closes or refocuses the window. OnReLoginCallBack(BluCreateLine)
 * must run before the rest, because most methods reach the window's controls through OeForm
 * without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyvaDex.UFT_Stores;

using static SyvaDex.UFTConstants;

namespace SyvaDex
{
    public sealed partial class BluCreateLineViewModel : BaseWinViewModel
    {
        /// <summary>
        /// The window this view model drives. It stays null until OnReLoginCallBack(BluCreateLine)
        /// binds it. CheckMultiline and HandlerCall test it for null, but most other methods use
        /// its controls directly.
        /// </summary>
        BluCreateLine OeForm = null;
        /// <summary>
        /// Records whether the form is editing an entry already in BasketsLineList or building a
        /// new one. Only HandlerCall(ModifyObjType) sets it; CreateBasketLine and
        /// OnMouseDoubleClickRun read it.
        /// </summary>
        ModifyObjType _EditMode;

        /// <summary>
        /// The constructor points this at the parameterless OnReLoginCallBack, so outside code can
        /// make the view model reread the scrip and trading symbol selected in the window.
        /// </summary>
        public Action OnReLogin;

        /// <summary>
        /// Lines collected in multiline mode, which PlaceBasketLines sends together.
        /// CreateBasketLine adds to it and sums its quantities against the basket's open quantity;
        /// a deleted row simply leaves the list.
        /// </summary>
        ObservableCollection<MultiLU_ItemData> _BasketsLineList;
        public ObservableCollection<MultiLU_ItemData> BasketsLineList
        {
            get => _BasketsLineList;
            set
            {
                if (Equals(_BasketsLineList, value)) return;
                _BasketsLineList = value;
                OnPropertyChanged(nameof(BasketsLineList));
            }
        }

        /// <summary>
        /// True when the loaded line was filled manually. ModifyBasketLine then sends a fill price,
        /// ValidateFields uses IsValidPrice for SL_LMT, and HandlerCall shows the Modify Fill
        /// caption.
        /// </summary>
        bool _IsManualFilledLine = false;
        public bool IsManualFilledLine
        {
            get => _IsManualFilledLine;
            set
            {
                if (_IsManualFilledLine == value) return;
                _IsManualFilledLine = value;
                OnPropertyChanged(nameof(IsManualFilledLine));
            }
        }

        string _WindowTitle;
        public string WindowTitle
        {
            get => _WindowTitle;
            set
            {
                if (_WindowTitle == value) return;
                _WindowTitle = value;
                OnPropertyChanged(nameof(WindowTitle));
            }
        }

        string _TransType;
        public string TransType
        {
            get => _TransType;
            set
            {
                if (_TransType == value) return;
                _TransType = value;
                OnPropertyChanged(nameof(TransType));
            }
        }

        string _TradingSymbol;
        public string TradingSymbol
        {
            get => _TradingSymbol;
            set
            {
                if (_TradingSymbol == value) return;
                _TradingSymbol = value;
                OnPropertyChanged(nameof(TradingSymbol));
            }
        }

        string _AccountId;
        public string AccountId
        {
            get => _AccountId;
            set
            {
                if (_AccountId == value) return;
                _AccountId = value;
                OnPropertyChanged(nameof(AccountId));
            }
        }

        /// <summary>
        /// Quantity of the loaded basket still open for new lines. CreateBasketLine divides by it
        /// for each line's percentage and then lowers it by that line's quantity.
        /// </summary>
        long _UnAllocatedQty = 0;
        public long UnAllocatedQty
        {
            get => _UnAllocatedQty;
            set
            {
                if (_UnAllocatedQty == value) return;
                _UnAllocatedQty = value;
                OnPropertyChanged(nameof(UnAllocatedQty));
            }
        }

        long _AllocatedQty = 0;
        public long AllocatedQty
        {
            get => _AllocatedQty;
            set
            {
                if (_AllocatedQty == value) return;
                _AllocatedQty = value;
                OnPropertyChanged(nameof(AllocatedQty));
            }
        }

        /// <summary>
        /// Enables the line-owner choice. It is cleared when an existing line is loaded, because
        /// that line's owner cannot change, and set again by HandlerCall for new lines.
        /// </summary>
        bool _IsUserEnabled = true;
        public bool IsUserEnabled
        {
            get => _IsUserEnabled;
            set
            {
                if (_IsUserEnabled == value) return;
                _IsUserEnabled = value;
                OnPropertyChanged(nameof(IsUserEnabled));
            }
        }

        /// <summary>
        /// Segment the line is entered for. Its setter does much more than store the value, so the
        /// order in which callers set it matters.
        /// </summary>
        string _Exchange = null;
        public string Exchange
        {
            get => _Exchange;
            set
            {
                // An equal value returns here without rerunning the lookups. That is why the
                // loaders first set string.Empty and then the real exchange.
                if (_Exchange == value) return;
                // A null value is ignored and keeps the previous exchange and lists.
                if (value == null) return;
                // Any exception from the store lookups below is caught and dropped. OrderTypes and
                // ExchPcodeList are then left as far as they had been filled when it was raised.
                try
                {
                    _Exchange = value;
                    OnPropertyChanged(nameof(Exchange));

                    // The line owner defaults to the user id stored under OwnUserIdKey, falling
                    // back to the logged-in user, but only when that id is in the enabled user
                    // list. Otherwise SelectedLineUser keeps its value.
                    if (EnabledUser.Contains(NorenStores.settingsStore.GetValue(UFTConstants.OwnUserIdKey, NorenStores.userData.LoggedInUser)))
                    {
                        SelectedLineUser = NorenStores.settingsStore.GetValue(UFTConstants.OwnUserIdKey, NorenStores.userData.LoggedInUser);
                    }

                    // OrderTypes is rebuilt from the store's regular order types for this
                    // exchange, minus SL_LMT, and for NFO also minus SL_MKT. Example: a store list
                    // of MKT, SL_LMT and SL_MKT gives MKT and SL_MKT, or only MKT when the
                    // exchange is NFO.
                    OrderTypes.Clear();

                    this.OrderTypesTemp = NorenStores.userData.GetOrderTypes(OrderMode.Regular, _Exchange, string.Empty);

                    if (OrderTypesTemp.Contains(OrderType.SL_LMT))
                    {
                        OrderTypesTemp.Remove(OrderType.SL_LMT);
                    }
                    if (OrderTypesTemp.Contains(OrderType.SL_LMT))
                    {
                        OrderTypesTemp.Remove(OrderType.SL_LMT);
                    }
                    if (Exchange == ExchangeSegment.NFO && OrderTypesTemp.Contains(OrderType.SL_MKT))
                    {
                        OrderTypesTemp.Remove(OrderType.SL_MKT);
                    }

                    foreach (var orderType in OrderTypesTemp)
                    {
                        OrderTypes.Add(orderType);
                    }
                   
                    // Dealer codes for NFO are read under the NSE segment; every other exchange
                    // reads its own. The first code, when there is one, becomes Exch_Pcode, so a
                    // PRO line starts with a code already chosen.
                    if (_Exchange == ExchangeSegment.NFO)
                    {
                        ExchPcodeList = NorenStores.entityStore.GetDealers(ExchangeSegment.NSE);
                    }
                    else
                    {
                        ExchPcodeList = NorenStores.entityStore.GetDealers(_Exchange);
                    }
                    if (ExchPcodeList.Count > 0)
                    { Exch_Pcode = ExchPcodeList[0]; }
                }
                catch { }


            }
        }

        /// <summary>
        /// IsCli and IsPro are separate flags, and neither setter clears the other. The request
        /// builders choose client or PRO from IsCli alone, while ValidateFields checks each flag.
        /// </summary>
        bool _IsCli = true;
        public bool IsCli
        {
            get => _IsCli;
            set
            {
                if (_IsCli == value) return;
                _IsCli = value;
                OnPropertyChanged(nameof(IsCli));
            }
        }

        bool _IsPro = false;
        public bool IsPro
        {
            get => _IsPro;
            set
            {
                if (_IsPro == value) return;
                _IsPro = value;
                OnPropertyChanged(nameof(IsPro));
            }
        }

        /// <summary>
        /// Dealer codes offered for PRO lines. The Exchange setter replaces the list, and it is
        /// empty until an exchange is chosen.
        /// </summary>
        ObservableCollection<string> _ExchPcodeList;
        public ObservableCollection<string> ExchPcodeList
        {
            get => _ExchPcodeList;
            set
            {
                if (Equals(_ExchPcodeList, value)) return;
                _ExchPcodeList = value;
                OnPropertyChanged(nameof(ExchPcodeList));
            }
        }
        string _Exch_Pcode = string.Empty;
        public string Exch_Pcode
        {
            get => _Exch_Pcode;
            set
            {
                if (_Exch_Pcode == value) return;
                _Exch_Pcode = value;
                OnPropertyChanged(nameof(Exch_Pcode));
            }
        }

        /// <summary>
        /// Shows the quantity still left after the typed one. The Qty setter, the loaders,
        /// CreateBasketLine and ClearAllBaskets rebuild it, mostly as unit text followed by a
        /// number.
        /// </summary>
        string _QtyLabel = "Qty : ";
        public string QtyLabel
        {
            get => _QtyLabel;
            set
            {
                if (_QtyLabel == value) return;
                _QtyLabel = value;
                OnPropertyChanged(nameof(QtyLabel));
            }
        }

        string _Price;
        public string Price
        {
            get => _Price;
            set
            {
                if (_Price == value) return;
                _Price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        string _SoftLimitPrice;
        public string SoftLimitPrice
        {
            get => _SoftLimitPrice;
            set
            {
                if (_SoftLimitPrice == value) return;
                _SoftLimitPrice = value;
                OnPropertyChanged(nameof(SoftLimitPrice));
            }
        }

        /// <summary>
        /// Quantity the label counts down from. For a basket it is the basket's open quantity. For
        /// a modified line it is that line's quantity plus the basket's open quantity.
        /// </summary>
        long _AvailableQty = 0;

        public long AvailableQty
        {
            get => _AvailableQty;
            set
            {
                if (_AvailableQty == value) return;
                _AvailableQty = value;
                OnPropertyChanged(nameof(AvailableQty));
            }
        }
        /// <summary>
        /// The basket's total quantity to fill while a line is modified. ValidateFields refuses a
        /// larger modified quantity unless the line uses CHAIN logic or this is 0.
        /// </summary>
        long _BluQty = 0;

        public long BluQty
        {
            get => _BluQty;
            set
            {
                if (_BluQty == value) return;
                _BluQty = value;
                OnPropertyChanged(nameof(BluQty));
            }
        }

        /// <summary>
        /// Quantity as typed. It is parsed with UFT_Convertor.GetLongValue wherever a number is
        /// needed, and converted to exchange units with GetActualQty only when a request is built.
        /// </summary>
        public string _Qty = "0.0";
        public string Qty
        {
            get => _Qty;
            set
            {
                if (_Qty == value) return;
                // A null value is ignored, and the label then keeps its old count.
                if (value == null) return;
                try
                {
                    _Qty = value;
                    OnPropertyChanged(nameof(Qty));
                    // The label shows the scrip's unit text and what is left of AvailableQty after
                    // this quantity. Example: AvailableQty 500 and Qty "200" end the label with
                    // 300. Exceptions here are swallowed after the new value has been stored.
                    QtyLabel = $"{NorenStores.settingsStore.scripUnitText((CurrentScrip?.UnitText)) + (AvailableQty - UFT_Convertor.GetLongValue(_Qty)).ToString()}";
                }
                catch { }
            }
        }

        string _BasketInitUserId;
        public string BasketInitUserId
        {
            get => _BasketInitUserId;
            set
            {
                if (_BasketInitUserId == value) return;
                _BasketInitUserId = value;
                OnPropertyChanged(nameof(BasketInitUserId));
            }
        }
        string _BasketOwnerUserId;
        public string BasketOwnerUserId
        {
            get => _BasketOwnerUserId;
            set
            {
                if (_BasketOwnerUserId == value) return;
                _BasketOwnerUserId = value;
                OnPropertyChanged(nameof(BasketOwnerUserId));
            }
        }

        string _UserId;
        public string UserId
        {
            get => _UserId;
            set
            {
                if (_UserId == value) return;
                _UserId = value;
                OnPropertyChanged(nameof(UserId));
            }
        }



        /// <summary>
        /// User named as owner of each new or modified line. ValidateFields refuses an empty value,
        /// and CreateBasketLine and ModifyBasketLine call ToString on it.
        /// </summary>
        string _SelectedLineUser;
        public string SelectedLineUser
        {
            get => _SelectedLineUser;
            set
            {
                if (_SelectedLineUser == value) return;
                _SelectedLineUser = value;
                OnPropertyChanged(nameof(SelectedLineUser));
            }
        }

        string _PriceType;
        public string PriceType
        {
            get => _PriceType;
            set
            {
                if (_PriceType == value) return;
                _PriceType = value;
                OnPropertyChanged(nameof(PriceType));
            }
        }

        public bool _CheckMultiline = false;
        public bool CheckMultiline
        {
            get => _CheckMultiline;
            set
            {
                if (_CheckMultiline == value) return;
                _CheckMultiline = value;
                OnPropertyChanged(nameof(CheckMultiline));

                // Switching the mode moves focus and the Enter-key default. When checked, the
                // create-line button becomes default, and placing then sends every collected line.
                // When unchecked, the add-to-basket button becomes default. Before the window is
                // bound, only the change notice is raised.
                if (OeForm is not null)
                {
                    if (_CheckMultiline is true)
                    {
                        OeForm.MR_BtnCreateLine.Focus();
                        OeForm.MR_BtnCreateLine.IsDefault = true;
                        OeForm.MR_btnAddBasket.IsDefault = false;

                    }
                    else
                    {
                        OeForm.MR_btnAddBasket.Focus();
                        OeForm.MR_BtnCreateLine.IsDefault = false;
                        OeForm.MR_btnAddBasket.IsDefault = true;
                    }
                }

            }
        }

        /// <summary>
        /// Read from the user store on every access rather than cached here. AddItemsToBasket adds
        /// the logged-in user to the returned list when that list is empty.
        /// </summary>
        public ObservableCollection<string> EnabledUser
        {
            get => NorenStores.userData.get_UserList();
            set
            {
                if (Equals(EnabledUser, value)) return;
                OnPropertyChanged(nameof(EnabledUser));
            }
        }
        /// <summary>
        /// Recomputed from the user store on every access; AddItemsToBasket picks TBUY from it.
        /// </summary>
        public List<string> TransTypes
        {
            get => NorenStores.userData.GetTransTypes(string.Empty);
        }
        string _PlaceCreateLineBtn = "Place Line";
        public string PlaceCreateLineBtn
        {
            get => _PlaceCreateLineBtn;
            set
            {
                if (_PlaceCreateLineBtn == value) return;
                _PlaceCreateLineBtn = value;
                OnPropertyChanged(nameof(PlaceCreateLineBtn));
            }
        }
        /// <summary>
        /// Grid row that the modify command works on. HandlerCall(EXISTITEM) copies it into
        /// ModifyItem.
        /// </summary>
        MultiLU_ItemData _SelectedLineItem;
        public MultiLU_ItemData SelectedLineItem
        {
            get => _SelectedLineItem;
            set
            {
                if (Equals(_SelectedLineItem, value)) return;
                _SelectedLineItem = value;
                OnPropertyChanged(nameof(SelectedLineItem));
            }
        }

        /// <summary>
        /// The BasketsLineList entry being edited in place; null in new-item mode. CreateBasketLine
        /// writes the form values straight into this object instead of adding a new one.
        /// </summary>
        MultiLU_ItemData _ModifyItem;
        public MultiLU_ItemData ModifyItem
        {
            get => _ModifyItem;
            set
            {
                if (Equals(_ModifyItem, value)) return;
                _ModifyItem = value;
                OnPropertyChanged(nameof(ModifyItem));
            }
        }

        /// <summary>
        /// Turned off while an existing list entry is edited and just before requests are sent.
        /// HandlerCall(NEWITEM) turns it back on.
        /// </summary>
        bool _EnableCreateLineBtn = true;
        public bool EnableCreateLineBtn
        {
            get => _EnableCreateLineBtn;
            set
            {
                if (_EnableCreateLineBtn == value) return;
                _EnableCreateLineBtn = value;
                OnPropertyChanged(nameof(EnableCreateLineBtn));

            }
        }

        /// <summary>
        /// Scrip picked in the symbol search. It supplies the unit text used in QtyLabel;
        /// OnReLoginCallBack(MarketWatchItem) sets it and passes its scrip details to the input
        /// boxes.
        /// </summary>
        MarketWatchItem _CurrentScrip;

        public MarketWatchItem CurrentScrip
        {
            get => _CurrentScrip;
            set
            {
                if (Equals(_CurrentScrip, value)) return;
                _CurrentScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
            }
        }

        /// <summary>
        /// Set to the shared instance kept in NorenStores when the window binds, which need not be
        /// this object.
        /// </summary>
        BluCreateLineViewModel _CurrentViewModel;

        public BluCreateLineViewModel CurrentViewModel
        {
            get => _CurrentViewModel;
            set
            {
                if (Equals(_CurrentViewModel, value)) return;
                _CurrentViewModel = value;
                OnPropertyChanged(nameof(CurrentViewModel));
            }
        }

        /// <summary>
        /// Exchanges offered to the user: NFO first, then the user's own segments.
        /// </summary>
        List<string> _EnabledExch = null;

        public List<string> EnabledExch
        {
            get => _EnabledExch;
            set
            {
                if (Equals(_EnabledExch, value)) return;
                _EnabledExch = value;
                OnPropertyChanged(nameof(EnabledExch));
            }
        }

        /// <summary>
        /// Order types the user may pick. The Exchange setter rebuilds it, and the loaders then add
        /// MKT or remove stop types. A loader's changes therefore last only until Exchange is set
        /// again.
        /// </summary>
        ObservableCollection<string> _OrderTypes;

        public ObservableCollection<string> OrderTypes
        {
            get => _OrderTypes;
            set
            {
                if (Equals(_OrderTypes, value)) return;
                _OrderTypes = value;
                OnPropertyChanged(nameof(OrderTypes));
            }
        }

        /// <summary>
        /// Scratch list read from the store, which the Exchange setter filters before copying it
        /// into OrderTypes.
        /// </summary>
        List<string> _OrderTypesTemp = null;

        public List<string> OrderTypesTemp
        {
            get => _OrderTypesTemp;
            set
            {
                if (Equals(_OrderTypesTemp, value)) return;
                _OrderTypesTemp = value;
                OnPropertyChanged(nameof(OrderTypesTemp));
            }
        }

        string _SelectedOrderType = null;

        public string SelectedOrderType
        {
            get => _SelectedOrderType;
            set
            {
                if (_SelectedOrderType == value) return;

                _SelectedOrderType = value;
                OnPropertyChanged(nameof(SelectedOrderType));
            }
        }

        string _BasketOrdId;

        public string BasketOrdId
        {
            get => _BasketOrdId;
            set
            {
                if (_BasketOrdId == value) return;
                _BasketOrdId = value;
                OnPropertyChanged(nameof(BasketOrdId));
            }
        }

        string _ExecType;

        public string ExecType
        {
            get => _ExecType;
            set
            {
                if (_ExecType == value) return;
                _ExecType = value;
                OnPropertyChanged(nameof(ExecType));
            }
        }

        /// <summary>
        /// True while an existing line (LineBookItem) is loaded. CmdCreateLineRun then sends a
        /// modify instead of new lines, and ValidateFields caps the quantity at BluQty.
        /// </summary>
        bool _IsModifyMode = false;

        public bool IsModifyMode
        {
            get => _IsModifyMode;
            set
            {
                if (_IsModifyMode == value) return;
                _IsModifyMode = value;
                OnPropertyChanged(nameof(IsModifyMode));
            }
        }

        /// <summary>
        /// Lets the user turn multiline on. HandlerCall turns it off for the modify layouts.
        /// </summary>
        bool _IsMultilineEnabled = true;

        public bool IsMultilineEnabled
        {
            get => _IsMultilineEnabled;
            set
            {
                if (_IsMultilineEnabled == value) return;
                _IsMultilineEnabled = value;
                OnPropertyChanged(nameof(IsMultilineEnabled));
            }
        }

        /// <summary>
        /// Basket that lines are checked against. ValidateFields and CreateBasketLine read its open
        /// quantity, limit prices and scrip. The LineBookItem loader looks it up by basket id, and
        /// it may be null there.
        /// </summary>
        BluBookItem _CurrentBluBookItem;

        public BluBookItem CurrentBluBookItem
        {
            get => _CurrentBluBookItem;
            set
            {
                if (Equals(_CurrentBluBookItem, value)) return;
                _CurrentBluBookItem = value;
                OnPropertyChanged(nameof(CurrentBluBookItem));
            }
        }

        /// <summary>
        /// Accepted basket item loaded by its overload. When no book item is set, CreateBasketLine
        /// takes the open quantity from it.
        /// </summary>
        BasketAcceptItemData _currentacceptitem;
        public BasketAcceptItemData currentacceptitem
        {
            get => _currentacceptitem;
            set
            {
                if (Equals(_currentacceptitem, value)) return;
                _currentacceptitem = value;
                OnPropertyChanged(nameof(currentacceptitem));
            }
        }
        /// <summary>
        /// Existing line being modified. ModifyBasketLine takes the line order id from it, and the
        /// modify layouts in HandlerCall read its segment, scrip and id.
        /// </summary>
        LineBookItem _currntLineItem;
        public LineBookItem currntLineItem
        {
            get => _currntLineItem;
            set
            {
                if (Equals(_currntLineItem, value)) return;
                _currntLineItem = value;
                OnPropertyChanged(nameof(currntLineItem));
            }
        }

        bool _IsBuy = true;
        public bool IsBuy
        {
            get => _IsBuy;
            set
            {
                if (_IsBuy == value) return;
                _IsBuy = value;
                OnPropertyChanged(nameof(IsBuy));
            }
        }

        /// <summary>
        /// Window accent brush, BuyColor or SellColor, set by HandlerCall.
        /// </summary>
        Brush _OE_Color = UFTConstants.BuyColor;
        public Brush OE_Color
        {
            get => _OE_Color;
            set
            {
                if (Equals(_OE_Color, value)) return;
                _OE_Color = value;
                OnPropertyChanged(nameof(OE_Color));
            }
        }

        string _DefBtnText = "Place Line";
        public string DefBtnText
        {
            get => _DefBtnText;
            set
            {
                if (_DefBtnText == value) return;
                _DefBtnText = value;
                OnPropertyChanged(nameof(DefBtnText));
            }
        }

        string _Percentage;
        public string Percentage
        {
            get => _Percentage;
            set
            {
                if (_Percentage == value) return;
                _Percentage = value;
                OnPropertyChanged(nameof(Percentage));
            }
        }
        string _Token;
        public string Token
        {
            get => _Token;
            set
            {
                if (_Token == value) return;
                _Token = value;
                OnPropertyChanged(nameof(Token));
            }
        }

        /// <summary>
        /// Set true by the loaders when a stop or MKT price type narrowed OrderTypes, and false
        /// otherwise. Manual fills always clear it.
        /// </summary>
        bool _IsMktOrder = false;
        public bool IsMktOrder
        {
            get => _IsMktOrder;
            set
            {
                if (_IsMktOrder == value) return;
                _IsMktOrder = value;
                OnPropertyChanged(nameof(IsMktOrder));
            }
        }
        /// <summary>
        /// True when HandlerCall puts the symbol search into its any-scrip mode, which it does for
        /// NFO.
        /// </summary>
        bool _IsAnyMode = false;

        public bool IsAnyMode
        {
            get => _IsAnyMode;
            set
            {
                if (_IsAnyMode == value) return;
                _IsAnyMode = value;
                OnPropertyChanged(nameof(IsAnyMode));
            }
        }

        /// <summary>
        /// Rows chosen in the grid for deletion; OnMouseDoubleClickRun removes them from
        /// BasketsLineList.
        /// </summary>
        ObservableCollection<MultiLU_ItemData> _SelectedItems = null;

        public ObservableCollection<MultiLU_ItemData> SelectedItems
        {
            get => _SelectedItems;
            set
            {
                if (Equals(_SelectedItems, value)) return;
                _SelectedItems = value;
                OnPropertyChanged(nameof(SelectedItems));
            }
        }

        /// <summary>
        /// Row put back as the grid's selection after a deletion.
        /// </summary>
        MultiLU_ItemData _curSelectedLineItem;

        public MultiLU_ItemData curSelectedLineItem
        {
            get => _curSelectedLineItem;
            set
            {
                if (Equals(_curSelectedLineItem, value)) return;
                _curSelectedLineItem = value;
                OnPropertyChanged(nameof(curSelectedLineItem));
            }
        }

        RelayCommand _cmdCreateLine;
        public RelayCommand cmdCreateLine
        {
            get => _cmdCreateLine;
            set
            {
                if (Equals(_cmdCreateLine, value)) return;
                _cmdCreateLine = value;
                OnPropertyChanged(nameof(cmdCreateLine));
            }
        }

        RelayCommand _cmdAddToBasket;
        public RelayCommand cmdAddToBasket
        {
            get => _cmdAddToBasket;
            set
            {
                if (Equals(_cmdAddToBasket, value)) return;
                _cmdAddToBasket = value;
                OnPropertyChanged(nameof(cmdAddToBasket));
            }
        }

        RelayCommand _cmdClearBaskets;
        public RelayCommand cmdClearBaskets
        {
            get => _cmdClearBaskets;
            set
            {
                if (Equals(_cmdClearBaskets, value)) return;
                _cmdClearBaskets = value;
                OnPropertyChanged(nameof(cmdClearBaskets));
            }
        }

        RelayCommand _cmdMinimizeOE;
        public RelayCommand cmdMinimizeOE
        {
            get => _cmdMinimizeOE;
            set
            {
                if (Equals(_cmdMinimizeOE, value)) return;
                _cmdMinimizeOE = value;
                OnPropertyChanged(nameof(cmdMinimizeOE));
            }
        }

        RelayCommand _cmdCloseOE;
        public RelayCommand cmdCloseOE
        {
            get => _cmdCloseOE;
            set
            {
                if (Equals(_cmdCloseOE, value)) return;
                _cmdCloseOE = value;
                OnPropertyChanged(nameof(cmdCloseOE));
            }
        }

        RelayCommand _cmdDelete;
        public RelayCommand cmdDelete
        {
            get => _cmdDelete;
            set
            {
                if (Equals(_cmdDelete, value)) return;
                _cmdDelete = value;
                OnPropertyChanged(nameof(cmdDelete));
            }
        }

        RelayCommand _cmdModifySelectedItem;
        public RelayCommand cmdModifySelectedItem
        {
            get => _cmdModifySelectedItem;
            set
            {
                if (Equals(_cmdModifySelectedItem, value)) return;
                _cmdModifySelectedItem = value;
                OnPropertyChanged(nameof(cmdModifySelectedItem));
            }
        }

        /// <summary>
        /// Passed straight through from the blu store.
        /// </summary>
        public ObservableCollection<string> serviceTarget => NorenStores.bluStore.serviceTarget;

        /// <summary>
        /// Execution route, "Direct" or "Algo". With "Algo", CreateBasketLine registers the line
        /// with the blu store; with any other value it clears the line's algo fields.
        /// </summary>
        string _selectedServie;
        public string selectedServie
        {
            get => _selectedServie;
            set
            {
                if (_selectedServie == value) return;
                _selectedServie = value;
                OnPropertyChanged(nameof(selectedServie));
            }
        }

        /// <summary>
        /// Creates the collections and the commands that do not need the window. The minimize and
        /// close commands wait for OnReLoginCallBack(BluCreateLine), because OeForm is still null
        /// here.
        /// </summary>
        public BluCreateLineViewModel()
        {
            BasketsLineList = new ObservableCollection<MultiLU_ItemData>();
            OrderTypes = new ObservableCollection<string>();
            cmdCreateLine = new RelayCommand(CmdCreateLineRun);
            cmdAddToBasket = new RelayCommand(CmdAddToBasketRun);
            cmdClearBaskets = new RelayCommand(CmdClearBasketsRun);
            cmdDelete = new RelayCommand(CmdrDelete);
            cmdModifySelectedItem = new RelayCommand(ModifySelectedItemRun);

            // OeForm is still null, so this only raises the change and leaves the buttons alone.
            CheckMultiline = false;

            // An account is prefilled from FillBlockedPROs when the entity store reports
            // unsubscribed clients. HandlerCall repeats the same step for new lines when AccountId
            // is still empty.
            if (NorenStores.entityStore is not null)
            {
                if (NorenStores.entityStore.GetUnsubscribedClients().Count > 0)
                {
                    AccountId = NorenStores.entityStore.FillBlockedPROs();
                }
            }

            OnReLogin = OnReLoginCallBack;


            // NFO is listed first, followed by every segment in UserExchSegs.
            EnabledExch = new List<string>();
            EnabledExch.Add(ExchangeSegment.NFO);
            EnabledExch.AddRange(NorenStores.userData.UserExchSegs);

            // Initial order types for no exchange; the Exchange setter replaces them once an
            // exchange is chosen.
            OrderTypesTemp = NorenStores.userData.GetOrderTypes(OrderMode.Regular, string.Empty, string.Empty);
            selectedServie = "Direct";

            SelectedItems = new ObservableCollection<MultiLU_ItemData>();

            ExchPcodeList = new ObservableCollection<string>();
        }
        #region Functions

        /// <summary>
        /// Rereads the scrip chosen in the window's symbol search. CurrentScrip is cleared first.
        /// When a scrip is selected, its trading symbol is copied and the MarketWatchItem overload
        /// rebinds the inputs; otherwise CurrentScrip stays null.
        /// </summary>
        void OnReLoginCallBack()
        {
            if (OeForm is not null)
            {
                CurrentScrip = null;

                var ScripItem = OeForm.UcSearchSymbol.GetSelectedItem();
                if (ScripItem is not null)
                {
                    TradingSymbol = ScripItem.Trading_Symbol;
                    OnReLoginCallBack(ScripItem);
                }
            }
        }

        /// <summary>
        /// Binds the window, and must be called before any method that uses OeForm. The minimize
        /// and close commands are created here because they act on that window.
        /// </summary>
        public void OnReLoginCallBack(BluCreateLine Oe_Form)
        {
            OeForm = Oe_Form;
            CurrentViewModel = NorenStores.bluCreateLineViewModel;
            cmdMinimizeOE = new RelayCommand(CmdMinimizeRun);
            cmdCloseOE = new RelayCommand(CmdCloseRun);
        }

        /// <summary>
        /// Loads a basket from the basket book so new lines can be added to it. A null item does
        /// nothing, and a non-empty _SL becomes the line owner.
        /// </summary>
        public void OnReLoginCallBack(BluBookItem Item, string _SL)
        {

            if (Item == null) return;
            // The quantity open for lines is the full Qtytofill when the basket uses BASKET logic
            // and its status equals the CHAIN_ORDER description. Otherwise it is the basket's
            // UnAllocatedQty. CreateBasketLine applies the same rule.
            long _qty = Item.BasketLogic == OrderLogic.BASKET && Item.BasketStatus == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.CHAIN_ORDER) ? Item.Qtytofill : Item.UnAllocatedQty;
            
            // Clearing the line item makes this a new-line load, so UpdateCurrentConditions and
            // ValidateFields take their basket branches.
            currntLineItem = null;
            CurrentBluBookItem = Item;
            // Rebinding the scrip sets Token and needs OeForm, so the window must already be
            // bound.
            OnReLoginCallBack(Item.ScripInfo);
            // Setting string.Empty first makes the Exchange setter run again even when the basket
            // is on the same exchange as before. Order types and dealer codes are therefore
            // rebuilt for every load.
            Exchange = string.Empty;
            Exchange = Item.ExchSeg;
            TradingSymbol = Item.TradSym;
            UserId = Item.UserId;
            BasketInitUserId = Item.BktInitiatorUserId;

            if (!string.IsNullOrEmpty(_SL))
            {
                SelectedLineUser = _SL;
            }
            // MKT is added to the list that the Exchange setter just built, so a MKT basket's type
            // is present when SelectedOrderType is set to it.
            if (Item.PriceType == OrderType.MKT)
            {
                OrderTypes.Add(OrderType.MKT);
            }
            SelectedOrderType = Item.PriceType;
            AccountId = Item.AccId;
            BasketOwnerUserId = Item.BktOwnUserId;
            TransType = Item.TransType;

            // For SL_MKT, SL_LMT and MKT baskets the choices are narrowed. A stop basket loses
            // SL_MKT and MKT, and a MKT basket loses SL_LMT and SL_MKT. CurrentBluBookItem is the
            // Item set above, so both tests read the same price type.
            if (Item.PriceType == OrderType.SL_MKT || Item.PriceType == OrderType.SL_LMT || Item.PriceType == OrderType.MKT)
            {
                IsMktOrder = true;
                if (CurrentBluBookItem.PriceType != OrderType.MKT)
                {
                    if (OrderTypes.Contains(OrderType.SL_MKT))
                    {
                        OrderTypes.Remove(OrderType.SL_MKT);
                    }

                    if (OrderTypes.Contains(OrderType.MKT))
                    {
                        OrderTypes.Remove(OrderType.MKT);
                    }
                }
                else
                {
                    if (OrderTypes.Contains(OrderType.SL_LMT))
                    {
                        OrderTypes.Remove(OrderType.SL_LMT);
                    }

                    if (OrderTypes.Contains(OrderType.SL_MKT))
                    {
                        OrderTypes.Remove(OrderType.SL_MKT);
                    }

                }
            }
            else
            {
                IsMktOrder = false;
            }

            // HandlerCall sets the colour, caption and symbol search for a new buy or sell line.
            // It reads Exchange, Token and CurrentBluBookItem, so it has to follow the steps
            // above.
            IsBuy = Item.TransType == UFTConstants.TBUY ? true : false;
            HandlerCall(IsBuy ? OEObjType.BLU_LINEBUY : OEObjType.BLU_LINESELL);

            // Client baskets pass their account to the client search. Any other basket is treated
            // as PRO and puts its account id into Exch_Pcode.
            if (Item.CustFirm == CustFirmType.CLIENT)
            {
                IsCli = true;
                OeForm.UcSearchClient.SetAccount(Item.AccId, false, string.Empty);
            }
            else
            {
                IsPro = true;
                Exch_Pcode = Item.AccId;
            }

            // The line price starts at the basket's soft limit when it has one, and otherwise at
            // its price to fill.
            if (!string.IsNullOrEmpty(Item.SoftLimitPrice))
            { Price = Item.SoftLimitPrice; }
            else
            { Price = Item.PriceTofill.ToString(); }

            BasketOrdId = Item.BasketOrdId;
            ExecType = Item.ExecType;
            UnAllocatedQty = _qty;
            AllocatedQty = Item.AllocatedQty;
            // AvailableQty starts equal to the open quantity, and QtyLabel is rebuilt from it and
            // the typed Qty as in the Qty setter.
            AvailableQty = UnAllocatedQty;

            WindowTitle = $"{("BASKET ID : ") + Item.BasketOrdId}";
            QtyLabel = $"{NorenStores.settingsStore.scripUnitText((CurrentScrip?.UnitText)) + (AvailableQty - UFT_Convertor.GetLongValue(Qty)).ToString()}";
            // Lines collected for an earlier basket are dropped. The quantity box is filled with
            // the whole open quantity and focused.
            BasketsLineList.Clear();
            OeForm.MR_tQty.Text = _qty.ToString();
            OeForm.MR_tQty.Focus();

        }
        /// <summary>
        /// Loads an accepted basket item in the same way as the book-item overload. Only BASKET
        /// logic gets an open quantity, parsed from QtyToFill; any other logic leaves it at 0. The
        /// user id is the logged-in user, and ExecType, AllocatedQty and the initiator and owner
        /// ids are not set here.
        /// </summary>
        public void OnReLoginCallBack(BasketAcceptItemData Item, string _SL)
        {
            long _qty = 0;
            if (Item == null) return;

            currentacceptitem = Item;

            if (Item.BasketLogic == OrderLogic.BASKET)
            {
                _qty = UFT_Convertor.GetLongValue(Item.QtyToFill);
            }
            OnReLoginCallBack(Item.ScripInfo);
            Exchange = string.Empty;
            Exchange = Item.Exchange;
            TradingSymbol = Item.TrdSym;
            UserId = NorenStores.userData.LoggedInUser;

            if (!string.IsNullOrEmpty(_SL))
            {
                SelectedLineUser = _SL;
            }
            if (Item.PriceType == OrderType.MKT)
            {
                OrderTypes.Add(OrderType.MKT);
            }
            SelectedOrderType = Item.PriceType;
            AccountId = Item.AccountId;
            TransType = Item.TransType;

            if (Item.PriceType == OrderType.SL_MKT || Item.PriceType == OrderType.SL_LMT || Item.PriceType == OrderType.MKT)
            {
                IsMktOrder = true;
                if (Item.PriceType != OrderType.MKT)
                {
                    if (OrderTypes.Contains(OrderType.SL_MKT))
                    {
                        OrderTypes.Remove(OrderType.SL_MKT);
                    }

                    if (OrderTypes.Contains(OrderType.MKT))
                    {
                        OrderTypes.Remove(OrderType.MKT);
                    }
                }
                else
                {
                    if (OrderTypes.Contains(OrderType.SL_LMT))
                    {
                        OrderTypes.Remove(OrderType.SL_LMT);
                    }

                    if (OrderTypes.Contains(OrderType.SL_MKT))
                    {
                        OrderTypes.Remove(OrderType.SL_MKT);
                    }

                }
            }
            else
            {
                IsMktOrder = false;
            }

            IsBuy = Item.TransType == UFTConstants.TBUY ? true : false;
            HandlerCall(IsBuy ? OEObjType.BLU_LINEBUY : OEObjType.BLU_LINESELL);

            // Here PRO is tested first and every other value counts as client, the reverse order
            // of the book-item overload's test.
            if (Item.CustFirm == CustFirmType.PRO)
            {
                IsPro = true;
                Exch_Pcode = Item.AccountId;
            }
            else
            {
                IsCli = true;
                OeForm.UcSearchClient.SetAccount(Item.AccountId, false, string.Empty);
            }

            if (!string.IsNullOrEmpty(Item.SoftLimitPrice))
            { Price = Item.SoftLimitPrice; }
            else
            { Price = Item.PriceToFill.ToString(); }

            BasketOrdId = Item.BasketOrdId;
            UnAllocatedQty = _qty;

            AvailableQty = UnAllocatedQty;


            WindowTitle = $"{("BASKET ID : ") + Item.BasketOrdId}";
            QtyLabel = $"{NorenStores.settingsStore.scripUnitText((CurrentScrip?.UnitText)) + (AvailableQty - UFT_Convertor.GetLongValue(Qty)).ToString()}";
            BasketsLineList.Clear();
            OeForm.MR_tQty.Text = _qty.ToString();
            OeForm.MR_tQty.Focus();

        }

        /// <summary>
        /// Loads an existing line for modification. isBuyLine picks the buy or sell layout, and
        /// flag true leaves the enabled state of the quantity and price boxes alone. A null item
        /// does nothing.
        /// </summary>
        public void OnReLoginCallBack(LineBookItem Item, bool isBuyLine, bool flag)
        {
            if (Item == null) return;

            // Both start at 0, so a line whose basket is not found keeps a zero AvailableQty and
            // gets no BluQty cap.
            AvailableQty = 0;
            BluQty = 0;

            currntLineItem = Item;

            IsMktOrder = false;
            // The parent basket is looked up by the line's basket id and may be null; several
            // branches below depend on that.
            CurrentBluBookItem = NorenStores.bluStore.GetBluBkLines(Item.BasketOrdId);

            OnReLoginCallBack(Item.ScripInfo);
            Exchange = string.Empty;
            Exchange = Item.ExchSeg;
            TradingSymbol = Item.TradSym;
            UserId = Item.UserId;
            BasketInitUserId = Item.BktInitiatorUserId;
            // MKT is added when either the line or its basket is MKT, so the line's type can be
            // selected.
            if (Item.PriceType == OrderType.MKT || CurrentBluBookItem?.PriceType == OrderType.MKT)
            {
                OrderTypes.Add(OrderType.MKT);
            }
            SelectedOrderType = Item.PriceType;
            AccountId = Item.AccId;
            TransType = Item.TransType;
            Qty = Item.Qtytofill.ToString();
            SelectedLineUser = Item.LineOwnUserId;
            // The owner of an existing line cannot be changed from this window.
            IsUserEnabled = false;
            SoftLimitPrice = Item?.SoftLimitPrice;

            // DisableModifyCutSL in the user's enabled set, or a basket that was not found, locks
            // both quantity and price. Otherwise quantity opens, and price opens only for SL_LMT
            // lines; for other types the price box keeps its current state.
            if (!flag)
            {
                if (NorenStores.userData.EnabledSegSet.Contains(UFTConstants.UFT_Features.DisableModifyCutSL) || CurrentBluBookItem == null)
                {
                    OeForm.MR_tQty.IsEnabled = false;
                    OeForm.TxtPrice.IsEnabled = false;
                }
                else
                {
                    OeForm.MR_tQty.IsEnabled = true;
                    if (SelectedOrderType == OrderType.SL_LMT)
                    {
                        OeForm.TxtPrice.IsEnabled = true;
                    }
                }
            }

            // IsMktOrder stays false with no basket, a stop basket or DisableModifyCutSL. Any
            // other basket sets it true. A non-MKT basket then drops SL_MKT and MKT from the
            // choices, and a MKT basket drops SL_LMT and SL_MKT.
            if (CurrentBluBookItem == null)
            {
                IsMktOrder = false;
            }
            else if (CurrentBluBookItem.PriceType == OrderType.SL_MKT || CurrentBluBookItem.PriceType == OrderType.SL_LMT || NorenStores.userData.EnabledSegSet.Contains(UFTConstants.UFT_Features.DisableModifyCutSL))
            {
                IsMktOrder = false;
            }
            else
            {
                IsMktOrder = true;
                if (CurrentBluBookItem.PriceType != OrderType.MKT)
                {
                    if (OrderTypes.Contains(OrderType.SL_MKT))
                    {
                        OrderTypes.Remove(OrderType.SL_MKT);
                    }

                    if (OrderTypes.Contains(OrderType.MKT))
                    {
                        OrderTypes.Remove(OrderType.MKT);
                    }
                }
                else
                {
                    if (OrderTypes.Contains(OrderType.SL_LMT))
                    {
                        OrderTypes.Remove(OrderType.SL_LMT);
                    }

                    if (OrderTypes.Contains(OrderType.SL_MKT))
                    {
                        OrderTypes.Remove(OrderType.SL_MKT);
                    }

                }

            }
            // Token choice under NFO: with an NFO basket, an NSE line keeps its own scrip token
            // and any other line takes the basket's. A line that is itself NFO then uses its own
            // token, overriding the basket's.
            if (CurrentBluBookItem?.ExchSeg == ExchangeSegment.NFO)
            {
                if (Item.ExchSeg == ExchangeSegment.NSE)
                {
                    Token = Item?.ScripInfo?.Token;
                    TradingSymbol = Item.TradSym;
                }
                else
                {
                    Token = CurrentBluBookItem?.ScripInfo?.Token;
                    TradingSymbol = Item.TradSym;
                }
            }
            if (currntLineItem?.ExchSeg == ExchangeSegment.NFO)
            {
                Token = currntLineItem?.ScripInfo?.Token;
                TradingSymbol = Item.TradSym;
            }

            // With a basket, the line may grow by the basket's open quantity. Example: line
            // Qtytofill 200 and basket UnAllocatedQty 300 give AvailableQty 500, and 200 in the
            // quantity box ends the label with 300. BluQty takes the basket's full Qtytofill for
            // the cap in ValidateFields.
            if (CurrentBluBookItem != null)
            {
                AvailableQty = currntLineItem.Qtytofill + CurrentBluBookItem.UnAllocatedQty;
                BluQty = CurrentBluBookItem.Qtytofill;
                UnAllocatedQty = CurrentBluBookItem.UnAllocatedQty;
                QtyLabel = $"{NorenStores.settingsStore.scripUnitText((CurrentScrip?.UnitText)) + (AvailableQty - UFT_Convertor.GetLongValue(OeForm.MR_tQty.Text)).ToString()}";

            }
            else
            {
                // Without a basket, the label shows AvailableQty, which is still 0 here.
                QtyLabel = $"{NorenStores.settingsStore.scripUnitText((CurrentScrip?.UnitText)) + (AvailableQty).ToString()}";
            }
            WindowTitle = $"{("BASKET ID : ") + Item.BasketOrdId}";

            // A manually filled line is modified as a fill. Its price shows the fill average
            // price, IsMktOrder is cleared and the exchange position button is hidden. A normal
            // line shows its price to fill and keeps the button visible.
            if (Item.IsManualFill)
            {
                IsManualFilledLine = true;
                if (Item.ScripInfo?.ScripInfo?.OptionType == OrderType.SL_MKT)
                {
                    SelectedOrderType = OrderType.SL_MKT;
                }
                else
                {
                    SelectedOrderType = OrderType.SL_LMT;
                }
                IsMktOrder = false;
                Price = Item.FillAvgPrice.ToString();
                OeForm.MW_btnExchPos.Visibility = Visibility.Hidden;
            }
            else
            {
                IsManualFilledLine = false;
                Price = Item.PriceTofill.ToString();
                OeForm.MW_btnExchPos.Visibility = Visibility.Visible;
            }

            

            // HandlerCall switches to the modify layout and sets the titles. It reads
            // IsManualFilledLine and currntLineItem, so both must be set before this call.
            HandlerCall(isBuyLine ? OEObjType.LINEBUY : OEObjType.LINESELL);

            if (Item.CustFirm == CustFirmType.CLIENT)
            {
                IsCli = true;
                OeForm.UcSearchClient.SetAccount(Item.AccId, false, string.Empty);
            }
            else
            {
                IsPro = true;
                Exch_Pcode = Item.AccId;
            }

            BasketOrdId = Item.BasketOrdId;
            ExecType = Item.ExecType;
            // A line with algo execution info opens on the Algo route, and any other line on
            // Direct.
            selectedServie = Item.algoExeInfo == null ? "Direct" : "Algo";

            OeForm.MR_tQty.Focus();
        }

        /// <summary>
        /// Sets the window for one of four layouts: BLU_LINEBUY and BLU_LINESELL add lines to a
        /// basket, while LINEBUY and LINESELL modify an existing line. Any other value changes
        /// nothing. Within each pair, the buy and sell branches mirror each other apart from the
        /// colour and IsBuy.
        /// </summary>
        public void HandlerCall(OEObjType OETYPE)
        {
            switch (OETYPE)
            {
                case OEObjType.BLU_LINEBUY:
                    {
                        OE_Color = UFTConstants.BuyColor;
                        PlaceCreateLineBtn = "Place Line";
                        IsBuy = true;
                        IsModifyMode = false;
                        CheckMultiline = false;
                        IsMultilineEnabled = true;
                        IsUserEnabled = true;
                        // An NFO basket puts the symbol search in any mode, limits it to the
                        // exchange of the basket's segment and presets the basket's scrip. Other
                        // exchanges fix the search on Exchange and Token. The NFO branch reads
                        // CurrentBluBookItem.Segment, so a book basket must be loaded.
                        if (OeForm is not null)
                        {
                            if (Exchange == ExchangeSegment.NFO)
                            {
                                IsAnyMode = true;
                                OeForm.UcSearchSymbol.EnableAny(true);
                                OeForm.UcSearchSymbol.ResetWatchScrip();
                                OeForm.UcSearchSymbol.SetExchangeIfAny(NorenStores.userData.GetExgOfSegment(CurrentBluBookItem.Segment));
                                OeForm.UcSearchSymbol.SetScrip(CurrentBluBookItem?.ScripInfo, false);
                            }
                            else
                            {
                                IsAnyMode = false;
                                OeForm.UcSearchSymbol.EnableAny(false);
                                OeForm.UcSearchSymbol.SetScrip(Exchange, Token, false);
                            }
                            // If no account is set, the first PRO account is used when there is
                            // one.
                            if (string.IsNullOrEmpty(AccountId) && NorenStores.entityStore is not null)
                            {
                                if (NorenStores.entityStore.GetUnsubscribedClients().Count > 0)
                                {
                                    AccountId = NorenStores.entityStore.FillBlockedPROs();
                                }
                            }
                            // The client search then shows AccountId, which may still be empty.
                            OeForm.UcSearchClient.SetAccount(AccountId, false, string.Empty);
                        }
                    }
                    break;
                // Same steps as BLU_LINEBUY, with the sell colour.
                case OEObjType.BLU_LINESELL:
                    {
                        OE_Color = UFTConstants.SellColor;
                        PlaceCreateLineBtn = "Place Line";
                        IsBuy = false;
                        CheckMultiline = false;
                        IsModifyMode = false;
                        IsMultilineEnabled = true;
                        IsUserEnabled = true;
                        if (OeForm is not null)
                        {
                            if (Exchange == ExchangeSegment.NFO)
                            {
                                IsAnyMode = true;
                                OeForm.UcSearchSymbol.EnableAny(true);
                                OeForm.UcSearchSymbol.ResetWatchScrip();
                                OeForm.UcSearchSymbol.SetExchangeIfAny(NorenStores.userData.GetExgOfSegment(CurrentBluBookItem.Segment));
                                OeForm.UcSearchSymbol.SetScrip(CurrentBluBookItem?.ScripInfo, false);
                            }
                            else
                            {
                                IsAnyMode = false;
                                OeForm.UcSearchSymbol.EnableAny(false);
                                OeForm.UcSearchSymbol.SetScrip(Exchange, Token, false);
                            }
                            if (string.IsNullOrEmpty(AccountId) && NorenStores.entityStore is not null)
                            {
                                if (NorenStores.entityStore.GetUnsubscribedClients().Count > 0)
                                {
                                    AccountId = NorenStores.entityStore.FillBlockedPROs();
                                }
                            }
                            OeForm.UcSearchClient.SetAccount(AccountId, false, string.Empty);
                        }
                    }
                    break;
                // Modify layout: the Modify Line caption, multiline off, and the client search
                // cleared before the symbol search is preset from the line being modified. The
                // loader sets the client account again after this call.
                case OEObjType.LINEBUY:
                    {

                        OE_Color = UFTConstants.BuyColor;
                        PlaceCreateLineBtn = "Modify Line";
                        IsBuy = true;
                        IsModifyMode = true;
                        CheckMultiline = false;
                        IsMultilineEnabled = false;
                        if (OeForm is not null)
                        {
                            OeForm.UcSearchClient.SetAccount(string.Empty, false, string.Empty);
                            if (Exchange == ExchangeSegment.NFO)
                            {
                                IsAnyMode = true;
                                OeForm.UcSearchSymbol.EnableAny(true);
                                OeForm.UcSearchSymbol.ResetWatchScrip();
                                OeForm.UcSearchSymbol.SetExchangeIfAny(NorenStores.userData.GetExgOfSegment(currntLineItem.Segment));
                                OeForm.UcSearchSymbol.SetScrip(currntLineItem?.ScripInfo, false);

                            }
                            else
                            {
                                IsAnyMode = false;
                                OeForm.UcSearchSymbol.EnableAny(false);
                                OeForm.UcSearchSymbol.ResetWatchScrip();
                                OeForm.UcSearchSymbol.SetExchangeFilter(Exchange);
                                OeForm.UcSearchSymbol.SetScrip(currntLineItem.ScripInfo, false);

                            }
                        }
                        // Manually filled lines get the Modify Fill caption and a LINE ID title.
                        // Other lines get a BASKET title, also built from the line order id.
                        if (IsManualFilledLine)
                        {
                            PlaceCreateLineBtn = $"{"Modify Fill"}";
                            WindowTitle = $"{("LINE ID : ") + currntLineItem.LineOrdId}";
                        }
                        else
                        {
                            WindowTitle = $"{("BASKET : ") + currntLineItem.LineOrdId}";
                        }

                    }
                    break;
                // Same steps as LINEBUY, with the sell colour.
                case OEObjType.LINESELL:
                    {

                        OE_Color = UFTConstants.SellColor;
                        PlaceCreateLineBtn = "Modify Line";
                        IsBuy = false;
                        IsModifyMode = true;
                        CheckMultiline = false;
                        IsMultilineEnabled = false;
                        if (OeForm is not null)
                        {
                            OeForm.UcSearchClient.SetAccount(string.Empty, false, string.Empty);
                            if (Exchange == ExchangeSegment.NFO)
                            {
                                IsAnyMode = true;
                                OeForm.UcSearchSymbol.EnableAny(true);
                                OeForm.UcSearchSymbol.ResetWatchScrip();
                                OeForm.UcSearchSymbol.SetExchangeIfAny(NorenStores.userData.GetExgOfSegment(currntLineItem?.Segment));
                                OeForm.UcSearchSymbol.SetScrip(currntLineItem?.ScripInfo, false);

                            }
                            else
                            {
                                IsAnyMode = false;
                                OeForm.UcSearchSymbol.EnableAny(false);
                                OeForm.UcSearchSymbol.ResetWatchScrip();
                                OeForm.UcSearchSymbol.SetExchangeFilter(Exchange);
                                OeForm.UcSearchSymbol.SetScrip(currntLineItem.ScripInfo, false);

                            }
                        }
                        if (IsManualFilledLine)
                        {
                            PlaceCreateLineBtn = $"{"Modify Fill"}";
                            WindowTitle = $"{("LINE ID : ") + currntLineItem.LineOrdId}";
                        }
                        else
                        {
                            WindowTitle = $"{("BASKET : ") + currntLineItem.LineOrdId}";
                        }

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Works like the parameterless callback but leaves TradingSymbol alone. With no selected
        /// scrip, CurrentScrip stays null.
        /// </summary>
        public void RefreshCurrentScrip()
        {
            if (OeForm is not null)
            {
                CurrentScrip = null;

                var ScripItem = OeForm.UcSearchSymbol.GetSelectedItem();
                if (ScripItem is not null)
                {
                    OnReLoginCallBack(ScripItem);
                }
            }
        }

        /// <summary>
        /// Binds a scrip to the quantity, price and soft-limit boxes and records its token. A null
        /// item, or one without ScripInfo, clears the scrip of the price and soft-limit boxes only
        /// and empties Token. The label is then built from UnAllocatedQty with a plain "Qty : "
        /// prefix instead of unit text.
        /// </summary>
        public void OnReLoginCallBack(MarketWatchItem Item)
        {
            CurrentScrip = Item;
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                OeForm.MR_tQty.SetScripInfo(CurrentScrip.ScripInfo);
                OeForm.TxtPrice.SetScripInfo(CurrentScrip.ScripInfo);
                OeForm.MR_tsoft.SetScripInfo(CurrentScrip.ScripInfo);
                Token = Item.Token;
            }
            else
            {
                OeForm.TxtPrice.SetScripInfo((SyreVex.ScripData)null);
                OeForm.MR_tsoft.SetScripInfo((SyreVex.ScripData)null);
                QtyLabel = "Qty : " + (UnAllocatedQty - UFT_Convertor.GetLongValue(Qty)).ToString();
                Token = string.Empty;
            }
        }
        /// <summary>
        /// Runs the place or modify button. With multiline checked, the form is not validated here,
        /// because each collected line went through ValidateFields when CreateBasketLine added it.
        /// IsModifyMode then chooses between modifying the loaded line and placing new ones.
        /// </summary>
        public void CmdCreateLineRun()
        {
            if (!CheckMultiline && !ValidateFields())
            {
                return;
            }
            if (IsModifyMode)
            {
                ModifyBasketLine();
            }
            else
            {
                PlaceBasketLines();
            }
        }

        /// <summary>
        /// Sends the basket's new lines: with multiline checked every line collected in
        /// BasketsLineList, otherwise the line on the form. Each request is built as in
        /// ModifyBasketLine (quantity in exchange units, prices in paisa, an empty soft limit as
        /// long.MinValue); the replies go to the line form's create handler, which gives the
        /// button back and clears multiline on an error.
        /// </summary>
        private void PlaceBasketLines()
        {
            // All requests are built before anything is sent, so nothing goes out when no line has
            // scrip details.
            List<OmsProtos.BasketOrderParams> lines = new List<OmsProtos.BasketOrderParams>();
            if (CheckMultiline)
            {
                foreach (MultiLU_ItemData item in BasketsLineList)
                {
                    // Collected lines without ScripInfo are skipped without a message. The stored
                    // numeric price is turned back into text for the converter.
                    if (item?.ScripInfo is not null)
                        lines.Add(NewLineParams(item.ScripInfo, item.Exchange, item.TrdSym, item.Token, item.TransType, item.PriceType,
                            item.QtyToFill, item.PriceToFill.ToString(), item.SoftPrice, item.AccountId, item.CustFirm, item.LineOwnerId));
                }
            }
            else
            {
                // Single-line mode reads the scrip from the window's symbol search, and builds no
                // request when nothing is selected.
                SyreVex.ScripData scripData = OeForm.UcSearchSymbol.GetSelectedItem()?.ScripInfo;
                if (scripData is not null)
                {
                    // Client lines take the account from the client search, and PRO lines the
                    // chosen dealer code. NFO lines use the scrip's UniqueKey as symbol and others
                    // TradingSymbol, which matches what CreateBasketLine stores.
                    string accountId = IsCli ? OeForm.UcSearchClient.__getSelectedViewId() : Exch_Pcode;
                    string symbol = Exchange == ExchangeSegment.NFO ? scripData.UniqueKey : TradingSymbol;
                    lines.Add(NewLineParams(scripData, Exchange, symbol, Token, TransType, SelectedOrderType,
                        UFT_Convertor.GetLongValue(Qty), Price, SoftLimitPrice, accountId, IsCli ? CustFirmType.CLIENT : CustFirmType.PRO, SelectedLineUser));
                }
            }
            if (lines.Count == 0)
                return;

            // The button is turned off before sending. Each line goes out as its own call with the
            // same reply handler.
            EnableCreateLineBtn = false;
            foreach (OmsProtos.BasketOrderParams line in lines)
            {
                NorenBluApi.BluOrdBroker.BluCreateLine(NorenStores.NorenBlu_Handler.FHandle_BlueLine_MakeMultiline_Action_Denied, line);
            }
            // ReLoginCall runs straight after the calls and closes or refocuses the window
            // according to the close-on-place setting.
            ReLoginCall();
        }

        /// <summary>
        /// Builds one create request. Quantity and prices are converted with the line's own scrip.
        /// BasketOrderId comes from the loaded basket, so every line joins it. UserId is the
        /// logged-in user, while LineOwnerUserId is the chosen owner, and ExecutionMode is always
        /// LINE.
        /// </summary>
        private OmsProtos.BasketOrderParams NewLineParams(SyreVex.ScripData scripData, string exchange, string symbol, string token, string transType,
            string priceType, long qty, string price, string softPrice, string accountId, string custFirm, string lineOwner)
        {
            OmsProtos.BasketOrderParams basketOrderParams = new OmsProtos.BasketOrderParams();
            // The time stamp is set first, as in ModifyBasketLine, and the order source is a fixed
            // tag.
            DataValidator.SetTimeStamp(basketOrderParams);
            basketOrderParams.OrdSrc = "UAT";
            basketOrderParams.TradingSymbol = symbol;
            basketOrderParams.ExchSeg = exchange;
            basketOrderParams.Token = token;
            basketOrderParams.TransType = MilaBex.UFT_Convertor.GetLibTransType(transType);
            basketOrderParams.PriceType = priceType;
            basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(qty, scripData);
            basketOrderParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(string.IsNullOrEmpty(price) ? "0" : price, scripData);
            basketOrderParams.SoftPrice = string.IsNullOrEmpty(softPrice) ? long.MinValue : MilaBex.PriceConvertor.ConvertRupeesToPaisa(softPrice, scripData);
            basketOrderParams.AcctId = accountId;
            basketOrderParams.CustFirm = custFirm;
            basketOrderParams.UserId = NorenStores.userData.LoggedInUser;
            basketOrderParams.BasketOrderId = UFT_Convertor.GetULongValue(BasketOrdId);
            basketOrderParams.LineOwnerUserId = lineOwner;
            basketOrderParams.ExecutionMode = OrderLogic.LINE;
            // NFO lines take the NFO segment from ExchangePref, as in ModifyBasketLine; others
            // take their scrip's segment.
            basketOrderParams.Segment = exchange == ExchangeSegment.NFO ? SyreVex.ExchangePref.GetSegment(ExchangeSegment.NFO) : scripData.Segment;
            return basketOrderParams;
        }

        /// <summary>
        /// Adds the form's line to BasketsLineList, or applies the form to the entry being edited.
        /// </summary>
        public void CmdAddToBasketRun()
        {
            CreateBasketLine();
        }

        /// <summary>
        /// Resets the form and, after confirmation, empties the collected lines.
        /// </summary>
        public void CmdClearBasketsRun()
        {
            ClearAllBaskets();
        }

        /// <summary>
        /// The delete command removes the grid's selected rows through the same routine as a double
        /// click.
        /// </summary>
        public void CmdrDelete()
        {
            OnMouseDoubleClickRun();
        }
        /// <summary>
        /// Loads the selected list entry back into the form for editing; with nothing selected it
        /// does nothing. HandlerCall(EXISTITEM) runs first, so ModifyItem points at that entry and
        /// placing is disabled. Setting Exchange then reruns the order-type and dealer lookups and
        /// picks the first dealer code.
        /// </summary>
        public void ModifySelectedItemRun()
        {
            if (SelectedLineItem == null)
            {
                return;
            }
            HandlerCall(ModifyObjType.EXISTITEM);
            Exchange = SelectedLineItem.Exchange;
            SelectedOrderType = SelectedLineItem.PriceType;
            TransType = SelectedLineItem.TransType;

            Qty = SelectedLineItem.QtyToFill.ToString();
            Price = SelectedLineItem.PriceToFill.ToString();
            SoftLimitPrice = SelectedLineItem.SoftPrice;
            // An entry with algo execution reopens on the Algo route, and any other entry on
            // Direct.
            if (SelectedLineItem.algoExe != null)
            {
                selectedServie = "Algo";
            }
            else
            {
                selectedServie = "Direct";
            }
        }
        /// <summary>
        /// Stores the edit mode read by CreateBasketLine and OnMouseDoubleClickRun, and sets the
        /// caption, title and create button. EXISTITEM ties ModifyItem to the grid's selected row
        /// and disables placing. NEWITEM clears ModifyItem and enables placing again. Any other
        /// value only stores the mode.
        /// </summary>
        public void HandlerCall(ModifyObjType OESTATUS)
        {
            _EditMode = OESTATUS;
            switch (OESTATUS)
            {
                case ModifyObjType.EXISTITEM:
                    {
                        ModifyItem = SelectedLineItem;
                        EnableCreateLineBtn = false;
                        DefBtnText = $"{"Apply Changes"}";
                        WindowTitle = $"{"Modify Line"}";
                    }
                    break;
                case ModifyObjType.NEWITEM:
                    {
                        ModifyItem = null;
                        EnableCreateLineBtn = true;
                        DefBtnText = "Place Line";
                        WindowTitle = $"{("Place Line")}";


                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Resets Price from whatever is loaded. New lines take the basket's soft limit, or its
        /// price to fill when it has none. Modify mode takes the line's price to fill. With neither
        /// loaded, Price is left alone.
        /// </summary>
        public void UpdateCurrentConditions()
        {
            if (CurrentBluBookItem is not null && !IsModifyMode)
            {
                if (!string.IsNullOrEmpty(CurrentBluBookItem.SoftLimitPrice))
                {
                    Price = CurrentBluBookItem.SoftLimitPrice.ToString();
                }
                else
                {
                    Price = CurrentBluBookItem.PriceTofill.ToString();
                }
                

            }
            else if (IsModifyMode && currntLineItem is not null)
            {
                Price = currntLineItem.PriceTofill.ToString();
            }
        }

        /// <summary>
        /// Finishes a send. When the close-on-place setting is on, the price text is cleared and
        /// the window closed. Otherwise the blocked PRO list is refreshed, and NorenFocus is queued
        /// through UFT_Helper.RunOnStaThreadWhenReady. Both paths use OeForm.
        /// </summary>
        public void ReLoginCall()
        {
            if (UFT_Helper.IsCloseOnOrderPlace())
            {

                OeForm.TxtPrice.Text = string.Empty;
                OeForm.Close();

            }
            else
            {
                NorenStores.entityStore.FillBlockedPROs();
                UFT_Helper.RunOnStaThreadWhenReady(150, NorenFocus);
            }
        }

        #endregion

        #region
        /// <summary>
        /// Resets the form for a fresh line: new-item mode, price "0.0", quantity "1", no soft
        /// limit, a buy, the first order type, the Direct route and both input boxes enabled. flg
        /// true also drops the collected lines, while false keeps them.
        /// </summary>
        public void AddItemsToBasket(bool flg)
        {
            if (BasketsLineList.Count > 0)
            {
                if (flg)
                {
                    BasketsLineList.Clear();
                }

            }
            HandlerCall(ModifyObjType.NEWITEM);

            Price = "0.0";
            // Setting Qty also rebuilds QtyLabel from AvailableQty.
            Qty = $"{"1"}";
            SoftLimitPrice = string.Empty;
            TransType = TransTypes.Find(x => x == UFTConstants.TBUY);

            if (OrderTypes.Count > 0)
            {
                SelectedOrderType = OrderTypes[0];
            }
            OeForm.MR_tQty.IsEnabled = true;
            OeForm.TxtPrice.IsEnabled = true;
            selectedServie = "Direct";
            // Choosing the line owner: with an empty user list, the logged-in user is added and
            // chosen. Otherwise the stored own user id is chosen when it is in the list, and the
            // owner is cleared only when the user combo has no selection.
            if (EnabledUser.Count == 0)
            {
                EnabledUser.Add(NorenStores.userData.LoggedInUser);
                SelectedLineUser = NorenStores.userData.LoggedInUser;
            }
            else
            {
                if (EnabledUser.Contains(NorenStores.settingsStore.GetValue(UFTConstants.OwnUserIdKey, NorenStores.userData.LoggedInUser)))
                {
                    SelectedLineUser = NorenStores.settingsStore.GetValue(UFTConstants.OwnUserIdKey, NorenStores.userData.LoggedInUser);
                }
                else if (OeForm.MW_cbUser.SelectedItem == null)
                {
                    SelectedLineUser = string.Empty;
                }
            }

            // The reset form is for a normal line, so the manual-fill flag goes off and the
            // exchange position button shows again.
            IsManualFilledLine = false;
            OeForm.MW_btnExchPos.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Removes the grid's selected rows from BasketsLineList, then restores curSelectedLineItem
        /// as the grid selection and focuses the grid. With a null or empty selection it returns at
        /// once.
        /// </summary>
        public void OnMouseDoubleClickRun()
        {

            if (SelectedItems == null)
            {
                return;
            }
            if (SelectedItems.Count == 0)
            {
                return;
            }

            // A copy of the selection is walked, so the loop does not rely on SelectedItems
            // staying unchanged while rows are removed.
            List<MultiLU_ItemData> Lst_SelectedItems = new List<MultiLU_ItemData>();
            Lst_SelectedItems.AddRange(SelectedItems);
            foreach (MultiLU_ItemData Item in Lst_SelectedItems)
            {
                // A row is removed without asking unless it is the entry being edited in EXISTITEM
                // mode. That entry is removed only when the confirmation box returns 1.
                if (_EditMode != ModifyObjType.EXISTITEM || ModifyItem != Item || UFT_Helper.ShowMessageBox(OeForm, $"{"Chek Layer"}", $"{"Are you sure to delete?"}", MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question, true, string.Empty) is 1)
                {
                    BasketsLineList.Remove(Item);
                }
            }

            OeForm.GridPositions.SelectedItem = curSelectedLineItem;
            OeForm.GridView.Focus();
        }

        /// <summary>
        /// Adds the form's line to BasketsLineList, or writes the form into the entry being edited,
        /// once ValidateFields passes and the quantities fit the basket. Nothing is sent here;
        /// PlaceBasketLines sends the list later.
        /// </summary>
        public void CreateBasketLine()
        {
            MultiLU_ItemData Item = null;
            string AssetToken = string.Empty;
            string TrdSym = string.Empty;
            long allocQty = 0;
            // This local hides the field of the same name. It holds the basket's open quantity for
            // the checks below, while UnAllocatedQty still reads the property.
            long _UnAllocatedQty = 0;
            SyreVex.ScripData scripItem = null;

            if (ValidateFields())

            {
                // The open quantity comes from the book basket, by the same CHAIN_ORDER rule as
                // its loader. Failing that, it comes from an accepted item with BASKET logic.
                // Otherwise it stays 0, and any positive quantity fails the check below.
                if (CurrentBluBookItem != null)
                {
                    if (CurrentBluBookItem.BasketLogic == OrderLogic.BASKET && CurrentBluBookItem.BasketStatus == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.CHAIN_ORDER))
                    {
                        _UnAllocatedQty = CurrentBluBookItem.Qtytofill;
                    }
                    else
                    {
                        _UnAllocatedQty = CurrentBluBookItem.UnAllocatedQty;
                    }
                }
                else if (currentacceptitem != null)
                {
                    if(currentacceptitem.BasketLogic == OrderLogic.BASKET)
                    {
                        _UnAllocatedQty = UFT_Convertor.GetLongValue(currentacceptitem.QtyToFill);
                    }
                }

                // A new line must fit together with those already collected. Example: an open
                // quantity of 1000 and collected lines of 300 and 400 make 700. A new 400 gives
                // 1100 and is refused, while 300 is accepted.
                if (_EditMode == ModifyObjType.NEWITEM)
                {
                    foreach (MultiLU_ItemData data in BasketsLineList)
                    {
                        allocQty += data.QtyToFill;
                    }
                    if (allocQty + UFT_Convertor.GetLongValue(Qty) > _UnAllocatedQty)
                    {
                        UFT_Helper.ShowMessageBox(OeForm, $"{"BASKET ORDER"}", $"{"QTY : Allocated Quantity exceeding Available Quantity "}" + _UnAllocatedQty.ToString(), MilaBex.NorenConstants.IconType.Warning);
                        return;
                    }
                }

               

                // Token, symbol and scrip are read from the symbol search at the moment of adding.
                AssetToken = OeForm.UcSearchSymbol.Token; TrdSym = OeForm.UcSearchSymbol.Symbol;
                scripItem = OeForm.UcSearchSymbol.GetSelectedItem().ScripInfo;

                // An edit writes into ModifyItem itself, which is already held in BasketsLineList,
                // so the grid row changes without being added again. With no entry selected, a
                // warning is shown and nothing changes.
                if (_EditMode == ModifyObjType.EXISTITEM)
                {
                    Item = ModifyItem;
                    if(ModifyItem == null)
                    {
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Modify Line"}", $"{("Please Selecte any item to modify, else click Refresh Button")}", MilaBex.NorenConstants.IconType.Warning);
                        return;
                    }
                }
                else
                {
                    Item = new MultiLU_ItemData();
                }


                Item.BluType = SyreVex.ApiConstants.BluType.MutiLineLine;
                Item.Exchange = Exchange;


                // NFO lines store the scrip's UniqueKey as symbol, and others TradingSymbol.
                if (Exchange == ExchangeSegment.NFO)
                {
                    Item.TrdSym = scripItem?.UniqueKey;
                }
                else
                {
                    Item.TrdSym = TradingSymbol;
                }

                
                if (IsCli)
                {
                    Item.AccountId = OeForm.UcSearchClient.__getSelectedViewId();
                }
                else
                {
                    Item.AccountId = Exch_Pcode;
                }

                Item.CustFirm = IsCli ? CustFirmType.CLIENT : CustFirmType.PRO;

                Item.TransType = TransType;
                Item.PriceType = SelectedOrderType.ToString();
                Item.QtyToFill = UFT_Convertor.GetLongValue(Qty);
                Item.PriceToFill = UFT_Convertor.GetDoubleValue(Price);
                Item.BasketInitiatorId = BasketInitUserId;
                Item.UserId = UserId;
                Item.LineOwnerId = SelectedLineUser.ToString();
                Item.BasketOrdId = BasketOrdId;
                Item.ExecType = ExecType;
                Item.Token = AssetToken;
                Item.BasketOwnerId = BasketOwnerUserId;
                // AllocatedQty grows by the typed quantity: 0 plus Qty for a new entry, or the old
                // value plus Qty for an edited one. Percentage divides it by the UnAllocatedQty
                // property before that property is lowered. Example: 250 of 1000 gives "25", and
                // UnAllocatedQty then drops to 750.
                Item.AllocatedQty = Item.AllocatedQty + UFT_Convertor.GetLongValue(Qty);
                Item.Percentage = Math.Round((double)Item.AllocatedQty / (double)UnAllocatedQty * 100, 2).ToString();
                Item.ScripInfo = OeForm.UcSearchSymbol.GetSelectedItem().ScripInfo;
                UnAllocatedQty = UnAllocatedQty - UFT_Convertor.GetLongValue(Qty);
                Item.SoftPrice = SoftLimitPrice;
                // On the Algo route the blu store receives the line as an add or a modify,
                // according to the edit mode. On Direct the line's algo settings are cleared.
                if (selectedServie == "Algo")
                {

                    NorenStores.bluStore.DoModifySubLineEntry(Item, _EditMode == ModifyObjType.EXISTITEM ? UFTConstants.EntryAction.Modify : UFTConstants.EntryAction.Add);
                }
                else
                {
                    Item.algoExe = null;
                    Item.strAlgoName = string.Empty;
                }
                // For an edit, the sum of all collected lines already includes the entry's new
                // quantity, because the entry was changed in place above. Going over the open
                // quantity shows a warning and returns while still in edit mode. Otherwise the
                // form returns to new-item mode.
                if (_EditMode == ModifyObjType.EXISTITEM)
                {
                   
                    foreach (MultiLU_ItemData data in BasketsLineList)
                    {
                        allocQty += data.QtyToFill;
                    }
                    if (allocQty > _UnAllocatedQty)
                    {
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Modify Line"}", $"{"QTY : Allocated Quantity exceeding Available Quantity "}" + _UnAllocatedQty.ToString(), MilaBex.NorenConstants.IconType.Warning);
                        return;
                    }

                    HandlerCall(ModifyObjType.NEWITEM);
                }
                else
                {
                    BasketsLineList.Add(Item);
                }


                // Once earlier lines exist, the label counts down from the open quantity. Example:
                // an open quantity of 1000, earlier lines of 700 and a new 200 show 100. With no
                // earlier lines, or when they exactly fill the basket, the label keeps the value
                // set by the Qty setter.
                if (allocQty > 0 && _UnAllocatedQty != allocQty)
                {
                    QtyLabel = $"{NorenStores.settingsStore.scripUnitText((CurrentScrip?.UnitText)) + (_UnAllocatedQty - (allocQty + UFT_Convertor.GetLongValue(Qty))).ToString()}";
                }
            }
        }

        /// <summary>
        /// Sends a modify request for the loaded line with the form's quantity, price, account and
        /// soft limit. Quantity goes through GetActualQty and prices into paisa using the searched
        /// scrip. When the search has no scrip nothing is sent, but ReLoginCall still runs.
        /// </summary>
        public void ModifyBasketLine()
        {
            OmsProtos.BasketOrderParams basketOrderParams;
            SyreVex.ScripData scripData = null;
            scripData = OeForm.UcSearchSymbol.GetSelectedItem().ScripInfo;
            if (scripData is not null)
            {
                basketOrderParams = new OmsProtos.BasketOrderParams();

                DataValidator.SetTimeStamp(basketOrderParams);
                basketOrderParams.OrdSrc = "UAT";
                basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(Qty), scripData);

                // An empty Price leaves PriceToFill unset. A MKT line whose price is exactly the
                // text "0.0" is sent with long.MaxValue for a buy and long.MinValue for a sell,
                // instead of a converted price.
                if (!string.IsNullOrEmpty(Price))
                {
                    if (SelectedOrderType == OrderType.MKT && Price == "0.0")
                    {
                        if (IsBuy)
                        {
                            basketOrderParams.PriceToFill = long.MaxValue;
                        }
                        else
                        {
                            basketOrderParams.PriceToFill = long.MinValue;
                        }

                    }
                    else
                    {
                        basketOrderParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(Price, scripData);
                    }
                }
                if (IsCli)
                {
                    basketOrderParams.AcctId = OeForm.UcSearchClient.__getSelectedViewId();
                    basketOrderParams.CustFirm = CustFirmType.CLIENT;
                }
                else
                {
                    // A PRO line without a dealer code leaves AcctId unset.
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        basketOrderParams.AcctId = Exch_Pcode;
                    }
                    basketOrderParams.CustFirm = CustFirmType.PRO;
                }

                basketOrderParams.UserId = NorenStores.userData.LoggedInUser;
                // BasketOrdId and the line's LineOrdId go through ulong.Parse, which throws on
                // empty or non-numeric text.
                basketOrderParams.BasketOrderId = ulong.Parse(BasketOrdId);
                basketOrderParams.LineOwnerUserId = SelectedLineUser.ToString();
                basketOrderParams.LineOrderId = ulong.Parse(currntLineItem.LineOrdId);
                basketOrderParams.ExecutionMode = OrderLogic.LINE;
                basketOrderParams.PriceType = SelectedOrderType;
                // An empty soft limit is sent as long.MinValue, the same value NewLineParams uses.
                if (!string.IsNullOrEmpty(SoftLimitPrice))
                {
                    basketOrderParams.SoftPrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(SoftLimitPrice, scripData);
                }
                else
                {
                    basketOrderParams.SoftPrice = long.MinValue;
                }
                // The button is turned off just before the request goes out.
                EnableCreateLineBtn = false;
                // A manual fill also carries its price as an integer plus a count of decimals,
                // taken from the text after the first dot. Example: "101.25" gives 2 decimals and
                // 10125. "101" has no dot, so the whole text is counted, giving 3 decimals and
                // 101000.
                if (IsManualFilledLine)
                {
                    int Value = Price.Substring(Price.IndexOf(".") + 1).Length;
                    basketOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue((UFT_Convertor.GetDoubleValue(Price) * (Math.Pow(10, Value))));
                    basketOrderParams.FillAvgPricePrecision = Value;
                }
                // NFO lines take the NFO exchange's segment (ExchangePref). Others take the
                // segment of the searched scrip.
                if (Exchange == ExchangeSegment.NFO)
                {
                    basketOrderParams.Segment = SyreVex.ExchangePref.GetSegment(ExchangeSegment.NFO);
                }
                else
                {
                    basketOrderParams.Segment = scripData.Segment;
                }

                NorenBluApi.BluOrdBroker.BluModifyLine(NorenStores.NorenBlu_Handler.FHandle_BlueLine_MakeMultiline_Action_Accepted, basketOrderParams);
                // The blu store is told about the modify with a text built from the basket and
                // line order ids.
                NorenStores.bluStore.SetQtyPriceForNextOrder($"{"Msg_OMS_AddItem BasketLineModify:" + basketOrderParams.BasketOrderId.ToString()+ " LineOrdId :" + basketOrderParams.LineOrderId.ToString()}", false, false);

            }


            ReLoginCall();
        }
        /// <summary>
        /// Checks the form before a line is added, placed or modified, stopping at the first
        /// failure with a warning and often focusing or resetting the box at fault. The shared
        /// checks come first: exchange, symbol, user, order type and account. Quantity and prices
        /// are then checked against the loaded basket when there is one, and otherwise against the
        /// loaded line.
        /// </summary>
        public bool ValidateFields()
        {

            bool _IsPriceCheck = false;
            // In modify mode, a line with any logic but CHAIN may not exceed BluQty. Example:
            // BluQty 1000 with 1200 in the quantity box is refused, and BluQty 0 skips the cap.
            // The box text is read here, not Qty.
            if (IsModifyMode && currntLineItem is not null)
            {
                if (currntLineItem?.BasketLogic != OrderLogic.CHAIN && BluQty != 0 && UFT_Convertor.GetLongValue(OeForm.MR_tQty.Text) > BluQty)
                {
                    UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"QTY : You have exceed the limit to modify, check Basket allocate Qty : "}" + BluQty.ToString(), MilaBex.NorenConstants.IconType.Warning);
                    return false;
                }
            }

            if (string.IsNullOrEmpty(Exchange))
            {
                OeForm.CmbxExchange.Focus();
                UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{("Select Proper Exchange")}", MilaBex.NorenConstants.IconType.Warning);
                return false;
            }

            // The symbol search validates itself and shows its own message.
            if (!OeForm.UcSearchSymbol.Validate(OeForm, "Warning"))
            {
                return false;
            }
            if (string.IsNullOrEmpty(SelectedLineUser))
            {
                OeForm.MW_cbUser.Focus();
                UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{("User is incorrect.")}", MilaBex.NorenConstants.IconType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(SelectedOrderType))
            {
                UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{("Select proper Ordert Type correctly.")}", MilaBex.NorenConstants.IconType.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(SelectedLineUser))
            {
                OeForm.MW_cbUser.Focus();
                UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{("Select proper line user.")}", MilaBex.NorenConstants.IconType.Warning);
                return false;
            }

            // Client lines need a valid client search selection, and PRO lines need a dealer code.
            if (IsCli && !OeForm.UcSearchClient.ValidateSelection(OeForm))
            {
                return false;
            }
            if (IsPro && string.IsNullOrEmpty(Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{("Select Proper Client Code.")}", MilaBex.NorenConstants.IconType.Warning);
                return false;
            }
            if (CurrentBluBookItem != null)
            {
                // A line being modified inside a loaded basket is checked with the line's own
                // scrip details.
                if (currntLineItem != null)
                {

                    if (!DataValidator.ValidateQty(Qty.ToString(), currntLineItem?.ScripInfo.ScripInfo, OeForm.MR_tQty, OeForm, $"{"Qty"}"))
                    {
                        return false;
                    }
                    // Price goes through DataValidator.ValidatePrice only for SL_LMT, and a manual
                    // fill uses IsValidPrice with its own message instead.
                    if (SelectedOrderType == OrderType.SL_LMT)
                    {
                        if (IsManualFilledLine)
                        {
                            if (!DataValidator.IsValidPrice(Price, currntLineItem.ScripInfo.ScripInfo))
                            {
                                OeForm.TxtPrice.Focus();
                                UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{("Allow Only Ctsl Precission.")}", MilaBex.NorenConstants.IconType.Warning);
                                return false;
                            }
                        }
                        else
                        {
                            if (!DataValidator.ValidatePrice(Price, currntLineItem?.ScripInfo.ScripInfo, OeForm.TxtPrice, OeForm, $"{"Price"}"))
                            {
                                return false;
                            }
                        }
                    }

                    // The soft limit is checked for SL_LMT whenever it is set, and for SL_MKT or
                    // MKT only when its text is not "0.0".
                    if (!string.IsNullOrEmpty(SoftLimitPrice) && (SelectedOrderType == OrderType.SL_LMT || (SelectedOrderType == OrderType.SL_MKT && SoftLimitPrice != "0.0" || SelectedOrderType == OrderType.MKT && SoftLimitPrice != "0.0")))
                    {
                        if (!DataValidator.ValidatePrice(SoftLimitPrice, currntLineItem?.ScripInfo.ScripInfo, OeForm.MR_tsoft, OeForm, $"{"Soft Price"}"))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // A new line for the basket is checked with the basket's scrip details by the
                    // same rules. Here the "0.0" test reads the soft-limit box text instead of
                    // SoftLimitPrice.
                    if (!DataValidator.ValidateQty(Qty.ToString(), CurrentBluBookItem?.ScripInfo.ScripInfo, OeForm.MR_tQty, OeForm, $"{"Qty"}"))
                    {
                        return false;
                    }
                    if (SelectedOrderType == OrderType.SL_LMT)
                    {

                        if (!DataValidator.ValidatePrice(Price, CurrentBluBookItem?.ScripInfo.ScripInfo, OeForm.TxtPrice, OeForm, $"{"Price"}"))
                        {
                            return false;
                        }
                    }
                    if (!string.IsNullOrEmpty(SoftLimitPrice))
                    {

                        if (SelectedOrderType == OrderType.SL_LMT || (SelectedOrderType == OrderType.SL_MKT && OeForm.MR_tsoft.Text != "0.0" || SelectedOrderType == OrderType.MKT && OeForm.MR_tsoft.Text != "0.0"))
                        {
                            if (!DataValidator.ValidatePrice(SoftLimitPrice, CurrentBluBookItem?.ScripInfo.ScripInfo, OeForm.MR_tsoft, OeForm, $"{"Soft Price"}"))
                            {
                                return false;
                            }
                        }
                    }
                }
                // Line prices must stay on the basket's side of its soft limit. A buy may not go
                // above it and a sell may not go below it, and the line's own soft limit is held
                // to the same bound. Example: with a basket soft limit of 100, a buy at 101 is
                // refused and the price box is reset to 100.
                if (!string.IsNullOrEmpty(CurrentBluBookItem.SoftLimitPrice))
                {
                    if (TransType == UFTConstants.TBUY && UFT_Convertor.GetDoubleValue(Price) > UFT_Convertor.GetDoubleValue(CurrentBluBookItem.SoftLimitPrice))
                    {
                        OeForm.TxtPrice.Text = CurrentBluBookItem.SoftLimitPrice.ToString();
                        OeForm.TxtPrice.Focus();
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"Line Price must be Less Then LIMIT of BASKET Price : "}$" + CurrentBluBookItem.SoftLimitPrice, MilaBex.NorenConstants.IconType.Warning);
                        return false;
                    }
                    else if (TransType == UFTConstants.TSELL && UFT_Convertor.GetDoubleValue(Price) < UFT_Convertor.GetDoubleValue(CurrentBluBookItem.SoftLimitPrice))
                    {
                        OeForm.TxtPrice.Text = CurrentBluBookItem.SoftLimitPrice.ToString();
                        OeForm.TxtPrice.Focus();
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"Line Price must be greater then LIMIT of BASKET Price : "}$" + CurrentBluBookItem.SoftLimitPrice, MilaBex.NorenConstants.IconType.Warning);
                        return false;

                    }
                    if (!string.IsNullOrEmpty(SoftLimitPrice))
                    {
                        if (TransType == UFTConstants.TBUY && UFT_Convertor.GetDoubleValue(SoftLimitPrice) > UFT_Convertor.GetDoubleValue(CurrentBluBookItem.SoftLimitPrice))
                        {
                            OeForm.MR_tsoft.Text = CurrentBluBookItem.SoftLimitPrice.ToString();
                            OeForm.MR_tsoft.Focus();
                            UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"Line Soft Limit must be Less Then LIMIT of BASKET Price : "}$" + CurrentBluBookItem.SoftLimitPrice, MilaBex.NorenConstants.IconType.Warning);
                            return false;
                        }
                        else if (TransType == UFTConstants.TSELL && UFT_Convertor.GetDoubleValue(SoftLimitPrice) < UFT_Convertor.GetDoubleValue(CurrentBluBookItem.SoftLimitPrice))
                        {
                            OeForm.MR_tsoft.Text = CurrentBluBookItem.SoftLimitPrice.ToString();
                            OeForm.MR_tsoft.Focus();
                            UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"Line Soft Limit must be greater then LIMIT of BASKET Price : "}$" + CurrentBluBookItem.SoftLimitPrice, MilaBex.NorenConstants.IconType.Warning);
                            return false;
                        }
                    }
                }
                else if (CurrentBluBookItem.PriceType != OrderType.SL_MKT && CurrentBluBookItem.PriceType != OrderType.SL_LMT && CurrentBluBookItem.PriceType != OrderType.MKT)
                {
                    // Without a basket soft limit, a basket whose type is not SL_MKT, SL_LMT or
                    // MKT bounds the line price by its price to fill in the same way.
                    if (TransType == UFTConstants.TBUY && UFT_Convertor.GetDoubleValue(Price) > CurrentBluBookItem.PriceTofill)
                    {
                        OeForm.TxtPrice.Text = CurrentBluBookItem.PriceTofill.ToString();
                        OeForm.TxtPrice.Focus();
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"Line Price must be Less Then LIMIT of BASKET Price : "}$" + CurrentBluBookItem.PriceTofill, MilaBex.NorenConstants.IconType.Warning);
                        return false;
                    }
                    else if (TransType == UFTConstants.TSELL && UFT_Convertor.GetDoubleValue(Price) < CurrentBluBookItem.PriceTofill)
                    {
                        OeForm.TxtPrice.Text = CurrentBluBookItem.PriceTofill.ToString();
                        OeForm.TxtPrice.Focus();
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"Line Price must be greater then LIMIT of BASKET Price : "}$" + CurrentBluBookItem.PriceTofill, MilaBex.NorenConstants.IconType.Warning);
                        return false;

                    }
                }

                // By operator precedence this reads: soft limit set and price not zero, or soft
                // limit set and SL_MKT. A buy's soft limit may not exceed its price, and a sell's
                // may not fall below it. Example: a buy at 100 with a soft limit of 102 is
                // refused.
                if ((!string.IsNullOrEmpty(SoftLimitPrice)) && UFT_Convertor.GetDoubleValue(Price) != 0 || (!string.IsNullOrEmpty(SoftLimitPrice) && SelectedOrderType == OrderType.SL_MKT))
                {
                    if (TransType == UFTConstants.TBUY && UFT_Convertor.GetDoubleValue(SoftLimitPrice) > UFT_Convertor.GetDoubleValue(Price))
                    {
                        string _Mess = $"{"Line Soft Limit Price : $"}" + (OeForm.MR_tsoft.Text) + $"{" Should be less then or equal to Line Price : $"}" + Price;
                        OeForm.MR_tsoft.Focus();
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", _Mess, MilaBex.NorenConstants.IconType.Warning);
                        return false;
                    }
                    else if (TransType == UFTConstants.TSELL && UFT_Convertor.GetDoubleValue(SoftLimitPrice) < UFT_Convertor.GetDoubleValue(Price))
                    {
                        string _Mess = $"{"Line Soft Limit Price : $"}" + (OeForm.MR_tsoft.Text) + $"{" Should be greater then or equal to Line Price : $"}" + Price;
                        OeForm.MR_tsoft.Focus();
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", _Mess, MilaBex.NorenConstants.IconType.Warning);
                        return false;
                    }
                }

                // Together with the next test, this validates the price box for every order type
                // except SL_LMT, using the basket's scrip.
                if (SelectedOrderType != OrderType.SL_MKT && SelectedOrderType != OrderType.SL_MKT && SelectedOrderType != OrderType.SL_LMT)
                {
                    _IsPriceCheck = true;
                }
                if (_IsPriceCheck || SelectedOrderType == OrderType.SL_MKT)
                {
                    if (!DataValidator.ValidatePrice(OeForm.TxtPrice.Text, CurrentBluBookItem?.ScripInfo, OeForm.TxtPrice, null, $"{"Price"}"))
                    {
                        return false;
                    }
                }
                // A soft limit that is set is validated once more from the box text.
                if (!string.IsNullOrEmpty(SoftLimitPrice))
                {
                    if (!DataValidator.ValidatePrice(OeForm.MR_tsoft.Text, CurrentBluBookItem?.ScripInfo, OeForm.MR_tsoft, null, $"{"Soft Price"}"))
                    {
                        return false;
                    }
                }
            }
            else if (currntLineItem != null)
            {
                // Without a basket, a loaded line is checked with its own scrip details. For lines
                // that are neither SL_MKT nor SL_LMT, its price to fill acts as the limit: a buy
                // above it or a sell below it is refused and the box is reset.
                if (!DataValidator.ValidateQty(Qty.ToString(), currntLineItem.ScripInfo.ScripInfo, OeForm.MR_tQty, OeForm, $"{"Qty"}"))
                {
                    return false;
                }
                if (SelectedOrderType == OrderType.SL_LMT && !DataValidator.ValidatePrice(Price, currntLineItem.ScripInfo.ScripInfo, OeForm.TxtPrice, OeForm, $"{"Price"}"))
                {
                    return false;
                }
                if (currntLineItem.PriceType != OrderType.SL_MKT && currntLineItem.PriceType != OrderType.SL_LMT)
                {
                    if (TransType == UFTConstants.TBUY && UFT_Convertor.GetDoubleValue(Price) > currntLineItem.PriceTofill)
                    {
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"Line Price must be Less Then LIMIT of BASKET Price : "}$" + currntLineItem.PriceTofill, MilaBex.NorenConstants.IconType.Warning);
                        OeForm.TxtPrice.Text = currntLineItem.PriceTofill.ToString();
                        return false;
                    }
                    else if (TransType == UFTConstants.TSELL && UFT_Convertor.GetDoubleValue(Price) < currntLineItem.PriceTofill)
                    {
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", $"{"Line Price must be greater then LIMIT of BASKET Price : "}$" + currntLineItem.PriceTofill, MilaBex.NorenConstants.IconType.Warning);
                        OeForm.TxtPrice.Text = currntLineItem.PriceTofill.ToString();
                        return false;

                    }
                }

                // As in the basket branch, the price box is validated for every type except
                // SL_LMT.
                if (SelectedOrderType != OrderType.SL_MKT && SelectedOrderType != OrderType.SL_MKT && SelectedOrderType != OrderType.SL_LMT)
                {
                    _IsPriceCheck = true;
                }

                if (_IsPriceCheck || SelectedOrderType == OrderType.SL_MKT)
                {
                    if (!DataValidator.ValidatePrice(OeForm.TxtPrice.Text, currntLineItem.ScripInfo, OeForm.TxtPrice, null, $"{"Price"}"))
                    {
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(SoftLimitPrice))
                {
                    if (SelectedOrderType == OrderType.SL_LMT || (SelectedOrderType == OrderType.SL_MKT && SoftLimitPrice != "0.0" || SelectedOrderType == OrderType.MKT && SoftLimitPrice != "0.0"))
                    {
                        if (!DataValidator.ValidatePrice(SoftLimitPrice, currntLineItem.ScripInfo.ScripInfo, OeForm.MR_tsoft, OeForm, $"{"Soft Price"}"))
                        {
                            return false;
                        }
                    }
                    if (!DataValidator.ValidatePrice(OeForm.MR_tsoft.Text, currntLineItem.ScripInfo, OeForm.MR_tsoft, null, $"{"Soft Price"}"))
                    {
                        return false;
                    }
                }

                // The same soft-limit-to-price rule as the basket branch, here also applied to MKT
                // lines.
                if ((!string.IsNullOrEmpty(SoftLimitPrice)) && UFT_Convertor.GetDoubleValue(Price) != 0 || (!string.IsNullOrEmpty(SoftLimitPrice) && SelectedOrderType == OrderType.SL_MKT) || (!string.IsNullOrEmpty(SoftLimitPrice) && SelectedOrderType == OrderType.MKT))
                {

                    if (TransType == UFTConstants.TBUY && UFT_Convertor.GetDoubleValue(SoftLimitPrice) > UFT_Convertor.GetDoubleValue(Price))
                    {
                        string _Mess = $"{"Line Soft Limit Price : $"}" + (OeForm.MR_tsoft.Text) + $"{" Should be less then or equal to Line Price : $"}" + Price;
                        OeForm.MR_tsoft.Focus();
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", _Mess, MilaBex.NorenConstants.IconType.Warning);
                        return false;
                    }
                    else if (TransType == UFTConstants.TSELL && UFT_Convertor.GetDoubleValue(SoftLimitPrice) < UFT_Convertor.GetDoubleValue(Price))
                    {
                        string _Mess = $"{"Line Soft Limit Price : $"}" + (OeForm.MR_tsoft.Text) + $"{" Should be greater then or equal to Line Price : $" }" + Price;
                        OeForm.MR_tsoft.Focus();
                        UFT_Helper.ShowMessageBox(OeForm, $"{"Warning"}", _Mess, MilaBex.NorenConstants.IconType.Warning);
                        return false;
                    }


                }

            }
            return true;
        }

        /// <summary>
        /// Resets the form to a new line without dropping the list, then asks before emptying
        /// BasketsLineList. After emptying, the label shows AvailableQty less the reset quantity.
        /// Example: AvailableQty 500 and the reset Qty "1" give 499.
        /// </summary>
        public void ClearAllBaskets()
        {

            AddItemsToBasket(false);
            if (BasketsLineList.Count > 0)
            {
                if (UFT_Helper.ShowMessageBox(OeForm, $"{"Chek Layer"}", $"{"Are you sure to Remove Aligned Baskets ?"}", MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question, true, string.Empty) is 1)
                {
                    BasketsLineList.Clear();
                    QtyLabel = $"{NorenStores.settingsStore.scripUnitText((CurrentScrip?.UnitText)) + (AvailableQty - UFT_Convertor.GetLongValue(_Qty)).ToString()}";
                }
            }

        }

        #endregion

        #region Private_Method        


        /// <summary>
        /// Bound to cmdMinimizeOE, which exists only after the window is bound.
        /// </summary>
        void CmdMinimizeRun()
        {
            OeForm.WindowState = WindowState.Minimized;
        }

        void CmdCloseRun()
        {
            OeForm.Close();
        }

        /// <summary>
        /// Puts logical and keyboard focus on the price box when the FocusPriceFirstKey setting is
        /// on (its default), and otherwise on the quantity box. The price text is then cleared.
        /// </summary>
        void NorenFocus()
        {
            var _FocBox = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceFirstKey, true) ? OeForm.TxtPrice : OeForm.MR_tQty;
            FocusManager.SetFocusedElement(OeForm, _FocBox);
            Keyboard.Focus(_FocBox);
            OeForm.TxtPrice.Text = string.Empty;
        }

        #endregion

    }
}
