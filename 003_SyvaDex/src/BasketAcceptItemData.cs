/*
 * Holds one basket order line as a set of bindable values: identifiers for the basket, line and
 * sub-line, account and instrument details, statuses, and a long run of algorithm settings such as
 * prices, percentages, time bounds and algorithm-type flags. Every property follows one pattern:
 * the getter returns a private field, and the setter compares the incoming value with the stored
 * one, assigns only when they differ, then calls OnPropertyChanged from the ObservableObject base.
 * No property reads or writes another, so nothing here derives one value from another or checks
 * values against each other; whoever fills the object has to keep them consistent. The equality
 * test depends on the type: ordinal string comparison, == or != on doubles and bools,
 * object.Equals on most reference types, and != on OrderInfo.
 */
using System;
using System.Collections.Generic;
using CozyMQSpace.Core.Utils;
using DevExpress.Xpf.Core;
using OmsProtos;

namespace SyvaDex;

/// <summary>
/// Field initializers give the only non-default starting state: CheckState is true, MktType is an
/// empty string and AlgoData is an empty collection. Every other string starts null, every double
/// starts at 0 and every other bool starts false, so a freshly created item already reports those
/// values to any binding.
/// </summary>
public sealed class BasketAcceptItemData : ObservableObject
{
    /// <summary>
    /// The three basket-level values come first, followed by line-level values such as exchange,
    /// symbol, account and side, and then the line and sub-line identifiers. Each one is stored
    /// exactly as it is assigned, with no trimming or validation.
    /// </summary>
    private string basketOrdId;

    private string basketInitiatorId;

    private string basketOwnerId;

    private string exchange;

    private string trdSym;

    private string accountId;

    private string acctName;

    private string transType;

    private string priceType;

    /// <summary>
    /// Quantity and price to fill are kept as strings rather than numbers, so nothing here parses
    /// them. A value that is not numeric is stored as readily as "100".
    /// </summary>
    private string qtyToFill;

    private string priceToFill;

    private string subLineOrdId;

    private string lineOrdId;

    private string lineOwnerUserName;

    private string subLineOwner;

    private string basketStatus;

    private string lineStatus;

    private string subLineStatus;

    private string execMode;

    private string ordSrc;

    private string basketLogic;

    private string softLimitPrice;

    private string norenTimeStamp;

    private string norenNSec;

    private string custFirm;

    private string remarks;

    /// <summary>
    /// New items start checked. Clearing this is the only way an item becomes unchecked, because
    /// the class never changes it on its own.
    /// </summary>
    private bool checkState = true;

    private OrderInfo orderMode;

    private string modeText;

    /// <summary>
    /// Holds a reference to a market watch entry, not a copy of its fields. Any later change to
    /// that entry's own members is not reported through this class.
    /// </summary>
    private UFT_Stores.MarketWatchItem scripInfo;

    private bool isOnlyBasketOrder;

    /// <summary>
    /// The list reference is stored as it is passed in; the class does not create the list itself,
    /// so lMsg stays null until it is assigned.
    /// </summary>
    private List<Msg> messages;

    private string uiBasketOrdId;

    private string algoName;

    private AlgoExecutor algoExecutor;

    private string algoVariant;

    private string endTime;

    private string startTime;

    /// <summary>
    /// From here down most algorithm settings are doubles. A value of 0 can mean either that the
    /// setting was never assigned or that it was set to 0, because the class keeps no separate
    /// "set" marker.
    /// </summary>
    private double triggerPrice;

    private double basePrice;

    private double getItDonePrice;

    private double getItDonePrice2;

    private double priceSpread;

    /// <summary>
    /// Three price bands, each a from-price, a to-price and a percentage. The class does not check
    /// that a from-price is below its to-price or that the bands do not overlap.
    /// </summary>
    private double pbFromPrice1;

    private double pbToPrice1;

    private double pbPovPerc1;

    private double pbFromPrice2;

    private double pbToPrice2;

    private double pbPovPerc2;

    private double pbFromPrice3;

    private double pbToPrice3;

    private double pbPovPerc3;

    private double exposurePrice;

    /// <summary>
    /// This is the only string field that starts as an empty string instead of null, so MktType
    /// reads "" on a new item while the other strings read null.
    /// </summary>
    private string mktType = string.Empty;

