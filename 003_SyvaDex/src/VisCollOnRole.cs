/*
 * Shows or collapses an element by segment access. The binding parameter names a type, and the
 * value of that type's static PropKey is looked up in the user's enabled segments. A missing
 * parameter, an unresolved type, or a missing or empty key leaves the element Visible; only a key
 * absent from the set collapses it.
 */
using MilaBex;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class VisCollOnRole : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
                return Visibility.Visible;
            Type t = Type.GetType(parameter as string);
            if (t == null)
                return Visibility.Visible;
            string key = t.GetProperty("PropKey")?.GetValue(null) as string;
            if (string.IsNullOrEmpty(key))
                return Visibility.Visible;
            return NorenStores.userData.EnabledSegSet.Contains(key) ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
