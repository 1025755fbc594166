/*
 * Holds one row of a risk view: for a position it derives a delta, a futures-equivalent quantity,
 * that quantity's value at the previous close, and that value divided by ten million. It also
 * carries gross long, gross short and net figures, each with a breach text. Every setter raises a
 * change notification only when the value actually differs. The three exposure setters compare the
 * new figure with the shared limits, swap the matching breach text, and re-arm the matching alert
 * flag when the figure is back within its limit. Recalculate reads the assigned Position, so
 * Position must be set before it is called.
 */
using System;
using SyvaDex.UFT_Stores;
namespace SyvaDex.UFT_Windows.Risk_Red.ViewModel
{
    public sealed partial class PLMItem : ObservableObject
	{
		private double delta;

		private double futEqQty;

		private double value;

		private double valueInCr;

		private string undIndex;

		private double prevClose;

		private string breachNet;

		private string breachGrossLong;

		private string breachGrossShort;
		private PositionsItem position;
		/// <summary>
		/// The alert flags start armed; within this class they are only ever set back to true, when
		/// the matching figure changes to a value at or below its limit.
		/// </summary>
		public bool GrossShortAlertArmed = true;
		public bool GrossLongAlertArmed = true;
		public bool NetAlertArmed = true;

		private double grossLong;

		private double grossShort;

		private double net;

		public PLMItem(PositionsItem position = null)
		{
			// All three breach texts start in the within-limit form, built from the same pieces
			// the setters use in their else branches, with the current limit level embedded.
			breachNet = $"{ObfuscatedStrings.Get(-184048113)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
			breachGrossLong = $"{ObfuscatedStrings.Get(-184048113)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
			breachGrossShort = $"{ObfuscatedStrings.Get(-184048113)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
			// Position stays null when no argument is given, and Recalculate cannot run until
			// Position is assigned.
			if (position != null)
			{
				Position = position;
			}

		}

		public double Delta
		{
			get
			{
				return delta;
			}
			set
			{
				if (delta != value)
				{
					delta = value;
					OnPropertyChanged(nameof(Delta));
				}
			}
		}

		public double FutEqQty
		{
			get
			{
				return futEqQty;
			}
			set
			{
				if (futEqQty != value)
				{
					futEqQty = value;
					OnPropertyChanged(nameof(FutEqQty));
				}
			}
		}

		public double Value
		{
			get
			{
				return this.value;
			}
			set
			{
				if (this.value != value)
				{
					this.value = value;
					OnPropertyChanged(nameof(Value));
				}
			}
		}

		public double ValueinCR
		{
			get
			{
				return valueInCr;
			}
			set
			{
				if (valueInCr != value)
				{
					valueInCr = value;
					OnPropertyChanged(nameof(ValueinCR));
				}
			}
		}

		public string UndIndex
		{
			get
			{
				return undIndex;
			}
			set
			{
				if (!string.Equals(undIndex, value, StringComparison.Ordinal))
				{
					undIndex = value;
					OnPropertyChanged(nameof(UndIndex));
				}
			}
		}

		public double Prev_Close
		{
			get
			{
				return prevClose;
			}
			set
			{
				if (prevClose != value)
				{
					prevClose = value;
					OnPropertyChanged(nameof(Prev_Close));
				}
			}
		}

		public string BreachNet
		{
			get
			{
				return breachNet;
			}
			set
			{
				if (!string.Equals(breachNet, value, StringComparison.Ordinal))
				{
					breachNet = value;
					OnPropertyChanged(nameof(BreachNet));
				}
			}
		}

		public string BreachGrossLong
		{
			get
			{
				return breachGrossLong;
			}
			set
			{
				if (!string.Equals(breachGrossLong, value, StringComparison.Ordinal))
				{
					breachGrossLong = value;
					OnPropertyChanged(nameof(BreachGrossLong));
				}
			}
		}