    /// <summary>
    /// Five separate algorithm-type flags. Nothing here keeps them mutually exclusive, so several
    /// can be true at the same time if callers set them that way.
    /// </summary>
    private bool isIS;

    private bool isPov;

    private bool isTrident;

    private bool isTwapMin;

    private bool isTwap;

    private string indexName;

    private double maxPovPrice;

    private double pausePrice;

    private double indexPrice;

    private double maxOrdValue;

    private string softRejectionReason;

    private bool grabInd;

    private string userId;

    private string tridentLevel;

    private string pauseQtyOffset;

    private string pauseQtyOffsetPerc;

    /// <summary>
    /// The three POV prices and the three POV percentages are kept as independent values; no code
    /// here pairs them or orders them.
    /// </summary>
    private double povPrice1;

    private double povPrice2;

    private double povPrice3;

    private double povPerc1;

    private double povPerc2;

    private double povPerc3;

    private bool isBatchAlgo;

    private bool isPriceSpread;

    private double povPerc;

    private double getItDonePricePartcPerc;

    private double maxPov;

    private double minPov;

    private double priceChangePerc;

    private double modifyPartcPerc;

    private double modifyPartcPerc2;

    private double priceChangePerc2;

    private double offsetPerc;

    private double arrivalPricePerc;

    private double maxPovPerc2;

    private double maxPovPerc;

    private double discQtyPerc;

    private double thresholdPerc;

    /// <summary>
    /// Starts as an empty collection, so AlgoData is non-null until someone assigns null to it.
    /// </summary>
    private ObservableCollectionCore<ALgoDetails> algoData = new ObservableCollectionCore<ALgoDetails>();

    /// <summary>
    /// Each setter skips the assignment and the notification when the value is unchanged, so
    /// writing the same value again causes no refresh in the UI.
    /// </summary>
    public string BasketOrdId
    {
        get
        {
            return basketOrdId;
        }
        set
        {
            // The ordinal comparison is case-sensitive and compares character by character, so
            // "ab" to "AB" counts as a change and raises a notification. Null and the empty string
            // count as different values, while null to null does not.
            if (!string.Equals(basketOrdId, value, StringComparison.Ordinal))
            {
                basketOrdId = value;
                // The field is assigned before OnPropertyChanged is called. A handler that reads
                // BasketOrdId during the notification therefore sees the new value; swapping the
                // two lines would hand it the old one.
                OnPropertyChanged(j.ajc);
            }
        }
    }

    public string BasketInitiatorId
    {
        get
        {
            return basketInitiatorId;
        }
        set
        {
            if (!string.Equals(basketInitiatorId, value, StringComparison.Ordinal))
            {
                basketInitiatorId = value;
                OnPropertyChanged(j.aix);
            }
        }
    }

    public string BasketOwnerId
    {
        get
        {
            return basketOwnerId;
        }
        set
        {
            if (!string.Equals(basketOwnerId, value, StringComparison.Ordinal))
            {
                basketOwnerId = value;
                OnPropertyChanged(j.ajd);
            }
        }
    }

    public string Exchange
    {
        get
        {
            return exchange;
        }
        set
        {
            if (!string.Equals(exchange, value, StringComparison.Ordinal))
            {
                exchange = value;
                OnPropertyChanged(j.bad);
            }
        }
    }

    public string TrdSym
    {
        get
        {
            return trdSym;
        }
        set
        {
            if (!string.Equals(trdSym, value, StringComparison.Ordinal))
            {
                trdSym = value;
                OnPropertyChanged(j.ckh);
            }
        }
    }

    public string AccountId
    {
        get
        {
            return accountId;
        }
        set
        {
            if (!string.Equals(accountId, value, StringComparison.Ordinal))
            {
                accountId = value;
                OnPropertyChanged(j.acj);
            }
        }
    }

    public string AcctName
    {
        get
        {
            return acctName;
        }
        set
        {
            if (!string.Equals(acctName, value, StringComparison.Ordinal))
            {
                acctName = value;
                OnPropertyChanged(j.acn);
            }
        }
    }

    public string TransType
    {
        get
        {
            return transType;
        }
        set
        {
            if (!string.Equals(transType, value, StringComparison.Ordinal))
            {
                transType = value;
                OnPropertyChanged(j.ckc);
            }
        }
    }

    public string PriceType
    {
        get
        {
            return priceType;
        }
        set
        {
            if (!string.Equals(priceType, value, StringComparison.Ordinal))
            {
                priceType = value;
                OnPropertyChanged(j.bxs);
            }
        }
    }

