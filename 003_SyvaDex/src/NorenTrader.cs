/*
 * Turns a block-criteria message into display strings for a grid row, and runs the block order
 * entry control. BlockListGridData does all its conversion once, in its constructor. Its string
 * properties then raise change notifications only when a value really changes. BlockOrderEntry
 * does little work itself: it fetches one shared view model from NorenStores on every call and
 * relays combo-box changes into it and into the search controls. Because every instance of the
 * control gets the same view model object, values such as the price and the protection percentage
 * carry over from one instance to the next.
 */
using System;
using System.Linq;
using MilaBex;
using NorenRTD;
using System.Windows;
using DevExpress.Xpf.Core;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;
using DevExpress.Xpf.PropertyGrid.Internal;
using FontAwesome.Sharp;
using System.Web;
using System.Runtime.CompilerServices;
using SyvaDex.CustomControls;
using Microsoft.Win32;
using QRCoder;

namespace SyvaDex
{
    /// <summary>
    /// Read-only style grid row for one block criteria: each field of the message is flattened to a
    /// display string, and the message itself is kept in Criteria.
    /// </summary>
    public sealed class BlockListGridData : ObservableObject
    {
        /// <summary>
        /// Optional fields are copied only when their ShouldSerialize check passes. Fields left
        /// unset keep their default, so a value is never taken from a field the message reports as
        /// absent.
        /// </summary>
        public BlockListGridData(OmsProtos.BlockCriteria blk)
        {
            // The source message is kept unchanged so callers can get back to the raw criteria
            // behind a displayed row.
            Criteria = blk;
            BlockType = blk.BlockType;
            ProfileName = blk.ProfileName;

            if (blk.ShouldSerializeInteropKey())
            {
                InteropKey = blk.InteropKey;
            }

            // The numeric privilege is cast to int and then to UserPrev so its description can be
            // looked up. When the field is absent, UserPriv keeps its empty-string default.
            if (blk.ShouldSerializeUserPrivilege())
            {
                UserPriv = NorenConstants.GetDescription((NorenConstants.UserPrev)(int)blk.UserPrivilege);
            }

            // Only one entity is shown, and it is the first set field in this order: account,
            // user, family, broker, region. If none is set, EntityId and TypeOfEntity stay null.
            if (blk.ShouldSerializeAcctId())
            {
                EntityId = blk.AcctId;
                TypeOfEntity = NorenConstants.GetDescription(NorenConstants.EntityType.CLIENT);
            }
            else if (blk.ShouldSerializeUserId())
            {
                EntityId = blk.UserId;
                TypeOfEntity = NorenConstants.GetDescription(NorenConstants.EntityType.USER);
            }
            else if (blk.ShouldSerializeFamilyId())
            {
                EntityId = blk.FamilyId;
                TypeOfEntity = NorenConstants.GetDescription(NorenConstants.EntityType.FAMILY);
            }
            else if (blk.ShouldSerializeBrokerId())
            {
                EntityId = blk.BrokerId;
                TypeOfEntity = NorenConstants.GetDescription(NorenConstants.EntityType.BROKER);
            }
            else if (blk.ShouldSerializeRegion())
            {
                EntityId = blk.Region;
                TypeOfEntity = NorenConstants.GetDescription(NorenConstants.EntityType.REGION);
            }

            // "NONE" is shown for an empty price type. A non-empty product is translated to its
            // description form by ExchProd_Data.
            PriceType = String.IsNullOrEmpty(blk.PriceType) ? "NONE" : blk.PriceType;
            Product = String.IsNullOrEmpty(blk.Product)
                ? "NONE"
                : ExchProd_Data.ConvertProduct(blk.Product, NorenConstants.UFTDataForm.DESCRIPTION);
            TradingSymbol = blk.TradingSymbol;

            // An empty TransType shows the combined label below. "B" maps to BUY, and any other
            // non-empty code maps to SELL.
            if (String.IsNullOrEmpty(blk.TransType))
            {
                TransType = "BY & SELL";
            }
            else
            {
                TransType = blk.TransType == "B" ? "BUY" : "SELL";
            }

            // Empty instrument fields display as "NONE". The second-leg expiry is the exception:
            // it falls back to an empty string.
            ExchSeg = String.IsNullOrEmpty(blk.ExchSeg) ? "NONE" : blk.ExchSeg;
            SymbolName = String.IsNullOrEmpty(blk.SymbolName) ? "NONE" : blk.SymbolName;
            InstrumentName = String.IsNullOrEmpty(blk.InstrumentName) ? "NONE" : blk.InstrumentName;
            OptionType = String.IsNullOrEmpty(blk.OptionType) ? "NONE" : blk.OptionType;
            ExpiryDate = String.IsNullOrEmpty(blk.ExpiryDate) ? "NONE" : blk.ExpiryDate;
            Token = String.IsNullOrEmpty(blk.Token) ? "NONE" : blk.Token;
            ExpiryDate2 = String.IsNullOrEmpty(blk.ExpiryDateLeg2) ? string.Empty : blk.ExpiryDateLeg2;

            // A strike of zero means no strike, so the column is left blank.
            if (blk.StrikePrice != 0)
            {
                if (!String.IsNullOrEmpty(blk.ExchSeg) && !String.IsNullOrEmpty(blk.TradingSymbol))
                {
                    // Converting from paisa to rupees needs the scrip's info, so the scrip is
                    // looked up by exchange segment and trading symbol.
                    MarketWatchItem scrip = ScripsStore.GetByTradingSymbol(blk.ExchSeg, blk.TradingSymbol);

                    // If the lookup finds no scrip, StrikePrice is not assigned at all and stays
                    // null.
                    if (scrip != null)
                    {
                        StrikePrice = MilaBex.PriceConvertor.ConvertPaisaToRupees(blk.StrikePrice, scrip.ScripInfo)
                            .ToString();
                    }
                }
                else
                {
                    // Without a segment and symbol there is no scrip to convert with, so the raw
                    // stored number is shown.
                    StrikePrice = blk.StrikePrice.ToString();
                }
            }
            else
            {
                StrikePrice = string.Empty;
            }

            OrdRemarks = blk.OrdRemarks;

            // This has to run after ProfileName and EntityId are set above. A profile takes
            // priority, so a row with both a profile and an entity shows PROFILE.
            if (!String.IsNullOrEmpty(ProfileName))
            {
                BlockMode = "PROFILE";
            }
            else if (!String.IsNullOrEmpty(EntityId))
            {
                BlockMode = "ENTITY";
            }
            else
            {
                BlockMode = "NONE";
            }

            if (blk.ShouldSerializeComProfileName())
            {
                ComProfileName = blk.ComProfileName;
            }

            // GSM stage shows the indicator's ToString form. When the field is absent it stays an
            // empty string.
            if (blk.ShouldSerializeGsmInd())
            {
                GsmStage = blk.GsmInd.ToString();
            }

            // The day setting flag is shown as "1" or "0". An absent field also reads "0" through
            // the field default.
            if (blk.ShouldSerializeDaySetting())
            {
                DaySpecific = blk.DaySetting ? "1" : "0";
            }
        }

