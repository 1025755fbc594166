/*
 * Adds to the risk row the order and id of a risk violation, a way to take that violation's
 * margins, and read-only views of each custom-product margin of the row's RedParam. _a wraps the
 * new margins and the row's current limits in a fresh RedParam and passes it through Update_Param.
 * The getters read redParam on each access and raise no change of their own.
 */
namespace SyvaDex
{
    public sealed partial class RedParamItem
    {
        /// <summary>The order a risk violation row (RMSVoilationViewModel) belongs to, and the id of the violation.</summary>
        public string strOrdNum { get; set; }
        public string strKidid { get; set; }

        /// <summary>Takes the margins of a risk violation (RMSVoilationViewModel), keeping the limits the row has.</summary>
        public void _a(OmsProtos.RedMarginParam margins)
        {
            // A null argument leaves the row untouched, so its earlier margins and isDefaultValue
            // stay as they were.
            if (margins == null)
                return;
            // The new RedParam shares the current Limits object, so Level and FamilyCheck come out
            // as before. isDefaultValue still turns false even though only margins arrived.
            Update_Param(new OmsProtos.RedParam { Limits = redParam?.Limits, Margins = margins });
        }

        // The custom-product margins of the entity (its RedParam's margins), as the other-limits grid
        // (OtherLimitsData) shows them; 0 while the item holds no RedParam.
        public double RealizedEqCustom => redParam?.Margins?.RealizedEqCustom ?? 0;
        public double RealizedDerCustom => redParam?.Margins?.RealizedDerCustom ?? 0;
        public double RealizedFxCustom => redParam?.Margins?.RealizedFxCustom ?? 0;
        public double RealizedComCustom => redParam?.Margins?.RealizedComCustom ?? 0;
        public double UnrealizedEqCustom => redParam?.Margins?.UnrealizedEqCustom ?? 0;
        public double UnrealizedDerCustom => redParam?.Margins?.UnrealizedDerCustom ?? 0;
        public double UnrealizedFxCustom => redParam?.Margins?.UnrealizedFxCustom ?? 0;
        public double UnrealizedComCustom => redParam?.Margins?.UnrealizedComCustom ?? 0;
        /// <summary>
        /// In this list, only span and premium have Ncom and Xcom variants.
        /// </summary>
        public double SpanDerCustom => redParam?.Margins?.SpanDerCustom ?? 0;
        public double SpanFxCustom => redParam?.Margins?.SpanFxCustom ?? 0;
        public double SpanComCustom => redParam?.Margins?.SpanComCustom ?? 0;
        public double SpanNcomCustom => redParam?.Margins?.SpanNcomCustom ?? 0;
        public double SpanXcomCustom => redParam?.Margins?.SpanXcomCustom ?? 0;
        public double PremiumDerCustom => redParam?.Margins?.PremiumDerCustom ?? 0;
        public double PremiumFxCustom => redParam?.Margins?.PremiumFxCustom ?? 0;
        public double PremiumComCustom => redParam?.Margins?.PremiumComCustom ?? 0;
        public double PremiumNcomCustom => redParam?.Margins?.PremiumNcomCustom ?? 0;
        public double PremiumXcomCustom => redParam?.Margins?.PremiumXcomCustom ?? 0;
        public double BrokerageEqCustom => redParam?.Margins?.BrokerageEqCustom ?? 0;
        public double BrokerageDerCustom => redParam?.Margins?.BrokerageDerCustom ?? 0;
        public double BrokerageFxCustom => redParam?.Margins?.BrokerageFxCustom ?? 0;
        public double BrokerageComCustom => redParam?.Margins?.BrokerageComCustom ?? 0;
        /// <summary>
        /// VarElmEqCustom and ScripBasketEqCustom have only an equity variant here.
        /// </summary>
        public double VarElmEqCustom => redParam?.Margins?.VarElmEqCustom ?? 0;
        public double AdditionalScripBasketDerCustom => redParam?.Margins?.AdditionalScripBasketDerCustom ?? 0;
        public double AdditionalScripBasketFxCustom => redParam?.Margins?.AdditionalScripBasketFxCustom ?? 0;
        public double AdditionalScripBasketComCustom => redParam?.Margins?.AdditionalScripBasketComCustom ?? 0;
        public double ExposureDerCustom => redParam?.Margins?.ExposureDerCustom ?? 0;
        public double ExposureFxCustom => redParam?.Margins?.ExposureFxCustom ?? 0;
        public double ExposureComCustom => redParam?.Margins?.ExposureComCustom ?? 0;
        /// <summary>
        /// These four have no segment suffix. A missing Margins reads as 0, which cannot be told
        /// apart from a real zero.
        /// </summary>
        public double TenderMarginCustom => redParam?.Margins?.TenderMarginCustom ?? 0;
        public double DeliveryMarginCustom => redParam?.Margins?.DeliveryMarginCustom ?? 0;
        public double SpecialMarginCustom => redParam?.Margins?.SpecialMarginCustom ?? 0;
        public double AdditionalMarginCustom => redParam?.Margins?.AdditionalMarginCustom ?? 0;
        public double ScripBasketEqCustom => redParam?.Margins?.ScripBasketEqCustom ?? 0;
    }
}
