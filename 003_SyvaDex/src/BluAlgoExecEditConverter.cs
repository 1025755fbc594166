/*
 * Maps a LineBookItem to a bool for binding: true when its BasketLogic is bluAlgorithm, httpiVWap
 * or HTTPiBoost, and, only when no converter parameter is given, also when its PriceType is
 * AverageList. A null value returns Visibility.Collapsed rather than a bool. ConvertBack throws,
 * so only one-way bindings work.
 */
using System;
using System.Windows;
using System.Windows.Data;
using SyvaDex.Properties;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class BluAlgoExecEditConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LineBookItem OrderInfo = null;
            if (value != null)
            {
                OrderInfo = value as LineBookItem;
                // Any non-null parameter skips the price-type test, e.g. a line with a
                // non-matching BasketLogic and PriceType AverageList gives false with a parameter
                // and true without.
                if (parameter != null)
                {
                    if (OrderInfo.BasketLogic == Resource.bluAlgorithm ||
                        OrderInfo.BasketLogic == Resource.httpiVWap ||
                        OrderInfo.BasketLogic == Resource.HTTPiBoost)
                    {
                        return true;
                    }
                    else
                        return false;

                }

                if (OrderInfo.BasketLogic == Resource.bluAlgorithm ||
                    OrderInfo.BasketLogic == Resource.httpiVWap ||
                    OrderInfo.BasketLogic == Resource.HTTPiBoost ||
                    OrderInfo.PriceType == Resource.AverageList)
                {
                    return true;
                }
                else return false;
            }
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
