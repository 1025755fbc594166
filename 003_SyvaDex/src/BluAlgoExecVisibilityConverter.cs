/*
 * Shows an element for a BasketAcceptItemData only when it has algoexec set and its BasketLogic is
 * bluAlgorithm, httpiVWap or HTTPiBoost. Null, other types and other logics give Collapsed,
 * because the as cast and null-conditional checks turn them into a failed match. ConvertBack
 * throws, so bindings must be one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SyvaDex.Properties;
using SyvaDex.UFT_Stores;


namespace SyvaDex
{
    public sealed class BluAlgoExecVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BasketAcceptItemData OrderInfo = null;            
            if (value != null)
            {
                OrderInfo = value as BasketAcceptItemData;                
                if (OrderInfo?.algoexec == null) { return Visibility.Collapsed; }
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
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