    /// <summary>
    /// Because the comparison is between strings, "100" followed by "100.0" counts as a change and
    /// notifies even though both describe the same quantity.
    /// </summary>
    public string QtyToFill
    {
        get
        {
            return qtyToFill;
        }
        set
        {
            if (!string.Equals(qtyToFill, value, StringComparison.Ordinal))
            {
                qtyToFill = value;
                OnPropertyChanged(j.byn);
            }
        }
    }

    public string PriceToFill
    {
        get
        {
            return priceToFill;
        }
        set
        {
            if (!string.Equals(priceToFill, value, StringComparison.Ordinal))
            {
                priceToFill = value;
                OnPropertyChanged(j.bxr);
            }
        }
    }

    public string SubLineOrdId
    {
        get
        {
            return subLineOrdId;
        }
        set
        {
            if (!string.Equals(subLineOrdId, value, StringComparison.Ordinal))
            {
                subLineOrdId = value;
                OnPropertyChanged(j.cgu);
            }
        }
    }

    public string LineOrdId
    {
        get
        {
            return lineOrdId;
        }
        set
        {
            if (!string.Equals(lineOrdId, value, StringComparison.Ordinal))
            {
                lineOrdId = value;
                OnPropertyChanged(j.bin);
            }
        }
    }

    /// <summary>
    /// The public name lineOwnerUser differs from its backing field lineOwnerUserName. Bindings and
    /// callers have to use the property name exactly as written here, lower-case first letter
    /// included.
    /// </summary>
    public string lineOwnerUser
    {
        get
        {
            return lineOwnerUserName;
        }
        set
        {
            if (!string.Equals(lineOwnerUserName, value, StringComparison.Ordinal))
            {
                lineOwnerUserName = value;
                OnPropertyChanged(j.bip);
            }
        }
    }

    public string SubLineOwner
    {
        get
        {
            return subLineOwner;
        }
        set
        {
            if (!string.Equals(subLineOwner, value, StringComparison.Ordinal))
            {
                subLineOwner = value;
                OnPropertyChanged(j.cgv);
            }
        }
    }

    public string BasketStatus
    {
        get
        {
            return basketStatus;
        }
        set
        {
            if (!string.Equals(basketStatus, value, StringComparison.Ordinal))
            {
                basketStatus = value;
                OnPropertyChanged(j.aji);
            }
        }
    }

    public string LineStatus
    {
        get
        {
            return lineStatus;
        }
        set
        {
            if (!string.Equals(lineStatus, value, StringComparison.Ordinal))
            {
                lineStatus = value;
                OnPropertyChanged(j.bis);
            }
        }
    }

    public string SubLineStatus
    {
        get
        {
            return subLineStatus;
        }
        set
        {
            if (!string.Equals(subLineStatus, value, StringComparison.Ordinal))
            {
                subLineStatus = value;
                OnPropertyChanged(j.cgy);
            }
        }
    }

    public string ExecMode
    {
        get
        {
            return execMode;
        }
        set
        {
            if (!string.Equals(execMode, value, StringComparison.Ordinal))
            {
                execMode = value;
                OnPropertyChanged(j.bau);
            }
        }
    }

    public string OrdSrc
    {
        get
        {
            return ordSrc;
        }
        set
        {
            if (!string.Equals(ordSrc, value, StringComparison.Ordinal))
            {
                ordSrc = value;
                OnPropertyChanged(j.bry);
            }
        }
    }

    public string BasketLogic
    {
        get
        {
            return basketLogic;
        }
        set
        {
            if (!string.Equals(basketLogic, value, StringComparison.Ordinal))
            {
                basketLogic = value;
                OnPropertyChanged(j.aiz);
            }
        }
    }

    /// <summary>
    /// The soft limit price is a string, unlike TriggerPrice and the other algorithm prices below,
    /// which are doubles. Callers have to convert between the two forms themselves.
    /// </summary>
    public string SoftLimitPrice
    {
        get
        {
            return softLimitPrice;
        }
        set
        {
            if (!string.Equals(softLimitPrice, value, StringComparison.Ordinal))
            {
                softLimitPrice = value;
                OnPropertyChanged(j.cdo);
            }
        }
    }

