/*
 * Value converter that shows a square-off option only when it fits the bound position. The value
 * must be a PositionsItem with a non-blank UniqueKey and InteropExchSeg. The converter parameter,
 * as text, must also be among the square-off options for that exchange segment.
 */
using DevExpress.Data.Filtering;
using System;
using System.Windows;
using System.Windows.Data;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class SqroffOptionVisbility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null value or parameter, or a failed allow_sqoff_option check, hides the
                // option before the item is even inspected.
                if (value == null || parameter == null || !UFT_Helper.IsSquareOffAllowed("allow_sqoff_option"))
                {
                    return Visibility.Collapsed;
                }

                var pItem = value as PositionsItem;

                if (pItem == null || string.IsNullOrWhiteSpace(pItem.UniqueKey)
                    || string.IsNullOrWhiteSpace(pItem.InteropExchSeg))
                {
                    return Visibility.Collapsed;
                }

                var newSqroffOptionTyp = parameter.ToString();

                var visible = NorenStores.StaticConstVals.ExchangeSegmentToSqareOffOptions(pItem.InteropExchSeg)
                             .Contains(newSqroffOptionTyp);

                return visible ? Visibility.Visible : Visibility.Collapsed;
            }
            catch { };

            // Reached only after an exception was caught, so any failure in the checks above hides
            // the option.
            return Visibility.Collapsed;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
