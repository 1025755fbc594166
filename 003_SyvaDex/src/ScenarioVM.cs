using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using static SyreVex.GeneralConvertor;
using static SyvaDex.UFT_Helper;
using static MilaBex.NorenConstants;
using static MilaBex.ReqBroker;
using DevExpress.Xpf.Ribbon;
using OmsProtos;
using SyvaDex.UFT_Stores;
using SyvaDex.UFT_Stores.Data.Model;

namespace SyvaDex
{
	public sealed class ScenarioVM : BaseWinViewModel
	{
		/// <summary>
		/// Scenario : reference to the open window instance
		/// </summary>
		private ScenarioWin scenWin;
		public System.Windows.Threading.DispatcherTimer dlrTimer;
		public System.Windows.Threading.DispatcherTimer pnlTimer;	// Scenario : timer for profit and loss calculation
		private long reqId;								// Scenarios : request id auto increment value
		private bool _bsub;								// Scenarios : flag for subscribtion
		private RelayCommand _cmdBtnAll;				// Scenarios : bindable command to get all positions
		private RelayCommand _cmdBtnApply;				// Scenarios : bindable command to apply scenarios
		private int _limitCount;						// Scenarios : item counts
		private RiskViewItems _prevSelectedItem;		// Scenarios : previously seleted risk view item
		private DateTime _expdate;						// Scenarios : Expire date bindings
		private ObservableCollectionCore<ScenPosItem> _positionsList;    // Scenario data
		private ObservableCollectionCore<ScenPosItem> _dlrPositionsList;    // Scenario data
		private Dictionary<string, ScenPosItem> scenPosDict;		// Scenario data position list
		private ScenPosItem _selectedPosItem;			// Scenario data last selected position
		public bool isDealer;							// Scenario data : logged in user is a dealer or owner
		private double _custVolatility;					// Scenario data : bindable variable for % volatility change
		public System.Windows.Threading.DispatcherTimer dlrPosTimer;// Scenario data : timer for dlr pos change
		public bool bDlrSubscribed;						// Scenario data : flag for subscribtion (dealer positions)
		private UInt64 lastUpdateTime;					// Scenario data : update time for the sbscribtion
		public Dictionary<string, ScenPosItem> DlrPositions;  // Scenario data : dealer position collection
		public string EntityValue;						// Scenario data : entity value for identifying the postion type single entity (or) owner clients (or) dealers
		private EntityType _currentEntityType;			// Scenario data : entity type
		private static bool firstPosLoad;				// Scenario data : first time loading position
		public RiskViewItems selectedLimit;				// Scenario data : bindable current entity
		private ScenPosItem lastSelectedPos = new ScenPosItem(null);  	// Scenarios : position selected before reloading
		private bool _bEnblGetPosBtn = true;			// Scenario : bindable flag enabling the all button
		private string _positionsHeader = NorenStores.getAllocHandle(8, 8) + "|POSOWN|";    // Scenario data : owner clients ( for Dealer atleast)positions header
		private string lastExchSegs = string.Empty;		// Scenario data : exchange segments of the last dealer request
		private bool firstDlrLoad = true;				// Scenario data : flag for the first dealer load completion
		private string filterColumn = string.Empty;		// Scenario data : grid column used for the entity filter

		public ScenarioVM()
		{
			scenPosDict = new Dictionary<string, ScenPosItem>();
			DlrPositionsList = new ObservableCollectionCore<ScenPosItem>();
			PositionsList = new ObservableCollectionCore<ScenPosItem>();
			DlrPositions = new Dictionary<string, ScenPosItem>();
			dlrTimer = new System.Windows.Threading.DispatcherTimer();
			pnlTimer = new System.Windows.Threading.DispatcherTimer();

			Expdate = DateTime.Today;
			cmdBtnAll = new RelayCommand(btnAll_Click);
			cmdBtnApply = new RelayCommand(btnApply_Click);
			if (NorenStores.userData.UserPrivilege == UserPrev.Dealer || NorenStores.userData.UserPrivilege == UserPrev.OWNER)
			{
				isDealer = true;
			}
			pnlTimer.Interval = TimeSpan.FromMilliseconds(1500);
			pnlTimer.Tick += CalculateProfitLossEntity;
		}

