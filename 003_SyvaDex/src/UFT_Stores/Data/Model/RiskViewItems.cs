/*
 * Holds one row of risk and margin figures (strings that identify the row and doubles for cash,
 * collateral, margin and mark-to-market amounts) and reports each change through
 * RaisePropertyChanged. Every property setter follows the same steps: compare the incoming value
 * with the backing field, return early if they are equal, otherwise store it and raise a
 * notification keyed by a ViewIndex member rather than by the property name. Several keys differ
 * in spelling from their properties, so a listener has to match on the ViewIndex member each
 * setter actually passes. Two static helpers, which share no state with instances, build a label
 * from a RedGetParamInput: the segment or exchange segment, a hyphen, then the product.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using static MilaBex.NorenConstants;

namespace SyvaDex.UFT_Stores.Data.Model;

public sealed partial class RiskViewItems : ObservableObject
{
    #region Private/Public Variables Region

    /// <summary>
    /// Starts as string.Empty rather than null, so Level never returns null, even before any
    /// assignment.
    /// </summary>
    private string level = string.Empty;
    /// <summary>
    /// Holds whatever array the EntityInfo setter was given. That setter compares arrays by
    /// reference, so changing an element in place stores nothing new and raises no notification.
    /// </summary>
    private string[] entityInfo; 
    private string entityType;
    private string entity;
    /// <summary>
    /// Public field with no setter logic, so writing it never raises a change notification, unlike
    /// every property below.
    /// </summary>
    public string __FormId;
    private string norenTimeStamp; 
    private string profileName;
    private string accountName;
    private string brokerId;
    private string regionId;
    private string family;
    private double mtomCurrentPerc;
    private double marginCurrentPerc;
    private double marginUsed;
    private double realized;
    private double unrealized;
    private double brokerage;
    private double cash;
    private double payin;
    private double payout;
    private double daylongCash;
    private double unclearedCash;
    private double brokerCollateral;
    private double auxDaylongCash;
    private double auxBrokerCollateral;
    private double auxUnclearedCash;
    private double cacSellCredit;
    private double cacBuyUsed;
    private double collateral;
    private double grossCollateral;
    private double span;
    private double varElm;
    private double exposure;
    private double grossExposure;
    private double grossExposureDer;
    private double marginProtection;
    private double scripBasket;
    private double additionalScripBasket;
    private double additionalMargin;
    private double tenderMargin;
    private double deliveryMargin;
    private double spanComMargin;
    private double premiumComMargin;
    private double peakMargin;
    private double expiryMargin;
    private double availableMargin;
    private double remarksAmt;
    private double premium;
    private double cacDaylongCash;
    private double mtfDaylongCash;
    private double eqtCollateral;
    private double derCollateral;
    private double comCollateral;
    private double fxCollateral;
    private double mrEqtUsed;
    private double mrDerUsed;
    private double mrFxUsed;
    private double mrComUsed;
    private double mrSellCredit;
    private double mrT1SellCredit;
    private double mrEqtAlloc;
    private double mrDerAlloc;
    private double mrFxAlloc;
    private double mrComAlloc;
    private double unrealizedEqMargin;
    private double realizedEqMargin;
    /// <summary>
    /// Defaults to 2 and is exposed through Precipoint, which notifies with ViewIndex.Precipoint
    /// when it changes.
    /// </summary>
    private int precipoint = 2;
    private double cashCollateral;
    private double futMtom;
    private double nov;
    private double liquidCollateral;
    private double eQTCollateral;
    private double collateralTotal;
    private double mfCashCollateral; 
    private double eQT_MFCollateral; 
    private double mfCollateral; 
    private double realizedDerMargin;
    private double realizedComMargin;
    private double unrealizedDerMargin;
    private double unrealizedComMargin;
    /// <summary>
    /// Backing field for the MtoM property; the name differs from the property, so search on MtoM
    /// rather than on the field.
    /// </summary>
    private double mtoMAmt;
    /// <summary>
    /// The UP/DWN fields from here down come in pairs for 2, 4, 6, 8 and 10, each with its own
    /// property and ViewIndex key of the same name.
    /// </summary>
    private double mtoM_UP2;
    private double mtoM_DWN2;
    private double mtoM_UP4;
    private double mtoM_DWN4;
    private double mtoM_UP6;
    private double mtoM_DWN6;
    private double mtoM_UP8;
    private double mtoM_DWN8;
    private double mtoM_UP10;
    private double mtoM_DWN10;
    #endregion
    #region Constructor
    /// <summary>
    /// Creates an instance whose identity strings, other than Level, are null and whose numbers are
    /// zero, except precipoint at 2.
    /// </summary>
    public RiskViewItems()
    {
        
        // Goes through the setter while entityInfo is still null, so the reference check fails and
        // ViewIndex.EntityInfo is raised during construction. Listeners attached later will not
        // see it.
        EntityInfo = new string[2];
        // The field already holds string.Empty, so the setter's ordinal check matches and returns
        // early, and no notification for ViewIndex.__Level is raised here.
        Level = string.Empty;
    }
    #endregion
    #region Public Properties

    /// <summary>
    /// String properties compare with StringComparison.Ordinal, which is case-sensitive and
    /// culture-independent. Setting "abc" after "ABC" stores it and notifies. Setting null over
    /// null, or the same text again, does nothing.
    /// </summary>
    public string Level
    {
        get => level;
        set
        {
            // The early return keeps repeated identical assignments from raising notifications, so
            // bulk refreshes only signal the fields that really changed.
            if (string.Equals(level, value, StringComparison.Ordinal))
                return;
            level = value;
            RaisePropertyChanged(ViewIndex.__Level);
            
        }
    }
    /// <summary>
    /// Exposes the stored array itself, not a copy, so callers that edit its elements change this
    /// object's state without any notification.
    /// </summary>
    public string[] EntityInfo
    {
        get => entityInfo;
        set
        {
            // object.Equals on two arrays is reference equality. A new array with the same
            // contents still counts as a change and notifies.
            if (Equals(entityInfo, value))
                return;
            entityInfo = value;
            RaisePropertyChanged(ViewIndex.EntityInfo);
           
        }
    }
    /// <summary>
    /// Stored as given, including null; the ordinal comparison treats two nulls as equal.
    /// </summary>
    public string EntityType
    {
        get => entityType;
        set
        {
            if (string.Equals(entityType, value, StringComparison.Ordinal))
                return;
            entityType = value;
            RaisePropertyChanged(ViewIndex.__EntityType);
           
        }
    }
    public string Entity
    {
        get => entity;
        set
        {
            if (string.Equals(entity, value, StringComparison.Ordinal))
                return;
            entity = value;
             RaisePropertyChanged(ViewIndex.Entity);
          
        }
    }

    /// <summary>
    /// Kept as a string exactly as received; nothing here parses or checks its format.
    /// </summary>
    public string NorenTimeStamp
    {
        get => norenTimeStamp;
        set
        {
            if (string.Equals(norenTimeStamp, value, StringComparison.Ordinal))
                return;
            norenTimeStamp = value;
            // Notifies with ViewIndex.MessageTime, not a key named after the property, so a
            // listener for this value must subscribe to MessageTime.
            RaisePropertyChanged(ViewIndex.MessageTime);
            
        }
    }
    public string ProfileName
    {
        get => profileName;
        set
        {
            if (string.Equals(profileName, value, StringComparison.Ordinal))
                return;
            profileName = value;
            RaisePropertyChanged(ViewIndex.ProfileName);
          
        }
    }
    /// <summary>
    /// Follows the same ordinal compare, store and notify sequence as the other string properties.
    /// </summary>
    public string AccountName
    {
        get => accountName;
        set
        {
            if (string.Equals(accountName, value, StringComparison.Ordinal))
                return;
            accountName = value;
            RaisePropertyChanged(ViewIndex.AccountName);
            
        }
    }
    
    /// <summary>
    /// Uses the same early-return rule, so assigning an equal BrokerId raises nothing.
    /// </summary>
    public string BrokerId
    {
        get => brokerId;
        set
        {
            if (string.Equals(brokerId, value, StringComparison.Ordinal))
                return;
            brokerId = value;
            RaisePropertyChanged(ViewIndex.BrokerId);
        }
    }
    public string RegionId
    {
        get => regionId;
        set
        {
            if (string.Equals(regionId, value, StringComparison.Ordinal))
                return;
            regionId = value;
             RaisePropertyChanged(ViewIndex.RegionId);
          
        }
    }
    public string Family
    {
        get => family;
        set
        {
            if (string.Equals(family, value, StringComparison.Ordinal))
                return;
            family = value;
            RaisePropertyChanged(ViewIndex.Family);
            
        }
    }
    /// <summary>
    /// Double properties compare with ==. Assigning double.NaN always notifies because NaN is never
    /// equal to itself. Switching between 0.0 and -0.0 does nothing because == treats them as
    /// equal.
    /// </summary>
    public double MtomCurrentPerc
    {
        get => mtomCurrentPerc;
        set
        {
            // Exact floating-point comparison: 10.000000001 replacing 10.0 counts as a change and
            // notifies, even if a display rounded to Precipoint decimals would show the same text.
            if (mtomCurrentPerc == value)
                return;
            mtomCurrentPerc = value;
            RaisePropertyChanged(ViewIndex.MtomCurrentPercent);
          
        }
    }
    public double MarginCurrentPerc
    {
        get => marginCurrentPerc;
        set
        {
            if (marginCurrentPerc == value)
                return;
            marginCurrentPerc = value;
            RaisePropertyChanged(ViewIndex.MarginCurrentPercent);
            
        }
    }
    public double MarginUsed
    {
        get => marginUsed;
        set
        {
            if (marginUsed == value)
                return;
            marginUsed = value;
            RaisePropertyChanged(ViewIndex.MarginUsed);
           
        }
    }
    /// <summary>
    /// Raises ViewIndex.Realized_Amt; Unrealized below likewise raises ViewIndex.Unrealized_Amt.
    /// </summary>
    public double Realized
    {
        get => realized;
        set
        {
            if (realized == value)
                return;
            realized = value;
            RaisePropertyChanged(ViewIndex.Realized_Amt);
          
        }
    }
    public double Unrealized
    {
        get => unrealized;
        set
        {
            if (unrealized == value)
                return;
            unrealized = value;
            RaisePropertyChanged(ViewIndex.Unrealized_Amt);
          
        }
    }
   
    public double Brokerage
    {
        get => brokerage;
        set
        {
            if (brokerage == value)
                return;
            brokerage = value;
            RaisePropertyChanged(ViewIndex.Brokerage);
           
        }
    }
    /// <summary>
    /// Cash notifies under ViewIndex.CashReceivable, so that key, not one named Cash, signals this
    /// value.
    /// </summary>
    public double Cash
    {
        get => cash;
        set
        {
            if (cash == value)
                return;
            cash = value;
            RaisePropertyChanged(ViewIndex.CashReceivable);
            
        }
    }
    public double Payin
    {
        get => payin;
        set
        {
            if (payin == value)
                return;
            payin = value;
            RaisePropertyChanged(ViewIndex.Payin);
            
        }
    }
    public double Payout
    {
        get => payout;
        set
        {
            if (payout == value)
                return;
            payout = value;
            RaisePropertyChanged(ViewIndex.Payout);
            
        }
    }
    public double DaylongCash
    {
        get => daylongCash;
        set
        {
            if (daylongCash == value)
                return;
            daylongCash = value;
             RaisePropertyChanged(ViewIndex.DaylongCash);
           
        }
    }
    public double UnclearedCash
    {
        get => unclearedCash;
        set
        {
            if (unclearedCash == value)
                return;
            unclearedCash = value;
            RaisePropertyChanged(ViewIndex.UnclearedCash);
           
        }
    }
    public double BrokerCollateral
    {
        get => brokerCollateral;
        set
        {
            if (brokerCollateral == value)
                return;
            brokerCollateral = value;
             RaisePropertyChanged(ViewIndex.BrokerCollateral);
           
        }
    }
    public double AuxDaylongCash
    {
        get => auxDaylongCash;
        set
        {
            if (auxDaylongCash == value)
                return;
            auxDaylongCash = value;
             RaisePropertyChanged(ViewIndex.AuxDaylongCash);
           
        }
    }
    public double AuxBrokerCollateral
    {
        get => auxBrokerCollateral;
        set
        {
            if (auxBrokerCollateral == value)
                return;
            auxBrokerCollateral = value;
            RaisePropertyChanged(ViewIndex.AuxBrokerCollateral);
           
        }
    }
    public double AuxUnclearedCash
    {
        get => auxUnclearedCash;
        set
        {
            if (auxUnclearedCash == value)
                return;
            auxUnclearedCash = value;
            RaisePropertyChanged(ViewIndex.AuxUnclearedCash);
            
        }
    }
    public double CacSellCredit
    {
        get => cacSellCredit;
        set
        {
            if (cacSellCredit == value)
                return;
            cacSellCredit = value;
             RaisePropertyChanged(ViewIndex.CacSellCredit);
            
        }
    }
    /// <summary>
    /// The setter raises ViewIndex.cac_buy_used, whose spelling differs from the property's.
    /// </summary>
    public double CacBuyUsed
    {
        get => cacBuyUsed;
        set
        {
            if (cacBuyUsed == value)
                return;
            cacBuyUsed = value;
            RaisePropertyChanged(ViewIndex.cac_buy_used);
          
        }
    }
    public double Collateral
    {
        get => collateral;
        set
        {
            if (collateral == value)
                return;
            collateral = value;
            RaisePropertyChanged(ViewIndex.Collateral);
            
        }
    }
    public double GrossCollateral
    {
        get => grossCollateral;
        set
        {
            if (grossCollateral == value)
                return;
            grossCollateral = value;
            RaisePropertyChanged(ViewIndex.GrossCollateral);
           
        }
    }
    public double Span
    {
        get => span;
        set
        {
            if (span == value)
                return;
            span = value;
            RaisePropertyChanged(ViewIndex.Span);
           
        }
    }
    public double VarElm
    {
        get => varElm;
        set
        {
            if (varElm == value)
                return;
            varElm = value;
            RaisePropertyChanged(ViewIndex.VarElm);
       
        }
    }
    /// <summary>
    /// The value is stored before notifying, the same order every setter uses, so a handler that
    /// reads Exposure sees the new value.
    /// </summary>
    public double Exposure
    {
        get => exposure;
        set
        {
            if (exposure == value)
                return;
            exposure = value;
           
            RaisePropertyChanged(ViewIndex.Exposure);   
        }
    }

    public double GrossExposure
    {
        get => grossExposure;
        set
        {
            if (grossExposure == value)
                return;
            grossExposure = value;
            RaisePropertyChanged(ViewIndex.GrossExposure);

        }
    }
    public double GrossExposureDer
    {
        get => grossExposureDer;
        set
        {
            if (grossExposureDer == value)
                return;
            grossExposureDer = value;
            RaisePropertyChanged(ViewIndex.GrossExposureDer);
            
        }
    }
    public double MarginProtection
    {
        get => marginProtection;
        set
        {
            if (marginProtection == value)
                return;
            marginProtection = value;
            RaisePropertyChanged(ViewIndex.MarginProtection);
           
        }
    }
    public double ScripBasket
    {
        get => scripBasket;
        set
        {
            if (scripBasket == value)
                return;
            scripBasket = value;
            // ScripBasket notifies under ViewIndex.ScripBasketTotal.
            RaisePropertyChanged(ViewIndex.ScripBasketTotal);
        }
    }

    public double AdditionalScripBasket
    {
        get => additionalScripBasket;
        set
        {
            if (additionalScripBasket == value)
                return;
            additionalScripBasket = value;
            RaisePropertyChanged(ViewIndex.AdditionalScripBasket);
            
        }
    }
    public double AdditionalMargin
    {
        get => additionalMargin;
        set
        {
            if (additionalMargin == value)
                return;
            additionalMargin = value;
            RaisePropertyChanged(ViewIndex.AdditionalMargin);
           
        }
    }
    public double TenderMargin
    {
        get => tenderMargin;
        set
        {
            if (tenderMargin == value)
                return;
            tenderMargin = value;
            RaisePropertyChanged(ViewIndex.TenderMargin);
            
        }
    }
    public double DeliveryMargin
    {
        get => deliveryMargin;
        set
        {
            if (deliveryMargin == value)
                return;
            deliveryMargin = value;
           
            RaisePropertyChanged(ViewIndex.DeliveryMargin);
        }
    }
    public double SpanComMargin
    {
        get => spanComMargin;
        set
        {
            if (spanComMargin == value)
                return;
            spanComMargin = value;
          
            RaisePropertyChanged(ViewIndex.SpanComMargin);
        }
    }

    public double PremiumComMargin
    {
        get => premiumComMargin;
        set
        {
            if (premiumComMargin == value)
                return;
            premiumComMargin = value;
          
            RaisePropertyChanged(ViewIndex.PremiumComMargin);
        }
    }
    public double PeakMargin
    {
        get => peakMargin;
        set
        {
            // Same early return as the other setters, despite the different indentation.
            if (peakMargin == value)
            return;
            peakMargin = value;
            RaisePropertyChanged(ViewIndex.PeakMargin);
            
        }
    }
    public double ExpiryMargin
    {
        get => expiryMargin;
        set
        {
            if (expiryMargin == value)
                return;
            expiryMargin = value;
           
            RaisePropertyChanged(ViewIndex.ExpiryMargin);
        }
    }
    public double AvailableMargin
    {
        get => availableMargin;
        set
        {
            if (availableMargin == value)
                return;
            availableMargin = value;
            RaisePropertyChanged(ViewIndex.AvailableMargin);
           
        }
    }
    public double RemarksAmt
    {
        get => remarksAmt;
        set
        {
            if (remarksAmt == value)
                return;
            remarksAmt = value;
         
            RaisePropertyChanged(ViewIndex.RemarksAmt);
        }
    }
    public double Premium
    {
        get => premium;
        set
        {
            if (premium == value)
                return;
            premium = value;
            RaisePropertyChanged(ViewIndex.Premium);
          
        }
    }
    public double CacDaylongCash
    {
        get => cacDaylongCash;
        set
        {
            if (cacDaylongCash == value)
                return;
            cacDaylongCash = value;
            RaisePropertyChanged(ViewIndex.CacDaylongCash);
            
        }
    }
    public double MtfDaylongCash
    {
        get => mtfDaylongCash;
        set
        {
            if (mtfDaylongCash == value)
                return;
            mtfDaylongCash = value;
            RaisePropertyChanged(ViewIndex.MtfDaylongCash);
            
        }
    }
    /// <summary>
    /// EqtCollateral raises ViewIndex.EqtCollateral, while the separate EQTCollateral property
    /// further down raises ViewIndex.eqtCollateral. Each key follows its own property.
    /// </summary>
    public double EqtCollateral
    {
        get => eqtCollateral;
        set
        {
            if (eqtCollateral == value)
                return;
            eqtCollateral = value;
            RaisePropertyChanged(ViewIndex.EqtCollateral);
         
        }
    }
    public double DerCollateral
    {
        get => derCollateral;
        set
        {
            if (derCollateral == value)
                return;
            derCollateral = value;
            // Raises ViewIndex.DerivativeCollateral rather than a key spelled like the property.
            RaisePropertyChanged(ViewIndex.DerivativeCollateral);
            
        }
    }
    public double ComCollateral
    {
        get => comCollateral;
        set
        {
            if (comCollateral == value)
                return;
            comCollateral = value;
            // Raises ViewIndex.CommodityCollateral rather than a key spelled like the property.
            RaisePropertyChanged(ViewIndex.CommodityCollateral);
          
        }
    }
    public double FxCollateral
    {
        get => fxCollateral;
        set
        {
            if (fxCollateral == value)
                return;
            fxCollateral = value;
            RaisePropertyChanged(ViewIndex.FxCollateral);
           
        }
    }
    public double MrEqtUsed
    {
        get => mrEqtUsed;
        set
        {
            if (mrEqtUsed == value)
                return;
            mrEqtUsed = value;
            RaisePropertyChanged(ViewIndex.MrEqtUsed);
          
        }
    }
    public double MrDerUsed
    {
        get => mrDerUsed;
        set
        {
            if (mrDerUsed == value)
                return;
            mrDerUsed = value;
         
            RaisePropertyChanged(ViewIndex.MrDerUsed);
        }
    }
    public double MrFxUsed
    {
        get => mrFxUsed;
        set
        {
            if (mrFxUsed == value)
                return;
            mrFxUsed = value;
            RaisePropertyChanged(ViewIndex.MrFxUsed);
          
        }
    }
    public double MrComUsed
    {
        get => mrComUsed;
        set
        {
            if (mrComUsed == value)
                return;
            mrComUsed = value;
            RaisePropertyChanged(ViewIndex.MrComUsed);
           
        }
    }
    public double MrSellCredit
    {
        get => mrSellCredit;
        set
        {
            if (mrSellCredit == value)
                return;
            mrSellCredit = value;
            RaisePropertyChanged(ViewIndex.MrSellCredit);
            
        }
    }
    public double MrT1SellCredit
    {
        get => mrT1SellCredit;
        set
        {
            if (mrT1SellCredit == value)
                return;
            mrT1SellCredit = value;
            RaisePropertyChanged(ViewIndex.MrT1SellCredit);
            
        }
    }
    public double MrEqtAlloc
    {
        get => mrEqtAlloc;
        set
        {
            if (mrEqtAlloc == value)
                return;
            mrEqtAlloc = value;
            RaisePropertyChanged(ViewIndex.MrEqtAlloc);
           
        }
    }
    public double MrDerAlloc
    {
        get => mrDerAlloc;
        set
        {
            if (mrDerAlloc == value)
                return;
            mrDerAlloc = value;
           
            RaisePropertyChanged(ViewIndex.MrDerAlloc);
        }
    }
    public double MrFxAlloc
    {
        get => mrFxAlloc;
        set
        {
            if (mrFxAlloc == value)
                return;
            mrFxAlloc = value;
         
            RaisePropertyChanged(ViewIndex.MrFxAlloc);
        }
    }
    public double MrComAlloc
    {
        get => mrComAlloc;
        set
        {
            if (mrComAlloc == value)
                return;
            mrComAlloc = value;
            RaisePropertyChanged(ViewIndex.MrComAlloc);
           
        }
    }
    public double UnrealizedEqMargin
    {
        get => unrealizedEqMargin;
        set
        {
            if (unrealizedEqMargin == value)
                return;
            unrealizedEqMargin = value;
            RaisePropertyChanged(ViewIndex.UnrealizedEqMargin);
           
        }
    }
    public double RealizedEqMargin
    {
        get => realizedEqMargin;
        set
        {
            if (realizedEqMargin == value)
                return;
            realizedEqMargin = value;
            RaisePropertyChanged(ViewIndex.RealizedEqMargin);
           
        }
    }
    public double CashCollateral
    {
        get => cashCollateral;
        set
        {
            if (cashCollateral == value)
                return;
            cashCollateral = value;
            RaisePropertyChanged(ViewIndex.CashCollateral);
          
        }
    }
    public double FutMtom
    {
        get => futMtom;
        set
        {
            if (futMtom == value)
                return;
            futMtom = value;
            RaisePropertyChanged(ViewIndex.FutMtom);
            
        }
    }
    public double Nov
    {
        get => nov;
        set
        {
            if (nov == value)
                return;
            nov = value;
            RaisePropertyChanged(ViewIndex.Nov);
          
        }
    }
    public double LiquidCollateral
    {
        get => liquidCollateral;
        set
        {
            if (liquidCollateral == value)
                return;
            liquidCollateral = value;
            RaisePropertyChanged(ViewIndex.LiquidCollateral);
          
        }
    }
    /// <summary>
    /// Has its own field, eQTCollateral, separate from eqtCollateral, so setting one never changes
    /// the other.
    /// </summary>
    public double EQTCollateral
    {
        get => eQTCollateral;
        set
        {
            if (eQTCollateral == value)
                return;
            eQTCollateral = value;
            // Lower-case ViewIndex.eqtCollateral is a different member from
            // ViewIndex.EqtCollateral, used by EqtCollateral.
            RaisePropertyChanged(ViewIndex.eqtCollateral);
           
        }
    }
    public double CollateralTotal
    {
        get => collateralTotal;
        set
        {
            if (collateralTotal == value)
                return;
            collateralTotal = value;
            RaisePropertyChanged(ViewIndex.CollateralTotal);
          
        }
    }
    public double MfCashCollateral
    {
        get => mfCashCollateral;
        set
        {
            if (mfCashCollateral == value)
                return;
            mfCashCollateral = value;
            RaisePropertyChanged(ViewIndex.MfCashCollateral);
            
        }
    }
    public double EQT_MFCollateral
    {
        get => eQT_MFCollateral;
        set
        {
            if (eQT_MFCollateral == value)
                return;
            eQT_MFCollateral = value;
            // EQT_MFCollateral notifies under ViewIndex.EqtMfCollateral.
            RaisePropertyChanged(ViewIndex.EqtMfCollateral);
            
        }
    }
    public double MfCollateral
    {
        get => mfCollateral;
        set
        {
            if (mfCollateral == value)
                return;
            mfCollateral = value;
            // Note the lower-case c in ViewIndex.Mfcollateral, which differs from the property
            // name.
            RaisePropertyChanged(ViewIndex.Mfcollateral);
           
        }
    }
    public double RealizedDerMargin
    {
        get => realizedDerMargin;
        set
        {
            if (realizedDerMargin == value)
                return;
            realizedDerMargin = value;
           
            RaisePropertyChanged(ViewIndex.RealizedDerMargin);
        }
    }
    public double RealizedComMargin
    {
        get => realizedComMargin;
        set
        {
            if (realizedComMargin == value)
                return;
            realizedComMargin = value;
           
            RaisePropertyChanged(ViewIndex.RealizedComMargin);
        }
    }
    public double UnrealizedDerMargin
    {
        get => unrealizedDerMargin;
        set
        {
            if (unrealizedDerMargin == value)
                return;
            unrealizedDerMargin = value;
            
            RaisePropertyChanged(ViewIndex.UnrealizedDerMargin);
        }
    }
    public double UnrealizedComMargin
    {
        get => unrealizedComMargin;
        set
        {
            if (unrealizedComMargin == value)
                return;
            unrealizedComMargin = value;
          
            RaisePropertyChanged(ViewIndex.UnrealizedComMargin);
        }
    }

    /// <summary>
    /// MarkToMarket Amount
    /// </summary>
    public double MtoM
    {
        // Reads mtoMAmt, the field behind this property.
        get => mtoMAmt;
        set
        {
            if (mtoMAmt == value)
                return;
            mtoMAmt = value;
            // Notifies under ViewIndex.Mtomam, so listeners for the mark-to-market amount must
            // match that key.
            RaisePropertyChanged(ViewIndex.Mtomam);
        }
    }
    /// <summary>
    /// Each UP/DWN property stores the value it is given; nothing here derives it from MtoM or from
    /// other fields.
    /// </summary>
    public double MtoM_UP2
    {
        get => mtoM_UP2;
        set
        {
            if (mtoM_UP2 == value)
                return;
            mtoM_UP2 = value;
            RaisePropertyChanged(ViewIndex.MtoM_UP2);
        }
    }
    public double MtoM_DWN2
    {
        get => mtoM_DWN2;
        set
        {
            if (mtoM_DWN2 == value)
                return;
            mtoM_DWN2 = value;
            RaisePropertyChanged(ViewIndex.MtoM_DWN2);
        }
    }
    public double MtoM_UP4
    {
        get => mtoM_UP4;
        set
        {
            if (mtoM_UP4 == value)
                return;
            mtoM_UP4 = value;
            RaisePropertyChanged(ViewIndex.MtoM_UP4);
        }
    }
    public double MtoM_DWN4
    {
        get => mtoM_DWN4;
        set
        {
            if (mtoM_DWN4 == value)
                return;
            mtoM_DWN4 = value;
            RaisePropertyChanged(ViewIndex.MtoM_DWN4);
        }
    }
    public double MtoM_UP6
    {
        get => mtoM_UP6;
        set
        {
            if (mtoM_UP6 == value)
                return;
            mtoM_UP6 = value;
            RaisePropertyChanged(ViewIndex.MtoM_UP6);
        }
    }
    public double MtoM_DWN6
    {
        get => mtoM_DWN6;
        set
        {
            if (mtoM_DWN6 == value)
                return;
            mtoM_DWN6 = value;
            RaisePropertyChanged(ViewIndex.MtoM_DWN6);
        }
    }
    public double MtoM_UP8
    {
        get => mtoM_UP8;
        set
        {
            if (mtoM_UP8 == value)
                return;
            mtoM_UP8 = value;
            RaisePropertyChanged(ViewIndex.MtoM_UP8);
        }
    }
    public double MtoM_DWN8
    {
        get => mtoM_DWN8;
        set
        {
            if (mtoM_DWN8 == value)
                return;
            mtoM_DWN8 = value;
            RaisePropertyChanged(ViewIndex.MtoM_DWN8);
        }
    }
    public double MtoM_UP10
    {
        get => mtoM_UP10;
        set
        {
            if (mtoM_UP10 == value)
                return;
            mtoM_UP10 = value;
            RaisePropertyChanged(ViewIndex.MtoM_UP10);
        }
    }
    public double MtoM_DWN10
    {
        get => mtoM_DWN10;
        set
        {
            if (mtoM_DWN10 == value)
                return;
            mtoM_DWN10 = value;
            RaisePropertyChanged(ViewIndex.MtoM_DWN10);
        }
    }
    /// <summary>
    /// Defaults to 2 through its field. No range is enforced, so negative or large values are
    /// stored and notified as given.
    /// </summary>
    public int Precipoint
    {
        get => precipoint;
        set
        {
            if (precipoint == value)
                return;
            precipoint = value;
            RaisePropertyChanged(ViewIndex.Precipoint);
        }
    }
    #endregion

    #region Public static Functions
    /// <summary>
    /// Get the product name from the given parameter values
    /// </summary>
    /// <param name="req"></param>
    /// <returns> Product Name</returns>
    public static string GetInstrumentNameFromRequest(RedGetParamInput req)
    {
        // Starts empty, so a request with no segment, exchange segment or product yields
        // string.Empty.
        string prod = string.Empty;
        // Segment takes precedence: when both Segment and ExchSeg report true, only Segment is
        // used and ExchSeg is ignored.
        if (req.ShouldSerializeSegment())
        {
            // The hyphen is added only when a product will follow, so Segment "A" with no product
            // gives "A", not "A-".
            prod = req.Segment;
            if (req.ShouldSerializeProduct())
            {
                prod += "-";
            }
        }
        else if (req.ShouldSerializeExchSeg())
        {
            // Reached only when ShouldSerializeSegment returned false, and gets the same hyphen
            // rule as the Segment branch.
            prod = req.ExchSeg;
            if (req.ShouldSerializeProduct())
            {
                prod += "-";
            }
        }

        // Unlike the hyphen checks above, this also requires Product to be non-null. If
        // ShouldSerializeProduct is true but Product is null, the result keeps its trailing
        // hyphen, for example "A-".
        if (req.ShouldSerializeProduct() && req.Product != null)
        {
            // If ConvertProduct throws, the exception is swallowed and prod is returned as built
            // so far. With Segment "A" that gives "A-" rather than an error.
            try
            {
                // Appends the converted form of the product, not the raw Product text. With no
                // segment and no exchange segment, the result is that converted text alone, with
                // no hyphen.
                prod += ExchProd_Data.ConvertProduct(req.Product, 0);
            }
            catch (Exception)
            {
                
            }
        }
        // Never null: every path either keeps string.Empty or appends to it.
        return prod;
    }

    /// <summary>
    /// Similar to GetInstrumentNameFromRequest function but appends the product itself instead of its instrument type
    /// </summary>
    /// <param name="req"></param>
    /// <returns>Product Name with the product appended</returns>
    public static string GetInstrumentNameFromRequestAlt(RedGetParamInput req)
    {
        // Builds the prefix exactly as GetInstrumentNameFromRequest does: Segment first, ExchSeg
        // otherwise, and a hyphen only when ShouldSerializeProduct is true.
        string prod = "";
        if (req.ShouldSerializeSegment())
        {
            prod = req.Segment;
            if (req.ShouldSerializeProduct())
            {
                prod += "-";
            }
        }
        else if (req.ShouldSerializeExchSeg())
        {
            prod = req.ExchSeg;
            if (req.ShouldSerializeProduct())
            {
                prod += "-";
            }
        }

        // No null check and no try/catch here, because plain concatenation is all that happens.
        if (req.ShouldSerializeProduct() )
        {
            // Appends req.Product unchanged. A null Product adds nothing under C# string
            // concatenation, so Segment "A" with a null Product gives "A-". Product "P" with no
            // segment gives "P".
            prod += req.Product;
        }
        // The label differs from GetInstrumentNameFromRequest only in the product part, which is
        // raw here and converted there.
        return prod;
    }
    #endregion
}
