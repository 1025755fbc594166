/*
 * Maps a rule code string to a row brush by its first one or two characters. MA, MT, any other M
 * code, L, O and A each get their own brush. Null, empty, a lone M or any other first character
 * fall back to deep pink. The brushes are static, so every call shares the same instances, and
 * ConvertBack returns UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using MilaBex;

namespace SyvaDex;

public sealed class RulesRowColor : IValueConverter
{
    private static readonly Brush marketAlertBrush = UFT_Helper.GetBrushFromID("#de12a2");

    private static readonly Brush marketTargetBrush = UFT_Helper.GetBrushFromID("#800000");

    private static readonly Brush marketOtherBrush = Brushes.DarkBlue;

    private static readonly Brush lBrush = Brushes.DarkTurquoise;

    private static readonly Brush oBrush = Brushes.DarkSeaGreen;

    private static readonly Brush aBrush = Brushes.DarkGoldenrod;

    private static readonly Brush defaultBrush = Brushes.DeepPink;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A value that is not a string, such as an integer, also gets the default brush.
        if (!(value is string text) || text.Length == 0)
        {
            return defaultBrush;
        }

        switch (text[0])
        {
            case 'M':
                if (text.Length <= 1)
                {
                    return defaultBrush;
                }

                // Only the second character is read, so "MA" and "MAX" both give the alert brush
                // and "MX" gives dark blue. The match is case-sensitive, so "ma" falls to the
                // default brush.
                return text[1] switch
                {
                    'A' => marketAlertBrush,
                    'T' => marketTargetBrush,
                    _ => marketOtherBrush,
                };
            case 'L':
                return lBrush;
            case 'O':
                return oBrush;
            case 'A':
                return aBrush;
            default:
                return defaultBrush;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return System.Windows.DependencyProperty.UnsetValue;
    }
}