		/// <summary>
		/// Scenario : save or load layout block changes
		/// </summary>
		public bool bsub
		{
			get => _bsub;
			set
			{
				if (_bsub == value)
					return;
				_bsub = value;
				OnPropertyChanged(nameof(bsub));
			}
		}

		/// <summary>
		/// Scenario : bindable command to all button
		/// </summary>
		public RelayCommand cmdBtnAll
		{
			get => _cmdBtnAll;
			set
			{
				if (Equals(_cmdBtnAll, value))
					return;
				_cmdBtnAll = value;
				OnPropertyChanged(nameof(cmdBtnAll));
			}
		}

		/// <summary>
		/// Scenario : bindable command to apply button
		/// </summary>
		public RelayCommand cmdBtnApply
		{
			get => _cmdBtnApply;
			set
			{
				if (Equals(_cmdBtnApply, value))
					return;
				_cmdBtnApply = value;
				OnPropertyChanged(nameof(cmdBtnApply));
			}
		}

		/// <summary>
		/// Scenario : positions total items
		/// </summary>
		public int LimitCount
		{
			get => _limitCount;
			set
			{
				if (_limitCount == value)
					return;
				_limitCount = value;
				OnPropertyChanged(nameof(LimitCount));
			}
		}

		/// <summary>
		/// Scenario : fixed (previous) selected entity item
		/// </summary>
		public RiskViewItems prevSelectedItem
		{
			get => _prevSelectedItem;
			set
			{
				if (Equals(_prevSelectedItem, value))
					return;
				_prevSelectedItem = value;
				OnPropertyChanged(nameof(prevSelectedItem));
			}
		}

		/// <summary>
		///  Scenario : previous dated 
		/// </summary>
		public System.DateTime Expdate
		{
			get => _expdate;
			set
			{
				if (DateTime.Equals(_expdate, value))
					return;
				_expdate = value;
				OnPropertyChanged(nameof(Expdate));
			}
		}

		/// <summary>
		/// Scenario : bindable flag for all button press and changing the position entity type
		/// </summary>
		public bool bEnblGetPosBtn
		{
			get => _bEnblGetPosBtn; set
			{
				if (_bEnblGetPosBtn == value)
					return;
				_bEnblGetPosBtn = value;
				OnPropertyChanged(nameof(bEnblGetPosBtn));
			}
		}

		/// <summary>
		/// Scenario : selecting risk view type (used for bool item source)
		/// </summary>
		public NorenCollection<RiskViewItems> ViewLimitsList => NorenStores.obavvaStore.oLimitsList;

		/// <summary>
		/// Scenario : (used for item source bindings)
		/// </summary>
		public ObservableCollectionCore<ScenPosItem> PositionsList
		{
			get => _positionsList;
			set
			{
				if (Equals(_positionsList, value))
					return;
				_positionsList = value;
				OnPropertyChanged(nameof(PositionsList));
			}
		}

		/// <summary>
		/// Scenario : (used for item source) (used temporarily to hold last queried items while load/save)
		/// </summary>
		public ObservableCollectionCore<ScenPosItem> DlrPositionsList
		{
			get => _dlrPositionsList;
			set
			{
				if (Equals(_dlrPositionsList, value))
					return;
				_dlrPositionsList = value;
				OnPropertyChanged(nameof(DlrPositionsList));
			}
		}

		/// <summary>
		/// Scenario : Selected position item (used for item source)
		/// </summary>
		public ScenPosItem SelectedPosItem
		{
			get => _selectedPosItem;
			set
			{

				if (Equals(_selectedPosItem, value))
					return;
				_selectedPosItem = value;
				OnPropertyChanged(nameof(SelectedPosItem));
			}
		}

		/// <summary>
		///  Scenario : Custom volatility exposre
		/// </summary>
		public double custVolatility
		{
			get => _custVolatility;
			set
			{
				if (_custVolatility == value)
					return;
				_custVolatility = value;
				OnPropertyChanged(nameof(custVolatility));
			}
		}

		/// <summary>
		/// Scenario : fixed positions item header part 1
		/// </summary>
		public string PositionsHeader
		{
			get => _positionsHeader;
			set
			{
				if (string.Equals(_positionsHeader, value, StringComparison.Ordinal))
					return;
				_positionsHeader = value;
				OnPropertyChanged(nameof(PositionsHeader));
			}
		}

