/*
 * Keeps a master list of scrips in memory, builds lookup indexes from it, and copies incoming
 * market feed messages onto watch items. Scrip messages go through UpdateScrip into ExchScrips.
 * SaveScripCache writes that store to a file with one JSON entry per line, and LoadScripCache
 * reads it back. BuildScripIndexes turns ExchScrips into MarketWatchItem indexes keyed by token,
 * by exchange and trading symbol, by peer key and by underlying, and inserts each item into the
 * scrips database. The Get and Find methods read those indexes, fall back to dynamically created
 * items, and cache derivative and symbol lookups until the next rebuild. The Update methods copy
 * only the fields present in a feed message.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
	internal static partial class ScripsStore
	{
		/// <summary>
		/// Public, mutable and shared across the program; nothing in this class reads or writes it.
		/// </summary>
		public static string SelectedKey = string.Empty;
		/// <summary>
		/// Initialised once from a localized string; this class does not read it.
		/// </summary>
		public static string DefaultKey = Localizer.cor(-184450906);

		/// <summary>
		/// Set to true by UpdateScrip after any accepted change, and by BuildScripIndexes when it
		/// drops scrips. SaveScripCache writes nothing while it is false.
		/// </summary>
		public static bool IsCacheDirty = false;

		/// <summary>
		/// Highest UpdateTime seen in the scrip messages accepted since the last TakeLastUpdTime
		/// call; 0 means none has been seen. Scrip messages with a blank trading symbol return
		/// before this is updated.
		/// </summary>
		static ulong LastUpdTime = 0;
		/// <summary>
		/// Master store of scrip definitions, keyed "ExchSeg|Token". For example, segment SEG and
		/// token 101 give the key "SEG|101". Every index below is derived from this dictionary, and
		/// it is what the cache file holds.
		/// </summary>
		static Dictionary<string, ScripData> ExchScrips = new Dictionary<string, ScripData>();

		/// <summary>
		/// Built by BuildScripIndexes with the same "ExchSeg|Token" keys as ExchScrips, but only
		/// for scrips that passed validation and whose exchange is enabled. Lookups keep returning
		/// the old items until the next rebuild swaps in a new dictionary.
		/// </summary>
		private static FrozenDictionary<string, MarketWatchItem> ScripsByToken;
		/// <summary>
		/// Keyed "Exchange|TradingSymbol". When two scrips share a key, the first one added during
		/// the rebuild is the one kept.
		/// </summary>
		private static FrozenDictionary<string, MarketWatchItem> ScripsByExchTrdSym;
		/// <summary>
		/// Groups the items that share a UniqueKey, filled only for exchanges that
		/// ExchangePref.IsEqtInteropExch accepts. List order follows the order in which the rebuild
		/// met the scrips.
		/// </summary>
		private static FrozenDictionary<string, List<MarketWatchItem>> ScripsByPeerKey;

		/// <summary>
		/// Keyed "UndExchSeg|UndToken" of an underlying. The value is the first indexed item that
		/// named that underlying, not the underlying itself. A rebuild replaces this dictionary
		/// instead of clearing it.
		/// </summary>
		static Dictionary<string, MarketWatchItem> ScripsByUnderlying = new Dictionary<string, MarketWatchItem>();

		/// <summary>
		/// dynamic building
		/// </summary>
		static Dictionary<string, MarketWatchItem> DynamicScrips = new Dictionary<string, MarketWatchItem>();
		/// <summary>
		/// Cache for GetDerivative, keyed by the six lookup fields joined with "|". It also stores
		/// null results. BuildScripIndexes clears it because the cached items belong to the
		/// previous index.
		/// </summary>
		static Dictionary<string, MarketWatchItem> DerivativeCache = new Dictionary<string, MarketWatchItem>();

		/// <summary>
		/// Per-exchange scrip count and last download time. LoadScripCache fills it from settings,
		/// and SetExchDwnldInfo updates it after each rebuild.
		/// </summary>
		public static Dictionary<string, ExchDwnldInfo> ExchDwnldInfos = new Dictionary<string, ExchDwnldInfo>();

		/// <summary>
		/// Cache for GetBySymbol, keyed "Exch|Symbol", with null standing for "no scrips".
		/// BuildScripIndexes clears it together with DerivativeCache.
		/// </summary>
		static Dictionary<string, List<MarketWatchItem>> SymbolCache = new Dictionary<string, List<MarketWatchItem>>();

		/// <summary>
		/// Applies one scrip definition message to ExchScrips. An existing entry is removed when
		/// MsgFlag is 1 or when DataValidator.ValidateCloneID returns true for its expiry and
		/// maturity; otherwise it is updated in place. A new key is added only when neither
		/// condition holds. The indexes do not change until BuildScripIndexes runs.
		/// </summary>
		public static void UpdateScrip(Scripdetails Updates)
		{
			if (Updates == null)
			{ return; }

			try
			{
				// Counted for every non-null message, before any validation. This count therefore
				// includes messages that are rejected below.
				LoginPrefPage.SelectedExchangeDownloadCount++;

				// Without the update body, the segment or the token, no key can be formed. Such a
				// message is only logged.
				if (Updates.Scripupdate == null || string.IsNullOrEmpty(Updates.ExchSeg) || string.IsNullOrEmpty(Updates.Token))
				{
					UFT_Helper.ShowLogMessage(Localizer.cor(-184510147));
					return;
				}

				// Messages with a blank trading symbol are dropped silently. They also leave
				// LastUpdTime and IsCacheDirty unchanged.
				if (string.IsNullOrWhiteSpace(Updates.Scripupdate.TradingSymbol))
				{ return; }

				string Key = Updates.ExchSeg + "|" + Updates.Token;

				// Keeps the maximum rather than the latest value. For example, messages with times
				// 500, 700 and 600 leave 700 here.
				if (LastUpdTime < Updates.Scripupdate.UpdateTime)
				{
					LastUpdTime = Updates.Scripupdate.UpdateTime;
				}

				if (ExchScrips.TryGetValue(Key, out var scrip))
				{
					// A key stored with a null value is left untouched, and the message does not
					// mark the cache dirty.
					if (scrip == null)
					{ return; }

					// A MsgFlag of 1 on a known scrip removes it through RemoveScrip, which also
					// lowers the download count.
					if (Updates.Scripupdate.MsgFlag == 1)
					{
						UFT_Helper.ShowLogMessage(Localizer.cor(-184508692) + Updates.Scripupdate.TradingSymbol);
						RemoveScrip(Key);
						return;
					}

					if (DataValidator.ValidateCloneID(Updates.Scripupdate.ExpiryDate, Updates.Scripupdate.MaturityDateStr))
					{
						UFT_Helper.ShowLogMessage(Localizer.cor(-184508791) + Updates.Scripupdate.TradingSymbol);
						RemoveScrip(Key);
						return;
					}

					// Existing entries are updated in place, so any item built from this ScripData
					// instance may share the change. Whether it does depends on ScripData and
					// MarketWatchItem.
					scrip.UpdateScripData(Updates.Scripupdate, Updates.ExchSeg, Updates.Token);

					// Updates to known scrips count toward DownloadCount only after
					// LoginPrefPage.WaitDone is set. New scrips always count.
					if (LoginPrefPage.WaitDone)
					{
						LoginPrefPage.DownloadCount++;
					}
				}
				else
				{
					// A removal message for a scrip that is not stored has nothing to remove.
					if (Updates.Scripupdate.MsgFlag == 1)
					{ return; }

					if (DataValidator.ValidateCloneID(Updates.Scripupdate.ExpiryDate, Updates.Scripupdate.MaturityDateStr))
					{ return; }

					// Add is safe here because TryGetValue has just shown that the key is absent.
					ExchScrips.Add(Key, new ScripData(Updates.Scripupdate, Updates.ExchSeg, Updates.Token));
					LoginPrefPage.DownloadCount++;
				}

				// Reached only after an update or an add, not after an early return. It tells
				// SaveScripCache that the file is out of date.
				IsCacheDirty = true;
			}
			catch (Exception ex)
			{
				UFT_Helper.LogException(ex);
				// Updates cannot be null here because of the check at the top, so the key can be
				// built for the log text.
				UFT_Helper.ShowLogMessage(Localizer.cor(-184508770) + Updates.ExchSeg + "|" + Updates.Token + Localizer.cor(-184508761) + ex.Message);
			}
		}

		/// <summary>
		/// Processes the first Count entries of Updates, so Count must not exceed the list's size.
		/// Each entry is passed to three consumers in turn: the market watch items,
		/// FeedScripWatcher, and the link store.
		/// </summary>
		internal static void UpdateFeeds(IReadOnlyList<Scripdetails> Updates, int Count)
		{
			if (Updates == null)
			{ return; }

			for (int i = 0; i < Count; i++)
			{
				Scripdetails update = Updates[i];
				// IsLoaded is false here, so UpdateMarketFeed skips its ScripInfoChanged check and
				// always applies the feed to a known token.
				UpdateMarketFeed(update, false);
				// The windows that watch the scrip through FeedScripWatcher (snap quotes, ladder)
				// subscribed on this topic too.
				FeedScripWatcher.UpdateScrips(update);
				NorenStores.norenLinkStore.OnScripDetails(update);
			}
		}

		/// <summary>
		/// Removes the scrip only from ExchScrips. Items already in the frozen indexes stay there
		/// until the next BuildScripIndexes. The download count never goes below 0.
		/// </summary>
		private static void RemoveScrip(string Key)
		{
			ExchScrips.Remove(Key);

			if (LoginPrefPage.DownloadCount > 0)
			{
				LoginPrefPage.DownloadCount--;
			}
		}

		/// <summary>
		/// Rebuilds all token, symbol, peer and underlying indexes from ExchScrips and refills the
		/// scrips database in the same pass. The new dictionaries are built locally and assigned
		/// only after the loop. If an exception occurs first, the previous indexes stay in use.
		/// Scrips that DataValidator.ValidateCloneID flags are collected and removed from
		/// ExchScrips afterwards. Per-exchange counts are then pushed to the login grid and to
		/// ExchDwnldInfos.
		/// </summary>
		internal static void BuildScripIndexes()
		{
			// Removal waits until the loop ends, because removing from ExchScrips while
			// enumerating it would throw.
			List<string> NotFoundScrips = new List<string>();
			// Counts the indexed scrips of each enabled exchange. An exchange gets an entry only
			// when at least one of its scrips reaches the TryAdd below.
			Dictionary<string, int> exchCounts = new Dictionary<string, int>();
			PerfMonitor.PerfStart(Localizer.cor(-184508856));

			try
			{
				Dictionary<string, MarketWatchItem> NewByToken = new Dictionary<string, MarketWatchItem>();
				Dictionary<string, MarketWatchItem> NewByExchTSym = new Dictionary<string, MarketWatchItem>();
				Dictionary<string, List<MarketWatchItem>> NewByPeerKey = new Dictionary<string, List<MarketWatchItem>>();
				Dictionary<string, MarketWatchItem> NewByUnderlying = new Dictionary<string, MarketWatchItem>();

				// A database command runs before the inserts and another one after them.
				// PrepareScripInsertCommand is then called once the second command has run.
				NorenStores.scripsDb.ExecuteCommand(Localizer.cor(-184478019));

				foreach (KeyValuePair<string, ScripData> entry in ExchScrips)
				{
					if (DataValidator.ValidateCloneID(entry.Value.Leg1ExpDate, entry.Value.MaturityDate))
					{
						UFT_Helper.ShowLogMessage(Localizer.cor(-184508791) + entry.Value.TradingSymbol);
						NotFoundScrips.Add(entry.Key);
						continue;
					}

					// Scrips of disabled exchanges are left out of every index and the database,
					// but they stay in ExchScrips and in the cache file.
					if (!NorenStores.userData.IsExchSegEnabled(entry.Value.Exchange))
					{
						continue;
					}

					exchCounts.TryAdd(entry.Value.Exchange, 0);

					var item = new MarketWatchItem(entry.Value);

					// Add cannot collide here because the keys come straight from ExchScrips,
					// which are unique.
					NewByToken.Add(entry.Key, item);
					// TryAdd keeps the first item for a repeated exchange and symbol pair instead
					// of throwing.
					NewByExchTSym.TryAdd(entry.Value.Exchange + "|" + entry.Value.TradingSymbol, item);

					// Only scrips with a non-blank UniqueKey on an exchange accepted by
					// ExchangePref.IsEqtInteropExch are grouped as peers.
					if (!string.IsNullOrWhiteSpace(entry.Value.UniqueKey)
						&& ExchangePref.IsEqtInteropExch(entry.Value.Exchange))
					{
						if (!NewByPeerKey.TryGetValue(entry.Value.UniqueKey, out var listS))
						{
							listS = new List<MarketWatchItem>();
							NewByPeerKey[entry.Value.UniqueKey] = listS;
						}

						listS.Add(item);
					}

					var scripInfo = item.ScripInfo;
					if (scripInfo != null
						&& !string.IsNullOrEmpty(scripInfo.UndToken) && !string.IsNullOrEmpty(scripInfo.UndExchSeg))
					{
						// The underlying index is filled fresh on each rebuild, and the first
						// item seen for an underlying wins.
						NewByUnderlying.TryAdd(scripInfo.UndExchSeg + "|" + scripInfo.UndToken, item);
					}

					// The count rises only for scrips that reach this point, so exchCounts matches
					// what was inserted into NewByToken.
					exchCounts[entry.Value.Exchange]++;
					// Each item is written to the scrips database as it is created. GetDerivative
					// and GetBySymbol later query that database.
					NorenStores.scripsDb.InsertScrip(item);
				}

				NorenStores.scripsDb.ExecuteCommand(Localizer.cor(-184478140));
				NorenStores.scripsDb.PrepareScripInsertCommand();

				// Frozen dictionaries are read-only snapshots that are built once. Replacing the
				// field reference lets readers switch to the new index in one step.
				ScripsByToken = NewByToken.ToFrozenDictionary();
				ScripsByExchTrdSym = NewByExchTSym.ToFrozenDictionary();
				ScripsByPeerKey = NewByPeerKey.ToFrozenDictionary();
				ScripsByUnderlying = NewByUnderlying;
				// Both caches hold items or nulls taken from the old index, so they must be
				// emptied for lookups to return the new items.
				DerivativeCache.Clear();
				SymbolCache.Clear();

				// Dropping invalid scrips changes ExchScrips, so the cache is marked dirty for
				// SaveScripCache to rewrite.
				if (NotFoundScrips.Count > 0)
				{
					IsCacheDirty = true;
					foreach (string Token in NotFoundScrips)
					{
						ExchScrips.Remove(Token);
					}
				}

				foreach (var exchCount in exchCounts)
				{
					// Only exchanges that have a row in the login window's grid get their count
					// and download info updated.
					if (NorenStores.loginWindowViewModel.GridDataByExchange.TryGetValue(exchCount.Key, out var gridData))
					{
						gridData.Count = exchCount.Value;
						// IsLup is true, so SetExchDwnldInfo consumes LastUpdTime. The first
						// exchange reached in this loop receives the recorded time. Later
						// exchanges see 0 and keep their stored time, or start at 0 if they are
						// new.
						SetExchDwnldInfo(exchCount.Key, exchCount.Value, true);
					}
				}
			}
			catch (Exception ex)
			{
				UFT_Helper.ShowLogMessage(Localizer.cor(-184508834));
				UFT_Helper.LogException(ex);
			}

			// PerfStop runs after the catch, so the timing is closed on failure too.
			PerfMonitor.PerfStop(Localizer.cor(-184508856));
		}

		/// <summary>
		/// Applies a market feed message to the indexed item for its "ExchSeg|Token" key. When the
		/// key is not indexed, the message goes to a dynamic item with that key. Returns false for
		/// a missing message, a missing feed, an unknown key, or a failed update. With IsLoaded
		/// true, the message is skipped when UFT_Helper.ScripInfoChanged reports a change.
		/// </summary>
		public static bool UpdateMarketFeed(Scripdetails Updates, bool IsLoaded)
		{
			if (Updates == null)
			{ return false; }

			// The helpers below read Updates.Marketfeed without checking it, so this guard
			// protects them.
			if (Updates.Marketfeed == null)
			{ return false; }

			string Key = Updates.ExchSeg + "|" + Updates.Token;
			MarketWatchItem scrip;
			if (ScripsByToken.TryGetValue(Key, out scrip))
			{
				if (IsLoaded)
				{
					if (UFT_Helper.ScripInfoChanged(scrip, Updates)) 
					{ return false; }
				}

				return UpdateScripsInfo_MW(Updates, ref scrip);
			}

			//dynamic scrips
			return DynamicScrips.TryGetValue(Key, out var scrip1) && UpdateDynamicScrip(Updates, ref scrip1);
		}

		/// <summary>
		/// Copies LTP, previous close, open, high, low and index close from the feed onto a dynamic
		/// item. A field is copied only when its ShouldSerialize check passes, so fields missing
		/// from this message keep their earlier values. Prices are converted with PriceConvertor
		/// using the item's ScripInfo. Any exception is logged and turns into a false result.
		/// </summary>
		public static bool UpdateDynamicScrip(Scripdetails Updates, ref MarketWatchItem John)
		{
			try
			{
				if (Updates.Marketfeed.ShouldSerializeLtp())
				{
					John.LTP = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.Ltp, John.ScripInfo);
				}

				if (Updates.Marketfeed.ShouldSerializePrevClose())
				{
					John.Previous_Close = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.PrevClose, John.ScripInfo);

					// Besides the converted value, the raw PrevClose from the feed is also stored
					// in aeoe.
					John.aeoe = Updates.Marketfeed.PrevClose;
				}

				if (Updates.Marketfeed.ShouldSerializeOpenPrice())
				{
					John.Open = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.OpenPrice, John.ScripInfo);
				}

				if (Updates.Marketfeed.ShouldSerializeDayHighPrice())
				{
					John.High = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.DayHighPrice, John.ScripInfo);
				}

				if (Updates.Marketfeed.ShouldSerializeDayLowPrice())
				{
					John.Low = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.DayLowPrice, John.ScripInfo);
				}

				if (Updates.Marketfeed.ShouldSerializeIndClosePrice())
				{
					John.IndClosePrice = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.IndClosePrice, John.ScripInfo);
				}

			}
			catch (Exception ex)
			{
				UFT_Helper.LogException(ex);
				UFT_Helper.ShowLogMessage(Localizer.cor(-184508893) + Updates.Token);

				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns 1 when Old is greater than New, -1 when it is smaller, and 0 when they are
		/// equal. For example, New 3 and Old 5 give 1, and New 5 and Old 3 give -1.
		/// </summary>
		public static int CompareValues(long New, long Old)
		{
			if (Old > New)
				return 1;
			else if (Old < New)
				return -1;
			else
				return 0;
		}

		/// <summary>
		/// Same ordering as the long overload. Equal values, including two zeros, give 0.
		/// </summary>
		public static int CompareValues(double New, double Old)
		{
			if (Old > New)
				return 1;
			else if (Old < New)
				return -1;
			else
				return 0;
		}

		/// <summary>
		/// Divides a quantity by the lot size when the item's aerd flag is true, and otherwise
		/// returns it unchanged. Integer division truncates, so a quantity of 175 with a lot size
		/// of 50 becomes 3. A null item or a zero quantity is returned as it is.
		/// </summary>
		static long ToLots(long Qty, MarketWatchItem John)
		{
			if (John == null || Qty == 0)
			{ return Qty; }

			return John.aerd == true ? Qty / John.ScripInfo.LotSize : Qty;
		}

		/// <summary>
		/// Same rule for depth items, keyed on isPriceUp. UpdateDepth sets that flag before it
		/// calls this method.
		/// </summary>
		static long ToLots(long Qty, DepthWatchItem John)
		{
			if (John == null || Qty == 0)
			{ return Qty; }

			return John.isPriceUp == true ? Qty / John.ScripInfo.LotSize : Qty;
		}

		/// <summary>
		/// Rewrites the cache file from ExchScrips only when IsCacheDirty is set and the store is
		/// not empty. FileMode.Create truncates the existing file. Each KeyValuePair is serialised
		/// as one JSON line in dictionary order, and LoadScripCache reads the file back in that
		/// shape. The 65536 value is the stream's buffer size in bytes.
		/// </summary>
		public static void SaveScripCache()
		{
			try
			{
				if (!IsCacheDirty)
				{ return; }

				if (ExchScrips.Count == 0)
				{ return; }

				PerfMonitor.PerfStart(Localizer.cor(-184508480));

				// CreateDirectory does nothing when the folder already exists, so this can run on
				// every save.
				Directory.CreateDirectory(UFTConstants.aavh);
				var filePath = Path.Combine(UFTConstants.aavh, UFTConstants.aawc);

				JsonSerializerOptions options = new(); options.WriteIndented = false;

				using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 65536))
				{
					using (var writer = new StreamWriter(fileStream))
					{
						foreach (var entry in ExchScrips)
						{
							writer.WriteLine(JsonSerializer.Serialize(entry, options));
						}

						// PerfStop is reached only when every line has been written. On an
						// exception the catch logs the error without stopping the timer.
						PerfMonitor.PerfStop(Localizer.cor(-184508480));
					}
				}
			}
			catch (Exception ex)
			{
				UFT_Helper.ShowLogMessage(Localizer.cor(-184508461));
				UFT_Helper.LogException(ex);
			}
		}

		/// <summary>
		/// Fills ExchScrips from the cache file written by SaveScripCache, and beforehand reloads
		/// ExchDwnldInfos from settings. Each line holds one key-value pair. A later line with the
		/// same key overwrites an earlier one, and entries already in memory are overwritten too. A
		/// line that fails to deserialize throws, so the remaining lines are skipped, but the lines
		/// read before it stay loaded. The indexes are not rebuilt here.
		/// </summary>
		public static void LoadScripCache()
		{
			try
			{

				string filePath = Path.Combine(UFTConstants.aavh, UFTConstants.aawc);

				// Returning inside the try exits the method, so a missing file also skips both the
				// download info load and the HideLoaderCtrl call at the end.
				if (!File.Exists(filePath))
				{ return; }

				// Load Exch download times
				string dwnldInfoJson = NorenStores.settingsStore.GetValue(UFTConstants.aaxb, string.Empty);

				// An empty settings value leaves ExchDwnldInfos as it is. Otherwise
				// TryDeserailizeString may replace it through the ref argument.
				if (!string.IsNullOrEmpty(dwnldInfoJson))
				{
					UFT_Helper.TryDeserailizeString<Dictionary<string, ExchDwnldInfo>>(dwnldInfoJson, ref ExchDwnldInfos);
				}

				PerfMonitor.PerfStart(Localizer.cor(-184508417));

				JsonSerializerOptions options = new(); options.WriteIndented = false;

				using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 65536))
				using (var reader = new StreamReader(fileStream))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						var entry = JsonSerializer.Deserialize<KeyValuePair<string, ScripData>>(line, options);
						ExchScrips[entry.Key] = entry.Value;
					}

					PerfMonitor.PerfStop(Localizer.cor(-184508417));

					// Runs only after every line has been read, so the login page's counts reflect
					// the whole file.
					NorenStores.NorenWindows.loginPrefPage.UpdateDownloadCounts();
				}
			}
			catch (Exception ex)
			{
				UFT_Helper.ShowLogMessage(Localizer.cor(-184508530));
				UFT_Helper.LogException(ex);
			}

			// Runs after both a successful load and a caught exception, but not after the early
			// return for a missing file.
			NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();
		}

		/// <summary>
		/// Returns the time when the exchange scrip download had happened last time fresh
		/// </summary>
		/// <param name="Exchange"></param>
		/// <returns></returns>
		internal static ulong GetExchUpdTime(string Exchange)
		{
			// Returns 0 for an exchange that has no download info yet, the same value as a time
			// that was never set.
			if (ExchDwnldInfos.TryGetValue(Exchange, out var info))
			{
				return info.UpdTime;
			}

			return 0;
		}

		/// <summary>
		/// Reads and resets LastUpdTime in one call. A second call without newer scrip messages in
		/// between returns 0.
		/// </summary>
		internal static ulong TakeLastUpdTime()
		{
			ulong updTime = LastUpdTime;
			LastUpdTime = 0;
			return updTime;
		}

		/// <summary>
		/// Records the scrip count for an exchange and, when IsLup is true, the latest scrip update
		/// time consumed from LastUpdTime. An existing entry keeps its earlier time when the
		/// consumed value is 0. A new entry is created even with a time of 0. A null or empty
		/// exchange name is ignored.
		/// </summary>
		internal static void SetExchDwnldInfo(string Exchange, int ScripCount, bool IsLup)
		{
			if (string.IsNullOrEmpty(Exchange))
			{
				return;
			}

			//this update time becomes the time when a particular exchange was loaded last time

			ulong updTime = 0;

			if (IsLup)
			{
				updTime = TakeLastUpdTime();
			}

			if (ExchDwnldInfos.TryGetValue(Exchange, out var ExDwInfo))
			{
				if (updTime != 0)
				{ ExDwInfo.UpdTime = updTime; }

				ExDwInfo.ScripCount = ScripCount;
			}
			else
			{
				ExDwInfo = new ExchDwnldInfo
				{
					ExchName = Exchange,
					UpdTime = updTime,
					ScripCount = ScripCount,
				};

				ExchDwnldInfos.Add(Exchange, ExDwInfo);
			}
		}

		/// <summary>
		/// Returns null for a missing exchange or token rather than looking up a partial key such
		/// as "SEG|".
		/// </summary>
		internal static MarketWatchItem GetByToken(string Exch, string Token)
		{
			if ((string.IsNullOrEmpty(Exch)) || string.IsNullOrEmpty(Token))
			{
				return null;
			}

			return GetByTokenKey(Exch + "|" + Token);
		}

		/// <summary>
		/// No null checks here; a null part is joined as an empty string, so the lookup simply
		/// misses.
		/// </summary>
		internal static MarketWatchItem GetByTradingSymbol(string Exch, string TradingSymbol)
		{
			ScripsByExchTrdSym.TryGetValue(Exch + "|" + TradingSymbol, out var found);
			return found;
		}

		/// <summary>
		/// Expects a key already in "Exchange|TradingSymbol" form, and returns null for an empty
		/// key.
		/// </summary>
		internal static MarketWatchItem GetByExchTrdSymKey(string ExchTrdSymKey)
		{
			if (string.IsNullOrEmpty(ExchTrdSymKey))
			{
				return null;
			}

			ScripsByExchTrdSym.TryGetValue(ExchTrdSymKey, out var John);

			return John;
		}

		/// <summary>
		/// Finds the item for a scrip's underlying. The key is built from UndExchSeg and UndToken,
		/// or from the scrip's own exchange and token when either underlying field is empty. The
		/// token index is checked first, then DynamicScrips. When both miss, a placeholder is
		/// created, stored in DynamicScrips and returned, so the feed can update it later.
		/// </summary>
		internal static MarketWatchItem GetUnderlying(ScripData Scrip)
		{
			string Key = string.Empty;
			if (!string.IsNullOrEmpty(Scrip.UndExchSeg) && !string.IsNullOrEmpty(Scrip.UndToken))
			{
				Key = Scrip.UndExchSeg + "|" + Scrip.UndToken; 
			}
			else if (!string.IsNullOrEmpty(Scrip.Exchange) && !string.IsNullOrEmpty(Scrip.Token))
			{
				Key = Scrip.Exchange + "|" + Scrip.Token;
			}

			// If neither pair of fields is filled, Key stays empty and GetByTokenKey returns null,
			// so the dynamic path runs with an empty key.
			var loaded = GetByTokenKey(Key);

			if (loaded == null)
			{
				if (DynamicScrips.TryGetValue(Key, out var find))
				{
					return find;
				}
				else
				{
					// The placeholder takes the underlying's segment and token, plus the price
					// conversion settings of the scrip passed in.
					var newItem = new MarketWatchItem(
						new ScripData()
						{
							Exchange = Scrip.UndExchSeg,
							Token = Scrip.UndToken,
							PricePrecision = Scrip.PricePrecision,
							Multiplier = Scrip.Multiplier,
							PriceMultiplier = Scrip.PriceMultiplier,
							PreciPoints = Scrip.PreciPoints
						});

					DynamicScrips.Add(Key, newItem);

					return newItem;
				}
			}

			return loaded;
		}

		/// <summary>
		/// Returns the dynamic item for the key, creating it with fixed price settings if it is
		/// absent. ScripsByToken is not consulted, so an indexed scrip can also get a separate
		/// dynamic twin under the same key.
		/// </summary>
		internal static MarketWatchItem GetOrAddDynamic(string Exch, string Tokn)
		{
			var Key = Exch + "|" + Tokn;

			if (DynamicScrips.TryGetValue(Key, out var retrow))
			{
				return retrow;
			}
			else
			{
				var newItem = new MarketWatchItem(
					new ScripData()
					{
						Exchange = Exch,
						Token = Tokn,
						PricePrecision = 100,
						Multiplier = 1,
						PriceMultiplier = 1,
						PreciPoints = 2
					});

				DynamicScrips.Add(Key, newItem);

				return newItem;
			}
		}

		/// <summary>
		/// Resolves a derivative from its exchange, instrument type, display name, option type,
		/// strike and expiry. With FullyLoaded, it asks orderScripsDb for the token key and reads
		/// FeedScripWatcher's items without caching. Otherwise it asks scripsDb, maps the result
		/// through ScripsByToken, and caches the outcome under the joined fields.
		/// </summary>
		internal static MarketWatchItem GetDerivative(string Exchange, string InsType, string DispName,
			string OptionType, string Strike, string Expiry, bool FullyLoaded)
		{
			if (FullyLoaded)
			{
				var key = NorenStores.orderScripsDb.GetTokenSeg(Exchange, null, DispName, InsType, OptionType, null, Strike, Expiry);

				FeedScripWatcher.dicMarketWatchItems.TryGetValue(key, out var found);
				return found;
			}

			MarketWatchItem retrow = null;

			var Key = Exchange + "|" + InsType + "|" + DispName + "|"
				+ OptionType + "|" + Strike + "|" + Expiry;

			// A miss is cached as null too, so a derivative that is not found is not looked up
			// again until the next rebuild.
			if (DerivativeCache.TryGetValue(Key, out retrow))
			{
				return retrow;
			}
			else
			{
				retrow = GetByTokenKey(NorenStores.scripsDb.GetTokenSeg(Exchange, null, DispName, InsType, OptionType, null, Strike, Expiry));
				// The outcome is stored even when it is null, which is why TryGetValue above can
				// return a cached null.
				DerivativeCache.Add(Key, retrow);
				return retrow;
			}
		}

		/// <summary>
		/// Returns the scrips that scripsDb.ScanScripByExpiry reports for an exchange and symbol,
		/// caching the list per "Exch|Symbol". The cached list is the same instance on every call,
		/// so changes made by a caller affect later callers. Any exception, including a failed
		/// cast, returns null without caching anything.
		/// </summary>
		internal static List<MarketWatchItem> GetBySymbol(string Exch, string Symbol)
		{
			try
			{
				// Blank input returns null and is not cached.
				if (string.IsNullOrWhiteSpace(Exch) || string.IsNullOrWhiteSpace(Symbol))
				{
					return null;
				}

				string Key = Exch + "|" + Symbol;

				if (SymbolCache.TryGetValue(Key, out List<MarketWatchItem> Found))
				{
					return Found;
				}

				var Found1 = NorenStores.scripsDb.ScanScripByExpiry(Exch, Symbol);
				
				if (Found1 == null || Found1.Count==0)
				{
					// Empty results are cached as null, and callers must treat null as not found.
					// A later rebuild clears this cache.
					SymbolCache.Add(Key, null);
					return null;
				}

				// Cast throws if any returned element is not a MarketWatchItem; the catch below
				// turns that into null.
				var Res = Found1.Cast<MarketWatchItem>().ToList();
				SymbolCache.Add(Key, Res);

				return Res;
			}
			catch (Exception)
			{ return null; }
		}

		/// <summary>
		/// Exact lookup on the frozen token index. An empty key returns null without touching the
		/// index.
		/// </summary>
		internal static MarketWatchItem GetByTokenKey(string Key)
		{
			if (string.IsNullOrEmpty(Key))
			{
				return null;
			}

			ScripsByToken.TryGetValue(Key, out var found);
			return found;
		}

		/// <summary>
		/// Checks the indexed scrips first, and DynamicScrips only on a miss. When both hold the
		/// key, the indexed item is returned.
		/// </summary>
		internal static MarketWatchItem GetByTokenKeyOrDynamic(string Key)
		{
			var loaded = GetByTokenKey(Key);

			if (loaded == null)
			{
				DynamicScrips.TryGetValue(Key, out var dynamicItem);
				return dynamicItem;
			}

			return loaded;
		}

		/// <summary>
		/// Returns the indexed scrip's ExpiryDate, or an empty string when the exchange and symbol
		/// pair is not indexed.
		/// </summary>
		internal static string GetExpiryDate(string Exch, string TradingSymbol)
		{
			var found = GetByTradingSymbol(Exch, TradingSymbol);

			if (found != null)
			{
				return found.ScripInfo.ExpiryDate;
			}

			return string.Empty;
		}

		/// <summary>
		/// returns all the scrips from a given peer key like Nifty 50
		/// </summary>
		/// <param name="peerKey"></param>
		/// <returns></returns>
		internal static List<MarketWatchItem> GetPeers(string peerKey)
		{
			// A blank peer key returns null. Otherwise the shared list from ScripsByPeerKey is
			// returned, and callers should not modify it.
			if (string.IsNullOrWhiteSpace(peerKey))
			{
				return null;
			}

			ScripsByPeerKey.TryGetValue(peerKey, out var found);

			return found;
		}

		/// <summary>
		/// Picks the peer listed on the given exchange by exact string match. A blank exchange
		/// returns the first peer in rebuild order. No peers, or no match, returns null.
		/// </summary>
		internal static MarketWatchItem GetPeerOnExch(string peerKey, string Exch)
		{
			var peers = GetPeers(peerKey);
			if (peers == null || peers.Count == 0)
			{
				return null;
			}

			if (string.IsNullOrWhiteSpace(Exch))
			{
				return peers[0];
			}

			foreach (MarketWatchItem peer in peers)
			{
				if (peer.Exchange == Exch)
					return peer;
			}

			return null;
		}

		/// <summary>
		/// Each of the four recognised suffix values tries one exchange and, if no peer is there, a
		/// second one. Any other suffix returns null without a lookup.
		/// </summary>
		internal static MarketWatchItem GetPeerBySuffix(string peerKey, string Suffix3FDCurMth)
		{
			MarketWatchItem retVal = null;
			if (Suffix3FDCurMth == "3FD-CURMTH")
			{
				retVal = GetPeerOnExch(peerKey, Localizer.cor(-184318558));
				retVal ??= GetPeerOnExch(peerKey, Localizer.cor(-184318532));
			}
			else if (Suffix3FDCurMth == "3ML-CURMTH")
			{
				retVal = GetPeerOnExch(peerKey, Localizer.cor(-184407512));
				retVal ??= GetPeerOnExch(peerKey, Localizer.cor(-184356116));
			}
			else if (Suffix3FDCurMth == "3FD-NXTMTH")
			{
				retVal = GetPeerOnExch(peerKey, Localizer.cor(-184299207));
				retVal ??= GetPeerOnExch(peerKey, Localizer.cor(-184299213));
			}
			else if (Suffix3FDCurMth == "3ML-NXTMTH")
			{
				retVal = GetPeerOnExch(peerKey, Localizer.cor(-184407521));
				retVal ??= GetPeerOnExch(peerKey, Localizer.cor(-184355991));
			}

			return retVal;
		}

		/// <summary>
		/// When Kind matches one localized value, the lookup uses AltToken. Otherwise a non-empty
		/// trading symbol takes priority over the token, even when the token is also given.
		/// </summary>
		internal static MarketWatchItem FindScrip(string Kind, string Exch, string TradingSymbol, string Token, string AltToken)
		{
			if (Kind == Localizer.cor(-184312585))
				return GetByToken(Exch, AltToken);

			if (!string.IsNullOrEmpty(TradingSymbol))
				return GetByTradingSymbol(Exch, TradingSymbol);

			return GetByToken(Exch, Token);
		}

		/// <summary>
		/// Same priority without the Kind switch: the trading symbol first, the token only when the
		/// symbol is empty.
		/// </summary>
		internal static MarketWatchItem FindScrip(string Exch, string TradingSymbol, string Token)
		{
			if (!string.IsNullOrEmpty(TradingSymbol))
				return GetByTradingSymbol(Exch, TradingSymbol);

			return GetByToken(Exch, Token);
		}

		/// <summary>
		/// Tries the key as an indexed scrip first. If that fails, it tries the key as an
		/// underlying and returns the first derivative that named it during the rebuild. Dynamic
		/// items are not searched.
		/// </summary>
		internal static MarketWatchItem GetByTokenOrUnderlying(string Exch, string Token)
		{
			var Key = Exch + "|" + Token;

			if (ScripsByToken.TryGetValue(Key, out var loaded))
			{
				return loaded;
			}

			if (ScripsByUnderlying.TryGetValue(Key, out var dynUndLu))
			{
				return dynUndLu;
			}

			return null;
		}

		/// <summary>
		/// An empty InsType treats DispName as a trading symbol. Otherwise the lookup goes through
		/// GetDerivative's cached database path, never the FullyLoaded one.
		/// </summary>
		public static MarketWatchItem FindDerivative(string Exchange, string InsType, string DispName,
			string Grp, string Expiry, string OptionType)
		{
			if (string.IsNullOrEmpty(InsType))
			{
				return GetByTradingSymbol(Exchange, DispName);
			}
			else
			{
				return GetDerivative(Exchange, InsType, DispName, Grp, Expiry, OptionType, false);
			}
		}       

		/// <summary>
		/// Applies implied volatility values only to indexed scrips. Dynamic items never receive
		/// them. Returns false when the message, its Impvol part, or the scrip is missing.
		/// </summary>
		internal static bool UpdateImpliedVol(Scripdetails Updates)
		{
			if (Updates == null)
			{ return false; }

			if (Updates.Impvol == null)
			{ return false; }

			string Key = Updates.ExchSeg + "|" + Updates.Token;
			return ScripsByToken.TryGetValue(Key, out var John) && ApplyImpliedVol(Updates.Impvol, ref John);
		}

		/// <summary>
		/// Copies the six futures-based and cash-based LTP, bid and ask values whose
		/// ShouldSerialize checks pass. Values absent from the message keep their earlier value.
		/// </summary>
		private static bool ApplyImpliedVol(Impvol Updates, ref MarketWatchItem John)
		{
			if (Updates == null || John == null)
			{ return false; }

			if (Updates.ShouldSerializeLtpIvFut())
			{
				John.Ltp_IvFut = Updates.LtpIvFut;
			}
			if (Updates.ShouldSerializeBidIvFut())
			{
				John.Bid_IvFut = Updates.BidIvFut;
			}
			if (Updates.ShouldSerializeAskIvFut())
			{
				John.Ask_IvFut = Updates.AskIvFut;
			}
			if (Updates.ShouldSerializeLtpIvCash())
			{
				John.Ltp_IvCash = Updates.LtpIvCash;
			}
			if (Updates.ShouldSerializeBidIvCash())
			{
				John.Bid_IvCash = Updates.BidIvCash;
			}
			if (Updates.ShouldSerializeAskIvCash())
			{
				John.Ask_IvCash = Updates.AskIvCash;
			}

			return true;
		}

		/// <summary>
		/// Copies top-of-book fields and, when Depth20 is present, levels 6 to 20 onto a depth
		/// item. Only fields whose ShouldSerialize checks pass are copied. Prices are converted
		/// from paisa through the item's ScripInfo, and quantities go through ToLots.
		/// Updates.Marketfeed is read without a null check. The method always returns true unless
		/// an exception escapes.
		/// </summary>
		public static bool UpdateDepth(Scripdetails Updates, ref DepthWatchItem John)
		{
			// The lot flag is decided once per item and then kept. A lot size of 1 or the INDICES
			// exchange means quantities stay as they are; otherwise ExchangePref decides.
			if (!John.isPriceUp.HasValue)
			{
				if (John.ScripInfo?.LotSize == 1 || John.Exchange == "INDICES")
				{
					John.isPriceUp = false;
				}
				else 
				{
					John.isPriceUp = ExchangePref.IsExchLoggedInLots(John.Exchange);
				}
			}

			if (Updates.Marketfeed.ShouldSerializeTotalBuyQty())
			{
				John.TBQty = ToLots(Updates.Marketfeed.TotalBuyQty, John);
			}

			if (Updates.Marketfeed.ShouldSerializeTotalSellQty())
			{
				John.TSQty = ToLots(Updates.Marketfeed.TotalSellQty, John);
			}

			if (Updates.Marketfeed.ShouldSerializeVolume())
			{
				John.Volume = Updates.Marketfeed.Volume;
			}

			if (Updates.Marketfeed.ShouldSerializeLtt())
			{
				John.LTT = UFT_Convertor.GetTimeFromUnixTime((ulong)Updates.Marketfeed.Ltt, Updates.ExchSeg);
			}

			if (Updates.Marketfeed.ShouldSerializeLtp())
			{
				var ltp = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.Ltp, John.ScripInfo);

				John.LTP = ltp;

				// Net change is measured against lastTick in raw paisa and converted afterwards,
				// so the conversion is applied once to the difference.
				var prValue = Updates.Marketfeed.Ltp - John.lastTick;
				John.NetChange = PriceConvertor.ConvertPaisaToRupees(prValue, John.ScripInfo);
				// NetChange_color is passed as the Old value, so its new value is 1, 0 or -1
				// depending on how it compares with the fresh NetChange.
				John.NetChange_color = CompareValues(John.NetChange, John.NetChange_color);

				// Percentage change is skipped while lastTick is 0, which avoids dividing by zero.
				// For example, an Ltp of 10500 against a lastTick of 10000 gives (500 / 10000) ×
				// 100 = 5.00.
				if (John.lastTick != 0)
				{
					double changedVal = (double)(Updates.Marketfeed.Ltp - John.lastTick) / John.lastTick * 100.0;
					John.PercChange = UFT_Convertor.GetInPreci(changedVal, 2);
				}

			}

			if (Updates.Marketfeed.ShouldSerializeLtq())
			{
				John.LTQ = ToLots(Updates.Marketfeed.Ltq, John);
			}

			if (Updates.Marketfeed.ShouldSerializeAtp())
			{
				John.ATP = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.Atp, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeAskPrice1())
			{
				John.AskPrice1 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.AskPrice1, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeAskPrice2())
			{
				John.AskPrice2 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.AskPrice2, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeAskPrice3())
			{
				John.AskPrice3 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.AskPrice3, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeAskPrice4())
			{
				John.AskPrice4 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.AskPrice4, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeAskPrice5())
			{
				John.AskPrice5 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.AskPrice5, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeAskQty1())
			{
				John.AskQty1 = ToLots(Updates.Marketfeed.AskQty1, John);
			}

			if (Updates.Marketfeed.ShouldSerializeAskQty2())
			{
				John.AskQty2 = ToLots(Updates.Marketfeed.AskQty2, John);
			}

			if (Updates.Marketfeed.ShouldSerializeAskQty3())
			{
				John.AskQty3 = ToLots(Updates.Marketfeed.AskQty3, John);
			}

			if (Updates.Marketfeed.ShouldSerializeAskQty4())
			{
				John.AskQty4 = ToLots(Updates.Marketfeed.AskQty4, John);
			}

			if (Updates.Marketfeed.ShouldSerializeAskQty5())
			{
				John.AskQty5 = ToLots(Updates.Marketfeed.AskQty5, John);
			}

			if (Updates.Marketfeed.ShouldSerializeBidPrice1())
			{
				John.BidPrice1 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.BidPrice1, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeBidPrice2())
			{
				John.BidPrice2 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.BidPrice2, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeBidPrice3())
			{
				John.BidPrice3 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.BidPrice3, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeBidPrice4())
			{
				John.BidPrice4 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.BidPrice4, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeBidPrice5())
			{
				John.BidPrice5 = PriceConvertor.ConvertPaisaToRupees(Updates.Marketfeed.BidPrice5, John.ScripInfo);
			}

			if (Updates.Marketfeed.ShouldSerializeBidQty1())
			{
				John.BidQty1 = ToLots(Updates.Marketfeed.BidQty1, John);
			}

			if (Updates.Marketfeed.ShouldSerializeBidQty2())
			{
				John.BidQty2 = ToLots(Updates.Marketfeed.BidQty2, John);
			}

			if (Updates.Marketfeed.ShouldSerializeBidQty3())
			{
				John.BidQty3 = ToLots(Updates.Marketfeed.BidQty3, John);
			}

			if (Updates.Marketfeed.ShouldSerializeBidQty4())
			{
				John.BidQty4 = ToLots(Updates.Marketfeed.BidQty4, John);
			}

			if (Updates.Marketfeed.ShouldSerializeBidQty5())
			{
				John.BidQty5 = ToLots(Updates.Marketfeed.BidQty5, John);
			}

			if (Updates.Marketfeed.ShouldSerializeAskOrders1())
			{
				John.AskOrders1 = Updates.Marketfeed.AskOrders1;
			}

			if (Updates.Marketfeed.ShouldSerializeAskOrders2())
			{
				John.AskOrders2 = Updates.Marketfeed.AskOrders2;
			}

			if (Updates.Marketfeed.ShouldSerializeAskOrders3())
			{
				John.AskOrders3 = Updates.Marketfeed.AskOrders3;
			}

			if (Updates.Marketfeed.ShouldSerializeAskOrders4())
			{
				John.AskOrders4 = Updates.Marketfeed.AskOrders4;
			}

			if (Updates.Marketfeed.ShouldSerializeAskOrders5())
			{
				John.AskOrders5 = Updates.Marketfeed.AskOrders5;
			}

			if (Updates.Marketfeed.ShouldSerializeBidOrders1())
			{
				John.BidOrders1 = Updates.Marketfeed.BidOrders1;
			}

			if (Updates.Marketfeed.ShouldSerializeBidOrders2())
			{
				John.BidOrders2 = Updates.Marketfeed.BidOrders2;
			}

			if (Updates.Marketfeed.ShouldSerializeBidOrders3())
			{
				John.BidOrders3 = Updates.Marketfeed.BidOrders3;
			}

			if (Updates.Marketfeed.ShouldSerializeBidOrders4())
			{
				John.BidOrders4 = Updates.Marketfeed.BidOrders4;
			}

			if (Updates.Marketfeed.ShouldSerializeBidOrders5())
			{
				John.BidOrders5 = Updates.Marketfeed.BidOrders5;
			}

			// Levels 6 to 20 arrive in a separate message part. When it is absent, those levels
			// keep their earlier values.
			if (Updates.Depth20 != null)
			{
				if (Updates.Depth20.ShouldSerializeAskPrice6())
				{
					John.AskPrice6 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice6, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice7())
				{
					John.AskPrice7 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice7, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice8())
				{
					John.AskPrice8 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice8, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice9())
				{
					John.AskPrice9 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice9, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice10())
				{
					John.AskPrice10 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice10, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice11())
				{
					John.AskPrice11 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice11, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice12())
				{
					John.AskPrice12 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice12, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice13())
				{
					John.AskPrice13 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice13, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice14())
				{
					John.AskPrice14 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice14, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice15())
				{
					John.AskPrice15 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice15, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice16())
				{
					John.AskPrice16 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice16, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice17())
				{
					John.AskPrice17 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice17, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice18())
				{
					John.AskPrice18 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice18, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice19())
				{
					John.AskPrice19 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice19, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskPrice20())
				{
					John.AskPrice20 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.AskPrice20, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeAskQty6())
				{
					John.AskQty6 = ToLots(Updates.Depth20.AskQty6, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty7())
				{
					John.AskQty7 = ToLots(Updates.Depth20.AskQty7, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty8())
				{
					John.AskQty8 = ToLots(Updates.Depth20.AskQty8, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty9())
				{
					John.AskQty9 = ToLots(Updates.Depth20.AskQty9, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty10())
				{
					John.AskQty10 = ToLots(Updates.Depth20.AskQty10, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty11())
				{
					John.AskQty11 = ToLots(Updates.Depth20.AskQty11, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty12())
				{
					John.AskQty12 = ToLots(Updates.Depth20.AskQty12, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty13())
				{
					John.AskQty13 = ToLots(Updates.Depth20.AskQty13, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty14())
				{
					John.AskQty14 = ToLots(Updates.Depth20.AskQty14, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty15())
				{
					John.AskQty15 = ToLots(Updates.Depth20.AskQty15, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty16())
				{
					John.AskQty16 = ToLots(Updates.Depth20.AskQty16, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty17())
				{
					John.AskQty17 = ToLots(Updates.Depth20.AskQty17, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty18())
				{
					John.AskQty18 = ToLots(Updates.Depth20.AskQty18, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty19())
				{
					John.AskQty19 = ToLots(Updates.Depth20.AskQty19, John);
				}

				if (Updates.Depth20.ShouldSerializeAskQty20())
				{
					John.AskQty20 = ToLots(Updates.Depth20.AskQty20, John);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice6())
				{
					John.BidPrice6 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice6, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice7())
				{
					John.BidPrice7 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice7, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice8())
				{
					John.BidPrice8 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice8, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice9())
				{
					John.BidPrice9 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice9, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice10())
				{
					John.BidPrice10 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice10, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice11())
				{
					John.BidPrice11 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice11, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice12())
				{
					John.BidPrice12 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice12, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice13())
				{
					John.BidPrice13 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice13, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice14())
				{
					John.BidPrice14 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice14, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice15())
				{
					John.BidPrice15 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice15, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice16())
				{
					John.BidPrice16 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice16, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice17())
				{
					John.BidPrice17 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice17, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice18())
				{
					John.BidPrice18 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice18, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice19())
				{
					John.BidPrice19 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice19, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidPrice20())
				{
					John.BidPrice20 = PriceConvertor.ConvertPaisaToRupees(Updates.Depth20.BidPrice20, John.ScripInfo);
				}

				if (Updates.Depth20.ShouldSerializeBidQty6())
				{
					John.BidQty6 = ToLots(Updates.Depth20.BidQty6, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty7())
				{
					John.BidQty7 = ToLots(Updates.Depth20.BidQty7, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty8())
				{
					John.BidQty8 = ToLots(Updates.Depth20.BidQty8, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty9())
				{
					John.BidQty9 = ToLots(Updates.Depth20.BidQty9, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty10())
				{
					John.BidQty10 = ToLots(Updates.Depth20.BidQty10, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty11())
				{
					John.BidQty11 = ToLots(Updates.Depth20.BidQty11, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty12())
				{
					John.BidQty12 = ToLots(Updates.Depth20.BidQty12, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty13())
				{
					John.BidQty13 = ToLots(Updates.Depth20.BidQty13, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty14())
				{
					John.BidQty14 = ToLots(Updates.Depth20.BidQty14, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty15())
				{
					John.BidQty15 = ToLots(Updates.Depth20.BidQty15, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty16())
				{
					John.BidQty16 = ToLots(Updates.Depth20.BidQty16, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty17())
				{
					John.BidQty17 = ToLots(Updates.Depth20.BidQty17, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty18())
				{
					John.BidQty18 = ToLots(Updates.Depth20.BidQty18, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty19())
				{
					John.BidQty19 = ToLots(Updates.Depth20.BidQty19, John);
				}

				if (Updates.Depth20.ShouldSerializeBidQty20())
				{
					John.BidQty20 = ToLots(Updates.Depth20.BidQty20, John);
				}

				if (Updates.Depth20.ShouldSerializeAskOrders6())
				{
					John.AskOrders6 = Updates.Depth20.AskOrders6;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders7())
				{
					John.AskOrders7 = Updates.Depth20.AskOrders7;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders8())
				{
					John.AskOrders8 = Updates.Depth20.AskOrders8;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders9())
				{
					John.AskOrders9 = Updates.Depth20.AskOrders9;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders10())
				{
					John.AskOrders10 = Updates.Depth20.AskOrders10;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders11())
				{
					John.AskOrders11 = Updates.Depth20.AskOrders11;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders12())
				{
					John.AskOrders12 = Updates.Depth20.AskOrders12;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders13())
				{
					John.AskOrders13 = Updates.Depth20.AskOrders13;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders14())
				{
					John.AskOrders14 = Updates.Depth20.AskOrders14;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders15())
				{
					John.AskOrders15 = Updates.Depth20.AskOrders15;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders16())
				{
					John.AskOrders16 = Updates.Depth20.AskOrders16;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders17())
				{
					John.AskOrders17 = Updates.Depth20.AskOrders17;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders18())
				{
					John.AskOrders18 = Updates.Depth20.AskOrders18;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders19())
				{
					John.AskOrders19 = Updates.Depth20.AskOrders19;
				}

				if (Updates.Depth20.ShouldSerializeAskOrders20())
				{
					John.AskOrders20 = Updates.Depth20.AskOrders20;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders6())
				{
					John.BidOrders6 = Updates.Depth20.BidOrders6;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders7())
				{
					John.BidOrders7 = Updates.Depth20.BidOrders7;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders8())
				{
					John.BidOrders8 = Updates.Depth20.BidOrders8;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders9())
				{
					John.BidOrders9 = Updates.Depth20.BidOrders9;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders10())
				{
					John.BidOrders10 = Updates.Depth20.BidOrders10;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders11())
				{
					John.BidOrders11 = Updates.Depth20.BidOrders11;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders12())
				{
					John.BidOrders12 = Updates.Depth20.BidOrders12;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders13())
				{
					John.BidOrders13 = Updates.Depth20.BidOrders13;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders14())
				{
					John.BidOrders14 = Updates.Depth20.BidOrders14;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders15())
				{
					John.BidOrders15 = Updates.Depth20.BidOrders15;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders16())
				{
					John.BidOrders16 = Updates.Depth20.BidOrders16;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders17())
				{
					John.BidOrders17 = Updates.Depth20.BidOrders17;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders18())
				{
					John.BidOrders18 = Updates.Depth20.BidOrders18;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders19())
				{
					John.BidOrders19 = Updates.Depth20.BidOrders19;
				}

				if (Updates.Depth20.ShouldSerializeBidOrders20())
				{
					John.BidOrders20 = Updates.Depth20.BidOrders20;
				}
			}

			return true;
		}

		/// <summary>
		/// Formats a feed message into the display strings of a FeedWatchItem. Raw paisa values are
		/// kept in the Raw fields, so derived cells can be recomputed when a message carries only
		/// one of their inputs. Only fields whose ShouldSerialize checks pass are written. Updates
		/// and its Marketfeed are read without null checks; only a null item returns early.
		/// </summary>
		public static void UpdateFeedItem(FeedWatchItem John, Scripdetails Updates)
		{
			if (John == null)
			{ return; }

			var Marketfeed = Updates.Marketfeed;

			// Same one-time lot decision as in UpdateDepth, stored in IsMarked and read later by
			// FormatQty.
			if (!John.IsMarked.HasValue)
			{
				if (John.Scrip.LotSize == 1 || John.Scrip.Exchange == "INDICES")
				{
					John.IsMarked = false;
				}
				else
				{
					John.IsMarked = ExchangePref.IsExchLoggedInLots(John.Scrip.Exchange);
				}
			}

			if (Marketfeed.ShouldSerializeCaMsg())
			{
				John.Info1 = Marketfeed.CaMsg;
			}

			if (Marketfeed.ShouldSerializeExDate())
			{
				// ExDate is passed to UFT_Convertor.GetDate as an unsigned value.
				John.Info2 = UFT_Convertor.GetDate((ulong)Marketfeed.ExDate);
			}

			if (Marketfeed.ShouldSerializeAskPrice1())
			{
				// The last argument of FormatPrice lets best-bid, best-ask and LTP prices show an
				// alternative string when they reach the maximum price for the scrip's precision.
				John.Text11 = FormatPrice(Marketfeed.AskPrice1, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeAskPrice2())
			{
				John.Text12 = FormatPrice(Marketfeed.AskPrice2, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeAskPrice3())
			{
				John.Text13 = FormatPrice(Marketfeed.AskPrice3, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeAskPrice4())
			{
				John.Text14 = FormatPrice(Marketfeed.AskPrice4, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeAskPrice5())
			{
				John.Text15 = FormatPrice(Marketfeed.AskPrice5, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeAskQty1())
			{
				John.Text01 = FormatQty(Marketfeed.AskQty1, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeAskQty2())
			{
				John.Text02 = FormatQty(Marketfeed.AskQty2, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeAskQty3())
			{
				John.Text03 = FormatQty(Marketfeed.AskQty3, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeAskQty4())
			{
				John.Text04 = FormatQty(Marketfeed.AskQty4, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeAskQty5())
			{
				John.Text05 = FormatQty(Marketfeed.AskQty5, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeAskOrders1())
			{
				// Order counts are shown as plain integers, without lot conversion or grouping.
				John.Text06 = Marketfeed.AskOrders1.ToString();
			}

			if (Marketfeed.ShouldSerializeAskOrders2())
			{
				John.Text07 = Marketfeed.AskOrders2.ToString();
			}

			if (Marketfeed.ShouldSerializeAskOrders3())
			{
				John.Text08 = Marketfeed.AskOrders3.ToString();
			}

			if (Marketfeed.ShouldSerializeAskOrders4())
			{
				John.Text09 = Marketfeed.AskOrders4.ToString();
			}

			if (Marketfeed.ShouldSerializeAskOrders5())
			{
				John.Text10 = Marketfeed.AskOrders5.ToString();
			}

			if (Marketfeed.ShouldSerializeBidPrice1())
			{
				John.Text26 = FormatPrice(Marketfeed.BidPrice1, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeBidPrice2())
			{
				John.Text27 = FormatPrice(Marketfeed.BidPrice2, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeBidPrice3())
			{
				John.Text28 = FormatPrice(Marketfeed.BidPrice3, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeBidPrice4())
			{
				John.Text29 = FormatPrice(Marketfeed.BidPrice4, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeBidPrice5())
			{
				John.Text30 = FormatPrice(Marketfeed.BidPrice5, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeBidQty1())
			{
				John.Text16 = FormatQty(Marketfeed.BidQty1, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeBidQty2())
			{
				John.Text17 = FormatQty(Marketfeed.BidQty2, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeBidQty3())
			{
				John.Text18 = FormatQty(Marketfeed.BidQty3, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeBidQty4())
			{
				John.Text19 = FormatQty(Marketfeed.BidQty4, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeBidQty5())
			{
				John.Text20 = FormatQty(Marketfeed.BidQty5, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeBidOrders1())
			{
				John.Text21 = Marketfeed.BidOrders1.ToString();
			}

			if (Marketfeed.ShouldSerializeBidOrders2())
			{
				John.Text22 = Marketfeed.BidOrders2.ToString();
			}

			if (Marketfeed.ShouldSerializeBidOrders3())
			{
				John.Text23 = Marketfeed.BidOrders3.ToString();
			}

			if (Marketfeed.ShouldSerializeBidOrders4())
			{
				John.Text24 = Marketfeed.BidOrders4.ToString();
			}

			if (Marketfeed.ShouldSerializeBidOrders5())
			{
				John.Text25 = Marketfeed.BidOrders5.ToString();
			}

			if (Marketfeed.ShouldSerializeTotalBuyQty())
			{
				// Totals use grouping, so with a culture that groups by threes, 1234567 is shown
				// as 1,234,567.
				John.Text31 = FormatQty(Marketfeed.TotalBuyQty, John, "###,###,##0");
			}

			if (Marketfeed.ShouldSerializeTotalSellQty())
			{
				John.Text32 = FormatQty(Marketfeed.TotalSellQty, John, "###,###,##0");
			}

			if (Marketfeed.ShouldSerializeLtp())
			{
				// Raw01 keeps the last traded price in paisa for the net change and percentage
				// change below.
				John.Raw01 = Marketfeed.Ltp;
				John.Text33 = FormatPrice(Marketfeed.Ltp, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializeLtq())
			{
				John.Text34 = FormatQty(Marketfeed.Ltq, John, string.Empty);
			}

			if (Marketfeed.ShouldSerializeOpenPrice())
			{
				John.Text35 = FormatPrice(Marketfeed.OpenPrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeClosePrice())
			{
				John.Text39 = FormatPrice(Marketfeed.ClosePrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeDayHighPrice())
			{
				John.Raw02 = Marketfeed.DayHighPrice;
				John.Text36 = FormatPrice(Marketfeed.DayHighPrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeDayLowPrice())
			{
				John.Raw03 = Marketfeed.DayLowPrice;
				John.Text37 = FormatPrice(Marketfeed.DayLowPrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializePrevClose())
			{
				John.Raw04 = Marketfeed.PrevClose;
				John.Text38 = FormatPrice(Marketfeed.PrevClose, John.Scrip, false);
			}

			// Raw09 and Raw10 hold the 52-week high and low so they can be compared with the day's
			// high and low on later messages.
			if (Marketfeed.ShouldSerializeHigh52w())
			{
				John.Raw09 = Marketfeed.High52w;
				John.Text51 = FormatPrice(Marketfeed.High52w, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeLow52w())
			{
				John.Raw10 = Marketfeed.Low52w;
				John.Text52 = FormatPrice(Marketfeed.Low52w, John.Scrip, false);
			}

			// Recomputed when either side changes, using whichever values are stored in the Raw
			// fields. The marker stays hidden while no 52-week high is known (Raw09 is 0).
			// Otherwise it shows only when the day high exceeds the 52-week high, for example
			// 10500 against 10400.
			if (Marketfeed.ShouldSerializeHigh52w()
				|| Marketfeed.ShouldSerializeDayHighPrice())
			{
				if (John.Raw09 == 0)
				{
					John.Visibility1 = Visibility.Hidden;
				}
				else
				{
					John.Visibility1 = John.Raw02 > John.Raw09 
									? Visibility.Visible 
									: Visibility.Hidden;
				}
			}

			// Mirror of the high marker: hidden while Raw10 is 0, and shown only when the day low
			// falls below the 52-week low.
			if (Marketfeed.ShouldSerializeLow52w()
				|| Marketfeed.ShouldSerializeDayLowPrice())
			{
				if (John.Raw10 == 0)
				{
					John.Visibility2 = Visibility.Hidden;
				}
				else
				{
					John.Visibility2 = John.Raw03 < John.Raw10
									? Visibility.Visible
									: Visibility.Hidden;
				}
			}

			if (Marketfeed.ShouldSerializeIndClosePrice())
			{
				John.Text40 = FormatPrice(Marketfeed.IndClosePrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeAtp())
			{
				John.Raw05 = Marketfeed.Atp;
				John.Text41 = FormatPrice(Marketfeed.Atp, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeVolume())
			{
				John.Raw06 = Marketfeed.Volume;
				John.Text42 = Marketfeed.Volume.ToString("###,###,##0");
			}

			// Turnover is ATP in paisa times volume, passed to PriceConvertor.GetInLakhs. It is
			// recomputed when either input arrives, so the value stored earlier for the other
			// input is used.
			if (Marketfeed.ShouldSerializeVolume()
				|| Marketfeed.ShouldSerializeAtp())
			{
				John.Text43 = PriceConvertor.GetInLakhs(John.Raw05 * John.Raw06, John.Scrip).ToString("###,###,##0.00");
			}

			// Net change is LTP minus previous close, both taken from the Raw fields. It is
			// recomputed when either one arrives, and it is 0 when only one has been seen so far.
			if (Marketfeed.ShouldSerializeLtp() || Marketfeed.ShouldSerializePrevClose())
			{
				var netChange = PriceConvertor.ConvertPaisaToRupees(John.Raw01 - John.Raw04, John.Scrip);
				John.Text44 = FormatPrice(John.Raw01 - John.Raw04, John.Scrip, false);

				// Number is passed as the Old value. A result of 0 sets the normal row brush and
				// no icon, 1 sets the up brush and arrow, and -1 sets the down brush and arrow.
				John.Number = CompareValues(netChange, John.Number);
				if (John.Number == 0)
				{
					John.RowBrush = MarketWatchViewModel.getMarketWatchRowColor;
					John.Icon = null;
				}
				else if (John.Number == 1)
				{
					John.RowBrush = MarketWatchViewModel.getTrendUpColor;
					John.Icon = UFTConstants.UpArrowIcon;
				}
				else
				{
					John.RowBrush = MarketWatchViewModel.getTrendDownClr;
					John.Icon = UFTConstants.DownArrowIcon;
				}

				// Skipped while the previous close is unknown, to avoid dividing by zero. For
				// example, an LTP of 12000 with a previous close of 10000 gives 20.00.
				if (John.Raw04 != 0)
				{
					double percChange = (double)(John.Raw01 - John.Raw04) / John.Raw04 * 100.0;
					John.Text45 = UFT_Convertor.GetInPreci(percChange, 2).ToString("###,###,##0.00");
				}
			}

			if (Marketfeed.ShouldSerializeOi())
			{
				John.Raw07 = Marketfeed.Oi;
				John.Text46 = Marketfeed.Oi.ToString();
			}

			// Previous OI only feeds the OI change below and has no display text of its own.
			if (Marketfeed.ShouldSerializePrevOi())
			{
				John.Raw08 = Marketfeed.PrevOi;
			}

			if (Marketfeed.ShouldSerializeUpperCkt())
			{
				John.Text47 = FormatPrice(Marketfeed.UpperCkt, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeLowerCkt())
			{
				John.Text48 = FormatPrice(Marketfeed.LowerCkt, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeExcHighRange())
			{
				John.Text49 = FormatPrice(Marketfeed.ExcHighRange, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeExcLowRange())
			{
				John.Text50 = FormatPrice(Marketfeed.ExcLowRange, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeTotalOi())
			{
				John.Text54 = Marketfeed.TotalOi.ToString("###,###,##0");
			}

			// OI change as a percentage of previous OI, skipped while previous OI is 0. For
			// example, an OI of 1100 against a previous OI of 1000 gives 10.00.
			if (Marketfeed.ShouldSerializeOi() || Marketfeed.ShouldSerializePrevOi())
			{
				if (John.Raw08 != 0)
				{
					double percChange = (double)(John.Raw07 - John.Raw08) / John.Raw08 * 100.0;
					John.Text53 = UFT_Convertor.GetInPreci(percChange, 2).ToString("###,###,##0.00");
				}
			}

			if (Marketfeed.ShouldSerializeIssueCapital())
			{
				John.Text55 = UFT_Convertor.GetLongValue(Marketfeed.IssueCapital).ToString("###,###,##0");
			}

			if (Marketfeed.ShouldSerializeHigh52wDate())
			{
				John.Text56 = Marketfeed.High52wDate;
			}

			if (Marketfeed.ShouldSerializeLow52wDate())
			{
				John.Text57 = Marketfeed.Low52wDate;
			}

			if (Marketfeed.ShouldSerializeSetmntPrice())
			{
				John.Text58 = FormatPrice(Marketfeed.SetmntPrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeBrp())
			{
				John.Text59 = FormatPrice(Marketfeed.Brp, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeFaceValue())
			{
				John.Text60 = FormatPrice(Marketfeed.FaceValue, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeLtt())
			{
				// Time values are converted per exchange segment by
				// UFT_Convertor.GetTimeFromUnixTime.
				John.Text61 = UFT_Convertor.GetTimeFromUnixTime((ulong)Marketfeed.Ltt, Updates.ExchSeg);
			}

			if (Marketfeed.ShouldSerializeFeedTime())
			{
				John.Text62 = UFT_Convertor.GetTimeFromUnixTime((ulong)Marketfeed.FeedTime, Updates.ExchSeg);
			}

			if (Marketfeed.ShouldSerializeImbalQtyAtEqPrc())
			{
				John.Text63 = FormatQty(Marketfeed.ImbalQtyAtEqPrc, John, "###,###,##0");
			}

			if (Marketfeed.ShouldSerializeImbalQtyMktAtEqPrc())
			{
				John.Text64 = FormatQty(Marketfeed.ImbalQtyMktAtEqPrc, John, "###,###,##0");
			}

			if (Marketfeed.ShouldSerializeCloseRefPrc())
			{
				John.Text65 = FormatPrice(Marketfeed.CloseRefPrc, John.Scrip, false);
			}
		}

		/// <summary>
		/// Lighter version of UpdateFeedItem that only formats LTP, previous close, open, close,
		/// high, low and index close. It does not recompute net change, row colours or the 52-week
		/// markers. The stored Raw values still change, so the next full update uses them. Neither
		/// argument is null-checked.
		/// </summary>
		public static void UpdateFeedPrices(FeedWatchItem John, Scripdetails Updates)
		{
			var Marketfeed = Updates.Marketfeed;

			if (Marketfeed.ShouldSerializeLtp())
			{
				John.Raw01 = Marketfeed.Ltp;
				John.Text33 = FormatPrice(Marketfeed.Ltp, John.Scrip, true);
			}

			if (Marketfeed.ShouldSerializePrevClose())
			{
				John.Raw04 = Marketfeed.PrevClose;
				John.Text38 = FormatPrice(Marketfeed.PrevClose, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeOpenPrice())
			{
				John.Text35 = FormatPrice(Marketfeed.OpenPrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeClosePrice())
			{
				John.Text39 = FormatPrice(Marketfeed.ClosePrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeDayHighPrice())
			{
				John.Raw02 = Marketfeed.DayHighPrice;
				John.Text36 = FormatPrice(Marketfeed.DayHighPrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeDayLowPrice())
			{
				John.Raw03 = Marketfeed.DayLowPrice;
				John.Text37 = FormatPrice(Marketfeed.DayLowPrice, John.Scrip, false);
			}

			if (Marketfeed.ShouldSerializeIndClosePrice())
			{
				John.Text40 = FormatPrice(Marketfeed.IndClosePrice, John.Scrip, false);
			}
		}

		/// <summary>
		/// A null item or a zero quantity formats as 0. When IsMarked is true, the quantity is
		/// divided by the lot size with truncation, so 175 with a lot size of 50 shows as 3. An
		/// empty Format gives the plain ToString output.
		/// </summary>
		private static string FormatQty(long Qty, FeedWatchItem John, string Format)
		{
			long found = Qty;
			if (John == null || Qty == 0)
			{
				found = 0;
			}
			else if (John.IsMarked == true)
			{
				found = Qty / John.Scrip.LotSize;
			}

			if (!string.IsNullOrEmpty(Format))
			{ return found.ToString(Format); }
			else
			{ return found.ToString(); }
		}

		/// <summary>
		/// Formats a paisa value with the scrip's PreciPoints, using invariant culture. A null
		/// scrip or a zero value returns a fixed placeholder string. With UseOneDownTick, prices at
		/// or above the maximum for that precision return a second fixed string. The format comes
		/// from the UFTConstants.DecimalFormats table when PreciPoints indexes into it, and is
		/// built from a prefix and the precision otherwise.
		/// </summary>
		private static string FormatPrice(long Paisa, ScripData Scrip, bool UseOneDownTick)
		{
			// The conversion runs before the null check, so PriceConvertor sees the scrip as
			// passed, null included.
			double price = PriceConvertor.ConvertPaisaToRupees(Paisa, Scrip);

			if (Scrip == null || (Paisa == 0))
			{ return Localizer.cor(-184317514); }

			int Precision = Scrip.PreciPoints;

			double maxPrice = UFT_Helper.GetMaxPriceForPrecision(Precision);

			if (UseOneDownTick && (price >= maxPrice))
			{
				return Localizer.cor(-184321581);
			}

			string formatStr;
			if (Precision >= UFTConstants.DecimalFormats.Length)
			{
				formatStr = Localizer.cor(-184321555) + Precision;
			}
			else
			{
				formatStr = UFTConstants.DecimalFormats[Precision];
			}

			return price.ToString(formatStr, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
