/*
 * Backs a window that shows and edits a broker's fund limits per segment and runs its
 * beginning-of-day (BOD) allocation steps. Each action sends an asynchronous request through
 * ReqBroker together with a callback. Each callback runs on the WPF dispatcher, checks the error
 * flag and writes results into change-notifying properties that the view binds to. The constructor
 * wires the commands and calls Init(), which fires the startup requests. Init(BrokerLevelFunds)
 * must attach the window before limits can be set or fetched results applied. Amounts are
 * converted between rupee text and paisa values at each request and reply, and shared flags (BOD
 * enabled, BOD status, timer running) tie the replies to later commands.
 */
namespace SyvaDex
{
	using System;
	using System.Collections.ObjectModel;
	using System.Windows;
	using MilaBex;
	using SyreVex;
	using static MilaBex.NorenConstants;
	using static MilaBex.UFT_Convertor;
	using static MilaBex.PriceConvertor;
	using static MilaBex.ReqBroker;
	using static MilaBex.NorenUtils;

	/// <summary>
	/// BrokerLevelViewModel :This class handles the View Model functionality like Coomands, Properties, Event Handlers, etc.
	/// </summary>
	public sealed class BrokerLevelViewModel : BaseWinViewModel
	{
		//Private Variables
		BrokerLevelFunds? brklvlfunds;
		/// <summary>
		/// Command fields behind the cmd* properties; the constructor assigns every one except
		/// _cmdSetTimer.
		/// </summary>
		RelayCommand? _cmdSetBrkLvlLmts, _cmdGetBrkLvlLmts, _cmdPushPayin, _cmdShowExtraDetails, _cmdDropT1Margin, _cmdSetTimer, _cmdAllocateBOD, _cmdUpdateOnlineAllocStatus;
		/// <summary>
		/// Rupee amounts held as text for the bound text boxes; they are parsed with GetDoubleValue
		/// and converted to paisa only when a set request is built.
		/// </summary>
		string cashDeposit, fOdeposit, currDeposit, commDeposit, unalocatedAmt;
		bool isTimerStart = false;
		int receiveTimer;
		/// <summary>
		/// When true, the per-segment deposits are validated, sent by DoSetBrkLvlLmts and cleared
		/// by DoGetBrkLvlLmts; when false, only the unallocated amount takes part.
		/// </summary>
		bool isDataVisible;
		/// <summary>
		/// Online allocation flags copied from the NemrOnlineAllocStatus reply.
		/// </summary>
		bool cmStatus, foStatus, cdStatus;

		/// <summary>
		/// ReqStatus value of the Ack that ResponseGetBODAllocStatus treats as BOD allocation done.
		/// </summary>
		public static string cBODStatusOKSucc = "OK";

		/// <summary>
		/// Timer value as text; ChangeTimeStatus rejects a start below 30, and the timer status
		/// reply overwrites it while the server timer runs.
		/// </summary>
		string _lTime = String.Empty;
		string ofsDeposit;
		/// <summary>
		/// Starts as not allocated until a BOD status reply arrives; ChangeTimeStatus compares it
		/// against the exact label that reply writes.
		/// </summary>
		string bODStatus = "NotAlloc";
		string unallocatedUsed;

		bool isBODStatusSuccess;
		bool isBODEnabled;
		bool isGetLimitsClicked;

		ObservableCollection<BrokerLvlLmtsGridItems> _brkfundlmtList = null!;

		public BrokerLevelViewModel()
		{
			cmdSetBrkLvlLmts = new RelayCommand(DoSetBrkLvlLmts);
			cmdGetBrkLvlLmts = new RelayCommand(DoGetBrkLvlLmts);
			cmdPushPayin = new RelayCommand(ReqPushPayin);
			cmdShowExtraDetails = new RelayCommand(DoShowExtraDetails);
			cmdDropT1Margin = new RelayCommand(DoDropT1Margin);
			cmdAllocateBOD = new RelayCommand(DoAllocateBOD);
			cmdUpdateOnlineAllocStatus = new RelayCommand(ReqGtOnlineAllocStatus);
			// The list must exist before Init runs, because DoGetBrkLvlLmts clears it on its first
			// line.
			brkfundlmtList = new ObservableCollection<BrokerLvlLmtsGridItems>();
			Init();
		}
		/// <summary>
		/// Attaches the window, which is used as the owner of warning boxes and for focusing the
		/// timer box; ResponseGetBrkLvlLmts drops its reply and DoSetBrkLvlLmts does nothing while
		/// it is null.
		/// </summary>
		internal void Init(BrokerLevelFunds win)
		{
			brklvlfunds = win;
		}