		/// <summary>
		/// Scenario : Current selected entity type
		/// </summary>
		public EntityType CurrentEntityType
		{
			get => _currentEntityType;
			set
			{
				if (_currentEntityType == value)
					return;
				_currentEntityType = value;
				OnPropertyChanged(nameof(CurrentEntityType));
			}
		}

		/// <summary>
		/// Scenario data. Summary : selected entity
		/// </summary>
		public RiskViewItems SelectedLimit
		{
			get => selectedLimit;
			set
			{
				if (Equals(selectedLimit, value))
					return;

				// Selection changes are ignored while the window is closed or auto-hidden, so no
				// request goes out for a hidden view.
				if (scenWin is not null && (scenWin?.DockItemState == DockItemState.Closed || scenWin?.DockItemState == DockItemState.AutoHidden))
					return;

				selectedLimit = value;
				OnPropertyChanged(nameof(SelectedLimit));
				if (selectedLimit is null)
					return;

				if (!string.IsNullOrEmpty(selectedLimit.Entity))
				{
					if (isDealer)
					{
						Dealerroutings(nameof(PositionsItem.AcctId), selectedLimit.Entity, true);
						PositionsHeader = "Dealer:  " + selectedLimit.Entity + "        User Acct :   " + selectedLimit.AccountName + "  :  position";
					}
					else
					{
						if (string.IsNullOrEmpty(SelectedLimit.Entity))
							Dealerroutings(nameof(PositionsItem.AcctId), string.Empty, true);
						else
							Dealerroutings(nameof(PositionsItem.AcctId), SelectedLimit.Entity, true);

						// Bumping reqId before sending makes replies to any earlier request stale.
						reqId++;
						SendGetPositionsInt(Riskviewresponse, SelectedLimit.Entity, false, NorenStores.getAllocHandle(8, 8), reqId.ToString(), null, null);
					}
				}
			}
		}

		/// <summary>
		/// Scenario : keeps the reference to the window instance
		/// </summary>
		/// <param name="view"></param>
		public void SelctdEntity(ScenarioWin view)
		{
			scenWin = view;
		}

		/// <summary>
		///Scenario : calculate profit & loss only for selected entity items
		/// </summary>
		/// <param name="view"></param>
		/// <param name="e"></param>
		public void CalculateProfitLossEntity(System.Object view, EventArgs e)
		{
			if (SelectedLimit is null)
				return;

			SelectedLimit.MtoM = 0;
			SelectedLimit.MtoM_DWN2 = 0;
			SelectedLimit.MtoM_DWN4 = 0;
			SelectedLimit.MtoM_DWN6 = 0;
			SelectedLimit.MtoM_DWN8 = 0;
			SelectedLimit.MtoM_DWN10 = 0;
			SelectedLimit.MtoM_UP2 = 0;
			SelectedLimit.MtoM_UP4 = 0;
			SelectedLimit.MtoM_UP6 = 0;
			SelectedLimit.MtoM_UP8 = 0;
			SelectedLimit.MtoM_UP10 = 0;
			// The totals are built only from rows visible under the grid's current filter. Every
			// total is reset to zero before each 1.5-second tick.
			foreach (ScenPosItem item in scenWin.viewPositionsList.VisibleItems)
			{
				item.OnPriceChanged(item.Position);
				SelectedLimit.MtoM += item.MtoM;
				SelectedLimit.MtoM_DWN2 += item.MtoM_DWN2;
				SelectedLimit.MtoM_DWN4 += item.MtoM_DWN4;
				SelectedLimit.MtoM_DWN6 += item.MtoM_DWN6;
				SelectedLimit.MtoM_DWN8 += item.MtoM_DWN8;
				SelectedLimit.MtoM_DWN10 += item.MtoM_DWN10;
				SelectedLimit.MtoM_UP2 += item.MtoM_UP2;
				SelectedLimit.MtoM_UP4 += item.MtoM_UP4;
				SelectedLimit.MtoM_UP6 += item.MtoM_UP6;
				SelectedLimit.MtoM_UP8 += item.MtoM_UP8;
				SelectedLimit.MtoM_UP10 += item.MtoM_UP10;
			}
		}

