/*
 * Holds one threshold alert for display, built from a ThresholdData message, with change
 * notifications on every property. The constructor looks up the market-watch item by exchange
 * segment and trading symbol, then uses its scrip data to convert prices and to take the
 * precision. Each setter returns early when the value is unchanged, so bindings see one
 * notification per real change.
 */
using System;
using SyvaDex.UFT_Stores;
using OmsProtos;
using SyreVex;
using MilaBex;

namespace SyvaDex
{
    public class ThresholdAlertItem : ObservableObject
    {
        private string strIsin;
        private string strTradingSymbol;
        private string strToken;
        private string strExchseg;
        private int intAlertType;
        private string remarks;
        private double dblLtp;
        private double dblClosePrice;
        private double dbl_Percent;

        private DateTime? dtpdatetime;
        private int iPreciPoints;

        private ScripData scripInfo;

        private MarketWatchItem mwData;

        /// <summary>
        /// Leaves every field at its default, the same state the other constructor leaves when the
        /// lookup fails.
        /// </summary>
        public ThresholdAlertItem()
        {
        }

        public ThresholdAlertItem(ThresholdData snMsg)
        {
            if (mwItem is null)
            {
                mwItem = ScripsStore.GetByTradingSymbol(snMsg.ExchSeg, snMsg.TradingSymbol);
            }
            // Returning here leaves mwItem null and every property at its default: null strings,
            // zero numbers, zero precision and a null timestamp.
            if (mwItem is null)
            {
                return;
            }

            if (mwItem is not null)
                scripInfo = mwItem.ScripInfo;
            Isin = snMsg.Isin;
            TradingSymbol = snMsg.TradingSymbol;
            Token = snMsg.Token;
            ExchSeg = snMsg.ExchSeg;
            AlertType = snMsg.AlertType;
            AlertRemarks = snMsg.AlertRemarks;
            // Ltp and PrevClose go through PriceConvertor with the scrip data from the lookup;
            // BreachPerc is copied unconverted.
            Ltp = PriceConvertor.ConvertPaisaToRupees(snMsg.Ltp, scripInfo);
            PrevClose = PriceConvertor.ConvertPaisaToRupees(snMsg.PrevClose, scripInfo);
            BreachPerc = snMsg.BreachPerc;
            // The long timestamp becomes a nullable DateTime through UFT_Convertor, called with an
            // empty second argument.
            NorenTimeStamp = UFT_Convertor.GetDateAndTimeFromLong(snMsg.NorenTimeStamp, string.Empty);
            // Precision comes from the market-watch item's scrip data rather than from the
            // message.
            PreciPoints = mwItem.ScripInfo.PreciPoints;
        }

        public string Isin
        {
            get => strIsin;
            set
            {
                // Strings compare ordinally, so values differing only in case still count as
                // changes.
                if (string.Equals(strIsin, value, StringComparison.Ordinal))
                    return;
                strIsin = value;
                NotifyPropertyChanged(nameof(Isin));
            }
        }

        public string TradingSymbol
        {
            get => strTradingSymbol;
            set
            {
                if (string.Equals(strTradingSymbol, value, StringComparison.Ordinal))
                    return;
                strTradingSymbol = value;
                NotifyPropertyChanged(nameof(TradingSymbol));
            }
        }

        public string Token
        {
            get => strToken;
            set
            {
                if (string.Equals(strToken, value, StringComparison.Ordinal))
                    return;
                strToken = value;
                NotifyPropertyChanged(nameof(Token));
            }
        }
        public string ExchSeg
        {
            get => strExchseg;
            set
            {
                if (string.Equals(strExchseg, value, StringComparison.Ordinal))
                    return;
                strExchseg = value;
                NotifyPropertyChanged(nameof(ExchSeg));
            }
        }

        public int AlertType
        {
            get => intAlertType;
            set
            {
                if (intAlertType == value)
                    return;
                intAlertType = value;
                NotifyPropertyChanged(nameof(AlertType));
            }
        }

        public string AlertRemarks { get => remarks; set { if (string.Equals(remarks, value, StringComparison.Ordinal)) return; remarks = value; NotifyPropertyChanged("AlertRemarks"); } }
        /// <summary>
        /// Doubles compare with ==, so only an exact match skips the notification.
        /// </summary>
        public double Ltp { get => dblLtp; set { if (dblLtp == value) return; dblLtp = value; NotifyPropertyChanged("Ltp"); } }
        public double PrevClose { get => dblClosePrice; set { if (dblClosePrice == value) return; dblClosePrice = value; NotifyPropertyChanged("PrevClose"); } }
        public double BreachPerc { get => dbl_Percent; set { if (dbl_Percent == value) return; dbl_Percent = value; NotifyPropertyChanged("BreachPerc"); } }
        public DateTime? NorenTimeStamp { get => dtpdatetime; set { if (Nullable.Equals(dtpdatetime, value)) return; dtpdatetime = value; NotifyPropertyChanged("NorenTimeStamp"); } }
        /// <summary>
        /// The equality MarketWatchItem defines for object.Equals decides whether a new item counts
        /// as unchanged.
        /// </summary>
        public MarketWatchItem mwItem { get => mwData; set { if (object.Equals(mwData, value)) return; mwData = value; NotifyPropertyChanged("mwItem"); } }
        public int PreciPoints { get => iPreciPoints; set { if (iPreciPoints == value) return; iPreciPoints = value; NotifyPropertyChanged("PreciPoints"); } }
    }
}
