/*
 * Holds one sub-line of a basket order as a bindable object: identifiers, quantities, prices,
 * fill, rejection and cancel figures, timestamps and state strings. Each value sits behind a
 * property that stores it and raises a change notification only when the new value differs from
 * the stored one. String properties compare ordinally, integer and bool properties use ==, and the
 * icon, scrip data and executor info use object.Equals. One icon is loaded once, when the type is
 * first initialised, and every instance starts with it. The three state strings start from
 * constants, so a new item already reports an in-progress state before any setter runs.
 */
using System;
using DevExpress.Mvvm;
using SyreVex;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Concurrent;


namespace SyvaDex.UFT_Stores
{
    public sealed partial class BluSubLineItem:ObservableObject
    {

        public System.Windows.Media.ImageSource BluUnderLineIcon
        {
            get { return bluUnderLineIcon; }
            // The static object.Equals returns true when both sides are null or the same
            // reference, and only then calls the instance Equals. So reassigning the shared
            // default icon, or null over null, returns early without raising an event.
            set { if (Equals(bluUnderLineIcon, value)) return;
                bluUnderLineIcon = value;
                // Only a real change reaches this call. Bindings on this property refresh once per
                // distinct assignment, not once per assignment.
                RaisePropertyChanged(nameof(BluUnderLineIcon));
            }
        }
        /// <summary>
        /// Every item starts with one shared, frozen BitmapImage loaded once from this fixed
        /// absolute path. When the file cannot be loaded the icon starts as null.
        /// </summary>
        ImageSource bluUnderLineIcon = defaultUnderLineIcon;

        /// <summary>
        /// A static initialiser runs once, before any instance is created. The instance field
        /// initialiser above can therefore read it, and every item gets the same object rather than
        /// a new decode per row.
        /// </summary>
        static readonly ImageSource defaultUnderLineIcon = LoadUnderLineIcon();

        /// <summary>
        /// This is called only from the static initialiser, so the file is read at most once per
        /// type load. If that attempt fails, the stored default stays null for the rest of the run,
        /// and no retry happens.
        /// </summary>
        private static ImageSource LoadUnderLineIcon()
        {
            try
            {
                // BitmapImage requires its properties to be set between BeginInit and EndInit.
                // Setting UriSource outside that pair throws instead of configuring the image.
                var image = new BitmapImage();
                image.BeginInit();
                // UriKind.Absolute requires a full path. A relative or malformed string throws
                // UriFormatException here, which the catch below turns into a null icon.
                image.UriSource = new Uri(@"C:\Projects\SolviBex\Icons\BluUnderline.gif", UriKind.Absolute);
                // OnLoad decodes the whole image during EndInit and releases the file. Without it,
                // decoding can be deferred, so a missing or locked file might surface later,
                // outside this try block.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                // Freezing makes the shared image read-only and usable from threads other than the
                // one that created it. This matters because one instance is handed to every item,
                // wherever each item is built.
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                // Any failure during URI parsing, loading or decoding lands here. Items then show
                // no underline icon rather than failing to construct.
                return null;
            }
        }
        /// <summary>
        /// Ordinal comparison is case- and culture-sensitive per character, so "abc" replacing
        /// "ABC" raises a notification. Null to null is ignored, but null to "" counts as a change.
        /// </summary>
        public string TradSym
        {
            get { return tradSym;}
            set { if (string.Equals(tradSym, value, StringComparison.Ordinal)) return;
                tradSym = value;
                RaisePropertyChanged(nameof(TradSym));
            }
        }

        string tradSym;
        public string ExchSeg
        {
            get { return exchSeg;}
            set { if (string.Equals(exchSeg, value, StringComparison.Ordinal)) return;
                exchSeg = value;
                RaisePropertyChanged(nameof(ExchSeg));
            }
        }

