/*
 * Requests an entity's limit and margin records at every level and shows the selected level as
 * four totals plus a chart breakup of one of them. RequestLimits and RefreshLimits send the
 * request with OnLimitsResponse as the callback. Each non-final response is moved onto the UI
 * thread, filtered by context and entity id, and stored by AddLevel. The first stored level is
 * selected, and through the selectedLvl setter this runs ShowParamItem, then UpdateTotals, then
 * ShowBreakup. The four total commands redraw the chart for their own total, and the final
 * response re-enables refresh. requestedEntityId links responses to the request, and Reset returns
 * every field to idle.
 */
using DevExpress.Xpf.Charts;
using MilaBex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using static MilaBex.NorenConstants;
using SyvaDex.UFT_Stores;

namespace SyvaDex;

public sealed partial class SingleViewLimitWinVModel : BaseWinViewModel
{
	/// <summary>
	/// Selects which total's components ShowBreakup puts in the chart; each of the four total
	/// commands passes one value.
	/// </summary>
	private enum BreakupView
	{
		TotalCredit,
		TotalUtilization,
		MtomMarginPerc,
		NextDayCredit
	}

	private SingleViewLimitWin view;

	/// <summary>
	/// Entity of the last request. AddLevel drops responses for any other entity, RefreshLimits
	/// resends it, and an empty value turns refresh into a no-op.
	/// </summary>
	public string requestedEntityId;

	private string currentEntityId;

	private string availMarginText;

	/// <summary>
	/// One shared brush used to clear the highlight from all four totals.
	/// </summary>
	public static Brush TransparentBrush = new SolidColorBrush(Colors.Transparent);

	private string totalLabelText = string.Empty;

	private bool refreshEnabled = true;

	/// <summary>
	/// Null means no level is shown yet, and while it stays null AddLevel auto-selects the arriving
	/// level.
	/// </summary>
	public RedParamItem selectedParamItem;

	public string selectedLevel;

	private ObservableCollection<string> levels;

	/// <summary>
	/// Maps a level name to the first item received for it; allLevels holds the same keys in order
	/// of arrival.
	/// </summary>
	private Dictionary<string, RedParamItem> paramsByLevel;

	private ObservableCollection<DataPoint> chartData;

	private MarginUtilizeData marginData;

	private double totalCredit;

	private double utilization;

	private double mtomMargin;

	private double nextDayCredit;

	private Brush totalCredBrush = TransparentBrush;

	private Brush totalUtilizationBrush = TransparentBrush;

	private Brush mtomMarginPercBrush = TransparentBrush;

	private Brush nextDayTotalCredBrush = TransparentBrush;

	private RelayCommand totalCredCommand;

	private RelayCommand totalUtilizationCommand;

	private RelayCommand mtomMarginPercCommand;

	private RelayCommand nextDayTotalCredCommand;

	private RelayCommand refreshWinCommand;

	private RelayCommand addFundsCommand;

