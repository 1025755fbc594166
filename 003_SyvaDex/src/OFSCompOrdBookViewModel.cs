/*
 * Backs a grid of orders drawn from a shared order store. It exposes the store's list and the
 * current selection to bindings, and turns context commands into outgoing requests or opened
 * windows. The constructor creates the commands and registers GetVisibleRow_If_Changed with
 * OFSOrdersStore, so the store calls back to save the selection on a tab change and to restore it
 * afterwards. SetFormObject must run before the restore step or SetSelected_Or_Reset, since both
 * reach into the form's grid and view. The regenerate and exit commands build the same request
 * from the selected row; they differ in a product check and in the broker call that sends it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using DevExpress.Data;
using DevExpress.Xpf.Grid;

using SyreVex;

using MilaBex;
using NorenRTD;

using OmsProtos;



using static MilaBex.NorenConstants;
using static SyvaDex.UFT_Helper;
using static SyvaDex.UFTConstants;

namespace SyvaDex
{
    public sealed class OFSCompOrdBookViewModel : BaseWinViewModel
    {
        #region Variables

			/// <summary>
			/// Holds the row that was selected when the tab changed and is the key for restoring
			/// selection later; null means there is nothing to restore.
			/// </summary>
			private SyvaDex.UFT_Stores.OrderBookItem _prevSelectedItem;
			private SyvaDex.UFT_Stores.OrderBookItem _SelectedItem;
			private ObservableCollection<SyvaDex.UFT_Stores.OrderBookItem> _SelectedItems;

			private RCommand<object> _cmdReGenerateOrder;
			private RCommand<object> _cmdExitOrder;
			private RCommand<object> _cmdUpdateLimits;		
			private RCommand<object> _cmdOrderHistory;
			private RCommand<object> _cmdRiskViolations;
			private RCommand<object> _cmdOrderLinkBlu;

			private int _iCompOrd;

			/// <summary>
			/// Snapshot of SelectedItems taken on a tab change and handed to the grid when
			/// selection is restored; it is cleared before each refill so two snapshots never mix.
			/// </summary>
			public List<object> _SelectedItems_Backup = new List<object>();

			private OFSCompOrdBook CompOrdBookForm;

		#endregion


		#region Constructor
		public OFSCompOrdBookViewModel()
        {
            cmdOrderHistory = new RCommand<object>("menOrdHist", cmdOrderHistoryExecute);
            cmdReGenerateOrder = new RCommand<object>("menSettings", cmdReGenerateOrderExecute);
            cmdExitOrder = new RCommand<object>("ordcan", cmdExitOrderExecute);
            cmdUpdateLimits = new RCommand<object>("lvlinfo", cmdUpdateLimitsExecute);
            cmdOrderLinkBlu = new RCommand<object>("linkOrders", cmdOrderLinkBluExecute);
            cmdRiskViolations = new RCommand<object>("violations", cmdRiskViolationsExecute);

            SelectedItems = new ObservableCollection<SyvaDex.UFT_Stores.OrderBookItem>();

            // The store keeps this delegate and so a reference to this instance; assigning it
            // again from another instance replaces this one.
            UFT_Stores.OFSOrdersStore.GetVisibleRow_Func = GetVisibleRow_If_Changed;
		}


        /// <summary>
        /// Called with true, it saves the single and multiple selection. Called with false, it
        /// looks up the saved row's display index in CompOrdersList and asks the grid to reselect
        /// it with the saved set. It returns false only when no row was saved; the true path
        /// returns true even when SelectedItems is null and the backup is left as it was.
        /// </summary>
        private bool GetVisibleRow_If_Changed(bool tabChanged)
        {
	         if (tabChanged)
			 {
				 // Goes through the property setter, so bindings get a change notice; the restore
				 // path reads the field directly.
				 prevSelectedItem = SelectedItem;
				 if (SelectedItems != null)
				 {
					 _SelectedItems_Backup.Clear();
					 _SelectedItems_Backup.AddRange(SelectedItems);
				 }
			 }
			 else
			 {
				 if (_prevSelectedItem == null) return false;

				 var index = UFT_Stores.OFSOrdersStore.CompOrdersList.GetDisplayIndex(_prevSelectedItem);
				 CompOrdBookForm.gridCompOrders.UpdateSelectedRow(_prevSelectedItem,
					     index, _SelectedItems_Backup);
			 }

			 return true;
        }

        internal void SetFormObject(OFSCompOrdBook c)
		{
            CompOrdBookForm = c; 
		}

		#endregion

		#region Bound props
		/// <summary>
		/// Exposes the store's collection itself, so the grid shows the shared list that other code
		/// updates.
		/// </summary>
		public NorenCollection<SyvaDex.UFT_Stores.OrderBookItem> OrdersList => 
			SyvaDex.UFT_Stores.OFSOrdersStore.CompOrdersList;

		public SyvaDex.UFT_Stores.OrderBookItem prevSelectedItem
		{
			get => _prevSelectedItem;
			set
			{ if (Equals(_prevSelectedItem, value)) return; _prevSelectedItem = value; NotifyPropertyChanged(nameof(prevSelectedItem)); }
		}

		public SyvaDex.UFT_Stores.OrderBookItem SelectedItem
		{
			get => _SelectedItem;
			set
			{ if (Equals(_SelectedItem, value)) return; _SelectedItem = value; NotifyPropertyChanged(nameof(SelectedItem)); }
		}
		public ObservableCollection<SyvaDex.UFT_Stores.OrderBookItem> SelectedItems
		{
			get => _SelectedItems;
			set
			{ if (Equals(_SelectedItems, value)) return; _SelectedItems = value; NotifyPropertyChanged(nameof(SelectedItems)); }
		}

		public RCommand<object> cmdReGenerateOrder
		{
			get => _cmdReGenerateOrder;
			set
			{ if (Equals(_cmdReGenerateOrder, value)) return; _cmdReGenerateOrder = value; NotifyPropertyChanged(nameof(cmdReGenerateOrder)); }
		}

		public RCommand<object> cmdExitOrder
		{
			get => _cmdExitOrder;
			set
			{ if (Equals(_cmdExitOrder, value)) return; _cmdExitOrder = value; NotifyPropertyChanged(nameof(cmdExitOrder)); }
		}

		public RCommand<object> cmdUpdateLimits
		{
			get => _cmdUpdateLimits;
			set
			{ if (Equals(_cmdUpdateLimits, value)) return; _cmdUpdateLimits = value; NotifyPropertyChanged(nameof(cmdUpdateLimits)); }
		}

		public RCommand<object> cmdOrderHistory
		{
			get => _cmdOrderHistory;
			set
			{ if (Equals(_cmdOrderHistory, value)) return; _cmdOrderHistory = value; NotifyPropertyChanged(nameof(cmdOrderHistory)); }
		}

		public RCommand<object> cmdRiskViolations
		{
			get => _cmdRiskViolations;
			set
			{ if (Equals(_cmdRiskViolations, value)) return; _cmdRiskViolations = value; NotifyPropertyChanged(nameof(cmdRiskViolations)); }
		}

		
		public RCommand<object> cmdOrderLinkBlu 
		{
			get => _cmdOrderLinkBlu;
			set
			{ if (Equals(_cmdOrderLinkBlu, value)) return; _cmdOrderLinkBlu = value; NotifyPropertyChanged(nameof(cmdOrderLinkBlu)); }
		}


		public int iCompOrd
		{
			get { return _iCompOrd; }
			set { 
				if (_iCompOrd == value) return; _iCompOrd = value; 
				NotifyPropertyChanged(nameof(iCompOrd));
				// Pushes the new value to the other order book view model so both keep the same
				// value; the equality check above stops a repeat push when nothing changed.
				NorenStores.ofsOrderBookViewModel.iCompOrd = _iCompOrd;
			
			}
		}
		#endregion

		#region Public Methods

		private void cmdRiskViolationsExecute(object o)

		{
			if (SelectedItem == null) return;
			// Opens a window whose name comes from WpfFuncns.Decrypt, passing the selected row;
			// without a selection nothing happens.
			NorenStores.uft_GCommands.OpenWindow(WpfFuncns.Decrypt("N8h0jSl46nP/AIA6L3NoRg=="), SelectedItem);
		}

		public void cmdReGenerateOrderExecute(object o)
		{

			if (SelectedItem == null) return;

			// A row with no SnoOrderType and nothing filled is refused with a message before any
			// request is built.
			if (SelectedItem.SnoOrderType == null && SelectedItem.TotalFillQty == 0)
			{
				ShowMessageBox(null, AllOrdPriceLimNotAllowed,
				 NorenMesg_Data.nmb(SnoModNoOrderToEdit));
				return;
			}

			RedSqroff modf = new OmsProtos.RedSqroff();
			modf.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product,
					MilaBex.NorenConstants.UFTDataForm.ReatimeData);


			// Cancel and modify rows carry the target order in SnoNorenOrdNum, and any other row
			// uses its own OrderNum; either text must be a whole number or ulong.Parse throws.
			if (SelectedItem.SnoOrderType == SnoTypeCancel || SelectedItem.SnoOrderType == SnoTypeModify)
			{ modf.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum); }
			else
			{
				modf.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);
			}

			ShowLogMessage(NorenMesg_Data.mnm(Msg_Data.ASNOSENT) + modf.NorenOrdNum.ToString(),
				string.Empty);

			OrderBroker.SendReGenerateOrders(modf);
		}

		public void cmdExitOrderExecute(object o)
		{
			if (SelectedItem == null) return;
			// Unlike regenerate, exit also stops silently when DataValidator rejects the row's
			// product.
			if (!DataValidator.IsProductAllowed(SelectedItem)) return;

			if (SelectedItem.SnoOrderType == null && SelectedItem.TotalFillQty == 0)
			{
				ShowMessageBox(null, AllOrdPriceLimNotAllowed,
				 NorenMesg_Data.nmb(SnoModNoOrderToEdit));
				return;
			}

			RedSqroff modf = new OmsProtos.RedSqroff();
			modf.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product,
					MilaBex.NorenConstants.UFTDataForm.ReatimeData);


			if (SelectedItem.SnoOrderType == SnoTypeCancel || SelectedItem.SnoOrderType == SnoTypeModify)
			{
				modf.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
			}
			else
			{
				modf.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);
			}

			ShowLogMessage(NorenMesg_Data.mnm(Msg_Data.ASNOSENT) + modf.NorenOrdNum.ToString(),
				string.Empty);

			OrderBroker.SendSnoCloseOrders(modf);

		}



		public void cmdUpdateLimitsExecute(object o)
		{
			LvlInfoFormat lvlinfo = null;

			// A LvlInfoFormat argument is used as is. Any other non-null argument becomes null
			// through the as-cast, and the command does nothing. A null argument falls back to
			// parsing the selected row, with warnings shown.
			if (o != null) lvlinfo = o as LvlInfoFormat;
			else
				lvlinfo = Get_LVLINFO_FromSelectedItem(true);

			if (lvlinfo == null) return;

			RedGetParamInput mdno = new OmsProtos.RedGetParamInput();

			// EntityId is the level's property-name prefix joined to the entity id.
			mdno.EntityId = UFT_Helper.GetPropNameForLevel(lvlinfo.entityType) + lvlinfo.strEntityId;

			// Segment takes precedence: when both are present only Segment is sent, and when
			// neither is present, neither field is set.
			if (!string.IsNullOrEmpty(lvlinfo.strSegment))
			{
				mdno.Segment = lvlinfo.strSegment;
			}else if(!string.IsNullOrEmpty(lvlinfo.strExchange))
			{
				mdno.ExchSeg = lvlinfo.strExchange;
			}

			if (!string.IsNullOrEmpty(lvlinfo.strProduct))
			{ mdno.Product = ExchProd_Data.ConvertProduct(lvlinfo.strProduct, 
				MilaBex.NorenConstants.UFTDataForm.ReatimeData); }

			// NorenUFT_Handler.OnGetRedParam is passed in to handle the reply, together with the
			// update-limits tag.
			ReqBroker.ReqGetEntityLimitsToSet(NorenStores.NorenUFT_Handler.OnGetRedParam, mdno,
				   true, UFTConstants.UFT2ST_UpdateEntityLimits);
		}

		/// <summary>
		/// Returns level info parsed from the selected row's OrderText, or null in five cases: no
		/// selection, blank text, none of the four markers, a failed parse, or an empty entity id.
		/// ShowMessage controls only the warnings for the blank and no-marker cases; the other
		/// cases are silent.
		/// </summary>
		public LvlInfoFormat Get_LVLINFO_FromSelectedItem(bool ShowMessage)
		{
			if (SelectedItem == null) return null;

			if (string.IsNullOrWhiteSpace(SelectedItem.OrderText))
			{
				if (ShowMessage)
				{
					ShowMessageBox(null, AllOrdPriceLimNotAllowed,
						 NorenMesg_Data.nmb(SnoOTextEmpty),
						 IconType.Warning);
				}
				return null;
			}

			// For example, text containing SubsetChg passes this check, while text with none of
			// the four markers is refused here.
			if (!SelectedItem.OrderText.Contains("InitLimits") && !SelectedItem.OrderText.Contains("SubsetChg")
				&& !SelectedItem.OrderText.Contains("OTEXT_MARKER_3") && !SelectedItem.OrderText.Contains("OTEXT_MARKER_4"))
			{
				if (ShowMessage)
				{
					ShowMessageBox(null, AllOrdPriceLimNotAllowed,
						NorenMesg_Data.nmb(SnoNotLvlOtext),
						IconType.Warning);
				}
				return null;
			}

			LvlInfoFormat lvlinfo = UFT_Helper.GetEntityInfoFromObject(SelectedItem.OrderText);
			if (lvlinfo == null) return lvlinfo;

			if (string.IsNullOrEmpty(lvlinfo.strEntityId)) return null;

			return lvlinfo;
		}

		public void cmdOrderHistoryExecute(object o)
		{
			// Hands SelectedItem, even when it is null, to the other order book view model; if
			// that view model is null, nothing runs.
			NorenStores.ofsOrderBookViewModel?.OrderHistoryCmd(SelectedItem);
		}

		public void cmdOrderLinkBluExecute(object o)
		{
			// Linking works on the multiple selection, not SelectedItem, and an empty set only
			// shows a prompt.
			if (SelectedItems == null || SelectedItems.Count == 0)
			{
				ShowMessageBox(App.MainWindow, AllOrdPriceLimNotAllowed,
					NorenMesg_Data.nmb(Msg_Data.PSELORD));
				return;
			}
			// Creates the shared link view model on first use and keeps it in NorenStores for
			// later calls.
			if (NorenStores.orderLinkViewModel == null)
				NorenStores.orderLinkViewModel = new OrderLinkViewModel();

			NorenStores.orderLinkViewModel.LinkOrder(SelectedItems);
		}
		#endregion
		/// <summary>
		/// Selects and focuses the first visible row. It returns early when the view has no visible
		/// items or the first item is not an OrderBookItem.
		/// </summary>
		internal void SetSelected_Or_Reset()
		{
            //if a invalid row is selecte in the just configured query, then set selection to first row
            if (CompOrdBookForm.viewCompOrders.DataControl.VisibleItems == null) return;
            if (CompOrdBookForm.viewCompOrders.DataControl.VisibleItems.Count == 0) return;

            var item = CompOrdBookForm.viewCompOrders.DataControl.VisibleItems[0] as UFT_Stores.OrderBookItem;
            if (item == null) return;

			SelectedItem = item;
			CompOrdBookForm.gridCompOrders.SelectedItem = item;
			var index = UFT_Stores.OFSOrdersStore.CompOrdersList.GetDisplayIndex(item);
			// A row not found in CompOrdersList gives a negative index; selection is already set
			// by then, but focus stays where it was.
			if (index < 0) return;
			var ro_hndl = CompOrdBookForm.gridCompOrders.GetRowHandleByListIndex(index);
			CompOrdBookForm.viewCompOrders.FocusedRowHandle = ro_hndl;
		}
	}//class OFSCompOrdBookViewModel
}