        /// <summary>
        /// Every property below follows the same pattern. An ordinal comparison skips the
        /// assignment and the PropertyChanged event when the value is unchanged, so re-setting the
        /// same text does not refresh bound cells.
        /// </summary>
        public string TypeOfEntity
        {
            get { return _typeOfEntity; }
            set
            {
                if (String.Equals(_typeOfEntity, value, StringComparison.Ordinal))
                    return;
                _typeOfEntity = value;
                RaisePropertyChanged(nameof(TypeOfEntity));
            }
        }

        public string EntityId
        {
            get { return _entityId; }
            set
            {
                if (String.Equals(_entityId, value, StringComparison.Ordinal))
                    return;
                _entityId = value;
                RaisePropertyChanged(nameof(EntityId));
            }
        }

        /// <summary>
        /// Holds PROFILE, ENTITY or NONE, as derived at the end of the constructor.
        /// </summary>
        public string BlockMode
        {
            get { return _blockMode; }
            set
            {
                if (String.Equals(_blockMode, value, StringComparison.Ordinal))
                    return;
                _blockMode = value;
                RaisePropertyChanged(nameof(BlockMode));
            }
        }

        public string BlockType
        {
            get { return _blockType; }
            set
            {
                if (String.Equals(_blockType, value, StringComparison.Ordinal))
                    return;
                _blockType = value;
                RaisePropertyChanged(nameof(BlockType));
            }
        }


