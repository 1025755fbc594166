/*
 * Gathers the order-entry rules of the trading front end into one static class. It holds field
 * validators for price, quantity, lot and tick size, disclosed quantity, trigger price and circuit
 * limits. It holds permission checks that decide whether an order, fill, basket, line or sub-line
 * may be modified, cancelled, edited, allocated or swept. It also holds helpers that prefill
 * quantities, apply market protection, build confirmation prompts and adjust request price types.
 * Several rules come in pairs: one focuses a field and shows a message box, the other only writes
 * an error string. Checks read shared state from NorenStores settings, user data and stores and
 * from ScripsStore market data, and take user-visible texts from StringPool.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;
using static SyvaDex.UFT_Helper;

namespace SyvaDex
{
    public static partial class DataValidator
    {
        /// <summary>
        /// A delegate rather than a method. It returns false for null or empty input before any
        /// comparison, and true only when Id equals one of four pooled strings.
        /// </summary>
        public static Func<String, bool> IsCloneID = Id =>
        {
            if( string.IsNullOrEmpty(Id) )
                return false;
            if( Id == StringPool.Get(-184312585) || Id == StringPool.Get(-184366205) || Id == StringPool.Get(-184366182) || Id == StringPool.Get(-184366187) )
                return true;
            return false;
        };

        /// <summary>
        /// Both ids are parsed as dates. PreCloneID is required and must fall strictly before
        /// today. PostCloneID is optional, but when given it must also parse and fall strictly
        /// before today. Any exception raised while parsing becomes false through the outer catch.
        /// </summary>
        public static Func<String, String, bool> ValidateCloneID = ( PreCloneID,  PostCloneID) =>
              {
                  try
                  {
                        // TryParseDate tries the pooled exact format first and then a
                        // culture-sensitive parse, so both layouts are accepted here.
                        if( string.IsNullOrWhiteSpace(PreCloneID) || !TryParseDate(PreCloneID, out DateTime PreCID ) )
                            return false;

                        DateTime CurDate = DateTime.Today;
                        // Only the date parts are compared, so a PreCloneID equal to today fails
                        // and one from the day before passes.
                        if( PreCID.Date >= CurDate ) return false;

                        // Once PreCloneID has passed, a blank PostCloneID is enough to accept the
                        // pair.
                        if( string.IsNullOrWhiteSpace(PostCloneID) ) return true;

                        DateTime PostCID;
                        if( !TryParseDate( PostCloneID, out PostCID )) return false;

                        return PostCID.Date < CurDate ;
                    }
                    catch{ return false;}
              }
        ;

        private static bool IsMvRtTradingDisabled = false;

        /// <summary>
        /// Dialog overload: it shows a message box over owner and does not log. The four public
        /// overloads differ only in input type and in whether a Window or a log flag is supplied.
        /// </summary>
        public static bool CheckTickSize( string price, SyreVex.ScripData scrip, string fieldName, Window owner)
        {
            return CheckTickSize( price, scrip, fieldName, owner, true, false);
        }

        public static bool CheckTickSize( string price, SyreVex.ScripData scrip, string fieldName, bool writeLog)
        {
            // The log-flag overload passes no owner and never shows a box, so it suits callers
            // without a window.
            return CheckTickSize( price, scrip, fieldName, (Window)null, false, writeLog);
        }

        public static bool CheckTickSize( double price, SyreVex.ScripData scrip, string fieldName, Window owner)
        {
            return CheckTickSize( price, scrip, fieldName, owner, true, false);
        }

        public static bool CheckTickSize( double price, SyreVex.ScripData scrip, string fieldName, bool writeLog)
        {
            return CheckTickSize( price, scrip, fieldName, (Window)null, false, true);
        }

        /// <summary>
        /// Empty text and a null scrip are rejected before GetDoubleValue converts the price. The
        /// call then goes to the numeric six-argument overload with the same display and log flags.
        /// </summary>
        private static bool CheckTickSize( string price, SyreVex.ScripData scrip, string fieldName, Window owner,
                                    bool showMsg, bool writeLog)
        {
            if (string.IsNullOrEmpty(price))
            {
                return false;
            }
            if( scrip is null){ return false; }
            return CheckTickSize( GetDoubleValue(price), scrip, fieldName, owner, showMsg, writeLog );
        }

        /// <summary>
        /// Same pattern as CheckTickSize: the Window overloads show a box, and the bool overloads
        /// only log when writeLog asks for it.
        /// </summary>
        public static bool CheckLotSize( string qty, SyreVex.ScripData scrip, string fieldName, Window owner)
        {
            return CheckLotSize( qty, scrip, fieldName, owner, true, false);
        }

        public static bool CheckLotSize( string qty, SyreVex.ScripData scrip, string fieldName, bool writeLog)
        {
            return CheckLotSize( qty, scrip, fieldName, (Window)null, false, writeLog);
        }

        public static bool CheckLotSize( long qty, SyreVex.ScripData scrip, string fieldName, Window owner)
        {
            return CheckLotSize( qty, scrip, fieldName, owner, true, false);
        }

        public static bool CheckLotSize( long qty, SyreVex.ScripData scrip, string fieldName, bool writeLog)
        {
            return CheckLotSize( qty, scrip, fieldName, (Window)null, false, writeLog);
        }

        /// <summary>
        /// The text is converted with GetLongValue only after empty text and a null scrip have been
        /// ruled out.
        /// </summary>
        private static bool CheckLotSize( string qty, SyreVex.ScripData scrip, string fieldName, Window owner,
                                    bool showMsg, bool writeLog)
        {
            if (string.IsNullOrEmpty(qty))
            {
                return false;
            }
            if( scrip is null){ return false; }
            return CheckLotSize( GetLongValue(qty), scrip, fieldName, owner, showMsg, writeLog );
        }

        /// <summary>
        /// Core lot rule: a quantity passes when it is a whole multiple of scrip.LotSize. For
        /// example, with LotSize 50 a quantity of 150 passes, and 120 fails because 120 % 50 is 20.
        /// </summary>
        private static bool CheckLotSize( long qty, SyreVex.ScripData scrip, string fieldName, Window owner,
                                    bool showMsg, bool writeLog)
        {
            // Zero is rejected here explicitly, because 0 % LotSize is 0 and would otherwise count
            // as a valid multiple.
            if( qty == 0 ){ return false; }
            if( scrip is null){ return false; }
            // A LotSize of 0 means no lot constraint. Returning here also keeps the modulo below
            // from dividing by zero.
            if( scrip.LotSize == 0 ){ return true; }

            // Exchanges where quantity is entered in lots skip the multiple test, since each unit
            // entered is already a whole lot.
            if( SyreVex.ExchangePref.IsExchLoggedInLots( scrip.Exchange ))
                return true;

            if( qty % scrip.LotSize != 0 )
            {
                // The message is built only when it will be shown or logged. The non-short-circuit
                // | on two plain bools gives the same result as ||.
                if (showMsg | writeLog)
                {
                    // The text is fieldName, a pooled joiner, the quantity, another pooled joiner
                    // and the lot size. ValidateQty builds the same layout for its own box.
                    string msg = fieldName + StringPool.Get(-184318696) + qty.ToString()
                                + StringPool.Get(-184366164) + scrip.LotSize.ToString();
                    if (showMsg)
                        UFT_Helper.ShowMessageBox( owner, StringPool.Get(-184319985), msg, IconType.Error );
                    if (writeLog)
                        UFT_Helper.ShowLogMessage( msg, string.Empty, LogMsgType.Error );
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both texts are required, and an empty value sets a pooled error and fails before
        /// parsing. The numeric overload, by contrast, accepts a disclosed quantity of zero.
        /// </summary>
        public static bool ValidateDisclosedQty( SyreVex.ScripData scrip, string discQty, string totalQty, ref string error)
        {
            if( string.IsNullOrEmpty(discQty) || string.IsNullOrEmpty(totalQty) )
            {
                error = StringPool.Get(-184366267);
                return false;
            }
            long disc = GetLongValue(discQty);
            long total = GetLongValue(totalQty);

            return ValidateDisclosedQty(scrip, disc, total, ref error);
        }

        /// <summary>
        /// Gates an order first on the account lock and then on its product. The two allowed
        /// products are converted to display form with ExchProd_Data.ConvertProduct so they compare
        /// with order.Product. Any other product shows an error box naming both allowed products
        /// and returns false.
        /// </summary>
        internal static bool IsProductAllowed( UFT_Stores.OrderBookItem order )
        {
            if( order == null ){ return false; }
            string error;
            // The account restriction is checked with its message enabled. A locked account
            // therefore shows its own box, and the method returns before the product box.
            if( ! CheckAccountRestriction( order, out error, true)) return false;

            string firstProduct = ExchProd_Data.ConvertProduct( StringPool.Get(-184294567), UFTDataForm.Display );
            string secondProduct = ExchProd_Data.ConvertProduct( StringPool.Get(-184309645), UFTDataForm.Display );

            if( order.Product != firstProduct && order.Product != secondProduct)
            {
                string caption = StringPool.Get(-184319985);
                UFT_Helper.ShowMessageBox((Window)null, caption, StringPool.Get(-184366214) + firstProduct + StringPool.Get(-184366335) + secondProduct + StringPool.Get(-184366310), IconType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the checks in a fixed order, stops at the first failure and writes its text to
        /// error. A zero disclosed quantity returns true before totalQty is examined, so zero means
        /// no disclosure whatever the total is.
        /// </summary>
        public static bool ValidateDisclosedQty( SyreVex.ScripData scrip, long discQty, long totalQty, ref string error)
        {
            if( scrip is null ) return false;

            // The minimum disclosure percentage is set per exchange. lowLimitText formats it with
            // a pooled format and suffix for the message shown when the minimum is not met.
            double LowLimit = SyreVex.ExchangePref.GetMinDiscQtyPercentage(scrip.Exchange);
            string lowLimitText = LowLimit.ToString( StringPool.Get(-184303009)) + StringPool.Get(-184298470);

            if( discQty == 0)
            {
                return true;
            }
            // Once a disclosure is given, the total must be positive, and a negative disclosure is
            // refused next.
            if( totalQty <= 0)
            {
                error = StringPool.Get(-184366304);
                return false;
            }
            if( discQty < 0)
            {
                error = StringPool.Get(-184366904);
                return false;
            }

            // The disclosure may not exceed the order size. Equal values pass.
            if( discQty > totalQty ){
                error = StringPool.Get(-184366880) + discQty.ToString() +
                    StringPool.Get(-184366857) + totalQty.ToString() + "!";
                return false;
            }
            // Mirrors CheckLotSize. The test is skipped for lots-mode exchanges and for LotSize 0;
            // otherwise discQty must be a whole multiple of the lot size.
            if( !SyreVex.ExchangePref.IsExchLoggedInLots( scrip.Exchange ) && scrip.LotSize != 0 && discQty % scrip.LotSize != 0 )
            {
                error = StringPool.Get(-184366932) + discQty.ToString() +
                    StringPool.Get(-184366164) + scrip.LotSize.ToString();
                return false;
            }

            // Worked example: LowLimit 10 and totalQty 1000 give minDisc 100.00, so discQty 50
            // fails and 100 passes. The minimum is rounded to two decimals before the comparison.
            double minDisc = System.Math.Round(totalQty * ( LowLimit / 100d), 2);
            if( discQty < minDisc )
            {
                error = StringPool.Get(-184366880) + discQty.ToString() + StringPool.Get(-184366926) + lowLimitText +
                    StringPool.Get(-184367019) + totalQty.ToString() + "!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Text wrapper around the numeric overload. It returns a pooled string outright for one
        /// validity value, parses both quantities, and removes every occurrence of a pooled
        /// substring from the formatted result.
        /// </summary>
        internal static string GetDefaultDisclosedQty( string qty, string exchange, string discQty, string validity, string product)
        {
            if( validity == StringPool.Get(-184309663) ) return StringPool.Get(-184317514);

            long totalQty = GetLongValue( qty );
            long givenDisc = GetLongValue( discQty );

            return
                GetDefaultDisclosedQty(totalQty, exchange, givenDisc, validity, product ).ToString().Replace( StringPool.Get(-184293618), string.Empty);
        }

        /// <summary>
        /// Funtion to get the Discloased quantity when you have the Total Quantity
        /// Params:
        /// 	totalQty: <see cref="long"/>
        /// 			Total Quantity for which the the Discloased Quantity has to
        /// 			be verified
        /// 	exchange: <see cref="string"/>
        /// 			The Exchange for which the the Discloased Quantity has to
        /// 			be verified
        /// 	givenDisc: <see cref="long"/>
        /// 			The Given Discloased Quantity that needs to be verified
        /// </summary>
        internal static long GetDefaultDisclosedQty(long totalQty, string exchange, long givenDisc, string validity, string product)
        {
            // This validity yields 0, matching the string overload's early return for the same
            // value.
            if( validity == StringPool.Get(-184309663) ) return 0;

            // With no exchange, a pooled segment, or a non-positive total, the caller's disclosed
            // quantity is returned unchanged.
            if( string.IsNullOrEmpty(exchange) || SyreVex.ExchangePref.GetSegment(exchange) == StringPool.Get(-184291559) || totalQty <= 0 ){ return givenDisc; }

            // The global default comes from settings. A matching preference below replaces it when
            // its own defDiscQty is non-blank.
            string defDisc = NorenStores.settingsStore.GetValue(UFTConstants.DefDiscQtyKey, string.Empty);

            // The preference key is the bare exchange when product is empty or equals a pooled
            // value. Otherwise it is the exchange, a pooled separator and the product.
            string prefKey = ( string.IsNullOrEmpty(product) || product == StringPool.Get(-184311949) )
                ? exchange : exchange + StringPool.Get(-184317131) + product;
            //try getting the disloased qty rules for Exch-Prod
            ExchPrefValues prefs = null;
            // An exchange-level entry flagged bIsAllLvl wins over any product-specific entry;
            // otherwise the combined key is tried. When neither is present the method returns 0,
            // not givenDisc.
            if( NorenStores.userData.ExchPrefs.ContainsKey( exchange ) && NorenStores.userData.ExchPrefs[exchange].bIsAllLvl )
            {
                prefs = NorenStores.userData.ExchPrefs[exchange];
            }
            else if( NorenStores.userData.ExchPrefs.ContainsKey( prefKey) )
            {
                prefs = NorenStores.userData.ExchPrefs[prefKey];
            }
            if( prefs == null ){ return 0; }

            /**
                user has set his own value
            */

            if( ! string.IsNullOrWhiteSpace(  prefs.defDiscQty ) )
                defDisc = prefs.defDiscQty;

            // The default is a percentage of the total. A value of 0 or below means no default
            // applies, and givenDisc is kept.
            double DefDiscloasedQty = GetDoubleValue( defDisc );

            if( DefDiscloasedQty <= 0 )
                return givenDisc;

            // The percentage is capped at 100 and then raised to the exchange minimum. For
            // example, 150 becomes 100, and 5 with a minimum of 10 becomes 10.
            if( DefDiscloasedQty > 100 )
                DefDiscloasedQty = 100;

            double LowLimit = SyreVex.ExchangePref.GetMinDiscQtyPercentage( exchange );
            if( DefDiscloasedQty < LowLimit ){ DefDiscloasedQty = LowLimit; }

            // Rounds up so the result never falls below the percentage. totalQty 1003 at 25
            // percent gives 250.75, which is returned as 251.
            return  (long) System.Math.Ceiling(totalQty  * ( DefDiscloasedQty / (double) 100));
        }

        /// <summary>
        /// This mehtod will return Minimum of New and Previous QTY, provided
        /// both are greater than 0.
        ///
        /// params:
        /// 	newQty : <see cref="long"/>
        /// 			New Dislosed Qty
        /// 	initialQty : <see cref="long"/>
        /// 			initial Disloased Qty
        /// </summary>
        internal static long GetMinQty( long newQty, long initialQty)
        {
            // Non-positive input on either side yields 0 rather than a minimum. Otherwise the
            // smaller value is returned: both (40, 100) and (100, 40) give 40, and equal values
            // return that value.
            if( newQty <= 0 || initialQty <= 0) return 0;

            if( newQty == initialQty){ return initialQty;}
            if( newQty > initialQty) return initialQty;
            if( newQty < initialQty) return newQty;
            return initialQty;
        }

        /// <summary>
        /// A quantity is valid when its text is non-empty and GetLongValue yields a value above
        /// zero.
        /// </summary>
        public static bool IsValidQty( string qty )
        {
            if( string.IsNullOrEmpty(qty))
            {
                return false;
            }

            if( GetLongValue( qty ) <= 0 )
            {
                return false;
            }

            return true ;
        }

        /// <summary>
        /// Prices must lie within plus or minus 99999999. Zero or negative prices pass only for one
        /// pooled exchange, or when the scrip's OptionType equals a pooled value; everywhere else
        /// they fail. A null scrip fails first.
        /// </summary>
        public static bool IsValidPrice( string price , SyreVex.ScripData scrip)
        {
            if( scrip is null ){ return false; }

            if( string.IsNullOrEmpty(price))
            {
                return false;
            }

            double value = GetDoubleValue(price);

            if( value > 99999999 || value < -99999999 )
            {
                return false;
            }
            else if( value <= 0 )
            {
                if( scrip.Exchange == StringPool.Get(-184309208) || scrip.OptionType == StringPool.Get(-184312585))
                    return true;
                else
                    return false;
            }
            return true ;
        }

        /// <summary>
        /// Dialog check for a quantity field. On each failure it focuses field, shows a box with a
        /// pooled caption and returns false, so the user lands on the field in error.
        /// </summary>
        public static bool ValidateQty( string qty, SyreVex.ScripData scrip, UIElement field, Window owner,
                                 String fieldName)
        {
            if( !IsValidQty( qty))
            {
                field.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184367001) + fieldName, IconType.Error);
                return false;
            }

            // The scrip is checked after the quantity, so an empty or non-positive quantity is
            // reported first.
            if ( scrip is null )
            {
                field.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184367103), IconType.Error);
                return false;
            }

            // No lot size, or a lots-mode exchange, ends the check. These are the same early exits
            // CheckLotSize takes internally.
            if( scrip.LotSize == 0 ){ return true; }

            if( SyreVex.ExchangePref.IsExchLoggedInLots( scrip.Exchange ) ) return true;

            // CheckLotSize is called through its log-flag overload, so it writes the failure to
            // the log without a box. This method then shows its own box with the same text layout.
            if( !CheckLotSize( qty, scrip, fieldName, true) )
            {
                string msg = fieldName + StringPool.Get(-184318696) + qty + StringPool.Get(-184366164) + scrip.LotSize.ToString();
                field?.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), msg, IconType.Error) ;
                return false;
            }

            return true ;
        }

        /// <summary>
        /// Same flow as ValidateQty, for prices. IsValidPrice checks range and sign, then
        /// CheckTickSize's log-flag overload checks the tick and logs on failure. A box quoting
        /// scrip.TickSize follows.
        /// </summary>
        public static bool ValidatePrice( string price , SyreVex.ScripData scrip, UIElement field, Window owner,
                                 String fieldName)
        {
            if( !IsValidPrice( price, scrip))
            {
                field.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184367001) + fieldName, IconType.Error);
                return false;
            }

            if ( scrip is null )
            {
                field.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184367103), IconType.Error);
                return false;
            }

            if( !CheckTickSize( price, scrip, fieldName, true) )
            {
                string msg = fieldName + StringPool.Get(-184318696) + price + StringPool.Get(-184415770) + scrip.TickSize.ToString();
                field.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), msg, IconType.Error) ;
                return false;
            }

            return true ;
        }

        /// <summary>
        /// UI wrapper around the string overload. On failure it focuses field when one is given and
        /// shows the error text that overload produced.
        /// </summary>
        public static bool ValidateDisclosedQty( SyreVex.ScripData scrip, string discQty, string totalQty, UIElement field, Window owner)
        {
                string error =  string.Empty ;
                if(
                    !ValidateDisclosedQty( scrip, discQty, totalQty, ref error)
                )
                {
                        field?.Focus();
                        UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), error, IconType.Error);
                        return false;
                }

            return true ;
        }

        /// <summary>
        /// Ensures the price moved by offset stays inside the item's circuit band. A buy fails if
        /// price minus offset is below Lower_Circuit, and a sell fails if price plus offset is
        /// above Upper_Circuit. Missing text, a null item, or non-positive values all pass, leaving
        /// those cases to other checks.
        /// </summary>
        internal static bool CheckPriceOffsetCircuit( bool isBuy, string price, string offset, UIElement field,
                                UFT_Stores.MarketWatchItem item, Window owner)
        {
                if ( string.IsNullOrEmpty(price) || string.IsNullOrEmpty(offset)
                    || item == null
                    )
                {
                        return true;
                }

                double priceValue = GetDoubleValue( price );
                double offsetValue = GetDoubleValue( offset );

                if(  priceValue <= 0 || offsetValue <= 0)
                    return true;

                if( isBuy)
                {
                    // Example: a buy at 100 with offset 5 and lower circuit 96 gives 95, which is
                    // below 96, so it fails. With offset 3 it gives 97 and passes.
                    if( priceValue - offsetValue < item.Lower_Circuit)
                    {
                        field?.Focus();
                        UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184366662), IconType.Error);
                        return false;
                    }
                    return true;
                }

                // Sell example: price 100, offset 5 and upper circuit 104 give 105, so the check
                // fails.
                if( priceValue + offsetValue > item.Upper_Circuit )
                {
                    field?.Focus();
                    UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184366845), IconType.Error);
                    return false;
                }

                return true;
        }

        /// <summary>
        /// Like CheckPriceOffsetCircuit, but anchored on a market price instead of the order price.
        /// The box names which market price was used.
        /// </summary>
        internal static bool CheckReferencePriceCircuit( bool isBuy, string offset, UIElement field,
                                UFT_Stores.MarketWatchItem item, Window owner)
        {
                if ( string.IsNullOrEmpty(offset) || item == null)
                {
                        return true;
                }

                string label = "Last Traded Pirce";
                double refPrice = 0;
                double offsetValue = GetDoubleValue( offset );

                // Reference price order: the best ask for a buy or the best bid for a sell when
                // positive, else the last traded price, else the previous close. With none of
                // these positive there is nothing to compare, and the check passes. A buy with no
                // ask falls through to LTP, not to the bid.
                if( isBuy && item.AskPrice1 > 0)
                {
                    label = "Current A Price" ;
                    refPrice = item.AskPrice1;
                }
                else if( !isBuy && item.BidPrice1 > 0)
                {
                    label = "Current B Price" ;
                    refPrice = item.BidPrice1;
                }
                else if( item.LTP > 0 )
                {
                    label = "Last Traded Price" ;
                    refPrice = item.LTP;
                }
                else if( item.Previous_Close > 0 )
                {
                    label = "Closing Price" ;
                    refPrice = item.Previous_Close;
                }
                else {return true;}

                // Every path that reaches here has chosen a positive refPrice, so this line mainly
                // rejects a non-positive offset.
                if( refPrice <= 0 || offsetValue <= 0 ) return true;

                if( isBuy)
                {
                    // Example: ask 50, offset 2 and lower circuit 49 give 48, which fails. The
                    // message combines the chosen label with pooled fragments.
                    if( refPrice - offsetValue < item.Lower_Circuit )
                    {
                        field?.Focus();
                        UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184365408) + label + StringPool.Get(-184365494) +
                                    StringPool.Get(-184365468) + StringPool.Get(-184365449),
                                        IconType.Error);
                        return false;
                    }
                    return true;
                }

                if( refPrice + offsetValue > item.Upper_Circuit)
                {
                    field?.Focus();
                    UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184365408) + label + StringPool.Get(-184365566) +
                                StringPool.Get(-184365519) + StringPool.Get(-184365119),
                                    IconType.Error);
                    return false;
                }

                return true;
        }

        /// <summary>
        /// Checks two offsets from the same price. The first goes through CheckPriceOffsetCircuit,
        /// which focuses offsetField on failure. Then targetOffset is checked in the opposite
        /// direction, focusing targetField. All three strings and item are required; otherwise the
        /// check passes.
        /// </summary>
        internal static bool CheckOffsetsCircuit( bool isBuy, string price, string offset, UIElement offsetField, string targetOffset,
                                UIElement targetField, UFT_Stores.MarketWatchItem item, Window owner)
        {
            if ( string.IsNullOrEmpty(price) || string.IsNullOrEmpty(offset)
                || string.IsNullOrEmpty(targetOffset) || item == null
                )
            {
                    return true;
            }

            if( !CheckPriceOffsetCircuit( isBuy, price, offset, offsetField, item, owner) ) return false;

            double priceValue = GetDoubleValue( price );
            double targetValue = GetDoubleValue( targetOffset );

            if( priceValue <= 0 || targetValue <= 0)
                return true;

            // For a buy the target lies above the price, so price plus target must not exceed
            // Upper_Circuit. For a sell it lies below, so price minus target must not drop under
            // Lower_Circuit. Example: a buy at 100 with target 8 and upper circuit 105 gives 108,
            // which fails.
            if( isBuy)
            {
                if( priceValue + targetValue > item.Upper_Circuit)
                {
                    targetField?.Focus();
                    UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184365089), IconType.Error);
                    return false;
                }
                return true;
            }

            if( priceValue - targetValue < item.Lower_Circuit)
            {
                targetField?.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184365128), IconType.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Non-UI twin of the dialog overload. It uses identical limits and pass cases, but a
        /// failure only writes a pooled text to error, for callers without a field or window.
        /// </summary>
        internal static bool CheckPriceOffsetCircuit( bool isBuy, string price, string offset,
                                UFT_Stores.MarketWatchItem item, ref string error)
        {
                if ( string.IsNullOrEmpty(price) || string.IsNullOrEmpty(offset)
                || item == null
                )
                {
                        return true;
                }

                double priceValue = GetDoubleValue( price );
                double offsetValue = GetDoubleValue( offset );

                if( priceValue <= 0 || offsetValue <= 0)
                    return true;

                if( isBuy)
                {
                    if( priceValue - offsetValue < item.Lower_Circuit)
                    {
                        error = StringPool.Get(-184366662);
                        return false;
                    }
                    return true;
                }

                if( priceValue + offsetValue > item.Upper_Circuit)
                {
                    error = StringPool.Get(-184366845);
                    return false;
                }

                return true;
        }

        /// <summary>
        /// Non-UI twin of the dialog overload. It uses the same reference-price selection and
        /// limits and writes the failure text, including the chosen label, to error.
        /// </summary>
        internal static bool CheckReferencePriceCircuit( bool isBuy, string offset, UFT_Stores.MarketWatchItem item, ref string error)
        {
            if ( string.IsNullOrEmpty(offset) || item == null)
            {
                return true;
            }

            string label = "Last Traded Pirce";
            double refPrice = 0;
            double offsetValue = GetDoubleValue( offset );

            if( isBuy && item.AskPrice1 > 0)
            {
                label = "Current A Price" ;
                refPrice = item.AskPrice1;
            }
            else if( !isBuy && item.BidPrice1 > 0)
            {
                label = "Current B Price" ;
                refPrice = item.BidPrice1;
            }
            else if( item.LTP > 0 )
            {
                label = "Last Traded Price" ;
                refPrice = item.LTP;
            }
            else if( item.Previous_Close > 0 )
            {
                label = "Closing Price" ;
                refPrice = item.Previous_Close;
            }
            else {return true;}

            if( refPrice <= 0 || offsetValue <= 0 ) return true;

            if( isBuy)
            {
                if( refPrice - offsetValue < item.Lower_Circuit )
                {
                    error = StringPool.Get(-184365408) + label + StringPool.Get(-184365494) +
                                StringPool.Get(-184365468) + StringPool.Get(-184365449);
                    return false;
                }
                return true;
            }

            if( refPrice + offsetValue > item.Upper_Circuit)
            {
                error = StringPool.Get(-184365408) + label + StringPool.Get(-184365566) +
                            StringPool.Get(-184365519) + StringPool.Get(-184365119);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Non-UI twin. A failure in the first offset check leaves that check's text in error and
        /// returns before the target is examined.
        /// </summary>
        internal static bool CheckOffsetsCircuit( bool isBuy, string price, string offset, string targetOffset,
                                UFT_Stores.MarketWatchItem item, ref string error)
        {
            if ( string.IsNullOrEmpty(price) || string.IsNullOrEmpty(offset)
                || string.IsNullOrEmpty(targetOffset) || item == null
                )
            {
                    return true;
            }

            if( !CheckPriceOffsetCircuit( isBuy, price, offset, item, ref error) )
                return false;

            double priceValue = GetDoubleValue( price );
            double targetValue = GetDoubleValue( targetOffset );

            if( priceValue <= 0 || targetValue <= 0)
                return true;

            if( isBuy)
            {
                if( priceValue + targetValue > item.Upper_Circuit)
                {
                    error = StringPool.Get(-184365089);
                    return false;
                }
                return true;
            }

            if( priceValue - targetValue < item.Lower_Circuit)
            {
                error = StringPool.Get(-184365128);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides whether an order-book row may be modified. The gates run in this order: account
        /// lock, order source, then status. The order must be OPEN or PENDING by description and
        /// still have UnfilledSize above zero. An order that is not open always writes a log line
        /// with its OrderNum and shows a box only when bDisplayErr is set.
        /// </summary>
        public static bool CanModifyOrder(UFT_Stores.OrderBookItem order, bool bDisplayErr)
        {
            bool isOpen = false;
            if(  order == null ){ return isOpen; }

            string accountError;
            // Both helpers show their own box when bDisplayErr is set, so no further message is
            // added here when they fail.
            if( ! CheckAccountRestriction( order, out accountError, bDisplayErr) ) return false;

            string sourceError;
            if( ! CheckOrderSource( order, out sourceError, bDisplayErr) ) return false;

            if( order.UIStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    order.UIStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
            {
                if( order.UnfilledSize > 0 )
                {
                    isOpen = true;
                }
            }

            if( !isOpen)
            {
                if (bDisplayErr)
                {
                    UFT_Helper.ShowMessageBox( App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184365309), IconType.Error);
                }
                UFT_Helper.ShowLogMessage( StringPool.Get(-184365251) + order.OrderNum, string.Empty, LogMsgType.Error) ;
            }
            else if( !string.IsNullOrEmpty( order.PId ) && !( UFTConfig.SupportedAlgos.Contains(order.AlgoName) ) )
            {
                // An open order with a non-empty PId is still refused unless its AlgoName is in
                // UFTConfig.SupportedAlgos. This branch logs with a different pooled prefix.
                isOpen = false;
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox( App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184365857), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184365836) + order.OrderNum, string.Empty, LogMsgType.Error ) ;
            }
            return isOpen;
        }

        /// <summary>
        /// Variant that reports through error. The status must be OPEN or PENDING, with no
        /// unfilled-size test. For the two display-converted products, an order carrying
        /// SnoNorenOrdNum is refused. Log lines are written only when bTempOarderBook is set. With
        /// bDisplayErr, the box shows whatever error holds.
        /// </summary>
        public static bool CanModifyOrder( UFT_Stores.OrderBookItem order, ref string error, bool bDisplayErr,
                                 bool bTempOarderBook)
        {
            bool isValid = true;

            if( order == null ){ return false;}

            // CheckAccountRestriction writes error itself, so a lock failure returns with that
            // text already in place.
            if( !CheckAccountRestriction( order, out error, bDisplayErr) ) return false;

            if( order.UIStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) &&
                    order.UIStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
            {
                isValid = false;
                error = StringPool.Get(-184365906) + order.OrderNum + StringPool.Get(-184365890);
                if( bTempOarderBook )
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error) ;
            }
            else if( order.Product == ExchProd_Data.ConvertProduct( StringPool.Get(-184294567), UFTDataForm.Display ) ||
                     order.Product == ExchProd_Data.ConvertProduct( StringPool.Get(-184309645), UFTDataForm.Display ) )
            {
                // exchange orders does not support
                if( ! string.IsNullOrEmpty( order.SnoNorenOrdNum ))
                {
                    isValid = false;
                    error = StringPool.Get(-184365906) + order.OrderNum + StringPool.Get(-184365986) + order.Product + StringPool.Get(-184365979);
                    if( bTempOarderBook )
                        UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );
                }
            }
            if( !isValid & bDisplayErr )
                UFT_Helper.ShowMessageBox( App.MainWindow, StringPool.Get(-184304746), error, IconType.Error );

            return isValid;
        }

        /// <summary>
        /// Variant that also consults the market-watch item. A missing item, or one whose
        /// bIsModifyAllowed is false, refuses modification even for an open order. For these two
        /// cases bDisplayErr chooses between a box and a log line, never both.
        /// </summary>
        public static bool CanModifyOrder( UFT_Stores.OrderBookItem order,
                        UFT_Stores.MarketWatchItem item, bool bDisplayErr)
        {
            bool isOpen = false;
            if(  order == null ){ return isOpen; }

            string accountError;
            if( ! CheckAccountRestriction( order, out accountError, bDisplayErr) ) return false;

            if( order.UIStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    order.UIStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
            {
                if( order.UnfilledSize > 0 )
                {
                    isOpen = true;
                }
            }

            if( item == null )
            {
                String missingMsg = StringPool.Get(-184366056) + order.OrderNum + StringPool.Get(-184366038) + order.TradingSymbol + StringPool.Get(-184366030);
                if( !bDisplayErr )
                    UFT_Helper.ShowLogMessage( missingMsg , string.Empty, LogMsgType.Error);
                else
                    UFT_Helper.ShowMessageBox( App.MainWindow, StringPool.Get(-184304746), missingMsg , IconType.Error);
                return false;
            }
            if( ! item.bIsModifyAllowed )
            {
                String notAllowedMsg = StringPool.Get(-184366056) + order.OrderNum + StringPool.Get(-184365628) + order.TradingSymbol + StringPool.Get(-184365586);
                if( !bDisplayErr )
                    UFT_Helper.ShowLogMessage( notAllowedMsg , string.Empty, LogMsgType.Error);
                else
                    UFT_Helper.ShowMessageBox( App.MainWindow, StringPool.Get(-184304746), notAllowedMsg , IconType.Error);
                return false;
            }

            // Unlike the first overload, a closed order here produces no log line, only the
            // optional box.
            if( !isOpen & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184365309), IconType.Error);

            return isOpen;
        }

        /// <summary>
        /// Cancel check combining status, product and market-data rules. Status and product
        /// failures set isValid false but let the method continue, so the item lookup and the
        /// bIsCancelAllowed test still run and may overwrite error. The caller sees the text of the
        /// last failing check.
        /// </summary>
        public static bool CanCancelOrder(UFT_Stores.OrderBookItem order, ref string error, bool bDisplayErr,
                                 bool bTempOarderBook)
        {
            bool isValid = true;
            if(  order == null ){ return false; }
            if( !CheckAccountRestriction( order, out error, bDisplayErr) ) return false;

            if( order.UIStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) &&
                    order.UIStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
            {
                isValid = false;
                error = StringPool.Get(-184365906) + order.OrderNum + StringPool.Get(-184365890);

                if( bTempOarderBook )
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }
            else if( order.Product == ExchProd_Data.ConvertProduct( StringPool.Get(-184294567), UFTDataForm.Display ) ||
                     order.Product == ExchProd_Data.ConvertProduct( StringPool.Get(-184309645), UFTDataForm.Display ) )
            {
                // exchange orders does not support
                if( ! string.IsNullOrEmpty( order.SnoNorenOrdNum ))
                {
                    isValid = false;
                    error = StringPool.Get(-184365906) + order.OrderNum + StringPool.Get(-184365986) + order.Product + StringPool.Get(-184365979);
                    if( bTempOarderBook )
                        UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                }
            }
            // The item is looked up by exchange and token. When none is found, the method returns
            // false at once with its own error, before the shared box at the end.
            UFT_Stores.MarketWatchItem item = ScripsStore.GetByToken( order.Exchange, order.Token);
            if( item == null )
            {
                error = StringPool.Get(-184366056) + order.OrderNum + StringPool.Get(-184366038) + order.TradingSymbol + StringPool.Get(-184366030);
                if( bTempOarderBook )
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            if( ! item.bIsCancelAllowed )
            {
                error = StringPool.Get(-184366056) + order.OrderNum + StringPool.Get(-184365683) + order.TradingSymbol + StringPool.Get(-184365586);
                if( bTempOarderBook )
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                isValid = false;
            }

            if( !isValid & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), error, IconType.Error);

            return isValid;
        }

        /// <summary>
        /// Fill modification gate with four steps. First the account lock on the fill's account
        /// string, then a pooled segment entitlement for fills with an AlgoName, then a refusal for
        /// one pooled CustFirm value. Finally the fill status must be COMPLETE, OPEN or CANCELLED.
        /// Each refusal writes error and a log line; only the account check can show a box.
        /// </summary>
        public static bool CanModifyFill( UFT_Stores.FillBookItem fill, ref string error)
        {
            bool isValid = false;
            if(  fill == null ){ return isValid; }

            if( ! CheckAccountRestriction( fill.Account, out error, true) )
                { return false; }
            // A fill with a non-empty AlgoName also needs a pooled entry in EnabledSegSet.
            if( !string.IsNullOrEmpty( fill.AlgoName)
                    && ! NorenStores.userData.EnabledSegSet.Contains( StringPool.Get(-184365654)))
            {
                error = StringPool.Get(-184365746) + fill.AlgoName;
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );
                return false;
            }
            if( fill.CustFirm == StringPool.Get(-184319602))
            {
                error = StringPool.Get(-184365703);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );
                return false;
            }

            if( fill.OrderStatus == MilaBex.NorenConstants.GetDescription( TradeStatus.COMPLETE ) ||
                    fill.OrderStatus == MilaBex.NorenConstants.GetDescription( TradeStatus.OPEN ) ||
                    fill.OrderStatus == MilaBex.NorenConstants.GetDescription( TradeStatus.CANCELLED ))
            {
                return true;
            }

            // The error text puts the fill's order number first and the rejected status last.
            error = fill.OrderNumber + StringPool.Get(-184365801) + fill.OrderStatus;
            UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );
            return false;
        }

        /// <summary>
        /// Mirrors CanModifyFill with the same gates and accepted statuses. Only the pooled texts
        /// used in the errors differ.
        /// </summary>
        public static bool CanCancelFill( UFT_Stores.FillBookItem fill, ref string error)
        {
            bool isValid = false;
            if(  fill == null ){ return isValid; }

            if( ! CheckAccountRestriction( fill.Account, out error, true) )
                { return false; }
            if( !string.IsNullOrEmpty( fill.AlgoName)
                    && ! NorenStores.userData.EnabledSegSet.Contains( StringPool.Get(-184365654)))
            {
                error = StringPool.Get(-184364327) + fill.AlgoName;
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );
                return false;
            }
            if( fill.CustFirm == StringPool.Get(-184319602))
            {
                error = StringPool.Get(-184364290);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );
                return false;
            }

            if( fill.OrderStatus == MilaBex.NorenConstants.GetDescription( TradeStatus.COMPLETE ) ||
                    fill.OrderStatus == MilaBex.NorenConstants.GetDescription( TradeStatus.OPEN ) ||
                    fill.OrderStatus == MilaBex.NorenConstants.GetDescription( TradeStatus.CANCELLED ))
            {
                return true;
            }

            error = fill.OrderNumber + StringPool.Get(-184364374) + fill.OrderStatus;
            UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );
            return false;
        }

        /// <summary>
        /// A fill counts as complete when its status is COMPLETE or CANCELLED. Any other status
        /// shows a box and returns false; a null fill returns false silently.
        /// </summary>
        public static bool IsCntFillComplete(FillBookItem fill)
        {
            bool isComplete = false;
            if(  fill is null ){ return isComplete; }

            if( fill.OrderStatus == MilaBex.NorenConstants.GetDescription( TradeStatus.COMPLETE ) ||
                     fill.OrderStatus == MilaBex.NorenConstants.GetDescription( TradeStatus.CANCELLED ))
            {
                return true;
            }
            UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364454), IconType.Error ) ;
            return false;
        }

        /// <summary>
        /// Basket modification needs an OPEN, PENDING or ACTIVE status and ownership by the
        /// logged-in user. The open and owner boxes are shown independently, so both can appear.
        /// HoldOnCall, or an ACTIVE basket with strCspBsktId set, then refuses outright: error is
        /// set, a log line written and a box optionally shown.
        /// </summary>
        public static bool CanModifyBasket( UFT_Stores.BluBookItem basket, ref string error,
                                bool bDisplayErr)
        {
            bool isOpen = false;
            bool isOwner = false;
            if(  basket == null ){ return isOpen; }

            if( basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) ||
                    basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) )
            {
                isOpen = true;
            }

            // Baskets from one pooled order source require a pooled segment in EnabledSegSet.
            // Without it, the method shows a box whatever bDisplayErr says and returns false. With
            // it, ownership is still judged by BktOwnUserId, as for any other source.
            if( basket.OrdSrc == StringPool.Get(-184318919) )
            {
                if( NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184364421)) )
                {
                    if( basket.BktOwnUserId == NorenStores.userData.LoggedInUser )
                    {
                        isOwner = true;
                    }
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184364541), StringPool.Get(-184364522), IconType.Error);
                    return false;
                }
            }
            else if( basket.BktOwnUserId == NorenStores.userData.LoggedInUser )
            {
                isOwner = true;
            }

            if( !isOpen & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364089), IconType.Error );

            if( !isOwner & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364033) + basket.BktOwnUserId, IconType.Error);

            // These refusals run even when isOpen or isOwner is already false, and only they set
            // error. The open and owner failures leave error as the caller passed it.
            if (basket.HoldOnCall)
            {
                error = StringPool.Get(-184364115);
                if (bDisplayErr)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error);
                }

                UFT_Helper.ShowLogMessage(error, string.Empty, LogMsgType.Error);
                return false;
            }
            if ( basket.BasketStatus == MilaBex.NorenConstants.GetDescription( OrderStatus.ACTIVE ) && !string.IsNullOrWhiteSpace(basket.strCspBsktId) )
            {
                error = StringPool.Get(-184364218);

                if( bDisplayErr )
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error);
                }

                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            // The non-short-circuit & on two bools gives the same result as &&.
            return isOpen & isOwner;
        }

        /// <summary>
        /// Exit requires the basket status to be the NEW or REPLACE description from IOIStatus
        /// rather than OrderStatus. It also applies the same source and ownership rule as
        /// CanModifyBasket, with independent boxes for each failure.
        /// </summary>
        public static bool CanExitBasket(UFT_Stores.BluBookItem basket , bool bDisplayErr)
        {
            bool isValid = false;
            bool isOwner = false;
            if(  basket == null ){ return isValid; }

            if( basket.BasketStatus == MilaBex.NorenConstants.GetDescription(IOIStatus.NEW) ||
                    basket.BasketStatus == MilaBex.NorenConstants.GetDescription(IOIStatus.REPLACE))
            {
                isValid = true;
            }

            if( basket.OrdSrc == StringPool.Get(-184318919) )
            {
                if( NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184364421)) )
                {
                    if( basket.BktOwnUserId == NorenStores.userData.LoggedInUser )
                    {
                        isOwner = true;
                    }
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184364541), StringPool.Get(-184364522), IconType.Error);
                    return false;
                }
            }
            else if( basket.BktOwnUserId == NorenStores.userData.LoggedInUser )
            {
                isOwner = true;
            }

            if( !isValid & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364089), IconType.Error );

            if( !isOwner & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364033) + basket.BktOwnUserId, IconType.Error);

            return isValid & isOwner;
        }

        /// <summary>
        /// A basket whose NOE equals a pooled value is refused at once, unless its BasketLogic
        /// equals another pooled value. Otherwise the open status, ownership and a set of three
        /// BasketLogic values are each checked. Every failure writes a log line even when no box is
        /// shown.
        /// </summary>
        public static bool CanCancelBasket( UFT_Stores.BluBookItem basket, bool bDisplayErr)
        {
            bool isOpen = false;
            bool isOwner = false;
            bool isFocused = false;
            if(  basket == null ){ return isOpen; }

            if( basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
            {
                isOpen = true;
            }

            if( basket.BktOwnUserId == NorenStores.userData.LoggedInUser )
            {
                isOwner = true;
            }

            if( basket.NOE == StringPool.Get(-184395249) && basket.BasketLogic != StringPool.Get(-184318931) )
            {
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364274), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184364853) + basket.BasketOrdId + StringPool.Get(-184364857), string.Empty, LogMsgType.Error);
                return false;
            }

            // These three pooled BasketLogic values make the basket uncancellable here. The same
            // three values block basket edits and several line operations elsewhere in this class.
            if( basket.BasketLogic == StringPool.Get(-184318710) ||
                    basket.BasketLogic == StringPool.Get(-184318596) ||
                    basket.BasketLogic == StringPool.Get(-184318515))
            {
                isFocused = true;
            }

            if( !isOpen )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364925), IconType.Error );
                UFT_Helper.ShowLogMessage( StringPool.Get(-184364871) + basket.BasketOrdId + StringPool.Get(-184364878), string.Empty, LogMsgType.Error);
            }

            if( !isOwner )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364986) + basket.BktOwnUserId, IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184364942) + basket.BasketOrdId + StringPool.Get(-184365029) + basket.BktOwnUserId, string.Empty, LogMsgType.Error);
            }

            if( isFocused )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184365021), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184364588) + basket.BasketOrdId, string.Empty, LogMsgType.Error);
            }

            // & binds tighter than &&, so this reads as (isOpen & isOwner) && !isFocused.
            return isOpen & isOwner && !isFocused;
        }

        /// <summary>
        /// Edit permission for a basket. The status may be OPEN, PENDING, TOMOD, SAVED or HOLD.
        /// Ownership is enforced when a pooled segment is missing from EnabledSegSet; when the
        /// segment is present, it is enforced only for the CNT and uid privileges. Other privileges
        /// may then edit baskets they do not own.
        /// </summary>
        public static bool CanEditBasket(UFT_Stores.BluBookItem basket, ref string error, bool bDisplayErr)
        {
            bool isOpen = true;
            bool isOwner = true;

            if(  basket == null ){ return isOpen; }

            if(  basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.SAVED)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.HOLD))
            {
                isOpen = false;
                error = StringPool.Get(-184364667) + basket.BasketOrdId + StringPool.Get(-184364629);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( !NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184364723)))
            {
                if( basket.BktOwnUserId != NorenStores.userData.LoggedInUser)
                {
                    isOwner = false;
                }
            }
            else if( NorenStores.userData.UserPrivilege == UserPrev.CNT ||
                     NorenStores.userData.UserPrivilege == UserPrev.uid)
            {
                if( basket.BktOwnUserId != NorenStores.userData.LoggedInUser)
                {
                    isOwner = false;
                }
            }

            // The three pooled BasketLogic values refuse editing silently, with no error text, log
            // line or box.
            if( basket.BasketLogic == StringPool.Get(-184318515) ||
                    basket.BasketLogic == StringPool.Get(-184318710) ||
                    basket.BasketLogic == StringPool.Get(-184318596))
            {
                    return false;
            }

            // The status failure first wrote a detailed error naming BasketOrdId. Here it is
            // replaced by a generic pooled text, and both are logged.
            if( !isOpen)
            {
                error = StringPool.Get(-184364695);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364695), IconType.Error);
            }
            if( ! isOwner )
            {
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364797) + basket.BktOwnUserId, IconType.Error);
                error = StringPool.Get(-184364797) + basket.BktOwnUserId;
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            // The HoldOnCall and strCspBsktId refusals return false even when the open and owner
            // tests passed, each with its own error text, log line and optional box.
            if( basket.HoldOnCall)
            {
                    error = StringPool.Get(-184364749);
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error);
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                    return false;
            }
            if( !string.IsNullOrWhiteSpace(basket.strCspBsktId))
            {
                    error = StringPool.Get(-184363296);
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error);
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                    return false;
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Line modification needs an OPEN, PENDING or ACTIVE status, and the logged-in user must
        /// own the basket, the line or the sub-line. Three pooled BasketLogic values refuse first.
        /// After the open and owner messages, branch-off lines and held lines that are not manual
        /// fills are refused.
        /// </summary>
        public static bool CanModifyLine(UFT_Stores.LineBookItem line, ref string error,
                                bool bDisplayErr, bool bTempOrderBook)
        {
            bool isOpen = false;
            bool isOwner = false;

            if(  line == null ){ return isOpen; }

            if(  line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) ||
                    line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) )
            {
                isOpen = true;
            }
            // This refusal returns before ownership is evaluated, so no owner message appears for
            // these basket types.
            if( line.BasketLogic == StringPool.Get(-184318515) ||
                    line.BasketLogic == StringPool.Get(-184318596) ||
                    line.BasketLogic == StringPool.Get(-184318710))
            {
                error = StringPool.Get(-184363369);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                if( bTempOrderBook )
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );

                return false;
            }
            // Any one of the three owner ids matching the logged-in user grants ownership.
            if( line.BktOwnUserId == NorenStores.userData.LoggedInUser)
            {
                isOwner = true;
            }
            if( line.LineOwnUserId == NorenStores.userData.LoggedInUser
                        || line.SubLineOwnUserId == NorenStores.userData.LoggedInUser)
            {
                isOwner = true;
            }
            if( !string.IsNullOrEmpty( line.AlgoName)
                    &&  ! string.IsNullOrWhiteSpace(line.AlgoName))
            {
                if( line.LineOwnUserId == NorenStores.userData.LoggedInUser
                        || line.SubLineOwnUserId == NorenStores.userData.LoggedInUser)
                {
                    isOwner = true;
                }
            }

            // The log line for a closed line sits inside the display branch, so it is written only
            // when both bDisplayErr and bTempOrderBook are set. The owner block below behaves the
            // same way.
            if( !isOpen & bDisplayErr)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363455), IconType.Error );
                if( bTempOrderBook)
                    UFT_Helper.ShowLogMessage( StringPool.Get(-184408012) + line.BasketOrdId + StringPool.Get(-184318481) +
                                line.LineOrdId + StringPool.Get(-184363400) , string.Empty, LogMsgType.Error);
            }
            if( !isOwner & bDisplayErr)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363513) + line.LineOwnUserId, IconType.Error);
                if( bTempOrderBook)
                    UFT_Helper.ShowLogMessage( StringPool.Get(-184363468) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId
                               + StringPool.Get(-184363042) + line.LineOwnUserId,  string.Empty, LogMsgType.Error);
            }

            if( line.IsBranchOffLine)
            {
                error = StringPool.Get(-184363034);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                if( bTempOrderBook )
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );

                return false;
            }
            // A manual-fill line passes even while HoldOnCall is set.
            if( line.HoldOnCall && !line.IsManualFill)
            {
                error = StringPool.Get(-184363119);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );

                if( bTempOrderBook )
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );

                return false;
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Algo-line variant. A line without a non-blank AlgoName is refused first, with an
        /// optional box that has no owner window. Status and ownership follow CanModifyLine. Here
        /// HoldOnCall always refuses, manual fill or not, and always writes a log line.
        /// </summary>
        public static bool CanModifyAlgoLine( UFT_Stores.LineBookItem line, bool bDisplayErr, bool bTempOrderBook)
        {
            bool isOpen = false;
            String error = string.Empty;
            bool isOwner = false;

            if(  line == null ){ return isOpen; }

            if( string.IsNullOrEmpty( line.AlgoName) || string.IsNullOrWhiteSpace(line.AlgoName))
            {
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184363187), IconType.Error );
                return isOpen;
            }

            if(  line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) ||
                    line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) )
            {
                isOpen = true;
            }

            if( line.BktOwnUserId == NorenStores.userData.LoggedInUser)
            {
                isOwner = true;
            }
            if( line.LineOwnUserId == NorenStores.userData.LoggedInUser
                        || line.SubLineOwnUserId == NorenStores.userData.LoggedInUser)
            {
                isOwner = true;
            }
            if( !string.IsNullOrEmpty( line.AlgoName)
                    &&  ! string.IsNullOrWhiteSpace(line.AlgoName))
            {
                if( line.LineOwnUserId == NorenStores.userData.LoggedInUser
                        || line.SubLineOwnUserId == NorenStores.userData.LoggedInUser)
                {
                    isOwner = true;
                }
            }

            if( !isOpen & bDisplayErr)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363455), IconType.Error );
                if( bTempOrderBook)
                    UFT_Helper.ShowLogMessage( StringPool.Get(-184408012) + line.BasketOrdId + StringPool.Get(-184318481) +
                                line.LineOrdId + StringPool.Get(-184363400) , string.Empty, LogMsgType.Error);
            }
            if( !isOwner & bDisplayErr)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363513) + line.LineOwnUserId, IconType.Error);
                if( bTempOrderBook)
                    UFT_Helper.ShowLogMessage( StringPool.Get(-184363468) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId
                               + StringPool.Get(-184363042) + line.LineOwnUserId,  string.Empty, LogMsgType.Error);
            }

            if( line.HoldOnCall )
            {
                // The held message differs for a sub-line, where SubLineOrdId is set, and for a
                // plain line.
                if( string.IsNullOrEmpty( line.SubLineOrdId ))
                    error = StringPool.Get(-184363168);
                else
                    error = StringPool.Get(-184363242);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error );
                return false;
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Cancel permission for a line: the status must be OPEN or PENDING, some quantity must
        /// remain unfilled, and there must be no AlgoName. Each failure writes its own log line.
        /// The NOE rule and the three pooled BasketLogic values refuse outright.
        /// </summary>
        public static bool CanCancelLine(UFT_Stores.LineBookItem line, bool bDisplayErr)
        {
            bool isOpen = false;
            bool hasUnfilled = false;
            bool isAlgo = false;

            if(  line == null ){ return isOpen; }

            if(  line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
            {
                isOpen = true;
            }

            if( line.NOE == StringPool.Get(-184395249) && line.BasketLogic != StringPool.Get(-184318931) )
            {
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox( App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184364274), IconType.Error);

                UFT_Helper.ShowLogMessage( StringPool.Get(-184364853) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184364857),
                        string.Empty, LogMsgType.Error);

                return false;
            }

            // Unfilled quantity is Qtytofill minus TotFillQty. A line with 100 to fill and 100
            // filled has 0 left and cannot be cancelled; with 60 filled, 40 remain and it can.
            if( line.Qtytofill - line.TotFillQty > 0)
            {
                hasUnfilled = true;
            }
            if( !string.IsNullOrEmpty( line.AlgoName) && !string.IsNullOrWhiteSpace( line.AlgoName))
            {
                isAlgo = true;
            }

            if( !isOpen )
            {
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363821), IconType.Error );
                UFT_Helper.ShowLogMessage( StringPool.Get(-184408012) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId +
                                StringPool.Get(-184363896) , string.Empty, LogMsgType.Error);
            }
            if( !hasUnfilled )
            {
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363883), IconType.Error );
                UFT_Helper.ShowLogMessage( StringPool.Get(-184408012) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId +
                                StringPool.Get(-184363955), string.Empty, LogMsgType.Error);
            }
            if( isAlgo )
            {
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363932), IconType.Error );
                UFT_Helper.ShowLogMessage( StringPool.Get(-184364004) + line.BasketOrdId + StringPool.Get(-184318481)
                               + line.LineOrdId
                               + StringPool.Get(-184363985) , string.Empty, LogMsgType.Error);
            }
            if( line.BasketLogic == StringPool.Get(-184318710) ||
                    line.BasketLogic == StringPool.Get(-184318596) ||
                    line.BasketLogic == StringPool.Get(-184318515))
            {
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363572), IconType.Error ) ;
                UFT_Helper.ShowLogMessage( StringPool.Get(-184363521) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId,
                            string.Empty, LogMsgType.Error);
                return false;
            }

            // Evaluates as (isOpen & hasUnfilled) && !isAlgo.
            return isOpen & hasUnfilled && !isAlgo;
        }

        /// <summary>
        /// Edit check for a line judged at basket level: the status must be OPEN, PENDING or TOMOD,
        /// and BktOwnUserId must equal the logged-in user. Each failure first logs a detailed
        /// error, and the summary blocks then replace error with generic texts. With both failures,
        /// error ends as the owner text.
        /// </summary>
        public static bool CanEditBasketLine(UFT_Stores.LineBookItem line, bool bCheckMyData,
                                ref string error, bool bDisplayErr)
        {
            bool isOpen = true;
            bool isOwner = true;

            if(  line == null ){ return isOpen; }

            if(  line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN)
                &&  line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING)
                && line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD))
            {
                isOpen = false;
                error = StringPool.Get(-184363601) + line.LineOrdId + StringPool.Get(-184364629);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( line.BktOwnUserId != NorenStores.userData.LoggedInUser)
            {
                isOwner = false;
                error = StringPool.Get(-184363601) + line.LineOrdId + StringPool.Get(-184363597) + line.BktOwnUserId;
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( !isOpen )
            {
                error = StringPool.Get(-184363656);
                if(  bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363656), IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }
            if( !isOwner )
            {
                error = StringPool.Get(-184363755) + line.BktOwnUserId;
                if(  bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363755) + line.BktOwnUserId, IconType.Error);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( line.IsBranchOffLine)
            {
                error = StringPool.Get(-184362280);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            // A line tied to a strCspBsktId other than a pooled value is refused, unless
            // bCheckMyData is set.
            if( !string.IsNullOrWhiteSpace(line.strCspBsktId) && line.strCspBsktId != StringPool.Get(-184409217) && !bCheckMyData )
            {
                error = StringPool.Get(-184362251);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            if( line.HoldOnCall)
            {
                error = StringPool.Get(-184362307);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Same shape as CanEditBasketLine, with three differences. Ownership is judged by
        /// LineOwnUserId. The summary boxes leave error as the detailed text. The branch-off and
        /// held refusals report only through error and the optional box.
        /// </summary>
        public static bool CanEditLine(UFT_Stores.LineBookItem line, ref string error, bool bDisplayErr)
        {
            bool isOpen = true;
            bool isOwner = true;

            if(  line == null ){ return isOpen; }

            if( line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN)
                    && line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING)
                    && line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD) )
            {
                isOpen = false;
                error = StringPool.Get(-184363601) + line.LineOrdId + StringPool.Get(-184364629);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( line.LineOwnUserId != NorenStores.userData.LoggedInUser)
            {
                isOwner = false;
                error = StringPool.Get(-184363601) + line.LineOrdId + StringPool.Get(-184362385) +
                            line.LineOwnUserId ;
                UFT_Helper.ShowLogMessage( error,  string.Empty, LogMsgType.Error);
            }

            if( !isOpen & bDisplayErr)
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363656), IconType.Error);
            if( !isOwner & bDisplayErr)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184362480) + line.LineOwnUserId,
                 IconType.Error);
            }

            if( line.IsBranchOffLine)
            {
                error = StringPool.Get(-184362280);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                return false;
            }

            if( line.HoldOnCall)
            {
                error = StringPool.Get(-184362307);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                return false;
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Edit check for a sub-line: SubLineStatus must be OPEN, PENDING or TOMOD, and the line
        /// owner must be the logged-in user. Lines flagged IsOrgBranchUndLine or IsTeaOrder are
        /// refused, as are held lines. The held text depends on bIsModify.
        /// </summary>
        public static bool CanEditSubLine( UFT_Stores.LineBookItem line , ref string error , bool bDisplayErr, bool bIsModify )
        {
            bool isOpen = true;
            bool isOwner = true;

            if(  line == null ){ return isOpen; }

            if( line.SubLineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN)
                    && line.SubLineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING)
                    && line.SubLineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD) )
            {
                isOpen = false;
                error = StringPool.Get(-184362045) + line.SubLineOrdId + StringPool.Get(-184364629);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( line.LineOwnUserId != NorenStores.userData.LoggedInUser)
            {
                isOwner = false;
                error = StringPool.Get(-184362045) + line.SubLineOrdId + StringPool.Get(-184362006) + line.LineOwnUserId;
                UFT_Helper.ShowLogMessage( error,  string.Empty, LogMsgType.Error);
            }

            if( !isOpen & bDisplayErr)
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184362071), IconType.Error);
            if( !isOwner & bDisplayErr)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184362151) + line.LineOwnUserId,
                 IconType.Error);
            }

            if( line.IsOrgBranchUndLine)
            {
                error = StringPool.Get(-184362238);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                return false;
            }
            if( line.IsTeaOrder )
            {
                error = StringPool.Get(-184362803);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                return false;
            }

            if( line.HoldOnCall)
            {
                if( bIsModify )
                    error = StringPool.Get(-184362763);
                else
                    error = StringPool.Get(-184362828);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                return false;
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Sub-line modify check. It allows OPEN, PENDING or ACTIVE status, with ownership by
        /// LineOwnUserId, then refuses IsOrgBranchUndLine, IsTeaOrder and held non-manual lines.
        /// </summary>
        public static bool CanModifySubLine(UFT_Stores.LineBookItem line, ref string error, bool bDisplayErr)
        {
            bool isOpen = false;
            bool isOwner = false;

            if(  line == null ){ return isOpen; }

            if( line.SubLineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    line.SubLineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) ||
                    line.SubLineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) )
            {
                isOpen = true;
            }

            if( line.LineOwnUserId == NorenStores.userData.LoggedInUser)
            {
                isOwner = true;
            }

            // Only one of these branches runs. The algoTeaExeInfo refusal, which shows a box
            // whatever bDisplayErr says, is reached only when no open or owner box was shown, and
            // a line with bIsNoDepStg set skips it.
            if( !isOpen & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184362884), IconType.Error);
            else if( !isOwner & bDisplayErr )
            {
                error = StringPool.Get(-184362966) + line.LineOwnUserId;
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184362966) + line.LineOwnUserId, IconType.Error);
            }
            else if( line.algoTeaExeInfo is not null && !line.bIsNoDepStg )
            {
                error = StringPool.Get(-184362542);
                UFT_Helper.ShowMessageBox( App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184362542), IconType.Error) ;
                return false;
            }

            if( line.IsOrgBranchUndLine)
            {
                error = StringPool.Get(-184362621);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), StringPool.Get(-184362621), IconType.Error );
                return false;
            }
            if( line.IsTeaOrder )
            {
                error = StringPool.Get(-184362680);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                return false;
            }
            if( line.HoldOnCall && !line.IsManualFill)
            {
                error = StringPool.Get(-184362626);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Allocation check for a line or, when SubLineOrdId is non-null, for its sub-line. Each
        /// branch reads its own status and owner fields and builds lineId for log lines. Quantity
        /// counts as present when UnAllocatedQty is positive or algoExeInfo exists. The
        /// algoTeaExeInfo, IsTeaOrder and HoldOnCall refusals apply only when open, owner and
        /// quantity all hold.
        /// </summary>
        public static bool CanAllocateLine( UFT_Stores.LineBookItem line,
                                    bool bDisplayErr,
                                    bool bWriteErr,
                                    bool bAutoSweptInsideBasket,
                                    bool bIsSweptOrder,
                                    bool bIsClientStgOrder)
        {
            string lineId;
            string holdMsg;
            bool isOpen = false;
            bool isOwner = false;
            bool hasQty = false;

            if(  line == null ){ return isOpen; }

            lineId = string.Empty;
            bool isValid;

            // A null SubLineOrdId selects the line branch. An empty but non-null id still takes
            // the sub-line branch.
            if ( line.SubLineOrdId != null )
            {
                // lineId joins BasketOrdId, LineOrdId and SubLineOrdId with a pooled separator and
                // appears only in log lines.
                lineId = line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId +
                        StringPool.Get(-184318481) + line.SubLineOrdId ;

                if(  line.SubLineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                        line.SubLineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
                {
                    isOpen = true;
                }

                if( line.SubLineOwnUserId == NorenStores.userData.LoggedInUser )
                {
                    isOwner = true;
                }

                // A set algoExeInfo counts as having quantity even when UnAllocatedQty is 0.
                if( line.UnAllocatedQty > 0 || line.algoExeInfo is not null )
                {
                    hasQty = true;
                }

                if( !hasQty )
                {
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363883), IconType.Error);
                    if( bWriteErr )
                        UFT_Helper.ShowLogMessage( StringPool.Get(-184362719) + lineId , string.Empty, LogMsgType.Error);
                }
                if( !isOpen )
                {
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184361252), IconType.Error );
                    if( bWriteErr )
                        UFT_Helper.ShowLogMessage( StringPool.Get(-184361232) + lineId , string.Empty, LogMsgType.Error);
                }
                if( !isOwner )
                {
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184361313) + line.SubLineOwnUserId, IconType.Error);
                    if( bWriteErr)
                        UFT_Helper.ShowLogMessage( StringPool.Get(-184361313) + line.SubLineOwnUserId + StringPool.Get(-184303466) + lineId , string.Empty, LogMsgType.Error);
                }
            }
            else
            {
                lineId = line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId ;

                if(  line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                        line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
                {
                    isOpen = true;
                }

                if( line.LineOwnUserId == NorenStores.userData.LoggedInUser)
                {
                    isOwner = true;
                }

                if( line.UnAllocatedQty > 0 || line.algoExeInfo is not null )
                {
                    hasQty = true;
                }

                if( !hasQty )
                {
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363883), IconType.Error);
                    if( bWriteErr )
                        UFT_Helper.ShowLogMessage( StringPool.Get(-184362719) + lineId , string.Empty, LogMsgType.Error);
                }
                if( !isOpen )
                {
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184361408), IconType.Error );
                    if( bWriteErr )
                        UFT_Helper.ShowLogMessage( StringPool.Get(-184361375) + lineId , string.Empty, LogMsgType.Error);
                }
                if( !isOwner )
                {
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184361463) + line.LineOwnUserId, IconType.Error);
                    if( bWriteErr)
                        UFT_Helper.ShowLogMessage( StringPool.Get(-184361463) + line.LineOwnUserId + StringPool.Get(-184303466) + lineId , string.Empty, LogMsgType.Error);
                }
            }

            // The non-short-circuit & evaluates all three flags. Each failure has already been
            // reported above, independently of the others.
            isValid = isOpen & isOwner & hasQty;

            if( isValid )
            {
                // These refusals apply only to a line that passed the three basic tests, and each
                // returns false at once.
                if ( line.algoTeaExeInfo is not null )
                {
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184361433), IconType.Error);
                    if( bWriteErr)
                        UFT_Helper.ShowLogMessage( StringPool.Get(-184361433), string.Empty, LogMsgType.Error);
                    return false;
                }
                if( line.IsTeaOrder )
                {
                    if(bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184361008), IconType.Error);
                    if( bWriteErr)
                        UFT_Helper.ShowLogMessage( StringPool.Get(-184361008), string.Empty, LogMsgType.Error);
                    return false;
                }
                // A held line picks its message by the first true flag: bAutoSweptInsideBasket,
                // then bIsSweptOrder, then bIsClientStgOrder, otherwise a default. Sub-lines and
                // lines use separate texts in the same order.
                if ( line.HoldOnCall )
                {
                    holdMsg = string.Empty;
                    if( line.SubLineOrdId != null )
                    {
                        if( bAutoSweptInsideBasket )
                        {
                            holdMsg = StringPool.Get(-184361073);
                            if( bWriteErr )
                                UFT_Helper.ShowLogMessage( StringPool.Get(-184361152) + lineId + StringPool.Get(-184361100), string.Empty, LogMsgType.Error ) ;
                        }
                        else if( bIsSweptOrder )
                        {
                            holdMsg = StringPool.Get(-184361210);
                            if( bWriteErr )
                                UFT_Helper.ShowLogMessage( StringPool.Get(-184361761) + lineId + StringPool.Get(-184361100), string.Empty, LogMsgType.Error ) ;
                        }
                        else if( bIsClientStgOrder )
                        {
                            holdMsg = StringPool.Get(-184361849);
                            if( bWriteErr )
                                UFT_Helper.ShowLogMessage( StringPool.Get(-184361917) + lineId + StringPool.Get(-184361100), string.Empty, LogMsgType.Error ) ;
                        }
                        else
                        {
                            holdMsg = StringPool.Get(-184361867);
                            if( bWriteErr )
                                UFT_Helper.ShowLogMessage( StringPool.Get(-184361926) + lineId + StringPool.Get(-184361100), string.Empty, LogMsgType.Error ) ;
                        }
                        if( bDisplayErr)
                            UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), holdMsg, IconType.Error);
                        return false;
                    }

                    if( bAutoSweptInsideBasket )
                    {
                        holdMsg = StringPool.Get(-184361517);
                        if( bWriteErr )
                            UFT_Helper.ShowLogMessage( StringPool.Get(-184361574) + lineId + StringPool.Get(-184361100), string.Empty, LogMsgType.Error ) ;
                    }
                    else if( bIsSweptOrder )
                    {
                        holdMsg = StringPool.Get(-184361548);
                        if( bWriteErr )
                            UFT_Helper.ShowLogMessage( StringPool.Get(-184361613) + lineId + StringPool.Get(-184361100), string.Empty, LogMsgType.Error ) ;
                    }
                    else if( bIsClientStgOrder )
                    {
                        holdMsg = StringPool.Get(-184361695);
                        if( bWriteErr )
                            UFT_Helper.ShowLogMessage( StringPool.Get(-184360234) + lineId + StringPool.Get(-184361100), string.Empty, LogMsgType.Error ) ;
                    }
                    else
                    {
                        holdMsg = StringPool.Get(-184360306);
                        if( bWriteErr )
                            UFT_Helper.ShowLogMessage( StringPool.Get(-184360272) + lineId + StringPool.Get(-184361100), string.Empty, LogMsgType.Error ) ;
                    }
                    if( bDisplayErr)
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), holdMsg, IconType.Error);
                    return false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// A sub-line is open only if it has a SubLineOrdId and its status is OPEN or PENDING.
        /// Otherwise an optional box is shown.
        /// </summary>
        public static bool IsSubLineOpen( UFT_Stores.BluSubLineItem subLine, bool bDisplayErr)
        {
            bool isOpen = false;
            if(  subLine == null ){ return isOpen; }

            if ( subLine.SubLineOrdId != null )
            {
                if( subLine.SubLineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                        subLine.SubLineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
                {
                    isOpen = true;
                }
            }

            if( !isOpen & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363455), IconType.Error);

            return isOpen;
        }

        /// <summary>
        /// General access gate for a basket. The status must be one of OPEN, PENDING, IOIStatus
        /// REPLACE, TOMOD, SAVED or ACTIVE. The user must also own the basket, unless a pooled
        /// segment in EnabledSegSet lifts the ownership rule.
        /// </summary>
        public static bool CheckBasketAccess(UFT_Stores.BluBookItem basket, ref string error, bool bDisplayErr)
        {
            bool isOpen = true;
            bool isOwner = true;

            if(  basket == null ){ return isOpen; }

            if(  basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(IOIStatus.REPLACE)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.SAVED)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE))
            {
                isOpen = false;
                error = StringPool.Get(-184360366) + basket.BasketOrdId + StringPool.Get(-184365890);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            // For one pooled order source, a further pooled segment is required. Without it, a box
            // is shown whatever bDisplayErr says, and the method returns false.
            if( basket.OrdSrc == StringPool.Get(-184318919) )
            {
                if( NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184360345)) )
                {
                    if( !NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184360433)) && basket.BktOwnUserId != NorenStores.userData.LoggedInUser )
                    {
                        isOwner = false;
                    }
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184360406), StringPool.Get(-184360399), IconType.Error);
                    return false;
                }
            }
            else if( !NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184360433)) && basket.BktOwnUserId != NorenStores.userData.LoggedInUser )
            {
                isOwner = false;
            }

            if( !isOpen & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359954), IconType.Error);

            // The owner error is written and logged only inside this display branch. With
            // bDisplayErr false, an ownership failure leaves error as it was.
            if( !isOwner & bDisplayErr )
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184360063) + basket.BktOwnUserId, IconType.Error);
                error = StringPool.Get(-184360001) + basket.BktOwnUserId;
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Same rules and flow as CheckBasketAccess. Here the owner box uses the same pooled text
        /// as the logged error.
        /// </summary>
        public static bool CheckBasketAccessForCancel(UFT_Stores.BluBookItem basket, ref string error, bool bDisplayErr)
        {
            bool isOpen = true;
            bool isOwner = true;

            if(  basket == null ){ return isOpen; }

            if(  basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(IOIStatus.REPLACE)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.SAVED)
                && basket.BasketStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE))
            {
                isOpen = false;
                error = StringPool.Get(-184360366) + basket.BasketOrdId + StringPool.Get(-184365890);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( basket.OrdSrc == StringPool.Get(-184318919) )
            {
                if( NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184360345)) )
                {
                    if( !NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184360433)) && basket.BktOwnUserId != NorenStores.userData.LoggedInUser )
                    {
                        isOwner = false;
                    }
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184360406), StringPool.Get(-184360399), IconType.Error);
                    return false;
                }
            }
            else if( !NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184360433)) && basket.BktOwnUserId != NorenStores.userData.LoggedInUser )
            {
                isOwner = false;
            }

            if( !isOpen & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359954), IconType.Error);

            if( !isOwner & bDisplayErr )
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184360001) + basket.BktOwnUserId, IconType.Error);
                error = StringPool.Get(-184360001) + basket.BktOwnUserId;
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            return isOpen & isOwner;
        }

        /// <summary>
        /// Access gate for a line that also considers its parent basket, fetched from bluStore by
        /// BasketOrdId. An EXITED basket makes the line inactive unless the line is a manual fill.
        /// The status must be OPEN, PENDING, TOMOD or ACTIVE, and BktOwnUserId must match the
        /// logged-in user.
        /// </summary>
        public static bool CheckLineAccess(UFT_Stores.LineBookItem line, ref string error, bool bDisplayErr)
        {
            bool isOpen = true;
            bool isOwner = true;
            bool isBasketActive = true;

            if(  line == null ){ return isOpen; }

            UFT_Stores.BluBookItem basket = NorenStores.bluStore.GetBluBkLines(line.BasketOrdId);
            // A basket missing from the store is treated as active.
            if( basket != null && basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.EXITED) && !line.IsManualFill )
            {
                isBasketActive = false;
                error = StringPool.Get(-184360083) + line.BasketOrdId + StringPool.Get(-184360162);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN)
                    && line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING)
                    && line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD)
                    && line.LineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) )
            {
                isOpen = false;
                error = StringPool.Get(-184408012) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184360135);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( line.BktOwnUserId != NorenStores.userData.LoggedInUser)
            {
                isOwner = false;
                error = StringPool.Get(-184408012) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184407616) + line.BktOwnUserId;
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            // Summary messages are always logged and shown in a box only with bDisplayErr. The
            // inactive-basket box uses the Information icon rather than Error.
            if( !isOpen )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184360762), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184360762), string.Empty, LogMsgType.Error);
            }
            if( !isOwner )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184360712) + line.BktOwnUserId, IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184360712) + line.BktOwnUserId, string.Empty, LogMsgType.Error);
            }
            if( !isBasketActive )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184360791), IconType.Information);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184360791), string.Empty, LogMsgType.Error);
            }

            // Branch-off lines and held non-manual lines refuse outright after the summaries,
            // overwriting error.
            if( line.IsBranchOffLine)
            {
                error = StringPool.Get(-184360877);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            if( line.HoldOnCall && !line.IsManualFill)
            {
                error = StringPool.Get(-184360846);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            return isOpen & isOwner & isBasketActive;
        }

        /// <summary>
        /// Sub-line counterpart of CheckLineAccess. It applies the same parent-basket rule, checks
        /// the sub-line status and ownership by LineOwnUserId, then refuses IsOrgBranchUndLine,
        /// IsTeaOrder and held non-manual lines. The held text is chosen by bIsModify.
        /// </summary>
        public static bool CheckSubLineAccess(UFT_Stores.LineBookItem line, ref string error, bool bDisplayErr, bool bIsModify)
        {
            bool isOpen = true;
            bool isOwner = true;
            bool isBasketActive = true;

            if(  line == null ){ return isOpen; }

            UFT_Stores.BluBookItem basket = NorenStores.bluStore.GetBluBkLines(line.BasketOrdId);
            if( basket != null && basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.EXITED) && !line.IsManualFill )
            {
                isBasketActive = false;
                error = StringPool.Get(-184360083) + line.BasketOrdId + StringPool.Get(-184360162);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( line.SubLineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN)
                    && line.SubLineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING)
                    && line.SubLineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD)
                    && line.SubLineStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) )
            {
                isOpen = false;
                error = StringPool.Get(-184360927) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184318481) + line.SubLineOrdId + StringPool.Get(-184360135);
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( line.LineOwnUserId != NorenStores.userData.LoggedInUser)
            {
                isOwner = false;
                error = StringPool.Get(-184360927) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184318481) + line.SubLineOrdId + StringPool.Get(-184360912) + line.LineOwnUserId;
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( !isOpen )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184360455), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184360455), string.Empty, LogMsgType.Error);
            }
            if( !isOwner )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184360546) + line.LineOwnUserId, IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184360546) + line.LineOwnUserId, string.Empty, LogMsgType.Error);
            }
            if( !isBasketActive )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184360638), IconType.Information);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184360638), string.Empty, LogMsgType.Error);
            }

            if( line.IsOrgBranchUndLine)
            {
                error = StringPool.Get(-184360701);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }
            if( line.IsTeaOrder )
            {
                error = StringPool.Get(-184360656);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), error, IconType.Error );
                return false;
            }

            if( line.HoldOnCall && !line.IsManualFill)
            {
                if( bIsModify )
                    error = StringPool.Get(-184359186);
                else
                    error = StringPool.Get(-184359251);
                if( bDisplayErr)
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), error, IconType.Error );
                UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
                return false;
            }

            return isOpen & isOwner & isBasketActive;
        }

        public static bool IsBasketRestricted(UFT_Stores.BluBookItem basket, bool bDisplayErr)
        {
            return false;
        }

        /// <summary>
        /// True only for a basket whose BasketLogic equals a pooled value and whose status is the
        /// TOMOD description; false for null.
        /// </summary>
        public static bool IsChaseBasketPendingMod(UFT_Stores.BluBookItem basket)
        {
            if( basket == null ) return false;

            if( basket.BasketLogic == StringPool.Get(-184318931) && basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.TOMOD) )
                return true;
            return false;
        }

        /// <summary>
        /// Basket allocation check. bSkipStatus forces both the status and quantity tests to pass,
        /// leaving ownership by BktOwnUserId and HoldOnCall as the remaining gates. Each failing
        /// test writes a log line and, with bDisplayErr, shows a box.
        /// </summary>
        public static bool CanAllocateBasket(UFT_Stores.BluBookItem basket, bool bDisplayErr, bool bSkipStatus, bool bIsModify)
        {
            bool isOpen = false;
            bool isOwner = false;
            bool hasQty = false;

            if(  basket == null ){ return isOpen; }

            // | on bools evaluates both sides, with the same result as ||.
            if( ( basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    basket.BasketStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) ) | bSkipStatus )
            {
                isOpen = true;
            }

            if( basket.BktOwnUserId == NorenStores.userData.LoggedInUser)
            {
                isOwner = true;
            }

            if( basket.UnAllocatedQty > 0 | bSkipStatus )
            {
                hasQty = true;
            }

            if( !isOpen )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359319), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184359409) + basket.BasketOrdId, string.Empty, LogMsgType.Error);
            }
            if( !isOwner )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359386) + basket.BktOwnUserId, IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184359386) + basket.BktOwnUserId + StringPool.Get(-184358956) + basket.BasketOrdId, string.Empty, LogMsgType.Error);
            }
            if( !hasQty )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363883), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184358942) + basket.BasketOrdId, string.Empty, LogMsgType.Error);
            }

            // A held basket is refused even when bSkipStatus is set. The text depends on
            // bIsModify.
            if( basket.HoldOnCall )
            {
                string holdMsg = string.Empty;
                if( bIsModify )
                    holdMsg = StringPool.Get(-184359009);
                else
                    holdMsg = StringPool.Get(-184359097);
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184319985), holdMsg, IconType.Error);
                UFT_Helper.ShowLogMessage( holdMsg, string.Empty, LogMsgType.Error);
                return false;
            }

            return isOpen & isOwner & hasQty;
        }

        /// <summary>
        /// Sweep check for a line: OPEN or PENDING status, ownership by LineOwnUserId, and either
        /// unallocated quantity or a branch-off line. HoldOnCall is considered only when all three
        /// hold, with its message chosen by bAutoSwept, then bIsSweptOrder, then a default.
        /// </summary>
        public static bool CanSweepLine(UFT_Stores.LineBookItem line, bool bDisplayErr, bool bAutoSwept, bool bIsSweptOrder)
        {
            bool isOpen = false;
            bool isOwner = false;
            bool hasQty = false;

            if(  line == null ){ return isOpen; }

            if( line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.OPEN) ||
                    line.LineStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.PENDING) )
            {
                isOpen = true;
            }

            if( line.LineOwnUserId == NorenStores.userData.LoggedInUser)
            {
                isOwner = true;
            }

            // A branch-off line counts as having quantity even with nothing unallocated.
            if( line.UnAllocatedQty > 0 || line.IsBranchOffLine )
            {
                hasQty = true;
            }

            if( !isOpen )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359160), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184359134) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId, string.Empty, LogMsgType.Error);
            }
            if( !isOwner )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359727) + line.LineOwnUserId, IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184359727) + line.LineOwnUserId + StringPool.Get(-184303466) + line.BasketOrdId +
                            StringPool.Get(-184318481) + line.LineOrdId, string.Empty, LogMsgType.Error);
            }
            if( !hasQty )
            {
                if( bDisplayErr )
                    UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184363883), IconType.Error);
                UFT_Helper.ShowLogMessage( StringPool.Get(-184358942) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId, string.Empty, LogMsgType.Error);
            }

            if( isOpen & isOwner & hasQty && line.HoldOnCall )
            {
                if( bAutoSwept )
                {
                    if( bDisplayErr )
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359803), IconType.Error);
                    UFT_Helper.ShowLogMessage( StringPool.Get(-184359863) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184361100),
                                string.Empty, LogMsgType.Error);
                }
                else if( bIsSweptOrder )
                {
                    if( bDisplayErr )
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359837), IconType.Error);
                    UFT_Helper.ShowLogMessage( StringPool.Get(-184359893) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184361100),
                                string.Empty, LogMsgType.Error);
                }
                else
                {
                    if( bDisplayErr )
                        UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184359463), IconType.Error);
                    UFT_Helper.ShowLogMessage( StringPool.Get(-184359538) + line.BasketOrdId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184361100),
                                string.Empty, LogMsgType.Error);
                }
                return false;
            }

            return isOpen & isOwner & hasQty;
        }

        /// <summary>
        /// Checks the price type chosen for an entry against its line, then hands off to a
        /// ValidateLineOrder overload. A short line id is passed along for messages.
        /// </summary>
        public static bool ValidateLineOrderEntry(bool isBuy, object source, string orderType, string priceType,
                                UFT_Stores.MarketWatchItem item, UFT_Stores.LineBookItem line, Window owner, bool bDisplayErr)
        {
            if( line == null ) return false;

            string lineId = line.BasketOrdId;
            // The first eight characters of a longer BasketOrdId are dropped, so a 12-character id
            // keeps its last four characters. Ids of eight characters or fewer are kept whole.
            if( line.BasketOrdId.Length > 8 )
                lineId = line.BasketOrdId.Remove(0, 8);

            // When the sub-line id parses above zero, the line and sub-line ids are both appended.
            // Otherwise the line id alone is appended when it parses above zero.
            if( SyreVex.GeneralConvertor.GetLongValue(line.SubLineOrdId) > 0 )
                lineId = lineId + StringPool.Get(-184318481) + line.LineOrdId + StringPool.Get(-184318481) + line.SubLineOrdId;
            else if( SyreVex.GeneralConvertor.GetLongValue(line.LineOrdId) > 0 )
                lineId = lineId + StringPool.Get(-184318481) + line.LineOrdId;

            // Three price-type pairs are refused, each pairing a line's pooled PriceType with an
            // entry price type. The box names the short id and the rejected priceType.
            if( line.PriceType == StringPool.Get(-184309673) && priceType == StringPool.Get(-184307793)
                || ( line.PriceType == StringPool.Get(-184309673) && priceType == StringPool.Get(-184307788)
                || line.PriceType == StringPool.Get(-184312585) && priceType == StringPool.Get(-184317747) ) )
            {
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184359513) + lineId + StringPool.Get(-184359504) + priceType + StringPool.Get(-184359612), IconType.Error);
                return false;
            }

            // For one pooled price type, the overload taking an extra pooled string and the price
            // type is used. Every other price type uses the shorter overload.
            if( priceType == StringPool.Get(-184307793) )
            {
                if( !ValidateLineOrder(lineId, isBuy, source, StringPool.Get(-184317514), priceType, item, line, owner) )
                    return false;
            }
            else if( !ValidateLineOrder(lineId, isBuy, source, line, owner) )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps status codes 0 to 5 to pooled display texts. Any other value, negatives included,
        /// gives an empty string.
        /// </summary>
        internal static string GetStatusText(int status)
        {
            if( status == 0 ) return StringPool.Get(-184358700);
            if( status == 1 ) return StringPool.Get(-184314918);
            if( status == 2 ) return StringPool.Get(-184358685);
            if( status == 3 ) return StringPool.Get(-184358672);
            if( status == 4 ) return StringPool.Get(-184358783);
            if( status == 5 ) return StringPool.Get(-184358767);
            return string.Empty;
        }

        /// <summary>
        /// Splits text at its first dot into symbol and suffix: "AB.CD" gives ("AB", "CD") and
        /// "A.B.C" gives ("A", "B.C"). A dot at the start or end, no dot at all, or blank text
        /// gives two empty strings. Three pooled suffixes are replaced by other pooled values.
        /// </summary>
        public static (string, string) SplitSymbol(string text)
        {
            if( string.IsNullOrWhiteSpace(text) )
                return (string.Empty, string.Empty);

            int dot = text.IndexOf('.');
            if( dot <= 0 || dot == text.Length - 1 )
                return (string.Empty, string.Empty);

            string symbol = text.Substring(0, dot);
            string suffix = text.Substring(dot + 1);
            if( suffix == StringPool.Get(-184317514) )
                suffix = StringPool.Get(-184358737);
            else if( suffix == StringPool.Get(-184301677) )
                suffix = StringPool.Get(-184358722);
            else if( suffix == StringPool.Get(-184358836) )
                suffix = StringPool.Get(-184358844);

            return (symbol, suffix);
        }

        /// <summary>
        /// Stamps the request with the current Unix time, split into whole seconds and a nanosecond
        /// part. The milliseconds since the epoch are turned into text, and as many leading digits
        /// as the seconds text has are cut off. The remaining millisecond digits are scaled by
        /// 1000000. Example: a 10-digit seconds value and a 13-digit millisecond value ending in
        /// 123 give NorenNsecs 123000000.
        /// </summary>
        public static void SetTimeStamp(OmsProtos.BasketOrderParams request)
        {
            if( request is null ) return;

            // Converting the local DateTime to DateTimeOffset keeps its offset, so both Unix
            // values count from the UTC epoch.
            long seconds = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            // ToUnixTimeMilliseconds counts whole milliseconds, so the nanosecond field only ever
            // has millisecond resolution.
            long nanos = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            nanos = long.Parse(nanos.ToString().Substring(seconds.ToString().Length)) * 1000000L;
            request.NorenTimeStamp = (ulong)seconds;
            request.NorenNsecs = (ulong)nanos;
        }

        /// <summary>
        /// Same timestamp computation as the BasketOrderParams overload, applied to an
        /// AlgoExecutorStatus request.
        /// </summary>
        public static void SetTimeStamp(OmsProtos.AlgoExecutorStatus request)
        {
            if( request is null ) return;

            long seconds = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            long nanos = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            nanos = long.Parse(nanos.ToString().Substring(seconds.ToString().Length)) * 1000000L;
            request.NorenTimeStamp = (ulong)seconds;
            request.NorenNsecs = (ulong)nanos;
        }

        /// <summary>
        /// Same timestamp computation as the BasketOrderParams overload, applied to a BluTotBsktLmt
        /// request.
        /// </summary>
        public static void SetTimeStamp(OmsProtos.BluTotBsktLmt request)
        {
            if( request is null ) return;

            long seconds = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            long nanos = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            nanos = long.Parse(nanos.ToString().Substring(seconds.ToString().Length)) * 1000000L;
            request.NorenTimeStamp = (ulong)seconds;
            request.NorenNsecs = (ulong)nanos;
        }

        /// <summary>
        /// Same timestamp computation as the BasketOrderParams overload, applied to an AlgoQuicks
        /// request.
        /// </summary>
        public static void SetTimeStamp(OmsProtos.AlgoQuicks request)
        {
            if( request is null ) return;

            long seconds = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            long nanos = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            nanos = long.Parse(nanos.ToString().Substring(seconds.ToString().Length)) * 1000000L;
            request.NorenTimeStamp = (ulong)seconds;
            request.NorenNsecs = (ulong)nanos;
        }

        /// <summary>
        /// Algo-order rows are modifiable in the AQUOrderStatus OPEN, TOMOD or PENDING states.
        /// Otherwise an optional box appears.
        /// </summary>
        public static bool CanModifyAlgoOrder(AlgoOrderBookItem order, bool bDisplayErr)
        {
            bool isOpen = false;
            if( order == null ) return isOpen;

            if( order.UIStatus == MilaBex.NorenConstants.GetDescription(AQUOrderStatus.OPEN) ||
                    order.UIStatus == MilaBex.NorenConstants.GetDescription(AQUOrderStatus.TOMOD) ||
                    order.UIStatus == MilaBex.NorenConstants.GetDescription(AQUOrderStatus.PENDING) )
            {
                isOpen = true;
            }

            if( !isOpen & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184365309), IconType.Error);

            return isOpen;
        }

        /// <summary>
        /// Variant that reports through error, with the same three states. The log line is governed
        /// by bWriteLog and the box by bDisplayErr.
        /// </summary>
        public static bool CanModifyAlgoOrder(AlgoOrderBookItem order, ref string error, bool bDisplayErr, bool bWriteLog)
        {
            bool isValid = true;
            if( order == null ) return false;

            if( order.UIStatus != MilaBex.NorenConstants.GetDescription(AQUOrderStatus.OPEN) &&
                    order.UIStatus != MilaBex.NorenConstants.GetDescription(AQUOrderStatus.TOMOD) &&
                    order.UIStatus != MilaBex.NorenConstants.GetDescription(AQUOrderStatus.PENDING) )
            {
                isValid = false;
                error = StringPool.Get(-184365906) + order.OrderNum + StringPool.Get(-184358829);
                if( bWriteLog )
                    UFT_Helper.ShowLogMessage( error, string.Empty, LogMsgType.Error);
            }

            if( !isValid & bDisplayErr )
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), error, IconType.Error);

            return isValid;
        }

        /// <summary>
        /// Release requires the PARKED status and that the order's User is the logged-in user. Each
        /// failure shows a box naming the reason.
        /// </summary>
        public static bool CanReleaseOrder(UFT_Stores.OrderBookItem order)
        {
            if( order.UIStatus != MilaBex.NorenConstants.GetDescription(OrderStatus.PARKED) )
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184358797), IconType.Error);
                return false;
            }
            if( order.User != NorenStores.userData.LoggedInUser )
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, StringPool.Get(-184304746), StringPool.Get(-184358872) + NorenStores.userData.LoggedInUser, IconType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// REJECTED, ACTIVE, CANCELLED and EXITED map to ClosedStatusColor. Every other status,
        /// EXPIRED included, maps to OpenStatusColor.
        /// </summary>
        internal static string GetStatusColor(string status)
        {
            if( status == MilaBex.NorenConstants.GetDescription(OrderStatus.REJECTED) || status == MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) ||
                    status == MilaBex.NorenConstants.GetDescription(OrderStatus.CANCELLED) || status == MilaBex.NorenConstants.GetDescription(OrderStatus.EXITED) )
            {
                return UFTConstants.ClosedStatusColor;
            }
            return UFTConstants.OpenStatusColor;
        }

        /// <summary>
        /// CANCELLED, EXITED, ACTIVE and EXPIRED always take the first pooled icon. REJECTED takes
        /// it only when the basket's Warning differs from a pooled value.
        /// </summary>
        internal static string GetBasketStatusIcon(string status, UFT_Stores.BluBookItem basket)
        {
            if( status == MilaBex.NorenConstants.GetDescription(OrderStatus.REJECTED) && basket?.Warning != StringPool.Get(-184358450)
                || ( status == MilaBex.NorenConstants.GetDescription(OrderStatus.CANCELLED) || status == MilaBex.NorenConstants.GetDescription(OrderStatus.EXITED)
                || status == MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) || status == MilaBex.NorenConstants.GetDescription(OrderStatus.EXPIRED) ) )
            {
                return StringPool.Get(-184358448);
            }
            return StringPool.Get(-184358427);
        }

        /// <summary>
        /// The five statuses that IsActiveStatus treats as not active select the first icon; all
        /// others get the second.
        /// </summary>
        internal static string GetStatusIcon(string status)
        {
            if( status == MilaBex.NorenConstants.GetDescription(OrderStatus.REJECTED) || status == MilaBex.NorenConstants.GetDescription(OrderStatus.CANCELLED) ||
                    status == MilaBex.NorenConstants.GetDescription(OrderStatus.EXITED) || status == MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) ||
                    status == MilaBex.NorenConstants.GetDescription(OrderStatus.EXPIRED) )
            {
                return StringPool.Get(-184406652);
            }
            return StringPool.Get(-184358409);
        }

        /// <summary>
        /// A status counts as active unless it is the REJECTED, ACTIVE, CANCELLED, EXITED or
        /// EXPIRED description.
        /// </summary>
        internal static bool IsActiveStatus(string status)
        {
            if( status == MilaBex.NorenConstants.GetDescription(OrderStatus.REJECTED) || status == MilaBex.NorenConstants.GetDescription(OrderStatus.ACTIVE) ||
                    status == MilaBex.NorenConstants.GetDescription(OrderStatus.CANCELLED) || status == MilaBex.NorenConstants.GetDescription(OrderStatus.EXITED) ||
                    status == MilaBex.NorenConstants.GetDescription(OrderStatus.EXPIRED) )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tries the pooled exact format with the invariant culture first, then falls back to a
        /// culture-sensitive DateTime.TryParse. ValidateCloneID relies on this for both of its ids.
        /// </summary>
        private static bool TryParseDate(string text, out DateTime date)
        {
            if( DateTime.TryParseExact(text, StringPool.Get(-184358501), CultureInfo.InvariantCulture, DateTimeStyles.None, out date) )
                return true;
            return DateTime.TryParse(text, out date);
        }

        /// <summary>
        /// Stop-trigger check. A buy trigger must not exceed the order price, and a sell trigger
        /// must not be below it. Then, with a non-zero LTP for the scrip, a buy trigger must be at
        /// or above LTP and a sell trigger at or below it. Example: buy, price 105, trigger 103,
        /// LTP 100 passes; trigger 98 fails the LTP test. Empty inputs fail.
        /// </summary>
        internal static bool ValidateTriggerPrice(bool isBuy, string trigger, string price, SyreVex.ScripData scrip,
                                UIElement field, Window owner)
        {
            if( string.IsNullOrEmpty(trigger) || string.IsNullOrEmpty(price) )
                return false;

            double triggerValue = GetDoubleValue(trigger);
            double priceValue = GetDoubleValue(price);

            if( isBuy && triggerValue > priceValue )
            {
                field.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184358483), IconType.Error);
                return false;
            }
            if( !isBuy && triggerValue < priceValue )
            {
                field.Focus();
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184358565), IconType.Error);
                return false;
            }
            if( scrip is not null )
            {
                // Market data is looked up by exchange and token. A missing item or a zero LTP
                // skips the market test.
                UFT_Stores.MarketWatchItem item = ScripsStore.GetByToken(scrip.Exchange, scrip.Token);
                if( item != null && item.LTP != 0d )
                {
                    if( isBuy && triggerValue < item.LTP )
                    {
                        field.Focus();
                        UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184358646), IconType.Error);
                        return false;
                    }
                    if( !isBuy && triggerValue > item.LTP )
                    {
                        field.Focus();
                        UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184358597), IconType.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Non-UI twin that appends its text to whatever error already holds instead of showing a
        /// box.
        /// </summary>
        internal static bool ValidateTriggerPrice(bool isBuy, string trigger, string price, SyreVex.ScripData scrip, ref string error)
        {
            if( string.IsNullOrEmpty(trigger) || string.IsNullOrEmpty(price) )
                return false;

            double triggerValue = GetDoubleValue(trigger);
            double priceValue = GetDoubleValue(price);

            if( isBuy && triggerValue > priceValue )
            {
                error = error + StringPool.Get(-184358483);
                return false;
            }
            if( !isBuy && triggerValue < priceValue )
            {
                error = error + StringPool.Get(-184358565);
                return false;
            }
            if( scrip is not null )
            {
                UFT_Stores.MarketWatchItem item = ScripsStore.GetByToken(scrip.Exchange, scrip.Token);
                if( item != null && item.LTP != 0d )
                {
                    if( isBuy && triggerValue < item.LTP )
                    {
                        error = error + StringPool.Get(-184358646);
                        return false;
                    }
                    if( !isBuy && triggerValue > item.LTP )
                    {
                        error = error + StringPool.Get(-184358597);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Prefills qtyBox from settings and then moves focus. The quantity is written only when
        /// bForceQty or the AutoFillQtyKey setting is on. Focus goes to priceBox or qtyBox
        /// according to FocusPriceFirstKey, unless bSkipFocus is set or the target is hidden.
        /// </summary>
        public static void SetDefaultQty(bool isBuy, UTF_EditBox priceBox, UTF_EditBox qtyBox, UFT_Stores.MarketWatchItem item,
                                SyreVex.WindowBase owner, bool bForceQty, bool bSkipFocus)
        {
            if( item == null ) return;
            if( item.IsBlankRow ) return;

            string defQty;
            UTF_EditBox focusBox = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceFirstKey, true) ? priceBox : qtyBox;
            int lots;
            bool alwaysSetQty = NorenStores.settingsStore.GetValue(UFTConstants.AutoFillQtyKey, false);
            if( bForceQty | alwaysSetQty )
            {
                // With QtyPerExchKey on, the default is read from a per-exchange key made of
                // DefaultQtyKey, a pooled separator and the exchange. Otherwise one global key is
                // used.
                string key = NorenStores.settingsStore.GetValue(UFTConstants.QtyPerExchKey, false)
                    ? UFTConstants.DefaultQtyKey + StringPool.Get(-184386852) + item.ScripInfo.Exchange : UFTConstants.DefaultQtyKey;
                defQty = NorenStores.settingsStore.GetValue(key, StringPool.Get(-184409973));
                // A stored value equal to the pooled fallback means one lot: a pooled text on
                // lots-mode exchanges, otherwise LotSize units.
                if( defQty == StringPool.Get(-184409973) )
                {
                    if( SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo.Exchange) )
                        qtyBox.Text = StringPool.Get(-184301677);
                    else
                        qtyBox.Text = item.ScripInfo.LotSize.ToString();
                }
                else if( defQty == StringPool.Get(-184309645) )
                {
                    // Another pooled value copies the best opposite-side quantity: AskQty1 for a
                    // buy, BidQty1 for a sell.
                    qtyBox.Text = isBuy ? item.AskQty1.ToString() : item.BidQty1.ToString();
                }
                else
                {
                    if( string.IsNullOrWhiteSpace(defQty) )
                        defQty = StringPool.Get(-184301677);
                    // Any other value is a lot count, and negative counts become 0. Example: 3
                    // lots with LotSize 50 gives 150, or simply 3 on a lots-mode exchange.
                    lots = GetIntValue(defQty);
                    if( lots <= 0 )
                        lots = 0;
                    if( SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo.Exchange) )
                        qtyBox.Text = lots.ToString();
                    else
                        qtyBox.Text = (item.ScripInfo.LotSize * lots).ToString();
                }
            }
            if( bSkipFocus ) return;
            if( !focusBox.IsVisible ) return;

            // SetFocusedElement sets logical focus within the owner's focus scope, and
            // Keyboard.Focus moves keyboard focus. SelectAll lets the next keystrokes replace the
            // prefilled text.
            FocusManager.SetFocusedElement(owner, focusBox);
            Keyboard.Focus(focusBox);
            focusBox.SelectAll();
        }

        /// <summary>
        /// Fill-only overload. It uses the same key lookup and value rules as the first overload,
        /// always writes the quantity, and never changes focus.
        /// </summary>
        public static void SetDefaultQty(bool isBuy, UTF_EditBox priceBox, UTF_EditBox qtyBox, UFT_Stores.MarketWatchItem item,
                                SyreVex.WindowBase owner)
        {
            if( item == null ) return;
            if( item.IsBlankRow ) return;

            string defQty;
            int lots;
            string key = NorenStores.settingsStore.GetValue(UFTConstants.QtyPerExchKey, false)
                ? UFTConstants.DefaultQtyKey + StringPool.Get(-184386852) + item.ScripInfo.Exchange : UFTConstants.DefaultQtyKey;
            defQty = NorenStores.settingsStore.GetValue(key, StringPool.Get(-184409973));
            if( defQty == StringPool.Get(-184409973) )
            {
                if( SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo.Exchange) )
                {
                    qtyBox.Text = StringPool.Get(-184301677);
                    return;
                }
                qtyBox.Text = item.ScripInfo.LotSize.ToString();
                return;
            }
            if( defQty == StringPool.Get(-184309645) )
            {
                qtyBox.Text = isBuy ? item.AskQty1.ToString() : item.BidQty1.ToString();
                return;
            }
            if( string.IsNullOrWhiteSpace(defQty) )
                defQty = StringPool.Get(-184301677);
            lots = GetIntValue(defQty);
            if( lots <= 0 )
                lots = 0;
            if( SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo.Exchange) )
            {
                qtyBox.Text = lots.ToString();
                return;
            }
            qtyBox.Text = (item.ScripInfo.LotSize * lots).ToString();
        }

        /// <summary>
        /// Line-based overload. It takes the item from line.ScripInfo, always writes a quantity and
        /// then focuses as configured. Here a blank setting means the line's pending quantity
        /// rather than one lot.
        /// </summary>
        public static void SetDefaultQty(bool isBuy, UTF_EditBox priceBox, UTF_EditBox qtyBox, UFT_Stores.LineBookItem line,
                                SyreVex.WindowBase owner)
        {
            if( line == null ) return;

            UFT_Stores.MarketWatchItem item = line.ScripInfo;
            if( item == null ) return;
            if( item.IsBlankRow ) return;

            UTF_EditBox focusBox = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceFirstKey, true) ? priceBox : qtyBox;
            string defQty;
            int lots;
            string key = NorenStores.settingsStore.GetValue(UFTConstants.QtyPerExchKey, false)
                ? UFTConstants.DefaultQtyKey + StringPool.Get(-184386852) + item.ScripInfo.Exchange : UFTConstants.DefaultQtyKey;
            defQty = NorenStores.settingsStore.GetValue(key, StringPool.Get(-184409973));
            if( defQty == StringPool.Get(-184409973) )
            {
                if( SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo.Exchange) )
                    qtyBox.Text = StringPool.Get(-184301677);
                else
                    qtyBox.Text = item.ScripInfo.LotSize.ToString();
            }
            else if( defQty == StringPool.Get(-184309645) )
            {
                qtyBox.Text = isBuy ? item.AskQty1.ToString() : item.BidQty1.ToString();
            }
            else if( string.IsNullOrWhiteSpace(defQty) )
            {
                // The pending quantity is UnPlacedQty when bAllowAlgoOperation is set, otherwise
                // UnAllocatedQty.
                long pendingQty = line.bAllowAlgoOperation ? line.UnPlacedQty : line.UnAllocatedQty;
                qtyBox.Text = pendingQty.ToString();
            }
            else
            {
                lots = GetIntValue(defQty);
                if( lots <= 0 )
                    lots = 0;
                if( SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo.Exchange) )
                    qtyBox.Text = lots.ToString();
                else
                    qtyBox.Text = (item.ScripInfo.LotSize * lots).ToString();
            }
            if( !focusBox.IsVisible ) return;

            FocusManager.SetFocusedElement(owner, focusBox);
            Keyboard.Focus(focusBox);
            focusBox.SelectAll();
        }

        /// <summary>
        /// Two-exchange entry overload. When both the EXCH_STR_NSE and EXCH_STR_BSE segments are
        /// enabled, a quantity is placed in both qty boxes. When only the BSE segment is enabled,
        /// the second price and qty boxes are the primary pair; otherwise the first pair is.
        /// </summary>
        internal static void SetDefaultQty(bool isBuy, UTF_EditBox firstPriceBox, UTF_EditBox secondPriceBox, UTF_EditBox firstQtyBox,
                                UTF_EditBox secondQtyBox, UFT_Stores.LineBookItem line, BluOrderEntry entry)
        {
            if( line == null || entry is null ) return;

            UTF_EditBox qtyBox;
            UFT_Stores.MarketWatchItem item = line.ScripInfo;
            if( item == null ) return;
            if( item.IsBlankRow ) return;

            bool splitQty = false;
            if( NorenStores.userData.IsExchSegEnabled(MilaBex.NorenConstants.EXCH_STR_NSE) && NorenStores.userData.IsExchSegEnabled(MilaBex.NorenConstants.EXCH_STR_BSE) )
                splitQty = true;

            UTF_EditBox priceBox;
            // The primary pair chosen here is where the quantity is written and where focus goes.
            if( !NorenStores.userData.IsExchSegEnabled(MilaBex.NorenConstants.EXCH_STR_NSE) && NorenStores.userData.IsExchSegEnabled(MilaBex.NorenConstants.EXCH_STR_BSE) )
            {
                priceBox = secondPriceBox;
                qtyBox = secondQtyBox;
            }
            else
            {
                priceBox = firstPriceBox;
                qtyBox = firstQtyBox;
            }
            UTF_EditBox focusBox = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceFirstKey, true) ? priceBox : qtyBox;

            string text;
            string key = NorenStores.settingsStore.GetValue(UFTConstants.QtyPerExchKey, false)
                ? UFTConstants.DefaultQtyKey + StringPool.Get(-184386852) + item.ScripInfo.Exchange : UFTConstants.DefaultQtyKey;
            string defQty = NorenStores.settingsStore.GetValue(key, StringPool.Get(-184409973));
            if( defQty == StringPool.Get(-184409973) )
            {
                if( SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo.Exchange) )
                    qtyBox.Text = StringPool.Get(-184301677);
                else
                    qtyBox.Text = item.ScripInfo.LotSize.ToString();
            }
            else if( defQty == StringPool.Get(-184309645) )
            {
                qtyBox.Text = isBuy ? item.AskQty1.ToString() : item.BidQty1.ToString();
            }
            else if( string.IsNullOrWhiteSpace(defQty) )
            {
                long pendingQty = line.bAllowAlgoOperation ? line.UnPlacedQty : line.UnAllocatedQty;
                qtyBox.Text = pendingQty.ToString();
                // When splitting a pending quantity, the odd unit goes to the first box: 7 gives
                // remainder 1 and half 3, so the second box shows 3 and the first 4. splitQty is
                // then cleared so the copy below does not overwrite the split.
                if( splitQty )
                {
                    long remainder = pendingQty % 2L;
                    pendingQty -= remainder;
                    splitQty = false;
                    long half = pendingQty / 2L;
                    if( half <= 0L )
                        half = 1L;
                    secondQtyBox.Text = text = half.ToString();
                    firstQtyBox.Text = text;
                    firstQtyBox.Text = (half + remainder).ToString();
                }
            }
            else
            {
                int lots = GetIntValue(defQty);
                if( lots <= 0 )
                    lots = 0;
                if( SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo.Exchange) )
                    qtyBox.Text = lots.ToString();
                else
                    qtyBox.Text = (item.ScripInfo.LotSize * lots).ToString();
            }

            // In the other cases splitting copies the same quantity into both boxes rather than
            // halving it.
            if( splitQty )
            {
                secondQtyBox.Text = text = qtyBox.Text;
                firstQtyBox.Text = text;
            }

            if( !focusBox.IsVisible ) return;

            // The focus scope is the BluOrderEntry window passed in.
            FocusManager.SetFocusedElement(entry, focusBox);
            Keyboard.Focus(focusBox);
            focusBox.SelectAll();
        }

        /// <summary>
        /// Defers the focus change with Dispatcher.BeginInvoke so it runs after the current work on
        /// the UI thread. The FocusPriceFirstKey setting is read at that later moment.
        /// </summary>
        public static void FocusPriceOrQty(UTF_EditBox priceBox, UTF_EditBox qtyBox, SyreVex.WindowBase owner)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UTF_EditBox focusBox = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceFirstKey, true) ? priceBox : qtyBox;
                if( !focusBox.IsVisible ) return;

                FocusManager.SetFocusedElement(owner, focusBox);
                Keyboard.Focus(focusBox);
                focusBox.SelectAll();
            }));
        }

        /// <summary>
        /// Same as FocusPriceOrQty but reads the FocusPriceFirstModKey setting, so new and modified
        /// orders can start on different fields.
        /// </summary>
        public static void FocusPriceOrQtyForModify(UTF_EditBox priceBox, UTF_EditBox qtyBox, SyreVex.WindowBase owner)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UTF_EditBox focusBox = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceFirstModKey, true) ? priceBox : qtyBox;
                if( !focusBox.IsVisible ) return;

                FocusManager.SetFocusedElement(owner, focusBox);
                Keyboard.Focus(focusBox);
                focusBox.SelectAll();
            }));
        }

        /// <summary>
        /// Picks the market-protection value. For two pooled price types, a positive setting
        /// (MktProtMarketKey or MktProtStopMarketKey) wins. Otherwise the item's positive
        /// MktProtPerc is used, and failing that defaultValue. Settings are returned as stored
        /// text; MktProtPerc is formatted with ToString.
        /// </summary>
        public static string GetMarketProtection(UFT_Stores.MarketWatchItem item, string priceType, string defaultValue)
        {
            if( item == null ) return defaultValue;

            if( priceType == StringPool.Get(-184307793) )
            {
                string protection = NorenStores.settingsStore.GetValue(UFTConstants.MktProtMarketKey, string.Empty);
                if( GetDoubleValue(protection) > 0d )
                    return protection;
            }
            else if( priceType == StringPool.Get(-184307788) )
            {
                string protection = NorenStores.settingsStore.GetValue(UFTConstants.MktProtStopMarketKey, string.Empty);
                if( GetDoubleValue(protection) > 0d )
                    return protection;
            }

            if( item.MktProtPerc > 0d )
                return item.MktProtPerc.ToString();

            return defaultValue;
        }

        /// <summary>
        /// Rounds protection to two decimals with GetInPreci and stores it on the request. Except
        /// on the two pooled exchanges that IsProtectionExempt also names, it replaces the price
        /// with a protected one from GetProtectedPrice, converted by ConvertRupeesToPaisa. A
        /// non-zero converted price switches PriceType: one pooled type without a trigger, another
        /// with one. Returns the rupee price, or 0 when exempt.
        /// </summary>
        internal static double ApplyMarketProtection(ref OmsProtos.ModifyOrderParams request, UFT_Stores.MarketWatchItem item, double protection, bool isBuy)
        {
            if( request is null || item == null ) return 0d;

            protection = GetInPreci(protection, 2);
            request.MktProtection = protection;
            if( item.Exchange != StringPool.Get(-184318532) && item.Exchange != StringPool.Get(-184309208) )
            {
                double price = GetProtectedPrice(item, protection, isBuy, request.PriceType == StringPool.Get(-184307788), request.TriggerPrice);
                request.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(price, item.ScripInfo);
                if( request.PriceToFill != 0L )
                    request.PriceType = request.TriggerPrice == 0L ? StringPool.Get(-184309673) : StringPool.Get(-184307783);
                return price;
            }
            return 0d;
        }

        /// <summary>
        /// PlaceOrderParams version with the same steps; the side comes from TransType through
        /// IsBuyTransaction.
        /// </summary>
        internal static double ApplyMarketProtection(ref OmsProtos.PlaceOrderParams request, UFT_Stores.MarketWatchItem item, double protection)
        {
            if( request is null || item == null ) return 0d;

            protection = GetInPreci(protection, 2);
            bool isBuy = IsBuyTransaction(request.TransType, false);
            request.MktProtection = protection;
            if( item.Exchange != StringPool.Get(-184318532) && item.Exchange != StringPool.Get(-184309208) )
            {
                double price = GetProtectedPrice(item, protection, isBuy, request.PriceType == StringPool.Get(-184307788), request.TriggerPrice);
                request.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(price, item.ScripInfo);
                if( request.PriceToFill != 0L )
                    request.PriceType = request.TriggerPrice == 0L ? StringPool.Get(-184309673) : StringPool.Get(-184307783);
                return price;
            }
            return 0d;
        }

        /// <summary>
        /// Convenience wrapper that calls the five-argument GetProtectedPrice with no stop flag and
        /// trigger 0. bIgnoreExchange bypasses the exemption of the two pooled exchanges, which
        /// otherwise yield 0.
        /// </summary>
        internal static double GetProtectedPrice(UFT_Stores.MarketWatchItem item, double protection, bool isBuy, bool bIgnoreExchange)
        {
            if( item == null ) return 0d;

            protection = GetInPreci(protection, 2);
            if( bIgnoreExchange )
                return GetProtectedPrice(item, protection, isBuy, false, 0L);

            if( item.Exchange != StringPool.Get(-184318532) && item.Exchange != StringPool.Get(-184309208) )
                return GetProtectedPrice(item, protection, isBuy, false, 0L);

            return 0d;
        }

        /// <summary>
        /// True for the two pooled exchanges that the ApplyMarketProtection methods leave
        /// unchanged; false for others and for null.
        /// </summary>
        internal static bool IsProtectionExempt(UFT_Stores.MarketWatchItem item)
        {
            if( item == null ) return false;

            if( item.Exchange != StringPool.Get(-184318532) && item.Exchange != StringPool.Get(-184309208) )
                return false;

            return true;
        }

        /// <summary>
        /// OrderMargin version. It changes the price the same way as the order overloads but does
        /// not record MktProtection on the request.
        /// </summary>
        internal static double ApplyMarketProtection(ref OmsProtos.OrderMargin request, UFT_Stores.MarketWatchItem item, double protection)
        {
            if( request is null || item == null ) return 0d;

            protection = GetInPreci(protection, 2);
            bool isBuy = IsBuyTransaction(request.TransType, false);
            if( item.Exchange != StringPool.Get(-184318532) && item.Exchange != StringPool.Get(-184309208) )
            {
                double price = GetProtectedPrice(item, protection, isBuy, request.PriceType == StringPool.Get(-184307788), request.TriggerPrice);
                request.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(price, item.ScripInfo);
                if( request.PriceToFill != 0L )
                    request.PriceType = request.TriggerPrice == 0L ? StringPool.Get(-184309673) : StringPool.Get(-184307783);
                return price;
            }
            return 0d;
        }

        /// <summary>
        /// Constituent version. It computes the price with trigger 0 and, when the price is
        /// non-zero, sets the constituent's PriceType to a pooled value. The price itself is
        /// returned, not stored.
        /// </summary>
        internal static double ApplyMarketProtection(UFT_Stores.MarketWatchItem item, double protection, bool isBuy, ConstituentItem constituent)
        {
            if( item == null ) return 0d;

            protection = GetInPreci(protection, 2);
            if( item.Exchange != StringPool.Get(-184318532) && item.Exchange != StringPool.Get(-184309208) )
            {
                double price = GetProtectedPrice(item, protection, isBuy, constituent.PriceType == StringPool.Get(-184307788), 0L);
                if( price != 0d )
                    constituent.PriceType = StringPool.Get(-184309673);
                return price;
            }
            return 0d;
        }

        /// <summary>
        /// Shows a yes-or-no order confirmation when the ConfirmOrderKey setting is on. With it
        /// off, or with a null request, it returns true without asking. The text lists segment,
        /// price type, display product, UI transaction type, symbol, formatted quantity, currency
        /// and price, any protection and the account, plus the auction number when set. Only a box
        /// result of 1 confirms.
        /// </summary>
        public static bool ConfirmOrder(OmsProtos.PlaceOrderParams request, string symbol, string qty, string price)
        {
            if( request is null ) return true;
            if( !NorenStores.settingsStore.GetValue(UFTConstants.ConfirmOrderKey, false) ) return true;

            string msg;
            string protection;
            // Segment is used when the request reports it as set, otherwise ExchSeg.
            string segment = request.ShouldSerializeSegment() ? request.Segment : request.ExchSeg;
            string product = ExchProd_Data.ConvertProduct(request.Product, UFTDataForm.Display);
            string transType = GetUITransType(request.TransType, request.ExchSeg);
            protection = string.Empty;
            if( request.MktProtection > 0d )
                protection = StringPool.Get(-184357199) + request.MktProtection.ToString(StringPool.Get(-184405029));

            // The quantity is reparsed with GetLongValue and reformatted with a pooled format
            // before display.
            qty = GetLongValue(qty).ToString(StringPool.Get(-184303009));

            msg = string.Format(StringPool.Get(-184303362) + segment + StringPool.Get(-184315813) + request.PriceType + StringPool.Get(-184315813)
                    + product + StringPool.Get(-184357306) + transType + StringPool.Get(-184315813));
            msg = msg + string.Format(symbol + StringPool.Get(-184315813) + qty + StringPool.Get(-184357271) + UFTConstants.CurrencySymbol
                    + price + protection + StringPool.Get(-184303466) + request.AcctId);
            if( request.ShouldSerializeAuNum() )
                msg = msg + StringPool.Get(-184357278) + request.AuNum.ToString();

            return UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184303454), msg, MsgBoxButtons.YesNo, IconType.Question, true, StringPool.Get(-184303539)) == 1;
        }

        /// <summary>
        /// Modify confirmation built from the order-book row rather than the request for exchange,
        /// product, side, symbol and account. The caption includes OrderNum.
        /// </summary>
        public static bool ConfirmOrder(OmsProtos.ModifyOrderParams request, UFT_Stores.OrderBookItem order, string qty, string price)
        {
            if( request is null || order == null ) return true;
            if( !NorenStores.settingsStore.GetValue(UFTConstants.ConfirmOrderKey, false) ) return true;

            string msg;
            string protection;
            string exchange = order.Exchange;
            string product = order.Product;
            string transType = order.TransactionType;
            protection = string.Empty;
            if( request.MktProtection > 0d )
                protection = StringPool.Get(-184357199) + request.MktProtection.ToString(StringPool.Get(-184405029));

            qty = GetLongValue(qty).ToString(StringPool.Get(-184303009));

            msg = string.Format(StringPool.Get(-184357364) + exchange + StringPool.Get(-184315813) + request.PriceType + StringPool.Get(-184315813)
                    + product + StringPool.Get(-184357306) + transType + StringPool.Get(-184315813));
            msg = msg + string.Format(order.TradingSymbol + StringPool.Get(-184315813) + qty + StringPool.Get(-184357271) + UFTConstants.CurrencySymbol
                    + price + protection + StringPool.Get(-184303466) + order.Account);
            if( !string.IsNullOrEmpty(order.auctionNum) )
                msg = msg + StringPool.Get(-184357278) + order.auctionNum;

            return UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184357358) + order.OrderNum, msg, MsgBoxButtons.YesNo, IconType.Question, true, StringPool.Get(-184357314)) == 1;
        }

        /// <summary>
        /// Same prompt for a CNTOrderBookItem, without an auction number.
        /// </summary>
        public static bool ConfirmOrder(OmsProtos.ModifyOrderParams request, CNTOrderBookItem order, string qty, string price)
        {
            if( request is null || order is null ) return true;
            if( !NorenStores.settingsStore.GetValue(UFTConstants.ConfirmOrderKey, false) ) return true;

            string msg;
            string protection;
            string exchange = order.Exchange;
            string product = order.Product;
            string transType = order.TransactionType;
            protection = string.Empty;
            if( request.MktProtection > 0d )
                protection = StringPool.Get(-184357199) + request.MktProtection.ToString(StringPool.Get(-184405029));

            qty = GetLongValue(qty).ToString(StringPool.Get(-184303009));

            msg = string.Format(StringPool.Get(-184357364) + exchange + StringPool.Get(-184315813) + request.PriceType + StringPool.Get(-184315813)
                    + product + StringPool.Get(-184357306) + transType + StringPool.Get(-184315813));
            msg = msg + string.Format(order.TradingSymbol + StringPool.Get(-184315813) + qty + StringPool.Get(-184357271) + UFTConstants.CurrencySymbol
                    + price + protection + StringPool.Get(-184303466) + order.Account);

            return UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184357358) + order.OrderNum, msg, MsgBoxButtons.YesNo, IconType.Question, true, StringPool.Get(-184357314)) == 1;
        }

        /// <summary>
        /// Warns when an order exceeds user presets for quantity, price distance from LTP, or
        /// value. Each limit comes from the exchange preset when positive, otherwise from the
        /// pooled all-exchanges preset, so the two can mix field by field. All exceeded limits are
        /// joined into one warning, and the order proceeds only on a box result of 1. Without
        /// presets, or with nothing exceeded, it proceeds without a prompt.
        /// </summary>
        public static bool CheckOrderPresets(OmsProtos.PlaceOrderParams request, UFT_Stores.MarketWatchItem item, string qty)
        {
            if( item == null ) return false;

            string warning;
            ExchPresetValues exchPreset = null;
            ExchPresetValues allPreset = null;
            if( NorenStores.userData.ExchPresets.ContainsKey(item.Exchange) )
                exchPreset = NorenStores.userData.ExchPresets[item.Exchange];
            if( NorenStores.userData.ExchPresets.ContainsKey(StringPool.Get(-184311949)) )
                allPreset = NorenStores.userData.ExchPresets[StringPool.Get(-184311949)];

            if( exchPreset == null && allPreset == null ) return true;

            warning = string.Empty;
            long maxQty = 0L;
            double maxPricePerc = 0d;
            long maxValue = 0L;

            if( exchPreset != null && exchPreset.presetQty > 0L )
                maxQty = exchPreset.presetQty;
            else if( allPreset != null && allPreset.presetQty > 0L )
                maxQty = allPreset.presetQty;

            if( exchPreset != null && exchPreset.presetPrice > 0d )
                maxPricePerc = exchPreset.presetPrice;
            else if( allPreset != null && allPreset.presetPrice > 0d )
                maxPricePerc = allPreset.presetPrice;

            if( exchPreset != null && exchPreset.presetValue > 0L )
                maxValue = exchPreset.presetValue;
            else if( allPreset != null && allPreset.presetValue > 0L )
                maxValue = allPreset.presetValue;

            // The quantity limit compares the quantity text passed in, not the request's
            // QtyToFill.
            if( maxQty > 0L && SyreVex.GeneralConvertor.ConvertStringToLong(qty) > maxQty )
            {
                warning = warning + string.Format(StringPool.Get(-184356928) + qty + StringPool.Get(-184356892) + maxQty + StringPool.Get(-184300893));
            }

            if( maxPricePerc > 0d && request.PriceToFill != 0L )
            {
                bool isBuy = IsBuyTransaction(request.TransType, false);
                double limitPrice = 0d;
                // The price band comes from LTP: LTP 200 with 5 percent gives 210 for a buy and
                // 190 for a sell, then rounded to the scrip's precision and tick. A buy priced
                // above the band, or a sell below it, adds a warning.
                if( isBuy )
                    limitPrice = item.LTP + maxPricePerc / 100d * item.LTP;
                else
                    limitPrice = item.LTP - maxPricePerc / 100d * item.LTP;

                limitPrice = SyreVex.GeneralConvertor.RoundOffToTickSize(
                        SyreVex.GeneralConvertor.GetInPreci(limitPrice, item.ScripInfo.PreciPoints), item.ScripInfo, isBuy);
                // A computed limit of 0 skips the price comparison.
                if( limitPrice != 0d )
                {
                    double orderPrice = MilaBex.PriceConvertor.ConvertPaisaToRupees(request.PriceToFill, item.ScripInfo);
                    if( isBuy )
                    {
                        if( orderPrice > limitPrice )
                            warning = warning + string.Format(StringPool.Get(-184356866) + orderPrice + StringPool.Get(-184356979) + maxPricePerc
                                        + StringPool.Get(-184356946) + limitPrice + StringPool.Get(-184300893));
                    }
                    else if( orderPrice < limitPrice )
                    {
                        warning = warning + string.Format(StringPool.Get(-184356866) + orderPrice + StringPool.Get(-184356933) + maxPricePerc
                                    + StringPool.Get(-184356946) + limitPrice + StringPool.Get(-184300893));
                    }
                }
            }

            if( maxValue > 0L )
            {
                // Order value multiplies QtyToFill by PriceToFill in paisa and converts the
                // product with ConvertPaisaToRupeesForAmount before comparing it with maxValue.
                double orderValue = MilaBex.PriceConvertor.ConvertPaisaToRupeesForAmount(request.QtyToFill * request.PriceToFill, item.ScripInfo);
                if( orderValue > 0d && orderValue > maxValue )
                {
                    warning = warning + string.Format(StringPool.Get(-184357027) + orderValue.ToString(StringPool.Get(-184303009))
                                + StringPool.Get(-184356892) + maxValue.ToString(StringPool.Get(-184303009)) + StringPool.Get(-184300893));
                }
            }

            if( string.IsNullOrWhiteSpace(warning) ) return true;

            warning += StringPool.Get(-184318701);
            return UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184303454), warning, MsgBoxButtons.YesNo, IconType.Question, false, string.Empty) == 1;
        }

        /// <summary>
        /// When the item carries an order message, shows it with a copy action and asks whether to
        /// continue. A declined prompt reports the message through ReqBroker.SendCausMsgLogUpdate
        /// and returns false. All other cases return true.
        /// </summary>
        public static bool ConfirmCautionaryMessage(UFT_Stores.MarketWatchItem item, OmsProtos.PlaceOrderParams request)
        {
            if( item == null ) return true;

            if( item.IsOrderMsg && !string.IsNullOrEmpty(item.OrderMessage) )
            {
                string message = item.OrderMessage;
                // Text without a pooled prefix is stored on the request unchanged and shown
                // wrapped in pooled text. Text with the prefix has its first four characters
                // dropped and is shown and stored in that form.
                if( !message.StartsWith(StringPool.Get(-184357884)) )
                {
                    if( request is not null )
                        request.CautionaryMsg = message;
                    message = StringPool.Get(-184357871) + message + StringPool.Get(-184357849);
                }
                else
                {
                    message = message.Remove(0, 4);
                    if( request is not null )
                        request.CautionaryMsg = message;
                }

                // The copy action puts the displayed text on the clipboard.
                Action copyMessage = () => Clipboard.SetDataObject(message);
                if( UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184321279), message, StringPool.Get(-184367345), copyMessage,
                        MsgBoxButtons.YesNo, IconType.Question, false, StringPool.Get(-184357435)) != 1 )
                {
                    // Only a declined prompt is reported, with the request that carries the
                    // cautionary text.
                    MilaBex.ReqBroker.SendCausMsgLogUpdate(request, true);
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// For one pooled price type, strips a pooled substring and the currency symbol from both
        /// values and asks for confirmation only when the price exceeds the limit. Missing inputs,
        /// other price types and non-positive prices pass without a prompt. Example: price 120 with
        /// limit 100 prompts; price 90 passes.
        /// </summary>
        public static bool ConfirmHighPrice(string price, string limit, string priceType)
        {
            if( string.IsNullOrWhiteSpace(price) || string.IsNullOrWhiteSpace(limit) || string.IsNullOrWhiteSpace(priceType) )
                return true;

            if( priceType != StringPool.Get(-184357419) )
                return true;

            limit = limit.Replace(StringPool.Get(-184293618), string.Empty);
            limit = limit.Replace(UFTConstants.CurrencySymbol, string.Empty);
            price = price.Replace(StringPool.Get(-184293618), string.Empty);
            price = price.Replace(UFTConstants.CurrencySymbol, string.Empty);

            double limitValue = GetDoubleValue(limit);
            double priceValue = GetDoubleValue(price);
            if( priceValue <= 0d )
                return true;

            return !(priceValue > limitValue)
                || UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184321279), StringPool.Get(-184357381), MsgBoxButtons.YesNo, IconType.Warning, true, StringPool.Get(-184357557)) == 1;
        }

        /// <summary>
        /// Ties a new order to a matching line when one exists. Orders with Amo set, auction
        /// orders, or an empty lineKey skip linking and are allowed. The line is found by symbol,
        /// account and UI side; if none matches, the order proceeds unlinked.
        /// </summary>
        public static bool LinkToLine(ref OmsProtos.PlaceOrderParams request, string lineKey, string qty, string price)
        {
            if( request is null ) return true;
            if( string.IsNullOrEmpty(lineKey) ) return true;
            if( request.Amo ) return true;
            if( request.ShouldSerializeAuNum() ) return true;

            // An empty quantity or price is replaced by a pooled default before parsing.
            if( string.IsNullOrEmpty(qty) )
                qty = StringPool.Get(-184317514);
            if( string.IsNullOrEmpty(price) )
                price = StringPool.Get(-184317514);

            string key = request.TradingSymbol + StringPool.Get(-184317131) + request.AcctId + StringPool.Get(-184317131)
                        + GetUITransType(request.TransType, request.ExchSeg);
            UFT_Stores.LineBookItem line = NorenStores.bluStore.FindLine(key, lineKey);
            if( line == null ) return true;

            double orderQty = GetLongValue(qty);
            double orderPrice = GetDoubleValue(price);
            bool isBuy = IsBuyTransaction(request.TransType, false);

            // The order may not exceed the line's UnPlacedQty: with 500 unplaced, 600 is refused.
            // A buy may not be priced above PriceTofill, and a sell not below it.
            if( orderQty > line.UnPlacedQty )
            {
                UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184357542) + line.UnPlacedQty.ToString(), IconType.Error);
                return false;
            }
            if( isBuy && orderPrice > line.PriceTofill )
            {
                UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184357619) + line.PriceTofill.ToString(), IconType.Error);
                return false;
            }
            if( !isBuy && orderPrice < line.PriceTofill )
            {
                UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184357569) + line.PriceTofill.ToString(), IconType.Error);
                return false;
            }

            // The ids are copied only after every check passes. SubLineOrderId is set only for a
            // non-empty sub-line id.
            request.BasketOrderId = GetULongValue(line.BasketOrdId);
            request.LineOrderId = GetULongValue(line.LineOrdId);
            if( !string.IsNullOrEmpty(line.SubLineOrdId) )
                request.SubLineOrderId = GetULongValue(line.SubLineOrdId);

            return true;
        }

        /// <summary>
        /// Enables the disclosed-quantity box unless validity, segment or exchange equal pooled
        /// values, or bCheckRestriction is true and a pooled restriction applies. A disabled box is
        /// also reset to a pooled default text. A null bCheckRestriction counts as false.
        /// </summary>
        internal static void UpdateDisclosedQtyField(UTF_EditBox discQtyBox, string exchange, string validity, bool? bCheckRestriction)
        {
            if( discQtyBox is null ) return;
            if( string.IsNullOrEmpty(exchange) ) return;

            bool enable = true;
            if( validity == StringPool.Get(-184309663) || SyreVex.ExchangePref.GetSegment(exchange) == StringPool.Get(-184291559) )
                enable = false;
            else if( exchange == StringPool.Get(-184312051) )
                enable = false;

            if( !enable || bCheckRestriction.GetValueOrDefault() && UFT_Helper.IsRestricted(StringPool.Get(-184295150)) )
            {
                discQtyBox.Text = StringPool.Get(-184317514);
                discQtyBox.IsEnabled = false;
                return;
            }
            discQtyBox.IsEnabled = true;
        }

        /// <summary>
        /// Interop is supported for every equity interop exchange. It is also supported for three
        /// pooled exchanges when the instrument has a name that does not start with a pooled prefix
        /// and the scrip's OptionType is not the pooled value.
        /// </summary>
        internal static bool SupportsInterop(UFT_Stores.MarketWatchItem item)
        {
            if( item == null || item.ScripInfo is null ) return false;

            if( SyreVex.ExchangePref.IsEqtInteropExch(item.Exchange) )
                return true;

            if( item.Exchange == StringPool.Get(-184407512) || item.Exchange == StringPool.Get(-184356116) || item.Exchange == StringPool.Get(-184356122) )
            {
                if( !string.IsNullOrEmpty(item.ScripInfo.InstrumentName) )
                {
                    if( item.ScripInfo.InstrumentName.StartsWith(StringPool.Get(-184395834)) || item.ScripInfo.OptionType == StringPool.Get(-184312585) )
                        return false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the interop box for the same exchanges SupportsInterop names, without the
        /// instrument tests. If the box is checked but hidden for a non-empty exchange, it is
        /// unchecked and otherBox is checked instead, so a hidden choice is not left selected.
        /// </summary>
        internal static void UpdateInteropCheckBox(CheckBox interopBox, CheckBox otherBox, string exchange)
        {
            if( interopBox is null ) return;

            interopBox.Visibility = SyreVex.ExchangePref.IsEqtInteropExch(exchange) || exchange == StringPool.Get(-184407512)
                || exchange == StringPool.Get(-184356116) || exchange == StringPool.Get(-184356122)
                ? Visibility.Visible : Visibility.Collapsed;

            if( !string.IsNullOrEmpty(exchange) )
            {
                if( interopBox.IsChecked.GetValueOrDefault() && interopBox.Visibility == Visibility.Collapsed )
                {
                    interopBox.IsChecked = false;
                    otherBox.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Only equity interop exchanges enable the combo. Others disable it and select a pooled
        /// item.
        /// </summary>
        internal static void UpdateInteropComboBox(ComboBox comboBox, string exchange)
        {
            if( comboBox is null ) return;

            if( SyreVex.ExchangePref.IsEqtInteropExch(exchange) )
            {
                comboBox.IsEnabled = true;
                return;
            }
            comboBox.IsEnabled = false;
            comboBox.SelectedItem = StringPool.Get(-184295110);
        }

        /// <summary>
        /// Last price-type adjustments before sending. With ZeroPriceAsMarket on, a pooled type
        /// with PriceToFill 0 becomes another pooled type. Then an item whose OptionType equals a
        /// pooled value forces PriceType to that same value, overriding the first step.
        /// </summary>
        internal static void AdjustPriceType(ref OmsProtos.PlaceOrderParams request, UFT_Stores.MarketWatchItem item)
        {
            if( request is null || item == null ) return;

            if( UFT_Stores.OrdersStore.ZeroPriceAsMarket && request.PriceType == StringPool.Get(-184309673) && request.PriceToFill == 0L )
                request.PriceType = StringPool.Get(-184307793);

            if( item.ScripInfo.OptionType == StringPool.Get(-184312585) )
                request.PriceType = StringPool.Get(-184312585);
        }

        /// <summary>
        /// Same two steps for a ModifyOrderParams request.
        /// </summary>
        internal static void AdjustPriceType(ref OmsProtos.ModifyOrderParams request, UFT_Stores.MarketWatchItem item)
        {
            if( request is null || item == null ) return;

            if( UFT_Stores.OrdersStore.ZeroPriceAsMarket && request.PriceType == StringPool.Get(-184309673) && request.PriceToFill == 0L )
                request.PriceType = StringPool.Get(-184307793);

            if( item.ScripInfo.OptionType == StringPool.Get(-184312585) )
                request.PriceType = StringPool.Get(-184312585);
        }

        /// <summary>
        /// Same two steps for an OrderMargin request.
        /// </summary>
        internal static void AdjustPriceType(ref OmsProtos.OrderMargin request, UFT_Stores.MarketWatchItem item)
        {
            if( request is null || item == null ) return;

            if( UFT_Stores.OrdersStore.ZeroPriceAsMarket && request.PriceType == StringPool.Get(-184309673) && request.PriceToFill == 0L )
                request.PriceType = StringPool.Get(-184307793);

            if( item.ScripInfo.OptionType == StringPool.Get(-184312585) )
                request.PriceType = StringPool.Get(-184312585);
        }

        /// <summary>
        /// Delegates to ExchangePref.IsTradableInstrument on the instrument name and shows a box
        /// naming the instrument when it is not tradable.
        /// </summary>
        internal static bool IsTradableInstrument(SyreVex.ScripData scrip, SyreVex.WindowBase owner)
        {
            if( scrip is null ) return false;

            bool isTradable = SyreVex.ExchangePref.IsTradableInstrument(scrip.InstrumentName);
            if( !isTradable )
                UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), StringPool.Get(-184356112) + scrip.InstrumentName + StringPool.Get(-184294111), IconType.Error);

            return isTradable;
        }

        /// <summary>
        /// An item whose OptionType equals a pooled value is allowed only if that value is in
        /// EnabledOrdTypes. The refusal, when bWriteLog is set, logs at Info level with a pooled
        /// source. Other items always pass.
        /// </summary>
        internal static bool IsOrderTypeEnabled(UFT_Stores.MarketWatchItem item, SyreVex.WindowBase owner, bool bShowMsg, bool bWriteLog)
        {
            if( item == null ) return false;

            string msg = StringPool.Get(-184356222);
            if( item.OptionType == StringPool.Get(-184312585) && !NorenStores.userData.EnabledOrdTypes.Contains(StringPool.Get(-184312585)) )
            {
                if( bShowMsg | bWriteLog )
                {
                    if( bShowMsg )
                        UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), msg, IconType.Error);
                    if( bWriteLog )
                        UFT_Helper.ShowLogMessage(msg, StringPool.Get(-184298115), LogMsgType.Info);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enforces the account lock. When the lock is disabled, the check passes with an empty
        /// error. When it is enabled, error is preset to a pooled message, and the check passes
        /// only when source is a non-blank account string, or an OrderBookItem, whose account
        /// equals AccountLock.AccountId. A null source, a null lock account, other source types and
        /// any exception fail, with a box when bShowMsg is set.
        /// </summary>
        internal static bool CheckAccountRestriction(object source, out string error, bool bShowMsg)
        {
            error = string.Empty;
            if( !NorenStores.AccountLock.IsEnabled ) return true;

            string msg = StringPool.Get(-184356162);
            error = msg;
            if( source == null || NorenStores.AccountLock.Account is null )
            {
                if( bShowMsg )
                    UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), msg, IconType.Error);
                return false;
            }

            // Exceptions, such as one from a null order.Account, are swallowed and fall through to
            // the failure path.
            try
            {
                if( source is string account )
                {
                    if( !string.IsNullOrWhiteSpace(account) && account.Equals(NorenStores.AccountLock.AccountId) )
                        return true;
                }
                else if( source is UFT_Stores.OrderBookItem order )
                {
                    if( order.Account.Equals(NorenStores.AccountLock.AccountId) )
                        return true;
                }
            }
            catch
            {
            }

            if( bShowMsg )
                UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), msg, IconType.Error);
            return false;
        }

        /// <summary>
        /// Refuses orders whose OrdSrc starts with either of two pooled prefixes, unless a pooled
        /// segment is enabled. A null order or an empty OrdSrc passes. An exception returns false
        /// with an empty error.
        /// </summary>
        internal static bool CheckOrderSource(UFT_Stores.OrderBookItem order, out string error, bool bShowMsg)
        {
            error = string.Empty;
            try
            {
                if( order == null || string.IsNullOrEmpty(order.OrdSrc) || NorenStores.userData.EnabledSegSet.Contains(StringPool.Get(-184356238)) )
                    return true;

                if( !order.OrdSrc.StartsWith(StringPool.Get(-184356335)) && !order.OrdSrc.StartsWith(StringPool.Get(-184356308)) )
                    return true;

                error = StringPool.Get(-184356296);
                if( bShowMsg )
                    UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), error, IconType.Error);
                return false;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Case-sensitive character test, equivalent to an ordinal StartsWith with the three
        /// letters. It returns false for ids shorter than three characters.
        /// </summary>
        internal static bool StartsWithTea(string id)
        {
            if( string.IsNullOrEmpty(id) ) return false;
            if( id.Length < 3 ) return false;
            if( id[0] != 'T' || id[1] != 'E' || id[2] != 'A' ) return false;
            return true;
        }

        /// <summary>
        /// Checks search-text length by exchange group: the first pooled group needs exactly 12
        /// characters, the second exactly 13 and the third at least 13. Every exchange, listed or
        /// not, then needs at least 12. An empty exchange shows a box and fails. Example: 12
        /// characters fail for the second group, and 11 fail for an unlisted exchange.
        /// </summary>
        public static bool ValidateSymbolLength( string exchange, string searchText)
        {
            int length = searchText.Length;
            if( string.IsNullOrEmpty (exchange) )
            {
                UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184355845), IconType.Error );
                return false;
            }
            if  (  exchange == StringPool.Get(-184318558) || exchange == StringPool.Get(-184407512) || exchange == StringPool.Get(-184299207)
                || exchange == StringPool.Get(-184407521) || exchange == StringPool.Get(-184355968) || exchange == StringPool.Get(-184308987)
                || exchange == StringPool.Get(-184299148) || exchange == StringPool.Get(-184309208) || exchange == StringPool.Get(-184355942)
                || exchange == StringPool.Get(-184297742) || exchange == StringPool.Get(-184356122) || exchange == StringPool.Get(-184355948) )
             {
                if(  length != 12 )
                {
                    UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184355922) + exchange + StringPool.Get(-184356020), IconType.Error );
                    return false;
                }
             }
             if( exchange == StringPool.Get(-184318532) || exchange == StringPool.Get(-184356116) || exchange == StringPool.Get(-184299213)
                || exchange == StringPool.Get(-184355991) || exchange == StringPool.Get(-184355998) || exchange == StringPool.Get(-184355972) )
             {
                if(  length != 13  )
                {
                    UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184355922) + exchange + StringPool.Get(-184355978), IconType.Error );
                    return false;
                }
             }
             if ( exchange == StringPool.Get(-184356077) || exchange == StringPool.Get(-184356049) )
             {
                if(  length < 13 )
                {
                    UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184355922) + exchange + StringPool.Get(-184356040), IconType.Error );
                    return false;
                }
             }
            if( length < 12 )
            {
                    UFT_Helper.ShowMessageBox((Window)null, StringPool.Get(-184319985), StringPool.Get(-184355922) + exchange + StringPool.Get(-184356641), IconType.Error );
                    return false;
            }
            return true;
        }

        /// <summary>
        /// When UFTConfig.MaskLogs is on, replaces each match of a pooled pattern with as many
        /// asterisks as the match has characters, so text length and layout stay unchanged. Blank
        /// text, masking turned off, or an exception all return the input unchanged.
        /// </summary>
        public static string MaskSensitiveText(string text)
        {
            try
            {
                if( string.IsNullOrWhiteSpace(text) || !UFTConfig.MaskLogs )
                    return text;

                return Regex.Replace(text,
                                      StringPool.Get(-184356787),
                                      match => new string('*', match.Length));
            }
            catch
            {
            }
            return text;
        }

        /// <summary>
        /// Multiplies quantity by price and compares the result with userData.MinOrderValue; for
        /// example, 100 at 250.5 gives 25050. Below the minimum, a pooled message quoting
        /// MinOrderValue divided by 10000000 is shown and logged as the flags ask, and is also
        /// returned. Otherwise the method returns an empty string. When logging with a context, the
        /// context, quantity and price are appended to msg, so the returned text includes them too.
        /// </summary>
        public static String CheckMinOrderValue( string qty, string price, bool bShowMsg, bool bWriteLog, string context,
                                    string caption)
        {
            double orderValue = GetLongValue( qty) * GetDoubleValue( price) ;
            string msg = string.Empty;
            if( orderValue < NorenStores.userData.MinOrderValue )
            {
                msg = StringPool.Get(-184356760) + (NorenStores.userData.MinOrderValue / 10000000L) + StringPool.Get(-184356863);
                if( bShowMsg )
                {
                    // A null caption falls back to a pooled title.
                    UFT_Helper.ShowMessageBox((Window)null, caption == null ? StringPool.Get(-184319985) : caption, msg, IconType.Error);
                }
                if( bWriteLog )
                {
                    if( !string.IsNullOrEmpty( context ) )
                        msg = msg + StringPool.Get(-184356840) + context + StringPool.Get(-184315813)
                                    + qty + StringPool.Get(-184411378) + price;
                    UFT_Helper.ShowLogMessage(msg, string.Empty, LogMsgType.Error);
                }

                return msg ;
            }
            return string.Empty ;
        }

        /// <summary>
        /// True only for five pooled exchange codes; any other value, including null, gives false.
        /// </summary>
        public static bool IsSupportedExchange(string exchange)
        {
            if ( exchange == StringPool.Get(-184318558) ||
                    exchange == StringPool.Get(-184318532) ||
                    exchange == StringPool.Get(-184407512) ||
                    exchange == StringPool.Get(-184297742) ||
                    exchange == StringPool.Get(-184356122) )
            {
                return true;
            }
            return false;
        }
    }
}
