/*
 * Shows an element for a BluBookItem only when it carries algoExeInfo and its BasketLogic is
 * bluAlgorithm, httpiVWap or HTTPiBoost; every other case yields Collapsed. ConvertBack throws, so
 * bindings must be one-way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using SyvaDex.Properties;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class BluAlgoExecModifyVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BluBookItem OrderInfo = null;
            if (value != null)
            {
                OrderInfo = value as BluBookItem;
                // The as cast yields null for other types, and the null-conditional checks turn
                // that into Collapsed instead of an exception.
                if (OrderInfo?.algoExeInfo == null) { return Visibility.Collapsed; }
                if (OrderInfo?.BasketLogic == Resource.bluAlgorithm ||
                    OrderInfo?.BasketLogic == Resource.httpiVWap ||
                    OrderInfo?.BasketLogic == Resource.HTTPiBoost)
                {
                    return Visibility.Visible;
                }
                else return Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
