/*
 * Keeps the in-memory trade book. Snapshot and live trades are keyed by order number plus fill id
 * and turned into FillBookItem objects. Each item is held in three places: TradeMap for lookup,
 * the displayed TradesList, and OrderFills, which groups fills per order. Fill broadcasts only
 * change items already in TradeMap. A dispatcher timer pushes list changes on every tick, and
 * after loading, the list is sorted by order number and the app status decides which progress step
 * is reported.
 */
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using SyreVex;
using static MilaBex.NorenConstants;

namespace SyvaDex.UFT_Stores;

internal sealed partial class TradesStore
{
	/// <summary>
	/// Created in StartRefreshTimer; it ticks every 300 ms, or every 1500 ms in slow-refresh mode.
	/// </summary>
	private DispatcherTimer refreshTimer;

	/// <summary>
	/// The key is "ordernum-fillid", with the fill id left empty when absent, so order 1234 gives
	/// "1234-" or "1234-7".
	/// </summary>
	public static Dictionary<string, FillBookItem> TradeMap;

	private static NorenCollection<FillBookItem> tradesList;

	/// <summary>
	/// Within one order's list, AddOrderFill keeps fill ids unique.
	/// </summary>
	public static Dictionary<string, List<FillBookItem>> OrderFills;

	public static int TradeCount;
	/// <summary>Number of the latest trade recovery request; each request takes the next one
	/// and hands it to the trade batch processor.</summary>
	public static int TradeRecoveryReqNo;

	public static bool NotifyNewTrades;

	/// <summary>The trade book shows the price-T column (set at login from the user's role).</summary>
	public static bool AddPriceTField;

	/// <summary>
	/// The collections are static, so constructing another store replaces the contents built by an
	/// earlier one.
	/// </summary>
	public TradesStore()
	{
		TradeMap = new Dictionary<string, FillBookItem>();
		TradesList = new NorenCollection<FillBookItem>();
		OrderFills = new Dictionary<string, List<FillBookItem>>();
	}

	public static NorenCollection<FillBookItem> TradesList
	{
		get
		{
			return tradesList;
		}
		set
		{
			tradesList = value;
		}
	}

	/// <summary>
	/// Each call creates, subscribes and starts another timer.
	/// </summary>
	internal void StartRefreshTimer()
	{
		refreshTimer = new DispatcherTimer();
		refreshTimer.Tick += OnRefreshTimerTick;
		if (UFTConfig.SlowRefresh)
		{
			refreshTimer.Interval = TimeSpan.FromMilliseconds(1500.0);
		}
		else
		{
			refreshTimer.Interval = TimeSpan.FromMilliseconds(300.0);
		}
		refreshTimer.Start();
	}

	private void OnRefreshTimerTick(object? sender, EventArgs e)
	{
		TradesList.Update(bForce: false);
	}

	internal void OnTradeUpdate(SafBroadcastParams trade, bool isLive)
	{
		// Trades for exchange segments the user has not enabled are dropped before any collection
		// is touched.
		if (!NorenStores.userData.IsExchSegEnabled(trade.ExchSeg))
		{
			return;
		}
		string text = $"{trade.NorenOrdNum}-{((trade.ShouldSerializeFillId() && !string.IsNullOrEmpty(trade.FillId)) ? trade.FillId : "")}";
		if (TradeMap.TryGetValue(text, out var value))
		{
			// A null entry stored under a key stops all further updates for that key.
			if (value == null)
			{
				return;
			}
			UFTClassParser.Convert(value, trade, isLive);
			UFT_Helper.LogFillUpdate(value, false);
		}
		else
		{
			value = new FillBookItem();
			UFTClassParser.Convert(value, trade, isLive);
			// A new trade goes into the list and the map before AddOrderFill indexes it; only live
			// trades reach the ticker bar, and only while NotifyNewTrades is set.
			TradesList.AddNext(value);
			TradeMap.Add(text, value);
			UFT_Helper.LogFillUpdate(value, true);
			if (isLive && NotifyNewTrades)
			{
				NorenStores.traderTickerBarViewModel?.GotNewFillInfo(value);
			}
		}
		AddOrderFill(value);
	}

	internal void LoadTrades(IReadOnlyList<SafBroadcastParams>? trades, int count)
	{
		if (trades == null)
		{
			return;
		}
		// The recon response count grows by count before processing, and count must not exceed
		// trades.Count.
		NorenStores.reconHelper.ResponseCount += count;
		for (int i = 0; i < count; i++)
		{
			OnTradeUpdate(trades[i], isLive: false);
		}
	}

	internal void OnTradeUpdates(IReadOnlyList<SafBroadcastParams>? trades, int count)
	{
		if (trades == null)
		{
			return;
		}
		for (int i = 0; i < count; i++)
		{
			OnTradeUpdate(trades[i], isLive: true);
		}
	}

