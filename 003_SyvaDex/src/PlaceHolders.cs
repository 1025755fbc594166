/*
 * Shows "-na-" for a null or empty string binding value. Whitespace-only strings and every other
 * value pass through unchanged, and ConvertBack throws.
 */
using System;
using System.Windows.Data;

namespace SyvaDex
{
	public sealed class PlaceHolders : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if(value == null)
			{
				return "-na-";
			}

			if(value is string)
			{
				if(string.IsNullOrEmpty((string)value))
					return "-na-";
				else
					return value;
			}

			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