		public string BreachGrossShort
		{
			get
			{
				return breachGrossShort;
			}
			set
			{
				if (!string.Equals(breachGrossShort, value, StringComparison.Ordinal))
				{
					breachGrossShort = value;
					OnPropertyChanged(nameof(BreachGrossShort));
				}
			}
		}

		public PositionsItem Position
		{
			get
			{
				return position;
			}
			set
			{
				// object.Equals treats two nulls as equal and otherwise uses PositionsItem's
				// Equals, so assigning an equal item raises no notification.
				if (!object.Equals(position, value))
				{
					position = value;
					OnPropertyChanged(nameof(Position));
				}
			}
		}

		public double GrossLong
		{
			get
			{
				return grossLong;
			}
			set
			{
				if (grossLong != value)
				{
					grossLong = value;
					OnPropertyChanged(nameof(GrossLong));
					// A second property name is announced alongside GrossLong, so a dependent
					// binding refreshes too.
					OnPropertyChanged(ObfuscatedStrings.Get(-184337714));
					// The comparison is strict: a figure exactly equal to GrossLongLimit counts as
					// within the limit, re-arms the alert and gets the normal text. The limit
					// level is read again only when the figure changes.
					if (GrossLong > NorenStores.RiskLimits.GrossLongLimit)
					{
						BreachGrossLong = $"{ObfuscatedStrings.Get(-184048102)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
					}
					else
					{
						GrossLongAlertArmed = true;
						BreachGrossLong = $"{ObfuscatedStrings.Get(-184048113)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
					}
				}
			}
		}

		public double GrossShort
		{
			get
			{
				return grossShort;
			}
			set
			{
				if (grossShort != value)
				{
					grossShort = value;
					OnPropertyChanged(nameof(GrossShort));
					OnPropertyChanged(ObfuscatedStrings.Get(-184337696));
					// Same rule as GrossLong: exceeding GrossShortLimit gives the breach text, and
					// anything at or below it re-arms the alert.
					if (GrossShort > NorenStores.RiskLimits.GrossShortLimit)
					{
						BreachGrossShort = $"{ObfuscatedStrings.Get(-184048102)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
					}
					else
					{
						GrossShortAlertArmed = true;
						BreachGrossShort = $"{ObfuscatedStrings.Get(-184048113)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
					}
				}
			}
		}

		public double Net
		{
			get
			{
				return net;
			}
			set
			{
				if (net != value)
				{
					net = value;
					OnPropertyChanged(nameof(Net));
					OnPropertyChanged(ObfuscatedStrings.Get(-184333408));
					// Same rule against NetLimit; a negative net is always at or below a
					// non-negative limit.
					if (Net > NorenStores.RiskLimits.NetLimit)
					{
						BreachNet = $"{ObfuscatedStrings.Get(-184048102)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
					}
					else
					{
						NetAlertArmed = true;
						BreachNet = $"{ObfuscatedStrings.Get(-184048113)}{NorenStores.RiskSettings.GetLimitLevel()}{ObfuscatedStrings.Get(-184298470)}";
					}
				}
			}
		}

		public void Recalculate()
		{
			// When the position has no market-watch entry, Delta keeps its previous value
			// (initially zero), and the figures below are derived from that.
			if (Position.mwItem != null)
			{
				// Positions whose option type differs from one fixed value take the live delta
				// from the scrip store by exchange segment and token; the matching type uses a
				// delta of 1.
				if (Position.OptionType != ObfuscatedStrings.Get(-184473617))
				{
					MarketWatchItem marketWatchItem = ScripsStore.GetByToken(Position.ExchSeg, Position.Token);
					Delta = marketWatchItem.Delta;
				}
				else
				{
					Delta = 1.0;
				}
			}
			Prev_Close = Position.Prev_Close;
			// Each line reads the property set just before it. Example: Delta 0.5, NetQty 100 and
			// Prev_Close 200 give FutEqQty 50, Value 10000 and ValueinCR 0.001.
			FutEqQty = Delta * Position.NetQty;
			Value = FutEqQty * Prev_Close;
			ValueinCR = Value / 10000000.0;
		}
	}
}