	internal void OnFillUpdates(IReadOnlyList<FillBroadcastParams>? fills, int count)
	{
		if (fills == null)
		{
			return;
		}
		for (int i = 0; i < count; i++)
		{
			FillBroadcastParams fillBroadcastParams = fills[i];
			// For the CNT client account, the handler always sees the fill, but the book takes it
			// by privilege: brokers and superusers take every fill, branch heads take their
			// broker's, region heads their region's, and regular users their own. Other privileges
			// take none, while fills for other accounts always go through.
			if (fillBroadcastParams.AcctId == CNTOrdersStore.GetClientId())
			{
				NorenStores.NorenUFT_Handler.OnGetCNTTradeUpdate(fillBroadcastParams, null);
				switch (NorenStores.userData.UserPrivilege)
				{
				case UserPrev.Broker:
				case UserPrev.SuperUser:
					NorenStores.tradeStore.UpdateFill(fillBroadcastParams);
					break;
				case UserPrev.BranchHead:
					if (fillBroadcastParams.BrokerId == NorenStores.userData.get_LoggedInBroker())
					{
						NorenStores.tradeStore.UpdateFill(fillBroadcastParams);
					}
					break;
				case UserPrev.RegionHead:
					if (fillBroadcastParams.Region == NorenStores.userData.Region)
					{
						NorenStores.tradeStore.UpdateFill(fillBroadcastParams);
					}
					break;
				case UserPrev.RegularUser:
					if (fillBroadcastParams.UserId == NorenStores.userData.LoggedInUser)
					{
						NorenStores.tradeStore.UpdateFill(fillBroadcastParams);
					}
					break;
				}
			}
			else
			{
				NorenStores.tradeStore.UpdateFill(fillBroadcastParams);
			}
		}
	}

	public void OnTradesLoaded(byte[]? data)
	{
		// The sort runs only when the fill book view has a list; Ready status then reports the
		// progress step and returns, and Active status clears the sub-status.
		if (NorenStores.fillsBookViewModel.FillBookList != null)
		{
			UFT_Helper.ShowLogMessage($"{"Trades point: "}{NorenStores.fillsBookViewModel.FillBookList.Count}", string.Empty, LogMsgType.Info);
			SortTrades();
		}
		if (NorenStores.AppStatus == AppStatus.Ready)
		{
			NorenStores.loginHelper.ProgressDisplay("BrokerCTS");
			return;
		}
		if (NorenStores.AppStatus == AppStatus.Active)
		{
			NorenStores.reconHelper.RemoveSubStatus("BrokerCTS");
		}
	}

	public void AddOrderFill(FillBookItem? fill)
	{
		// The first fill for an order creates its list; a repeat with the same FillId is ignored.
		if (OrderFills.TryGetValue(fill.OrderNumber, out var value))
		{
			if (!value.Any((FillBookItem item) => item.FillId == fill.FillId))
			{
				value.Add(fill);
			}
		}
		else
		{
			value = new List<FillBookItem>();
			value.Add(fill);
			OrderFills.Add(fill.OrderNumber, value);
		}
	}

	public void UpdateFill(FillBroadcastParams? fill)
	{
		if (fill == null)
		{
			return;
		}
		string text = $"{fill.NorenOrdNum}-{((fill.ShouldSerializeFillId() && !string.IsNullOrEmpty(fill.FillId)) ? fill.FillId : "")}";
		// Unknown keys are ignored, so a fill broadcast never creates a trade.
		if (TradeMap.TryGetValue(text, out var value) && value != null)
		{
			UFTClassParser.Convert(value, fill);
			UFT_Helper.LogFillUpdate(value, false);
		}
	}

	/// <summary>
	/// Sorts off the UI thread, then swaps the contents on the dispatcher; if sorting throws, the
	/// trade list is left as it is.
	/// </summary>
	public async static void SortTrades()
	{
		List<FillBookItem> list = null;
		await Task.Run(delegate
		{
			try
			{
				list = TradesList.OrderBy((FillBookItem item) => item.OrderNumber).ToList();
			}
			catch (Exception)
			{
				UFT_Helper.ShowLogMessage("Trades point: DataBaseUpdateThread -> TradesList is null", string.Empty, LogMsgType.Debug);
			}
		});
		// The list is still null when the sort threw, and the visible list is left unchanged.
		if (list == null)
		{
			return;
		}
		await Task.Run(delegate
		{
			// The clear and the refill run inside one dispatcher call, after the sorted copy is
			// complete.
			Application.Current.Dispatcher.Invoke(delegate
			{
				TradesList.Clear();
				TradesList.AddRange(list.AsEnumerable());
			});
		});
	}

	public void UpdateBasketLink(BluLinkOrdnum? link, bool isUnlink)
	{
		// Every fill of the linked order is updated. SubLineOrdId is set only when the new id is
		// non-zero and cleared only when OrgSubLineOrderId is non-zero.
		if (OrderFills.TryGetValue(link.NorenOrdNum.ToString(), out var value) && value != null)
		{
			foreach (FillBookItem item in value)
			{
				if (!isUnlink)
				{
					item.BasketOrdId = link.BasketOrderId.ToString();
					item.LineOrdId = link.LineOrderId.ToString();
					if (link.SubLineOrderId != 0L)
					{
						item.SubLineOrdId = link.SubLineOrderId.ToString();
					}
					item.IsBasketOrder = true;
				}
				else
				{
					item.BasketOrdId = "";
					item.LineOrdId = "";
					if (link.OrgSubLineOrderId != 0L)
					{
						item.SubLineOrdId = "";
					}
					item.IsBasketOrder = false;
				}
			}
		}
	}
}