		/// <summary>
		/// Scenario : subscribtion for loading and saving layout
		/// </summary>
		/// <param name="v"></param>
		public void bExecutePostionsSubscribtion(bool v)
		{
			if (v == true)
			{
				if (NorenStores.obavvaStore.VMList.Count == 0)
				{
					NorenStores.obavvaStore.RequestRiskLimits();
					NorenStores.obavvaStore.SendLimitRequest();
				}
			}
			else
			{
				if (isDealer)
				{
					NorenStores.obavvaStore.m_ScenUpdateReceived = true;
					GetAllthePosDlrs();
				}
				else
				{
					// This branch runs only for non-dealers, and only when an entity is selected.
					// The current selection is saved so Scenloaded can refocus it.
					if (SelectedLimit is not null && !isDealer)
					{
						reqId++;
						lastSelectedPos = SelectedPosItem;
						if (string.IsNullOrEmpty(SelectedLimit.Entity))
							Dealerroutings(nameof(PositionsItem.AcctId), string.Empty, true);
						else
							Dealerroutings(nameof(PositionsItem.AcctId), SelectedLimit.Entity, true);
						SendGetPositionsInt(Riskviewresponse, SelectedLimit.Entity, false, NorenStores.getAllocHandle(8, 8), reqId.ToString(), null, null);
					}
				}
			}
		}

		/// <summary>
		/// Scenario data : subscribe to dealer positions/load
		/// </summary>
		public void GetAllthePosDlrs()
		{
			List<String> exchangeSegmentList = ExchProd_Data.GetExchangeList.Invoke(ExchangeSegmentis.ALL);

			if (exchangeSegmentList is not null)
			{
				// Derived segments are added so the request covers every segment the user's
				// products trade on. For example, holding NFO without NSE adds NSE.
				if (!exchangeSegmentList.Contains(ExchangeSegmentis.NSE))
				{
					if (exchangeSegmentList.Contains(ExchangeSegmentis.NSECUR) || exchangeSegmentList.Contains(ExchangeSegmentis.NFO) || exchangeSegmentList.Contains(ExchangeSegmentis.NSEIO))
					{
						exchangeSegmentList.Add(ExchangeSegmentis.NSE);
					}
				}
			}

			if (exchangeSegmentList is not null)
			{
				if (!exchangeSegmentList.Contains(ExchangeSegmentis.MCXFO)){
					if (exchangeSegmentList.Contains(ExchangeSegmentis.MCXFUT) || exchangeSegmentList.Contains(ExchangeSegmentis.MCXFUT))
					{
						exchangeSegmentList.Add(ExchangeSegmentis.MCXFO);
					}
				}
			}

			if (exchangeSegmentList is not null)
			{
				if (!exchangeSegmentList.Contains(ExchangeSegmentis.BFO))
				{
					if (exchangeSegmentList.Contains(ExchangeSegmentis.BSE) || exchangeSegmentList.Contains(ExchangeSegmentis.BSE))
					{
						exchangeSegmentList.Add(ExchangeSegmentis.BFO);
					}
				}
			}

			if (exchangeSegmentList is not null)
			{
				if (!exchangeSegmentList.Contains(ExchangeSegmentis.CDSFO))
				{
					if (exchangeSegmentList.Contains(ExchangeSegmentis.CDSFUT) || exchangeSegmentList.Contains(ExchangeSegmentis.CDSFUT))
					{
						exchangeSegmentList.Add(ExchangeSegmentis.CDSFO);
					}
				}
			}

			reqId++;
			string requestKey = reqId.ToString();
			EntityValue = ExchangeSegmentis.ALL;
			CurrentEntityType = EntityType.dealer;
			OmsProtos.GetAllPositions getAllPositions = new();

			// The first segment goes in ExchSeg and every later one in AuxExchSegs. Products below
			// follow the same first-then-aux rule.
			foreach (var exposeExch in exchangeSegmentList)
			{
				if (string.IsNullOrEmpty(getAllPositions.ExchSeg))
				{
					getAllPositions.ExchSeg = exposeExch;
				}
				else
				{
					getAllPositions.AuxExchSegs.Add(exposeExch);
				}
			}

			List<string> dlrProdList = NorenStores.userData.UserProducts;
			if (dlrProdList is not null)
			{
				foreach (var prod in dlrProdList)
				{
					if (string.IsNullOrEmpty(getAllPositions.Product))
					{
						getAllPositions.Product = ExchProd_Data.ConvertProduct(prod, NorenConstants.UFTDataForm.Underlying);
					}
					else
					{
						getAllPositions.AuxProducts.Add(ExchProd_Data.ConvertProduct(prod, NorenConstants.UFTDataForm.Underlying));
					}
				}
			}

			string exchsegs = ExchangeSegmentis.ALL;

			// The local cache is cleared only when the segment string differs from the previous
			// request. exchsegs is always ALL, so this happens on the first call or after
			// DispPosDlrCache resets lastExchSegs.
			if (string.IsNullOrEmpty(lastExchSegs) || !lastExchSegs.Equals(exchsegs))
			{
				DispPosDlrCache();
			}
			lastExchSegs = exchsegs;

			// Sending the stored lastUpdateTime makes this an incremental request. It starts at
			// zero after DispPosDlrCache, which gives a full load.
			getAllPositions.UpdateTime = lastUpdateTime;
			getAllPositions.IsLtp = true;
			getAllPositions.NetQty = false;
			firstPosLoad = true;
			// The All button stays disabled until btDlrsOvf runs on the closing reply.
			bEnblGetPosBtn = false;
			SendGetAllPositionsInt(Dealer_positions_response, getAllPositions, NorenStores.getAllocHandle(8, 8), requestKey, null);
		}