    /// <summary>
    /// Both timestamp values are stored as the raw strings assigned to them, with no parsing or
    /// conversion to a date or time.
    /// </summary>
    public string NorenTimeStamp
    {
        get
        {
            return norenTimeStamp;
        }
        set
        {
            if (!string.Equals(norenTimeStamp, value, StringComparison.Ordinal))
            {
                norenTimeStamp = value;
                OnPropertyChanged(j.bov);
            }
        }
    }

    public string NorenNSec
    {
        get
        {
            return norenNSec;
        }
        set
        {
            if (!string.Equals(norenNSec, value, StringComparison.Ordinal))
            {
                norenNSec = value;
                OnPropertyChanged(j.bor);
            }
        }
    }

    public string CustFirm
    {
        get
        {
            return custFirm;
        }
        set
        {
            if (!string.Equals(custFirm, value, StringComparison.Ordinal))
            {
                custFirm = value;
                OnPropertyChanged(j.avw);
            }
        }
    }

    public string Remarks
    {
        get
        {
            return remarks;
        }
        set
        {
            if (!string.Equals(remarks, value, StringComparison.Ordinal))
            {
                remarks = value;
                OnPropertyChanged(j.cae);
            }
        }
    }

    /// <summary>
    /// The bool setter raises a notification only on a real flip, so setting true on an already
    /// checked item does nothing.
    /// </summary>
    public bool CheckState
    {
        get
        {
            return checkState;
        }
        set
        {
            if (checkState != value)
            {
                checkState = value;
                OnPropertyChanged(j.atl);
            }
        }
    }

    public OrderInfo oMode
    {
        get
        {
            return orderMode;
        }
        set
        {
            // Unlike ScripInfo, lMsg, algoexec and AlgoData, this setter compares with the !=
            // operator of OrderInfo instead of object.Equals. The outcome therefore depends on how
            // OrderInfo defines that operator.
            if (orderMode != value)
            {
                orderMode = value;
                OnPropertyChanged(j.bqh);
            }
        }
    }

    /// <summary>
    /// sMode is a separate string with no link to oMode. Setting oMode does not change sMode here,
    /// so callers have to keep the two in step themselves.
    /// </summary>
    public string sMode
    {
        get
        {
            return modeText;
        }
        set
        {
            if (!string.Equals(modeText, value, StringComparison.Ordinal))
            {
                modeText = value;
                OnPropertyChanged(j.cdl);
            }
        }
    }

    public UFT_Stores.MarketWatchItem ScripInfo
    {
        get
        {
            return scripInfo;
        }
        set
        {
            // object.Equals returns true when both references are the same or both are null, and
            // otherwise calls the instance's Equals. Replacing the entry with null, or null with
            // an entry, always notifies.
            if (!object.Equals(scripInfo, value))
            {
                scripInfo = value;
                OnPropertyChanged(j.cbx);
            }
        }
    }

    public bool IsOnlyBasketOrder
    {
        get
        {
            return isOnlyBasketOrder;
        }
        set
        {
            if (isOnlyBasketOrder != value)
            {
                isOnlyBasketOrder = value;
                OnPropertyChanged(j.bgw);
            }
        }
    }

    public List<Msg> lMsg
    {
        get
        {
            return messages;
        }
        set
        {
            // List<T> does not override Equals, so this test compares references. Assigning a new
            // list with the same messages still notifies, while adding to the current list in
            // place goes through no setter and raises nothing.
            if (!object.Equals(messages, value))
            {
                messages = value;
                OnPropertyChanged(j.biu);
            }
        }
    }

    public string UIBasketOrdId
    {
        get
        {
            return uiBasketOrdId;
        }
        set
        {
            if (!string.Equals(uiBasketOrdId, value, StringComparison.Ordinal))
            {
                uiBasketOrdId = value;
                OnPropertyChanged(j.cla);
            }
        }
    }

    public string AlgoName
    {
        get
        {
            return algoName;
        }
        set
        {
            if (!string.Equals(algoName, value, StringComparison.Ordinal))
            {
                algoName = value;
                OnPropertyChanged(j.aep);
            }
        }
    }

    /// <summary>
    /// The executor is stored by reference and compared with object.Equals. The class only holds it
    /// for its caller and never calls into it.
    /// </summary>
    public AlgoExecutor algoexec
    {
        get
        {
            return algoExecutor;
        }
        set
        {
            if (!object.Equals(algoExecutor, value))
            {
                algoExecutor = value;
                OnPropertyChanged(j.aej);
            }
        }
    }

