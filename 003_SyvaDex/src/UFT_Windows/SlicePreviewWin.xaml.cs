/*
 * Builds the rows shown in a slice-order preview grid and passes them to the window's view model.
 * A SlicePreviewItem is built from a line item, its market-watch entry, and either an algo
 * executor status or place-order parameters. It copies exchange, price type, duration, price,
 * quantity, product code and remarks into properties that raise change notifications, and converts
 * price and quantity for display using the scrip's data. SlicePreviewWin creates its view model
 * and registers its grid with the layout manager when it is constructed. When shown, it imports a
 * list of items if one is passed as the first parameter.
 */
using NorenBluApi;
using SyreVex;
using NorenRTD;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;

namespace SyvaDex.UFT_Windows
{
    /// <summary>
    /// Each setter returns early on an equal value (ordinal for strings), so PropertyChanged fires
    /// only when a value really changes.
    /// </summary>
    public sealed class SlicePreviewItem : ObservableObject
    {
        private string _BluId;
        /// <summary>
        /// Auto-generated public property for 'BluId'.
        /// </summary>
        public string bluId
        {
            get
            {
                return _BluId;
            }

            set
            {
                if (String.Equals(_BluId, value, StringComparison.Ordinal))
                    return;
                _BluId = value;
                OnPropertyChanged("bluId");
            }
        }
        private MarketWatchItem _mwItem;
        /// <summary>
        /// Auto-generated public property for 'mwItem'.
        /// </summary>
        public MarketWatchItem mwItem
        {
            get
            {
                return _mwItem;
            }

            set
            {
                if (object.Equals(_mwItem, value))
                    return;
                _mwItem = value;
                OnPropertyChanged("mwItem");
            }
        }

        /// <summary>
        /// Starts at 1. The constructor sets 1 for the three buy transaction types and -1 for any
        /// other type, so the value works as a buy/other sign.
        /// </summary>
        private int _TransTypeCode = 1;
        public int TransTypeCode
        {
            get
            {
                return _TransTypeCode;
            }

            set
            {
                if (_TransTypeCode == value)
                    return;
                _TransTypeCode = value;
                OnPropertyChanged("TransTypeCode");
            }
        }

        private string _strExch;
        public string strExch
        {
            get
            {
                return _strExch;
            }

            set
            {
                if (String.Equals(_strExch, value, StringComparison.Ordinal))
                    return;
                _strExch = value;
                OnPropertyChanged("strExch");
            }
        }
        private string _strSymbol;
        public string strSymbol
        {
            get
            {
                return _strSymbol;
            }

            set
            {
                if (String.Equals(_strSymbol, value, StringComparison.Ordinal))
                    return;
                _strSymbol = value;
                OnPropertyChanged("strSymbol");
            }
        }
        /// <summary>
        /// QtyToPlace, DiscQty and OrdPrice hold display text produced by the converter's result
        /// plus ToString, not raw quantities or paisa.
        /// </summary>
        private string _QtyToPlace;
        public string QtyToPlace
        {
            get
            {
                return _QtyToPlace;
            }

            set
            {
                if (String.Equals(_QtyToPlace, value, StringComparison.Ordinal))
                    return;
                _QtyToPlace = value;
                OnPropertyChanged("QtyToPlace");
            }
        }
        private string _DiscQty;
        public string DiscQty
        {
            get
            {
                return _DiscQty;
            }

            set
            {
                if (String.Equals(_DiscQty, value, StringComparison.Ordinal))
                    return;
                _DiscQty = value;
                OnPropertyChanged("DiscQty");
            }
        }
        private string _OrdPrice;
        public string OrdPrice
        {
            get
            {
                return _OrdPrice;
            }

            set
            {
                if (String.Equals(_OrdPrice, value, StringComparison.Ordinal))
                    return;
                _OrdPrice = value;
                OnPropertyChanged("OrdPrice");
            }
        }
        private string _strSelOrdType;
        public string strSelOrdType
        {
            get
            {
                return _strSelOrdType;
            }

            set
            {
                if (String.Equals(_strSelOrdType, value, StringComparison.Ordinal))
                    return;
                _strSelOrdType = value;
                OnPropertyChanged("strSelOrdType");
            }
        }
        private string _strDuration;
        public string strDuration
        {
            get
            {
                return _strDuration;
            }

            set
            {
                if (String.Equals(_strDuration, value, StringComparison.Ordinal))
                    return;
                _strDuration = value;
                OnPropertyChanged("strDuration");
            }
        }

        private string _strAcID;
        public string strAcID
        {
            get
            {
                return _strAcID;
            }

            set
            {
                if (String.Equals(_strAcID, value, StringComparison.Ordinal))
                    return;
                _strAcID = value;
                OnPropertyChanged("strAcID");
            }
        }
        private string _strPcode;
        public string strPcode
        {
            get
            {
                return _strPcode;
            }

            set
            {
                if (String.Equals(_strPcode, value, StringComparison.Ordinal))
                    return;
                _strPcode = value;
                OnPropertyChanged("strPcode");
            }
        }
        private string _strRemarks;
        public string strRemarks
        {
            get
            {
                return _strRemarks;
            }

            set
            {
                if (string.Equals(_strRemarks, value, StringComparison.Ordinal))
                    return;
                _strRemarks = value;
                OnPropertyChanged("strRemarks");
            }
        }
        private string _strTrans;
        public string strTrans
        {
            get
            {
                return _strTrans;
            }

            set
            {
                if (string.Equals(_strTrans, value, StringComparison.Ordinal))
                    return;
                _strTrans = value;
                OnPropertyChanged("strTrans");
            }
        }

