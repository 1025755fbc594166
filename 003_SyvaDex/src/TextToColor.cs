/*
 * Binding converter that colours text by trade side and works one way only. Only the exact strings
 * BUY, Buy and BuyDelivery count as buy, so "buy" or "SELL" give the sell colour. Any non-null
 * parameter swaps the two colours, and a null value gives the buy colour; for example, "Sell" with
 * a parameter gives BuyColor.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SyvaDex
{
    public class TextToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                String str = value.ToString();
                if (parameter is null)
                {
                    if (str == "BUY" || str == "Buy" || str == "BuyDelivery")
                        return UFTConstants.BuyColor;
                    else
                        return UFTConstants.SellColor;
                }
                else
                {
                    if (str == "BUY" || str == "Buy" || str == "BuyDelivery")
                        return UFTConstants.SellColor;
                    else
                        return UFTConstants.BuyColor;
                }
            }
            return UFTConstants.BuyColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
