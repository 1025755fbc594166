using System;
using System.Globalization;

using SyreVex;

namespace MilaBex
{
    /// <summary>
    /// Prices travel as whole numbers in the scrip's smallest unit ("paisa"); the rupee value is
    /// that number divided by the scrip's divisor (SyreVex GeneralConvertor: its price precision
    /// times its multiplier), or by 100 without scrip data. Amounts (price times quantity) also
    /// take the scrip's price multiplier.
    /// </summary>
    public static class PriceConvertor
    {
        public static double ConvertPaisaToRupees(long paisa, ScripData scrip)
        {
            return GeneralConvertor.ConvertPaisaToRupees(paisa, scrip);
        }

        /// <summary>Divides by the given divisor (100 when it is 0 or less).</summary>
        public static double ConvertPaisaToRupees(long paisa, double divisor)
        {
            return paisa / (divisor > 0 ? divisor : 100);
        }

        public static long ConvertRupeesToPaisa(double rupees, ScripData scrip)
        {
            return GeneralConvertor.ConvertRupeesToPaisa(rupees, scrip);
        }

        /// <summary>A price typed on a screen; text that is no number gives 0.</summary>
        public static long ConvertRupeesToPaisa(string rupees, ScripData scrip)
        {
            return ConvertRupeesToPaisa(GeneralConvertor.GetDoubleValue(rupees), scrip);
        }

        /// <summary>An amount in paisa (price times quantity) in rupees, times the scrip's price multiplier.</summary>
        public static double ConvertPaisaToRupeesForAmount(long paisaAmount, ScripData scrip)
        {
            double multiplier = scrip != null && scrip.PriceMultiplier > 0 ? scrip.PriceMultiplier : 1;
            return ConvertPaisaToRupees(paisaAmount, scrip) * multiplier;
        }

        public static double ConvertPaisaToRupeesForAmount(double paisaAmount, ScripData scrip)
        {
            return ConvertPaisaToRupeesForAmount(UFT_Convertor.DblToLongValue(paisaAmount), scrip);
        }

        /// <summary>Paisa in rupees with a divisor of its own (100 by default).</summary>
        public static double dConvertPaisaToRupees(double paisa, uint divisor = 100)
        {
            return paisa / (divisor > 0 ? divisor : 100);
        }

        public static double dConvertRupeesToPaisa(double rupees, uint multiplier = 100)
        {
            return rupees * (multiplier > 0 ? multiplier : 100);
        }

        public static long lConvertRupeesToPaisa(double rupees, uint multiplier = 100)
        {
            return UFT_Convertor.DblToLongValue(dConvertRupeesToPaisa(rupees, multiplier));
        }

        /// <summary>Rounded to two decimals (half away from zero).</summary>
        public static double DecimalRoundOff(double value)
        {
            return GeneralConvertor.GetInPreci(value, 2);
        }

        /// <summary>
        /// A rupee amount from ConvertPaisaToRupeesForAmount without the scrip's price multiplier:
        /// the price times quantity that averages into an average price.
        /// </summary>
        public static double GetAvgPrice(double amount, ScripData scrip)
        {
            double multiplier = scrip != null && scrip.PriceMultiplier > 0 ? scrip.PriceMultiplier : 1;
            return amount / multiplier;
        }

        /// <summary>An amount in paisa (price times quantity) in lakhs of rupees (100,000).</summary>
        public static double GetInLakhs(double paisaAmount, ScripData scrip)
        {
            return ConvertPaisaToRupeesForAmount(paisaAmount, scrip) / 100000;
        }

        /// <summary>The number format that shows the scrip's decimals ("0.00" for two).</summary>
        public static string GetPriceFormat(ScripData scrip)
        {
            return GetPriceFormat(scrip != null && scrip.PreciPoints > 0 ? scrip.PreciPoints : 2);
        }

        public static string GetPriceFormat(int preciPoints)
        {
            int preci = preciPoints < 0 || preciPoints > 15 ? 2 : preciPoints;
            return preci == 0 ? "0" : "0." + new string('0', preci);
        }
    }
}