        public string GsmStage
        {
            get { return _gsmStage; }
            set
            {
                if (String.Equals(_gsmStage, value, StringComparison.Ordinal))
                    return;
                _gsmStage = value;
                RaisePropertyChanged(nameof(GsmStage));
            }
        }

        public string DaySpecific
        {
            get { return _daySpecific; }
            set
            {
                if (String.Equals(_daySpecific, value, StringComparison.Ordinal))
                    return;
                _daySpecific = value;
                RaisePropertyChanged(nameof(DaySpecific));
            }
        }

        public string ExchSeg
        {
            get { return _exchSeg; }
            set
            {
                if (String.Equals(_exchSeg, value, StringComparison.Ordinal))
                    return;
                _exchSeg = value;
                RaisePropertyChanged(nameof(ExchSeg));
            }
        }

        public string ExpiryDate
        {
            get { return _expiryDate; }
            set
            {
                if (String.Equals(_expiryDate, value, StringComparison.Ordinal))
                    return;
                _expiryDate = value;
                RaisePropertyChanged(nameof(ExpiryDate));
            }
        }

        public string ExpiryDate2
        {
            get { return _expiryDate2; }
            set
            {
                if (String.Equals(_expiryDate2, value, StringComparison.Ordinal))
                    return;
                _expiryDate2 = value;
                RaisePropertyChanged(nameof(ExpiryDate2));
            }
        }

        public string InstrumentName
        {
            get { return _instrumentName; }
            set
            {
                if (String.Equals(_instrumentName, value, StringComparison.Ordinal))
                    return;
                _instrumentName = value;
                RaisePropertyChanged(nameof(InstrumentName));
            }
        }

        public string OptionType
        {
            get { return _optionType; }
            set
            {
                if (String.Equals(_optionType, value, StringComparison.Ordinal))
                    return;
                _optionType = value;
                RaisePropertyChanged(nameof(OptionType));
            }
        }

        public string OrdRemarks
        {
            get { return _ordRemarks; }
            set
            {
                if (String.Equals(_ordRemarks, value, StringComparison.Ordinal))
                    return;
                _ordRemarks = value;
                RaisePropertyChanged(nameof(OrdRemarks));
            }
        }

        public string PriceType
        {
            get { return _priceType; }
            set
            {
                if (String.Equals(_priceType, value, StringComparison.Ordinal))
                    return;
                _priceType = value;
                RaisePropertyChanged(nameof(PriceType));
            }
        }

        public string Product
        {
            get { return _product; }
            set
            {
                if (String.Equals(_product, value, StringComparison.Ordinal))
                    return;
                _product = value;
                RaisePropertyChanged(nameof(Product));
            }
        }

        public string ProfileName
        {
            get { return _profileName; }
            set
            {
                if (String.Equals(_profileName, value, StringComparison.Ordinal))
                    return;
                _profileName = value;
                RaisePropertyChanged(nameof(ProfileName));
            }
        }

        public string SymbolName
        {
            get { return _symbolName; }
            set
            {
                if (String.Equals(_symbolName, value, StringComparison.Ordinal))
                    return;
                _symbolName = value;
                RaisePropertyChanged(nameof(SymbolName));
            }
        }

        public string TradingSymbol
        {
            get { return _tradingSymbol; }
            set
            {
                if (String.Equals(_tradingSymbol, value, StringComparison.Ordinal))
                    return;
                _tradingSymbol = value;
                RaisePropertyChanged(nameof(TradingSymbol));
            }
        }

        public string TransType
        {
            get { return _transType; }
            set
            {
                if (String.Equals(_transType, value, StringComparison.Ordinal))
                    return;
                _transType = value;
                RaisePropertyChanged(nameof(TransType));
            }
        }

