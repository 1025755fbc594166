namespace SyvaDex;

public sealed partial class Calculators
{
    /// <summary>
    /// The price of a bond at an annual yield: the inverse of BondYield, on the same semi-annual
    /// coupons over the whole half-years to maturity (cpnrate and yield annual fractions, the
    /// price per facevalue).
    /// </summary>
    public static double BondPrice(DateTime SetDate, DateTime MatDate, double cpnrate, double yield, double facevalue)
    {
        int periods = Math.Max(1, (int)Math.Round(((MatDate.Year - SetDate.Year) * 12 + MatDate.Month - SetDate.Month) / 6.0));
        return Momentum(cpnrate / 2, periods, facevalue, yield / 2);
    }
}