        string exchSeg;
        public string TransType
        {
            get { return transType;}
            set { if (string.Equals(transType, value, StringComparison.Ordinal)) return;
                transType = value;
                RaisePropertyChanged(nameof(TransType));
            }
        }

        string transType;
        public string PriceType
        {
            get { return priceType;}
            set { if (string.Equals(priceType, value, StringComparison.Ordinal)) return;
                priceType = value;
                RaisePropertyChanged(nameof(PriceType));
            }
        }

        string priceType;
        public string AccId
        {
            get { return accId;}
            set { if (string.Equals(accId, value, StringComparison.Ordinal)) return;
                accId = value;
                RaisePropertyChanged(nameof(AccId));
            }
        }

        string accId;
        public string BasketOrdId
        {
            get { return basketOrdId;}
            set { if (string.Equals(basketOrdId, value, StringComparison.Ordinal)) return;
                basketOrdId = value;
                RaisePropertyChanged(nameof(BasketOrdId));
            }
        }

        string basketOrdId;
        public string LineOrdId
        {
            get { return lineOrdId;}
            set { if (string.Equals(lineOrdId, value, StringComparison.Ordinal)) return;
                lineOrdId = value;
                RaisePropertyChanged(nameof(LineOrdId));
            }
        }

        string lineOrdId;
        /// <summary>
        /// The property is lower-case and its backing field carries a 1 suffix. The event is raised
        /// with the property's own name, so bindings must use "scripdata" exactly.
        /// </summary>
        public ScripData scripdata
        {
            get { return scripdata1;}
            set { if (Equals(scripdata1, value)) return;
                scripdata1 = value;
                RaisePropertyChanged(nameof(scripdata));
            }
        }

        ScripData scripdata1;
        public string SubLineStatus
        {
            get { return subLineStatus;}
            set { if (string.Equals(subLineStatus, value, StringComparison.Ordinal)) return;
                subLineStatus = value;
                RaisePropertyChanged(nameof(SubLineStatus));
            }
        }

        string subLineStatus;
        public string UIBasketOrdId
        {
            get { return uIBasketOrdId;}
            set { if (string.Equals(uIBasketOrdId, value, StringComparison.Ordinal)) return;
                uIBasketOrdId = value;
                RaisePropertyChanged(nameof(UIBasketOrdId));
            }
        }

        string uIBasketOrdId;
        public string SubLineOrdId
        {
            get { return subLineOrdId;}
            set { if (string.Equals(subLineOrdId, value, StringComparison.Ordinal)) return;
                subLineOrdId = value;
                RaisePropertyChanged(nameof(SubLineOrdId));
            }
        }

        string subLineOrdId;
        public string SubLineOwnUserId
        {
            get { return subLineOwnUserId;}
            set { if (string.Equals(subLineOwnUserId, value, StringComparison.Ordinal)) return;
                subLineOwnUserId = value;
                RaisePropertyChanged(nameof(SubLineOwnUserId));
            }
        }

        string subLineOwnUserId;
        /// <summary>
        /// Quantities default to 0, so assigning 0 to a fresh item raises nothing. The first event
        /// fires only when a non-zero value arrives.
        /// </summary>
        public Int64 Qtytofill
        {
            get { return qtytofill;}
            set { if (qtytofill == value) return;
                qtytofill = value;
                RaisePropertyChanged(nameof(Qtytofill));
            }
        }

        Int64 qtytofill;
        /// <summary>
        /// Prices are kept as text and compared by characters, not by numeric value. "100.0"
        /// replacing "100.00" counts as a change and notifies, even though the amounts are equal.
        /// </summary>
        public string PriceTofill
        {
            get { return priceTofill;}
            set { if (string.Equals(priceTofill, value, StringComparison.Ordinal)) return;
                priceTofill = value;
                RaisePropertyChanged(nameof(PriceTofill));
            }
        }

