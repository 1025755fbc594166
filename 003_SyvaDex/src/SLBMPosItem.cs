/*
 * Holds one SLBM position row as a bindable object. The message constructor looks up the matching
 * market-watch item through ScripsStore by exchange segment and trading symbol, then copies
 * identifiers, quantities and converted amounts from a GetSlbmPositions message. The amounts and
 * the product string are converted using the matched scrip's info, and PreciPoints is copied from
 * it, so the lookup has to succeed before any field is filled. Every property setter compares the
 * new value with the stored one and raises OnPropertyChanged only when they differ, so assigning
 * the same value again raises nothing.
 */
using System;

using MilaBex;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Derives from ObservableObject. Every setter below calls its OnPropertyChanged with nameof of
    /// its own property, so a rename keeps the notification name in step.
    /// </summary>
    public sealed class SLBMPosItem : ObservableObject
    {
        /// <summary>
        /// Scrip info of the matched market-watch item, set by the message constructor once the
        /// lookup succeeds; it stays null when the lookup fails.
        /// </summary>
        private ScripData? mwScrip;

        /// <summary>
        /// Leaves every field at its default: null strings, zero numbers, and a null mwItem and
        /// mwScrip, with no lookup or conversion done.
        /// </summary>
        public SLBMPosItem() { }

        /// <summary>
        /// Builds a row from a positions message. If no market-watch item matches the message's
        /// ExchSeg and TradingSymbol, the constructor returns early and the instance keeps its
        /// default values, such as a null AcctId and zero quantities.
        /// </summary>
        public SLBMPosItem(OmsProtos.GetSlbmPositions bm)
        {
            // A new instance has mwItem null, so this lookup runs on every call of this
            // constructor. When it finds an item, assigning it through the property raises
            // OnPropertyChanged for mwItem.
            if (mwItem == null)
            {
                mwItem = ScripsStore.GetByTradingSymbol(bm.ExchSeg, bm.TradingSymbol);
            }
            // Early exit when nothing matched. Every later step reads mwItem.ScripInfo, so none of
            // them may run without an item.
            if (mwItem == null)
            {
                return;
            }
            if (mwItem != null)
            {
                mwScrip = mwItem.ScripInfo;
            }

            // Identifiers are copied as received. Each non-null value raises a change
            // notification, because the backing fields start out null.
            AcctId = bm.AcctId;
            ExchSeg = bm.ExchSeg;
            // Product is not copied raw: ExchProd_Data.ConvertProduct maps the message's product
            // into the UFTDataForm.Grid form.
            Product = ExchProd_Data.ConvertProduct(bm.Product, NorenConstants.UFTDataForm.Grid);
            Token = bm.Token;

            // The Open, Day and Cf quantity groups are copied unchanged as long values. A zero
            // from the message raises no event, because the backing fields already hold zero.
            OpenLendQty = bm.OpenLendQty;
            OpenBorrowQty = bm.OpenBorrowQty;
            OpenRepayQty = bm.OpenRepayQty;
            OpenRecallQty = bm.OpenRecallQty;

            DayLendQty = bm.DayLendQty;
            DayBorrowQty = bm.DayBorrowQty;
            DayRepayQty = bm.DayRepayQty;
            DayRecallQty = bm.DayRecallQty;

            CfLendQty = bm.CfLendQty;
            CfBorrowQty = bm.CfBorrowQty;

            // Each amount goes through PriceConvertor.ConvertPaisaToRupeesForAmount with the
            // matched scrip's info, so the stored doubles depend on that scrip as well as on the
            // raw message value. The same ScripInfo is passed for all ten amounts.
            OpenLendAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.OpenLendAmt, mwItem.ScripInfo);
            OpenBorrowAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.OpenBorrowAmt, mwItem.ScripInfo);
            OpenRepayAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.OpenRepayAmt, mwItem.ScripInfo);
            OpenRecallAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.OpenRecallAmt, mwItem.ScripInfo);

            DayLendAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.DayLendAmt, mwItem.ScripInfo);
            DayBorrowAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.DayBorrowAmt, mwItem.ScripInfo);
            DayRepayAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.DayRepayAmt, mwItem.ScripInfo);
            DayRecallAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.DayRecallAmt, mwItem.ScripInfo);

            CfLendAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.CfLendAmt, mwItem.ScripInfo);
            CfBorrowAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(bm.CfBorrowAmt, mwItem.ScripInfo);

            // The remaining identifiers are copied as received; the message's Region field is
            // stored in RegionId.
            UserId = bm.UserId;
            TradingSymbol = bm.TradingSymbol;
            BrokerId = bm.BrokerId;
            InstrumentName = bm.InstrumentName;
            RegionId = bm.Region;

            // PreciPoints comes from the matched scrip, not from the message.
            PreciPoints = mwItem.ScripInfo.PreciPoints;
        }

        //AcctId
        private string? _AcctId;
        public string? AcctId
        {
            get => _AcctId;
            set
            {
                // String properties compare ordinally, so a change of case alone counts as a
                // change. For example, "abc" replacing "ABC" raises OnPropertyChanged, while null
                // replacing null, or "abc" replacing "abc", does not.
                if (string.Equals(_AcctId, value, StringComparison.Ordinal))
                    return;
                _AcctId = value;
                OnPropertyChanged(nameof(AcctId));
            }
        }


        //ExchSeg
        private string? _ExchSeg;
        public string? ExchSeg
        {
            get => _ExchSeg;
            set
            {
                if (string.Equals(_ExchSeg, value, StringComparison.Ordinal))
                    return;
                _ExchSeg = value;
                OnPropertyChanged(nameof(ExchSeg));
            }
        }

        //Product
        private string? _Product;
        public string? Product
        {
            get => _Product;
            set
            {
                if (string.Equals(_Product, value, StringComparison.Ordinal))
                    return;
                _Product = value;
                OnPropertyChanged(nameof(Product));
            }
        }

        //Token
        private string? _Token;
        public string? Token
        {
            get => _Token;
            set
            {
                if (string.Equals(_Token, value, StringComparison.Ordinal))
                    return;
                _Token = value;
                OnPropertyChanged(nameof(Token));
            }
        }

        //OpenLendQty
        private long _OpenLendQty;
        public long OpenLendQty
        {
            get => _OpenLendQty;
            set
            {
                // Quantity setters use plain equality. Setting OpenLendQty to 5 when it already
                // holds 5 returns before any event; setting it to 6 stores 6 and notifies once.
                if (_OpenLendQty == value)
                    return;
                _OpenLendQty = value;
                OnPropertyChanged(nameof(OpenLendQty));
            }
        }

        //OpenBorrowQty
        private long _OpenBorrowQty;
        public long OpenBorrowQty
        {
            get => _OpenBorrowQty;
            set
            {
                if (_OpenBorrowQty == value)
                    return;
                _OpenBorrowQty = value;
                OnPropertyChanged(nameof(OpenBorrowQty));
            }
        }

        //OpenRepayQty
        private long _OpenRepayQty;
        public long OpenRepayQty
        {
            get => _OpenRepayQty;
            set
            {
                if (_OpenRepayQty == value)
                    return;
                _OpenRepayQty = value;
                OnPropertyChanged(nameof(OpenRepayQty));
            }
        }

        //OpenRecallQty
        private long _OpenRecallQty;
        public long OpenRecallQty
        {
            get => _OpenRecallQty;
            set
            {
                if (_OpenRecallQty == value)
                    return;
                _OpenRecallQty = value;
                OnPropertyChanged(nameof(OpenRecallQty));
            }
        }

        //DayLendQty
        private long _DayLendQty;
        public long DayLendQty
        {
            get => _DayLendQty;
            set
            {
                if (_DayLendQty == value)
                    return;
                _DayLendQty = value;
                OnPropertyChanged(nameof(DayLendQty));
            }
        }

        //DayBorrowQty
        private long _DayBorrowQty;
        public long DayBorrowQty
        {
            get => _DayBorrowQty;
            set
            {
                if (_DayBorrowQty == value)
                    return;
                _DayBorrowQty = value;
                OnPropertyChanged(nameof(DayBorrowQty));
            }
        }

        //DayRepayQty
        private long _DayRepayQty;
        public long DayRepayQty
        {
            get => _DayRepayQty;
            set
            {
                if (_DayRepayQty == value)
                    return;
                _DayRepayQty = value;
                OnPropertyChanged(nameof(DayRepayQty));
            }
        }

        //DayRecallQty
        private long _DayRecallQty;
        public long DayRecallQty
        {
            get => _DayRecallQty;
            set
            {
                if (_DayRecallQty == value)
                    return;
                _DayRecallQty = value;
                OnPropertyChanged(nameof(DayRecallQty));
            }
        }

        //CfLendQty
        private long _CfLendQty;
        public long CfLendQty
        {
            get => _CfLendQty;
            set
            {
                if (_CfLendQty == value)
                    return;
                _CfLendQty = value;
                OnPropertyChanged(nameof(CfLendQty));
            }
        }

        //CfBorrowQty
        private long _CfBorrowQty;
        public long CfBorrowQty
        {
            get => _CfBorrowQty;
            set
            {
                if (_CfBorrowQty == value)
                    return;
                _CfBorrowQty = value;
                OnPropertyChanged(nameof(CfBorrowQty));
            }
        }

        //OpenLendAmt
        private double _OpenLendAmt;
        public double OpenLendAmt
        {
            get => _OpenLendAmt;
            set
            {
                // Amount setters compare doubles with ==. As a result, 0.0 and -0.0 count as equal
                // and raise nothing, while NaN never equals itself and so raises the event on
                // every assignment.
                if (_OpenLendAmt == value)
                    return;
                _OpenLendAmt = value;
                OnPropertyChanged(nameof(OpenLendAmt));
            }
        }

        //OpenBorrowAmt
        private double _OpenBorrowAmt;
        public double OpenBorrowAmt
        {
            get => _OpenBorrowAmt;
            set
            {
                if (_OpenBorrowAmt == value)
                    return;
                _OpenBorrowAmt = value;
                OnPropertyChanged(nameof(OpenBorrowAmt));
            }
        }

        //OpenRepayAmt
        private double _OpenRepayAmt;
        public double OpenRepayAmt
        {
            get => _OpenRepayAmt;
            set
            {
                if (_OpenRepayAmt == value)
                    return;
                _OpenRepayAmt = value;
                OnPropertyChanged(nameof(OpenRepayAmt));
            }
        }

        //OpenRecallAmt
        private double _OpenRecallAmt;
        public double OpenRecallAmt
        {
            get => _OpenRecallAmt;
            set
            {
                if (_OpenRecallAmt == value)
                    return;
                _OpenRecallAmt = value;
                OnPropertyChanged(nameof(OpenRecallAmt));
            }
        }

        //DayLendAmt
        private double _DayLendAmt;
        public double DayLendAmt
        {
            get => _DayLendAmt;
            set
            {
                if (_DayLendAmt == value)
                    return;
                _DayLendAmt = value;
                OnPropertyChanged(nameof(DayLendAmt));
            }
        }

        //DayBorrowAmt
        private double _DayBorrowAmt;
        public double DayBorrowAmt
        {
            get => _DayBorrowAmt;
            set
            {
                if (_DayBorrowAmt == value)
                    return;
                _DayBorrowAmt = value;
                OnPropertyChanged(nameof(DayBorrowAmt));
            }
        }

        //DayRepayAmt
        private double _DayRepayAmt;
        public double DayRepayAmt
        {
            get => _DayRepayAmt;
            set
            {
                if (_DayRepayAmt == value)
                    return;
                _DayRepayAmt = value;
                OnPropertyChanged(nameof(DayRepayAmt));
            }
        }

        //DayRecallAmt
        private double _DayRecallAmt;
        public double DayRecallAmt
        {
            get => _DayRecallAmt;
            set
            {
                if (_DayRecallAmt == value)
                    return;
                _DayRecallAmt = value;
                OnPropertyChanged(nameof(DayRecallAmt));
            }
        }

        //CfLendAmt
        private double _CfLendAmt;
        public double CfLendAmt
        {
            get => _CfLendAmt;
            set
            {
                if (_CfLendAmt == value)
                    return;
                _CfLendAmt = value;
                OnPropertyChanged(nameof(CfLendAmt));
            }
        }

        //CfBorrowAmt
        private double _CfBorrowAmt;
        public double CfBorrowAmt
        {
            get => _CfBorrowAmt;
            set
            {
                if (_CfBorrowAmt == value)
                    return;
                _CfBorrowAmt = value;
                OnPropertyChanged(nameof(CfBorrowAmt));
            }
        }

        //UserId
        private string? _UserId;
        public string? UserId
        {
            get => _UserId;
            set
            {
                if (string.Equals(_UserId, value, StringComparison.Ordinal))
                    return;
                _UserId = value;
                OnPropertyChanged(nameof(UserId));
            }
        }

        //TradingSymbol
        private string? _TradingSymbol;
        public string? TradingSymbol
        {
            get => _TradingSymbol;
            set
            {
                if (string.Equals(_TradingSymbol, value, StringComparison.Ordinal))
                    return;
                _TradingSymbol = value;
                OnPropertyChanged(nameof(TradingSymbol));
            }
        }

        //BrokerId
        private string? _BrokerId;
        public string? BrokerId
        {
            get => _BrokerId;
            set
            {
                if (string.Equals(_BrokerId, value, StringComparison.Ordinal))
                    return;
                _BrokerId = value;
                OnPropertyChanged(nameof(BrokerId));
            }
        }

        //InstrumentName
        private string? _InstrumentName;
        public string? InstrumentName
        {
            get => _InstrumentName;
            set
            {
                if (string.Equals(_InstrumentName, value, StringComparison.Ordinal))
                    return;
                _InstrumentName = value;
                OnPropertyChanged(nameof(InstrumentName));
            }
        }

        //RegionId
        private string? _RegionId;
        public string? RegionId
        {
            get => _RegionId;
            set
            {
                if (string.Equals(_RegionId, value, StringComparison.Ordinal))
                    return;
                _RegionId = value;
                OnPropertyChanged(nameof(RegionId));
            }
        }

        //mwItem
        private UFT_Stores.MarketWatchItem? _mwItem;
        /// <summary>
        /// Holds the market-watch item found by the constructor. The setter is public, so replacing
        /// the item later notifies mwItem listeners but does not recompute the amounts, Product or
        /// PreciPoints, which were derived from the item once.
        /// </summary>
        public UFT_Stores.MarketWatchItem? mwItem
        {
            get => _mwItem;
            set
            {
                // Object.Equals treats two nulls as equal and otherwise defers to the item's own
                // Equals.
                if (Object.Equals(_mwItem, value))
                    return;
                _mwItem = value;
                OnPropertyChanged(nameof(mwItem));
            }
        }

        //PreciPoints
        private int _PreciPoints;
        /// <summary>
        /// Copied once from the scrip in the message constructor. It stays zero when the lookup
        /// fails or when the parameterless constructor is used.
        /// </summary>
        public int PreciPoints
        {
            get => _PreciPoints;
            set
            {
                if (_PreciPoints == value)
                    return;
                _PreciPoints = value;
                OnPropertyChanged(nameof(PreciPoints));
            }
        }
    }
}
