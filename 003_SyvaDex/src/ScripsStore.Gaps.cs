using MilaBex;
using OmsProtos;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
	internal static partial class ScripsStore
	{
		/// <summary>
		/// Text the main window's clock shows while the clock mode (SelectedKey) is not the date
		/// and time mode.
		/// </summary>
		internal static string xyg = string.Empty;

		/// <summary>
		/// Merges a touchline/feed message into a market watch row (only the fields the message
		/// carries). False for a message without a market feed.
		/// </summary>
		public static bool UpdateScripsInfo_MW(Scripdetails Updates, ref MarketWatchItem John)
		{
			if (John == null)
			{
				return false;
			}
			return John.UpdateFromFeed(Updates);
		}

		/// <summary>
		/// Looks a scrip up by the feed watcher's key (exchange + MilaBex.Constants.AtTheRateSymPrepare
		/// + token).
		/// </summary>
		internal static MarketWatchItem GetScripsInfo_MW(string FeedKey)
		{
			if (string.IsNullOrEmpty(FeedKey))
			{
				return null;
			}
			int at = FeedKey.IndexOf(MilaBex.Constants.AtTheRateSymPrepare);
			if (at <= 0)
			{
				return null;
			}
			return GetByToken(FeedKey.Substring(0, at), FeedKey.Substring(at + MilaBex.Constants.AtTheRateSymPrepare.Length));
		}

		/// <summary>
		/// The instrument names of an exchange segment's loaded scrips, each once, sorted; empty
		/// when none is loaded. With spreadsOnly only the two-leg (spread) contracts count.
		/// </summary>
		internal static System.Collections.Generic.List<string> GetInstruments(string Exch, bool spreadsOnly = false)
		{
			var instruments = new System.Collections.Generic.SortedSet<string>();
			if (string.IsNullOrEmpty(Exch))
			{
				return new System.Collections.Generic.List<string>();
			}
			foreach (SyreVex.ScripData scrip in ExchScrips.Values)
			{
				if (scrip == null || scrip.Exchange != Exch || string.IsNullOrEmpty(scrip.InstrumentName))
				{
					continue;
				}
				if (spreadsOnly && string.IsNullOrEmpty(scrip.SpreadTradingSymbolLeg1))
				{
					continue;
				}
				instruments.Add(scrip.InstrumentName);
			}
			return new System.Collections.Generic.List<string>(instruments);
		}

		/// <summary>
		/// A scrip by its trading symbol: on the exchange given, or with no exchange given, the
		/// first exchange that lists the symbol. Null when none does.
		/// </summary>
		internal static MarketWatchItem GetScripBySymbol(string TradingSymbol, string Exch)
		{
			if (string.IsNullOrEmpty(TradingSymbol) || ScripsByExchTrdSym == null)
			{
				return null;
			}
			if (!string.IsNullOrEmpty(Exch))
			{
				return GetByTradingSymbol(Exch, TradingSymbol);
			}
			string suffix = "|" + TradingSymbol;
			foreach (var pair in ScripsByExchTrdSym)
			{
				if (pair.Key.EndsWith(suffix, System.StringComparison.Ordinal))
				{
					return pair.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// The contract of the exchange with the symbol, expiry, strike and option type (the
		/// plug-ins' scrip lookup, IUFTActions.GetScripData); an empty expiry, strike or option
		/// type matches any. Null when no loaded scrip matches.
		/// </summary>
		internal static MarketWatchItem xyt(string exchange, string symbol, string expiry, string strike, string optionType)
		{
			if (ScripsByToken == null || string.IsNullOrEmpty(exchange) || string.IsNullOrEmpty(symbol))
			{
				return null;
			}
			double strikeValue = UFT_Convertor.GetDoubleValue(strike);
			foreach (MarketWatchItem item in ScripsByToken.Values)
			{
				SyreVex.ScripData scrip = item.ScripInfo;
				if (scrip == null || scrip.Exchange != exchange || scrip.SymbolName != symbol)
					continue;
				if (!string.IsNullOrEmpty(expiry) && scrip.ExpiryDate != expiry)
					continue;
				if (!string.IsNullOrEmpty(optionType) && scrip.OptionType != optionType)
					continue;
				if (!string.IsNullOrEmpty(strike) && scrip.StrikePrice != strikeValue)
					continue;
				return item;
			}
			return null;
		}
	}
}
