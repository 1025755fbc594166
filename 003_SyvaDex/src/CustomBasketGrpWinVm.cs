/*
 * Backs a window that builds new custom group baskets from a user's unallocated base line orders,
 * or reopens one existing basket for update, and lets the user set qty, price type, price, bps,
 * remarks and line owner per basket entry. Loading runs through pLoadBasketsToCsb or
 * pLoadLinesToCsb into paMultipleRefreshCustBskt, which filters the lines, pairs buy and sell
 * groups and hands each pair to paPrecisionMatcher to form CSBCreateItem entries in srcGrpItems.
 * Selecting an entry copies its values into the editor properties while bIsDataLoadingIn is set.
 * Each editor setter then pushes user edits through UpdateCsbSelection to the selected entry, or
 * to every entry while bApplyToAll is on. CsbAlternatMethod validates every entry before it stamps
 * row order and closes the window. Rejections are collected in mErrLogs and raise bHasErrors;
 * fatal load errors close the window first and show the message afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class CustomBasketGrpWinVm : BaseWinViewModel
    {
        /// <summary>
        /// Names which editor field changed, so UpdateCsbSelection knows which single value to copy
        /// onto the basket entries.
        /// </summary>
        private enum EnumCsbPreupdateIndex
        {
            Qty,
            Price,
            PriceType,
            AssignUser,
            Bps,
            Remarks
        }

        /// <summary>
        /// Owning window; the view model reads its price, qty and bps controls directly, moves
        /// focus between them, and closes it.
        /// </summary>
        private CustomBasketGrpWin wnd;

        public static string RoleKey => "StandardUser";

        #region properties

        /// <summary>
        /// Basket entries built so far; loads append to this collection and never clear it, so the
        /// first entry of a fresh load sits at index 0 only after pDefaultCSBSettings has cleared
        /// it.
        /// </summary>
        private ObservableCollection<CSBCreateItem> mSrcGrpItems;
        public ObservableCollection<CSBCreateItem> srcGrpItems
        { 
            get => mSrcGrpItems;
            set
            {
                if(Equals(mSrcGrpItems, value)) return;
                mSrcGrpItems = value;
                OnPropertyChanged("srcGrpItems");
            }
        }

        /// <summary>
        /// Lines of the currently selected entry, refilled in place each time the selection changes
        /// so the bound grid keeps the same collection instance.
        /// </summary>
        private ObservableCollection<CSBLineItem> mSrcLinesUnderGrp;
        public ObservableCollection<CSBLineItem> srcLinesUnderGrp
        { 
            get => mSrcLinesUnderGrp; 
            set
            {
                if(Equals(mSrcLinesUnderGrp, value)) return;
                mSrcLinesUnderGrp = value;
                OnPropertyChanged("srcLinesUnderGrp");
            }
        }

        //to store error logs
        private List<string> mErrLogs;

        /// <summary>
        /// Suppression flag: while true, the editor setters still raise change notifications but
        /// UpdateCsbSelection returns at once and bApplyToAll does not broadcast, so values read
        /// from an entry are not written back to it or to its siblings.
        /// </summary>
        private bool bIsDataLoadingIn;

        /// <summary>
        /// Changing the selection refills the line grid and editor fields from the new entry;
        /// setting null only raises the notification and leaves the grid and fields as they were.
        /// </summary>
        private CSBCreateItem mSelectedCsbCreateItem;
        public CSBCreateItem selectedCsbCreateItem
        {
            get => mSelectedCsbCreateItem;
            set
            {
                if(Equals(mSelectedCsbCreateItem, value)) return;
                mSelectedCsbCreateItem = value;
                OnPropertyChanged("selectedCsbCreateItem");

                //display lines under the group item
                if(mSelectedCsbCreateItem != null)
                {
                    // Cleared and re-added one line at a time so the bound collection object stays
                    // the same.
                    srcLinesUnderGrp.Clear();

                    foreach(var line in mSelectedCsbCreateItem.srcCsbList)
                    {
                        srcLinesUnderGrp.Add(line);
                    }

                    //set individual qty
                    bIsDataLoadingIn = true;
                    // The scrip is pushed into the two window controls under the guard so any
                    // property changes they cause do not feed back into the entry.
                    wnd.ucBuyPrice.SetQtyScrip(mSelectedCsbCreateItem.trgetWatchItem.ScripInfo);
                    wnd.ucSellPrice.SetPriceScrip(mSelectedCsbCreateItem.trgetWatchItem.ScripInfo);
                    bIsDataLoadingIn = false;

                    // An entry opened for update has all editor fields loaded under the guard, so
                    // none of the assignments rewrites the entry; the owner field is set to the
                    // logged-in user rather than read from the entry.
                    if(mSelectedCsbCreateItem.isBasket)
                    {
                        bIsDataLoadingIn = true;
                        selectedPriceType = mSelectedCsbCreateItem.CsbPriceType;
                        csbQtyIn = mSelectedCsbCreateItem.CsbQty.ToString();
                        csbPriceIn = mSelectedCsbCreateItem.CsbPrice;
                        // Update mode always shows the logged-in user as line owner.
                        csbAssignLineUser = NorenStores.userData.LoggedInUser;
                        csbBPS = mSelectedCsbCreateItem.strCsbBps;
                        csbRemarks = mSelectedCsbCreateItem.strCsbRemarks;
                        bIsDataLoadingIn = false;
                    }
                    else
                    {
                        // For a new entry the qty is set without the guard, so the Qty branch of
                        // UpdateCsbSelection runs and, when SetCsbQty on the entry returns true,
                        // pSetCsbQty redistributes that qty over the entry's lines.
                        csbQtyIn = mSelectedCsbCreateItem.CsbQty.ToString();
                        // With apply-to-all on, the shared editor values are kept for the whole
                        // group instead of being replaced by this entry's own values; with it off,
                        // each assignment here writes the same value straight back to the selected
                        // entry.
                        if(!bApplyToAll)
                        {
                            selectedPriceType = mSelectedCsbCreateItem.CsbPriceType;
                            csbPriceIn = mSelectedCsbCreateItem.CsbPrice.ToString();
                            csbAssignLineUser = mSelectedCsbCreateItem.csbLineOwnId;
                            csbRemarks = mSelectedCsbCreateItem.strCsbRemarks;
                            csbBPS = mSelectedCsbCreateItem.strCsbBps;
                        }
                    }
                }
            }
        }

        private RelayCommand mCmdContinue;
        public RelayCommand cmdContinue
        {
            get => mCmdContinue;
            set
            {
                if(Equals(mCmdContinue, value)) return;
                mCmdContinue = value;
                OnPropertyChanged("cmdContinue");
            }
        }

        private RelayCommand mCmdViewErrors;
        public RelayCommand cmdViewErrors
        {
            get => mCmdViewErrors;
            set
            {
                if(Equals(mCmdViewErrors, value)) return;
                mCmdViewErrors = value;
                OnPropertyChanged("cmdViewErrors");
            }
        }

        private RelayCommand mCmdApplyToAll;
        public RelayCommand cmdApplyToAll
        {
            get => mCmdApplyToAll;
            set
            {
                if(Equals(mCmdApplyToAll, value)) return;
                mCmdApplyToAll = value;
                OnPropertyChanged("cmdApplyToAll");
            }
        }

        private RelayCommand mCmdApplyDSM;
        public RelayCommand cmdApplyDSM
        {
            get => mCmdApplyDSM;
            set
            {
                if(Equals(mCmdApplyDSM, value)) return;
                mCmdApplyDSM = value;
                OnPropertyChanged("cmdApplyDSM");
            }
        }

        private RelayCommand mCmdApplyDS;
        public RelayCommand cmdApplyDS
        {
            get => mCmdApplyDS;
            set
            {
                if(Equals(mCmdApplyDS, value)) return;
                mCmdApplyDS = value;
                OnPropertyChanged("cmdApplyDS");
            }
        }

        private RelayCommand mCmdApplyBPS;
        public RelayCommand cmdApplyBPS
        {
            get => mCmdApplyBPS;
            set
            {
                if(Equals(mCmdApplyBPS, value)) return;
                mCmdApplyBPS = value;
                OnPropertyChanged("cmdApplyBPS");
            }
        }

        /// <summary>
        /// Enables the create/update button; CsbAlternatMethod clears it once every entry has
        /// passed validation, and pDefaultCSBSettings sets it again.
        /// </summary>
        private bool mBEnblCsbBtn = true;
        public bool bEnblCsbBtn
        {
            get => mBEnblCsbBtn;
            set
            {
                if(mBEnblCsbBtn == value) return;
                mBEnblCsbBtn = value;
                OnPropertyChanged("bEnblCsbBtn");
            }
        }

        /// <summary>
        /// Raised by the first rejection perrsolve records, and cleared only by
        /// pDefaultCSBSettings.
        /// </summary>
        private bool mBHasErrors = false;
        public bool bHasErrors
        {
            get => mBHasErrors;
            set
            {
                if(mBHasErrors == value) return;
                mBHasErrors = value;
                OnPropertyChanged("bHasErrors");
            }
        }

        /// <summary>
        /// False while the market price type is selected, so the price box is disabled whenever the
        /// price is forced to its default.
        /// </summary>
        private bool mBSetPrice = true;
        public bool bIsPriceEnbld
        {
            get => mBSetPrice;
            set
            {
                if(mBSetPrice == value) return;
                mBSetPrice = value;
                OnPropertyChanged("bIsPriceEnbld");
            }
        }

        /// <summary>
        /// True when prices are set as bps; CsbAlternatMethod then demands a value in the bps text
        /// box, and turning apply-to-all on copies bps instead of price.
        /// </summary>
        private bool mBChkBps;
        public bool bChkBps 
        {
            get => mBChkBps;
            set
            {
                if(mBChkBps == value) return;
                mBChkBps = value;
                OnPropertyChanged("bChkBps");
            }
        }

        /// <summary>
        /// Starts true, so on a fresh window the editor fields drive every basket entry until the
        /// user toggles it.
        /// </summary>
        private bool mBApplyToAll = true;
        public bool bApplyToAll
        {
            get => mBApplyToAll;
            set
            {
                if(mBApplyToAll == value) return;
                mBApplyToAll = value;
                OnPropertyChanged("bApplyToAll");
                // Toggling during a guarded load only changes the flag and broadcasts nothing.
                if(bIsDataLoadingIn) return;
                //auto apply settings to all
                if(mBApplyToAll)
                {
                    // Switching on copies the current editor values to every entry once, so
                    // entries edited individually while the flag was off are overwritten.
                    foreach(var item in srcGrpItems)
                    {
                        item.CsbPriceType = selectedPriceType;
                        // A market price entry gets the default price and an empty ActBps;
                        // otherwise bps mode applies csbBPS and leaves the price alone, while
                        // plain limit mode clears ActBps and copies csbPriceIn.
                        if(selectedPriceType == EnumSetPrice.Mp)
                        {
                            item.CsbPrice = DValues.sDefaultInRt;
                            item.ActBps = string.Empty;
                        }
                        else if(bChkBps)
                        {
                            item.SetCsbBps(csbBPS);
                        }
                        else
                        {
                            item.ActBps = string.Empty;
                            item.CsbPrice = csbPriceIn;
                        }
                        item.csbLineOwnId = csbAssignLineUser;
                        item.strCsbRemarks = csbRemarks;
                    }
                }
            }
        }

        private bool mIsCreateMode = true;
        public bool bIsCreateMode
        {
            get => mIsCreateMode;
            set
            {
                if(mIsCreateMode == value) return;
                mIsCreateMode = value;
                OnPropertyChanged("bIsCreateMode");
            }
        }

        /// <summary>
        /// Price types offered in the dropdown, filled once in the constructor.
        /// </summary>
        private List<string> mSrcPriceType;
        public List<string> srcPriceType
        {
            get => mSrcPriceType;
            set 
            {
                if(Equals(mSrcPriceType, value)) return;
                mSrcPriceType = value;
                OnPropertyChanged("srcPriceType");
            }
        }

        /// <summary>
        /// Qty is held as text as typed; conversion to a number happens in pSetCsbQty and
        /// CsbAlternatMethod.
        /// </summary>
        private string mqty;
        public string csbQtyIn
        {
            get => mqty;
            set
            {
                if(string.Equals(mqty, value, StringComparison.Ordinal)) return;
                mqty = value;
                OnPropertyChanged("csbQtyIn");
                // Each editor setter below follows the same order: store, notify, then propagate
                // through UpdateCsbSelection, which returns early during guarded loads or when no
                // entry is selected.
                UpdateCsbSelection(EnumCsbPreupdateIndex.Qty);
            }
        }

        /// <summary>
        /// Starts at the default rate string, the same value the market price type and the reset
        /// paths write back.
        /// </summary>
        private string mprice = DValues.sDefaultInRt;
        public string csbPriceIn
        {
            get => mprice;
            set
            {
                if(string.Equals(mprice, value, StringComparison.Ordinal)) return;
                mprice = value;
                OnPropertyChanged("csbPriceIn");
                UpdateCsbSelection(EnumCsbPreupdateIndex.Price);
            }
        }

        private string mAssUser;
        public string csbAssignLineUser
        {
            get => mAssUser;
            set
            {
                if(string.Equals(mAssUser, value, StringComparison.Ordinal)) return;
                mAssUser = value;
                OnPropertyChanged("csbAssignLineUser");
                UpdateCsbSelection(EnumCsbPreupdateIndex.AssignUser);
            }
        }

        /// <summary>
        /// Selected price type; changing it also toggles the price box and, for market price,
        /// resets the price.
        /// </summary>
        private string mprcType;
        public string selectedPriceType
        {
            get => mprcType;
            set
            {
                if(string.Equals(mprcType, value, StringComparison.Ordinal)) return;
                mprcType = value;
                OnPropertyChanged("selectedPriceType");
                // Re-enabled on every change so leaving the market price type unlocks the price
                // box again.
                bIsPriceEnbld = true;
                if(mprcType == EnumSetPrice.Mp)
                {
                    bIsPriceEnbld = false;
                    // This reset runs before the PriceType propagation below, so with apply-to-all
                    // on the entries still holding the old, non-market type receive the default
                    // price first and are switched to market price right after.
                    csbPriceIn = DValues.sDefaultInRt;
                }
                UpdateCsbSelection(EnumCsbPreupdateIndex.PriceType);
            }
        }

        private string mBps = DValues.sDefaultInRt;
        public string csbBPS
        {
            get => mBps;
            set
            {
                if(string.Equals(mBps, value, StringComparison.Ordinal)) return;
                mBps = value;
                OnPropertyChanged("csbBPS");
                UpdateCsbSelection(EnumCsbPreupdateIndex.Bps);
            }
        }

        private string mcsbrmrk;
        public string csbRemarks 
        {
            get => mcsbrmrk;
            set 
            {
                if(string.Equals(mcsbrmrk, value, StringComparison.Ordinal)) return;
                mcsbrmrk = value; 
                OnPropertyChanged("csbRemarks");
                UpdateCsbSelection(EnumCsbPreupdateIndex.Remarks);
            }
        }

        //a valid user list
        public ObservableCollection<string> srcAssignUserList => NorenStores.userData?.get_UserList();

        /// <summary>
        /// Window title, button text and tooltip start with create-mode captions; pLoadCsbForUpdate
        /// replaces them and pDefaultCSBSettings restores them.
        /// </summary>
        private string mLblCsbWinTitle = DValues.sCsbWinTitleCreateDefaultIn;
        public string winTitle
        {
            get => mLblCsbWinTitle;
            set
            {
                if(string.Equals(mLblCsbWinTitle, value, StringComparison.Ordinal)) return;
                mLblCsbWinTitle = value;
                OnPropertyChanged("winTitle");
            }
        }

        private string mBtnCsbMod = DValues.sCsbBtnContentCreate;
        public string btnText
        {
            get => mBtnCsbMod;
            set
            {
                if(string.Equals(mBtnCsbMod, value, StringComparison.Ordinal)) return;
                mBtnCsbMod = value;
                OnPropertyChanged("btnText");
            }
        }

        private string mBtnCsbTt = DValues.sCsbBtnTtCreateDefaultIn;
        public string btnToolTip
        {
            get => mBtnCsbTt;
            set
            {
                if(string.Equals(mBtnCsbTt, value, StringComparison.Ordinal)) return;
                mBtnCsbTt = value;
                OnPropertyChanged("btnToolTip");
            }
        }

        #endregion

        #region constructor + other methods

        /// <summary>
        /// Binds each window command to its handler and creates the collections before any setter
        /// that reads them runs.
        /// </summary>
        public CustomBasketGrpWinVm(CustomBasketGrpWin aa)
        {
            wnd = aa;
            cmdContinue = new RelayCommand(() => CsbAlternatMethod());
            cmdViewErrors = new RelayCommand(() => ViewErrLogs());
            cmdApplyToAll = new RelayCommand(() => pApplyToAll());
            cmdApplyDSM = new RelayCommand(() => pApplyCsbSetToAllMktPrc());
            cmdApplyDS = new RelayCommand(() => pApplyCsbSetToAllDefltPrc());
            cmdApplyBPS = new RelayCommand(() => pApplyCsbSetToAll());

            //intiliaze
            srcGrpItems = new ObservableCollection<CSBCreateItem>();
            srcLinesUnderGrp = new ObservableCollection<CSBLineItem>();
            mErrLogs = new List<string>();

            // Limit price is always offered; market price is added only when the role check for
            // price operations passes.
            srcPriceType = new List<string>() { EnumSetPrice.Lp };
            if(UFT_Helper.IsRoleEnabled(ConstantsBnbTags.ALLOW_PRICE_OP))
            {
                srcPriceType.Add(EnumSetPrice.Mp);
            }
            // The backing field is still null here, so the setter runs and disables nothing;
            // UpdateCsbSelection returns because no entry is selected yet.
            selectedPriceType = EnumSetPrice.Lp;
        }

        //push an edited value to the selected (or every) basket item
        private void UpdateCsbSelection(EnumCsbPreupdateIndex idx)
        {
            // Without a selection there is nothing to update, and during a guarded load the value
            // came from the entry itself.
            if(selectedCsbCreateItem == null || bIsDataLoadingIn) return;

            switch(idx)
            {
                case EnumCsbPreupdateIndex.Qty:
                    // Qty never fans out to other entries, even with apply-to-all on, and lines
                    // are redistributed only when SetCsbQty on the entry returns true.
                    if(selectedCsbCreateItem.SetCsbQty(csbQtyIn))
                    {
                        pSetCsbQty(selectedCsbCreateItem, csbQtyIn);
                    }
                    break;
                case EnumCsbPreupdateIndex.Price:
                    // With apply-to-all on, entries already at market price keep their price
                    // untouched; with it off the selected entry takes the price whatever its type.
                    if(bApplyToAll)
                    {
                        foreach(var item in srcGrpItems)
                        {
                            if(item.CsbPriceType != EnumSetPrice.Mp)
                            {
                                item.CsbPrice = csbPriceIn;
                            }
                        }
                    }
                    else
                    {
                        selectedCsbCreateItem.CsbPrice = csbPriceIn;
                    }
                    break;
                case EnumCsbPreupdateIndex.PriceType:
                    // Price type is copied to every entry with no exception for any type.
                    if(bApplyToAll)
                    {
                        foreach(var item in srcGrpItems)
                        {
                            item.CsbPriceType = selectedPriceType;
                        }
                    }
                    else
                    {
                        selectedCsbCreateItem.CsbPriceType = selectedPriceType;
                    }
                    break;
                case EnumCsbPreupdateIndex.AssignUser:
                    if(bApplyToAll)
                    {
                        foreach(var item in srcGrpItems)
                        {
                            item.csbLineOwnId = csbAssignLineUser;
                        }
                    }
                    else
                    {
                        selectedCsbCreateItem.csbLineOwnId = csbAssignLineUser;
                    }
                    break;
                case EnumCsbPreupdateIndex.Remarks:
                    if(bApplyToAll)
                    {
                        foreach(var item in srcGrpItems)
                        {
                            item.strCsbRemarks = csbRemarks;
                        }
                    }
                    else
                    {
                        selectedCsbCreateItem.strCsbRemarks = csbRemarks;
                    }
                    break;
                // Bps follows the price rule: market-price entries are skipped when broadcasting,
                // but the selected entry alone is always given the value.
                case EnumCsbPreupdateIndex.Bps:
                    if(bApplyToAll)
                    {
                        foreach(var item in srcGrpItems)
                        {
                            if(item.CsbPriceType != EnumSetPrice.Mp)
                            {
                                item.SetCsbBps(csbBPS);
                            }
                        }
                    }
                    else
                    {
                        selectedCsbCreateItem.SetCsbBps(csbBPS);
                    }
                    break;
            }
        }

        //distribute the basket qty over the buy and sell lines in lot multiples
        public static void pSetCsbQty(CSBCreateItem csb, string sQty)
        {
            try
            {
                // Any exception from here on, including a conversion failure, is logged and leaves
                // the line quantities as they stood.
                long qty = SyreVex.GeneralConvertor.GetLongValue(sQty);
                // A null entry or a qty of zero or less leaves the current allocation unchanged.
                if(csb == null || qty <= 0) return;
                // An entry opened for update cannot be reduced below its minimum qty; such a
                // request is ignored here and rejected later by CsbAlternatMethod.
                if(csb.isBasket && qty < csb.CsbMinQty) return;

                List<CSBLineItem> buyLines = csb.BuyLinesList;
                List<CSBLineItem> sellLines = csb.SellLinesList;

                // The typed qty must be a valid lot multiple for the target scrip, or nothing is
                // reallocated.
                if(!DataValidator.CheckLotSize(sQty, csb.trgetWatchItem.ScripInfo, "Basket qty", false)) return;

                // Lot size in the same display units as the typed qty, used as the step for every
                // allocation below.
                long lotQty = SyreVex.GeneralConvertor.GetDisplayQty((long)csb.trgetWatchItem.ScripInfo.LotSize, csb.trgetWatchItem.ScripInfo);

                long buyAvail = 0, sellAvail = 0;
                // Sums of what each side can place; the basket qty is capped to the smaller side
                // so both legs can be filled equally.
                foreach(var line in buyLines)
                {
                    buyAvail += line.GetPlaceQty(csb.isBasket);
                }
                foreach(var line in sellLines)
                {
                    sellAvail += line.GetPlaceQty(csb.isBasket);
                }

                // Example: qty 500 with 400 placeable on the buy side and 300 on the sell side
                // becomes 300 for each leg.
                qty = Math.Min(qty, Math.Min(buyAvail, sellAvail));
                long buyBal = qty;
                long sellBal = qty;

                // Every line is reset before allocating: in update mode to its already filled qty,
                // which it must keep, otherwise to zero.
                foreach(var line in csb.srcCsbList)
                {
                    if(csb.isBasket)
                    {
                        line.lQtyToPlace = line.lineItem.TotFillQty;
                    }
                    else
                    {
                        line.lQtyToPlace = 0;
                    }
                }

                //first pass - one lot per line
                for(int i = 0; i < buyLines.Count && buyBal > 0; i++)
                {
                    // In update mode a line with fills already holds that filled qty from the
                    // reset and uses up that much balance instead of receiving a fresh lot.
                    if(csb.isBasket && buyLines[i].lineItem.TotFillQty != 0)
                    {
                        buyBal -= buyLines[i].lineItem.TotFillQty;
                    }
                    else if(buyLines[i].GetPlaceQty(csb.isBasket) >= lotQty && buyBal >= lotQty)
                    {
                        // A line gets a first lot only if it can place at least one lot and a
                        // whole lot of balance remains.
                        buyLines[i].lQtyToPlace = lotQty;
                        buyBal -= lotQty;
                    }
                }
                // The sell side is allocated by the same rules with its own balance.
                for(int i = 0; i < sellLines.Count && sellBal > 0; i++)
                {
                    if(csb.isBasket && sellLines[i].lineItem.TotFillQty != 0)
                    {
                        sellBal -= sellLines[i].lineItem.TotFillQty;
                    }
                    else if(sellLines[i].GetPlaceQty(csb.isBasket) >= lotQty && sellBal >= lotQty)
                    {
                        sellLines[i].lQtyToPlace = lotQty;
                        sellBal -= lotQty;
                    }
                }

                //second pass - the balance
                pAllocBalQty(buyLines, ref buyBal, lotQty, csb.isBasket);
                pAllocBalQty(sellLines, ref sellBal, lotQty, csb.isBasket);
            }
            catch(Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Adds remaining balance line by line in whole-lot chunks up to what each line has free.
        /// Example with lot 100: a line able to place 500 that already holds 100 has 400 free, so a
        /// balance of 250 adds min(250, 400) = 250, making 350 and leaving 0.
        /// </summary>
        private static void pAllocBalQty(List<CSBLineItem> lines, ref long bal, long lotQty, bool bIsUpdate)
        {
            for(int i = 0; i < lines.Count && bal > 0; i++)
            {
                // Free room is placeable qty minus what this line already holds from the first
                // pass.
                long avail = lines[i].GetPlaceQty(bIsUpdate);
                long placed = lines[i].lQtyToPlace;
                if(avail - placed >= lotQty)
                {
                    // Room is rounded down to whole lots, but the balance itself is not rounded,
                    // so a balance that is not a lot multiple is added as is.
                    long toAdd = Math.Min(bal, (avail - placed) / lotQty * lotQty);
                    long newQty = toAdd + lines[i].lQtyToPlace;
                    // In update mode the addition is kept only if the line ends at or above its
                    // filled qty; otherwise neither the line nor the balance changes.
                    if(!bIsUpdate || newQty >= lines[i].lineItem.TotFillQty)
                    {
                        lines[i].lQtyToPlace = newQty;
                        bal = bal - toAdd;
                    }
                }
            }
        }

        //collect the open base lines of the selected baskets
        internal void pLoadBasketsToCsb(List<BluBookItem> bkts)
        {
            // Open base lines found under all given baskets, in book iteration order.
            LineBookItem line;
            List<LineBookItem> lines = new List<LineBookItem>();
            // No baskets closes the window and shows the no-eligible-lines message.
            if(bkts == null || bkts.Count == 0)
            {
                pNoLinesSelected();
                return;
            }

            string prefix;
            foreach(var bkt in bkts)
            {
                // Book keys are dash-joined ids; the trailing dash makes one basket id not match
                // another id that merely begins with the same digits.
                prefix = bkt.BasketOrdId + "-";
                foreach(var kvp in NorenStores.bluStore.LineBookMapByDash)
                {
                    // The key equal to the bare prefix itself is excluded.
                    if(!kvp.Key.Equals(prefix) && kvp.Key.StartsWith(prefix))
                    {
                        line = kvp.Value;
                        // A positive sub-line id marks a sub line; only base lines are collected.
                        if(SyreVex.GeneralConvertor.GetLongValue(line.SubLineOrdId) <= 0)
                        {
                            // Only lines whose status is blank, new, suspended or pending new
                            // count as open.
                            if(string.IsNullOrWhiteSpace(line.LineStatus)
                                || line.LineStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.New)
                                || line.LineStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.Suspended)
                                || line.LineStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.PendingNew))
                            {
                                lines.Add(line);
                            }
                        }
                    }
                }
            }

            // Baskets with no open base line close the window with a message instead of building
            // entries.
            if(lines.Count == 0)
            {
                perrsolveDelayed("No open lines found under the selected baskets");
                return;
            }
            pLoadLinesToCsb(lines);
        }

        /// <summary>
        /// Builds entries from the given lines, selects the first entry and reports whether any
        /// line was rejected on the way.
        /// </summary>
        internal void pLoadLinesToCsb(List<LineBookItem> lines)
        {
            try
            {
                if(lines == null || lines.Count == 0)
                {
                    pNoLinesSelected();
                    return;
                }

                // The return value is ignored; success is judged by whether srcGrpItems ended up
                // non-empty.
                paMultipleRefreshCustBskt(lines);

                if(srcGrpItems.Count == 0)
                {
                    pNoLinesSelected();
                    return;
                }
                // Selecting the first entry fills the line grid and editor through the
                // selectedCsbCreateItem setter.
                selectedCsbCreateItem = srcGrpItems[0];

                // Some entries may have been built, but the user is still told that part of the
                // selection was rejected; the detail is in the error log view.
                if(bHasErrors)
                {
                    UFT_Helper.ShowMessageBox(wnd, DValues.sMsgBoxTitleErr, DValues.INF003, IconType.Error);
                }
            }
            catch(Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Reopens one existing custom basket: rebuilds its lines from the book, switches the
        /// window to update mode and adds a single entry, which becomes the selection.
        /// </summary>
        internal void pLoadCsbForUpdate(BluBookItem aa)
        {
            if(aa == null) return;

            try
            {
                //check for basket type id and owner
                if(aa.strCspBsktId != "CSB" || aa.BktOwnUserId != NorenStores.userData.LoggedInUser)
                {
                    // A basket of another type, or one owned by another user, closes the window
                    // with a message.
                    perrsolveDelayed(DValues.INF002);
                    return;
                }
                // With no sub lines the window stays in create mode and nothing is loaded.
                if(aa.SubLineIds == null || aa.SubLineIds.Count == 0) return;

                // Update-mode captions are set before the sub lines are checked, so an abort below
                // still leaves them changed.
                bIsCreateMode = false;
                winTitle = "Update Basket " + aa.BasketOrdId;
                btnText = DValues.sCsbBtnContentOfEdit;
                btnToolTip = DValues.INF014;
                List<CSBLineItem> lines = new List<CSBLineItem>();
                List<LineBookItem> bookedLines = new List<LineBookItem>();
                LineBookItem lineOrd, subLineOrd;
                long buyQty = 0, sellQty = 0;
                string lineKey, subLineKey;

                foreach(var bl in aa.SubLineIds)
                {
                    // Each sub line needs both its parent base line and its own entry in the book,
                    // looked up by dash-joined ids.
                    lineKey = $"{bl.BasketOrderId}-{bl.LineOrderId}";
                    subLineKey = $"{bl.BasketOrderId}-{bl.LineOrderId}-{bl.SubLineOrderId}";

                    // One missing entry aborts the whole load and closes the window; no partial
                    // basket is built.
                    if(!NorenStores.bluStore.LineBookMapByDash.ContainsKey(subLineKey) || !NorenStores.bluStore.LineBookMapByDash.ContainsKey(lineKey))
                    {
                        perrsolveDelayed(DValues.INF019);
                        return;
                    }
                    lineOrd = NorenStores.bluStore.LineBookMapByDash[lineKey];
                    subLineOrd = NorenStores.bluStore.LineBookMapByDash[subLineKey];

                    // A pair whose base line or sub line was already taken is reported and
                    // skipped, so no line is counted twice.
                    if(bookedLines.Contains(lineOrd) || bookedLines.Contains(subLineOrd))
                    {
                        NotifyManager.NotifyFailedLog("repeated line & subline groupings", false);
                        continue;
                    }
                    bookedLines.Add(lineOrd);
                    bookedLines.Add(subLineOrd);

                    // The line's quantity is the sub line's qty to fill.
                    CSBLineItem line = new CSBLineItem(subLineOrd, subLineOrd.Qtytofill);
                    // Total is what the sub line still has to fill plus what its base line has not
                    // allocated. Example: 200 to fill and 300 unallocated give 500.
                    line.lTotalQty = subLineOrd.Qtytofill + lineOrd.UnAllocatedQty;
                    line.lUnAlocQty = lineOrd.UnAllocatedQty;
                    lines.Add(line);

                    // Anything not a buy counts toward the sell total passed into SetFromBluBook.
                    if(subLineOrd.TransType == TrnType.BUY) buyQty += line.lTotalQty;
                    else sellQty += line.lTotalQty;
                }

                // The last argument is srcGrpItems.Count + 1, so the first entry gets 1.
                var csb = new CSBCreateItem(aa.ScripInfo, aa.Qtytofill, true, aa.TransType, true, lines, srcGrpItems.Count + 1);
                csb.SetFromBluBook(aa, buyQty, sellQty);
                csb.Event_BlumosTick();

                if(!string.IsNullOrEmpty(aa.OrdRemarks))
                {
                    int bpsstrtndx = aa.OrdRemarks.IndexOf("[BPS@", StringComparison.Ordinal);
                    if(bpsstrtndx >= 0)
                    {
                        // Skips the five characters of the marker to the first character of the
                        // value.
                        int bpsvalstrt = bpsstrtndx + 5;
                        int bpsvalend = aa.OrdRemarks.IndexOf(']', bpsvalstrt);
                        if(bpsvalend > bpsvalstrt)
                        {
                            // An empty value, with the bracket right after the marker, or no
                            // closing bracket leaves bps unset and the bps mode off.
                            csb.strCsbBps = aa.OrdRemarks.Substring(bpsvalstrt, bpsvalend - bpsvalstrt);
                            bChkBps = true;
                            csb.ActBps = csb.strCsbBps;
                        }

                        // When the tag exists, remarks are only the trimmed text before the first
                        // pipe; with no pipe they become empty.
                        int remrkstrtndx = aa.OrdRemarks.IndexOf('|');
                        csb.strCsbRemarks = remrkstrtndx >= 0 ? aa.OrdRemarks.Substring(0, remrkstrtndx).Trim() : string.Empty;
                    }
                    else
                    {
                        // Without a tag the whole remarks text is kept.
                        csb.strCsbRemarks = aa.OrdRemarks;
                    }
                }

                srcGrpItems.Add(csb);
                // Selecting the entry loads it into the editor under the guard because it is
                // marked as a basket.
                selectedCsbCreateItem = csb;
            }
            catch(Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Validates the lines, groups them by exchange segment, symbol, side, account and basket
        /// logic, pairs each group with the group of the opposite side, and appends one entry per
        /// matched expiry pair. Returns true whenever srcGrpItems is non-empty afterwards, which
        /// includes entries from earlier loads.
        /// </summary>
        internal bool paMultipleRefreshCustBskt(List<LineBookItem> lines)
        {
            if(lines == null || lines.Count == 0) return false;

            //prevalidate lines and group by mktwtch and transaction type
            Dictionary<string, List<LineBookItem>> mktTransWatch = new Dictionary<string, List<LineBookItem>>();

            foreach(var lnOrd in lines)
            {
                // Label used in every rejection message for this line.
                string subLnDesn = "Basket id = " + lnOrd.BasketOrdId + "-" + lnOrd.LineOrdId;

                //check if sub line
                if(SyreVex.GeneralConvertor.GetLongValue(lnOrd.SubLineOrdId) > 0)
                {
                    // Each check below rejects the line with a logged reason and moves on to the
                    // next line; the first failing check is the only one reported.
                    perrsolve($"Basket id = {lnOrd.BasketOrdId}-{lnOrd.LineOrdId}-{lnOrd.SubLineOrdId} - open position cannot be added");
                    continue;
                }
                if(lnOrd.ScripInfo == null)
                {
                    perrsolve(subLnDesn + " - scrip details not found");
                    continue;
                }
                // Call and put option scrips are refused.
                if(lnOrd.ScripInfo.OptionType == UFTConstants.CE || lnOrd.ScripInfo.OptionType == UFTConstants.PE)
                {
                    perrsolve(subLnDesn + " - option scrips are not permitted");
                    continue;
                }
                // The instrument name must start with the derivative prefix constant.
                if(!lnOrd.ScripInfo.InstrumentName.StartsWith(EnumParseInstru.SFX))
                {
                    perrsolve(subLnDesn + " - only derivates are allowed in basket trading");
                    continue;
                }
                if(string.IsNullOrWhiteSpace(lnOrd.ScripInfo.ExpiryDate))
                {
                    perrsolve(subLnDesn + " - is expired");
                    continue;
                }
                // Only lines with at least one unallocated unit can be placed in a basket.
                if(lnOrd.UnAllocatedQty < 1)
                {
                    perrsolve(subLnDesn + " - only unallocated position qty can be added to a basket");
                    continue;
                }
                if(!lnOrd.BktOwnUserId.Equals(NorenStores.userData.LoggedInUser))
                {
                    perrsolve(subLnDesn + " - only this users base order can be selected to form a custom group basket");
                    continue;
                }
                if(lnOrd.bIsUnderTan || lnOrd.bIsUnderTea)
                {
                    perrsolve(subLnDesn + " - order is currently being amended/deleted");
                    continue;
                }
                // Only the two basket logic values named in the message are accepted.
                if(lnOrd.BasketLogic != OMSConstants.s_NoBsktLogic && lnOrd.BasketLogic != OMSConstants.s_CustBsktLogic)
                {
                    perrsolve($"{subLnDesn} - only orders with basket logic = {OMSConstants.s_NoBsktLogic} and {OMSConstants.s_CustBsktLogic} i.e. standalone/add to bskt order");
                    continue;
                }

                // Lines with the same identifier form one leg group; the side is part of the key,
                // so buy and sell of one symbol and account land in separate groups.
                string identifier = $"{lnOrd.ExchSeg}-{lnOrd.ScripInfo.SymbolName}-{lnOrd.TransType}-{lnOrd.AccId}-{lnOrd.BasketLogic}";
                if(!mktTransWatch.ContainsKey(identifier))
                {
                    mktTransWatch.Add(identifier, new List<LineBookItem>());
                }
                mktTransWatch[identifier].Add(lnOrd);
            }

            //if not prevalidated return
            if(mktTransWatch.Count == 0)
            {
                // Every line was rejected.
                perrsolve("No lines met assignment criteria");
                return false;
            }

            //a basket needs both legs (only 1 market watch identifier)
            if(mktTransWatch.Count == 1)
            {
                // A single group cannot have an opposite leg, so its lines are reported together
                // and nothing is built.
                perrsolve(mktTransWatch.First().Value, "No opp scrips present for " + mktTransWatch.First().Key + " group");
                return false;
            }

            // newone holds groups without an opposite, found holds keys already paired, and
            // groupFound holds each pair once.
            List<string> newone = new List<string>();
            List<string> found = new List<string>();
            List<ValueTuple<string, string>> groupFound = new List<ValueTuple<string, string>>();

            //parse and prepare groups
            foreach(var kvp in mktTransWatch)
            {
                // The opposite group of an earlier pair is skipped so the pair is not added a
                // second time.
                if(found.Contains(kvp.Key))
                {
                    continue;
                }

                var first = kvp.Value[0];
                // The opposite key differs from this group's key only in the side.
                string oppTransType = first.TransType == TrnType.BUY ? TrnType.SEL : TrnType.BUY;
                string oppIdentifier = $"{first.ExchSeg}-{first.ScripInfo.SymbolName}-{oppTransType}-{first.AccId}-{first.BasketLogic}";

                // Example: a buy group for a symbol and account pairs with the sell group carrying
                // the same segment, symbol, account and logic.
                if(mktTransWatch.ContainsKey(oppIdentifier))
                {
                    found.Add(kvp.Key);
                    found.Add(oppIdentifier);
                    groupFound.Add(new ValueTuple<string, string>(kvp.Key, oppIdentifier));
                }
                else
                {
                    newone.Add(kvp.Key);
                }
            }

            //set exceptions
            foreach(var idt in newone)
            {
                // Unpaired groups are reported and removed from the map so only paired groups
                // remain.
                perrsolve(mktTransWatch[idt], "No opp scrips present for " + idt + " group");
                mktTransWatch.Remove(idt);
            }

            // Nothing paired means nothing is built, but the rejections already logged stay in the
            // error list.
            if(groupFound.Count == 0)
            {
                return false;
            }

            //process groups
            foreach(var g in groupFound)
            {
                // Lines of a pair that could not be matched come back in bal and are reported as a
                // note.
                var extracted = paPrecisionMatcher(mktTransWatch[g.Item1], mktTransWatch[g.Item2], out var bal);

                // The label in the note is taken from the first leftover line only.
                if(bal.Count > 0)
                {
                    string bla = $"{bal[0].ExchSeg}-{bal[0].ScripInfo.SymbolName}-{bal[0].AccId}-{bal[0].BasketLogic}";
                    perrsolve(bal, "Note: balance of orders could not be assigned to any basket leg (" + bla + ")");
                }

                if(extracted.Count == 0)
                {
                    continue;
                }

                //build csb
                foreach(var intra in extracted)
                {
                    List<CSBLineItem> csbl = new List<CSBLineItem>();
                    // Running cap for this parser's lines, starting from its total available qty.
                    long bqty = intra.TotalAvailableQty; //finalize number of lines to be considered

                    foreach(var l in intra.OrderItems)
                    {
                        long lotSz = l.UnAllocatedQty;

                        // Lines whose side differs from the parser's ClientId draw down the cap;
                        // the other lines always take their full unallocated qty.
                        if(l.TransType != intra.ClientId)
                        {
                            // Once the cap is used up, further capped lines are still added with
                            // qty zero.
                            if(bqty <= 0)
                            {
                                lotSz = 0;
                            }
                            else if(l.UnAllocatedQty >= bqty)
                            {
                                // The expression works out to the remaining cap. Example: cap 300
                                // and lines of 200 and 200 give 200, leaving 100, then 100,
                                // leaving 0.
                                lotSz = l.UnAllocatedQty - (l.UnAllocatedQty - bqty);
                                bqty = 0;
                            }
                            else
                            {
                                bqty -= l.UnAllocatedQty;
                            }
                        }

                        csbl.Add(new CSBLineItem(l, lotSz));
                    }
                    // The last argument is srcGrpItems.Count + 1, so it grows by one with each
                    // entry added here.
                    var csb = new CSBCreateItem(intra.MwItem, intra.TotalAvailableQty, true, intra.TradeType, false, csbl, srcGrpItems.Count + 1);
                    srcGrpItems.Add(csb);
                }
            }

            // Counts earlier entries too, so it is true even if this call added none when the
            // collection was already filled.
            return srcGrpItems.Count > 0;
        }

        //build grps by precision match
        private List<CSBParser> paPrecisionMatcher(List<LineBookItem> list1, List<LineBookItem> list2, out List<LineBookItem> bal)
        {
            // The out list is created before any check, so callers always receive a list.
            bal = new List<LineBookItem>();
            if(list1 == null || list2 == null) return null;

            List<CSBParser> cutrn = new List<CSBParser>();

            //group by markwatch item
            var opt1Grps = new Dictionary<MarketWatchItem, List<LineBookItem>>();
            var opt2Grps = new Dictionary<MarketWatchItem, List<LineBookItem>>();

            List<LineBookItem> lBuy, lSell;
            // The side of the first line of list1 decides which list is the buy list; the caller
            // passes a pair of opposite-side groups.
            if(list1[0].TransType == TrnType.BUY)
            {
                lBuy = list1;
                lSell = list2;
            }
            else
            {
                lBuy = list2;
                lSell = list1;
            }

            // Lines are grouped per scrip item, so all lines of one contract move together into a
            // parser or into the balance.
            foreach(var ord in lBuy)
            {
                if(!opt1Grps.ContainsKey(ord.ScripInfo))
                {
                    opt1Grps.Add(ord.ScripInfo, new List<LineBookItem>());
                }
                opt1Grps[ord.ScripInfo].Add(ord);
            }
            foreach(var ord in lSell)
            {
                if(!opt2Grps.ContainsKey(ord.ScripInfo))
                {
                    opt2Grps.Add(ord.ScripInfo, new List<LineBookItem>());
                }
                opt2Grps[ord.ScripInfo].Add(ord);
            }

            // Only sell groups are marked used; each buy group is visited once by the outer loop
            // anyway.
            List<MarketWatchItem> processedItems = new List<MarketWatchItem>();
            List<LineBookItem> processedLines = new List<LineBookItem>();

            try
            {
                //iterate thru groups - try to create a csb for every group by processing only the remaining (unprocessed) market watch items
                foreach(var buyGroup in opt1Grps.OrderBy(o => MilaBex.UFT_Convertor.ConvertStringToDateTime(o.Key.ExpiryDate)))
                {
                    // Spread scrip found for the current buy group; reset for each buy group.
                    MarketWatchItem tmpTrgt = null;

                    foreach(var sellGroup in opt2Grps.OrderBy(o => MilaBex.UFT_Convertor.ConvertStringToDateTime(o.Key.ExpiryDate)))
                    {
                        // A sell contract already matched to an earlier buy contract is not
                        // reused.
                        if(processedItems.Contains(sellGroup.Key)) continue;

                        var buybookd = buyGroup.Value[0];
                        var sellbookd = sellGroup.Value[0];

                        var buydt = MilaBex.UFT_Convertor.ConvertStringToDateTime(buyGroup.Key.ExpiryDate);
                        var selldt = MilaBex.UFT_Convertor.ConvertStringToDateTime(sellGroup.Key.ExpiryDate);

                        // A contract whose expiry does not convert to a date is never matched and
                        // ends up in the balance.
                        if(buydt != DateTime.MinValue && selldt != DateTime.MinValue)
                        {
                            string key, trgtTransType;
                            // The key puts the nearer-expiry token first and the later one second.
                            // Example: buy in the later month and sell in the nearer month give
                            // key sell token-buy token and target side buy; the same expiry, or a
                            // later sell, gives buy token-sell token and target side sell.
                            if(buydt > selldt)
                            {
                                //buy contract month is later than the sell
                                key = sellbookd.ScripInfo.Token + "-" + buybookd.ScripInfo.Token;
                                trgtTransType = buybookd.TransType;
                            }
                            else
                            {
                                //sell month is later or the same
                                key = buybookd.ScripInfo.Token + "-" + sellbookd.ScripInfo.Token;
                                trgtTransType = sellbookd.TransType;
                            }
                            // The spread scrip is looked up on the buy contract's exchange; no
                            // result leaves both groups free for other matches.
                            tmpTrgt = ScripsStore.GetByToken(buybookd.ScripInfo.Exchange, key);

                            //set matcher if possible
                            if(tmpTrgt != null)
                            {
                                // Both groups' lines count as processed, so they are kept out of
                                // the balance list.
                                processedItems.Add(sellGroup.Key);
                                processedLines.AddRange(sellGroup.Value);
                                processedLines.AddRange(buyGroup.Value);

                                // The parser receives the buy lines first, then the sell lines,
                                // the spread scrip and the side of the later-expiry leg.
                                CSBParser tmp = new CSBParser(buyGroup.Value, sellGroup.Value, tmpTrgt, trgtTransType); //have to be in order
                                cutrn.Add(tmp);

                                // Only the first matching sell group is taken for each buy group.
                                break;//exit upon first match
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                UFT_Helper.LogException(ex);
            }

            //balance lines
            foreach(var those in lBuy)
            {
                // Leftovers: buy lines first, then sell lines, each in original order.
                if(!processedLines.Contains(those))
                {
                    bal.Add(those);
                }
            }
            foreach(var those in lSell)
            {
                if(!processedLines.Contains(those))
                {
                    bal.Add(those);
                }
            }

            // If the matching loop threw, the pairs found before the exception are still returned
            // along with the balance computed from them.
            return cutrn;
        }

        /// <summary>
        /// Tells the user no usable lines were selected; perrsolveDelayed closes the window before
        /// showing it.
        /// </summary>
        public void pNoLinesSelected()
        {
            string msg = "No eligible lines were found. ";
            msg += "Select unallocated base orders ";
            msg += "of the logged in user ";
            msg += "to form a custom basket.";
            perrsolveDelayed(msg);
        }

        /// <summary>
        /// Returns the window to an empty create state: captions, button, price type, error state,
        /// mode, log and editor values.
        /// </summary>
        public void pDefaultCSBSettings()
        {
            srcGrpItems.Clear();
            srcLinesUnderGrp.Clear();
            winTitle = DValues.sCsbWinTitleCreateDefaultIn;
            btnText = DValues.sCsbBtnContentCreate;
            btnToolTip = DValues.sCsbBtnTtCreateDefaultIn;
            bEnblCsbBtn = true;
            selectedPriceType = EnumSetPrice.Lp;
            ((UIElement)wnd.ucBuyPrice).Focus();
            bHasErrors = false;
            bIsCreateMode = true;
            mErrLogs.Clear();

            // These editor resets run their setters, and UpdateCsbSelection propagates them to the
            // previously selected entry if one is still referenced.
            csbBPS = DValues.sDefaultInRt;
            csbPriceIn = DValues.sDefaultInRt;
            csbRemarks = string.Empty;

            // Only a non-null but empty user list gets the logged-in user added, so the owner
            // dropdown has at least that entry.
            if(srcAssignUserList != null && srcAssignUserList.Count == 0)
            {
                //add logged in user in case obtained list is empty
                srcAssignUserList.Add(NorenStores.userData.LoggedInUser);
            }
            // The default line owner is the logged-in user.
            csbAssignLineUser = NorenStores.userData.LoggedInUser;
        }

        /// <summary>
        /// Validates every entry in list order and stops at the first failure with a message and
        /// focus on the related control; only when all pass is row order set and the window closed.
        /// </summary>
        private void CsbAlternatMethod()
        {
            if(srcGrpItems.Count == 0)
            {
                pNoLinesSelected();
                return;
            }

            //check if bps is required
            if(bChkBps && string.IsNullOrWhiteSpace(wnd.txtPrcInBps.Text))
            {
                // The bps check reads the window's text box directly rather than csbBPS.
                wnd.txtPrcInBps.Focus();
                UFT_Helper.ShowMessageBox(null, DValues.sMsgBoxTitleErr, "Notational rate (bps) is required for this operation", IconType.Error);
                return;
            }

            //check if each csb item is valid for creation
            foreach(var item in srcGrpItems)
            {
                // Each entry's qty is checked against its target scrip, with the entry id added to
                // any message.
                if(!DataValidator.ValidateQty(item.CsbQty, item.trgetWatchItem.ScripInfo, wnd.ucBuyPrice, wnd, "(item = " + item.strCSB_Id + ")"))
                {
                    return;
                }

                var qtyInThsCsb = SyreVex.GeneralConvertor.GetLongValue(item.CsbQty);

                // Qty above the entry's maximum is refused. Example: max 400 and qty 500 stops
                // here.
                if(qtyInThsCsb > item.CsbMaxQty)
                {
                    wnd.ucBuyPrice.Focus();
                    UFT_Helper.ShowMessageBox(wnd, DValues.sMsgBoxTitleErr, $"For the {item.strCSB_Id} entry, max possible qty {item.CsbMaxQty}", IconType.Error);
                    return;
                }
                // Market price entries are forced back to the default price; this change stays
                // even if a later check fails.
                if(item.CsbPriceType == EnumSetPrice.Mp)
                {
                    item.CsbPrice = DValues.sDefaultInRt;
                }
                else if(SyreVex.GeneralConvertor.GetDoubleValue(item.CsbPrice) != 0)
                {
                    // A zero price skips price validation; a non-zero price must pass both the
                    // scrip check and the watch-item check.
                    if(!DataValidator.ValidatePrice(item.CsbPrice, item.trgetWatchItem.ScripInfo, wnd.ucSellPrice, wnd, "(Price in of row= " + item.strCSB_Id + ")"))
                    {
                        return;
                    }
                    if(!DataValidator.ValidatePrice(item.CsbPrice, item.trgetWatchItem, wnd.ucSellPrice, wnd, "(Price in of row= " + item.strCSB_Id + ")"))
                    {
                        return;
                    }
                }

                if(item.isBasket) //update of existing csb
                {
                    // In update mode qty cannot drop below the entry's minimum.
                    if(qtyInThsCsb < item.CsbMinQty)
                    {
                        wnd.ucBuyPrice.Focus();
                        UFT_Helper.ShowMessageBox(wnd, DValues.sMsgBoxTitleErr, $"Quantity cannot be less than {item.CsbMinQty}", IconType.Error);
                        return;
                    }

                    //check for complete allocation of outstanding
                    foreach(var cs in item.srcCsbList)
                    {
                        // Every line in update mode must carry a positive qty.
                        if(cs.lQtyToPlace <= 0)
                        {
                            UFT_Helper.ShowMessageBox(wnd, DValues.sMsgBoxTitleErr, "Line order id = " + cs.bluId + " has not been assigned any qty to basket", IconType.Error);
                            return;
                        }

                        // A line may not hold less than its filled qty. Example: 200 filled with
                        // 150 assigned is refused.
                        if(cs.lQtyToPlace < cs.lineItem.TotFillQty)
                        {
                            UFT_Helper.ShowMessageBox(wnd, DValues.sMsgBoxTitleErr, $"Line order id = {cs.bluId}  balance qty not assigned- pls check line items at the bottom, Balance qty {cs.lineItem.TotFillQty}", IconType.Error);
                            return;
                        }
                    }
                }

                //find prevalidation dissonances in qty utilization
                long buyQty = 0, sellQty = 0;
                // The two legs must sum to the same qty.
                foreach(var cs in item.srcCsbList)
                {
                    if(cs.lineItem.TransType == TrnType.BUY)
                    {
                        buyQty += cs.lQtyToPlace;
                    }
                    else
                    {
                        sellQty += cs.lQtyToPlace;
                    }
                }

                // Example: 300 buy and 200 sell give diff 100; with entry qty 300 the message
                // shows 400.
                long diff = Math.Abs(buyQty - sellQty);
                if(diff != 0)
                {
                    wnd.ucBuyPrice.Focus();
                    UFT_Helper.ShowMessageBox(wnd, DValues.sMsgBoxTitleErr, $"For the {item.strCSB_Id} entry, there is a mismatch in ratio required of {qtyInThsCsb + diff}", IconType.Error);
                    return;
                }
            }

            // Disabling the button before closing keeps the action from running twice.
            bEnblCsbBtn = false;
            //set order in a row
            for(int i = 0; i < srcGrpItems.Count; i++)
            {
                // Rows get zero-based positions in the current list order.
                srcGrpItems[i].SetupRowData(i);
            }

            // Closing is the only result of a successful run; what happens to the entries
            // afterwards is up to the code that opened the window.
            wnd.Close();
        }

        //error logs
        private void perrsolve(string sRem)
        {
            if(string.IsNullOrEmpty(sRem)) return;
            sRem = " Invalid Order. Message: " + sRem;
            bHasErrors = true;
            mErrLogs.Add(sRem);

            UFT_Helper.ShowLogMessage(sRem, string.Empty, LogMsgType.Error);
        }

        private void perrsolve(List<LineBookItem> aa, string reason)
        {
            if(aa == null || aa.Count == 0) return;

            string txt = "(Order: ";
            foreach(var u in aa)
            {
                txt = txt + u.BasketOrdId + "-" + u.LineOrdId + ",";
            }

            txt = txt + ") : " + reason;
            perrsolve(txt);
        }

        /// <summary>
        /// Shows every recorded error in one dialog, joined by tildes; with no errors it does
        /// nothing.
        /// </summary>
        private void ViewErrLogs()
        {
            if(mErrLogs.Count == 0) return;
            string bla = "Following are the error/exception logs generated";
            // The first message follows the heading text with no separator.
            bla += string.Join("~", mErrLogs);
            UFT_Helper.ShowMessageBox(null, DValues.sMsgBoxTitleErr, bla, MsgBoxButtons.Ok, IconType.Error, true, string.Empty);
        }

        //close the window and show the message afterwards
        private void perrsolveDelayed(string message)
        {
            // An empty message is ignored and the window stays open.
            if(string.IsNullOrEmpty(message)) return;
            // The window is closed first, so the message is shown without it.
            wnd.Close();
            // The message box is scheduled through RunOnStaThreadWhenReady with 80 as its delay
            // argument.
            UFT_Helper.RunOnStaThreadWhenReady(80, () => UFT_Helper.ShowMessageBox(wnd, DValues.sMsgBoxTitleErr, message, IconType.Error));
        }

        //default bps, remarks
        private void pApplyCsbSetToAll()
        {
            // With one entry or none it proceeds without asking; otherwise it proceeds only when
            // the dialog returns 1.
            if(srcGrpItems.Count <= 1 || UFT_Helper.ShowMessageBox(null, DValues.sMsgBoxTitleQuery, DValues.QTY003, MsgBoxButtons.OkCancel, IconType.Question, true, string.Empty) == 1)
            {
                // These setters run unguarded and propagate per the current apply-to-all mode; the
                // loop below then sets every entry explicitly.
                selectedPriceType = EnumSetPrice.Lp;
                bChkBps = true;
                foreach(var item in srcGrpItems)
                {
                    item.CsbPrice = DValues.sDefaultInRt;
                    item.CsbPriceType = EnumSetPrice.Lp;
                    item.SetCsbBps(csbBPS);
                    item.csbLineOwnId = csbAssignLineUser;
                }
                wnd.txtPrcInBps.Focus();
                // Reloads the editor from the selected entry so the fields show what was just
                // applied.
                pValuesUpdtOnGrp();
            }
        }

        //default price
        private void pApplyCsbSetToAllDefltPrc()
        {
            if(srcGrpItems.Count <= 1 || UFT_Helper.ShowMessageBox(null, DValues.sMsgBoxTitleQuery, "Apply the entered price to all basket entries?", MsgBoxButtons.OkCancel, IconType.Question, true, string.Empty) == 1)
            {
                selectedPriceType = EnumSetPrice.Lp;
                bChkBps = false;
                foreach(var item in srcGrpItems)
                {
                    item.CsbPriceType = EnumSetPrice.Lp;
                    item.CsbPrice = csbPriceIn;
                    item.ActBps = string.Empty;
                    item.csbLineOwnId = csbAssignLineUser;
                }
                wnd.ucSellPrice.Focus();
                pValuesUpdtOnGrp();
            }
        }

        //market price
        private void pApplyCsbSetToAllMktPrc()
        {
            // Switches every entry to market price with the default price and no bps, after
            // confirmation when there is more than one entry.
            if(srcGrpItems.Count <= 1 || UFT_Helper.ShowMessageBox(null, DValues.sMsgBoxTitleQuery, DValues.QTY004, MsgBoxButtons.OkCancel, IconType.Question, true, string.Empty) == 1)
            {
                selectedPriceType = EnumSetPrice.Mp;
                bChkBps = false;
                foreach(var item in srcGrpItems)
                {
                    item.CsbPrice = DValues.sDefaultInRt;
                    item.CsbPriceType = EnumSetPrice.Mp;
                    item.ActBps = string.Empty;
                    item.csbLineOwnId = csbAssignLineUser;
                }
                wnd.ucBuyPrice.Focus();
                pValuesUpdtOnGrp();
            }
        }

        /// <summary>
        /// Copies the selected entry's price type, price and bps back into the editor under the
        /// guard, so the values are shown without being propagated again.
        /// </summary>
        private void pValuesUpdtOnGrp()
        {
            // Without a selection the editor is left unchanged.
            if(mSelectedCsbCreateItem == null) return;
            bIsDataLoadingIn = true;
            selectedPriceType = mSelectedCsbCreateItem.CsbPriceType;
            csbPriceIn = mSelectedCsbCreateItem.CsbPrice;
            csbBPS = mSelectedCsbCreateItem.strCsbBps;
            bIsDataLoadingIn = false;
        }

        /// <summary>
        /// Flips apply-to-all; the setter does the broadcast when it turns on.
        /// </summary>
        private void pApplyToAll()
        {
            bApplyToAll = !bApplyToAll;
        }

        #endregion
    }
}