        string priceTofill;
        public string ArrivalPrice
        {
            get { return arrivalPrice;}
            set { if (string.Equals(arrivalPrice, value, StringComparison.Ordinal)) return;
                arrivalPrice = value;
                RaisePropertyChanged(nameof(ArrivalPrice));
            }
        }

        string arrivalPrice;
        /// <summary>
        /// AllocatedQty and UnAllocatedQty are independent fields. Setting one does not recompute
        /// the other, so a caller that wants them to add up must assign both.
        /// </summary>
        public Int64 AllocatedQty
        {
            get { return allocatedQty;}
            set { if (allocatedQty == value) return;
                allocatedQty = value;
                RaisePropertyChanged(nameof(AllocatedQty));
            }
        }

        Int64 allocatedQty;
        public Int64 UnAllocatedQty
        {
            get { return unAllocatedQty;}
            set { if (unAllocatedQty == value) return;
                unAllocatedQty = value;
                RaisePropertyChanged(nameof(UnAllocatedQty));
            }
        }

        Int64 unAllocatedQty;
        public Int64 PlacedQty
        {
            get { return placedQty;}
            set { if (placedQty == value) return;
                placedQty = value;
                RaisePropertyChanged(nameof(PlacedQty));
            }
        }

        Int64 placedQty;
        /// <summary>
        /// Like the allocated pair, PlacedQty and UnPlacedQty are stored separately with no
        /// cross-update. For example, setting PlacedQty to 40 leaves UnPlacedQty at whatever was
        /// last assigned.
        /// </summary>
        public Int64 UnPlacedQty
        {
            get { return unPlacedQty;}
            set { if (unPlacedQty == value) return;
                unPlacedQty = value;
                RaisePropertyChanged(nameof(UnPlacedQty));
            }
        }

        Int64 unPlacedQty;
        public string FillId
        {
            get { return fillId;}
            set { if (string.Equals(fillId, value, StringComparison.Ordinal)) return;
                fillId = value;
                RaisePropertyChanged(nameof(FillId));
            }
        }

        string fillId;
        public string FillTime
        {
            get { return fillTime;}
            set { if (string.Equals(fillTime, value, StringComparison.Ordinal)) return;
                fillTime = value;
                RaisePropertyChanged(nameof(FillTime));
            }
        }

        string fillTime;
        /// <summary>
        /// FillQty holds only the value last assigned. TotFillQty and TotFillAmt below are separate
        /// fields, and no setter here accumulates or derives them from one another.
        /// </summary>
        public Int64 FillQty
        {
            get { return fillQty;}
            set { if (fillQty == value) return;
                fillQty = value;
                RaisePropertyChanged(nameof(FillQty));
            }
        }

        Int64 fillQty;
        public string FillPrice
        {
            get { return fillPrice;}
            set { if (string.Equals(fillPrice, value, StringComparison.Ordinal)) return;
                fillPrice = value;
                RaisePropertyChanged(nameof(FillPrice));
            }
        }

        string fillPrice;
        public Int64 TotFillQty
        {
            get { return totFillQty;}
            set { if (totFillQty == value) return;
                totFillQty = value;
                RaisePropertyChanged(nameof(TotFillQty));
            }
        }

        Int64 totFillQty;
        /// <summary>
        /// The average fill price is stored as given. Nothing in this class computes it from
        /// TotFillAmt and TotFillQty.
        /// </summary>
        public string FillAvgPrice
        {
            get { return fillAvgPrice;}
            set { if (string.Equals(fillAvgPrice, value, StringComparison.Ordinal)) return;
                fillAvgPrice = value;
                RaisePropertyChanged(nameof(FillAvgPrice));
            }
        }

        string fillAvgPrice;
        public Int64 TotFillAmt
        {
            get { return totFillAmt;}
            set { if (totFillAmt == value) return;
                totFillAmt = value;
                RaisePropertyChanged(nameof(TotFillAmt));
            }
        }

