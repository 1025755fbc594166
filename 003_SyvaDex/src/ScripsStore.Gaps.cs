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
	}
}