		/// <summary>
		/// This function created all the needed omni calls to update its counterpart in the core
		/// </summary>
		public void Init()
		{
			// The four requests go out without waiting, so their replies can land in any order,
			// each updating only its own properties; ReqGtOnlineAllocStatus asks for BOD status
			// again, so that status is requested twice at startup.
			DoGetBrkLvlLmts();
			ReqGetBODAllocStatus();
			ReqGetTimerStatus();
			ReqGtOnlineAllocStatus();
		}

		/// <summary>
		/// Builds a BrkDepositLimits message from the text boxes and sends it; nothing is sent if
		/// any required field is blank, and the warning shown comes from the first blank field
		/// found.
		/// </summary>
		public void DoSetBrkLvlLmts()
		{
			if (brklvlfunds == null)
				return;

			// ValidateInputData already checks the unallocated amount, so the check below only
			// comes into play when the extra details are hidden.
			if (isDataVisible == true && (!ValidateInputData()))
				return;

			if (String.IsNullOrEmpty(unalocatedAmt))
			{
				UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "Unallocated Amount Can not Be Null", IconType.Warning);
				return;
			}

			OmsProtos.BrkDepositLimits set_brk_lvl_lmts_data = new OmsProtos.BrkDepositLimits();

			// With the details hidden, the segment deposit fields are never set on the message, so
			// only Unallocated carries a value from the form.
			if (isDataVisible == true)
			{
				set_brk_lvl_lmts_data.CashDeposits = PriceConvertor.dConvertRupeesToPaisa(GetDoubleValue(cashDeposit));
				set_brk_lvl_lmts_data.FoDeposits = PriceConvertor.dConvertRupeesToPaisa(GetDoubleValue(fOdeposit));
				set_brk_lvl_lmts_data.CurDeposits = PriceConvertor.dConvertRupeesToPaisa(GetDoubleValue(currDeposit));
				set_brk_lvl_lmts_data.ComDeposits = PriceConvertor.dConvertRupeesToPaisa(GetDoubleValue(commDeposit));
				set_brk_lvl_lmts_data.OfsDeposits = PriceConvertor.dConvertRupeesToPaisa(GetDoubleValue(ofsDeposit));

				set_brk_lvl_lmts_data.OfsDeposits = PriceConvertor.dConvertRupeesToPaisa(GetDoubleValue(ofsDeposit));
			}
			set_brk_lvl_lmts_data.Unallocated = PriceConvertor.dConvertRupeesToPaisa(GetDoubleValue(unalocatedAmt));

			// The reply goes to ResponseSetBrkLvlLmts, which turns BOD allocation off until the
			// limits are fetched again.
			ReqBroker.SendSetBrokerLvlFundsReq(ResponseSetBrkLvlLmts, set_brk_lvl_lmts_data);
		}

		/// <summary>
		/// Resets the grid and fields before asking the server, so nothing from an earlier fetch
		/// survives; the reply rebuilds the two grid rows and refills the fields.
		/// </summary>
		public void DoGetBrkLvlLmts()
		{
			brkfundlmtList.Clear();
			//This is for making sure that after getting the broker level funds after GetLimits is clicked
			//On the UI, Set Limits will be enabled use this flag
			bIsGetLimitsClicked = true;
			UnallocatedAmt = String.Empty;
			bIsBODEnabled = false;

			// Segment fields are cleared only while they are shown; hidden ones keep their text
			// until the reply overwrites them.
			if (bIsDataVisible == true)
			{
				CashDeposit = CurrencyDeposit = FODeposit = CommodityDeposit = OFSDeposit = string.Empty;
			}
			ReqBroker.SendGetBrokerLvlFundsReq(ResponseGetBrkLvlLmts);
		}
		public void ReqPushPayin()
		{
			ReqBroker.SendPushPayinsReq(ResponsePushPayins);
		}
		public void ReqGetBODAllocStatus()
		{
			ReqBroker.GetBODAllocStatus(ResponseGetBODAllocStatus);

		}
		/// <summary>
		/// Invokes timer for updating BOD Reqs left
		/// </summary>
		public void ReqGetTimerStatus()
		{
			ReqBroker.GetTimerStatus(ResponseGetTimerStatus);
		}