    public string AlgoVariant
    {
        get
        {
            return algoVariant;
        }
        set
        {
            if (!string.Equals(algoVariant, value, StringComparison.Ordinal))
            {
                algoVariant = value;
                OnPropertyChanged(j.aeu);
            }
        }
    }

    /// <summary>
    /// The start and end times are plain strings. Nothing here checks that the start comes before
    /// the end or that either one is a valid time.
    /// </summary>
    public string EndTime
    {
        get
        {
            return endTime;
        }
        set
        {
            if (!string.Equals(endTime, value, StringComparison.Ordinal))
            {
                endTime = value;
                OnPropertyChanged(j.azp);
            }
        }
    }

    public string StartTime
    {
        get
        {
            return startTime;
        }
        set
        {
            if (!string.Equals(startTime, value, StringComparison.Ordinal))
            {
                startTime = value;
                OnPropertyChanged(j.cfb);
            }
        }
    }

    public double TriggerPrice
    {
        get
        {
            return triggerPrice;
        }
        set
        {
            // Doubles are compared exactly. Setting 10.0 and then 10.0 again is silent, but a
            // value that differs only by rounding, such as 0.1 + 0.2 against 0.3, counts as a
            // change. NaN is never equal to itself, so assigning NaN notifies on every assignment,
            // while 0.0 and -0.0 compare equal and do not notify.
            if (triggerPrice != value)
            {
                triggerPrice = value;
                OnPropertyChanged(j.ckn);
            }
        }
    }

    public double BasePrice
    {
        get
        {
            return basePrice;
        }
        set
        {
            if (basePrice != value)
            {
                basePrice = value;
                OnPropertyChanged(j.aiw);
            }
        }
    }

    public double Getitdoneprice
    {
        get
        {
            return getItDonePrice;
        }
        set
        {
            if (getItDonePrice != value)
            {
                getItDonePrice = value;
                // This setter passes nameof(Getitdoneprice), so renaming the property also changes
                // the name that gets reported. The setters around it pass a stored value instead,
                // which does not follow a rename.
                OnPropertyChanged(nameof(Getitdoneprice));
            }
        }
    }

    public double Getitdoneprice2
    {
        get
        {
            return getItDonePrice2;
        }
        set
        {
            if (getItDonePrice2 != value)
            {
                getItDonePrice2 = value;
                OnPropertyChanged(j.bdb);
            }
        }
    }

    public double PriceSpread
    {
        get
        {
            return priceSpread;
        }
        set
        {
            if (priceSpread != value)
            {
                priceSpread = value;
                OnPropertyChanged(j.bxp);
            }
        }
    }

    /// <summary>
    /// The first band's from-price. Its matching to-price and percentage are PBToPrice1 and
    /// PBPovPerc1; the second and third bands repeat the same three-property layout.
    /// </summary>
    public double PBFromPrice1
    {
        get
        {
            return pbFromPrice1;
        }
        set
        {
            if (pbFromPrice1 != value)
            {
                pbFromPrice1 = value;
                OnPropertyChanged(j.btc);
            }
        }
    }

    public double PBToPrice1
    {
        get
        {
            return pbToPrice1;
        }
        set
        {
            if (pbToPrice1 != value)
            {
                pbToPrice1 = value;
                OnPropertyChanged(j.btk);
            }
        }
    }

    public double PBPovPerc1
    {
        get
        {
            return pbPovPerc1;
        }
        set
        {
            if (pbPovPerc1 != value)
            {
                pbPovPerc1 = value;
                OnPropertyChanged(j.bth);
            }
        }
    }

    public double PBFromPrice2
    {
        get
        {
            return pbFromPrice2;
        }
        set
        {
            if (pbFromPrice2 != value)
            {
                pbFromPrice2 = value;
                OnPropertyChanged(j.btd);
            }
        }
    }

    public double PBToPrice2
    {
        get
        {
            return pbToPrice2;
        }
        set
        {
            if (pbToPrice2 != value)
            {
                pbToPrice2 = value;
                OnPropertyChanged(j.btl);
            }
        }
    }

    public double PBPovPerc2
    {
        get
        {
            return pbPovPerc2;
        }
        set
        {
            if (pbPovPerc2 != value)
            {
                pbPovPerc2 = value;
                OnPropertyChanged(j.bti);
            }
        }
    }