        /// <summary>
        /// Holds rupees after conversion, the raw number when no segment or symbol was given, empty
        /// for a zero strike, or null when the scrip lookup failed.
        /// </summary>
        public string StrikePrice
        {
            get { return _strikePrice; }
            set
            {
                if (String.Equals(_strikePrice, value, StringComparison.Ordinal))
                    return;
                _strikePrice = value;
                RaisePropertyChanged(nameof(StrikePrice));
            }
        }

        public string Token
        {
            get { return _token; }
            set
            {
                if (String.Equals(_token, value, StringComparison.Ordinal))
                    return;
                _token = value;
                RaisePropertyChanged(nameof(Token));
            }
        }

        public string ComProfileName
        {
            get { return _comProfileName; }
            set
            {
                if (String.Equals(_comProfileName, value, StringComparison.Ordinal))
                    return;
                _comProfileName = value;
                RaisePropertyChanged(nameof(ComProfileName));
            }
        }

        public string InteropKey
        {
            get { return _interopKey; }
            set
            {
                if (String.Equals(_interopKey, value, StringComparison.Ordinal))
                    return;
                _interopKey = value;
                RaisePropertyChanged(nameof(InteropKey));
            }
        }

        public string UserPriv
        {
            get { return _userPriv; }
            set
            {
                if (String.Equals(_userPriv, value, StringComparison.Ordinal))
                    return;
                _userPriv = value;
                RaisePropertyChanged(nameof(UserPriv));
            }
        }

        /// <summary>
        /// A public field, not a property, so it raises no change notification.
        /// </summary>
        public OmsProtos.BlockCriteria Criteria;
        private string _typeOfEntity;
        private string _entityId;
        private string _blockMode;
        private string _blockType;
        /// <summary>
        /// These defaults are what the grid shows when the constructor finds the matching optional
        /// field unset.
        /// </summary>
        private string _gsmStage = string.Empty;
        private string _daySpecific = "0";
        private string _exchSeg;
        private string _expiryDate;
        private string _expiryDate2 = string.Empty;
        private string _instrumentName;
        private string _optionType;
        private string _ordRemarks;
        private string _priceType;
        private string _product;
        private string _profileName;
        private string _symbolName;
        private string _tradingSymbol;
        private string _transType;
        private string _strikePrice;
        private string _token;
        private string _comProfileName;
        private string _interopKey;
        private string _userPriv = string.Empty;
    }

    /// <summary>
    /// Interaction logic for BlockOrderEntry.xaml
    /// </summary>
    public sealed partial class BlockOrderEntry : UserControl
    {
        /// <summary>
        /// Read from the static store once, when the control is created. A later replacement of
        /// that window in the store is not seen here.
        /// </summary>
        public OrderEntryWindow OrderWindow = NorenStores.NorenWindows.orderEntryWindow;

        /// <summary>
        /// transType picks buy or sell on the shared view model. The call order matters: named
        /// controls exist only after InitializeComponent, and the view model gets its
        /// back-reference before it becomes the DataContext.
        /// </summary>
        public BlockOrderEntry(NorenConstants.TransType transType)
        {
            InitializeComponent();
            // Each call returns the same store-held view model, so these settings replace whatever
            // a previous entry control left there.
            GetViewModel().IsBuy = transType == NorenConstants.TransType.BUY;
            GetViewModel().Symbol = "NIFTY::24999";
            GetViewModel().SetBlockOrderEntry(this);
            DataContext = GetViewModel();
            QuantityBox.Focus();
            // The scrip search is given the scrips source and the view model's scrip pairs before
            // Select gives it focus.
            ScripSearch.SetOkName(NorenStores.scripsDb);
            ScripSearch.SetScripPairSource(GetViewModel().ScripPairs);
            ScripSearch.Select();
            ClientSearch.SetOkName(NorenStores.clientsDb);
            // A client picked in the search box is passed to the view model through
            // OnClientSelected.
            ClientSearch.RegisterValueChangedAction(GetViewModel().OnClientSelected);
        }