		/// <summary>
		/// Flipping this changes what DoSetBrkLvlLmts validates and sends, and what DoGetBrkLvlLmts
		/// clears.
		/// </summary>
		public void DoShowExtraDetails()
		{
			bIsDataVisible = !bIsDataVisible;
		}
		/// <summary>
		/// Function to drop T1 Margin
		/// </summary>
		public void DoDropT1Margin()
		{
			ReqBroker.DropT1MarginReq(ResponseDropT1Margin);
		}
		/// <summary>
		/// Function to Get Online Allocation Status
		/// </summary>
		public void ReqGtOnlineAllocStatus()
		{
			ReqBroker.GtOnlineAllocStatus(ResponseGtOnlineAllocStatus);
			ReqGetBODAllocStatus();
		}
		/// <summary>
		/// The request is sent only while bIsBODEnabled is true, which the get-limits reply sets
		/// when Unallocated is above zero and which the set reply and DoGetBrkLvlLmts clear.
		/// </summary>
		public void DoAllocateBOD()
		{
			if (bIsBODEnabled)
			{
				ReqBroker.AllocateBOD(ResponseAllocateBOD);
			}
		}

		/// <summary>
		/// Starts or stops the BOD allocation timer on the server
		/// </summary>
		public void ChangeTimeStatus()
		{
			// Called from the IsTimerStart setter after the flag already holds the wanted state.
			// This BOD status request is asynchronous, so the BODStatus check below reads the
			// result of an earlier reply, not of this one.
			ReqGetBODAllocStatus();
			if (IsTimerStart)
			{
				// Example: a timer value of "20" parses to 20, which is below 30, so the start is
				// refused; an empty value parses through GetDoubleValue, and the start is refused
				// if that result is below 30.
				if (GetDoubleValue(lTime) < 30)
				{
					UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "Timer value can not be less than 30", IconType.Warning);
					brklvlfunds!.TimeLeftTextBox.Focus();
					// Resetting through IsTimerStart re-enters its setter, which calls this method
					// again with the flag false, so a refused start also sends a STOP request and
					// one more BOD status request.
					IsTimerStart = false;
					return;
				}
				// The label must match, character for character, the string
				// ResponseGetBODAllocStatus writes on success; changing one without the other
				// blocks every start.
				if (!BODStatus.Equals("BOD DONE "))
				{
					UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "BOD Allocation is not done", IconType.Warning);
					IsTimerStart = false;
					return;
				}
				// A start request carries two keys in order: "START" and then the timer text.
				OmsProtos.KeyFields startTimer = new OmsProtos.KeyFields();
				startTimer.Keys.Add("START");
				startTimer.Keys.Add(lTime);
				ReqBroker.UpdateTimerBODReq(ResponseUpdateTimerBOD, startTimer);
				return;
			}
			// Reached whenever the flag is false; a stop request carries only the "STOP" key.
			OmsProtos.KeyFields stopTimer = new OmsProtos.KeyFields();
			stopTimer.Keys.Add("STOP");
			ReqBroker.UpdateTimerBODReq(ResponseUpdateTimerBOD, stopTimer);
		}

		/// <summary>
		/// Validate If any One of the field is null or empty
		/// </summary>
		public bool ValidateInputData()
		{
			if (String.IsNullOrEmpty(cashDeposit))
			{
				UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "Cash Deposit Amt. can not be blank", IconType.Warning);
				return false;
			}
			if (String.IsNullOrEmpty(fOdeposit))
			{
				UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "FO Deposit Amt. can not be blank", IconType.Warning);
				return false;
			}
			if (String.IsNullOrEmpty(currDeposit))
			{
				UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "Currency Deposit Amt. can not be blank", IconType.Warning);
				return false;
			}
			if (String.IsNullOrEmpty(commDeposit))
			{
				UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "Commodity Deposit Amt. can not be blank", IconType.Warning);
				return false;
			}
			if (String.IsNullOrEmpty(ofsDeposit))
			{
				UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "OFS Deposit Amt. can not be blank", IconType.Warning);
				return false;
			}
			if (String.IsNullOrEmpty(unalocatedAmt))
			{
				UFT_Helper.ShowMessageBox(brklvlfunds, "Credit vs Collateral", "Unallocated Amount Can not Be Null", IconType.Warning);
				return false;
			}
			return true;
		}

		#region Response Callbacks
		/// <summary>
		/// Like every callback here, it hands its work to the UI thread with Dispatcher.Invoke,
		/// which blocks the calling thread until the lambda finishes. Any exception is dropped by
		/// the empty catch, leaving the properties as they were.
		/// </summary>
		public void ResponseSetBrkLvlLmts(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					// BOD stays off after every set attempt, whether it succeeded or failed; a new
					// fetch of the limits decides whether it is turned back on.
					bIsBODEnabled = false;

					// A log line is written only when the error bytes pass CheckForErrCode for
					// SERVER_ERROR_MSG; a successful reply changes nothing else.
					if ((bIsPlsError == true && NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG)))
						UFT_Helper.ShowLogMessage("Error occurred while sending Broker Level Funds!", String.Empty);

					//Success will be ignored and
					//we don't need to show any success msg now
				}
				catch
				{

				}
			});
		}
		public void ResponseGetBrkLvlLmts(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					// With no data, nothing changes, including the cleared fields and empty grid
					// left by DoGetBrkLvlLmts.
					if (data == null)
						return;

					OmsProtos.BrkDepositLimits set_broker_deposits_data = (data as OmsProtos.BrkDepositLimits)!;
					if (bIsPlsError == true)
					{
						if (NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG))
						{
							//Set the Server Err Msg Property
							UFT_Helper.ShowLogMessage("Error occurred while getting Broker Level Funds!", String.Empty);
						}
						return;
					}
					if (brklvlfunds == null)
						return;

					// Example: Unallocated 0 leaves BOD disabled and clears the get-limits flag;
					// any positive value enables it.
					if (set_broker_deposits_data.Unallocated > 0)
						this.bIsBODEnabled = true;
					else
					{
						this.bIsBODEnabled = false;
						this.bIsGetLimitsClicked = false;
					}

					// Each paisa value is converted to rupees and turned into text with ToString,
					// so the text uses the current culture's number format.
					this.UnallocatedUsed = dConvertPaisaToRupees(set_broker_deposits_data.UnallocatedUsed).ToString();

					this.CashDeposit = dConvertPaisaToRupees(set_broker_deposits_data.CashDeposits).ToString();
					this.FODeposit = dConvertPaisaToRupees(set_broker_deposits_data.FoDeposits).ToString();
					this.CurrencyDeposit = dConvertPaisaToRupees(set_broker_deposits_data.CurDeposits).ToString();
					this.CommodityDeposit = dConvertPaisaToRupees(set_broker_deposits_data.ComDeposits).ToString();
					this.OFSDeposit = dConvertPaisaToRupees(set_broker_deposits_data.OfsDeposits).ToString();

					// ShouldSerializeUnallocated reports whether the field carries a value. When
					// it is absent, UnallocatedAmt stays as DoGetBrkLvlLmts left it (empty), so a
					// later set is refused with the unallocated warning.
					if (set_broker_deposits_data.ShouldSerializeUnallocated())
					{
						this.UnallocatedAmt = dConvertPaisaToRupees(set_broker_deposits_data.Unallocated).ToString();
					}
					// First grid row, the client-mapped amounts; each column is filled only when
					// its field is present, otherwise it stays at 0.
					BrokerLvlLmtsGridItems cashMappedRow = new BrokerLvlLmtsGridItems();
					if (set_broker_deposits_data.ShouldSerializeCashCliMapped())
					{
						cashMappedRow.Cash = dConvertPaisaToRupees(set_broker_deposits_data.CashCliMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeFoCliMapped())
					{
						cashMappedRow.FO = dConvertPaisaToRupees(set_broker_deposits_data.FoCliMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeCurCliMapped())
					{
						cashMappedRow.Currency = dConvertPaisaToRupees(set_broker_deposits_data.CurCliMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeComCliMapped())
					{
						cashMappedRow.Commodity = dConvertPaisaToRupees(set_broker_deposits_data.ComCliMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeOfsCliMapped())
					{
						cashMappedRow.OFS = dConvertPaisaToRupees(set_broker_deposits_data.OfsCliMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeUnallocatedUsed())
					{
						cashMappedRow.UnallocatedUsed = dConvertPaisaToRupees(set_broker_deposits_data.UnallocatedUsed);
					}
					cashMappedRow.FieldNames = "CLIENTMAPPED";

					brkfundlmtList.Add(cashMappedRow);
					// Second grid row, the pro-mapped amounts; it shows UnallocatedUsed as 0
					// whenever the reply has that field, whatever its value.
					BrokerLvlLmtsGridItems amountProAvail = new BrokerLvlLmtsGridItems();
					if (set_broker_deposits_data.ShouldSerializeCashProMapped())
					{
						amountProAvail.Cash = dConvertPaisaToRupees(set_broker_deposits_data.CashProMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeFoProMapped())
					{
						amountProAvail.FO = dConvertPaisaToRupees(set_broker_deposits_data.FoProMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeCurProMapped())
					{
						amountProAvail.Currency = dConvertPaisaToRupees(set_broker_deposits_data.CurProMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeComProMapped())
					{
						amountProAvail.Commodity = dConvertPaisaToRupees(set_broker_deposits_data.ComProMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeOfsProMapped())
					{
						amountProAvail.OFS = dConvertPaisaToRupees(set_broker_deposits_data.OfsProMapped);
					}
					if (set_broker_deposits_data.ShouldSerializeUnallocatedUsed())
					{
						amountProAvail.UnallocatedUsed = 0;

					}
					amountProAvail.FieldNames = "PROMAPPED";

					// The grid ends with exactly two rows, CLIENTMAPPED first and PROMAPPED
					// second, provided no exception stopped the build partway.
					brkfundlmtList.Add(amountProAvail);
				}
				catch
				{

				}
			});
		}

		/// <summary>
		/// Only logs a server error; a reply with no data is ignored before the error flag is
		/// looked at.
		/// </summary>
		public void ResponsePushPayins(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					if (data == null)
						return;

					if (bIsPlsError == true && NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG) == true)
					{

						UFT_Helper.ShowLogMessage("Error occurred while sending Broker Level Funds!", String.Empty);

					}
				}
				catch
				{

				}
			});
		}
		/// <summary>
		/// Sets BODStatus and bIsBODSuccess from the Ack; on an error reply it only logs the Ack's
		/// ReqStatus and leaves both unchanged.
		/// </summary>
		public void ResponseGetBODAllocStatus(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					if (data == null)
						return;

					OmsProtos.Ack? res = (data as OmsProtos.Ack)!;

					if (bIsPlsError == true)
					{
						if (NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG) == true)
						{

							UFT_Helper.ShowLogMessage("BOD Status : " + res.ReqStatus, String.Empty);

						}
						return;
					}

					// Only an exact, case-sensitive "OK" counts as done; any other status,
					// including an empty one, resets to not allocated.
					if (res.ReqStatus.Equals(cBODStatusOKSucc))
					{
						BODStatus = "BOD DONE ";
						this.bIsBODSuccess = true;
					}
					else
					{
						BODStatus = "NotAlloc";
						this.bIsBODSuccess = false;
					}
				}
				catch
				{

				}
			});
		}
		/// <summary>
		/// Mirrors the server timer state into lTime and p_IsTimerStart without calling back to the
		/// server.
		/// </summary>
		public void ResponseGetTimerStatus(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					if (data == null)
						return;

					OmsProtos.KeyFields response = (data as OmsProtos.KeyFields)!;

					if (bIsPlsError == true)
					{
						// The result is not used; the call runs only for whatever CheckForErrCode
						// does with the error bytes.
						NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG);
						return;
					}

					if (response.Keys != null)
					{
						// "TS" is taken to mean running and any other first key stopped. The
						// server's state is only shown, so no request goes back.
						if (response.Keys[0] == "TS")
						{
							// When running, the second key holds the timer value; a reply with
							// fewer keys than needed throws here and the catch leaves both
							// properties unchanged.
							lTime = response.Keys[1];
						}
						this.p_IsTimerStart = response.Keys[0] == "TS" ? true : false;
					}
				}
				catch
				{

				}
			});
		}
		/// <summary>
		/// Unlike most callbacks, this one does not check for null data, since only the error bytes
		/// are read.
		/// </summary>
		public void ResponseDropT1Margin(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					if (bIsPlsError == true && NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG) == true)
					{
						UFT_Helper.ShowLogMessage("Broker T-1 Margin Drop Failed", String.Empty);
					}
				}
				catch
				{

				}
			});
		}

		public void ResponseAllocateBOD(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					// A non-error reply without data ends here; an error-flagged reply continues
					// even when data is null.
					if (data == null && bIsPlsError != true)
						return;

					OmsProtos.Ack? res = (data as OmsProtos.Ack)!;

					// Only the error-flagged reply (the end of the response, which carries no Ack)
					// is checked; CheckForErrCode shows the server's error itself.
					if (bIsPlsError != true)
						return;

					if (NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG) == true)
					{
						UFT_Helper.ShowLogMessage("Error occurred while sending Broker Level Funds!" + res.ReqStatus, String.Empty);
					}
				}
				catch
				{

				}
			});
		}

		/// <summary>
		/// Handles replies to both START and STOP requests; a reply with no data is ignored, and on
		/// success nothing changes.
		/// </summary>
		public void ResponseUpdateTimerBOD(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					if (data == null)
						return;

					if (bIsPlsError == true && NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG) == true)
					{
						UFT_Helper.ShowLogMessage("Error occurred while sending Broker Level Funds!", String.Empty);
					}
				}
				catch
				{

				}
			});
		}

		/// <summary>
		/// With no null check, a reply that is not a NemrOnlineAllocStatus makes res null; reading
		/// it throws, the catch drops the exception, and the three flags keep their old values.
		/// </summary>
		public void ResponseGtOnlineAllocStatus(ProtoBuf.IExtensible data, bool bIsPlsError, byte[]? serverErrMsg, byte[]? plsErrMsg)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				try
				{
					OmsProtos.NemrOnlineAllocStatus? res = (data as OmsProtos.NemrOnlineAllocStatus)!;

					if (bIsPlsError == true)
					{
						if (NorenUtils.CheckForErrCode(plsErrMsg!, SERVER_ERROR_MSG) == true)
						{

							UFT_Helper.ShowLogMessage("Error occurred while Getting Online Allocation Status!!!!", String.Empty);

						}
						return;

					}

					// The three flags are copied together, so the view shows one reply's state at
					// a time.
					this.bCMStatus = res.CmStatus;
					this.bFOStatus = res.FoStatus;
					this.bCDStatus = res.CdStatus;
				}
				catch
				{

				}
			});
		}

		#endregion

		#region **************** PROPS ******************
		/// <summary>
		/// Each command property follows one pattern: the getter returns the field with a
		/// null-forgiving operator, and the setter ignores an equal value and raises
		/// PropertyChanged under the name it passes.
		/// </summary>
		public RelayCommand cmdSetBrkLvlLmts
		{
			get { return _cmdSetBrkLvlLmts!; }
			set
			{
				if (Equals(_cmdSetBrkLvlLmts, value))
					return;
				_cmdSetBrkLvlLmts = value;
				OnPropertyChanged("cmdSetBrkLvlLmts");
			}
		}
		public RelayCommand cmdGetBrkLvlLmts
		{
			get { return _cmdGetBrkLvlLmts!; }
			set
			{
				if (Equals(_cmdGetBrkLvlLmts, value))
					return;
				_cmdGetBrkLvlLmts = value;
				OnPropertyChanged("cmdGetBrkLvlLmts");
			}
		}
		public RelayCommand cmdPushPayin
		{
			get { return _cmdPushPayin!; }
			set
			{
				if (Equals(_cmdPushPayin, value))
					return;
				_cmdPushPayin = value;
				OnPropertyChanged("PushPayin");
			}
		}
		public RelayCommand cmdShowExtraDetails
		{
			get { return _cmdShowExtraDetails!; }
			set
			{
				if (Equals(_cmdShowExtraDetails, value))
					return;
				_cmdShowExtraDetails = value;
				OnPropertyChanged("cmdShowExtraDetails");
			}
		}
		public RelayCommand cmdDropT1Margin
		{
			get { return _cmdDropT1Margin!; }
			set
			{
				if (Equals(_cmdDropT1Margin, value))
					return;
				_cmdDropT1Margin = value;
				OnPropertyChanged("DropT1Margin");
			}
		}
		public RelayCommand cmdSetTimer
		{
			get { return _cmdSetTimer!; }
			set
			{
				if (Equals(_cmdSetTimer, value))
					return;
				_cmdSetTimer = value;
				OnPropertyChanged("cmdSetTimer");
			}
		}
		public RelayCommand cmdAllocateBOD
		{
			get { return _cmdAllocateBOD!; }
			set
			{
				if (Equals(_cmdAllocateBOD, value))
					return;
				_cmdAllocateBOD = value;
				OnPropertyChanged("cmdAllocateBOD");
			}
		}
		public RelayCommand cmdUpdateOnlineAllocStatus
		{
			get { return _cmdUpdateOnlineAllocStatus!; }
			set
			{
				if (Equals(_cmdUpdateOnlineAllocStatus, value))
					return;
				_cmdUpdateOnlineAllocStatus = value;
				OnPropertyChanged("cmdUpdateOnlineAllocStatus");
			}
		}
		/// <summary>
		/// The text properties compare with ordinal equality, so re-setting identical text raises
		/// no notification.
		/// </summary>
		public string CashDeposit
		{

			get { return cashDeposit; }
			set
			{
				if (String.Equals(cashDeposit, value, StringComparison.Ordinal))
					return;
				cashDeposit = value;
				OnPropertyChanged("CashDeposit");
			}
		}
		public string FODeposit
		{
			get { return fOdeposit; }
			set
			{
				if (String.Equals(fOdeposit, value, StringComparison.Ordinal))
					return;
				fOdeposit = value;
				OnPropertyChanged("FODeposit");
			}
		}
		public string CurrencyDeposit
		{
			get { return currDeposit; }
			set
			{
				if (String.Equals(currDeposit, value, StringComparison.Ordinal))
					return;
				currDeposit = value;
				OnPropertyChanged("CurrencyDeposit");
			}
		}
		public string CommodityDeposit
		{
			get { return commDeposit; }
			set
			{
				if (String.Equals(commDeposit, value, StringComparison.Ordinal))
					return;
				commDeposit = value;
				OnPropertyChanged("CommodityDeposit");
			}
		}
		public string OFSDeposit
		{
			get { return ofsDeposit; }
			set
			{
				if (String.Equals(ofsDeposit, value, StringComparison.Ordinal))
					return;
				ofsDeposit = value;
				OnPropertyChanged("OFSDeposit");
			}
		}
		public string UnallocatedAmt
		{
			get { return unalocatedAmt; }
			set
			{
				if (String.Equals(unalocatedAmt, value, StringComparison.Ordinal))
					return;
				unalocatedAmt = value;
				OnPropertyChanged("UnallocatedAmt");
			}
		}
		public string UnallocatedUsed
		{
			get { return unallocatedUsed; }
			set
			{
				if (String.Equals(unallocatedUsed, value, StringComparison.Ordinal))
					return;
				unallocatedUsed = value;
				OnPropertyChanged("UnallocatedUsed");
			}
		}
		/// <summary>
		/// Written by the user and by the timer status reply; ChangeTimeStatus reads it both for
		/// the minimum check and as the START key.
		/// </summary>
		public string lTime
		{
			get { return _lTime; }
			set
			{
				if (String.Equals(_lTime, value, StringComparison.Ordinal))
					return;
				_lTime = value;
				OnPropertyChanged("lTime");
			}
		}
		/// <summary>
		/// Set by the BOD status reply and compared by ChangeTimeStatus.
		/// </summary>
		public string BODStatus
		{
			get { return bODStatus; }
			set
			{
				if (String.Equals(bODStatus, value, StringComparison.Ordinal))
					return;
				bODStatus = value;
				OnPropertyChanged("BODStatus");
			}
		}
		/// <summary>
		/// The notification is raised as "IsBODSuccess", not under this property's own name.
		/// </summary>
		public bool bIsBODSuccess
		{
			get { return isBODStatusSuccess; }
			set
			{
				if (isBODStatusSuccess == value)
					return;
				isBODStatusSuccess = value;
				OnPropertyChanged("IsBODSuccess");
			}
		}
		/// <summary>
		/// Backing property without side effects, set by the timer status reply; ChangeTimeStatus
		/// and the view go through IsTimerStart, so a toggle also reaches the server.
		/// </summary>
		public bool p_IsTimerStart
		{
			get { return isTimerStart; }
			set
			{
				if (isTimerStart == value)
					return;
				isTimerStart = value;
				OnPropertyChanged("IsTimerStart");
				// A second name is notified so that bindings on ToggleStartTimer also refresh.
				OnPropertyChanged("ToggleStartTimer");
			}
		}
		/// <summary>
		/// Toggle This property to Change the Timer on Server
		/// </summary>
		public bool IsTimerStart
		{
			get { return p_IsTimerStart; }
			set
			{
				if (IsTimerStart == value)
					return;
				// The flag is stored before ChangeTimeStatus runs, because that method decides
				// between START and STOP by reading it and may reset it to false.
				p_IsTimerStart = value;
				ChangeTimeStatus();

				OnPropertyChanged("IsTimerStart");
			}
		}
		public int isIntialInvoke
		{
			get { return receiveTimer; }
			set
			{
				if (receiveTimer == value)
					return;
				receiveTimer = value;
				OnPropertyChanged("IntialInvoke");
			}
		}
		/// <summary>
		/// Toggled by DoShowExtraDetails.
		/// </summary>
		public bool bIsDataVisible
		{
			get { return isDataVisible; }
			set
			{
				if (isDataVisible == value)
					return;
				isDataVisible = value;
				OnPropertyChanged("bIsDataVisible");
			}
		}
		public bool bCMStatus
		{
			get { return cmStatus; }
			set
			{
				if (cmStatus == value)
					return;
				cmStatus = value;
				OnPropertyChanged("bCMStatus");
			}
		}
		public bool bFOStatus
		{
			get { return foStatus; }
			set
			{
				if (foStatus == value)
					return;
				foStatus = value;
				OnPropertyChanged("bFOStatus");
			}
		}
		public bool bCDStatus
		{
			get { return cdStatus; }
			set
			{
				if (cdStatus == value)
					return;
				cdStatus = value;
				OnPropertyChanged("bCDStatus");
			}
		}
		/// <summary>
		/// Guard for DoAllocateBOD; its notification is raised as "IsBODEnabled".
		/// </summary>
		public bool bIsBODEnabled
		{
			get { return isBODEnabled; }
			set
			{
				if (isBODEnabled == value)
					return;
				isBODEnabled = value;
				OnPropertyChanged("IsBODEnabled");
			}
		}

		/// <summary>
		/// Raw setter with no side effects; it notifies both IsGetLimitsClicked and
		/// UpdateBODEnablingStatus.
		/// </summary>
		public bool p_bIsGetLimitsClicked
		{
			get { return isGetLimitsClicked; }
			set
			{
				if (isGetLimitsClicked == value)
					return;
				isGetLimitsClicked = value;
				OnPropertyChanged("IsGetLimitsClicked");
				OnPropertyChanged("UpdateBODEnablingStatus");
			}
		}

		/// <summary>
		/// Setting true can only enable BOD, never disable it. Example: UnallocatedAmt "2500"
		/// enables it, while "0" or empty leaves bIsBODEnabled as it was; setting false never
		/// touches it.
		/// </summary>
		public bool bIsGetLimitsClicked
		{
			get { return p_bIsGetLimitsClicked; }
			set
			{
				if (bIsGetLimitsClicked == value)
					return;
				p_bIsGetLimitsClicked = value;
				// UnallocatedAmt is checked for emptiness first, so GetDoubleValue runs only on
				// non-empty text.
				if (p_bIsGetLimitsClicked && !String.IsNullOrEmpty(UnallocatedAmt) && (GetDoubleValue(UnallocatedAmt) > 0))
				{
					bIsBODEnabled = true;
				}

				OnPropertyChanged("IsGetLimitsClicked");
			}
		}

		public ObservableCollection<BrokerLvlLmtsGridItems> brkfundlmtList
		{
			get { return _brkfundlmtList; }
			set
			{
				if (Equals(_brkfundlmtList, value))
					return;
				_brkfundlmtList = value;
				OnPropertyChanged("brkfundlist");
			}
		}

		/// <summary>
		/// Broker Deposit Limits
		/// </summary>
		public sealed class BrokerLvlLmtsGridItems : ObservableObject
		{
			string fieldName;
			double cash;
			double fO;
			double currency;
			double commodity;
			double oFS;
			double unallocatedUsed;

			public BrokerLvlLmtsGridItems()
			{

			}
			public string FieldNames
			{
				get { return fieldName; }
				set
				{
					if (string.Equals(fieldName, value, StringComparison.Ordinal))
					{
						return;
					}

					fieldName = value;
					NotifyPropertyChanged(nameof(FieldNames));
				}
			}
			public double Cash
			{
				get { return cash; }
				set
				{
					if (cash == value)
					{
						return;
					}

					cash = value;
					NotifyPropertyChanged(nameof(Cash));
				}
			}
			public double FO
			{
				get { return fO; }
				set
				{
					if (fO == value)
					{
						return;
					}

					fO = value;
					NotifyPropertyChanged(nameof(FO));
				}
			}
			public double Currency
			{
				get { return currency; }
				set
				{
					if (currency == value)
					{
						return;
					}

					currency = value;
					NotifyPropertyChanged(nameof(Currency));
				}
			}
			public double Commodity
			{
				get { return commodity; }
				set
				{
					if (commodity == value)
					{
						return;
					}

					commodity = value;
					NotifyPropertyChanged(nameof(Commodity));
				}
			}
			public double OFS
			{
				get { return oFS; }
				set
				{
					if (oFS == value)
					{
						return;
					}

					oFS = value;
					NotifyPropertyChanged(nameof(OFS));
				}
			}
			public double UnallocatedUsed
			{
				get { return unallocatedUsed; }
				set
				{
					if (unallocatedUsed == value)
					{
						return;
					}

					unallocatedUsed = value;
					NotifyPropertyChanged(nameof(UnallocatedUsed));
				}
			}

		}


		#endregion
	}
}
