/*
 * Turns a boolean binding value into a label brush: true gives the goldenrod position brush and
 * false the gray order brush. Conversion back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace SyvaDex
{
	/// <summary>Convert value for the pin state label.</summary>
	public sealed class PinStateColor : IValueConverter
	{
		#region variables

		/// <summary>
		/// These are static, so every converter instance shares the same brushes.
		/// </summary>
		private static Brush _PositionBrush = Brushes.Goldenrod;
		private static Brush _orderBrush = Brushes.Gray;

		private static Brush PositionBrush
		{
			get
			{
				return _PositionBrush;
			}
		}

		private static void SetPositionBrush(Brush val)
		{
			_PositionBrush = val;
		}

		private static Brush OrderBrush { get => _orderBrush; }

		private static void SetOrderBrush(Brush val)
		{ 
			_orderBrush = val;
		}

		#endregion


		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Unboxing requires a bool, so null or any other type throws here.
			if ((bool)value)
				return PositionBrush;
			else
				return OrderBrush;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