		/// <summary>
		/// Scenario data :Handles the response from dealer who fired subscribe for their position
		/// </summary>
		/// <param name="response"></param>
		/// <param name="reqSuccessful"></param>
		/// <param name="aux"></param>
		/// <param name="requestID"></param>
		private void Dealer_positions_response(ProtoBuf.IExtensible response, bool reqSuccessful,
			Byte[] aux, Byte[] requestID)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
                String[] Parameters = null;
                if (aux is not null) Parameters = System.Text.Encoding.ASCII.GetString(aux).Split('|', StringSplitOptions.None);
                // Responses are matched to the current request by the third '|' field of aux,
                // compared with reqId. Any request sent later bumps reqId, so replies to an older
                // request are dropped here.
                if ((Parameters.Length > 2 ? GeneralConvertor.GetLongValue(Parameters[2]) : 0) != reqId) return;

				// reqSuccessful true marks the end of the stream: it finishes the load and
				// re-enables the All button. The per-position rows arrive on the false path.
				if (reqSuccessful)
				{
					btDlrsOvf(Parameters[0]);
					return;
				}
                else DlrPositionUpdate(response as GetPositions);
            });
		}

		internal void btDlrsOvf(string lastItem)
		{
			// The limits view is refreshed only after the first completed dealer load.
			// DispPosDlrCache sets the flag again.
			if (firstDlrLoad)
			{
				NorenStores.obavvaStore.UpdateScenarioMtoM();
				firstDlrLoad = false;
			}
			bEnblGetPosBtn = true;
		}

		/// <summary>
		/// Scenario data : Data operations to updaate dealer collection
		/// </summary>
		/// <param name="SingleItem"></param>
		public void DlrPositionUpdate(GetPositions SingleItem)
		{
			ScenPosItem PositionData;
			bool Chkupd = false;

			if (SingleItem == null)
				return;

			if (NorenStores.userData.IsGroup1ProdEnabled(SingleItem.ExchSeg))
			{
				if (!NorenStores.userData.PositionExchSegs.Contains(SingleItem.ExchSeg))
					return;

				if (SingleItem.ChildOrders != null)
				{
					foreach (var childOrder in SingleItem.ChildOrders)
					{
						if (childOrder != null)
						{

							if (!NorenStores.userData.IsExchSegEnabled(childOrder.ExchSeg))
							{
								return;
							}
						}
					}
				}
			}
			else
			{
				if (!NorenStores.userData.IsExchSegEnabled(SingleItem.ExchSeg))
				{
					return;
				}
			}

			if (SingleItem.UpdateTime > 0)
			{
				Chkupd = true;

				// lastUpdateTime keeps the highest time seen. The next GetAllPositions request
				// sends it so the server returns only newer changes.
				if (lastUpdateTime < SingleItem.UpdateTime)
					lastUpdateTime = SingleItem.UpdateTime;
			}

			// A position with zero day and carry-forward quantity on both buy and sell is treated
			// as closed. It is removed instead of added, and only when the reply carries an update
			// time.
			if ((SingleItem.DayBuyQty == 0 && SingleItem.DaySellQty == 0) && (SingleItem.CfBuyQty == 0 && SingleItem.CfSellQty == 0))
			{
				PositionClear(Chkupd, SingleItem);
				return;
			}

			PositionsItem PositionsItem = new(SingleItem, true, firstPosLoad);
			PositionData = new ScenPosItem(PositionsItem);

			// Only rows with an UpdateTime are kept in DlrPositions under
			// "ExchSeg|Token|AcctId|Product". A repeat key disposes and replaces the old row, so
			// the grid never holds two rows for one position.
			if (Chkupd)
			{
				var s = $"{SingleItem.ExchSeg}|{SingleItem.Token}|{SingleItem.AcctId}|{SingleItem.Product}";

				if (DlrPositions.TryGetValue(s, out var v))
				{
					UFT_Helper.ShowLogMessage($"Position deleted from the dealer dict for token {SingleItem.TradingSymbol}", string.Empty, LogMsgType.info);
					PositionsList.Remove(v);

					v.Position.Dispose();

					if (NorenStores.obavvaStore.m_ScenPosDCT.TryGetValue(v.Position.AcctId, out var PosUList))
						PosUList.Remove(v);
					// The new item takes the key before the expiry filter below. Scen_IniLayout
					// can then show it later if Expdate is moved forward.
					DlrPositions[s] = PositionData;
				}
				else
				{
					DlrPositions.Add(s, PositionData);
				}
			}

			try
			{
				// Positions are shown only when they expire between today and Expdate inclusive.
				// For example, with Expdate set three days ahead, a contract expiring next week is
				// kept in DlrPositions but stays out of PositionsList. A row with no expiry, or an
				// unparsable one, is always shown.
				if (!string.IsNullOrEmpty(PositionsItem.ExpiryDate) && DateTime.TryParse(PositionsItem.ExpiryDate, out DateTime dtExp))
				{
					if (dtExp > Expdate || dtExp < DateTime.Today)
						return;
				}

				if (!NorenStores.obavvaStore.m_ScenPosDCT.TryGetValue(PositionData.Position.AcctId, out var lst))
				{
					lst = new();
					NorenStores.obavvaStore.m_ScenPosDCT.Add(PositionData.Position.AcctId, lst);
				}
				lst.Add(PositionData);
				PositionsList.Add(PositionData);
			}
			catch (Exception ex)
			{
				UFT_Helper.LogException(ex);
			}
		}

		/// <summary>
		/// Scenario data : remove position from tree
		/// </summary>
		/// <param name="Chkupd"></param>
		/// <param name="SingleItem"></param>
		private void PositionClear(bool Chkupd, GetPositions SingleItem)
		{
			if (!Chkupd)
				return;

			String posId = $"{SingleItem.ExchSeg}|{SingleItem.Token}|{SingleItem.AcctId}|{SingleItem.Product}";

			// Removal happens only for keyed rows. Positions without an UpdateTime never enter
			// DlrPositions, so they cannot be cleared here.
			if (DlrPositions.ContainsKey(posId))
			{
				ScenPosItem ScenData = DlrPositions[posId];
				PositionsList.Remove(ScenData);
				
				if (NorenStores.obavvaStore.m_ScenPosDCT.TryGetValue(ScenData.Position.AcctId, out var PositonList))
					PositonList.Remove(ScenData);

				UFT_Helper.ShowLogMessage($"Position deleted from the dealer dict for token {SingleItem.TradingSymbol}", string.Empty, LogMsgType.info);

				// The item is unlinked from the grid and the per-account list before Dispose, so
				// no view holds a disposed position.
				ScenData.Position.Dispose();
				DlrPositions.Remove(posId);
			}
		}

		/// <summary>
		/// Scenario data : clear dealer position
		/// </summary>
		public void DispPosDlrCache()
		{
			try
			{
				// For dealers the whole incremental state is reset: the dictionaries, update time
				// and load flags. The next GetAllthePosDlrs then asks for a full reload.
				if (isDealer)
				{
					foreach (var item in DlrPositions.Values)
					{
						item.Position.Dispose();
						PositionsList.Remove(item);
					}
					DlrPositions.Clear();
					NorenStores.obavvaStore.m_ScenPosDCT.Clear();
					lastExchSegs = string.Empty;
					lastUpdateTime = 0;
					firstPosLoad = false;
					firstDlrLoad = true;
				}

				// Grid rows are disposed before Clear. This also covers non-dealer rows that
				// DlrPositions never tracked.
				foreach (var data_position in PositionsList)
				{
					data_position.Position.Dispose();
				}
				PositionsList.Clear();
			}
			catch (Exception ex)
			{
				UFT_Helper.LogException(ex);
			}
		}
		/// <summary>
		/// Apply rebuilds the grid for the current Expdate and volatility. Dealers filter the
		/// cached DlrPositions locally. Other users send a new request.
		/// </summary>
		public void Scen_IniLayout()
		{
			NorenStores.obavvaStore.m_ScenValue = custVolatility;

			if (isDealer) 
			{
				if (DlrPositions == null) return;

				PositionsList.Clear();
				NorenStores.obavvaStore.m_ScenPosDCT.Clear();

				foreach (ScenPosItem item in DlrPositions.Values)
				{
					if (!string.IsNullOrEmpty(item.Position.ExpiryDate))
					{
						// An unparsable date keeps the row, as on the incremental path.
						if (DateTime.TryParse(item.Position.ExpiryDate, out DateTime dtExp) && (dtExp > Expdate || dtExp < DateTime.Today))
							continue;
					}

					// The profit and loss is recalculated first so the new volatility value takes
					// effect before the row is shown.
					item.OnPriceChanged(item.Position);

					if (!NorenStores.obavvaStore.m_ScenPosDCT.TryGetValue(item.Position.AcctId, out var lst))
					{
						lst = new();
						NorenStores.obavvaStore.m_ScenPosDCT.Add(item.Position.AcctId, lst);
					}
					lst.Add(item);
					PositionsList.Add(item);
				}
			}
			else if (SelectedLimit!=null) { reqId++; SendGetPositionsInt(Riskviewresponse, SelectedLimit.Entity, false, NorenStores.getAllocHandle(8, 8), reqId.ToString(), null, null); }

			NorenStores.obavvaStore.m_ScenUpdateReceived = true;
			NorenStores.obavvaStore.UpdateScenarioMtoM();
		}

		/// <summary>
		/// Scenario data :Handles the response from select entity who fired subscribe for their position
		/// </summary>
		/// <param name="response"></param>
		/// <param name="reqSuccessful"></param>
		/// <param name="aux"></param>
		/// <param name="requestID"></param>
		private void Riskviewresponse(ProtoBuf.IExtensible response, bool reqSuccessful,
			Byte[] aux, Byte[] requestID)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
                String[] Parameters = null;
                if (aux is not null) Parameters = System.Text.Encoding.ASCII.GetString(aux).Split('|', StringSplitOptions.None);
                // A reply is used only when its third '|' field equals the current reqId.
                // Reselecting an entity bumps reqId, so rows still arriving for the previous
                // entity are ignored.
                if ((Parameters.Length > 2 ? GeneralConvertor.GetLongValue(Parameters[2]) : 0) != reqId) return;

				// reqSuccessful true closes the stream and moves the buffered rows into the grid.
				// Each false call carries one position.
				if (reqSuccessful)
				{
					Scenloaded(Parameters[0]);
					return;
				}
                else SingleItemUpdate(response as GetPositions); // Add position data to tree view
            });
		}
		/// <summary>
		/// Scenario : Data operations to update limit tree
		/// </summary>
		/// <param name="SingleItem"></param>
		public void SingleItemUpdate(GetPositions SingleItem)
		{

			if (SingleItem == null)
				return;

			if (!isDealer)
			{
				// Non-dealers drop rows for any account other than the selected entity.
				if (SelectedLimit is not null && SelectedLimit.Entity != SingleItem.AcctId)
				{
					return;
				}
			}

			#region chek exchange segment exists

			if (NorenStores.userData.IsGroup1ProdEnabled(SingleItem.ExchSeg))
			{
				if (!NorenStores.userData.PositionExchSegs.Contains(SingleItem.ExchSeg))
					return;

				if (SingleItem.ChildOrders != null)
				{
					foreach (var childOrder in SingleItem.ChildOrders)
					{
						if (childOrder != null)
						{

							if (!NorenStores.userData.IsExchSegEnabled(childOrder.ExchSeg))
							{
								return;
							}
						}
					}
				}
			}
			else
			{
				if (!NorenStores.userData.IsExchSegEnabled(SingleItem.ExchSeg))
				{
					return;
				}
			}

			#endregion chek exchange segment exists

			#region make position child with data

			PositionsItem PositionsItem = new(SingleItem, isDealer);  // Get data in PositionsItem

			try
			{
				if (!string.IsNullOrEmpty(PositionsItem.ExpiryDate) && DateTime.TryParse(PositionsItem.ExpiryDate, out DateTime dtExp))
				{
					if ((dtExp) > Expdate || dtExp < DateTime.Today)
					{
						PositionsItem.Dispose();
						return;
					}
				}
			}
			catch (Exception ex)
			{
				UFT_Helper.LogException(ex);
			}

			ScenPosItem PositionData = new(PositionsItem);
			// Rows are buffered in DlrPositionsList and reach the grid only in Scenloaded, after
			// the stream ends. scenPosDict keeps the last row per key.
			DlrPositionsList.Add(PositionData);

			#endregion make position child with data


			#region find and assign to dictionary

			var s = $"{PositionsItem.ExchSeg}|{PositionsItem.Token}|{PositionsItem.AcctId}|{PositionsItem.Product}";

			if (scenPosDict.TryGetValue(s, out var v))
			{
				DlrPositionsList.Remove(v);
				v.Position.Dispose();
				scenPosDict[s] = PositionData;
				return;
			}
			scenPosDict.Add(s, PositionData);

			#endregion find and assign to dictionary

		}

		/// <summary>
		/// Scenario : Fire subscribe for clients positions
		/// </summary>
		public void Scenloaded(string lastItem)
		{
			// The grid is cleared and disposed first, and then filled from the buffer.
			DispPosDlrCache();
			if (SelectedLimit is not null)
			{
				PositionsHeader = "Dealer:  " + SelectedLimit.Entity + "        User Acct :   " + SelectedLimit.AccountName + "  :  position";
			}

			if (DlrPositionsList is not null)
			{
				try
				{
					foreach (var item in DlrPositionsList)
					{
						PositionsList.Add(item);
					}

					#region Selecting the last item focus item in from previous position

					// The row selected before the reload is found again by its key and refocused
					// in the grid.
					if (lastSelectedPos is not null && lastSelectedPos?.Position is not null)
					{
						var keygrid = $"{lastSelectedPos.Position.ExchSeg}|{lastSelectedPos.Position.Token}|{lastSelectedPos.Position.AcctId}|{lastSelectedPos.Position.Product}";

						if (scenPosDict.ContainsKey(keygrid))
						{
							SelectedPosItem = scenPosDict[keygrid];
							int rowHandle = scenWin.viewPositionsList.GetRowHandleByListIndex(PositionsList.IndexOf(SelectedPosItem));
							scenWin.tableViewPositionsList.FocusedRowHandle = rowHandle;
						}
					}

					#endregion Selecting the last item focus item in from previous position

					// The buffers are emptied so the next request starts fresh.
					DlrPositionsList.Clear();
					scenPosDict.Clear();
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Scenario data : filters the positions grid for the selected entity
		/// </summary>
		/// <param name="column"></param>
		/// <param name="EntityId"></param>
		/// <param name="align"></param>
		public void Dealerroutings(string column, string EntityId, bool align)
		{
			filterColumn = ExchangeSegmentis.Route + column;
			// For the two update routes the grid filter is always rewritten. For any other route,
			// an unchanged value returns early.
			if (filterColumn != ExchangeSegmentis.RSKPOSINSUPD && filterColumn != ExchangeSegmentis.RSKPOSINSNWUPD)
			{
				object prevVal = scenWin.viewPositionsList.Columns[filterColumn].AutoFilterValue;
				if (prevVal != null && prevVal.ToString().Equals(EntityId))
				{
					return;
				}
			}

			ClauseType type = align ? ClauseType.Equals : ClauseType.BeginsWith;

			// An empty EntityId uses BeginsWith with an empty value, which matches every account.
			if (string.IsNullOrEmpty(EntityId))
				type = ClauseType.BeginsWith;

			scenWin.viewPositionsList.Columns[filterColumn].AutoFilterCriteria = type;
			scenWin.viewPositionsList.Columns[filterColumn].AutoFilterValue = EntityId;
		}

		/// <summary>
		/// Scenario : Button will subscribe/load (Usual ) position 
		/// </summary>
		private void btnAll_Click()
		{
			bExecutePostionsSubscribtion(false);
		}

		/// <summary>
		/// Scenario : Button will subscribe/load (Dealer) position 
		/// </summary>
		private void btnApply_Click()
		{
			Scen_IniLayout();
		}
	}
}