        Int64 totFillAmt;
        public string NorenTimeStamp
        {
            get { return norenTimeStamp;}
            set { if (string.Equals(norenTimeStamp, value, StringComparison.Ordinal)) return;
                norenTimeStamp = value;
                RaisePropertyChanged(nameof(NorenTimeStamp));
            }
        }

        string norenTimeStamp;
        /// <summary>
        /// Date and Time are free-form strings with no parsing or validation. Any text, including
        /// null, is accepted and compared ordinally like the other string properties.
        /// </summary>
        public string Date
        {
            get { return date;}
            set { if (string.Equals(date, value, StringComparison.Ordinal)) return;
                date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        string date;
        public string Time
        {
            get { return time;}
            set { if (string.Equals(time, value, StringComparison.Ordinal)) return;
                time = value;
                RaisePropertyChanged(nameof(Time));
            }
        }

        string time;
        public string NorenNSec
        {
            get { return norenNSec;}
            set { if (string.Equals(norenNSec, value, StringComparison.Ordinal)) return;
                norenNSec = value;
                RaisePropertyChanged(nameof(NorenNSec));
            }
        }

        string norenNSec;
        public string RejReason
        {
            get { return rejReason;}
            set { if (string.Equals(rejReason, value, StringComparison.Ordinal)) return;
                rejReason = value;
                RaisePropertyChanged(nameof(RejReason));
            }
        }

        string rejReason;
        public string RejBy
        {
            get { return rejBy;}
            set { if (string.Equals(rejBy, value, StringComparison.Ordinal)) return;
                rejBy = value;
                RaisePropertyChanged(nameof(RejBy));
            }
        }

        string rejBy;
        /// <summary>
        /// The rejection fields (reason, source, quantity, price and price type) are independent
        /// properties. Clearing one leaves the others as they were.
        /// </summary>
        public Int64 RejQty
        {
            get { return rejQty;}
            set { if (rejQty == value) return;
                rejQty = value;
                RaisePropertyChanged(nameof(RejQty));
            }
        }

        Int64 rejQty;
        public string RejPrice
        {
            get { return rejPrice;}
            set { if (string.Equals(rejPrice, value, StringComparison.Ordinal)) return;
                rejPrice = value;
                RaisePropertyChanged(nameof(RejPrice));
            }
        }

        string rejPrice;
        public string RejPriceType
        {
            get { return rejPriceType;}
            set { if (string.Equals(rejPriceType, value, StringComparison.Ordinal)) return;
                rejPriceType = value;
                RaisePropertyChanged(nameof(RejPriceType));
            }
        }

        string rejPriceType;
        /// <summary>
        /// CanQty and CanPendingQty below are separate counters. The setters do not move quantity
        /// from one to the other.
        /// </summary>
        public Int64 CanQty
        {
            get { return canQty;}
            set { if (canQty == value) return;
                canQty = value;
                RaisePropertyChanged(nameof(CanQty));
            }
        }

        Int64 canQty;
        public string OrgNorenTimeStamp
        {
            get { return orgNorenTimeStamp;}
            set { if (string.Equals(orgNorenTimeStamp, value, StringComparison.Ordinal)) return;
                orgNorenTimeStamp = value;
                RaisePropertyChanged(nameof(OrgNorenTimeStamp));
            }
        }

        string orgNorenTimeStamp;
        public string OrgNSec
        {
            get { return orgNSec;}
            set { if (string.Equals(orgNSec, value, StringComparison.Ordinal)) return;
                orgNSec = value;
                RaisePropertyChanged(nameof(OrgNSec));
            }
        }

        string orgNSec;
        /// <summary>
        /// The Org-prefixed quantity and price are kept alongside Qtytofill and PriceTofill.
        /// Changing either current value leaves the Org copy untouched.
        /// </summary>
        public Int64 OrgQtyToFill
        {
            get { return orgQtyToFill;}
            set { if (orgQtyToFill == value) return;
                orgQtyToFill = value;
                RaisePropertyChanged(nameof(OrgQtyToFill));
            }
        }

        Int64 orgQtyToFill;
        public string UserId
        {
            get { return userId;}
            set { if (string.Equals(userId, value, StringComparison.Ordinal)) return;
                userId = value;
                RaisePropertyChanged(nameof(UserId));
            }
        }

        string userId;
        public string OrgPriceToFill
        {
            get { return orgPriceToFill;}
            set { if (string.Equals(orgPriceToFill, value, StringComparison.Ordinal)) return;
                orgPriceToFill = value;
                RaisePropertyChanged(nameof(OrgPriceToFill));
            }
        }

        string orgPriceToFill;
        public Int64 CanPendingQty
        {
            get { return canPendingQty;}
            set { if (canPendingQty == value) return;
                canPendingQty = value;
                RaisePropertyChanged(nameof(CanPendingQty));
            }
        }

        Int64 canPendingQty;
        public string SoftRejectionReason
        {
            get { return softRejectionReason;}
            set { if (string.Equals(softRejectionReason, value, StringComparison.Ordinal)) return;
                softRejectionReason = value;
                RaisePropertyChanged(nameof(SoftRejectionReason));
            }
        }

        string softRejectionReason;
        /// <summary>
        /// The flag starts false, so assigning false before any true raises no notification.
        /// </summary>
        public bool IsManualFill
        {
            get { return isManualFill;}
            set { if (isManualFill == value) return;
                isManualFill = value;
                RaisePropertyChanged(nameof(IsManualFill));
            }
        }

        bool isManualFill;
        /// <summary>
        /// This is a plain public field, not a property. Assigning a different object raises no
        /// PropertyChanged, so a binding to it keeps showing the object it first read.
        /// </summary>
        public MarketWatchItem quote;
        public string BasketState
        {
            get { return basketState;}
            set { if (string.Equals(basketState, value, StringComparison.Ordinal)) return;
                basketState = value;
                RaisePropertyChanged(nameof(BasketState));
            }
        }

        /// <summary>
        /// The initial value comes from a field initialiser, not the setter, so no event fires for
        /// it. A later assignment of the same constant also returns early and stays silent.
        /// </summary>
        string basketState = CALVERIXConstants.sliceInProgress;
        public string BLUState
        {
            get { return bLUState;}
            set { if (string.Equals(bLUState, value, StringComparison.Ordinal)) return;
                bLUState = value;
                RaisePropertyChanged(nameof(BLUState));
            }
        }

        /// <summary>
        /// BLUState starts from the same constant as BasketState, but the two are separate fields.
        /// Changing one leaves the other in place.
        /// </summary>
        string bLUState = CALVERIXConstants.sliceInProgress;
        public string BasketOrderState
        {
            get { return basketOrderState;}
            set { if (string.Equals(basketOrderState, value, StringComparison.Ordinal)) return;
                basketOrderState = value;
                RaisePropertyChanged(nameof(BasketOrderState));
            }
        }

        /// <summary>
        /// The order state starts from its own constant, distinct from the one used for BasketState
        /// and BLUState. It too is set without a notification.
        /// </summary>
        string basketOrderState = CALVERIXConstants.BASKET_STATE_CHILD_CREATEINPROGRESS;
        public OmsProtos.AlgoExecutor algoExeInfo
        {
            get { return algoExeInfo1;}
            // Change detection relies on whatever Equals the executor type defines. An assignment
            // that type considers equal is dropped, even when it is a different object.
            set { if (Equals(algoExeInfo1, value)) return;
                algoExeInfo1 = value;
                // As with scripdata, the event name is the lower-case property name. Bindings and
                // listeners must match that spelling to see updates.
                RaisePropertyChanged(nameof(algoExeInfo));
            }
        }

        OmsProtos.AlgoExecutor algoExeInfo1;

    }
}
