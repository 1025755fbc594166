/*
 * Backs a popup that lists categorised messages and can open an order screen for a recommended
 * scrip. Messages enter through AddPopUpMsg or SetMessage, which both turn the category into its
 * description text and append it to PopupMsgList, the collection the view binds to. Three relay
 * commands route the close, clear and place-order actions to private handlers. Placing an order
 * reads CurrentScrip, finds its market-watch item, picks an order page from the prices the scrip
 * carries, and then closes the window. Closing always empties the list first, and if CurrentScrip
 * is null the place-order command only closes.
 */
using MilaBex;
using OmsProtos;
using System;
using System.Windows;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class MultiPopUpPlaceOrderViewModel : BaseWinViewModel
    {
        private RelayCommand _cmdCloseCommand;
        private RelayCommand _cmdPlaceOrder;
        private RelayCommand _cmdClearPopupList;
        private System.Collections.ObjectModel.ObservableCollection<SyvaDex.MultiPopUpItem> _PopupMsgList;
        private OmsProtos.UiMsgData _CurrentScrip;
        /// <summary>
        /// The popup's own window, given to the constructor and closed by CloseWindow, so both
        /// close and place-order rely on the constructor having received a window.
        /// </summary>
        private System.Windows.Window _win;
        private System.Windows.Window _targetWin;

        public MultiPopUpPlaceOrderViewModel(System.Windows.Window win)
        {
            // Within this class the list is only cleared after this, never replaced, so the view's
            // binding to this instance stays valid.
            PopupMsgList = new System.Collections.ObjectModel.ObservableCollection<
                MultiPopUpItem
                >();
            SetWindow
                (win)
                ;
            cmdCloseCommand = new RelayCommand
                (OnClose);
            // The cast turns the method group into an Action, fixing which RelayCommand
            // constructor receives the parameterless handler.
            cmdClearPopupList = new RelayCommand
                ((Action)ClearPopupList);
            cmdPlaceOrder = new RelayCommand
                ((Action)PlaceOrder);
        }

        public RelayCommand cmdCloseCommand
        {
            get { return _cmdCloseCommand; }
            set
            {
                // Assigning a value equal to the current one (per object.Equals) returns early, so
                // a no-op set raises no PropertyChanged; the other setters here follow the same
                // rule.
                if (object.Equals(this._cmdCloseCommand, value))
                    return;
                _cmdCloseCommand = value;
                this.NotifyPropertyChanged("cdc0d145d99d47ae97c5bd097a679532");
            }
        }
        public RelayCommand cmdPlaceOrder
        {
            get { return _cmdPlaceOrder; }
            set
            {
                if (object.Equals(this._cmdPlaceOrder, value))
                    return;
                _cmdPlaceOrder = value;
                NotifyPropertyChanged("E3DE0DBA666F4B70A1F69AD6F043646D");
            }
        }
        public RelayCommand cmdClearPopupList
        {
            get
            {
                return _cmdClearPopupList;
            }
            set
            {
                if (object.Equals(this._cmdClearPopupList, value))
                    return;
                _cmdClearPopupList = value;
                NotifyPropertyChanged("dd0a099744ce41eeb4ddda12be13f003");
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<SyvaDex.MultiPopUpItem> PopupMsgList
        {
            get
            {
                return _PopupMsgList;
            }
            set
            {
                if (object.Equals(this._PopupMsgList, value))
                    return;
                _PopupMsgList = value;
                NotifyPropertyChanged("dd8c3fba856040b9bbafe89575ef2720");
            }
        }

        public OmsProtos.UiMsgData CurrentScrip
        {
            get => _CurrentScrip;
            set
            {
                if (object.Equals(this._CurrentScrip, value))
                    return;
                _CurrentScrip = value;
                NotifyPropertyChanged("DB6AACE7D4634C09A22E7BC670EBF4D6");
            }
        }
        /// <summary>
        /// Starts as buy, so a scrip whose message has no transaction type opens a buy page; once
        /// changed by one order, the side carries over to later calls until it is set again.
        /// </summary>
        private bool _IsBUY = true;
        public bool IsBUY
        {
            get => _IsBUY;
            set
            {
                if (_IsBUY == value) return;
                _IsBUY = value;
                NotifyPropertyChanged("E20D17A9A0E94F21A99D0E8E3A0A8604");
            }
        }

        private System.Windows.Window GetWindow
            ()
        {
            return _win;
        }
        private void SetWindow
            (System.Windows.Window value)
        {
            if (object.Equals(this._win, value))
                return;
            _win = value;
            NotifyPropertyChanged("DD2CB9F405A5465C88BC0B92AAFE313B");
        }
        public System.Windows.Window m_TargetWin
        {
            get
            {
                return _targetWin;
            }
            set
            {
                if (object.Equals(this._targetWin, value))
                    return;
                _targetWin = value;
                NotifyPropertyChanged("CC8F8781E6234F4D81C4CAC099D9B52F");
            }
        }

        /// <summary>
        /// Appends at the end; nothing caps the count or merges repeats, so the same text sent
        /// twice appears twice.
        /// </summary>
        public void AddPopUpMsg
            (MultiPopUpCategory category, string msg)
        {
            MultiPopUpItem popUpItem = new MultiPopUpItem();
            popUpItem.MsgCategory = NorenConstants.GetDescription(category);
            popUpItem.PopupMsg = msg;
            PopupMsgList.Add(popUpItem);
        }
        /// <summary>
        /// Clearing before closing leaves this view model empty if the same instance is shown
        /// again.
        /// </summary>
        private void CloseWindow()
        {
            PopupMsgList.Clear();
            GetWindow().Close();
        }

        public void ClearMessages()
        {
            PopupMsgList.Clear();
        }

        /// <summary>
        /// Appends one message with the category's description text, as MultiPopUpViewModel.AddPopUpMsg.
        /// </summary>
        public void SetMessage(MultiPopUpCategory category, string message)
        {
            PopupMsgList.Add(new MultiPopUpItem { MsgCategory = NorenConstants.GetDescription(category), PopupMsg = message });
        }
        /// <summary>
        /// The window closes on every path, including when CurrentScrip is null or no market-watch
        /// item matches; in those cases no order page opens.
        /// </summary>
        public void PlaceRecommendedOrder()
        {
            if (CurrentScrip != null)
            {
                // The key is the exchange segment and trading symbol joined by
                // UFTConstants.KeySeparator; a null lookup result skips all order pages.
                UFT_Stores.MarketWatchItem mwItem = ScripsStore.GetByExchTrdSymKey
                    (CurrentScrip.ExchSeg + UFTConstants.KeySeparator + CurrentScrip.TradingSymbol);


                if (CurrentScrip.ShouldSerializeTransType())
                {
                    // TransType "I" gives buy and any other present value gives sell; when
                    // ShouldSerializeTransType is false the side stays as it was.
                    this.IsBUY = CurrentScrip.TransType == "I" ? true : false;
                }

                if (mwItem != null)
                {
                    // Profit and stop prices both present open the BO page with the recommended,
                    // profit and stop prices. A stop price alone opens the CO page. Otherwise,
                    // including a profit price without a stop, the regular page opens with just
                    // the recommended price. Each price goes through GetDoubleValue first.
                    if (CurrentScrip.ShouldSerializeProfitPrice() && CurrentScrip.ShouldSerializeStopPrice())
                    {
                        UFT_Invoker.InvokeBOOrderPage(mwItem, IsBUY, MilaBex.UFT_Convertor.GetDoubleValue(CurrentScrip.RecoPrice), 
                            MilaBex.UFT_Convertor.GetDoubleValue(CurrentScrip.ProfitPrice), MilaBex.UFT_Convertor.GetDoubleValue(CurrentScrip.StopPrice));
                    }
                    else if (CurrentScrip.ShouldSerializeStopPrice())
                    {
                        UFT_Invoker.InvokeCOOrderPage(mwItem, IsBUY, MilaBex.UFT_Convertor.GetDoubleValue(CurrentScrip.RecoPrice), MilaBex.UFT_Convertor.GetDoubleValue(CurrentScrip.StopPrice));
                    }
                    else
                    {
                        UFT_Invoker.InvokeOrderPage1(mwItem, IsBUY, false, MilaBex.UFT_Convertor.GetDoubleValue(CurrentScrip.RecoPrice), null);
                    }
                }

            }
            CloseWindow();
        }
        private void OnClose()
        {
            CloseWindow();
        }

        private void ClearPopupList()
        {
            ClearMessages();
        }
        /// <summary>
        /// Bound to cmdPlaceOrder, so the button and a direct call to PlaceRecommendedOrder behave
        /// the same.
        /// </summary>
        private void PlaceOrder()
        {
            PlaceRecommendedOrder();
        }
    }
}