        /// <summary>
        /// Returns the store's shared instance rather than an object owned by this control.
        /// </summary>
        public BlockOrderEntryViewModel GetViewModel()
        {
            return NorenStores.blockOrderEntryViewModel;
        }

        //when price type is changed
        private void OnPriceTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            string priceType = string.Empty;

            // With no selection the handler returns at once, so the enable states, protection
            // value and prices stay as they were.
            if (PriceTypeCombo.SelectedItem == null)
                return;
            priceType = PriceTypeCombo.SelectedItem.ToString();

            // Warnings are turned back on for every price type. Only STP_SL turns them off again
            // below.
            PriceBox.SuppressWarnings = false;
            // LIMIT takes a price but no trigger, and it clears the market protection.
            if (priceType == "LIMIT")
            {
                PriceBox.IsEnabled = true;
                TriggerPriceBox.IsEnabled = false;
                GetViewModel().OrderMarginEnabled = true;
                GetViewModel().mktProtPerc = "0";

            }

            else if (priceType == "MARKET")
            {
                PriceBox.IsEnabled = false;
                TriggerPriceBox.IsEnabled = false;
                GetViewModel().OrderMarginEnabled = true;
                // MARKET and STP_MARKET keep the protection percentage after revalidating it
                // against the current scrip. Every other type forces it to "0".
                GetViewModel().mktProtPerc = DataValidator.GetMarketProtection(GetViewModel().CurrentScrip, "MARKET", GetViewModel().mktProtPerc);

            }

            else if (priceType == "STP_LIMIT")
            {
                PriceBox.IsEnabled = true;
                TriggerPriceBox.IsEnabled = true;
                GetViewModel().OrderMarginEnabled = true;
                GetViewModel().mktProtPerc = "0";
            }

            else if (priceType == "STP_MARKET")
            {
                PriceBox.IsEnabled = false;
                TriggerPriceBox.IsEnabled = true;
                GetViewModel().OrderMarginEnabled = true;
                GetViewModel().mktProtPerc = DataValidator.GetMarketProtection(GetViewModel().CurrentScrip, "STP_MARKET", GetViewModel().mktProtPerc);

            }

            else if (priceType == "STP_SL")
            {
                // STP_SL takes a price only, turns off the order margin, and silences price
                // warnings.
                PriceBox.IsEnabled = true;
                TriggerPriceBox.IsEnabled = false;
                GetViewModel().OrderMarginEnabled = false;
                GetViewModel().mktProtPerc = "0";
                PriceBox.SuppressWarnings = true;
            }

            else
            {
                // An unrecognised price type disables the price inputs through the view model
                // instead of toggling the boxes here.
                GetViewModel().EnablePriceInputs(false);
                GetViewModel().OrderMarginEnabled = true;
                GetViewModel().mktProtPerc = "0";
            }
            // Any handled change of price type resets both prices to "0", so a value typed under
            // the previous type is not carried over.
            GetViewModel().TriggerPrice = "0";
            GetViewModel().Price = "0";
        }

        //when block type is changed
        private void OnBlockTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            string blockType = string.Empty;

            // As with the price type, a cleared selection is ignored.
            if (BlockTypeCombo.SelectedItem == null)
                return;
            blockType = BlockTypeCombo.SelectedItem.ToString();

            // The search control gets the block type before its label changes.
            ScripSearch.SetBlockType(blockType);

            // The plain "SCRIP" label appears only for a BL order with type BLOCK. In every other
            // case the type is added to the label, so BLOCK on a non-BL order shows
            // "SCRIP<BLOCK>".
            if (GetViewModel().IsBLOrder == true && blockType == "BLOCK")
            {
                ScripSearch.SetLabel("SCRIP");
            }
            else
            {
                ScripSearch.SetLabel("SCRIP<" + blockType + ">");
            }

        }

        /// <summary>
        /// Choosing pro turns BluMode off, except in BluModify mode, where the current BluMode
        /// stays.
        /// </summary>
        private void OnProClientSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (GetViewModel().IsPro && !GetViewModel().IsBluModifyMode && GetViewModel().IsBluMode)
                GetViewModel().IsBluMode = false;
        }
    }
}