    public double PBFromPrice3
    {
        get
        {
            return pbFromPrice3;
        }
        set
        {
            if (pbFromPrice3 != value)
            {
                pbFromPrice3 = value;
                OnPropertyChanged(j.bte);
            }
        }
    }

    public double PBToPrice3
    {
        get
        {
            return pbToPrice3;
        }
        set
        {
            if (pbToPrice3 != value)
            {
                pbToPrice3 = value;
                OnPropertyChanged(j.btm);
            }
        }
    }

    public double PBPovPerc3
    {
        get
        {
            return pbPovPerc3;
        }
        set
        {
            if (pbPovPerc3 != value)
            {
                pbPovPerc3 = value;
                OnPropertyChanged(j.btj);
            }
        }
    }

    /// <summary>
    /// The exposure price is stored exactly as it is assigned; the class never calculates it from
    /// quantity or from any other price.
    /// </summary>
    public double ExposurePrice
    {
        get
        {
            return exposurePrice;
        }
        set
        {
            if (exposurePrice != value)
            {
                exposurePrice = value;
                OnPropertyChanged(j.bby);
            }
        }
    }

    /// <summary>
    /// Comparing "" with null counts as a change, so setting null on a new item replaces the empty
    /// default and notifies.
    /// </summary>
    public string MktType
    {
        get
        {
            return mktType;
        }
        set
        {
            if (!string.Equals(mktType, value, StringComparison.Ordinal))
            {
                mktType = value;
                OnPropertyChanged(j.bli);
            }
        }
    }

    /// <summary>
    /// Each flag notifies only for itself. Turning one on does not clear the others or raise a
    /// notification for them.
    /// </summary>
    public bool IsIS
    {
        get
        {
            return isIS;
        }
        set
        {
            if (isIS != value)
            {
                isIS = value;
                OnPropertyChanged(j.bgm);
            }
        }
    }

    public bool IsPOv
    {
        get
        {
            return isPov;
        }
        set
        {
            if (isPov != value)
            {
                isPov = value;
                OnPropertyChanged(j.bha);
            }
        }
    }

    public bool IsTrident
    {
        get
        {
            return isTrident;
        }
        set
        {
            if (isTrident != value)
            {
                isTrident = value;
                OnPropertyChanged(j.bhk);
            }
        }
    }

    public bool IsTwapMin
    {
        get
        {
            return isTwapMin;
        }
        set
        {
            if (isTwapMin != value)
            {
                isTwapMin = value;
                OnPropertyChanged(j.bhm);
            }
        }
    }

    public bool IsTWap
    {
        get
        {
            return isTwap;
        }
        set
        {
            if (isTwap != value)
            {
                isTwap = value;
                OnPropertyChanged(j.bhl);
            }
        }
    }

    /// <summary>
    /// The index name and IndexPrice are independent values, so changing the name leaves the stored
    /// price as it is.
    /// </summary>
    public string IndexName
    {
        get
        {
            return indexName;
        }
        set
        {
            if (!string.Equals(indexName, value, StringComparison.Ordinal))
            {
                indexName = value;
                OnPropertyChanged(j.bez);
            }
        }
    }

    public double MaxPovPrice
    {
        get
        {
            return maxPovPrice;
        }
        set
        {
            if (maxPovPrice != value)
            {
                maxPovPrice = value;
                OnPropertyChanged(j.bky);
            }
        }
    }

    public double PausePrice
    {
        get
        {
            return pausePrice;
        }
        set
        {
            if (pausePrice != value)
            {
                pausePrice = value;
                OnPropertyChanged(j.bsw);
            }
        }
    }

    public double IndexPrice
    {
        get
        {
            return indexPrice;
        }
        set
        {
            if (indexPrice != value)
            {
                indexPrice = value;
                OnPropertyChanged(j.bfa);
            }
        }
    }

    public double MaxOrdValue
    {
        get
        {
            return maxOrdValue;
        }
        set
        {
            if (maxOrdValue != value)
            {
                maxOrdValue = value;
                OnPropertyChanged(j.bku);
            }
        }
    }

    /// <summary>
    /// The soft rejection reason is only stored; nothing in this class sets it or reacts to it.
    /// </summary>
    public string SoftRejectionReason
    {
        get
        {
            return softRejectionReason;
        }
        set
        {
            if (!string.Equals(softRejectionReason, value, StringComparison.Ordinal))
            {
                softRejectionReason = value;
                OnPropertyChanged(j.cdq);
            }
        }
    }

