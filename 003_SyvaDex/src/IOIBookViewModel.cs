/*
 * View model behind the IOI basket book grid: the constructor wires each relay command to a public
 * method and, for admin users only, sends one request for IOI orders. The book rows come straight
 * from BluIOIStore, while selection, pinned rows, the select-all toggle and refresh status live
 * here. Most actions work on SelectedItem and return at once when it is null. RefreshTimer is a
 * single pass: it asks for basket updates, asks for line details of the selected basket when
 * needed, stamps the time and then stops rqTimer, so rqTimer must be assigned before it runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using MilaBex;
using NorenBluApi;
using SyvaDex.UFT_Stores;
using static NorenBluApi.BluOrdBroker;
using static NorenBluApi.BluReqBroker;

namespace SyvaDex
{
	/// <summary>
	/// One instance is shared through NorenStores.ioiBookViewModel by every IOIBook window, so
	/// pins, selection and toggle state outlive a single window.
	/// </summary>
	public sealed class IOIBookViewModel : BaseWinViewModel
	{
		#region Private attributes

		/// <summary>
		/// Rows pinned above the grid; PinBasket and UnPinBasket keep each item's bPinnedRow flag
		/// in step with membership here.
		/// </summary>
		private ObservableCollection<BluBookItem> _FixedTopRows;
		private BluBookItem _SelectedItem;
		private ICommand _cmdModifyBasket;
		private ICommand _cmdCancelBasket;
		private ICommand _cmdPinBasket;
		private ICommand _cmdUnPinBasket;
		private ICommand _cmdAcceptReject;
		private ICommand _cmdRefreshTimer;
		/// <summary>
		/// While true, RefreshTimer does nothing at all, including not stopping rqTimer.
		/// </summary>
		private bool _bTimerReqSent;
		private bool _bRefresh;
		private string _lastRefreshTime;
		private RelayCommand _cmdToggleSwitch;
		private bool _IscheckedInAllBasket;

		#endregion Private attributes

		public IOIBookViewModel()
		{
			FixedTopRows = new ObservableCollection<BluBookItem>();

			cmdModifyBasket = new RelayCommand(Execute_ModifyBasket);
			cmdCancelBasket = new RelayCommand(Execute_CancelBasket);
			cmdPinBasket = new RelayCommand(Execute_PinBasket);
			cmdUnPinBasket = new RelayCommand(Execute_UnPinBasket);
			cmdAcceptReject = new RelayCommand(Execute_AcceptReject);
			cmdToggleSwitch = new RelayCommand(Execute_ToggleSwitch);
			// Users without ADMIN privilege get no initial IOI order request from this
			// constructor.
			if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.ADMIN)
			{
				BluGetIoiOrders(NorenStores.NorenBlu_Handler.FHandle_Blu_IoiOrders_Request);
			}
		}

		#region Properties

		public ObservableCollection<BluBookItem> FixedTopRows
		{
			get { return _FixedTopRows; }
			set
			{
				if (object.Equals(_FixedTopRows, value)) return;
				_FixedTopRows = value;
				OnPropertyChanged(nameof(FixedTopRows));
			}
		}

		/// <summary>
		/// Has no backing field; each read returns the store's collection, so the grid binds
		/// directly to the store's data.
		/// </summary>
		public ObservableCollectionCore<BluBookItem> BluBookBasketList
		{
			get { return BluIOIStore.getBluBook(); }
		}

		public BluBookItem SelectedItem
		{
			get { return _SelectedItem; }
			set
			{
				if (object.Equals(_SelectedItem, value)) return;
				_SelectedItem = value;
				OnPropertyChanged(nameof(SelectedItem));
			}
		}

		public ICommand cmdModifyBasket
		{
			get { return _cmdModifyBasket; }
			set
			{
				if (object.Equals(_cmdModifyBasket, value))
					return;
				_cmdModifyBasket = value;
				OnPropertyChanged(nameof(cmdModifyBasket));
			}
		}

		public ICommand cmdCancelBasket
		{
			get { return _cmdCancelBasket; }
			set
			{
				if (object.Equals(_cmdCancelBasket, value))
					return;
				_cmdCancelBasket = value;
				OnPropertyChanged(nameof(cmdCancelBasket));
			}
		}

		public ICommand cmdPinBasket
		{
			get { return _cmdPinBasket; }
			set
			{
				if (object.Equals(_cmdPinBasket, value))
					return;
				_cmdPinBasket = value;
				OnPropertyChanged(nameof(cmdPinBasket));
			}
		}

		public ICommand cmdUnPinBasket
		{
			get { return _cmdUnPinBasket; }
			set
			{
				if (object.Equals(_cmdUnPinBasket, value))
					return;
				_cmdUnPinBasket = value;
				OnPropertyChanged(nameof(cmdUnPinBasket));
			}
		}

		public ICommand cmdAcceptReject
		{
			get { return _cmdAcceptReject; }
			set
			{
				if (object.Equals(_cmdAcceptReject, value))
					return;
				_cmdAcceptReject = value;
				OnPropertyChanged(nameof(cmdAcceptReject));
			}
		}

		public ICommand cmdRefreshTimer
		{
			get { return _cmdRefreshTimer; }
			set
			{
				if (object.Equals(_cmdRefreshTimer, value))
					return;
				_cmdRefreshTimer = value;
				OnPropertyChanged(nameof(cmdRefreshTimer));
			}
		}

		/// <summary>
		/// Not created in this class; RefreshTimer calls Stop on it after each refresh pass.
		/// </summary>
		public System.Timers.Timer rqTimer;

		public bool bTimerReqSent
		{
			get { return _bTimerReqSent; }
			set
			{
				if (_bTimerReqSent == value)
					return;
				_bTimerReqSent = value;
				OnPropertyChanged(nameof(bTimerReqSent));
			}
		}

		public bool bRefresh
		{
			get { return _bRefresh; }
			set
			{
				if (_bRefresh == value)
					return;
				_bRefresh = value;
				OnPropertyChanged(nameof(bRefresh));
			}
		}

		public string LastRefreshTime
		{
			get { return _lastRefreshTime; }
			set
			{
				// Ordinal comparison means any character difference, including case, raises a
				// change notification.
				if (string.Equals(_lastRefreshTime, (string)value, StringComparison.Ordinal))
					return;
				_lastRefreshTime = value;
				OnPropertyChanged(nameof(LastRefreshTime));
			}
		}

		public RelayCommand cmdToggleSwitch
		{
			get { return _cmdToggleSwitch; }
			set
			{
				if (object.Equals(_cmdToggleSwitch, value))
					return;
				_cmdToggleSwitch = value;
				OnPropertyChanged(nameof(cmdToggleSwitch));
			}
		}

		public bool IscheckedInAllBasket
		{
			get { return _IscheckedInAllBasket; }
			set
			{
				if (_IscheckedInAllBasket == value)
					return;
				_IscheckedInAllBasket = value;
				OnPropertyChanged(nameof(IscheckedInAllBasket));
			}
		}

		#endregion Properties

		#region Public Methods

		public void ToggleCheckedInAllBasket()
		{
			IscheckedInAllBasket = !IscheckedInAllBasket;
		}

		public void ModifyBasket()
		{
			if (SelectedItem == null)
				return;
			// The true argument is passed through to the validator; a false result aborts before
			// anything is sent or opened.
			if (DataValidator.ModifyBasket(SelectedItem, true) == false)
				return;
			// Only the exact text "BUY" counts as buy; "buy", "SELL", null or anything else is
			// treated as sell.
			bool buySell = SelectedItem.TransType == @"BUY" ? true : false;
			// The store reply is issued before the exchange-info window opens with the item, the
			// side flag and two fixed flags.
			NorenStores.bluIOIStore.ReplyBasketOrder(SelectedItem, buySell);
			NorenStores.uft_GCommands.OpenWindow(@"CL_OMS_GET_EXCH_INFO", new object[] { SelectedItem, buySell, true, false });
		}

		public void CancelBasket()
		{
			string sError = string.Empty;
			if (SelectedItem == null)
				return;
			if (DataValidator.CheckBasketAccessForCancel(SelectedItem, ref sError, true) == false)
				return;
			// Cancellation goes ahead only when the dialog returns OK; Cancel or closing the
			// dialog returns without sending.
			if (UFT_Helper.ShowMessageBox(App.MainWindow, Common.MessageHeader, @"Are you sure you want to cancel the Order " + SelectedItem.BasketOrdId + @" ?",
						NorenConstants.MsgBoxButtons.OK | NorenConstants.MsgBoxButtons.Cancel,
						NorenConstants.IconType.Warning, true) != (short)NorenConstants.MsgBoxResult.OK)
				return;


			OmsProtos.BasketOrderParams objOrdData = new OmsProtos.BasketOrderParams();
			// The string basket id is converted to the numeric id the cancel request carries.
			objOrdData.BasketOrderId = UFT_Convertor.GetULongValue(SelectedItem.BasketOrdId);
			objOrdData.AcctId = SelectedItem.AccId;
			objOrdData.IoiInd = true; // blu ioi
			objOrdData.UserId = SelectedItem.UserId;
			objOrdData.OrgClOrdId = SelectedItem.ClOrdId;

			// The outcome arrives asynchronously in OnCancelBasketReply, not in this method.
			NorenBluApi.BluOrdBroker.BluCancelIOIBasket(NorenStores.NorenBlu_Handler.OnCancelBasketReply, objOrdData);
		}

		public void RefreshLineDetails()
		{
			if (SelectedItem == null)
				return;
			// Marks the item so later RefreshTimer passes keep requesting its line details.
			SelectedItem.bTimerReq = true;
			// BasketOrdId must be a decimal number or ulong.Parse throws; the same id also travels
			// as ASCII bytes, e.g. "1024" becomes the four bytes of '1','0','2','4'.
			NorenBluApi.BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, ulong.Parse(SelectedItem.BasketOrdId),
		System.Text.Encoding.ASCII.GetBytes(SelectedItem.BasketOrdId.ToString()));
		}

		public void PinBasket()
		{
			if (SelectedItem == null)
				return;
			// The flag is set before the add so the item already reads as pinned when the
			// collection raises its change.
			SelectedItem.bPinnedRow = true;
			FixedTopRows.Add(SelectedItem);
		}

		public void UnPinBasket()
		{
			if (SelectedItem == null)
				return;
			SelectedItem.bPinnedRow = false;
			// Remove takes out the first matching entry and silently does nothing if the item was
			// never pinned.
			FixedTopRows.Remove(SelectedItem);

		}

		public void AcceptReject()
		{
			if (SelectedItem == null)
				return;
			if (NorenStores.acceptRejectViewModel == null)
				NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
			NorenStores.acceptRejectViewModel.AcceptRejectBook(OrderInfo.Blu, SelectedItem, false);
		}

		public void RefreshTimer()
		{
			if (!bTimerReqSent)
			{
				// The basket-update request goes out on every pass, whether or not a row is
				// selected.
				NorenBluApi.BluReqBroker.BluGetBasketOrderUpdateForUser(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, null);

				if (SelectedItem != null)
				{
					OmsProtos.BasketOrderAck newOrder = new OmsProtos.BasketOrderAck();
					newOrder.BasketOrderId = ulong.Parse(SelectedItem.BasketOrdId);

					// Line details are fetched when RefreshLineDetails marked the row or when the
					// row already holds line data.
					if ((SelectedItem.bTimerReq == true) || (SelectedItem.LineData.Count > 0))
					{
						NorenBluApi.BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, newOrder.BasketOrderId,
					System.Text.Encoding.ASCII.GetBytes(newOrder.BasketOrderId.ToString()));
					}
				}
				// Twelve-hour time with milliseconds and AM/PM, e.g. 15:05:07.042 shows as
				// "03:05:07.042 PM".
				LastRefreshTime = DateTime.Now.ToString(@"hh:mm:ss.fff tt", System.Globalization.CultureInfo.InvariantCulture);
				bRefresh = true;
				// Stopping here makes each timer run one refresh; whoever owns rqTimer must start
				// it again.
				rqTimer.Stop();
			}
		}
		#endregion Public Methods

		#region Private Methods

		private void Execute_ModifyBasket()
		{
			ModifyBasket();
		}

		private void Execute_CancelBasket()
		{
			CancelBasket();
		}

		private void Execute_PinBasket()
		{
			PinBasket();
		}

		private void Execute_UnPinBasket()
		{
			UnPinBasket();
		}

		private void Execute_AcceptReject()
		{
			AcceptReject();

		}

		private void Execute_ToggleSwitch()
		{
			ToggleCheckedInAllBasket();
		}
		#endregion Private Methods
	}
}
