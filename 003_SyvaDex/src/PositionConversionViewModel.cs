/*
 * Runs a dialog that converts all or part of an open position from its current product to another
 * one. SetWindow must come first, because SetTrnsData writes to the window's quantity box and
 * GetPositionConv uses the window as owner of its message boxes. SetTrnsData reads the position
 * and derives several things from its net quantity: the side, the Day and Cf amounts that can be
 * converted, the message flag and the default conversion type. It then offers every product type
 * for the exchange except the position's own. The convert command runs GetPositionConv, which
 * validates StrSelectedQty, sends an OraProductConversion through OrderBroker and closes the
 * window. OnResponse handles the acknowledgement later, on the UI thread.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class PositionConversionViewModel : BaseWinViewModel
    {

        /// <summary>
        /// Set by SetWindow and dereferenced without a null check by SetTrnsData and by
        /// GetPositionConv, so it must be assigned before either runs.
        /// </summary>
        private PositionConversion mPositionConversionView;
        private System.Windows.Input.ICommand _cmdClickPosConvert;
        /// <summary>
        /// Position being converted, set at the start of SetTrnsData; GetPositionConv and both
        /// combo handlers read its members without a null check.
        /// </summary>
        private PositionsItem _CurrentPositon;
        /// <summary>
        /// Sent as OraProductConversion.MsgFlag. SetTrnsData uses 1 for buy-side Day, 2 for
        /// buy-side Cf, 3 for sell-side Day and 4 for sell-side Cf conversions.
        /// </summary>
        private int _MsgFlag;
        /// <summary>
        /// Upper limit for the conversion, kept as text; GetPositionConv parses it with long.Parse
        /// and compares StrSelectedQty against it.
        /// </summary>
        private string _Quantity;
        private string _SelectedQty;
        private string _DayBuyQty;
        private string _DaySellQty;
        private string _CFBuyQty;
        private string _CFSellQty;
        private string _PosConvStatus;
        private ObservableCollection<string> _ProdList;
        private List<string> _prodNames;
        private string _SelectedProduct;
        private List<string> _ConversionType;
        private string _selectedConversionType;
        private bool _isConversionTypeEnabled = true;
        private bool _isSell = false;
        /// <summary>
        /// Starts with the same value SetTrnsData assigns for users that are not SBO users.
        /// </summary>
        private string _custFirm = C47.E67(6989);
    

        /// <summary>
        /// The two keys added here are the same ones SetTrnsData and the combo handlers compare
        /// SelectedConversionType with, so they must stay in step.
        /// </summary>
        public PositionConversionViewModel()
        {
            ConversionType = new List<string>();
            ConversionType.Add(C47.E67(16778));
            ConversionType.Add(C47.E67(16892));
            ProdList = new ObservableCollection<string>();
            cmdClickPosConvert = new RelayCommand(OnClickPosConvert);

        }

        public System.Windows.Input.ICommand cmdClickPosConvert
        {
            get { return _cmdClickPosConvert; }
            set
            {
                if (Equals(_cmdClickPosConvert, value)) return;
                _cmdClickPosConvert = value;
                NotifyPropertyChanged(C47.E67(14318));
            }
        }


        public PositionsItem CurrentPositon
        {
            get { return _CurrentPositon; }
            set
            {
                if (Equals(_CurrentPositon, value)) return;
                _CurrentPositon = value;
                NotifyPropertyChanged(C47.E67(16784));
            }
        }

        public string CustFirm
        {
            get { return _custFirm; }
            set
            {
                if (string.Equals(_custFirm, value, StringComparison.Ordinal)) return;
                _custFirm = value;
                NotifyPropertyChanged(C47.E67(16650));
            }
        }

        public int MsgFlag
        {
            get { return _MsgFlag; }
            set
            {
                if (_MsgFlag == value) return;
                _MsgFlag = value;
                NotifyPropertyChanged(C47.E67(16658));
            }
        }

        public string StrQuantity
        {
            get { return _Quantity; }
            set
            {
                if (string.Equals(_Quantity, value, StringComparison.Ordinal)) return;
                _Quantity = value;
                NotifyPropertyChanged(C47.E67(16781));
            }
        }

        public string StrSelectedQty
        {
            get { return _SelectedQty; }
            set
            {
                if (string.Equals(_SelectedQty, value, StringComparison.Ordinal)) return;
                _SelectedQty = value;
                NotifyPropertyChanged(C47.E67(16795));
            }
        }

        public string StrDayBuyQty
        {
            get { return _DayBuyQty; }
            set
            {
                if (string.Equals(_DayBuyQty, value, StringComparison.Ordinal)) return;
                _DayBuyQty = value;
                NotifyPropertyChanged(C47.E67(16681));
            }
        }

        public string StrDaySellQty
        {
            get { return _DaySellQty; }
            set
            {
                if (string.Equals(_DaySellQty, value, StringComparison.Ordinal)) return;
                _DaySellQty = value;
                NotifyPropertyChanged(C47.E67(16686));
            }
        }

        public string StrCFBuyQty
        {
            get { return _CFBuyQty; }
            set
            {
                if (string.Equals(_CFBuyQty, value, StringComparison.Ordinal)) return;
                _CFBuyQty = value;
                NotifyPropertyChanged(C47.E67(16801));
            }
        }

        public string StrCFSellQty
        {
            get { return _CFSellQty; }
            set
            {
                if (string.Equals(_CFSellQty, value, StringComparison.Ordinal)) return;
                _CFSellQty = value;
                NotifyPropertyChanged(C47.E67(16674));
            }
        }

        public string PosConvStatus
        {
            get { return _PosConvStatus; }
            set
            {
                if (string.Equals(_PosConvStatus, value, StringComparison.Ordinal)) return;
                _PosConvStatus = value;
                NotifyPropertyChanged(C47.E67(16682));
            }
        }
        public ObservableCollection<string> ProdList
        {
            get { return _ProdList; }
            set
            {
                if (Equals(_ProdList, value)) return;
                _ProdList = value;
                NotifyPropertyChanged(C47.E67(16649));
            }
        }

        public List<string> _prodlist
        {
            get { return _prodNames; }
            set
            {
                if (Equals(_prodNames, value)) return;
                _prodNames = value;
                NotifyPropertyChanged(C47.E67(14320));
            }
        }

        public string SelectedProduct
        {
            get { return _SelectedProduct; }
            set
            {
                if (string.Equals(_SelectedProduct, value, StringComparison.Ordinal)) return;
                _SelectedProduct = value;
                NotifyPropertyChanged(C47.E67(16648));
            }
        }
        public List<string> ConversionType
        {
            get { return _ConversionType; }
            set
            {
                if (Equals(_ConversionType, value)) return;
                _ConversionType = value;
                NotifyPropertyChanged(C47.E67(16993));
            }
        }

        /// <summary>
        /// Private backing for SelectedConversionType. SetTrnsData writes here directly, and the
        /// view picks up the change from the empty-name notification at the end of that method.
        /// </summary>
        private string ActiveConversionType
        {
            get { return _selectedConversionType; }
            set
            {
                if (string.Equals(_selectedConversionType, value, StringComparison.Ordinal)) return;
                _selectedConversionType = value;
                NotifyPropertyChanged(C47.E67(16775));
                NotifyPropertyChanged("ActiveConversionType");
            }
        }

        /// <summary>
        /// The setter compares through the getter and assigns through ActiveConversionType. It then
        /// raises an empty-name notification, which WPF bindings treat as every property having
        /// changed.
        /// </summary>
        public string SelectedConversionType
        {
            get { return ActiveConversionType; }
            set
            {
                if (string.Equals(SelectedConversionType, value, StringComparison.Ordinal)) return;
                ActiveConversionType = value;
                NotifyPropertyChanged(string.Empty);
                NotifyPropertyChanged(C47.E67(16775));
            }
        }

        public bool IsConversionTypeEnabled
        {
            get { return _isConversionTypeEnabled; }
            set
            {
                if (_isConversionTypeEnabled == value) return;
                _isConversionTypeEnabled = value;
                NotifyPropertyChanged(C47.E67(16677));
            }
        }

        /// <summary>
        /// Private backing for IsSell, written by SetTrnsData when it picks the side from the net
        /// quantity.
        /// </summary>
        private bool SellSide
        {
            get { return _isSell; }
            set
            {
                if (_isSell == value) return;
                _isSell = value;
                NotifyPropertyChanged(C47.E67(16683));
                NotifyPropertyChanged("SellSide");
            }
        }

        public bool IsSell
        {
            get { return SellSide; }
            set
            {
                if (IsSell == value) return;
                SellSide = value;
                NotifyPropertyChanged(string.Empty);
                NotifyPropertyChanged(C47.E67(16683));
            }
        }

        public void SetWindow(PositionConversion posConv)
        {
            mPositionConversionView = posConv;
        }

        /// <summary>
        /// Fills the dialog from a position. It returns 1 when the quantities and product list are
        /// ready, or 0 after a warning box when nothing can be converted or no other product
        /// exists. A nonzero net picks the side. Day and Cf amounts are each capped at the absolute
        /// net; a zero amount stays 0. When the net is zero, any DayBuyQty is used, otherwise any
        /// DaySellQty.
        /// </summary>
        public int SetTrnsData(PositionsItem data, bool isSBOUser)
        {
            long DayQty = 0;
            long CfQty = 0;

            CurrentPositon = data;

            PositionsItem pos = data;
            var qty = 0L;
            DayQty = 0;
            // Example: DayBuy 100, CfBuy 0, DaySell 70, CfSell 0 gives qty = 100 - 70 = 30, a
            // buy-side net.
            qty = (pos.DayBuyQty + pos.CfBuyQty) - (pos.DaySellQty + pos.CfSellQty);

            // Short net: only the sell quantities are considered, and each is capped at |qty|.
            if (qty < 0)
            {
                IsSell = true;
                // Example: CfSell 50 and DaySell 30 with qty -80 give CfQty 50 and DayQty 30,
                // since both fit within 80. CfSell 120 would be capped to 80.
                if (pos.CfSellQty <= Math.Abs(qty) && pos.CfSellQty != 0)
                    CfQty = pos.CfSellQty;
                else if (pos.CfSellQty > Math.Abs(qty))
                {
                    CfQty = Math.Abs(qty);
                }
                if (pos.DaySellQty <= Math.Abs(qty) && pos.DaySellQty != 0)
                    DayQty = pos.DaySellQty;
                else if (pos.DaySellQty > Math.Abs(qty))
                {
                    DayQty = Math.Abs(qty);
                }
                StrDaySellQty = DayQty.ToString();
                StrCFSellQty = CfQty.ToString();

                // With both amounts present the user may switch type, and the Day amount is the
                // default. With one amount the choice is locked to that type. If both are 0, no
                // quantity or flag is set here.
                if (CfQty != 0 && DayQty != 0)
                {
                    IsConversionTypeEnabled = true;
                    StrQuantity = StrDaySellQty;
                    StrSelectedQty = StrDaySellQty;
                    MsgFlag = 3;
                    ActiveConversionType = C47.E67(16778);
                }
                else if (DayQty != 0)
                {
                    IsConversionTypeEnabled = false;
                    StrQuantity = StrDaySellQty;
                    StrSelectedQty = StrDaySellQty;
                    MsgFlag = 3;
                    ActiveConversionType = C47.E67(16778);
                }
                else if (CfQty != 0)
                {
                    IsConversionTypeEnabled = false;
                    StrQuantity = StrCFSellQty;
                    StrSelectedQty = StrCFSellQty;
                    MsgFlag = 4;
                    ActiveConversionType = C47.E67(16892);
                }
            }
            else if (qty > 0)
            {
                IsSell = false;

                if (pos.CfBuyQty <= Math.Abs(qty) && pos.CfBuyQty != 0)
                    CfQty = pos.CfBuyQty;
                else if (pos.CfBuyQty > Math.Abs(qty))
                {
                    CfQty = Math.Abs(qty);
                }
                if (pos.DayBuyQty <= Math.Abs(qty) && pos.DayBuyQty != 0)
                    DayQty = pos.DayBuyQty;
                else if (pos.DayBuyQty > Math.Abs(qty))
                {
                    DayQty = Math.Abs(qty);
                }
                StrDayBuyQty = DayQty.ToString();
                StrCFBuyQty = CfQty.ToString();
                if (CfQty != 0 && DayQty != 0)
                {
                    IsConversionTypeEnabled = true;
                    StrQuantity = StrDayBuyQty;
                    StrSelectedQty = StrDayBuyQty;
                    MsgFlag = 1;
                    ActiveConversionType = C47.E67(16778);
                }
                else if (DayQty != 0)
                {
                    IsConversionTypeEnabled = false; ;
                    StrQuantity = StrDayBuyQty;
                    StrSelectedQty = StrDayBuyQty;
                    MsgFlag = 1;
                    ActiveConversionType = C47.E67(16778);
                }
                else if (CfQty != 0)
                {
                    IsConversionTypeEnabled = false;
                    StrQuantity = StrCFBuyQty;
                    StrSelectedQty = StrCFBuyQty;
                    MsgFlag = 2;
                    ActiveConversionType = C47.E67(16892);
                }
            }
            else if (pos.DayBuyQty != 0)
            {
                IsSell = false;
                IsConversionTypeEnabled = false;
                StrDayBuyQty = pos.DayBuyQty.ToString();
                StrQuantity = StrDayBuyQty;
                StrSelectedQty = StrDayBuyQty;
                MsgFlag = 1;
                ActiveConversionType = C47.E67(16778);
            }
            else if (pos.DaySellQty != 0)
            {
                IsSell = true;
                IsConversionTypeEnabled = false;
                StrDaySellQty = pos.DaySellQty.ToString();
                StrQuantity = StrDaySellQty;
                StrSelectedQty = StrDaySellQty;
                MsgFlag = 3;
                ActiveConversionType = C47.E67(16778);
            }
            else
            {
                // Nothing to convert: returns before the product list is touched, though
                // CurrentPositon has already been replaced.
                UFT_Helper.ShowMessageBox(null, C47.E67(6706), C47.E67(16814), NorenConstants.IconType.Warning);
                return 0;
            }

            // Gives the quantity box the instrument's details; passes null when the position has
            // no mwItem.
            mPositionConversionView.quantityEditBox.SetScripInfo(data.mwItem?.ScripInfo);
            if (isSBOUser)
                CustFirm = C47.E67(6982);
            else
                CustFirm = C47.E67(6989);

            // Fetches regular-mode product types for the position's exchange; _prodlist keeps the
            // raw list and ProdList is the bound copy.
            _prodlist = NorenStores.userData.GetProductTypes(data.mwItem?.Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
            ProdList.Clear();
            // Cleared before refilling so the combo cannot keep a product from the previous
            // position.
            SelectedProduct = null;
            foreach (string prod in _prodlist)
            {
                ProdList.Add(prod);
            }

            // The current product cannot be a target, so it is dropped; if it is not in the list,
            // Remove simply returns false.
            ProdList.Remove(pos.Product);
            if (ProdList.Count > 0)
            {
                // Defaults to the first remaining product, in the order the product types were
                // returned.
                SelectedProduct = ProdList[0];
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, C47.E67(6706), C47.E67(1121), NorenConstants.IconType.Warning);
                return 0;
            }

            // Refreshes every binding, including the conversion type and side fields set directly
            // above.
            NotifyPropertyChanged(string.Empty);
            // Clears any rejection reason left from an earlier request.
            PosConvStatus = null;
            return 1;
        }

        /// <summary>
        /// Select all: the whole position quantity is converted; clearing it empties the quantity.
        /// </summary>
        public void SelectAllRB_Checked()
        {
            StrSelectedQty = StrQuantity;
        }

        public void SelectAllRB_UnChecked()
        {
            StrSelectedQty = string.Empty;
        }

        /// <summary>
        /// Validates StrSelectedQty and, if it passes, builds and sends the conversion request. It
        /// does not wait for the result: the window closes right after sending, and the outcome
        /// arrives in OnResponse. Each failed check shows a warning and returns without sending.
        /// </summary>
        public void GetPositionConv()
        {
            OraProductConversion posConv;
            long qty = 0;
            string msg = string.Empty;
            string retVal;

            try
            {
                // Account restriction failures return silently here; any message comes from the
                // validator.
                if (!DataValidator.CheckAccountRestriction(CurrentPositon.AcctId, out retVal, true))
                    return;

                // Zero is refused, and the selection is reset to the full StrQuantity so the user
                // can try again.
                if (long.Parse(StrSelectedQty) == 0)
                {
                    msg = C47.E67(6724) + StrQuantity + C47.E67(6678);
                    UFT_Helper.ShowMessageBox(mPositionConversionView, C47.E67(6706), msg, NorenConstants.IconType.Warning);
                    StrSelectedQty = StrQuantity;
                    return;
                }
                // Example: StrQuantity "30" with StrSelectedQty "45" is refused and the field goes
                // back to "30".
                if (long.Parse(StrSelectedQty) > long.Parse(StrQuantity))
                {
                    msg = C47.E67(6737) + StrQuantity + C47.E67(6678);
                    UFT_Helper.ShowMessageBox(mPositionConversionView, C47.E67(6706), msg, NorenConstants.IconType.Warning);
                    StrSelectedQty = StrQuantity;
                    return;
                }
                // Final check of the entered amount against the instrument's rules, using the
                // quantity box and the window.
                if (!DataValidator.ValidateQty(StrSelectedQty.ToString(), CurrentPositon.mwItem.ScripInfo, mPositionConversionView.quantityEditBox, mPositionConversionView, C47.E67(16965)))
                    return;
            }
            catch
            {
                // Reached when any step above throws, for example long.Parse on empty or
                // non-numeric text or a missing position.
                UFT_Helper.ShowMessageBox(mPositionConversionView, C47.E67(6706), C47.E67(16705), NorenConstants.IconType.Warning);
                return;
            }

            // Parsed again outside the try; the checks above have already confirmed it parses.
            qty = long.Parse(StrSelectedQty);
            posConv = new OraProductConversion();
            if (CurrentPositon.mwItem != null)
                posConv.FillQty = MilaBex.UFT_Convertor.GetActualQty(qty, CurrentPositon.mwItem.ScripInfo);
            posConv.MsgFlag = MsgFlag;
            posConv.ExchSeg = CurrentPositon.mwItem?.Exchange;
            posConv.TradingSymbol = CurrentPositon.mwItem?.Trading_Symbol;
            // Both the old and the new product are converted to the exchange form before sending.
            posConv.PrevProduct = ExchProd_Data.ConvertProduct(CurrentPositon.Product, NorenConstants.UFTDataForm.Exch);
            posConv.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Exch);
            posConv.AcctId = CurrentPositon.AcctId;
            posConv.OrdSrc = C47.E67(16964);
            UFT_Helper.ShowLogMessage(C47.E67(5738) + CurrentPositon.Product + C47.E67(16743) + SelectedProduct + C47.E67(16960) + StrSelectedQty, string.Empty, NorenConstants.LogMsgType.Input);
            // OnResponse is the callback for this request.
            OrderBroker.SendPositionConversion(posConv, OnResponse, null);

            // Marks the positions view as having sent a conversion, then closes the dialog if it
            // is showing; OnResponse may therefore run after the window is closed.
            PositionsViewModel.IsConversionSent = true;
            if (NorenStores.NorenWindows.positionConversion?.IsVisible ?? false)
                NorenStores.NorenWindows.positionConversion.Close();
        }


        private void OnClickPosConvert()
        {
            GetPositionConv();
        }

        /// <summary>
        /// Sell-side handler. It reloads both quantity fields from the position's own DaySellQty or
        /// CfSellQty for the chosen type, without the cap to the net that SetTrnsData applies. Any
        /// other type leaves them unchanged.
        /// </summary>
        public void ProductComboChanged()
        {
            if (SelectedConversionType == C47.E67(16778))
            {
                StrQuantity = CurrentPositon.DaySellQty.ToString();
                StrSelectedQty = CurrentPositon.DaySellQty.ToString();
            }
            else if (SelectedConversionType == C47.E67(16892))
            {
                StrQuantity = CurrentPositon.CfSellQty.ToString();
                StrSelectedQty = CurrentPositon.CfSellQty.ToString();
            }
        }

        /// <summary>
        /// Buy-side counterpart of ProductComboChanged, using DayBuyQty or CfBuyQty.
        /// </summary>
        public void ProductComboChangedBuy()
        {
            if (SelectedConversionType == C47.E67(16778))
            {
                StrQuantity = CurrentPositon.DayBuyQty.ToString();
                StrSelectedQty = CurrentPositon.DayBuyQty.ToString();
            }
            else if (SelectedConversionType == C47.E67(16892))
            {
                StrQuantity = CurrentPositon.CfBuyQty.ToString();
                StrSelectedQty = CurrentPositon.CfBuyQty.ToString();
            }
        }

        /// <summary>
        /// Callback for SendPositionConversion. Only responses with bSucceeded false whose message
        /// is an Ack are handled; all others are ignored. The Ack's ReqStatus then chooses between
        /// closing the dialog and showing the rejection reason.
        /// </summary>
        public void OnResponse(IExtensible message, Boolean bSucceeded, byte[] byteData, byte[] mark)
        {
            // Dispatcher.Invoke runs the body on the UI thread and blocks the calling thread until
            // it finishes, because the body touches windows and bound properties.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!bSucceeded)
                {
                    if (!(message is Ack ack ))
                        return;

                    if (ack.ReqStatus == C47.E67(16817))
                    {
                        string ackMsg = C47.E67(16741);
                        UFT_Helper.ShowMessageBox(mPositionConversionView, C47.E67(16905), ackMsg, NorenConstants.IconType.Info);
                        UFT_Helper.ShowLogMessage(ackMsg, C47.E67(16955), NorenConstants.LogMsgType.Input);
                        // On this status the dialog closes and conversion is turned off in the
                        // positions view and, if it exists, the positions tree.
                        mPositionConversionView.Close();
                        NorenStores.positionsViewModel.IsPositionConvEnabled = false;
                        if (NorenStores.positionsTreeViewModel != null)
                            NorenStores.positionsTreeViewModel.IsPositionConvEnabled = false;
                    }
                    else if (ack.ReqStatus == C47.E67(16818))
                    {
                        // On this status the dialog stays open and the exchange's rejection reason
                        // is shown through PosConvStatus and written to the log.
                        PosConvStatus = ack.RejReason;
                        UFT_Helper.ShowLogMessage(C47.E67(6859) + ack.RejReason, C47.E67(16955), NorenConstants.LogMsgType.Input);
                    }
                }
            });
        }

    }
}
