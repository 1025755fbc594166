/*
 * Masks text for display through a WPF multi-binding, where the first bound value is the text and
 * the second chooses how it is hidden. Email-type values go through Mask1, phone-type values go
 * through Mask2, and anything else becomes one star per character.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Windows;

namespace SyvaDex
{
    public sealed class TextToStars : IMultiValueConverter
    {
        public TextToStars()
        {
        }

        public string Mask1(string input)
        {
            string pattern = @"(\d{4}).*(\d{4})";
            Regex regex = new Regex(@"(?<=.{5}).(?=.{4})");
            input = regex.Replace(input, m => new string('*', m.Length));
            // All but the first five and the last four characters are starred, so
            // "john.doe@mail.com" becomes "john.********.com"; where four digits remain at each
            // end, as in "9876543210", the greedy span stars those too.
            return Regex.Replace(input, pattern, m => new string('*', m.Length));
        }
        public string Mask2(string input)
        {
            // Stars each run of four digits that has a digit on both sides, matching left to right
            // without overlap, so "9876543210" becomes "9********0".
            string pattern = @"(?<=\d)\d{4}(?=\d)";
            return Regex.Replace(input, pattern, m => new string('*', m.Length));
        }


        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If either binding is still unresolved, the result is null rather than a masked
            // string.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return null;
            }
            string hideType = values[1]?.ToString();
            if (hideType == "MobaileEmail")
            {
                if (values[0] != null && values[1] != null)
                {
                    return Mask1(values[0]?.ToString());
                }
            }
            else if (hideType == "MobileNo" || hideType == "WhatsAppNo" )
            {
                if (values[0] != null && values[1] != null)
                {
                    return Mask2(values[0]?.ToString());
                }
            }

            // Reached for unknown hide types and for null text; null gives an empty string, and
            // "abc" gives "***".
            return new string('*', values[0]?.ToString().Length??0);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
