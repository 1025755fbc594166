/*
 * Drives the ban delta report. An entity chosen in the entity selector, or the all command,
 * becomes a broker request. Each response row is added to a detail list and folded into a summary
 * keyed by exchange segment, account, product and symbol. A counter tags every request, so
 * responses to earlier queries are dropped. Selecting a summary row filters the second grid, and
 * the delta-increase toggle filters the first grid. Both grids are reached through the window
 * reference, so setBanDeltaReportComp has to run before any filter or refresh-all property
 * changes.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Data;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MilaBex;
using OmsProtos;
using SyreVex;
using NorenRTD;
using ProtoBuf;

namespace SyvaDex
{
	public sealed class BanDeltaReportWindowViewModel : BaseWinViewModel
	{
		private PosHandler posHandler = new PosHandler();
		private BanDeltaReport banDeltaRptComp;
		/// <summary>
		/// Incremented before each broker request. Its decimal text is sent as the request tag and
		/// compared with the tag echoed back in each response.
		/// </summary>
		private long _requestNumber;
		private RelayCommand _cmdBtnAll;
		private RCommand<object> _cmdQueryDeltaRow;
		private bool _bDisRefreshAll;
		private NorenConstants.EntityType _currEntityType;
		public BanSymCombItem selBanSymCombItem;
		private ObservableCollection<UFT_Stores.PositionsItem> _banDeltaReportList;
		private ObservableCollection<BanSymCombItem> _banDeltaCombinedList;
		private ObservableCollection<UFT_Stores.PositionsItem> _selBanSymCombRows;
		/// <summary>
		/// Summary items keyed by ExchSeg_AcctId_Product_SymbolName. BanDeltaSummaryList is rebuilt
		/// from the map's values after every response row.
		/// </summary>
		private Dictionary<string, BanSymCombItem> _symSummaryMap;
		private double _statusBarCfDelta;
		private double _statusBarPosDelta;
		private string _statusBarDeltaInc;
		private bool _squareOffMenuEnabled = true;
		public DispatcherTimer _throttleTimer;
		private bool _bEnableRefreshAll;
		private bool _bDeltaInc;

		public BanDeltaReportWindowViewModel()
		{
			DeltaReportList = new ObservableCollection<UFT_Stores.PositionsItem>();
			BanDeltaSummaryList = new ObservableCollection<BanSymCombItem>();
			SelectedBlockItems = new ObservableCollection<UFT_Stores.PositionsItem>();
			cmdBtnAll = new RelayCommand(QryAllDelta);
			cmdClickSquareOff = new RCommand<object>(UFTConstants.CMD_SQUARE_OFF, SquareOffExposure);
			// Refresh-all is disabled unless the user has a setting key for this view.
			bDisRefreshAll = !UFT_Helper.IsSettingKeyForView(UFTConstants.BAN_DELTA_REPORT);
			g_SummaryMap = new Dictionary<string, BanSymCombItem>();
		}
		internal void setBanDeltaReportComp(BanDeltaReport banDeltaReport)
		{
			banDeltaRptComp = banDeltaReport;
			// Double-clicking an entity runs QueryNow for it. Changing the selected entity only
			// updates CurrentEntityType and turns refresh-all off, without sending a query.
			banDeltaRptComp.eTypesViewer.SetSelectionCallback(new ETypesViewer.EntityDoubleClickedCallback(QueryNow));
			banDeltaRptComp.eTypesViewer.SetEntityChangedCallBack(new System.Action(RefreshSearch));
		}

		public long RequestNumber
		{
			get { return _requestNumber; }
			set
			{
				if(_requestNumber == value) return;
				_requestNumber = value;
				OnPropertyChanged(nameof(RequestNumber));
			}
		}

		public RelayCommand cmdBtnAll
		{
			get
			{
				return _cmdBtnAll;
			}
			set
			{
				if(Equals(_cmdBtnAll, value)) return;
				_cmdBtnAll = value;
				OnPropertyChanged(nameof(cmdBtnAll));
			}
		}

		public RCommand<object> cmdClickSquareOff
		{
			get
			{
				return _cmdQueryDeltaRow;
			}
			set
			{
				if(Equals(_cmdQueryDeltaRow, value)) return;
				_cmdQueryDeltaRow = value;
				OnPropertyChanged(nameof(cmdClickSquareOff));
			}
		}

		public bool bDisRefreshAll
		{
			get { return _bDisRefreshAll; }
			set
			{
				if(value == _bDisRefreshAll) return;
				_bDisRefreshAll = value;
				OnPropertyChanged(nameof(bDisRefreshAll));
			}
		}

		public NorenConstants.EntityType CurrentEntityType
		{
			get { return _currEntityType; }
			set
			{
				if(_currEntityType == value) return;
				_currEntityType = value;
				OnPropertyChanged(nameof(CurrentEntityType));
			}
		}

		public BanSymCombItem SelectedBlockItem
		{
			get { return selBanSymCombItem; }
			set
			{
				if(Equals(selBanSymCombItem, value)) return;
				selBanSymCombItem = value;
				OnPropertyChanged(nameof(SelectedBlockItem));

				// A selected summary row narrows the second grid to rows with the same account,
				// symbol and product. Clearing the selection switches each of those columns to
				// IsNotNullOrEmpty with an empty value.
				if(selBanSymCombItem != null)
				{
					UFT_SetGridFilterForColumn("aid", selBanSymCombItem.AcctId, true);
					UFT_SetGridFilterForColumn("sym", selBanSymCombItem.SymbolName, true);
					UFT_SetGridFilterForColumn("prd", selBanSymCombItem.Product, true);
				}
				else
				{
					UFT_SetGridFilterForColumn("aid", string.Empty, false);
					UFT_SetGridFilterForColumn("sym", string.Empty, false);
					UFT_SetGridFilterForColumn("prd", string.Empty, false);
				}
			}
		}

		public ObservableCollection<UFT_Stores.PositionsItem> DeltaReportList
		{
			get { return _banDeltaReportList; }
			set
			{
				if(Equals(_banDeltaReportList, value)) return;
				_banDeltaReportList = value;
				OnPropertyChanged(nameof(DeltaReportList));
			}
		}

		public ObservableCollection<BanSymCombItem> BanDeltaSummaryList
		{
			get { return _banDeltaCombinedList; }
			set
			{
				if(Equals(_banDeltaCombinedList, value)) return;
				_banDeltaCombinedList = value;
				OnPropertyChanged(nameof(BanDeltaSummaryList));
			}
		}

		public ObservableCollection<UFT_Stores.PositionsItem> SelectedBlockItems
		{
			get { return _selBanSymCombRows; }
			set
			{
				if(Equals(_selBanSymCombRows, value)) return;
				_selBanSymCombRows = value;
				OnPropertyChanged(nameof(SelectedBlockItems));
			}
		}

		public Dictionary<string, BanSymCombItem> g_SummaryMap
		{
			get { return _symSummaryMap; }
			set
			{
				if(Equals(_symSummaryMap, value)) return;
				_symSummaryMap = value;
				OnPropertyChanged(nameof(g_SummaryMap));
			}
		}

		public double StatusBarCfDelta
		{
			get { return _statusBarCfDelta; }
			set
			{
				if(_statusBarCfDelta == value) return;
				_statusBarCfDelta = value;
				OnPropertyChanged(nameof(StatusBarCfDelta));
			}
		}
		public double StatusBarPosDelta
		{
			get { return _statusBarPosDelta; }
			set
			{
				if(_statusBarPosDelta == value) return;
				_statusBarPosDelta = value;
				OnPropertyChanged(nameof(StatusBarPosDelta));
			}
		}

		public string StatusBarDeltaInc
		{
			get { return _statusBarDeltaInc; }
			set
			{
				if(string.Equals(_statusBarDeltaInc, value)) return;
				_statusBarDeltaInc = value;
				OnPropertyChanged(nameof(StatusBarDeltaInc));
			}
		}

		public bool SquareOffMenuEnabled
		{
			get { return _squareOffMenuEnabled; }
			set
			{
				if(_squareOffMenuEnabled == value) return;
				_squareOffMenuEnabled = value;
				OnPropertyChanged(nameof(SquareOffMenuEnabled));
			}
		}

		public bool bRefreshAll
		{
			get
			{
				return _bEnableRefreshAll;
			}
			set
			{
				if(_bEnableRefreshAll == value)
					return;
				_bEnableRefreshAll = value;
				OnPropertyChanged(nameof(bRefreshAll));
				// Refresh-all and entity listing exclude each other: turning refresh-all on
				// disables the entity list. This dereferences banDeltaRptComp.
				banDeltaRptComp.eTypesViewer.EnableEntityListing(!_bEnableRefreshAll);
			}
		}

		public bool IsDeltaInc
		{
			
			get
			{
				return _bDeltaInc;
			}
			set
			{
				if(_bDeltaInc == value) return;
				_bDeltaInc = value;
				OnPropertyChanged(nameof(IsDeltaInc));

				// When on, only rows whose delta-increase column equals DELTA_INCREASE are kept.
				// When off, that criterion is replaced by IsNotNullOrEmpty.
				if(_bDeltaInc)
				{
					UFT_SetGridOrFilterForColumn(UFTConstants.COL_DINCA, UFTConstants.DELTA_INCREASE, true);
					return;
				}

				UFT_SetGridOrFilterForColumn(UFTConstants.COL_DINCA, string.Empty, false);
			}
		}

		/// <summary>
		/// Sets a filter on the first grid (dgridReportRows), while the method below does the same
		/// on dgridReportRows2. Both cast the looked-up column to GridColumn, so the column name
		/// must exist in that grid.
		/// </summary>
		private void UFT_SetGridOrFilterForColumn(string columnName, string strToFind, bool setFilter)
		{
			ClauseType optrClause = setFilter ? ClauseType.Equals : ClauseType.IsNotNullOrEmpty;

			(banDeltaRptComp.dgridReportRows.Columns[columnName] as DevExpress.Xpf.Grid.GridColumn).AutoFilterCriteria = optrClause;
			(banDeltaRptComp.dgridReportRows.Columns[columnName] as DevExpress.Xpf.Grid.GridColumn).AutoFilterValue = strToFind;
		}

		private void UFT_SetGridFilterForColumn(string columnName, string strToFind, bool setFilter)
		{
			ClauseType optrClause = setFilter ? ClauseType.Equals : ClauseType.IsNotNullOrEmpty;

			(banDeltaRptComp.dgridReportRows2.Columns[columnName] as DevExpress.Xpf.Grid.GridColumn).AutoFilterCriteria = optrClause;
			(banDeltaRptComp.dgridReportRows2.Columns[columnName] as DevExpress.Xpf.Grid.GridColumn).AutoFilterValue = strToFind;
		}

		public void QueryNow(NorenConstants.EntityType etype, string searchStr)
		{
			// An empty search string returns before anything is cleared, so the previous results
			// stay on screen.
			if(string.IsNullOrEmpty(searchStr))
				return;

			DeltaReportList.Clear();
			g_SummaryMap.Clear();
			BanDeltaSummaryList.Clear();

			CurrentEntityType = etype;
			// The counter is bumped before sending so that a reply to the previous query no longer
			// matches. For example, with RequestNumber at 4 this query goes out as "5", and a late
			// reply tagged "4" is ignored by UFT_OnResponseHandler.
			RequestNumber++;
			// Each handled entity type selects its own report request. Other types send nothing,
			// although the lists have already been cleared and the counter advanced.
			if(etype == NorenConstants.EntityType.family)
			{
				bRefreshAll = false;
				ReqBroker.GetBanSymDealerRpt(new OnResponse(UFT_OnResponseHandler), searchStr, (RequestNumber).ToString());
				return;
			}

			if(etype == NorenConstants.EntityType.Clients || etype == NorenConstants.EntityType.offalgo)
			{
				bRefreshAll = false;
				ReqBroker.GetBanSymAccRpt(new OnResponse(UFT_OnResponseHandler), searchStr, (RequestNumber).ToString());
				return;
			}

			if(etype == NorenConstants.EntityType.branch)
			{
				bRefreshAll = false;
				ReqBroker.GetBanSymBrkRpt(new OnResponse(UFT_OnResponseHandler), searchStr, (RequestNumber).ToString());
				return;
			}

			if(etype == NorenConstants.EntityType.@group)
			{
				bRefreshAll = false;
				ReqBroker.GetBanSymRegionRpt(new OnResponse(UFT_OnResponseHandler), searchStr, (RequestNumber).ToString());
				return;
			}

			if(etype == NorenConstants.EntityType.region)
			{
				bRefreshAll = false;
				ReqBroker.GetBanSymFamilyRpt(new OnResponse(UFT_OnResponseHandler), searchStr, (RequestNumber).ToString());
				return;
			}
		}

		public void UFT_OnResponseHandler(IExtensible resp, bool isFailure, byte[] reqNum, byte[] body)
		{
			// Handling runs on the UI dispatcher because it edits collections bound to the grids.
			// Invoke blocks the calling thread until the handling finishes.
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
			{
				if(reqNum == null) return;
				// Drops replies to superseded requests: the echoed tag is ASCII-decoded and must
				// equal the current counter's text exactly.
				if(Encoding.ASCII.GetString(reqNum) != RequestNumber.ToString()) return;
				if(isFailure)
				{
					// On failure, the error body goes to the shared error handler, and an error
					// log line records how many detail rows have arrived so far.
					ApiUtils.RespErrCodeHandler(body, true, true, "");
					UFT_Helper.ShowLogMessage("" + DeltaReportList.Count.ToString(), "", NorenConstants.LogMsgType.error);
					return;
				}
				if(resp == null) return;
				// Only GetPositionsDelta payloads are handled. Any other message type is ignored
				// without notice.
				GetPositionsDelta positionsDelta = resp as GetPositionsDelta;
				if(positionsDelta != null)
				{
					HandleBanDeltaResponse(positionsDelta);
				}
			});
		}
		/// <summary>
		/// Records the newly selected entity type and leaves refresh-all mode, but sends no
		/// request.
		/// </summary>
		public void RefreshSearch()
		{
			string searchStr = string.Empty;
			NorenConstants.EntityType entType = NorenConstants.EntityType.client;

			banDeltaRptComp.eTypesViewer.SelectedEntity(ref entType, ref searchStr);
			CurrentEntityType = entType;
			bRefreshAll = false;
		}

		/// <summary>
		/// Clears all results before choosing a path. In refresh-all mode the counter advances:
		/// admin and super-admin users request GetAllBanDeltaRpt, and other users request
		/// GetPrevBanSymDeltaRpt. Otherwise it queries the selected entity, as a double-click
		/// would.
		/// </summary>
		public void QueryAllDelta()
		{
			string searchStr = string.Empty;
			NorenConstants.EntityType entType = NorenConstants.EntityType.client;

			banDeltaRptComp.eTypesViewer.SelectedEntity(ref entType, ref searchStr);
			DeltaReportList.Clear();
			g_SummaryMap.Clear();
			BanDeltaSummaryList.Clear();

			if(bRefreshAll)
			{
				RequestNumber++;
				if(NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.admin_super || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.admin)
				{
					ReqBroker.GetAllBanDeltaRpt(new OnResponse(UFT_OnResponseHandler), (RequestNumber).ToString());
					return;
				}

				ReqBroker.GetPrevBanSymDeltaRpt(new OnResponse(UFT_OnResponseHandler), (RequestNumber).ToString());
				return;
			}
			CurrentEntityType = entType;
			QueryNow(entType, searchStr);
		}

		public void HandleBanDeltaResponse(GetPositionsDelta positionsDelta)
		{
			// Each response carries one position, which becomes one detail row and is also folded
			// into the summary.
			UFT_Stores.PositionsItem posObj = new UFT_Stores.PositionsItem(positionsDelta.Positions, false, false, false, false, false);
			posObj.UFT_UpdatePosition(positionsDelta);
			DeltaReportList.Add(posObj);
			// Rows that share segment, account, product and symbol collapse into one summary item.
			// For example, two responses keyed "SEG_A1_P1_SYM" with CfDelta 3 and -1 leave one
			// item with TotCfDelta 2.
			string summaryKey = posObj.ExchSeg + "_" + posObj.AcctId + "_" + posObj.Product + "_" + posObj.SymbolName;
			BanSymCombItem summaryItem = new BanSymCombItem(posObj);
			BanSymCombItem combinedItem;
			if(g_SummaryMap.TryGetValue(summaryKey, out combinedItem))
			{
				combinedItem.UFT_AddToSummaryDelta(summaryItem);
			}
			else
			{
				g_SummaryMap[summaryKey] = summaryItem;
			}
			// The summary list is cleared and refilled from the map after every row, so its order
			// follows the map's enumeration. Selecting the first entry each time also reapplies
			// that entry's filter on the second grid.
			RebuildCombinedList();
			if(BanDeltaSummaryList.Count > 0)
			{
				SelectedBlockItem = BanDeltaSummaryList[0];
			}
		}

		private void RebuildCombinedList()
		{
			BanDeltaSummaryList.Clear();
			foreach(BanSymCombItem item in g_SummaryMap.Values)
			{
				BanDeltaSummaryList.Add(item);
			}
		}

		private void QryAllDelta()
		{
			QueryAllDelta();
		}

		/// <summary>
		/// Passes the SelectedBlockItems rows, the current entity type and this view's key to
		/// PosHandler.OrderQtyFromLmt.
		/// </summary>
		private void SquareOffExposure(object parameter)
		{
			posHandler.OrderQtyFromLmt(parameter, SelectedBlockItems, CurrentEntityType, string.Empty, null, null, UFTConstants.BAN_DELTA_REPORT, false, false);
		}
	}
}
