/*
 * Backs a multi-leg composite order book grid. It holds the selected rows, exposes commands bound
 * by the view, and turns each command into a request to the order, request or Blu brokers, or into
 * a window reached through NorenStores. ActualSelectedItem takes a row, and its setter maps a leg
 * row to its parent order in SelectedItem, which the single-order commands read. SelectedItems
 * feeds the batch commands for cancel, link and unlink. Expand and collapse need the view, so
 * OnOrdEntryInvoked must be called with it first.
 */
using System.Collections.ObjectModel;
using DevExpress.Data.Filtering;
using DevExpress.Export;
using DevExpress.Xpf.Grid;
using MilaBex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SyvaDex;
using SyvaDex.UFT_Stores;
using System.Reflection.Emit;
using DevExpress.Mvvm;
using static MilaBex.UFT_Convertor;
using OmsProtos;
using System.Security;
using static MilaBex.NorenConstants;
using SyreVex;
using System.Windows.Media.Animation;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SyvaDex
{
	public sealed class MLCompOrdBookViewModel : BaseWinViewModel
	{
		/// <summary>
		/// View set by OnOrdEntryInvoked; ExpandTree and CollapseTree do nothing while it is null.
		/// </summary>
		MLCompOrdBook? _vwCompOrdBook;
		public int IndexNo = 0;

		/// <summary>
		/// Keyed by order ID as a string; ExecuteModifyOrderWindowCmd looks up a leg's parent order
		/// here.
		/// </summary>
		readonly Dictionary<string, OrderBookItem> _OrderBookLookup = [];
		public ObservableCollection<OrderBookItem> OrderBookList { get => _OrderBookList; set { if (Equals(_OrderBookList, value)) return; _OrderBookList = value; OnPropertyChanged(nameof(OrderBookList)); } }
		ObservableCollection<OrderBookItem> _OrderBookList;

		public ObservableCollection<OrderBookItem> SelectedItems { get => _SelectedItems; set { if (Equals(_SelectedItems, value)) return; _SelectedItems = value; OnPropertyChanged(nameof(SelectedItems)); } }
		ObservableCollection<OrderBookItem> _SelectedItems;

		/// <summary>
		/// Read through from the shared multi-leg order book view model; null when that store entry
		/// has not been created.
		/// </summary>
		public ObservableCollection<OrderBookItem>? OrdersList => NorenStores.multiLegOrderBookViewModel?.MLCompOrders;

		public OrderBookItem SelectedItem { get => _SelectedItem; set { if (Equals(_SelectedItem, value)) return; _SelectedItem = value; OnPropertyChanged(nameof(SelectedItem)); } }
		OrderBookItem _SelectedItem;

		/// <summary>
		/// The setter resolves the row to the order that single-order commands act on. A row with a
		/// nonzero ParentID and no children is a leg: its parent is fetched from the multi-leg
		/// store and becomes SelectedItem, and if that parent is not found, SelectedItem keeps its
		/// old value. Any other row, or null, is copied to SelectedItem as is. Example: selecting a
		/// leg row with ParentID 501 selects order 501.
		/// </summary>
		public OrderBookItem ActualSelectedItem
		{
			get => _ActualSelectedItem;

			set
			{
				if (Equals(_ActualSelectedItem, value)) return;
				_ActualSelectedItem = value;
				OnPropertyChanged(nameof(ActualSelectedItem));

				if (_ActualSelectedItem != null)
				{
					if (_ActualSelectedItem.ParentID!=0 && _ActualSelectedItem.bHasChildren == false)
					{
						var objItem = NorenStores.multiLegOrderBookViewModel.GetOrder(_ActualSelectedItem.ParentID);

						if (objItem != null) SelectedItem = objItem;
					}
					else
					{
						SelectedItem = _ActualSelectedItem;
					}
				}
				else
				{
					SelectedItem = _ActualSelectedItem;
				}
			}
		}

		public OrderBookItem _ActualSelectedItem;

		public RCommand<object> cmdModifyOrder { get => _cmdModifyOrder; set { if (Equals(_cmdModifyOrder, value)) return; _cmdModifyOrder = value; OnPropertyChanged(nameof(cmdModifyOrder)); } }
		RCommand<object> _cmdModifyOrder;
		public RCommand<object> cmdCancelOrder { get => _cmdCancelOrder; set { if (Equals(_cmdCancelOrder, value)) return; _cmdCancelOrder = value; OnPropertyChanged(nameof(cmdCancelOrder)); } }
		RCommand<object> _cmdCancelOrder;
		public RelayCommand cmdExpandAll { get => _cmdExpandAll; set { if (Equals(_cmdExpandAll, value)) return; _cmdExpandAll = value; OnPropertyChanged(nameof(cmdExpandAll)); } }
		RelayCommand _cmdExpandAll;
		public RelayCommand cmdCollapseAll { get => _cmdCollapseAll; set { if (Equals(_cmdCollapseAll, value)) return; _cmdCollapseAll = value; OnPropertyChanged(nameof(cmdCollapseAll)); } }
		RelayCommand _cmdCollapseAll;
		public RCommand<object> cmdAcceptOrder { get => _cmdAcceptOrder; set { if (Equals(_cmdAcceptOrder, value)) return; _cmdAcceptOrder = value; OnPropertyChanged(nameof(cmdAcceptOrder)); } }
		RCommand<object> _cmdAcceptOrder;
		public RCommand<object> cmdRejectOrder { get => _cmdRejectOrder; set { if (Equals(_cmdRejectOrder, value)) return; _cmdRejectOrder = value; OnPropertyChanged(nameof(cmdRejectOrder)); } }
		RCommand<object> _cmdRejectOrder;
		public RCommand<object> cmdOrderLinkBlu { get => _cmdOrderLinkBlu; set { if (Equals(_cmdOrderLinkBlu, value)) return; _cmdOrderLinkBlu = value; OnPropertyChanged(nameof(cmdOrderLinkBlu)); } }
		RCommand<object> _cmdOrderLinkBlu;
		public RCommand<object> cmdOrderUnlinkBlu { get => _cmdOrderUnlinkBlu; set { if (Equals(_cmdOrderUnlinkBlu, value)) return; _cmdOrderUnlinkBlu = value; OnPropertyChanged(nameof(cmdOrderUnlinkBlu)); } }
		RCommand<object> _cmdOrderUnlinkBlu;
		public RCommand<object> cmdBuyOrdEntry { get => _cmdBuyOrdEntry; set { if (Equals(_cmdBuyOrdEntry, value)) return; _cmdBuyOrdEntry = value; OnPropertyChanged(nameof(cmdBuyOrdEntry)); } }
		public RCommand<object> cmdSellOrdEntry { get => _cmdSellOrdEntry; set { if (Equals(_cmdSellOrdEntry, value)) return; _cmdSellOrdEntry = value; OnPropertyChanged(nameof(cmdSellOrdEntry)); } }
		RCommand<object> _cmdBuyOrdEntry;
		RCommand<object> _cmdSellOrdEntry;

		/// <summary>
		/// Starts with empty collections and wires each command built here to its handler method.
		/// </summary>
		public MLCompOrdBookViewModel()
		{
			OrderBookList = [];
			SelectedItems = [];
			cmdModifyOrder = new RCommand<object>("UNREADABLE", ExecuteModifyOrderWindowCmd);
			cmdCancelOrder = new RCommand<object>("UNREADABLE", ExecuteCancelOrder);
			cmdExpandAll = new RelayCommand(OnExpand);
			cmdCollapseAll = new RelayCommand(OnCollapse);
			cmdAcceptOrder = new RCommand<object>("UNREADABLE", ExecuteAcceptOrder);
			cmdRejectOrder = new RCommand<object>("UNREADABLE", ExecuteRejectOrder);
			cmdOrderLinkBlu = new RCommand<object>("UNREADABLE", OnOrderLinkBluInv);
			cmdOrderUnlinkBlu = new RCommand<object>("UNREADABLE", OnOrderUnlinkBluInv);
			cmdBuyOrdEntry = new RCommand<object>("UNREADABLE", OnOrdEntryInvoke);
			cmdSellOrdEntry = new RCommand<object>("UNREADABLE", OnSellOrdEntryInvoke);
		}

		/// <summary>
		/// Must be called with the view before cmdExpandAll or cmdCollapseAll can act.
		/// </summary>
		internal void OnOrdEntryInvoked(MLCompOrdBook obj)
		{
			_vwCompOrdBook = obj;
		}

		public OrderBookItem prevSelectedItem { get => _prevSelectedItem; set { if (Equals(_prevSelectedItem, value)) return; _prevSelectedItem = value; OnPropertyChanged(nameof(prevSelectedItem)); } }
		OrderBookItem _prevSelectedItem;

		public RCommand<object> cmdReGenerateOrder { get => _cmdReGenerateOrder; set { if (Equals(_cmdReGenerateOrder, value)) return; _cmdReGenerateOrder = value; OnPropertyChanged(nameof(cmdReGenerateOrder)); } }
		RCommand<object> _cmdReGenerateOrder;
		public RCommand<object> cmdExitOrder { get => _cmdExitOrder; set { if (Equals(_cmdExitOrder, value)) return; _cmdExitOrder = value; OnPropertyChanged(nameof(cmdExitOrder)); } }
		RCommand<object> _cmdExitOrder;
		public RCommand<object> cmdUpdateLimits { get => _cmdUpdateLimits; set { if (Equals(_cmdUpdateLimits, value)) return; _cmdUpdateLimits = value; OnPropertyChanged(nameof(cmdUpdateLimits)); } }
		RCommand<object> _cmdUpdateLimits;
		public RCommand<object> cmdOrderHistory { get => _cmdOrderHistory; set { if (Equals(_cmdOrderHistory, value)) return; _cmdOrderHistory = value; OnPropertyChanged(nameof(cmdOrderHistory)); } }
		RCommand<object> _cmdOrderHistory;
		public RCommand<object> cmdRiskViolations { get => _cmdRiskViolations; set { if (Equals(_cmdRiskViolations, value)) return; _cmdRiskViolations = value; OnPropertyChanged(nameof(cmdRiskViolations)); } }
		RCommand<object> _cmdRiskViolations;

		/// <summary>
		/// The setter also writes the value to the multi-leg order book view model, so that store
		/// follows each change made here.
		/// </summary>
		int _iCompOrd;
		public int iCompOrd
		{
			get => _iCompOrd;
			set
			{
				if (_iCompOrd == value) return;
				_iCompOrd = value;
				OnPropertyChanged(nameof(iCompOrd));
				NorenStores.multiLegOrderBookViewModel.iCompOrd = _iCompOrd; // saving value in setting store
			}
		}

		/// <summary>
		/// Returns without action when IsRoleEnabled reports true for the decrypted key. With no
		/// selected composite order, the buy window opens for the row selected in the open-orders
		/// panel instead.
		/// </summary>
		void OnOrdEntryInvoke(object p)
		{
			if (UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("9sjJ8sXFuLqnpwAo1cj7uw=="))) return;
			if (SelectedItem == null) NorenStores.uft_GCommands.OpenBuyOrder(NorenStores.multiLegOrderBookViewModel?.openOrdersPanel.vwA.SelectedItem);
			else NorenStores.uft_GCommands.OpenBuyOrder(SelectedItem);
		}

		/// <summary>
		/// Sell-side counterpart of OnOrdEntryInvoke, with the same role check and the same
		/// fallback to the open-orders panel selection.
		/// </summary>
		void OnSellOrdEntryInvoke(object p)
		{
			if (UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("9sjJ8sXFuLqnpwAo1cj7uw=="))) return;
			if (SelectedItem == null) NorenStores.uft_GCommands.OpenSellOrder(NorenStores.multiLegOrderBookViewModel?.openOrdersPanel.vwA.SelectedItem);
			else NorenStores.uft_GCommands.OpenSellOrder(SelectedItem);
		}

		/// <summary>
		/// Sends an SNO close request for the selected order. The two SNO type constants take
		/// SnoNorenOrdNum and other types take OrderNum, parsed as ulong.
		/// </summary>
		void ExecuteExitOrderPlacementWindowCmd(object p)
		{
			if (SelectedItem == null) return;
			OrderBroker.SendSnoCloseOrders(new RedSqroff { Product = ExchProd_Data.ConvertProduct(SelectedItem.Product), NorenOrdNum = ulong.Parse(SelectedItem.SnoOrderType == UFTConstants.CONST_STR_FOR_SNO || SelectedItem.SnoOrderType == UFTConstants.CONST_STR_FOR_SNO_RM ? SelectedItem.SnoNorenOrdNum : SelectedItem.OrderNum) });
		}

		/// <summary>
		/// Requests regeneration of SNO orders for the selected order. An order with no SNO type
		/// and no filled quantity is refused with a warning. The number sent is SnoNorenOrdNum for
		/// the two SNO type constants, otherwise OrderNum.
		/// </summary>
		public void OnOrderReGenerate(object p)
		{
			if (SelectedItem == null) return;
			if (SelectedItem.SnoOrderType == null && SelectedItem.TotalFillQty == 0)
			{
				UFT_Helper.ShowMessageBox(null, BrineLor.CAPTION_Info, "SNO-Order only creates for Market-Orders. So re-generate is not possible for non-executed non market orders. Please modify the order and send again", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			RedSqroff objReq = new();
			objReq.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product);
			if (SelectedItem.SnoOrderType == UFTConstants.CONST_STR_FOR_SNO || SelectedItem.SnoOrderType == UFTConstants.CONST_STR_FOR_SNO_RM)
			{
				objReq.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
			}
			else objReq.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);
			UFT_Helper.ShowLogMessage("Re-generation SNO orders for " + objReq.NorenOrdNum.ToString());
			OrderBroker.SendReGenerateOrders(objReq);
		}

		/// <summary>
		/// Follows the same flow as OnOrderReGenerate, with a DataValidator product check before
		/// the fill check, and ends in SendSnoCloseOrders. Example: an order of another type with
		/// OrderNum "1200" and a fill of 5 sends NorenOrdNum 1200.
		/// </summary>
		public void OnSnoSqOff(object obj)
		{
			if (SelectedItem == null) return;
			if (!DataValidator.IsProductAllowed(SelectedItem)) return;
			if (SelectedItem.SnoOrderType == null && SelectedItem.TotalFillQty == 0)
			{
				UFT_Helper.ShowMessageBox(null, BrineLor.CAPTION_Info, "SNO square off allowed only for Market-Orders or Partially Executed orders. So sq-off is not possible for non-executed non market orders", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			RedSqroff objReq = new();
			objReq.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product);
			if (SelectedItem.SnoOrderType == UFTConstants.CONST_STR_FOR_SNO || SelectedItem.SnoOrderType == UFTConstants.CONST_STR_FOR_SNO_RM)
			{
				objReq.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
			}
			else
			{
				objReq.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);
			}
			UFT_Helper.ShowLogMessage("SNO square off for " + objReq.NorenOrdNum.ToString());
			OrderBroker.SendSnoCloseOrders(objReq);
		}

		/// <summary>
		/// Fetches entity limits for either the LvlInfoFormat passed in or, when the argument is
		/// null, one parsed from the selected order's text with messages on failure. A non-null
		/// argument of another type makes objLvl null, and the method returns.
		/// </summary>
		public void ExecutePositionLmtWindowCmd(object obj)
		{
			LvlInfoFormat objLvl = null;
			if (obj != null)
			{
				objLvl = obj as LvlInfoFormat;
			}
			else
			{
				objLvl = GetOrdLevelInfo(true);
			}
			if (objLvl == null) return;
			// EntityId is the level's property-name prefix joined to the entity ID.
			RedGetParamInput objReq = new()
			{
				EntityId = UFT_Helper.GetPropNameForLevel(objLvl.entityType) + objLvl.strEntityId
			};
			// Segment takes precedence over exchange, and only one of the two is set on the
			// request.
			if (!string.IsNullOrEmpty(objLvl.strSegment)) objReq.Segment = objLvl.strSegment;
			else if (!string.IsNullOrEmpty(objLvl.strExchange)) objReq.ExchSeg = objLvl.strExchange;
			if (!string.IsNullOrEmpty(objLvl.strProduct)) objReq.Product = ExchProd_Data.ConvertProduct(objLvl.strProduct);
			// The response goes to the NorenUFT handler's OnGetRedParam, tagged with the
			// order-book source constant.
			ReqBroker.ReqGetEntityLimitsToSet(new OnResponse(NorenStores.NorenUFT_Handler.OnGetRedParam), objReq, true, UFTConstants.CONST_STR_GET_ENTITY_LIMIT_FROM_ORD_BOOK);
		}

		/// <summary>
		/// Returns the entity level parsed from the selected order's text. It returns null when
		/// there is no selection, the text is blank, none of the four markers appears, parsing
		/// fails or the entity ID is empty. Messages appear only for the blank-text and
		/// missing-marker cases, and only when bShowMsg is true.
		/// </summary>
		public  LvlInfoFormat GetOrdLevelInfo(bool bShowMsg)
		{
			if (SelectedItem == null) return null;

			if (string.IsNullOrWhiteSpace(SelectedItem.OrderText))
			{
				if (bShowMsg) UFT_Helper.ShowMessageBox(null, BrineLor.CAPTION_Info, "Order text is empty", MessageBoxButton.OK, MessageBoxImage.Information);
				return null;
			}

			if (!SelectedItem.OrderText.Contains("OBL: CLID: ") && !SelectedItem.OrderText.Contains("OBL: PAN: ") && !SelectedItem.OrderText.Contains("OBL: PARENT: ") && !SelectedItem.OrderText.Contains("Blu_OBPara : "))
			{
				if (bShowMsg) UFT_Helper.ShowMessageBox(null, BrineLor.CAPTION_Info, "CLID or PAN or Parent not found", MessageBoxButton.OK, MessageBoxImage.Information);
				return null;
			}

			LvlInfoFormat objLvl = UFT_Helper.GetEntityInfoFromObject(SelectedItem.OrderText);
			if (objLvl == null) return null;
			if (string.IsNullOrEmpty(objLvl.strEntityId)) return null;
			return objLvl;
		}

		/// <summary>
		/// Passes SelectedItem, which may be null, to the main order book view model's history
		/// command; nothing happens if that view model is not created.
		/// </summary>
		public void ExecuteOrderHistWindowCmd(object obj)
		{
			NorenStores.orderBookViewModel?.OrderHistoryCmd(SelectedItem);
		}

		/// <summary>
		/// Collects the parent order of each selected row, treating a row with ParentID 0 as its
		/// own parent. Parents that are not found are skipped, and each parent is kept once. The
		/// list, possibly empty, goes to the link view model, which is created on first use.
		/// </summary>
		public void OnOrderLinkBluInv(object obj)
		{
			ObservableCollection<OrderBookItem> objOBLst = [];
			if (SelectedItems == null || SelectedItems.Count == 0)
			{
				UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, "Please select orders in order book before this function", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			OrderBookItem ObItem = null;
			// The loop variable hides the SelectedItem property inside this loop.
			foreach (OrderBookItem SelectedItem in SelectedItems)
			{
				if (SelectedItem.ParentID == 0) ObItem = SelectedItem;
				else ObItem = NorenStores.multiLegOrderBookViewModel.GetOrder(SelectedItem.ParentID);

				if (ObItem == null) continue;
				if (!objOBLst.Contains(ObItem)) objOBLst.Add(ObItem);
			}

			if (NorenStores.orderLinkViewModel == null) NorenStores.orderLinkViewModel = new OrderLinkViewModel();
			NorenStores.orderLinkViewModel.LinkOrder(objOBLst);
		}

		/// <summary>
		/// Collects distinct parent basket orders from the selection and sends them to Blu for
		/// unlinking. Baskets with an AlgoName are left out and only logged.
		/// </summary>
		public void OnOrderUnlinkBluInv(object obj)
		{
			OrderBookItem ObItem; ObservableCollection<OrderBookItem> objOBLst;
			// Becomes the message when one row is selected and nothing is collected. It keeps this
			// default text when that row's parent is not found or is not a basket.
			string strOrdId = "Order Number";
			objOBLst = [];
			if (SelectedItems == null || SelectedItems.Count == 0)
			{
				UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, "Please select orders in order book before this function", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			ObItem = null;
			foreach (var SelectedItem in SelectedItems)
			{
				if (SelectedItem == null) continue;
				if (SelectedItem.ParentID == 0) ObItem = SelectedItem;
				else ObItem = NorenStores.multiLegOrderBookViewModel.GetOrder(SelectedItem.ParentID);

				if (ObItem == null) continue;
				if (!ObItem.IsBasketOrder) continue;
				if (objOBLst.Contains(ObItem)) continue;

				
				if (!string.IsNullOrEmpty(ObItem.AlgoName))
				{
					strOrdId = "Parent Order " + ObItem.OrderNum;
					UFT_Helper.ShowLogMessage(strOrdId);
				}
				else objOBLst.Add(ObItem);
			}
			
			// Example: one selected algo basket with OrderNum 77 shows "Parent Order 77". Several
			// selected rows with no usable basket show the not-found text instead.
			if (objOBLst.Count == 0)
			{
				if (SelectedItems?.Count == 1)
				{
					UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, strOrdId, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				else
				{
					UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, "Basket Orders not found.", MessageBoxButton.OK, MessageBoxImage.Information);
				}
				return;
			}

			NorenStores.bluActions.UnlinkOrders(objOBLst);
		}

		/// <summary>
		/// Acts only once the view is set and its grid exists; the nodes are expanded on
		/// ordBookView.
		/// </summary>
		private void ExpandTree()
		{
			if (_vwCompOrdBook != null && _vwCompOrdBook.ordBookGrid != null)
				_vwCompOrdBook.ordBookView.ExpandAllNodes();
		}
		private void CollapseTree()
		{
			if (_vwCompOrdBook != null && _vwCompOrdBook.ordBookGrid != null)
				_vwCompOrdBook.ordBookView.CollapseAllNodes();
		}

		/// <summary>
		/// Cancels each selected order that has an order number and passes
		/// DataValidator.CanCancelOrder. strOMsg carries the validator's reason through ref and is
		/// shown only when exactly one row is selected and it fails.
		/// </summary>
		public void ExecuteCancelOrder(object p)
		{
			List<string> objOrdNumLst = [];
			string msg = string.Empty;
			string strOMsg = string.Empty;

			if (SelectedItems.Count == 0) return; // for coding safe

			foreach (var ordObj in SelectedItems)
			{
				if (ordObj != null && (!string.IsNullOrEmpty(ordObj.OrderNum)) && DataValidator.CanCancelOrder(ordObj, ref strOMsg, false, true)) objOrdNumLst.Add(ordObj.OrderNum);
			}

			if (objOrdNumLst.Count == 0)
			{
				if (SelectedItems.Count == 1) UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, strOMsg, MessageBoxButton.OK, MessageBoxImage.Information);
				else UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, "One or more selected orders cannot be Cancelled. Refer Log-Details and Cancelled Order-Book for more details", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			// A confirmation is asked for unless the setting is false, and the setting defaults to
			// true.
			if (NorenStores.settingsStore.GetValue(UFTConstants.CONST_STR_APP_CFRM_BEFORE_CANCEL, true))
			{
				if (objOrdNumLst.Count == 1) msg = "You have selected " + objOrdNumLst[0] + " to be Cancelled. Do you want to continue?";
				else msg = "You have selected " + objOrdNumLst.Count + " order(s) to be Cancelled. Do you want to continue?";
				var dlgRes = UFT_Helper.ShowMessageBox(App.MainWindow, "Confirmation", msg, MessageBoxButton.YesNo, MessageBoxImage.Warning);
				if (dlgRes != (int)NorenConstants.ResMessageBox.Yes) return;
			}

			// Example: with 3 orders selected and 2 cancellable, the prompt says 2 order(s) and
			// each cancel is sent with bIsCanAll true. A single cancel sends false.
			bool bIsCanAll = objOrdNumLst.Count > 1;

			foreach (string strSelOrd in objOrdNumLst)
			{
				// Each request is marked as user-sourced with the logged-in user ID; GetULongValue
				// converts the order number string.
				CancelOrderParams req = new()
				{
					NorenOrdNum = GetULongValue(strSelOrd),
					OrdSrc = "USER",
					SrcUserId = NorenStores.userData.LoggedInUser
				};
				NorenStores.norenBroker.CancelOrder(req, bIsCanAll, string.Empty);
			}
			UFT_Helper.PlaySound();
		}

		/// <summary>
		/// Opens the order entry window to modify a spread order, and only orders whose PriceType
		/// or OpType is LIMIT pass. The spread parent is the selected item when its ParentID is 0,
		/// otherwise the entry found in _OrderBookLookup. The method returns when no parent is
		/// found or the parent has no Leg2Info.
		/// </summary>
		public void ExecuteModifyOrderWindowCmd(object p)
		{
			if (SelectedItem == null) return;
			if (!DataValidator.CanModifyOrder(SelectedItem, true)) return;
			if (SelectedItem.PriceType != "LIMIT" && SelectedItem.OpType != "LIMIT")
			{
				UFT_Helper.ShowMessageBox(App.MainWindow, "Conditional Orders Cannot be modified", "Only Limit orders can be modified from Order Book. For Other Price Type, Please Cancel killed Order and re-enter order to modify", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			OrderEntryWindow winModify = NorenStores.NorenWindows.orderEntryWindow;

			bool Islegtwo = false;

			// for spread orders
			OrderBookItem? SpdOrdObj = null;
			if (SelectedItem.ParentID == 0) SpdOrdObj = SelectedItem;
			else if (_OrderBookLookup.ContainsKey(SelectedItem.ParentID.ToString())) SpdOrdObj = _OrderBookLookup[SelectedItem.ParentID.ToString()];
			if (SpdOrdObj == null) return;
			if (SpdOrdObj.Leg2Info == null) return;

			// True when leg two's TransactionType is BUY; this flag is passed to FillOrderEntry
			// with the spread parent.
			Islegtwo = SpdOrdObj.Leg2Info.TransactionType == "BUY" ? true : false;
			// The view model is reset and filled before it becomes the current view model and the
			// control is loaded, focused and shown.
			NorenStores.orderEntryViewModel.ResetOrderEntry(false);
			NorenStores.orderEntryViewModel.FillOrderEntry(SpdOrdObj, Islegtwo);

			NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
			winModify.LoadControl(NorenStores.NorenWindows.orderEntry);
			DataValidator.FocusPriceOrQtyForModify(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, winModify);
			UFT_Invoker.InvokeWindow(winModify, false, null);
		}
		/// <summary>
		/// Accepts the selected order after DataValidator.CanReleaseOrder, without a confirmation,
		/// and then reports it.
		/// </summary>
		public void ExecuteAcceptOrder(object p)
		{
			if (SelectedItem == null) return;
			if (!DataValidator.CanReleaseOrder(SelectedItem)) return;
			OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, true);
			UFT_Helper.ShowMessageBox(App.MainWindow, "Order Accepted", "Order has been accepted. Order status : " + SelectedItem.OrderNum, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		/// <summary>
		/// Uses the same checks as accept, but requires a Yes answer before sending the reject.
		/// </summary>
		public void ExecuteRejectOrder(object p)
		{
			if (SelectedItem == null) return;
			if (!DataValidator.CanReleaseOrder(SelectedItem)) return;

			var dlgRes = UFT_Helper.ShowMessageBox(App.MainWindow, "Confirmation", "Are you sure to reject the order : " + SelectedItem.OrderNum + " ?", MessageBoxButton.YesNo, MessageBoxImage.Warning);
			if (dlgRes != (int)NorenConstants.ResMessageBox.Yes) return;

			OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, false);
			UFT_Helper.ShowMessageBox(App.MainWindow, "Order Rejected", "Order has been rejected. Order status : " + SelectedItem.OrderNum, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		internal void RefreshView()
		{
		}

		private void OnExpand()
		{
			ExpandTree();
		}

		/// <summary>
		/// Handler for cmdCollapseAll; it does nothing until the view is registered.
		/// </summary>
		private void OnCollapse()
		{
			CollapseTree();
		}

	}
}
