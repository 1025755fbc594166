/*
 * Two WPF converters build a quantity label: the converter parameter is the base text, and a unit
 * suffix in parentheses may be added to it. The multi-value converter takes a quantity and a
 * market-watch item. If the item's unit text starts with "*", that text is shown without the
 * asterisks. Otherwise, on an exchange not logged in lots with a lot size above 1, the quantity is
 * shown in lots. Failing both, a login type other than "QTY" is added. The single-value converter
 * applies only the asterisk and login-type rules to a unit string.
 */
using SyreVex;
using System;
using System.Globalization;
using System.Windows.Data;
using NorenStores = SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class QtyLotlabelFormat : IMultiValueConverter
    {
        public QtyLotlabelFormat()
        {

        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Missing input, or anything other than exactly two values, returns the parameter
                // object itself, not a string.
                if (values == null || parameter == null || values.Length != 2)
                    return parameter;

                if (values[0] == null)
                    return parameter;

                string val = values[0].ToString();
                var st = values[1] as UFT_Stores.MarketWatchItem;
                if (st is null)
                    return parameter;

                string unit = st.UnitText;
                if (!string.IsNullOrEmpty(unit) && unit.StartsWith("*"))
                {
                    unit = unit.Replace("*", string.Empty);
                    return parameter.ToString() + " (" + unit + ")";
                }


                // Example: quantity "170", lot size 50, exchange not logged in lots gives 170 / 50
                // = 3 by integer division, so the label reads "Qty (3 Lot)".
                if (!ExchangePref.IsExchLoggedInLots(st.Exchange) && st.ScripInfo.LotSize > 1)
                {
                    long re = GeneralConvertor.GetLongValue(val) / st.ScripInfo.LotSize;
                    return parameter.ToString() + " (" + re.ToString() + " Lot)";
                }
                else
                {

                    // Reached for lot-logged exchanges or a lot size of 1 or less. A login type of
                    // "QTY" or an empty result adds no suffix.
                    string lottype = ExchangePref.GetExchLoginType(unit, string.Empty);
                    if (lottype != "QTY" && lottype != string.Empty)
                    {
                        return parameter.ToString() + " (" + lottype + ")";
                    }
                }

                return parameter.ToString();
            }
            catch 
            {
                // Any exception while building the label falls back to the bare parameter.
                return parameter;
            }

            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public sealed class QtylabelFormat : IValueConverter
    {
        public QtylabelFormat()
        {

        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter != null && value != null)
            {
                string address = value.ToString();
                // Example: value "*Kg" with parameter "Qty" gives "Qty (Kg)". Replace removes
                // every asterisk, not only the leading one.
                if (!string.IsNullOrEmpty(address) && address.StartsWith("*"))
                {
                    address = address.Replace("*", string.Empty);
                    return parameter.ToString() + " (" + address + ")";
                }

                string lottype = ExchangePref.GetExchLoginType(address, string.Empty);
                if (lottype != "QTY" && lottype != string.Empty)
                {
                    return parameter.ToString() + " (" + lottype + ")";
                }

                return parameter.ToString();
            }
            return parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