        /// <summary>
        /// The algo status, when present, takes precedence over the place-order parameters, which
        /// are read only when algoStatus is null.
        /// </summary>
        public SlicePreviewItem(mulPlaceLineItem mulPlaceLinePrms, MarketWatchItem curMwItem, PlaceOrderParams _PlaceOrderParams, AlgoExecutorStatus algoStatus, string strRemark)
        {
            // With a null market-watch entry the constructor stops here and every property keeps
            // its default: strings are null and TransTypeCode is 1.
            if (curMwItem is null)
                return;

            this.bluId = mulPlaceLinePrms.bluId;
            this.mwItem = curMwItem;

            // This value is provisional, because both branches below overwrite strSelOrdType.
            this.strSelOrdType = mulPlaceLinePrms.strSelOrdType;

            // scripData must come from mwItem after it is assigned, because both branches use it
            // to convert price and quantity.
            ScripData scripData = mwItem.ScripInfo;
            this.strSymbol = mwItem.Trading_Symbol;
            this.strAcID = mulPlaceLinePrms.lineItem.AccId;

            this.strTrans = mulPlaceLinePrms.lineItem.TransType;

            if (algoStatus is not null)
            {
                this.strExch = algoStatus.ExchSeg;
                this.strSelOrdType = algoStatus.PriceType;
                this.strDuration = algoStatus.OrdDuration;

                this.OrdPrice = GeneralConvertor.ConvertPaisaToRupees(algoStatus.PriceToFill, scripData).ToString();
                this.QtyToPlace = GeneralConvertor.GetDisplayQty(algoStatus.QtyToFill, scripData).ToString();

                // FirstOrDefault picks the first product type listed for this exchange in regular
                // mode for the account, or null if the list is empty. In this branch DiscQty is
                // never set and the strRemark argument is ignored.
                this.strPcode = NorenStores.userData.GetProductTypes(this.strExch, UFTConstants.OrderMode.Regular, false, false, false, mulPlaceLinePrms.lineItem.AccId).FirstOrDefault();
                this.strRemarks = String.Empty;
            }
            else
            {
                this.strExch = _PlaceOrderParams.ExchSeg;
                this.strSelOrdType = _PlaceOrderParams.PriceType;
                this.strDuration = _PlaceOrderParams.OrdDuration;

                // PriceToFill is held in paisa and is turned into rupees using the scrip data
                // before it becomes display text.
                this.OrdPrice = GeneralConvertor.ConvertPaisaToRupees(_PlaceOrderParams.PriceToFill, scripData).ToString();
                this.QtyToPlace = GeneralConvertor.GetDisplayQty(_PlaceOrderParams.QtyToFill, scripData).ToString();
                this.DiscQty = GeneralConvertor.GetDisplayQty(_PlaceOrderParams.DiscQty, scripData).ToString();

                // Here the product code is taken directly from ParticId rather than looked up from
                // the user's product types.
                this.strPcode = _PlaceOrderParams.ParticId;
                this.strRemarks = strRemark;
            }


            // The code is derived from the line item's own TransType, not from the algo status or
            // the order parameters.
            switch (mulPlaceLinePrms.lineItem.TransType)
            {
                case UFTConstants.orderType_Buy:
                case UFTConstants.orderType_BStBuy:
                case UFTConstants.orderType_BPCBuy:
                    this.TransTypeCode = 1;

                    break;
                default:
                    this.TransTypeCode = -1;
                    break;
            }

        }
    }
    /// <summary>
    /// Interaction logic for SlicePreviewWin.xaml
    /// </summary>
    public sealed partial class SlicePreviewWin : WindowBase
    {

        /// <summary>
        /// This field keeps the same instance that is set as DataContext, so that OnShowWindow
        /// feeds data to the object the XAML binds to.
        /// </summary>
        SlicePreViewVmodel vmodel;

        public SlicePreviewWin()
        {
            this.InitializeComponent();
            this.DataContext = vmodel = new SlicePreViewVmodel();

            // Registering under the slice-preview layout key lets the layout manager save and
            // restore this grid's layout.
            LayoutManager.Register(UFTConstants.SliceOrderPrvGrdLayout, this.GrdPrevOrders); // register grid to layout manager
        }

        public override void OnShowWindow(object[] prms)
        {
            if (prms is not null)
            {
                // Only the first parameter is checked. If it is not a List<SlicePreviewItem>,
                // nothing is imported and the view model keeps whatever data it had.
                if (prms[0] is List<SlicePreviewItem> PlaceData)
                {
                    this.vmodel.importData(PlaceData);
                }
            }

            // The base call runs after the import, so the data is in the view model before the
            // base show logic runs.
            base.OnShowWindow(prms);

        }
    }
}