    public bool GrabInd
    {
        get
        {
            return grabInd;
        }
        set
        {
            if (grabInd != value)
            {
                grabInd = value;
                OnPropertyChanged(j.bdh);
            }
        }
    }

    public string UserId
    {
        get
        {
            return userId;
        }
        set
        {
            if (!string.Equals(userId, value, StringComparison.Ordinal))
            {
                userId = value;
                OnPropertyChanged(j.cmr);
            }
        }
    }

    public string TridentLevel
    {
        get
        {
            return tridentLevel;
        }
        set
        {
            if (!string.Equals(tridentLevel, value, StringComparison.Ordinal))
            {
                tridentLevel = value;
                OnPropertyChanged(j.ckm);
            }
        }
    }

    /// <summary>
    /// Both pause offsets are strings, like QtyToFill, and are neither parsed nor range-checked. A
    /// percentage of "150" is accepted as readily as "15".
    /// </summary>
    public string PauseQtyOffset
    {
        get
        {
            return pauseQtyOffset;
        }
        set
        {
            if (!string.Equals(pauseQtyOffset, value, StringComparison.Ordinal))
            {
                pauseQtyOffset = value;
                OnPropertyChanged(j.bsy);
            }
        }
    }

    public string PauseQtyOffsetPerc
    {
        get
        {
            return pauseQtyOffsetPerc;
        }
        set
        {
            if (!string.Equals(pauseQtyOffsetPerc, value, StringComparison.Ordinal))
            {
                pauseQtyOffsetPerc = value;
                OnPropertyChanged(j.bsz);
            }
        }
    }

    /// <summary>
    /// Compared exactly like the other doubles. Writing 12.5 when 12.5 is already held is silent,
    /// while writing 12.50000001 notifies.
    /// </summary>
    public double PovPrice1
    {
        get
        {
            return povPrice1;
        }
        set
        {
            if (povPrice1 != value)
            {
                povPrice1 = value;
                OnPropertyChanged(j.bvr);
            }
        }
    }

    public double PovPrice2
    {
        get
        {
            return povPrice2;
        }
        set
        {
            if (povPrice2 != value)
            {
                povPrice2 = value;
                OnPropertyChanged(j.bvs);
            }
        }
    }

    public double PovPrice3
    {
        get
        {
            return povPrice3;
        }
        set
        {
            if (povPrice3 != value)
            {
                povPrice3 = value;
                OnPropertyChanged(j.bvt);
            }
        }
    }

    public double PovPerc1
    {
        get
        {
            return povPerc1;
        }
        set
        {
            if (povPerc1 != value)
            {
                povPerc1 = value;
                OnPropertyChanged(j.bvl);
            }
        }
    }

    public double PovPerc2
    {
        get
        {
            return povPerc2;
        }
        set
        {
            if (povPerc2 != value)
            {
                povPerc2 = value;
                OnPropertyChanged(j.bvm);
            }
        }
    }

    public double PovPerc3
    {
        get
        {
            return povPerc3;
        }
        set
        {
            if (povPerc3 != value)
            {
                povPerc3 = value;
                OnPropertyChanged(j.bvn);
            }
        }
    }

    /// <summary>
    /// A plain flag that the class stores and reports without acting on it.
    /// </summary>
    public bool IsBatchAlgo
    {
        get
        {
            return isBatchAlgo;
        }
        set
        {
            if (isBatchAlgo != value)
            {
                isBatchAlgo = value;
                OnPropertyChanged(j.bfw);
            }
        }
    }

    public bool IsPriceSpread
    {
        get
        {
            return isPriceSpread;
        }
        set
        {
            if (isPriceSpread != value)
            {
                isPriceSpread = value;
                OnPropertyChanged(j.bhb);
            }
        }
    }

    /// <summary>
    /// The single PovPerc is separate from PovPerc1 through PovPerc3. Setting one of them leaves
    /// the others unchanged.
    /// </summary>
    public double PovPerc
    {
        get
        {
            return povPerc;
        }
        set
        {
            if (povPerc != value)
            {
                povPerc = value;
                OnPropertyChanged(j.bvk);
            }
        }
    }

