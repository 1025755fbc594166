using System.Collections.Generic;

namespace SyvaDex
{
    public sealed partial class SettingsStore
    {
        /// <summary>
        /// Stores the spot-rate index keys ("token|name|exchange") as one JSON list under
        /// SpotRatesList, the form SpotRatesViewModel.LoadSavedIndexes reads back.
        /// </summary>
        public void SaveSpotRateList(List<string> items)
        {
            string strData = null;
            UFT_Helper.TrySerializeString(items ?? new List<string>(), ref strData);
            if (strData != null)
                SetValue(UFTConstants.SpotRatesList, strData, string.Empty);
        }

        /// <summary>
        /// The quantity caption the Blu entry forms put before a quantity, from the scrip's unit
        /// text, in the form the quantity label converters show it: "Qty : ", or "Qty (KG) : " for a unit given
        /// as "*KG" and "Qty (LOT) : " for an exchange logged in another unit.
        /// </summary>
        public string scripUnitText(string unitText)
        {
            string unit = unitText ?? string.Empty;
            if (unit.StartsWith("*"))
                return "Qty (" + unit.Replace("*", string.Empty) + ") : ";
            string lotType = SyreVex.ExchangePref.GetExchLoginType(unit, string.Empty);
            return lotType != "QTY" && lotType != string.Empty ? "Qty (" + lotType + ") : " : "Qty : ";
        }

        /// <summary>
        /// The implied volatility the scenario analysis uses: the one the scenario window applied last
        /// (ObavvaStore.m_ScenValue); 0 (the default) means the highest implied volatility of the legs.
        /// </summary>
        public double ScenarioIV => NorenStores.obavvaStore?.m_ScenValue ?? 0.0;

        /// <summary>
        /// Whether prices are shown with the scrip's own decimals (the default) or with
        /// DefaultDecimalPoint places.
        /// </summary>
        public bool ShowDefaultDecimal => GetValue(nameof(ShowDefaultDecimal), true);

        public int DefaultDecimalPoint => GetValue(nameof(DefaultDecimalPoint), 2);
    }
}
