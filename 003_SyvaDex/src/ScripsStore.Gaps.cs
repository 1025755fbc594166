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
		internal static string ClockText = string.Empty;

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
		internal static MarketWatchItem FindContract(string exchange, string symbol, string expiry, string strike, string optionType)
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

		/// <summary>
		/// The expiry dates of the exchange's contracts on the symbol, nearest first as the store
		/// lists them (no duplicates, no empty expiry).
		/// </summary>
		internal static System.Collections.Generic.List<object> GetExpiries(string exchange, string symbol)
		{
			var result = new System.Collections.Generic.List<object>();
			foreach (MarketWatchItem item in GetBySymbol(exchange, symbol) ?? new System.Collections.Generic.List<MarketWatchItem>())
			{
				string expiry = item?.ScripInfo?.ExpiryDate;
				if (!string.IsNullOrEmpty(expiry) && !result.Contains(expiry))
					result.Add(expiry);
			}
			return result;
		}

		/// <summary>
		/// The exchanges that have option contracts among the loaded scrips.
		/// </summary>
		internal static System.Collections.Generic.List<object> GetOptionExchanges()
		{
			var result = new System.Collections.Generic.List<object>();
			if (ScripsByToken == null)
				return result;
			foreach (MarketWatchItem item in ScripsByToken.Values)
			{
				SyreVex.ScripData scrip = item.ScripInfo;
				if (scrip != null && !string.IsNullOrEmpty(scrip.OptionType) && !result.Contains(scrip.Exchange))
					result.Add(scrip.Exchange);
			}
			return result;
		}

		/// <summary>
		/// An option contract on the scrip's symbol (of the nearest expiry), for a
		/// scrip that is not an option itself. Null when the symbol has no options.
		/// </summary>
		internal static MarketWatchItem GetOptionOf(SyreVex.ScripData scrip)
		{
			if (scrip == null || ScripsByToken == null)
				return null;
			MarketWatchItem found = null;
			foreach (MarketWatchItem item in ScripsByToken.Values)
			{
				SyreVex.ScripData info = item.ScripInfo;
				if (info == null || info.SymbolName != scrip.SymbolName || string.IsNullOrEmpty(info.OptionType))
					continue;
				if (found == null || (DateTime.TryParse(info.ExpiryDate, out DateTime expiry) && DateTime.TryParse(found.ScripInfo.ExpiryDate, out DateTime foundExpiry) && expiry < foundExpiry))
					found = item;
			}
			return found;
		}

		/// <summary>
		/// The future of the symbol with the expiry on the exchange (the contract without a
		/// strike); null when none is loaded.
		/// </summary>
		internal static MarketWatchItem GetFuture(string exchange, string symbol, string expiry)
		{
			return (GetBySymbol(exchange, symbol) ?? new System.Collections.Generic.List<MarketWatchItem>())
				.FirstOrDefault(item => item?.ScripInfo != null && item.ScripInfo.ExpiryDate == expiry && item.ScripInfo.StrikePrice == 0);
		}

		/// <summary>
		/// The scrip of a token specifier "exchange:token" (or "exchange|token"); made known to the
		/// store when it is not loaded.
		/// </summary>
		internal static MarketWatchItem GetMatchingScrip(string tokenSpecifier)
		{
			if (string.IsNullOrEmpty(tokenSpecifier))
				return null;
			string[] parts = tokenSpecifier.Split(':', '|');
			if (parts.Length != 2)
				return null;
			return GetByTokenKeyOrDynamic(parts[0] + "|" + parts[1]) ?? GetOrAddDynamic(parts[0], parts[1]);
		}

		/// <summary>
		/// The scrips for a watch group taken from an index's token list: all of them for an index
		/// instruction, else only those of the symbol.
		/// </summary>
		internal static System.Collections.Generic.List<MarketWatchItem> GetMWS(string symName, System.Collections.Generic.List<MarketWatchItem> tokenScrips, bool isIndex, bool indexType)
		{
			if (tokenScrips == null)
				return new System.Collections.Generic.List<MarketWatchItem>();
			if (isIndex || indexType)
				return tokenScrips.ToList();
			return tokenScrips.Where(item => item?.ScripInfo?.SymbolName == symName).ToList();
		}

		/// <summary>
		/// The scrips of the symbol on the exchange that match the given instrument, symbol,
		/// option type, strike and expiry; a null filter matches any.
		/// </summary>
		internal static System.Collections.Generic.List<MarketWatchItem> GetMWS(string symName, string exchange, string symbol, string instrument, string optionType, string strike, string expiry, bool isIndex)
		{
			var result = new System.Collections.Generic.List<MarketWatchItem>();
			double strikeValue = UFT_Convertor.GetDoubleValue(strike);
			foreach (MarketWatchItem item in GetBySymbol(exchange, symbol ?? symName) ?? new System.Collections.Generic.List<MarketWatchItem>())
			{
				SyreVex.ScripData info = item?.ScripInfo;
				if (info == null)
					continue;
				if ((instrument != null && info.InstrumentName != instrument) ||
					(optionType != null && info.OptionType != optionType) ||
					(strike != null && info.StrikePrice != strikeValue) ||
					(expiry != null && info.ExpiryDate != expiry))
					continue;
				result.Add(item);
			}
			return result;
		}

		/// <summary>
		/// The underlying scrip of a position's scrip (by its token key), which a square-off of the
		/// given option type is placed against; null when the scrip or its underlying is unknown.
		/// </summary>
		internal static MarketWatchItem GetUndScrip(string key, string optnType)
		{
			if (string.IsNullOrEmpty(optnType))
			{
				return null;
			}
			return GetByTokenKeyOrDynamic(key)?.UndScrip;
		}
		/// <summary>The option types and the index-option instrument as the scrip master names them.</summary>
		internal const string OptionType_CE = "CE";
		internal const string OptionType_PE = "PE";
		internal const string Inst_TYPE_OPTIDX = "OPTIDX";

		/// <summary>
		/// The strikes of the exchange's options on the symbol with the expiry, lowest first, each
		/// in the scrip's price format without a ".00" (as the option calculator shows them).
		/// </summary>
		internal static System.Collections.Generic.List<string> GetStrikes(string exchange, string symbol, string expiry)
		{
			return (GetBySymbol(exchange, symbol) ?? new System.Collections.Generic.List<MarketWatchItem>())
				.Where(item => item?.ScripInfo != null && item.ScripInfo.ExpiryDate == expiry && !string.IsNullOrEmpty(item.ScripInfo.OptionType))
				.Select(item => item.ScripInfo).OrderBy(scrip => scrip.StrikePrice)
				.Select(scrip => scrip.StrikePrice.ToString(PriceConvertor.GetPriceFormat(scrip.PreciPoints)).Replace(".00", string.Empty))
				.Distinct().ToList();
		}

		/// <summary>
		/// The next series of a contract (the scrip rollover): of the loaded contracts on the exchange
		/// with the same symbol, instrument, option type and strike, the one whose expiry is nearest
		/// and not yet past. Null when none is loaded.
		/// </summary>
		internal static MarketWatchItem GetContractItem(string Exch, string Symbol, string Instrument, string OptionType, string Strike)
		{
			double.TryParse(Strike, out double strike);
			MarketWatchItem next = null;
			System.DateTime nextExpiry = System.DateTime.MaxValue;
			foreach (MarketWatchItem item in ScripsByToken?.Values ?? System.Collections.Immutable.ImmutableArray<MarketWatchItem>.Empty)
			{
				var scrip = item.ScripInfo;
				if (scrip == null || scrip.Exchange != Exch || scrip.SymbolName != Symbol || scrip.InstrumentName != Instrument
					|| (scrip.OptionType ?? string.Empty) != (OptionType ?? string.Empty) || scrip.StrikePrice != strike)
					continue;
				if (!System.DateTime.TryParse(scrip.ExpiryDate, out System.DateTime expiry) || expiry.Date < System.DateTime.Today || expiry >= nextExpiry)
					continue;
				next = item;
				nextExpiry = expiry;
			}
			return next;
		}
	}
}
