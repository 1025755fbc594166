/*
 * Caches scrip details received from the scrip service, keyed by "segment|token". OrderStore
 * requests missing scrips with OnScripStoreInfoResponse as the callback. Each reply is handled on
 * the UI thread and stored or refreshed through AddScripDetailsToWatch; a reply echoed as "SIP"
 * also reloads the SIP order entry view. The map and the list are static and are replaced whenever
 * a ScripStore is constructed.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System;
using SyreVex;
using ProtoBuf;

namespace MutualFundPlugin
{
    public class ScripStore
    {
        public ScripStore()
        {
            MFStoreWatchList = new ObservableCollection<MFWatchItem>();
            MFScripStoreMap = new Dictionary<string, MFWatchItem>();
        }

        public static ObservableCollection<MFWatchItem> MFStoreWatchList { get; set; }
        /// <summary>
        /// The key is "ExchSeg|Token", and GetScripInfo expects the caller to build it the same
        /// way.
        /// </summary>
        public static Dictionary<string, MFWatchItem> MFScripStoreMap { get; set; }

        /// <summary>
        /// Creates the item the first time a key is seen and overwrites its fields on later
        /// replies. The same object stays in the map, so anyone holding it sees the refresh.
        /// </summary>
        public MFWatchItem AddScripDetailsToWatch(OmsProtos.Scripdetails scripdetails)
        {

            MFWatchItem item = null;

            if (!MFScripStoreMap.ContainsKey(scripdetails.ExchSeg + "|" + scripdetails.Token))
            {
                item = new MFWatchItem();
                item.Exchange = scripdetails.ExchSeg;
                item.TrdSym = scripdetails.Scripupdate.TradingSymbol;
                item.SymbolName = scripdetails.Scripupdate.SymbolName;
                item.Token = scripdetails.Token;
                item.OptionType = scripdetails.Scripupdate.OptionType;
                item.InstrumentName = scripdetails.Scripupdate.InstrumentName;
                item.ISIN = scripdetails.Scripupdate.Isin;
                item.FaceValue = scripdetails.Marketfeed.FaceValue;
                item.HLMaxPrice = scripdetails.Scripupdate.HlMaxPrice;
                item.BoMaxPrice = scripdetails.Scripupdate.BoMaxPrice;
                item.BoMinPrice = scripdetails.Scripupdate.BoMinPrice;
                item.CompanyName = scripdetails.Scripupdate.CompanyName;
                // A non-positive multiplier falls back to 1 and a non-positive price precision to
                // 2 decimals, so the conversions below always get a usable scale.
                item.Multiplier = scripdetails.Scripupdate.Multiplier <= 0 ? 1 : scripdetails.Scripupdate.Multiplier;
                item.PriceMultiplier = scripdetails.Scripupdate.PriceMultiplier <= 0 ? 1 : scripdetails.Scripupdate.PriceMultiplier;
                item.PrecPoints = scripdetails.Scripupdate.PricePrecision <= 0 ? 2 : scripdetails.Scripupdate.PricePrecision;
                // The precision fields become powers of ten. PricePrecision 4 gives 10000, while 0
                // or less gives 100, matching the 2-decimal default.
                item.QtyPrecision = scripdetails.Scripupdate.QtyPrecision > 0 ? Math.Pow(10, scripdetails.Scripupdate.QtyPrecision) : 100;
                item.PricePrecision = scripdetails.Scripupdate.PricePrecision > 0 ? Math.Pow(10, scripdetails.Scripupdate.PricePrecision) : 100;
                item.TickSize = GeneralConvertor.ConvertPaisaToRupees(scripdetails.Scripupdate.TickSize, item.PrecPoints, item.Multiplier, item.PriceMultiplier);
                item.MinLotSize = GeneralConvertor.ConvertPaisaToRupees(scripdetails.Scripupdate.MinLotSize, item.PrecPoints, item.Multiplier, item.PriceMultiplier);
                // NAV arrives scaled by the price precision. A raw 123456 with PricePrecision 4
                // gives 12.3456; with the precision unset it gives 1234.56.
                item.NAV = scripdetails.Marketfeed.Nav / item.PricePrecision;
                item.MktInd = scripdetails.Scripupdate.MktInd;
                
                // Both lists are '|'-separated and paired by position: the first frequency maps to
                // the first detail entry, the second to the second, and so on.
                item.ListFreq = scripdetails.Scripupdate.SpreadTradingSymbolLeg1.Split('|');
                item.ListSipDetails = scripdetails.Scripupdate.SipValDet.Split('|');
                int i = 0;
                
                foreach(string str in item.ListFreq)
                {
                    item.SipDetailMap.Add(str, item.ListSipDetails[i++]);
                }
                
        
                MFScripStoreMap.Add(item.Exchange + "|" + item.Token, item);
            }
            else
            {
                // On refresh the frequency and detail lists are split again, but SipDetailMap
                // keeps the pairs built when the item was first created.
                item = MFScripStoreMap[scripdetails.ExchSeg + "|" + scripdetails.Token];
                item.Exchange = scripdetails.ExchSeg;
                item.TrdSym = scripdetails.Scripupdate.TradingSymbol;
                item.SymbolName = scripdetails.Scripupdate.SymbolName;
                item.Token = scripdetails.Token;
                item.OptionType = scripdetails.Scripupdate.OptionType;
                item.InstrumentName = scripdetails.Scripupdate.InstrumentName;
                item.ISIN = scripdetails.Scripupdate.Isin;
                item.FaceValue = scripdetails.Marketfeed.FaceValue;
                item.HLMaxPrice = scripdetails.Scripupdate.HlMaxPrice;
                item.BoMaxPrice = scripdetails.Scripupdate.BoMaxPrice;
                item.BoMinPrice = scripdetails.Scripupdate.BoMinPrice;
                item.CompanyName = scripdetails.Scripupdate.CompanyName;
                item.Multiplier = scripdetails.Scripupdate.Multiplier <= 0 ? 1 : scripdetails.Scripupdate.Multiplier;
                item.PriceMultiplier = scripdetails.Scripupdate.PriceMultiplier <= 0 ? 1 : scripdetails.Scripupdate.PriceMultiplier;
                item.PrecPoints = scripdetails.Scripupdate.PricePrecision <= 0 ? 2 : scripdetails.Scripupdate.PricePrecision;
                item.QtyPrecision = scripdetails.Scripupdate.QtyPrecision > 0 ? Math.Pow(10, scripdetails.Scripupdate.QtyPrecision) : 100;
                item.PricePrecision = scripdetails.Scripupdate.PricePrecision > 0 ? Math.Pow(10, scripdetails.Scripupdate.PricePrecision) : 100;
                item.TickSize = GeneralConvertor.ConvertPaisaToRupees(scripdetails.Scripupdate.TickSize, item.PrecPoints, item.Multiplier, item.PriceMultiplier);
                item.MinLotSize = GeneralConvertor.ConvertPaisaToRupees(scripdetails.Scripupdate.MinLotSize, item.PrecPoints, item.Multiplier, item.PriceMultiplier);
                item.NAV = scripdetails.Marketfeed.Nav / item.PricePrecision;
                item.MktInd = scripdetails.Scripupdate.MktInd;
              
                item.ListFreq = scripdetails.Scripupdate.SpreadTradingSymbolLeg1.Split('|');
                item.ListSipDetails = scripdetails.Scripupdate.SipValDet.Split('|');
                
  
            }
            return item;

        }
		/// <summary>
		/// Returns null for an unknown key. No request is sent from here; requesting is left to the
		/// caller.
		/// </summary>
		public MFWatchItem GetScripInfo(string strtoken)
        {
            if (MFScripStoreMap.ContainsKey(strtoken))
                return MFScripStoreMap[strtoken];
            return null;
        }

        /// <summary>
        /// Dispatcher.Invoke runs the handling synchronously on the application's UI thread, so the
        /// static map and the bound SIP view are touched only there.
        /// </summary>
        public void OnScripStoreInfoResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {

            OmsProtos.Scripdetails scripdetails = Response as OmsProtos.Scripdetails;
            string sEchoback = string.Empty;

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {

                // The echo-back bytes are read as ASCII to tell which request this reply answers.
                if (EchoBack != null)
                    sEchoback = System.Text.Encoding.ASCII.GetString(EchoBack);

                // Only messages that are not the end-of-response marker are stored.
                if (!IsEndofResp)
                {
                    MutualFundStores.scripstore.AddScripDetailsToWatch(scripdetails);

                    if (sEchoback == "SIP")
                        MutualFundStores._viewSiporderentry.LoadWatchItemOnScripSel();
                }

		    });
        }
    }
}