    public double GetItDonePricePartcPerc
    {
        get
        {
            return getItDonePricePartcPerc;
        }
        set
        {
            if (getItDonePricePartcPerc != value)
            {
                getItDonePricePartcPerc = value;
                OnPropertyChanged(j.bdc);
            }
        }
    }

    /// <summary>
    /// MaxPov and MinPov are set independently. The class accepts MinPov above MaxPov, for example
    /// 30 and 20, without complaint.
    /// </summary>
    public double MaxPov
    {
        get
        {
            return maxPov;
        }
        set
        {
            if (maxPov != value)
            {
                maxPov = value;
                OnPropertyChanged(j.bkv);
            }
        }
    }

    public double MinPov
    {
        get
        {
            return minPov;
        }
        set
        {
            if (minPov != value)
            {
                minPov = value;
                OnPropertyChanged(j.bld);
            }
        }
    }

    /// <summary>
    /// The paired values here and below, such as PriceChangePerc with PriceChangePerc2 and
    /// ModifyPartcPerc with ModifyPartcPerc2, are each stored in their own field; setting one never
    /// touches its partner.
    /// </summary>
    public double PriceChangePerc
    {
        get
        {
            return priceChangePerc;
        }
        set
        {
            if (priceChangePerc != value)
            {
                priceChangePerc = value;
                OnPropertyChanged(j.bxh);
            }
        }
    }

    public double ModifyPartcPerc
    {
        get
        {
            return modifyPartcPerc;
        }
        set
        {
            if (modifyPartcPerc != value)
            {
                modifyPartcPerc = value;
                OnPropertyChanged(j.bln);
            }
        }
    }

    public double ModifyPartcPerc2
    {
        get
        {
            return modifyPartcPerc2;
        }
        set
        {
            if (modifyPartcPerc2 != value)
            {
                modifyPartcPerc2 = value;
                OnPropertyChanged(j.blo);
            }
        }
    }

    public double PriceChangePerc2
    {
        get
        {
            return priceChangePerc2;
        }
        set
        {
            if (priceChangePerc2 != value)
            {
                priceChangePerc2 = value;
                OnPropertyChanged(j.bxi);
            }
        }
    }

    public double OffsetPerc
    {
        get
        {
            return offsetPerc;
        }
        set
        {
            if (offsetPerc != value)
            {
                offsetPerc = value;
                OnPropertyChanged(j.bpy);
            }
        }
    }

    public double ArrivalPricePerc
    {
        get
        {
            return arrivalPricePerc;
        }
        set
        {
            if (arrivalPricePerc != value)
            {
                arrivalPricePerc = value;
                OnPropertyChanged(j.afd);
            }
        }
    }

    public double MaxPovPerc2
    {
        get
        {
            return maxPovPerc2;
        }
        set
        {
            if (maxPovPerc2 != value)
            {
                maxPovPerc2 = value;
                OnPropertyChanged(j.bkx);
            }
        }
    }

    public double MaxPovPerc
    {
        get
        {
            return maxPovPerc;
        }
        set
        {
            if (maxPovPerc != value)
            {
                maxPovPerc = value;
                OnPropertyChanged(j.bkw);
            }
        }
    }

    /// <summary>
    /// Percentages are stored as given, with no range check, so 0, negative values and values above
    /// 100 are all accepted.
    /// </summary>
    public double DiscQtyPerc
    {
        get
        {
            return discQtyPerc;
        }
        set
        {
            if (discQtyPerc != value)
            {
                discQtyPerc = value;
                OnPropertyChanged(j.ayk);
            }
        }
    }

    public double ThresholdPerc
    {
        get
        {
            return thresholdPerc;
        }
        set
        {
            if (thresholdPerc != value)
            {
                thresholdPerc = value;
                OnPropertyChanged(j.cin);
            }
        }
    }

    /// <summary>
    /// Only replacing the whole collection goes through this setter. Adding or removing items in
    /// the current collection raises no notification for AlgoData here.
    /// </summary>
    public ObservableCollectionCore<ALgoDetails> AlgoData
    {
        get
        {
            return algoData;
        }
        set
        {
            // object.Equals falls back to reference identity unless the collection type defines
            // its own Equals. Assigning a different collection, even an empty one, replaces the
            // stored one and notifies.
            if (!object.Equals(algoData, value))
            {
                algoData = value;
                OnPropertyChanged(j.aeh);
            }
        }
    }
}