	/// <summary>
	/// Like every bindable property below, the setter raises change notification only when the
	/// value actually changes, with strings compared ordinally.
	/// </summary>
	public string entityId
	{
		get
		{
			return currentEntityId;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!string.Equals(currentEntityId, value, StringComparison.Ordinal))
			{
				currentEntityId = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505823));
			}
		}
	}

	public string availMargin
	{
		get
		{
			return availMarginText;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!string.Equals(availMarginText, value, StringComparison.Ordinal))
			{
				availMarginText = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505794));
			}
		}
	}

	public string totalLbl
	{
		get
		{
			return totalLabelText;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!string.Equals(totalLabelText, value, StringComparison.Ordinal))
			{
				totalLabelText = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505408));
			}
		}
	}

	public bool bEnableRefresh
	{
		get
		{
			return refreshEnabled;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (refreshEnabled != value)
			{
				refreshEnabled = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505391));
			}
		}
	}

	public string selectedLvl
	{
		get
		{
			return selectedLevel;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			// Setting the current level again does nothing, so the chart is not rebuilt.
			if (string.Equals(selectedLevel, value, StringComparison.Ordinal))
			{
				return;
			}
			selectedLevel = value;
			singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505372));
			// A null level, or one not in the map such as the empty string set by Reset, only
			// changes the name; the chart keeps its contents.
			if (selectedLevel != null && paramsByLevel.ContainsKey(selectedLevel))
			{
				ShowParamItem(paramsByLevel[selectedLevel]);
			}
		}
	}

	public ObservableCollection<string> allLevels
	{
		get
		{
			return levels;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(levels, value))
			{
				levels = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505354));
			}
		}
	}

	public ObservableCollection<DataPoint> Data
	{
		get
		{
			return chartData;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(chartData, value))
			{
				chartData = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505466));
			}
		}
	}

	public MarginUtilizeData utilizeData
	{
		get
		{
			return marginData;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(marginData, value))
			{
				marginData = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505453));
			}
		}
	}

	public double totalCred
	{
		get
		{
			return totalCredit;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			// Exact double comparison, so any nonzero difference notifies.
			if (totalCredit != value)
			{
				totalCredit = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505435));
			}
		}
	}

	public double totalUtilization
	{
		get
		{
			return utilization;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (utilization != value)
			{
				utilization = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505419));
			}
		}
	}

	public double mtomMarginPerc
	{
		get
		{
			return mtomMargin;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (mtomMargin != value)
			{
				mtomMargin = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505510));
			}
		}
	}

	public double nextDaytotalCred
	{
		get
		{
			return nextDayCredit;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (nextDayCredit != value)
			{
				nextDayCredit = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505503));
			}
		}
	}

	public RelayCommand cmdTotalCred
	{
		get
		{
			return totalCredCommand;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(totalCredCommand, value))
			{
				totalCredCommand = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505482));
			}
		}
	}

	public RelayCommand cmdtotalUtilization
	{
		get
		{
			return totalUtilizationCommand;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(totalUtilizationCommand, value))
			{
				totalUtilizationCommand = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505573));
			}
		}
	}

	public RelayCommand cmdmtomMarginPerc
	{
		get
		{
			return mtomMarginPercCommand;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(mtomMarginPercCommand, value))
			{
				mtomMarginPercCommand = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184505563));
			}
		}
	}

	public RelayCommand cmdnextDaytotalCred
	{
		get
		{
			return nextDayTotalCredCommand;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(nextDayTotalCredCommand, value))
			{
				nextDayTotalCredCommand = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184506163));
			}
		}
	}

	public RelayCommand cmdRefreshWin
	{
		get
		{
			return refreshWinCommand;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(refreshWinCommand, value))
			{
				refreshWinCommand = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184506153));
			}
		}
	}

	public RelayCommand cmdAddFunds
	{
		get
		{
			return addFundsCommand;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(addFundsCommand, value))
			{
				addFundsCommand = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184506117));
			}
		}
	}

	public Brush CLR_TotalCred
	{
		get
		{
			return totalCredBrush;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(totalCredBrush, value))
			{
				totalCredBrush = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184506227));
			}
		}
	}

	public Brush CLR_totalUtilization
	{
		get
		{
			return totalUtilizationBrush;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(totalUtilizationBrush, value))
			{
				totalUtilizationBrush = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184506223));
			}
		}
	}

	public Brush CLR_mtomMarginPerc
	{
		get
		{
			return mtomMarginPercBrush;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(mtomMarginPercBrush, value))
			{
				mtomMarginPercBrush = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184506182));
			}
		}
	}

	public Brush CLR_nextDaytotalCred
	{
		get
		{
			return nextDayTotalCredBrush;
		}
		set
		{
			SingleViewLimitWinVModel singleViewLimitWinVModel = this;
			if (!object.Equals(nextDayTotalCredBrush, value))
			{
				nextDayTotalCredBrush = value;
				singleViewLimitWinVModel.OnPropertyChanged(n.cor(-184506299));
			}
		}
	}

	public SingleViewLimitWinVModel()
	{
		// Every collection and command is created up front, so bindings and the view's column
		// chooser never see null.
		utilizeData = new MarginUtilizeData();
		Data = new ObservableCollection<DataPoint>();
		allLevels = new ObservableCollection<string>();
		paramsByLevel = new Dictionary<string, RedParamItem>();
		cmdTotalCred = new RelayCommand(delegate
		{
			ShowBreakup(BreakupView.TotalCredit);
		});
		cmdtotalUtilization = new RelayCommand(delegate
		{
			ShowBreakup(BreakupView.TotalUtilization);
		});
		cmdmtomMarginPerc = new RelayCommand(delegate
		{
			ShowBreakup(BreakupView.MtomMarginPerc);
		});
		cmdnextDaytotalCred = new RelayCommand(delegate
		{
			ShowBreakup(BreakupView.NextDayCredit);
		});
		cmdAddFunds = new RelayCommand(delegate
		{
			AddFunds();
		});
		cmdRefreshWin = new RelayCommand(delegate
		{
			RefreshLimits();
		});
	}

	internal void AttachView(SingleViewLimitWin window)
	{
		view = window;
	}

	/// <summary>
	/// Returns false without sending anything when no id is given and the user is not a client or
	/// has no accounts. Returning true only means the request was sent, because results arrive
	/// later through OnLimitsResponse.
	/// </summary>
	internal bool RequestLimits(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			if (NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.CLIENT)
			{
				return false;
			}
			if (NorenStores.entityStore.GetAccounts()?.Count == 0)
			{
				return false;
			}
			// The default id is the ClientId level property name joined to the first account.
			id = UFT_Helper.GetPropNameForLevel(EntityType.ClientId) + NorenStores.entityStore.GetAccounts()[0];
		}
		requestedEntityId = id;
		RedGetParamInput redGetParamInput = new RedGetParamInput();
		redGetParamInput.EntityId = id;
		// UFTConstants.abfk is sent as the context; OnLimitsResponse compares it to drop responses
		// that carry a different context.
		ReqBroker.RequestClientLimitsAllLvl(OnLimitsResponse, redGetParamInput, UFTConstants.abfk, false);
		UFT_Helper.ShowLogMessage(n.cor(-184506258) + requestedEntityId, n.cor(-184315367), LogMsgType.Info);
		return true;
	}

	internal void ShowParamItem(RedParamItem item)
	{
		if (item == null)
		{
			return;
		}
		selectedParamItem = item;
		utilizeData.redParam = item.redParam;
		// The display id joins the first two EntityInfo entries with a separator.
		entityId = item.EntityInfo[0] + n.cor(-184302345) + item.EntityInfo[1];
		// Totals are computed before the breakup because ShowBreakup writes them into the label.
		UpdateTotals();
		ShowBreakup(BreakupView.TotalCredit);
	}

	private void ShowBreakup(BreakupView breakup)
	{
		// Without a loaded record the chart and highlights are left as they are.
		if (utilizeData == null || utilizeData.redParam == null)
		{
			return;
		}
		RedParam redParam = utilizeData.redParam;
		// The chart and all four highlights are cleared so that only the chosen total ends up
		// gray.
		Data.Clear();
		CLR_TotalCred = TransparentBrush;
		CLR_totalUtilization = TransparentBrush;
		CLR_mtomMarginPerc = TransparentBrush;
		CLR_nextDaytotalCred = TransparentBrush;
		switch (breakup)
		{
		case BreakupView.TotalCredit:
			totalLbl = n.cor(-184506359) + totalCred.ToString(n.cor(-184405029));
			CLR_TotalCred = new SolidColorBrush(Colors.Gray);
			AddSlice(n.cor(-184506337), redParam.Limits.Cash);
			AddSlice(n.cor(-184506331), redParam.Limits.Payin);
			AddSlice(n.cor(-184506314), redParam.Limits.Payout);
			AddSlice(n.cor(-184505894), redParam.Limits.DaylongCash);
			AddSlice(n.cor(-184505875), redParam.Limits.UnclearedCash);
			AddSlice(n.cor(-184505872), redParam.Limits.BrokerCollateral);
			AddSlice(n.cor(-184505960), redParam.Limits.AuxBrokerCollateral);
			// The sign is flipped, so a CacSellCredit of -500 becomes a slice of 500.
			AddSlice(n.cor(-184505950), redParam.Margins.CacSellCredit * -1.0);
			break;
		case BreakupView.TotalUtilization:
			totalLbl = n.cor(-184506040) + totalUtilization.ToString(n.cor(-184405029));
			CLR_totalUtilization = new SolidColorBrush(Colors.Gray);
			AddSlice(n.cor(-184327065), redParam.Margins.Span);
			AddSlice(n.cor(-184329599), redParam.Margins.Premium);
			AddSlice(n.cor(-184506020), redParam.Margins.VarElm);
			AddSlice(n.cor(-184340066), redParam.Margins.Exposure);
			AddSlice(n.cor(-184506006), redParam.Margins.CacBuyUsed);
			AddSlice(n.cor(-184506000), redParam.Margins.MarginProtection);
			AddSlice(n.cor(-184506107), redParam.Margins.ScripBasket);
			AddSlice(n.cor(-184506071), redParam.Margins.Realized);
			AddSlice(n.cor(-184506053), redParam.Margins.Unrealized);
			AddSlice(n.cor(-184504625), redParam.Margins.AdditionalMargin);
			AddSlice(n.cor(-184504617), redParam.Margins.SpecialMargin);
			AddSlice(n.cor(-184504582), redParam.Margins.TenderMargin);
			AddSlice(n.cor(-184504690), redParam.Margins.DeliveryMargin);
			// Falls back to one MarginUsed slice only when none of the component calls above added
			// a point.
			if (Data.Count == 0)
			{
				AddSlice(n.cor(-184504684), redParam.Margins.MarginUsed);
			}
			break;
		case BreakupView.MtomMarginPerc:
			totalLbl = n.cor(-184504666) + mtomMarginPerc.ToString(n.cor(-184405029));
			CLR_mtomMarginPerc = new SolidColorBrush(Colors.Gray);
			AddSlice(n.cor(-184504753), redParam.Margins.MtomCurrentPerc);
			AddSlice(n.cor(-184504747), redParam.Margins.MarginCurrentPerc);
			break;
		case BreakupView.NextDayCredit:
			totalLbl = n.cor(-184504707) + nextDaytotalCred.ToString(n.cor(-184405029));
			CLR_nextDaytotalCred = new SolidColorBrush(Colors.Gray);
			AddSlice(n.cor(-184328343), redParam.Margins.Realized);
			break;
		}
	}

	private void UpdateTotals()
	{
		if (utilizeData == null || utilizeData.redParam == null)
		{
			return;
		}
		RedParam redParam = utilizeData.redParam;
		// Seven limit fields plus Margins.Collateral; for example Cash 1000, Payin 200 and
		// Collateral 300, with the rest 0, give 1500.
		totalCred = redParam.Limits.Cash + redParam.Limits.Payin + redParam.Limits.Payout + redParam.Limits.DaylongCash + redParam.Limits.UnclearedCash + redParam.Limits.BrokerCollateral + redParam.Limits.AuxBrokerCollateral + redParam.Margins.Collateral;
		// MarginUsed with the sign of CacSellCredit flipped; MarginUsed 400 and CacSellCredit 100
		// give 300.
		totalUtilization = redParam.Margins.MarginUsed + redParam.Margins.CacSellCredit * -1.0;
		mtomMarginPerc = redParam.Margins.MtomCurrentPerc + redParam.Margins.MarginCurrentPerc;
		nextDaytotalCred = redParam.Margins.Realized;
		// Total credit minus MarginUsed; with the numbers above, 1500 − 400 = 1100, formatted as
		// text.
		availMargin = (totalCred - redParam.Margins.MarginUsed).ToString(n.cor(-184405029));
	}

	private void AddFunds()
	{
		// Falls back to the secure URL launcher window only when the main window reports that
		// launching the web page failed.
		if (!NorenStores.mainWindowViewModel.LaunchWebPage(n.cor(-184331823)))
		{
			UFT_Invoker.InvokeWindow_SecureUrlLauncher(null, null, null, 1, n.cor(-184504827), false);
		}
	}

	private void RefreshLimits()
	{
		// Refresh does nothing until some entity has been requested. It stays disabled until the
		// final response arrives.
		if (!string.IsNullOrEmpty(requestedEntityId))
		{
			bEnableRefresh = false;
			Data.Clear();
			// Clearing the levels, the selected level and selectedParamItem before re-requesting
			// lets AddLevel auto-select the first level of the new response again.
			paramsByLevel.Clear();
			allLevels.Clear();
			selectedParamItem = null;
			selectedLvl = string.Empty;
			RedGetParamInput redGetParamInput = new RedGetParamInput();
			redGetParamInput.EntityId = requestedEntityId;
			ReqBroker.RequestClientLimitsAllLvl(OnLimitsResponse, redGetParamInput, UFTConstants.abfk, false);
			UFT_Helper.ShowLogMessage(n.cor(-184506258) + requestedEntityId, n.cor(-184315367), LogMsgType.Info);
		}
	}

	public void OnLimitsResponse(IExtensible response, bool isLast, byte[] context, byte[] extra)
	{
		// Invoke runs the handler synchronously on the UI thread, because it changes collections
		// that the view is bound to.
		Application.Current.Dispatcher.Invoke((Action)delegate
		{
			if (!isLast)
			{
				RedParam redParam = response as RedParam;
				// A response with a null context passes the check; only a context that differs
				// from the sent key is dropped.
				if (context != null && Encoding.ASCII.GetString(context) != UFTConstants.abfk)
				{
					return;
				}
				AddLevel(redParam);
			}
			else
			{
				// The final message carries no record; it only re-enables refresh and logs
				// completion.
				bEnableRefresh = true;
				UFT_Helper.ShowLogMessage(n.cor(-184505841) + requestedEntityId, string.Empty, LogMsgType.Info);
			}
		});
	}

	private void AddLevel(RedParam redParam)
	{
		// Drops null records and records for any entity other than the requested one, such as late
		// replies to an earlier request.
		if (redParam != null && !(requestedEntityId != redParam.Limits.EntityId))
		{
			string text = RedParamItem.GetLevel(redParam);
			// A blank level gets a fixed fallback name, so it can still be listed and selected.
			if (string.IsNullOrWhiteSpace(text))
			{
				text = n.cor(-184504792);
			}
			RedParamItem redParamItem = new RedParamItem();
			redParamItem.Update_Param(redParam);
			// When a level repeats, the first item received is kept and the new one is discarded.
			if (!paramsByLevel.ContainsKey(text))
			{
				allLevels.Add(text);
				paramsByLevel.Add(text, redParamItem);
			}
			// Selects only while nothing is shown, so the first level to arrive is displayed and
			// later levels just join the list.
			if (paramsByLevel.Count > 0 && selectedParamItem == null)
			{
				selectedLvl = text;
			}
		}
	}

	/// <summary>
	/// Returns the model to its idle state. The empty requestedEntityId makes refresh a no-op and
	/// makes AddLevel ignore responses with a non-empty entity id.
	/// </summary>
	public void Reset()
	{
		Data.Clear();
		paramsByLevel.Clear();
		allLevels.Clear();
		bEnableRefresh = true;
		selectedParamItem = null;
		requestedEntityId = string.Empty;
		// The level map is already empty here, so this selection shows nothing and only clears the
		// name.
		selectedLvl = string.Empty;
		totalLbl = string.Empty;
		totalCred = 0.0;
		totalUtilization = 0.0;
		mtomMarginPerc = 0.0;
		nextDaytotalCred = 0.0;
		// Null rather than empty, matching the state before any record was loaded.
		availMargin = null;
	}
}
