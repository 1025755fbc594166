/*
 * Wraps one underlying-scrip margin record as a bindable row whose properties raise change
 * notifications only when their value actually changes. The constructor copies every margin, delta
 * and identity field from the record and then derives a single DeltaInc label from the two delta
 * pairs. A null record yields a row with zero amounts and null strings, including DeltaInc.
 */
using System;
using OmsProtos;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class RedUndMarginItem : ObservableObject
    {
        /// <summary>
        /// Assignment goes through the property setters, so a field whose incoming value equals the
        /// default (0 or null) raises no change notification.
        /// </summary>
        public RedUndMarginItem(RedUnderlyingScripMargin row)
        {
            // Returning early leaves every field at its default and DeltaInc null rather than
            // "Gross".
            if (row == null) return;
            AdditionalMargin = row.AdditionalMargin;
            CfDelta = row.CfDelta;
            DeliveryMargin = row.DeliveryMargin;
            ExchSeg = row.ExchSeg;
            Exposure = row.Exposure;
            LongDelta = row.LongDelta;
            PositionLimit = row.PositionLimit;
            Premium = row.Premium;
            Product = row.Product;
            Span = row.Span;
            ShortDelta = row.ShortDelta;
            SpecialMargin = row.SpecialMargin;
            TenderMargin = row.TenderMargin;
            Symbol = row.Symbol;
            // DeltaInc is computed here only; later changes to LongDelta, ShortDelta or CfDelta do
            // not recompute it. Either side reporting "Net" wins: if the long check gives "Net"
            // and the short check anything else, the row shows "Net"; it shows "Gross" only when
            // neither result is "Net".
            string text = PositionsItem.UFT_GetDeltaInc(LongDelta, CfDelta);
            string text2 = PositionsItem.UFT_GetDeltaInc(ShortDelta, CfDelta);
            DeltaInc = (text == "Net" || text2 == "Net") ? "Net" : "Gross";
        }

        public double AdditionalMargin
        {
            get => additionalMargin;
            set
            {
                // The double setters compare with ==, so assigning NaN to a field already holding
                // NaN still counts as a change and raises the notification.
                if (additionalMargin == value) return;
                additionalMargin = value;
                OnPropertyChanged("AdditionalMargin");
            }
        }

        public double CfDelta
        {
            get => cfDelta;
            set
            {
                if (cfDelta == value) return;
                cfDelta = value;
                OnPropertyChanged("CfDelta");
            }
        }

        public double DeliveryMargin
        {
            get => deliveryMargin;
            set
            {
                if (deliveryMargin == value) return;
                deliveryMargin = value;
                OnPropertyChanged("DeliveryMargin");
            }
        }

        public string ExchSeg
        {
            get => exchSeg;
            set
            {
                // String setters compare ordinally and case-sensitively, so "nse" replacing "NSE"
                // notifies, while null replacing null does not.
                if (string.Equals(exchSeg, value, StringComparison.Ordinal)) return;
                exchSeg = value;
                OnPropertyChanged("ExchSeg");
            }
        }

        public double Exposure
        {
            get => exposure;
            set
            {
                if (exposure == value) return;
                exposure = value;
                OnPropertyChanged("Exposure");
            }
        }

        public double LongDelta
        {
            get => longDelta;
            set
            {
                if (longDelta == value) return;
                longDelta = value;
                OnPropertyChanged("LongDelta");
            }
        }

        public double PositionLimit
        {
            get => positionLimit;
            set
            {
                if (positionLimit == value) return;
                positionLimit = value;
                OnPropertyChanged("PositionLimit");
            }
        }

        public double Premium
        {
            get => premium;
            set
            {
                if (premium == value) return;
                premium = value;
                OnPropertyChanged("Premium");
            }
        }

        public string Product
        {
            get => product;
            set
            {
                if (string.Equals(product, value, StringComparison.Ordinal)) return;
                product = value;
                OnPropertyChanged("Product");
            }
        }

        public double Span
        {
            get => span;
            set
            {
                if (span == value) return;
                span = value;
                OnPropertyChanged("Span");
            }
        }

        public double ShortDelta
        {
            get => shortDelta;
            set
            {
                if (shortDelta == value) return;
                shortDelta = value;
                OnPropertyChanged("ShortDelta");
            }
        }

        public double SpecialMargin
        {
            get => specialMargin;
            set
            {
                if (specialMargin == value) return;
                specialMargin = value;
                OnPropertyChanged("SpecialMargin");
            }
        }

        public double TenderMargin
        {
            get => tenderMargin;
            set
            {
                if (tenderMargin == value) return;
                tenderMargin = value;
                OnPropertyChanged("TenderMargin");
            }
        }

        public string Symbol
        {
            get => symbol;
            set
            {
                if (string.Equals(symbol, value, StringComparison.Ordinal)) return;
                symbol = value;
                OnPropertyChanged("Symbol");
            }
        }

        public string DeltaInc
        {
            get => deltaInc;
            set
            {
                if (string.Equals(deltaInc, value, StringComparison.Ordinal)) return;
                deltaInc = value;
                OnPropertyChanged("DeltaInc");
            }
        }

        private double additionalMargin;
        private double cfDelta;
        private double deliveryMargin;
        private string exchSeg;
        private double exposure;
        private double longDelta;
        private double positionLimit;
        private double premium;
        private string product;
        private double span;
        private double shortDelta;
        private double specialMargin;
        private double tenderMargin;
        private string symbol;
        private string deltaInc;
    }
}
