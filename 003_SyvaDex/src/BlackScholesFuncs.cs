/*
 * Black-Scholes option pricing in two forms. BlackScholesCall prices a European call with a
 * closed-form polynomial approximation of the normal distribution. BlackScholesGreeks instead gets
 * the normal distribution by integrating the density numerically from -10 and uses it for the
 * option value, five sensitivities and implied volatility. Each of those methods recomputes d1
 * from the same inputs, and BsVolaFwdRate calls BSValForwardRate repeatedly inside a bisection
 * search. Any optType other than 'C' is treated as a put.
 */
using DevExpress.Utils;
using System.Security.Cryptography;
using System;

namespace SyvaDex
{


    // Package: BlackScholesCall 
    internal static class BlackScholesCall
    {
        private static double CumulativeNormalDist(double x)
        {
            // Cumulative normal distribution (Zelen & Severo)
            double Pr;
            double a0 = 0.2316419, a1 = 0.31938153, a2 = -0.356563782, a3 = 1.781477937;
            double a4 = -1.821255978, a5 = 1.330274429;
            // Despite its name, this holds the standard normal density at x, exp(-x²/2)/√(2π), not
            // a constant.
            double RSQRT2PI = Math.Exp(-x * x / 2) / Math.Sqrt(2 * Math.PI);
            double k;  // temp var

            Pr = 0.5;
            // At x = 0 the result stays 0.5. Negative x uses symmetry: the tail for |x| is
            // computed and then subtracted from 1.
            if (x > 0)
            {
                k = 1.0 / (1.0 + a0 * x);
                Pr = 1 - RSQRT2PI * (a1 * k + a2 * Math.Pow(k, 2) + a3 * Math.Pow(k, 3) +
                  a4 * Math.Pow(k, 4) + a5 * Math.Pow(k, 5));
            }
            else if (x < 0)
            {
                x = -x;
                k = 1.0 / (1.0 + a0 * x);
                double pr0 = 1 - RSQRT2PI * (a1 * k + a2 * Math.Pow(k, 2) + a3 * Math.Pow(k, 3) +
                  a4 * Math.Pow(k, 4) + a5 * Math.Pow(k, 5));
                Pr = 1 - pr0;
            }
            return Pr;
        }

        /// <summary>
        /// input: double S, double X, double T, double r, double q, double v
        /// S: Stock Price
        /// X: Strike price
        /// T: Time to maturity
        /// r: domestic Interest rate
        /// q: foreign interest rate
        /// v: volatility 
        /// output: double
        /// </summary>
        public static double BSCallFunc(double S, double X, double T, double r, double q, double v)
        {
            // Dividing by v and then by √T is the same as dividing by v·√T.
            double d1 = (Math.Log(S / X) + (r - q + v * v / 2) * T) / v / Math.Sqrt(T);
            double d2 = d1 - v * Math.Sqrt(T);

            return S * Math.Exp(-q * T) * CumulativeNormalDist(d1) - X * Math.Exp(-r * T) * CumulativeNormalDist(d2);
        }

    }

    // Package: BlackScholes Greeks 
    public sealed class BlackScholesGreeks
    {
        public BlackScholesGreeks()
        {
        }

