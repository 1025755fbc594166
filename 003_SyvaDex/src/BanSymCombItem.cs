/*
 * Holds one summary row of the ban delta report. It keeps the key fields and per-row deltas of the
 * first position with a given segment, account, product and symbol, plus running totals that grow
 * as more such positions are added. Every change to the totals recomputes DeltaInc from them. Each
 * property raises change notification only when its value actually changes.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace SyvaDex
{
	public sealed class BanSymCombItem : ObservableObject
	{
		private string _strExchSeg;
		private string _strAcctId;
		private string _strProduct;
		private string _strSymbol;
		private double _dbContractDelta;
		private double _dbLongWcPosDelta;
		private double _dbShortWcPosDelta;
		private double _dbCfDelta;
		/// <summary>
		/// Starts as "red" and is replaced by DELTA_INCREASE or DELTA_DECREASE once UFT_UpdateDelta
		/// runs. An item made with the parameterless constructor keeps "red".
		/// </summary>
		private string _dbDeltaInc = "red";
		private SyreVex.ScripData _scripDataObj;
		private UFT_Stores.MarketWatchItem _mwItem;
		private double _dbTotCfDelta;
		private double _dbTotLongDelta;
		private double _dbTotShortDelta;
		private double _dbTotConDelta;
		public BanSymCombItem()
		{
		}

		public BanSymCombItem(UFT_Stores.PositionsItem positionsItem)
		{
			// Looks up the market-watch entry by segment and trading symbol. When none is found,
			// the scrip data stays null.
			if(mwItem == null)
			{
				mwItem = ScripsStore.GetByTradingSymbol(positionsItem.ExchSeg, positionsItem.TradingSymbol);
			}
			if(mwItem != null)
			{
				_scripDataObj = mwItem.ScripInfo;
			}
			ExchSeg = positionsItem.ExchSeg;
			AcctId = positionsItem.AcctId;
			Product = positionsItem.Product;
			SymbolName = positionsItem.SymbolName;
			ContractDelta = positionsItem.ContractDelta;
			LongWcPosDelta = positionsItem.LongWcPosDelta;
			ShortWcPosDelta = positionsItem.ShortWcPosDelta;
			CfDelta = positionsItem.CfDelta;
			// Totals start at this position's own values, so a single-row item already reports
			// correct totals. UFT_AddToSummaryDelta adds later rows on top, while the per-row
			// fields keep this first row's values.
			TotCfDelta = CfDelta;
			TotLongWcPosDelta = LongWcPosDelta;
			TotShortWcPosDelta = ShortWcPosDelta;
			TotConDelta = ContractDelta;
			UFT_UpdateDelta();
		}

		public string ExchSeg
		{
			get { return _strExchSeg; }
			set
			{
				if(string.Equals(_strExchSeg, value)) return;
				_strExchSeg = value;
				OnPropertyChanged(nameof(ExchSeg));
			}
		}

		public string Product
		{
			get { return _strProduct; }
			set
			{
				if(string.Equals(_strProduct, value)) return;
				_strProduct = value;
				OnPropertyChanged(nameof(Product));
			}
		}

		public string AcctId
		{
			get { return _strAcctId; }
			set
			{
				if(string.Equals(_strAcctId, value)) return;
				_strAcctId = value;
				OnPropertyChanged(nameof(AcctId));
			}
		}

		public string SymbolName
		{
			get { return _strSymbol; }
			set
			{
				if(string.Equals(_strSymbol, value)) return;
				_strSymbol = value;
				OnPropertyChanged(nameof(SymbolName));
			}
		}

		public double ContractDelta
		{
			get { return _dbContractDelta; }
			set
			{
				if(_dbContractDelta == value)
					return;
				_dbContractDelta = value;
				OnPropertyChanged(nameof(ContractDelta));
			}
		}
		
		public double LongWcPosDelta
		{
			get { return _dbLongWcPosDelta; }
			set
			{
				if(_dbLongWcPosDelta == value)
					return;
				_dbLongWcPosDelta = value;
				OnPropertyChanged(nameof(LongWcPosDelta));
			}
		}
		
		public double ShortWcPosDelta
		{
			get { return _dbShortWcPosDelta; }
			set
			{
				if(_dbShortWcPosDelta == value)
					return;
				_dbShortWcPosDelta = value;
				OnPropertyChanged(nameof(ShortWcPosDelta));
			}
		}

		public double CfDelta
		{
			get { return _dbCfDelta; }
			set
			{
				if(_dbCfDelta == value)
					return;
				_dbCfDelta = value;
				OnPropertyChanged(nameof(CfDelta));
			}
		}

		public string DeltaInc
		{
			get { return _dbDeltaInc; }
			set
			{
				if(string.Equals(_dbDeltaInc, value)) return;
				_dbDeltaInc = value;
				OnPropertyChanged(nameof(DeltaInc));
			}
		}

		public UFT_Stores.MarketWatchItem mwItem
		{
			get { return _mwItem; }
			set
			{
				if(Equals(_mwItem, value)) return;
				_mwItem = value;
				OnPropertyChanged(nameof(mwItem));
			}
		}

		public double TotCfDelta
		{
			get { return _dbTotCfDelta; }
			set
			{
				if(_dbTotCfDelta == value)
					return;
				_dbTotCfDelta = value;
				OnPropertyChanged(nameof(TotCfDelta));
			}
		}

		public double TotLongWcPosDelta
		{
			get { return _dbTotLongDelta; }
			set
			{
				if(_dbTotLongDelta == value)
					return;
				_dbTotLongDelta = value;
				OnPropertyChanged(nameof(TotLongWcPosDelta));
			}
		}
		
		public double TotShortWcPosDelta
		{
			get { return _dbTotShortDelta; }
			set
			{
				if(_dbTotShortDelta == value)
					return;
				_dbTotShortDelta = value;
				OnPropertyChanged(nameof(TotShortWcPosDelta));
			}
		}
		
		public double TotConDelta
		{
			get { return _dbTotConDelta; }
			set
			{
				if(_dbTotConDelta == value)
					return;
				_dbTotConDelta = value;
				OnPropertyChanged(nameof(TotConDelta));
			}
		}

		/// <summary>
		/// Adds the other item's per-row values, not its totals, which matches
		/// HandleBanDeltaResponse passing a freshly built single-row item. For example, TotCfDelta
		/// 10 plus an item with CfDelta -4 gives 6.
		/// </summary>
		public void UFT_AddToSummaryDelta(BanSymCombItem item)
		{
			TotCfDelta += item.CfDelta;
			TotLongWcPosDelta += item.LongWcPosDelta;
			TotShortWcPosDelta += item.ShortWcPosDelta;
			TotConDelta += item.ContractDelta;

			UFT_UpdateDelta();
		}

		/// <summary>
		/// Reports DELTA_INCREASE when UFT_GetDeltaInc classes either the long or the short total
		/// against TotCfDelta as an increase. Otherwise it reports DELTA_DECREASE.
		/// </summary>
		private void UFT_UpdateDelta()
		{
			string longDirection = UFT_Stores.PositionsItem.UFT_GetDeltaInc(TotLongWcPosDelta, TotCfDelta);
			string shortDirection = UFT_Stores.PositionsItem.UFT_GetDeltaInc(TotShortWcPosDelta, TotCfDelta);

			DeltaInc = longDirection == UFTConstants.DELTA_INCREASE || shortDirection == UFTConstants.DELTA_INCREASE
				? UFTConstants.DELTA_INCREASE : UFTConstants.DELTA_DECREASE;
		}
	}
}
