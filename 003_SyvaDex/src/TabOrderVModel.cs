/*
 * Serves as the view model for the order-preferences tab, holding per-exchange order defaults,
 * per-exchange preset values, a quantity-pick preference and a set of checkbox flags. Choosing an
 * exchange or a trading level reloads the product, order-type and duration lists from
 * NorenStores.userData. Later changes to those selections are written by SetOrderVal into the
 * ExchPrefs entry keyed by the exchange alone, or by the exchange plus the level. The _ChkExcg
 * flag is raised while an exchange loads so that the cascade of setters does not write back, and
 * _DoNotUpdate is raised while ApplyPref reads stored settings. SavePref first writes everything
 * to the settings store and only then checks the MPP and disclosed-quantity ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;

using DevExpress.Xpf.LayoutControl;

using System.Collections.Concurrent;
using FontAwesome.Sharp;

using System.Timers;
using QRCoder;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;
using System.Security.Cryptography;
using MilaBex;
using System.Net.Http;
using System.Text.Json;
using System.Resources;
using System.Drawing.Imaging;

using System.Windows.Ink;
using static SyvaDex.UFTConstants;
using SyvaDex;
using DevExpress.XtraRichEdit;
using SyreVex;
using System.Windows.Threading;
using System.Threading.Channels;
using DevExpress.Mvvm.POCO;
using static MilaBex.NorenConstants;
using System.Security.Principal;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace SyvaDex
{
    public sealed class TabOrderVModel : BaseWinViewModel
    {
        /// <summary>
        /// The owning view. SetQuantityPref reads and writes its txbQty text box directly rather
        /// than through a binding, so the view must already hold that control whenever quantity
        /// preferences are loaded or saved.
        /// </summary>
        TabOrder _tborder;
        /// <summary>
        /// Preset quantity, price and value are kept as typed text. SetPresetValue converts them to
        /// numbers when it stores them, and the SelectedExch setter refills them from the stored
        /// presets.
        /// </summary>
        private string src_PstQty;
        private string src_PstPrice;
        private string src_PstValue;

        private List<string> src_Exchange;
        private List<string> src_ExcgQtyPref;
        /// <summary>
        /// Backing for SelectedExch, the exchange whose presets are being edited. It is kept apart
        /// from src_ExchSelected, which drives the order defaults.
        /// </summary>
        public string src_SelExchg;
        /// <summary>
        /// True only while the exchSelected setter is loading an exchange. While it is set,
        /// selectedTransType stops after its change notice and SetOrderVal returns at once, so the
        /// values being loaded are not written into ExchPrefs as if the user had picked them.
        /// </summary>
        private bool _ChkExcg;
        /// <summary>
        /// True only while ApplyPref reads stored settings. SetQuantityPref skips its save branch
        /// while it is set, so restoring the pick flags does not overwrite stored quantity
        /// preferences.
        /// </summary>
        private bool _DoNotUpdate;
        private List<string> src_Prod;
        private List<string> src_Duration;
        private List<string> src_OrdTypes;
        /// <summary>
        /// Level choices bound to the level selector. bChkTransLvl edits this list in place, adding
        /// or removing the blank all-levels entry.
        /// </summary>
        private List<string> src_TrnLevel;
        private bool _chkExchbasedTransLvl;
        private string _selTransType;

        private string src_MppPrice = string.Empty;
        private bool _chkOrdConfirm = false;

        private bool _chkCanclConfirm = true;
        public string src_ExchSelected;
        public string src_Prod_Selected;
        public string src_Ord_Selected;
        public string src_OrdDur_Selected;
        public string src_DefDiscQty = string.Empty;
        private bool _chkOrdToast = true;
        private bool _chkDisblModToast = false;
        private bool _chkOrdClose = true;
        private bool _chkOrdClrAcId = false;
        private bool _chkOrdSkipFreezeQty = false;
        private bool _chkOrdSkipDiscQty = true;
        private bool _chkPlcFavScrip = false;
        private bool _chkRetainRemarks = false;
        private bool _chkConsentOtp = false;
        private bool _chkShowHoldn = true;
        private bool _bFocusPrice = true;
        private bool _chkApplyAllWindows = false;
        /// <summary>
        /// Quantity source flags: market lot, market watch, or the preset text in txbQty. When
        /// saving, SetQuantityPref tests them in that order, so market lot wins if more than one
        /// flag is set.
        /// </summary>
        private bool _bPickupMrktLot = true;
        private bool _bPickupMrktWatch = false;
        private bool _bPickupPresetVal = false;
        private bool _chkExchLvlQtyPref = false;

        #region Constructor

        /// <summary>
        /// The blank level entry. When selectedTransType is empty or equal to this value, the
        /// ExchPrefs key is the exchange name alone.
        /// </summary>
        string TransType_AllLvl = string.Empty;
        /// <summary>
        /// The two specific level values. Choosing one makes the ExchPrefs key the exchange plus
        /// TransType_Delim plus this value, and the value is also passed to the list lookups.
        /// </summary>
        string TransType_LvlII = "\u004e\x4f\x52\u004d\x41\u004c";
        string TransType_LvlI = "\u0042\u0043";

        public TabOrderVModel(TabOrder win)
        {
            this._tborder = win;

            // The list starts with the blank all-levels entry, so that entry is offered until
            // bChkTransLvl removes it.
            srcTransLvl = new List<string> { TransType_AllLvl, TransType_LvlI, TransType_LvlII };

            if (EnabledExch?.Count > 0)
            {
                // Assigning through the property runs the full exchange load in its setter, so the
                // product, order-type and duration lists are filled before the view first shows.
                this.exchSelected = EnabledExch[0];
            }

            // Both exchange lists put a blank entry ahead of the user's segments. For the quantity
            // list, bChkExchLvlQtyPref removes and restores that blank.
            this.src_Exchange = new List<string>();
            this.src_Exchange.Add(string.Empty);
            this.src_Exchange.AddRange(NorenStores.userData.UserExchSegs);

            this.src_ExcgQtyPref = new List<string>();
            this.src_ExcgQtyPref.Add(string.Empty);
            this.src_ExcgQtyPref.AddRange(NorenStores.userData.UserExchSegs);

            // This assigns the field, not the property, so nothing is loaded or saved during
            // construction. ApplyPref performs the first quantity-preference load.
            this.src_SelExcgForPref = string.Empty;
        }
        #endregion // Constructor
                
        /// <summary>
        /// The main window, used as the owner of the warning boxes that SavePref shows.
        /// </summary>
        public Window _targetWin { get => NorenStores.NorenWindows.mainWindow; }


        #region Bindings

        /// <summary>
        /// Like every bound setter below, this one returns early when the value is unchanged. On a
        /// repeated assignment that skips both the change notice and any follow-up loading or
        /// writing.
        /// </summary>
        public string pstQty
        {
            get => this.src_PstQty;
            set
            {
                if (string.Equals(this.src_PstQty, value, StringComparison.Ordinal)) return;
                this.src_PstQty = value;
                this.RaisePropertyChanged(nameof(pstQty));
            }
        }
        public string pstPrice
        {
            get => this.src_PstPrice;
            set
            {
                if (string.Equals(this.src_PstPrice, value, StringComparison.Ordinal)) return;
                this.src_PstPrice = value;
                this.RaisePropertyChanged(nameof(pstPrice));
            }
        }
        public string pstValue
        {
            get => this.src_PstValue;
            set
            {
                if (string.Equals(this.src_PstValue, value, StringComparison.Ordinal)) return;
                this.src_PstValue = value;
                this.RaisePropertyChanged(nameof(pstValue));
            }
        }
        public List<string> srcExchange
        {
            get => this.src_Exchange;
            set
            {
                if (Equals(this.src_Exchange, value)) return;
                this.src_Exchange = value;
                this.RaisePropertyChanged(nameof(srcExchange));
            }
        }

        public List<string> srcExchangeQtyPref
        {
            get => this.src_ExcgQtyPref;
            set
            {
                if (Equals(this.src_ExcgQtyPref, value)) return;
                this.src_ExcgQtyPref = value;
                this.RaisePropertyChanged(nameof(srcExchangeQtyPref));
            }
        }
        /// <summary>
        /// Presets for the exchange being left are written into ExchPresets in memory only (save is
        /// false) before the field changes. Edits in the three preset boxes therefore survive
        /// switching, and SavePref persists them later.
        /// </summary>
        public string SelectedExch
        {
            get => this.src_SelExchg;
            set
            {
                if (string.Equals(this.src_SelExchg, value, StringComparison.Ordinal)) return;

                SetPresetValue(src_SelExchg, false);

                this.src_SelExchg = value;
                this.RaisePropertyChanged(nameof(SelectedExch));
                // A null selection clears the field without touching the preset boxes.
                if (value == null) return;

                // Switching to an exchange with no stored preset shows "0" in all three boxes. Its
                // ExchPresets entry is created only when SetPresetValue runs for it, on the next
                // switch or on save.
                if (!NorenStores.userData.ExchPresets.ContainsKey(value))
                {
                    this.pstQty = "0";
                    this.pstPrice = "0";
                    this.pstValue = "0";
                }
                else
                {
                    ExchPresetValues values = NorenStores.userData.ExchPresets[value];
                    this.pstQty = values.presetQty.ToString();
                    this.pstPrice = values.presetPrice.ToString();
                    this.pstValue = values.presetValue.ToString();
                }
            }
        }

        /// <summary>
        /// Reads the same UserExchSegs list that fills srcExchange, so the constructor's first
        /// exchange is the first user segment.
        /// </summary>
        public List<string> EnabledExch { get => NorenStores.userData.UserExchSegs; }
        
        public List<string> EnabledProd
        {
            get => this.src_Prod;
            set
            {
                if (Equals(this.src_Prod, value)) return;
                this.src_Prod = value;
                this.RaisePropertyChanged(nameof(EnabledProd));
            }
        }
        public List<string> EnabledDuration
        {
            get => this.src_Duration;
            set
            {
                if (Equals(this.src_Duration, value)) return;
                this.src_Duration = value;
                this.RaisePropertyChanged(nameof(EnabledDuration));
            }
        }

        public List<string> EnabledOrdTypes
        {
            get => this.src_OrdTypes;
            set
            {
                if (Equals(this.src_OrdTypes, value)) return;
                this.src_OrdTypes = value;
                this.RaisePropertyChanged(nameof(EnabledOrdTypes));
            }
        }
        public List<string> srcTransLvl
        {
            get => this.src_TrnLevel;
            set
            {
                if (Equals(this.src_TrnLevel, value)) return;
                this.src_TrnLevel = value;
                this.RaisePropertyChanged(nameof(srcTransLvl));
            }
        }

        public bool bChkTransLvl
        {
            get => this._chkExchbasedTransLvl;
            set
            {
                if (this._chkExchbasedTransLvl == value) return;
                this._chkExchbasedTransLvl = value;
                this.RaisePropertyChanged(nameof(bChkTransLvl));


                // Per-level mode removes the blank entry, so only specific levels can be chosen.
                // Turning the mode off restores the blank and selects it.
                if (this._chkExchbasedTransLvl)
                {
                    this.srcTransLvl.Remove(TransType_AllLvl);
                    // Only on a user toggle, not during an exchange load, the exchange-wide
                    // entry's values are copied into each per-level entry that already exists, so
                    // both levels start from the exchange-wide defaults. A level with no entry is
                    // not created here.
                    if (!string.IsNullOrEmpty(exchSelected) && !_ChkExcg)
                    {
                        string transType;
                        transType = exchSelected + UFTConstants.TransSuffixLvlI;
                        if (NorenStores.userData.ExchPrefs.ContainsKey(transType))
                            NorenStores.userData.ExchPrefs[transType].CopyFrom(NorenStores.userData.ExchPrefs[exchSelected]);
                        transType = exchSelected + UFTConstants.TransSuffixLvlII;
                        if (NorenStores.userData.ExchPrefs.ContainsKey(transType))
                            NorenStores.userData.ExchPrefs[transType].CopyFrom(NorenStores.userData.ExchPrefs[exchSelected]);
                    }
                    // Selecting the first specific level runs the selectedTransType setter. That
                    // setter reloads the lists and writes the first choices into that level's
                    // entry.
                    this.selectedTransType = TransType_LvlI;
                }
                else
                {
                    // The Contains check stops a second blank entry from being added.
                    if (srcTransLvl.Contains(TransType_AllLvl) == false)
                        srcTransLvl.Add(TransType_AllLvl);

                    // Choosing the blank entry switches the key back to the exchange name alone.
                    this.selectedTransType = TransType_AllLvl;


                }

            }
        }

        public string selectedTransType
        {
            get => this._selTransType;
            set
            {
                if (string.Equals(this._selTransType, value, StringComparison.Ordinal)) return;
                this._selTransType = value;
                this.RaisePropertyChanged(nameof(selectedTransType));
                // During an exchange load, exchSelected performs the reload itself after setting
                // the level, so this setter stops after the change notice.
                if (_ChkExcg) return;
                // For exchange X and level L the key is X + TransType_Delim + L. For a blank level
                // it is just X.
                string transType = string.IsNullOrEmpty(_selTransType) || _selTransType == TransType_AllLvl  ? exchSelected : (exchSelected + TransType_Delim + _selTransType);
                EnabledProd = NorenStores.userData.GetProductTypes(exchSelected, OrderMode.Regular, true, false, false, _selTransType);
                EnabledOrdTypes = NorenStores.userData.GetOrderTypes(OrderMode.Regular, exchSelected, _selTransType);
                EnabledDuration = NorenStores.userData.GetOrderDurations(OrderMode.Regular, exchSelected, _selTransType);
                // Each first choice is assigned and then written explicitly. The property setter
                // writes only when its value changes, so if the new level's first choice equals
                // the previous one, this explicit SetOrderVal call is what stores it in the new
                // level's entry.
                if (EnabledProd?.Count > 0)
                {
                    this.prodSelected = EnabledProd[0];
                    SetOrderVal(OrderTabItems.Products);
                }
                if (EnabledOrdTypes?.Count > 0)
                {
                    this.ordtypeSelected = EnabledOrdTypes[0];
                    SetOrderVal(OrderTabItems.OrderType);
                }
                if (EnabledDuration?.Count > 0)
                {
                    this.ordDurSelected = EnabledDuration[0];
                    SetOrderVal(OrderTabItems.Duration);
                }
                // Resetting to null first (null skips the write in defDiscQ's setter) makes the
                // next assignment always count as a change, so it raises a notice and runs
                // SetOrderVal(DiscQty) for this key. If no entry exists for the key, the value
                // stays null and the box shows nothing.
                this.defDiscQ = null;
                if (NorenStores.userData.ExchPrefs.ContainsKey(transType))
                {
                    var vals = NorenStores.userData.ExchPrefs[transType];
                    // A null entry, or a blank or whitespace disclosed quantity, is shown as
                    // empty.
                    if (vals != null && !string.IsNullOrWhiteSpace(vals.defDiscQty))
                    {
                        this.defDiscQ = vals.defDiscQty;
                    }
                    else
                    {
                        this.defDiscQ = string.Empty;
                    }
                }
                // This final call with None writes no field. It only makes sure the key's entry
                // exists and that its all-levels flag matches the chosen level. A null level skips
                // it.
                if (value != null) SetOrderVal(OrderTabItems.None);
            }
        }
        public string exchSelected
        {
            get => this.src_ExchSelected;
            set
            {
                if (string.Equals(this.src_ExchSelected, value, StringComparison.Ordinal)) return;
                this.src_ExchSelected = value;
                this.RaisePropertyChanged(nameof(exchSelected));
                if (value == null) return;

                // The flag stays true for the whole load. The nested bChkTransLvl and
                // selectedTransType setters, and the SetOrderVal calls made by the selection
                // setters, all skip writing, so loading an exchange leaves ExchPrefs unchanged.
                this._ChkExcg = true;
                // Mode is chosen in three cases. If an exchange-wide entry exists, its bIsAllLvl
                // flag picks all-levels or the first level. If not, but a per-level entry exists
                // for either suffix, per-level mode is used. Otherwise all-levels mode is used.
                if (NorenStores.userData.ExchPrefs.ContainsKey(src_ExchSelected) && NorenStores.userData.ExchPrefs[src_ExchSelected] != null)
                {
                    if (NorenStores.userData.ExchPrefs[src_ExchSelected].bIsAllLvl == true)
                    {
                        // The explicit level assignment is still needed here. If bChkTransLvl is
                        // already false its setter returns early and selects nothing, for example
                        // when moving between two exchanges that are both in all-levels mode.
                        this.bChkTransLvl = false;
                        this.selectedTransType = TransType_AllLvl;
                    }
                    else
                    {
                        this.bChkTransLvl = true;
                        this.selectedTransType = TransType_LvlI;
                    }
                }
                else if (NorenStores.userData.ExchPrefs.ContainsKey(src_ExchSelected + UFTConstants.TransSuffixLvlI)
                    || NorenStores.userData.ExchPrefs.ContainsKey(src_ExchSelected + UFTConstants.TransSuffixLvlII))
                {
                    this.bChkTransLvl = true;
                    this.selectedTransType = TransType_LvlI;
                }
                else
                {
                    // Both orders end on the blank level, because the flag setter also selects it
                    // when the flag actually changes.
                    this.selectedTransType = TransType_AllLvl;
                    this.bChkTransLvl = false;
                }


                // Because _ChkExcg made selectedTransType skip its reload, the lists are fetched
                // here for the level just chosen. The SetOrderVal calls below return early while
                // the flag is still set, so the first entries are shown but not written.
                string transType = string.IsNullOrEmpty(_selTransType) || _selTransType == TransType_AllLvl ? exchSelected :  (exchSelected + TransType_Delim + _selTransType);
                EnabledProd = NorenStores.userData.GetProductTypes(exchSelected, OrderMode.Regular, true, false, false, _selTransType);
                EnabledOrdTypes = NorenStores.userData.GetOrderTypes(OrderMode.Regular, exchSelected, _selTransType);
                EnabledDuration = NorenStores.userData.GetOrderDurations(OrderMode.Regular, exchSelected, _selTransType);
                if (EnabledProd?.Count > 0)
                { 
                    this.prodSelected = EnabledProd[0];
                    SetOrderVal(OrderTabItems.Products);
                }
                if (EnabledOrdTypes?.Count > 0)
                { 
                    this.ordtypeSelected = EnabledOrdTypes[0];
                    SetOrderVal(OrderTabItems.OrderType);
                }
                if (EnabledDuration?.Count > 0)
                { 
                    this.ordDurSelected = EnabledDuration[0];
                    SetOrderVal(OrderTabItems.Duration);
                }

                // Same display rule as in selectedTransType: a missing or blank stored value is
                // shown as empty.
                if (NorenStores.userData.ExchPrefs.ContainsKey(transType))
                {
                    var vals = NorenStores.userData.ExchPrefs[transType];
                    if (vals != null && !string.IsNullOrWhiteSpace(vals.defDiscQty))
                    {
                        this.defDiscQ = vals.defDiscQty;
                    }
                    else
                    {
                        this.defDiscQ = string.Empty;
                    }
                }

                // Writes are allowed again from here on. Later user changes to the selections flow
                // through SetOrderVal into ExchPrefs.
                _ChkExcg = false;
            }
        }

        public string prodSelected
        {
            get => this.src_Prod_Selected;
            set
            {
                if (string.Equals(this.src_Prod_Selected, value, StringComparison.Ordinal)) return;
                this.src_Prod_Selected = value;
                this.RaisePropertyChanged(nameof(prodSelected));
                // Each selection setter writes only its own field into the entry for the current
                // key. Null clears the selection without writing.
                if (value != null) SetOrderVal(OrderTabItems.Products);
            }
        }
        public string ordtypeSelected
        {
            get => this.src_Ord_Selected;
            set
            {
                if (string.Equals(this.src_Ord_Selected, value, StringComparison.Ordinal)) return;
                this.src_Ord_Selected = value;
                this.RaisePropertyChanged(nameof(ordtypeSelected));
                if (value != null) SetOrderVal(OrderTabItems.OrderType);
            }
        }
        public string ordDurSelected
        {
            get => this.src_OrdDur_Selected;
            set
            {
                if (string.Equals(this.src_OrdDur_Selected, value, StringComparison.Ordinal)) return;
                this.src_OrdDur_Selected = value;
                this.RaisePropertyChanged(nameof(ordDurSelected));
                if (value != null) SetOrderVal(OrderTabItems.Duration);
            }
        }
        public string defDiscQ
        {
            get => this.src_DefDiscQty;
            set
            {
                if (string.Equals(this.src_DefDiscQty, value, StringComparison.Ordinal)) return;
                this.src_DefDiscQty = value;
                this.RaisePropertyChanged(nameof(defDiscQ));
                // A null value, used by selectedTransType as a reset, skips the write.
                if (value != null) SetOrderVal(OrderTabItems.DiscQty);
            }
        }

        /// <summary>
        /// The checkbox flags from here down only hold state. ApplyPref fills them from the
        /// settings store and SavePref writes them back, each with the same default in both places.
        /// </summary>
        public bool chkOrdConfirm
        {
            get => this._chkOrdConfirm;
            set
            {
                if (this._chkOrdConfirm == value) return;
                this._chkOrdConfirm = value;
                this.RaisePropertyChanged(nameof(chkOrdConfirm));
            }
        }
        public bool chkCanclConfirm
        {
            get => this._chkCanclConfirm;
            set
            {
                if (this._chkCanclConfirm == value) return;
                this._chkCanclConfirm = value;
                this.RaisePropertyChanged(nameof(chkCanclConfirm));
            }
        }
        public bool chkOrdToast
        {
            get => this._chkOrdToast;
            set
            {
                if (this._chkOrdToast == value) return;
                this._chkOrdToast = value;
                this.RaisePropertyChanged(nameof(chkOrdToast));
            }
        }
        public bool chkDisblModToast
        {
            get => this._chkDisblModToast;
            set
            {
                if (this._chkDisblModToast == value) return;
                this._chkDisblModToast = value;
                this.RaisePropertyChanged(nameof(chkDisblModToast));
            }
        }
        public bool chkOrdClose
        {
            get => this._chkOrdClose;
            set
            {
                if (this._chkOrdClose == value) return;
                this._chkOrdClose = value;
                this.RaisePropertyChanged(nameof(chkOrdClose));
            }
        }

        public bool chkOrdClrAcId
        {
            get => this._chkOrdClrAcId;
            set
            {
                if (this._chkOrdClrAcId == value) return;
                this._chkOrdClrAcId = value;
                this.RaisePropertyChanged(nameof(chkOrdClrAcId));
            }
        }
        public bool chkOrdSkipDiscQty
        {
            get => this._chkOrdSkipDiscQty;
            set
            {
                if (this._chkOrdSkipDiscQty == value) return;
                this._chkOrdSkipDiscQty = value;
                this.RaisePropertyChanged(nameof(chkOrdSkipDiscQty));
            }
        }
        public bool chkOrdSkipFreezeQty
        {
            get => this._chkOrdSkipFreezeQty;
            set
            {
                if (this._chkOrdSkipFreezeQty == value) return;
                this._chkOrdSkipFreezeQty = value;
                this.RaisePropertyChanged(nameof(chkOrdSkipFreezeQty));
            }
        }
        public bool chkClk1PlcFavScrip
        {
            get => this._chkPlcFavScrip;
            set
            {
                if (this._chkPlcFavScrip == value) return;
                this._chkPlcFavScrip = value;
                this.RaisePropertyChanged(nameof(chkClk1PlcFavScrip));
            }
        }
        public bool chkRetainRemarks
        {
            get => this._chkRetainRemarks;
            set
            {
                if (this._chkRetainRemarks == value) return;
                this._chkRetainRemarks = value;
                this.RaisePropertyChanged(nameof(chkRetainRemarks));
            }
        }
        public bool chkConsentOtp
        {
            get => this._chkConsentOtp;
            set
            {
                if (this._chkConsentOtp == value) return;
                this._chkConsentOtp = value;
                this.RaisePropertyChanged(nameof(chkConsentOtp));
            }
        }

        public bool chkShowHoldn
        {
            get => this._chkShowHoldn;
            set
            {
                if (this._chkShowHoldn == value) return;
                this._chkShowHoldn = value;
                this.RaisePropertyChanged(nameof(chkShowHoldn));
            }
        }
        public bool bFocusPrice
        {
            get => this._bFocusPrice;
            set
            {
                if (this._bFocusPrice == value) return;
                this._bFocusPrice = value;
                this.RaisePropertyChanged(nameof(bFocusPrice));
            }
        }
        public bool chkApplyAllWindows
        {
            get => this._chkApplyAllWindows;
            set
            {
                if (this._chkApplyAllWindows == value) return;
                this._chkApplyAllWindows = value;
                this.RaisePropertyChanged(nameof(chkApplyAllWindows));
            }
        }
        public bool bPickMrktLot
        {
            get => this._bPickupMrktLot;
            set
            {
                if (this._bPickupMrktLot == value) return;
                this._bPickupMrktLot = value;
                this.RaisePropertyChanged(nameof(bPickMrktLot));
            }
        }
        public bool bPickMrktWatch
        {
            get => this._bPickupMrktWatch;
            set
            {
                if (this._bPickupMrktWatch == value) return;
                this._bPickupMrktWatch = value;
                this.RaisePropertyChanged(nameof(bPickMrktWatch));
            }
        }

        public bool bPickPreset
        {
            get => this._bPickupPresetVal;
            set
            {
                if (this._bPickupPresetVal == value) return;
                this._bPickupPresetVal = value;
                this.RaisePropertyChanged(nameof(bPickPreset));
            }
        }


        /// <summary>
        /// Text for the MPP percentages. SavePref stores the pair only if both parse to values
        /// between 0 and 100 inclusive.
        /// </summary>
        public string mppMkt
        {
            get => this.src_MppPrice;
            set
            {
                if (string.Equals(this.src_MppPrice, value, StringComparison.Ordinal)) return;
                this.src_MppPrice = value;
                this.RaisePropertyChanged(nameof(mppMkt));
            }
        }


        string src_MppSLPrice = string.Empty;

        public string mppSlMkt
        {
            get => this.src_MppSLPrice;
            set
            {
                if (string.Equals(this.src_MppSLPrice, value, StringComparison.Ordinal)) return;
                this.src_MppSLPrice = value;
                this.RaisePropertyChanged(nameof(mppSlMkt));
            }
        }

        public bool bChkExchLvlQtyPref
        {
            get => this._chkExchLvlQtyPref;
            set
            {
                if (this._chkExchLvlQtyPref == value) return;
                this._chkExchLvlQtyPref = value;
                this.RaisePropertyChanged(nameof(bChkExchLvlQtyPref));


                // Turning this on removes the blank entry and selects the first exchange, which
                // saves the current values under the global key (the old selection was blank) and
                // loads that exchange's values. Turning it off restores the blank and selects it,
                // which loads the global key.
                if (this._chkExchLvlQtyPref)
                {
                    src_ExcgQtyPref.Remove(string.Empty);
                    // With no user segments the list is empty after the removal, so the selection
                    // is left as it is.
                    if (src_ExcgQtyPref.Count > 0)
                        SelExchForQtyPref = src_ExcgQtyPref[0];
                }
                else
                {
                    if (src_ExcgQtyPref.Contains(string.Empty) == false)
                        src_ExcgQtyPref.Add(string.Empty);

                    SelExchForQtyPref = string.Empty;
                }
            }
        }

        string src_SelExcgForPref;
        public string SelExchForQtyPref
        {
            get => this.src_SelExcgForPref;
            set
            {
                if (string.Equals(this.src_SelExcgForPref, value, StringComparison.Ordinal)) return;

                // Values are saved under the old key only when moving to a non-empty exchange.
                // Moving to the blank entry loads the global value without saving the exchange
                // being left. While _DoNotUpdate is set, the save branch returns at once.
                if (!string.IsNullOrEmpty(value))
                    SetQuantityPref(true, src_SelExcgForPref);

                this.src_SelExcgForPref = value;
                this.RaisePropertyChanged(nameof(SelExchForQtyPref));

                // Loads the new selection's preference. A null or blank value loads the global
                // key.
                SetQuantityPref(false, value);
            }
        }


        #endregion //Bindings

        #region Internal Functions/Methods

        private void ApplyPrefSettings()
        {
            // Rebuilds DefaultExchSegs from segDataStore. Where a segment appears more than once,
            // the first item listed wins, because the ContainsKey check skips later ones.
            NorenStores.userData.DefaultExchSegs.Clear();
            foreach (SegExchData xExc in SegExchData.segDataStore)
            {
                if (!NorenStores.userData.DefaultExchSegs.ContainsKey(xExc.Segment))
                {
                    NorenStores.userData.DefaultExchSegs.Add(xExc.Segment, xExc.SelectedExch);
                }
            }
            string someStr = string.Empty;
            // Both dictionaries are serialized and written under their own settings keys. Each
            // write replaces the whole stored dictionary.
            UFT_Helper.TrySerializeString<Dictionary<string, string>>(NorenStores.userData.DefaultExchSegs, ref someStr);
            NorenStores.settingsStore.SetValue(UFTConstants.DefaultExchSegKey, someStr, string.Empty);

            someStr = string.Empty;
            UFT_Helper.TrySerializeString<Dictionary<string, ExchPrefValues>>(NorenStores.userData.ExchPrefs, ref someStr);
            NorenStores.settingsStore.SetValue(UFTConstants.ExchPreferenceKey, someStr, string.Empty);

        }
        private void SetOrderVal(OrderTabItems item)
        {
            if (_ChkExcg) return;
            ExchPrefValues val = null;
            // The key rule matches selectedTransType and exchSelected: the exchange name alone for
            // the blank level, otherwise the exchange plus the delimiter plus the level.
            string transType = string.IsNullOrEmpty(selectedTransType) || selectedTransType == TransType_AllLvl? exchSelected : exchSelected + TransType_Delim + selectedTransType;
            if (NorenStores.userData.ExchPrefs.ContainsKey(transType))
            {
                val = NorenStores.userData.ExchPrefs[transType];
            }
            else
            {
                // A missing entry is created with Exchange set to the current exchange. The
                // disclosed-quantity segment checks here and in SavePref read that field.
                val = new ExchPrefValues();
                val.Exchange = exchSelected;
                NorenStores.userData.ExchPrefs.Add(transType, val);
            }
            // Choosing a specific level marks the exchange-wide entry, where one is stored, as not
            // all-levels. Choosing all levels marks it as all-levels. The exchSelected setter reads
            // this flag to restore the mode, or the per-level entries when no such entry is stored.
            if (transType != exchSelected)
            {
                if (NorenStores.userData.ExchPrefs.TryGetValue(exchSelected, out ExchPrefValues allLvl))
                    allLvl.bIsAllLvl = false;
            }
            else
            {
                val.bIsAllLvl = true;
            }


            // Only the field named by item is written. None writes nothing beyond the entry
            // creation and flag update above.
            switch (item)
            {
                case OrderTabItems.Products:
                    val.defProduct = prodSelected;
                    break;
                case OrderTabItems.OrderType:
                    val.defOrderType = ordtypeSelected;
                    break;
                case OrderTabItems.Duration:
                    val.defOrdDuration = ordDurSelected;
                    break;
                case OrderTabItems.DiscQty:
                    // For exchanges whose segment equals SegNoDiscQty, the stored disclosed
                    // quantity is always empty, whatever is typed.
                    if (SyreVex.ExchangePref.GetSegment(val.Exchange) == UFTConstants.SegNoDiscQty)
                    {
                        val.defDiscQty = string.Empty;
                    }
                    else
                    {
                        val.defDiscQty = defDiscQ;
                    }
                    break;
                case OrderTabItems.None:
                default:
                    break;
            }
        }


        public void ApplyPref()
        {
            // Raised before any flag is assigned, because setting bChkExchLvlQtyPref can change
            // SelExchForQtyPref, which would otherwise save the text box into the stored quantity
            // preference.
            _DoNotUpdate = true;
            this.chkOrdConfirm = NorenStores.settingsStore.GetValue(PrefOrdConfirm, false);
            this.chkCanclConfirm = NorenStores.settingsStore.GetValue(PrefCanclConfirm, true);
            this.chkOrdToast = NorenStores.settingsStore.GetValue(PrefOrdToast, true);
            this.chkDisblModToast = NorenStores.settingsStore.GetValue(PrefDisblModToast, false);
            this.bFocusPrice = NorenStores.settingsStore.GetValue(PrefFocusPrice, true);
            this.chkOrdClose = NorenStores.settingsStore.GetValue(PrefOrdClose, true);
            this.chkOrdClrAcId = NorenStores.settingsStore.GetValue(PrefOrdClrAcId, false);
            this.chkRetainRemarks = NorenStores.settingsStore.GetValue(PrefRetainRemarks, false);
            this.chkConsentOtp = NorenStores.settingsStore.GetValue(PrefConsentOtp, false);

            this.chkOrdSkipDiscQty = NorenStores.settingsStore.GetValue(PrefOrdSkipDiscQty, true);
            this.chkOrdSkipFreezeQty = NorenStores.settingsStore.GetValue(PrefOrdSkipFreezeQty, false);
            this.chkClk1PlcFavScrip = NorenStores.settingsStore.GetValue(PrefClk1PlcFavScrip, false);
            this.chkApplyAllWindows = NorenStores.settingsStore.GetValue(PrefApplyAllWindows, false);
            // When the stored value is true and the flag was false, this selects the first
            // exchange and loads its quantity preference through the setters.
            this.bChkExchLvlQtyPref = NorenStores.settingsStore.GetValue(PrefExchLvlQtyPref, false);
            this.chkShowHoldn = NorenStores.settingsStore.GetValue(PrefShowHoldn, true);
            this.mppMkt = NorenStores.settingsStore.GetValue(UFTConstants.PrefMppMkt, string.Empty);
            this.mppSlMkt = NorenStores.settingsStore.GetValue(UFTConstants.PrefMppSlMkt, string.Empty);


            // When the stored flag is false, the setter usually returns early because false is
            // also its initial value. The global preference is therefore loaded explicitly here.
            if (!bChkExchLvlQtyPref)
                SetQuantityPref(false, string.Empty);

            _DoNotUpdate = false;
        }

        private void SetQuantityPref(bool save, string exch = "")
        {
            string prefKey;
            // Example: exchange "A" gives PrefQtyPref + QtyPrefDelim + "A", while a blank or
            // all-levels value gives PrefQtyPref alone.
            if (string.IsNullOrEmpty(exch)|| exch == TransType_AllLvl)
            {
                prefKey = UFTConstants.PrefQtyPref;
            }
            else
            {
                prefKey = UFTConstants.PrefQtyPref + UFTConstants.QtyPrefDelim + exch;
            }
            string someStr;
            if (save)
            {
                // Saving is suppressed while ApplyPref is loading.
                if (_DoNotUpdate) return;
                someStr=string.Empty;
                if (bPickMrktLot)
                    someStr = UFTConstants.QtyPrefMarketLot;
                else if (bPickMrktWatch)
                    someStr = UFTConstants.QtyPrefMarketWatch;
                else
                {
                    // Preset mode stores the raw text box contents, and whitespace-only text is
                    // stored as empty.
                    someStr = _tborder.txbQty.Text;
                    if(string.IsNullOrWhiteSpace(_tborder.txbQty.Text))
                    {
                        someStr = string.Empty;
                    }
                }
                NorenStores.settingsStore.SetValue(prefKey, someStr, UFTConstants.QtyPrefMarketLot);
                return;
            }

            // The text box is cleared first, so it shows a number only in the preset case. A
            // missing setting reads as the market-lot marker.
            _tborder.txbQty.Text = string.Empty;
            string val = NorenStores.settingsStore.GetValue(prefKey, UFTConstants.QtyPrefMarketLot);
            // Only the matching flag is set to true here. The other pick flags are not cleared by
            // this method.
            if (val == UFTConstants.QtyPrefMarketLot)
                bPickMrktLot = true;
            else if (val == UFTConstants.QtyPrefMarketWatch)
                bPickMrktWatch = true;
            else
            {
                bPickPreset = true;
                if(string.IsNullOrWhiteSpace(val))
                {
                    val = string.Empty;
                }
                _tborder.txbQty.Text = val;
            }
        }

        private void SetPresetValue(string exch, bool save)
        {
            // A blank or null exchange is ignored, so no entry is created under an empty key.
            if (string.IsNullOrWhiteSpace(exch))
                return;

            ExchPresetValues val;
            if (!NorenStores.userData.ExchPresets.ContainsKey(exch))
            {
                val = new ExchPresetValues();
                NorenStores.userData.ExchPresets.Add(exch, val);
            }
            else
            {
                val = NorenStores.userData.ExchPresets[exch];
            }

            val.presetExchange = exch;
            // Quantity and value are stored as longs and price as a double, all converted from the
            // current text boxes.
            val.presetQty = SyreVex.GeneralConvertor.ConvertStringToLong(pstQty);
            val.presetPrice = SyreVex.GeneralConvertor.GetDoubleValue(pstPrice);
            val.presetValue = SyreVex.GeneralConvertor.ConvertStringToLong(pstValue);

            // Saving serializes the whole ExchPresets dictionary, including entries captured in
            // memory by earlier SelectedExch switches.
            if (save)
            {
                string someStr = string.Empty;
                UFT_Helper.TrySerializeString<Dictionary<string, ExchPresetValues>>(NorenStores.userData.ExchPresets, ref someStr);
                NorenStores.settingsStore.SetValue(UFTConstants.ExchPresetKey, someStr, string.Empty);
            }
        }



        public void SavePref()
        {
            // Clears the loading flag, so SetOrderVal writes are not blocked after a save.
            _ChkExcg = false;
            // Order defaults and default segments are written first, then the presets shown for
            // the selected exchange.
            ApplyPrefSettings();
            SetPresetValue(SelectedExch, true);

            NorenStores.settingsStore.SetValue(PrefOrdConfirm, chkOrdConfirm, false);
            NorenStores.settingsStore.SetValue(PrefCanclConfirm, chkCanclConfirm, true);
            NorenStores.settingsStore.SetValue(PrefOrdToast, chkOrdToast, true);
            // Some OrdersStore static flags are updated alongside the stored settings they mirror.
            OrdersStore.__msg_OrderPlaced = chkOrdToast;
            NorenStores.settingsStore.SetValue(PrefDisblModToast, chkDisblModToast, false);
            OrdersStore.__msg_OrderUpdated = chkDisblModToast;
            NorenStores.settingsStore.SetValue(PrefFocusPrice, bFocusPrice, true);
            NorenStores.settingsStore.SetValue(PrefOrdClose, chkOrdClose, true);
            NorenStores.settingsStore.SetValue(PrefOrdClrAcId, chkOrdClrAcId, false);
            NorenStores.settingsStore.SetValue(PrefRetainRemarks, chkRetainRemarks, false);
            OrdersStore.__msg_RetainRmksAlert = chkRetainRemarks;
            NorenStores.settingsStore.SetValue(PrefConsentOtp, chkConsentOtp, false);
            OrdersStore.__msg_ConsentofOTP = chkConsentOtp;
            NorenStores.settingsStore.SetValue(PrefOrdSkipDiscQty, chkOrdSkipDiscQty, true);
            NorenStores.settingsStore.SetValue(PrefOrdSkipFreezeQty, chkOrdSkipFreezeQty, false);
            NorenStores.settingsStore.SetValue(PrefClk1PlcFavScrip, chkClk1PlcFavScrip, false);
            NorenStores.settingsStore.SetValue(PrefApplyAllWindows, chkApplyAllWindows, false);
            NorenStores.settingsStore.SetValue(PrefExchLvlQtyPref, bChkExchLvlQtyPref, false);
            NorenStores.settingsStore.SetValue(PrefShowHoldn, chkShowHoldn, true);

            // Sets the application resource to Visible or Collapsed for any element that looks up
            // this key.
            Application.Current.Resources[PrefShowHoldn] = chkShowHoldn?Visibility.Visible:Visibility.Collapsed;

            // Saves the current quantity pick under the selected exchange's key, or under the
            // global key when none is selected.
            SetQuantityPref(true, SelExchForQtyPref);
            double mppMkt = MilaBex.UFT_Convertor.GetDoubleValue(this.mppMkt);
            double mppSlMkt = MilaBex.UFT_Convertor.GetDoubleValue(this.mppSlMkt);
            // Both MPP values must lie within 0 to 100 inclusive. For example, "150" shows a
            // warning, and neither value is stored, so the previously stored pair remains.
            if (mppMkt > 100 || mppMkt < 0 || mppSlMkt > 100 || mppSlMkt < 0)
            {
                UFT_Helper.ShowMessageBox(_targetWin, MsgTitleWarning, MsgMppRange, IconType.Warning);
            }
            else
            {
                NorenStores.settingsStore.SetValue(PrefMppMkt, this.mppMkt, string.Empty);
                NorenStores.settingsStore.SetValue(PrefMppSlMkt, this.mppSlMkt, string.Empty);
            }
            // This check runs after everything else has been written, so a warning here does not
            // undo the save. The loop stops at the first failing entry. Entries with no value, a
            // quantity of zero or less, or a no-disclosed-quantity segment are skipped.
            foreach (KeyValuePair<string, ExchPrefValues> vals in NorenStores.userData.ExchPrefs)
            {
                if (vals.Value == null)
                    continue;
                double qty = MilaBex.UFT_Convertor.GetDoubleValue(vals.Value.defDiscQty);
                if (qty <= 0 || SyreVex.ExchangePref.GetSegment(vals.Value.Exchange) == UFTConstants.SegNoDiscQty)
                    continue;
                double per = SyreVex.ExchangePref.GetMinDiscQtyPercentage(vals.Value.Exchange);
                // Example: with a minimum of 10 for an exchange, a stored "5" shows a warning
                // naming that exchange and the minimum 10.
                if (qty < per)
                {
                    UFT_Helper.ShowMessageBox(_targetWin, MsgTitleWarning, vals.Value.Exchange + UFTConstants.MsgMinDiscQty + per, IconType.Warning);
                    return;
                }
                // Values above 100 are rejected with the maximum-quantity warning for that
                // exchange.
                if(qty>100)
                {
                    UFT_Helper.ShowMessageBox(_targetWin, MsgTitleWarning, vals.Value.Exchange + UFTConstants.MsgMaxDiscQty, IconType.Warning);
                    return;
                }
            }
        }

        #endregion //Internal Functions/Methods
    }
}