        /// <summary>
        /// Returns an array of the given length with every element set to dblInput.
        /// </summary>
        public static double[] Drop1D(int length, double dblInput)
        {
            double[] OutPos = new double[length];
            for (int i = 0; i < length; i++)
            {
                OutPos[i] = dblInput;
            }
            return OutPos;
        }
        private double fsimp_apx(double _t0x)
        {
            // Four times atan(1) equals π, so this is the standard normal density at _t0x.
            double _pi_num = 4 * System.Math.Atan(1);
            var fsimp_apx_result = System.Math.Exp(-_t0x * _t0x / 2) / System.Math.Sqrt(2 * _pi_num);
            return fsimp_apx_result;
        }
        /// <summary>
        /// Integrates the normal density from _x1z to _x2z with a composite five-point rule over
        /// panels of four intervals, using weights 14, 64, 24, 64, 14 scaled by h/45.
        /// </summary>
        private double CumuNormFwdSimpson(double _x1z, double _x2z, int _n1z)
        {
            int i, j;
            double[] x2_1z;
            double[] fx2;
            double h, Temp2;

            x2_1z = Drop1D(_n1z + 1, 0);
            fx2 = Drop1D(_n1z + 1, 0);

            h = (_x2z - _x1z) / _n1z;

            for (i = 0; i <= _n1z; i++)
            {
                x2_1z[i] = _x1z + i * h;
                fx2[i] = this.fsimp_apx(x2_1z[i]);
            }

            Temp2 = 0;
            // With _n1z = 240 the loop runs j = 0..59, and the last panel covers indices 236 to
            // 240, the final sample.
            for (j = 0; j <= (_n1z - 1) / 4; j++)
            {
                i = 4 * j;
                Temp2 += (1.0 / 45.0) * (14 * fx2[i] + 64 * fx2[i + 1] + 24 * fx2[i + 2] + 64 * fx2[i + 3] + 14 * fx2[i + 4]) * h;
            }
            return Temp2;
        }

        private double CumuNormSimpson(double _x1z)
        {
            // The density below -10 is negligible, so integrating from -10 to x over 240 steps
            // gives the cumulative normal value at x.
            return CumuNormFwdSimpson(-10, _x1z, 240);

        }
        ////////////////////////////////////////////////////////////////////////
        /// Description:  Black-Scholes value based on spot rate
        /// Inputs:       underlyingSpot, strike, timeToExp, rf, q, volatility, BS_OptionType
        /// Returns:      Black-Scholes option value
        public double BSValForwardRate(double spot, double strike, double timeToExp, double rf, double q,
            double volatility, char optType)
        {
            double d1 = (Math.Log(spot / strike) + timeToExp * (rf - q + 0.5 * volatility * volatility)) /
             (volatility * Math.Sqrt(timeToExp));

            // This is the call value; a put is then derived from it by put-call parity,
            // subtracting spot·e^(-qT) and adding strike·e^(-rT).
            double val = (spot * Math.Exp(-q * timeToExp) * CumuNormSimpson(d1) - Math.Exp(-rf * timeToExp) * strike *
                CumuNormSimpson(d1 - volatility * Math.Sqrt(timeToExp)));
            if (optType == 'C')
                return val;
            else
                return val - spot * Math.Exp(-q * timeToExp) + strike * Math.Exp(-rf * timeToExp);
        }

        public double BsDeltaFwdRate(double spot, double strike, double timeToExp, double rf, double q,
            double volatility,
             char optType)
        {
            double d1 = (Math.Log(spot / strike) + timeToExp * (rf - q + 0.5 * volatility * volatility)) /
                 (volatility * Math.Sqrt(timeToExp));
            if (optType == 'C')
                return Math.Exp(-q * timeToExp) * CumuNormSimpson(d1);
            else
            {
                // A put's delta is the call delta shifted by -e^(-qT), so it lies between -e^(-qT)
                // and 0.
                return Math.Exp(-q * timeToExp) * (CumuNormSimpson(d1) - 1.0);
            }
        }

        public double BsGammaFwdRate(double spot, double strike, double timeToExp, double rf, double q, double volatility)
        {
            double d1 = (Math.Log(spot / strike) + timeToExp * (rf - q + 0.5 * volatility * volatility)) /
             (volatility * Math.Sqrt(timeToExp));
            // Gamma is the same for calls and puts, so it takes no option type.
            return (fsimp_apx(d1) * Math.Exp(-q * timeToExp) / (spot * volatility * Math.Sqrt(timeToExp)));
        }

        public double BsVegaForwardRate(double spot, double strike, double timeToExp, double rf, double q, double volatility)
        {
            double d1 = (Math.Log(spot / strike) + timeToExp * (rf - q + 0.5 * volatility * volatility)) /
                 (volatility * Math.Sqrt(timeToExp));
            // Vega does not depend on the option type either.
            return (spot * fsimp_apx(d1) * Math.Exp(-q * timeToExp) * Math.Sqrt(timeToExp));
        }

