/*
 * Three one-way WPF value converters that mask text for display. MaskEmailConverter,
 * MaskMobileConverter and MaskPanConverter each run Regex.Replace with their own pattern from
 * RegexPatterns, turning every match into as many asterisks. Masking happens only while
 * UFTConfig.MaskSensitiveData is on; otherwise the value passes through unchanged. ConvertBack
 * always throws NotSupportedException, so bindings using these converters cannot write back.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public sealed class MaskEmailConverter : IValueConverter
    {
        public string ChangeValue(string value)
        {
            string emailPattern = RegexPatterns.strMaskEmailNam;
            // Characters outside a match are kept, and each match keeps its length; a 4-character
            // match becomes ****.
            return Regex.Replace(value, emailPattern, match => new string('*', match.Length));
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!UFTConfig.MaskSensitiveData)
                return value;

            // A non-null value is masked through its string form; null yields an empty string,
            // because the asterisk count used is 0.
            return value!=null?ChangeValue(value?.ToString()):new string('*', value != null ? value.ToString().Length : 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Masked text cannot be turned back into the original.
            throw new NotSupportedException();
        }
    }

    //--------------------------------------------------------------------------------------------------------------------------------
    public sealed class MaskMobileConverter : IValueConverter
    {
        public string ChangeValue(string value) 
        {
            string mobilePattern = RegexPatterns.strMskMval;
            // Same masking rule as the email converter, with the mobile pattern.
            string maskedNumber = Regex.Replace(value, mobilePattern, match => new string('*', match.Length));

            return maskedNumber;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!UFTConfig.MaskSensitiveData)
                return value;

            // As with email, null gives an empty string.
            return value != null ? ChangeValue(value?.ToString()) : new string('*', value != null ? value.ToString().Length : 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    //--------------------------------------------------------------------------------------------------------------------------------
    public sealed class MaskPanConverter : IValueConverter
    {
        public string ChangeValue(string value)
        {
            string panPattern = RegexPatterns.strMskPan;
            // Same masking rule, with the pattern from strMskPan.
            string maskedPan = Regex.Replace(value, panPattern, match => new string('*', match.Length));
            return maskedPan;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!UFTConfig.MaskSensitiveData)
                return value;

            // Null again gives an empty string; with masking off, the value is returned as it
            // came.
            return value != null ? ChangeValue(value?.ToString()) : new string('*', value != null ? value.ToString().Length : 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    //--------------------------------------------------------------------------------------------------------------------------------
}
