/*
 * View model for a window that sets a price on rows handed over from one of three sources:
 * placement line items, bulk upload rows or basket rows. The caller sets the window with
 * SetWindow, calls LoadSettings, which restores the last price type and percentage and then resets
 * the hand-over state, and only after that hands rows over through SetLineItems, SetBluItems or
 * SetBasketItems. The update command runs ApplyPrices, which saves the choice, works out each
 * row's price through GetNewPrice and writes it back onto the caller's own row objects. Line items
 * take precedence over bulk rows, and bulk rows over basket rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Xpf.Core;
using SyreVex;
using MilaBex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class UploadPriceViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set by SetWindow; CloseWindow and SetLineItems use it with no null check, so it must be
        /// set before either runs.
        /// </summary>
        public UploadPricePercWin percWin;
        /// <summary>
        /// The constructor copies these into EnabledPriceTypes. GetNewPrice treats only Buy,
        /// BuyPrice and SellPrice specially; every other entry adds the percentage to the last
        /// traded price.
        /// </summary>
        public string[] priceTypes =
        [
            NYPx.px("Buy"),
            NYPx.px("Sell"),
            NYPx.px("BuyPrice"),
            NYPx.px("SellPrice"),
            NYPx.px("BaseSoftLimit"),
            NYPx.px("WTM")
        ];
        string selectedPriceType;
        BluUploadWin bluUploadWin;
        List<string> enabledPriceTypes;
        /// <summary>
        /// Kept as typed text and only parsed in GetNewPrice; it is saved with the price type as
        /// "type|percentage".
        /// </summary>
        string percentage;
        /// <summary>
        /// Starts with the same text that UpdateLabels sets for the Buy type.
        /// </summary>
        string labelText = NYPx.px(UFTConstants.abew);
        RelayCommand updatePriceCommand;
        List<MultiLU_ItemData> bluItems;
        List<BasketItemData> basketItems;
        BasketOrderWindow basketWin;
        bool isBluUpload;
        /// <summary>
        /// Starts as the percent mask; UpdateLabels replaces it with a discount or an increase
        /// mask.
        /// </summary>
        string mask = NYPx.px("BasedOnPercent");
        /// <summary>
        /// Set only by SetLineItems and cleared by ResetState; when true, ApplyPrices ignores
        /// IsBluUpload and the bulk and basket lists.
        /// </summary>
        bool isLineItemUpload;

        /// <summary>
        /// Public field with no change notification; ApplyPrices reads it only when
        /// isLineItemUpload is set.
        /// </summary>
        public List<mulPlaceLineItem> lineItems;
        /// <summary>
        /// EnabledPriceTypes gets its own list, so adding or removing entries leaves priceTypes as
        /// it is. BluItems starts empty, while BasketItems and lineItems start null; ResetState
        /// keeps null lists null.
        /// </summary>
        public UploadPriceViewModel()
        {
            cmdUpdatePrice = new RelayCommand(OnUpdatePrice);
            EnabledPriceTypes = new List<string>();
            EnabledPriceTypes.AddRange(priceTypes);
            BluItems = new List<MultiLU_ItemData>();
        }

        public string SelectedPriceType
        {
            get => selectedPriceType;
            set
            {
                // An ordinal compare avoids raising a change notification when the same text is
                // set again.
                if (string.Equals(selectedPriceType, value, StringComparison.Ordinal)) return;
                selectedPriceType = value;
                OnPropertyChanged(NYPx.px("SelectedPriceType"));
            }
        }
        public BluUploadWin bluwin
        {
            get => bluUploadWin;
            set
            {
                if (Equals(bluUploadWin, value)) return;
                bluUploadWin = value;
                OnPropertyChanged(NYPx.px("bluwin"));
            }
        }
        public List<string> EnabledPriceTypes
        {
            get => enabledPriceTypes;
            set
            {
                if (Equals(enabledPriceTypes, value)) return;
                enabledPriceTypes = value;
                OnPropertyChanged(NYPx.px("EnabledPriceTypes"));
            }
        }
        public string Percentage
        {
            get => percentage;
            set
            {
                if (string.Equals(percentage, value, StringComparison.Ordinal)) return;
                percentage = value;
                OnPropertyChanged(NYPx.px("Percentage"));
            }
        }

        public string label
        {
            get => labelText;
            set
            {
                if (string.Equals(labelText, value, StringComparison.Ordinal)) return;
                labelText = value;
                OnPropertyChanged(NYPx.px("label"));
            }
        }
        public RelayCommand cmdUpdatePrice
        {
            get => updatePriceCommand;
            set
            {
                if (Equals(updatePriceCommand, value)) return;
                updatePriceCommand = value;
                OnPropertyChanged(NYPx.px("cmdUpdatePrice"));
            }
        }
        public List<MultiLU_ItemData> BluItems
        {
            get => bluItems;
            set
            {
                if (Equals(bluItems, value)) return;
                bluItems = value;
                OnPropertyChanged(NYPx.px("BluItems"));
            }
        }

        public List<BasketItemData> BasketItems
        {
            get => basketItems;
            set
            {
                if (Equals(basketItems, value)) return;
                basketItems = value;
                OnPropertyChanged(NYPx.px("BasketItems"));
            }
        }

        public BasketOrderWindow BasketWin
        {
            get => basketWin;
            set
            {
                if (Equals(basketWin, value)) return;
                basketWin = value;
                OnPropertyChanged(NYPx.px("BasketWin"));
            }
        }

        /// <summary>
        /// Chooses between bulk rows (true) and basket rows (false) in ApplyPrices whenever line
        /// items are not being priced.
        /// </summary>
        public bool IsBluUpload
        {
            get => isBluUpload;
            set
            {
                if (isBluUpload == value) return;
                isBluUpload = value;
                OnPropertyChanged(NYPx.px("IsBluUpload"));
            }
        }

        public string Mask
        {
            get => mask;
            set
            {
                if (string.Equals(mask, value, StringComparison.Ordinal)) return;
                mask = value;
                OnPropertyChanged(NYPx.px("Mask"));
            }
        }

        /// <summary>
        /// Closes the window only while it is visible.
        /// </summary>
        public void CloseWindow()
        {
            if (percWin.IsVisible)
                percWin.Close();
        }

        /// <summary>
        /// Returns the model to basket mode with empty lists, so rows from an earlier hand-over are
        /// not priced again.
        /// </summary>
        void ResetState()
        {
            IsBluUpload = false;
            isLineItemUpload = false;
            // The lists are replaced rather than cleared in place, so any list handed over through
            // SetBluItems, SetBasketItems or SetLineItems stays intact for its caller.
            BasketItems = BasketItems == null ? null : new List<BasketItemData>();
            BluItems = BluItems == null ? null : new List<MultiLU_ItemData>();
            lineItems = lineItems == null ? null : new List<mulPlaceLineItem>();
        }

        /// <summary>
        /// The stored value is expected in the form ApplyPrices writes; for example "Sell|5" gives
        /// SelectedPriceType "Sell" and Percentage "5". Because it ends with ResetState, calling it
        /// after a Set call would discard the rows just handed over.
        /// </summary>
        public void LoadSettings()
        {
            var str = NorenStores.settingsStore.GetValue(UFTConstants.abem, String.Empty)!;
            if (!string.IsNullOrEmpty(str))
            {
                var strs = str.Split('|');
                SelectedPriceType = strs[0];
                Percentage = strs[1];
            }

            ResetState();
        }

        /// <summary>
        /// Only Buy gets the discount texts, which matches GetNewPrice, where only Buy subtracts
        /// the percentage; every other type gets the increase texts.
        /// </summary>
        internal void UpdateLabels()
        {
            if (SelectedPriceType == NYPx.px("Buy"))
            {
                label = NYPx.px(UFTConstants.abew);
                Mask = NYPx.px("DiscountText");
            }
            else
            {
                label = NYPx.px(UFTConstants.abfp);
                Mask = NYPx.px("IncreaseText");
            }
        }

        /// <summary>
        /// Prices one placement line in two passes: the primary price into ordPrice, then, for
        /// any-exchange items only, a BSE price into bsePrice. Each pass may switch the order type
        /// and appends limit and circuit messages to strErr.
        /// </summary>
        void UpdateLineItemPrices(mulPlaceLineItem lst, bool bSelBuy)
        {
            if (lst == null || lst.lineItem.ScripInfo == null) return;
            // For any-exchange items the primary price is computed from its NSE scrip, otherwise from the line scrip;
            // the second pass below uses the BSE scrip only for any-exchange items.
            var md = lst.bIsAnyExch ? lst.nseScripInfo : lst.undScripInfo;
            // When this soft limit is non-zero it is the only limit checked, and PriceTofill is
            // then ignored.
            var wtmPriceLimit = SyreVex.GeneralConvertor.GetDoubleValue(lst.lineItem.SoftLimitPrice);
            var slPriceLimit = lst.lineItem.PriceTofill;
            // A zero price from GetNewPrice means no new price, so the whole block below is skipped and
            // ordPrice, strErr and the order type are left as they were.
            var prc = GetNewPrice(md, bSelBuy);


            //update prices
            if (prc != 0)
            {
                // strErr is cleared only when a primary price exists; the BSE pass below never
                // clears it, so its messages follow the primary ones.
                lst.strErr = string.Empty;
                lst.ordPrice = prc.ToString();
                if (prc != 0 && lst.strSelOrdType == NYPx.px(UFTConstants.wzika))
                    lst.strSelOrdType = NYPx.px("Limit"); //set order type to limit order and also update ui box
                else if (prc != 0 && lst.strSelOrdType == NYPx.px("StopLossMarket"))
                    lst.strSelOrdType = NYPx.px("StopLossLimit");
                // The order type switch above comes first, so a row that was just changed to Limit
                // or StopLossLimit is checked here too.
                if (lst.strSelOrdType != NYPx.px(UFTConstants.wzika) && lst.strSelOrdType != NYPx.px(UFTConstants.wzijm)) //if limit order 
                {
                    if (wtmPriceLimit != 0) //and ordprice crosses wtm price, update error output
                    {
                        // Example: a buy at 105 against a limit of 100 gets a message, and so does
                        // a sell at 95 against 100; a price equal to the limit gets none.
                        if (bSelBuy && prc > wtmPriceLimit)
                        {
                            var str = NYPx.px(UFTConstants.acla) + prc.ToString() + NYPx.px(UFTConstants.abex) +
                                      wtmPriceLimit.ToString();
                            lst.strErr += str + Environment.NewLine;
                        }

                        if (!bSelBuy && prc < wtmPriceLimit)
                        {
                            var str = NYPx.px(UFTConstants.acla) + prc.ToString() + NYPx.px(UFTConstants.abfe) +
                                      wtmPriceLimit.ToString();
                            lst.strErr += str + Environment.NewLine;
                        }
                    }
                    else if (slPriceLimit != 0)
                    {
                        if (bSelBuy && prc > slPriceLimit)
                        {
                            var str = NYPx.px(UFTConstants.acla) + prc.ToString() + NYPx.px("BuyingAbove") +
                                      slPriceLimit.ToString();
                            lst.strErr += str + Environment.NewLine;
                        }

                        if (!bSelBuy && prc < slPriceLimit)
                        {
                            var str = NYPx.px(UFTConstants.acla) + prc.ToString() + NYPx.px("SellingBelow") +
                                      slPriceLimit.ToString();
                            lst.strErr += str + Environment.NewLine;
                        }
                    }

                    //update price outside circuit error
                    if (!DataValidator.ValidatePrice(prc.ToString(), md, null, null, NYPx.px(UFTConstants.abew)))
                    {
                        // The circuit range is formatted with the scrip's own price format and
                        // shows the lower circuit first, then the upper circuit.
                        var format = MilaBex.PriceConvertor.GetPriceFormat(md.ScripInfo);
                        var circuitrange = UFTConstants.CurrencySymbol + md.Lower_Circuit.ToString(format) + NYPx.px(UFTConstants.abfe)
                                           + UFTConstants.CurrencySymbol + md.Upper_Circuit.ToString(format);
                        lst.strErr += NYPx.px("The") + circuitrange + Environment.NewLine;
                    }
                }
            }

            //update prices, BSE symbol
            md = lst.bIsAnyExch ? lst.bseScripInfo : null;
            // For items that are not any-exchange, md is null, so GetNewPrice returns 0 and this
            // whole pass is skipped.
            var prcBSE = GetNewPrice(md, bSelBuy);
            if (prcBSE != 0)
            {
                // This pass can switch the order type on its own, even when the primary pass above
                // found no price.
                lst.bsePrice = prcBSE.ToString();
                if (prcBSE != 0 && lst.strSelOrdType == NYPx.px(UFTConstants.wzika))
                    lst.strSelOrdType = NYPx.px("Limit"); //set order type to limit order and also update ui box
                else if (prcBSE != 0 && lst.strSelOrdType == NYPx.px("StopLossMarket"))
                    lst.strSelOrdType = NYPx.px("StopLossLimit");
                if (lst.strSelOrdType != NYPx.px(UFTConstants.wzika) && lst.strSelOrdType != NYPx.px(UFTConstants.wzijm)) //if limit order 
                {
                    if (wtmPriceLimit != 0) //and ordprice crosses wtm price, update error output
                    {
                        if (bSelBuy && prcBSE > wtmPriceLimit)
                        {
                            // BSE messages start with UFTConstants.ablb, and the numbers are
                            // joined with their default string form.
                            var str = UFTConstants.ablb + prcBSE + NYPx.px(UFTConstants.abex) +
                                      wtmPriceLimit;
                            lst.strErr += str + Environment.NewLine;
                        }

                        if (!bSelBuy && prcBSE < wtmPriceLimit)
                        {
                            var str = UFTConstants.ablb + prcBSE + NYPx.px(UFTConstants.abfe) +
                                      wtmPriceLimit;
                            lst.strErr += str + Environment.NewLine;
                        }
                    }
                    else if (slPriceLimit != 0)
                    {
                        if (bSelBuy && prcBSE > slPriceLimit)
                        {
                            var str = UFTConstants.ablb + prcBSE + NYPx.px("BuyingAbove") + slPriceLimit;
                            lst.strErr += str + Environment.NewLine;
                        }

                        if (!bSelBuy && prcBSE < slPriceLimit)
                        {
                            var str = UFTConstants.ablb + prcBSE + NYPx.px("SellingBelow") + slPriceLimit;
                            lst.strErr += str + Environment.NewLine;
                        }
                    }

                    //update price outside circuit error
                    if (!DataValidator.ValidatePrice(prcBSE.ToString(), md, null, null, NYPx.px(UFTConstants.abew)))
                    {
                        // This is the same range message as the primary pass, built from the BSE
                        // scrip's circuits.
                        var format = MilaBex.PriceConvertor.GetPriceFormat(md.ScripInfo);
                        var circuitrange = UFTConstants.CurrencySymbol + md.Lower_Circuit.ToString(format) + NYPx.px(UFTConstants.abfe)
                                           + UFTConstants.CurrencySymbol + md.Upper_Circuit.ToString(format);
                        lst.strErr += NYPx.px("TheBSE") + circuitrange + Environment.NewLine;
                    }
                }
            }
        }

        public void SetWindow(UploadPricePercWin win)
        {
            percWin = win;
        }

        /// <summary>
        /// Keeps the caller's list rather than a copy, so ApplyPrices changes PriceToFill on the
        /// caller's own rows. It does not clear isLineItemUpload, so line items still win until
        /// ResetState runs.
        /// </summary>
        public void SetBluItems(List<MultiLU_ItemData> theList, BluUploadWin bluWin)
        {
            BluItems = theList;
            IsBluUpload = true;
            bluwin = bluWin;
        }

        /// <summary>
        /// Switches to basket mode and keeps the caller's list rather than a copy, just as
        /// SetBluItems does.
        /// </summary>
        public void SetBasketItems(List<BasketItemData> theList, BasketOrderWindow bluWin)
        {
            BasketItems = theList;
            IsBluUpload = false;
            BasketWin = bluWin;
        }

        /// <summary>
        /// A null or empty list closes the window right away, since there is nothing to price.
        /// </summary>
        public void SetLineItems(List<mulPlaceLineItem> theList, PlacelineProWin ptw)
        {
            isLineItemUpload = true;
            lineItems = theList;
            if (theList == null || theList.Count == 0) percWin.Close();
        }

        /// <summary>
        /// The new price of a scrip from the percentage typed: Buy takes it off the base price,
        /// the other types add it. BuyPrice and SellPrice start from the best bid and ask, the
        /// others from the last traded price. Rounded to the tick; 0 (no new price) without a
        /// scrip, a base price or a valid percentage.
        /// </summary>
        double GetNewPrice(MarketWatchItem md, bool isBuy)
        {
            // A missing market watch item or scrip yields 0, which every caller reads as no new
            // price.
            if (md?.ScripInfo == null) return 0;
            double perc = GeneralConvertor.GetDoubleValue(Percentage);
            // A percentage above 100 is refused only for Buy, where subtracting it would give a
            // price at or below zero. A percentage that cannot be parsed yields no new price
            // whenever GetDoubleValue returns 0 for it, because basePrice then stays unchanged.
            if (perc < 0 || (perc > 100 && SelectedPriceType == NYPx.px("Buy"))) return 0;
            double basePrice = SelectedPriceType == NYPx.px("BuyPrice") ? md.BidPrice1
                : SelectedPriceType == NYPx.px("SellPrice") ? md.AskPrice1 : md.LTP;
            if (basePrice <= 0) return 0;
            // Example: LTP 200 and 5 percent give a change of 10, so Buy yields 190 and Sell or
            // WTM yields 210 before tick rounding.
            double change = basePrice * perc / 100;
            double price = SelectedPriceType == NYPx.px("Buy") ? basePrice - change : basePrice + change;
            return GeneralConvertor.RoundOffToTickSize(price, md.ScripInfo, isBuy);
        }

        /// <summary>
        /// Applies the price type and percentage to the rows handed over (placement lines, bulk
        /// upload rows or checked basket rows, each on its own side), keeps them as the window's
        /// setting and closes the window.
        /// </summary>
        void ApplyPrices()
        {
            // The choice is saved before any row is priced, even when no row ends up changing.
            NorenStores.settingsStore.SetValue(UFTConstants.abem, SelectedPriceType + "|" + Percentage, string.Empty);
            if (isLineItemUpload)
            {
                foreach (mulPlaceLineItem lst in lineItems ?? new List<mulPlaceLineItem>())
                {
                    // The buy or sell side of each line comes from its own TransType, so a mixed
                    // list is priced side by side.
                    UpdateLineItemPrices(lst, UFT_Convertor.IsBuyTransaction(lst?.lineItem?.TransType, true));
                }
            }
            else if (IsBluUpload)
            {
                foreach (MultiLU_ItemData item in BluItems ?? new List<MultiLU_ItemData>())
                {
                    // Unchecked rows and rows without a scrip are skipped. Market data is looked
                    // up by exchange and token, because the row carries only scrip details.
                    if (item == null || !item.CheckState || item.ScripInfo == null) continue;
                    double price = GetNewPrice(ScripsStore.GetByToken(item.ScripInfo.Exchange, item.ScripInfo.Token), UFT_Convertor.IsBuyTransaction(item.TransType, true));
                    // A zero result leaves the row's existing PriceToFill unchanged.
                    if (price != 0) item.PriceToFill = price;
                }
            }
            else
            {
                foreach (BasketItemData item in BasketItems ?? new List<BasketItemData>())
                {
                    if (item == null || !item.CheckState) continue;
                    // Basket rows carry their own market watch item, so no lookup is needed.
                    double price = GetNewPrice(item.mwScripInfo, UFT_Convertor.IsBuyTransaction(item.TransType, true));
                    if (price != 0) item.PriceToFill = price;
                }
            }
            // The window closes after every apply, whether or not any row changed.
            CloseWindow();
        }

        void OnUpdatePrice()
        {
            ApplyPrices();
        }
    }
}