        public double BsThetaFwdRate(double spot, double strike, double timeToExp, double rf, double q, double volatility,
            char optType)
        {
            double d1 = (Math.Log(spot / strike) + timeToExp * (rf - q + 0.5 * volatility * volatility)) /
                 (volatility * Math.Sqrt(timeToExp));
            // The theta terms are the density decay term, the dividend term and the discounted
            // strike term; the put form uses N(-d1) and N(-d2) with the signs of the last two
            // terms reversed.
            if (optType == 'C')
                return (-spot * fsimp_apx(d1) * Math.Exp(-q * timeToExp) * volatility / 2 / Math.Sqrt(timeToExp))
                       + q * Math.Exp(-q * timeToExp) * spot *
                       CumuNormSimpson(d1)
                       - rf * strike * Math.Exp(-rf * timeToExp) * CumuNormSimpson(d1 - volatility * Math.Sqrt(timeToExp));
            else
                return (-spot * fsimp_apx(d1) * Math.Exp(-q * timeToExp) * volatility / 2 / Math.Sqrt(timeToExp))
                       - q * Math.Exp(-q * timeToExp) * spot * CumuNormSimpson(-d1) + rf * strike * Math.Exp(-rf * timeToExp)
                       * CumuNormSimpson(volatility * Math.Sqrt(timeToExp) - d1);
        }

        public double BsRhoRateFwdRate(double spot, double strike, double timeToExp, double rf, double q, double volatility,
            char optType)
        {
            double d1 = (Math.Log(spot / strike) + timeToExp * (rf - q + 0.5 * volatility * volatility)) /
                 (volatility * Math.Sqrt(timeToExp));
            // Rho is positive for calls and negative for puts, weighted by N(d2) and N(-d2).
            if (optType == 'C')
                return timeToExp * strike * Math.Exp(-rf * timeToExp) *
                    CumuNormSimpson(d1 - volatility * (Math.Sqrt(timeToExp)));
            else
                return (-timeToExp) * strike * Math.Exp(-rf * timeToExp) * CumuNormSimpson(volatility * Math.Sqrt(timeToExp) - d1);
        }

        /// <summary>
        /// Finds the volatility whose model price matches optionPrice by bisection, with volatility
        /// as the lower bound and upPerc as the upper bound; both parameters are moved as the
        /// search narrows.
        /// </summary>
        public double BsVolaFwdRate(double spot, double strike, double timeToExp, double rf, double q, double volatility,
             double upPerc, double optionPrice, char optType)
        {
            const double TOLERANCE1 = 0.0000001;
            const int MAX_ITERATIONS = 50000;
            double impVol;
            int count;
            double iterImpVol;


            impVol = 0;

            double val1, val2;
            val1 = optionPrice - BSValForwardRate(spot, strike, timeToExp, rf, q, volatility, optType);
            val2 = optionPrice - BSValForwardRate(spot, strike, timeToExp, rf, q, upPerc, optType);
            // Both bounds giving price gaps of the same sign means no root is bracketed, and -1 is
            // returned.
            if (val1 * val2 > 0)
                return -1;

            for (count = 0; count <= MAX_ITERATIONS; count++)
            {
                impVol = (volatility + upPerc) * 0.5;
                iterImpVol = optionPrice - BSValForwardRate(spot, strike, timeToExp, rf, q, impVol, optType);
                // The search stops once the price gap is under 1e-7; otherwise it runs up to 50001
                // times and returns the last midpoint.
                if (Math.Abs(iterImpVol) < TOLERANCE1) break;

                // A positive gap means the model price is still too low at this volatility, so the
                // lower bound moves up to the midpoint; otherwise the upper bound moves down.
                if (iterImpVol > 0)
                {
                    volatility = impVol;
                }
                else
                {
                    upPerc = impVol;

                }
            }
            return impVol;
        }
    }

}
