/*
 * Drives a WPF window that shows one scrip's company profile and its financial tables through
 * change-notifying properties. The window handle and the tabs must be set up first, with
 * updtScripPropWndwHndl and createScripTabs, because updtScrip and reset_vars both use them
 * directly. updtScrip clears the previous scrip's state and, for NSE and BSE scrips only, sends
 * eight requests through ReqBroker, each with its own callback. Each callback moves onto the UI
 * dispatcher, logs broker rejections and passes a typed response to an updater. That updater
 * either fills the profile fields or turns one report into FinanceData rows tagged with a source
 * label. Rows build up in AccordDataList, and the source combo box filters the grid to one label
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Data.Filtering.Helpers;
using MilaBex;
using SyvaDex.UFT_Stores;

using static MilaBex.NorenConstants;

namespace SyvaDex
{
	/// <summary>
	/// Every bindable property below follows one pattern: the setter returns early when the new
	/// value equals the stored one, so PropertyChanged fires only on a real change.
	/// </summary>
	public sealed class ScripPropertiesViewModel : BaseWinViewModel
	{
		/// <summary>
		/// Set by updtScripPropWndwHndl. updtScrip dereferences it without a null check, so the
		/// handle must be assigned before the first scrip is shown.
		/// </summary>
		private ScripProperties _thisWindow;
		/// <summary>
		/// Collapsed by createScripTabs and reset_vars, and made visible again by whichever
		/// company-info or report response arrives first. Its four timeline elements are shown by
		/// updtScrip and trimmed by the timer tick.
		/// </summary>
		public TabScripProp tab1;
		public TabScripConsdata TabScripConsdata1;
		public TabCompInfo TabCompInfo;
		private MarketWatchItem _currentScrip;
		private String _winTitle = String.Empty;
		private String _compNameSymName = String.Empty;

		/// <summary>
		/// Holds the three tabs in the order createScripTabs adds them.
		/// </summary>
		private List<TabItem> _scripProps;
		private Visibility _visTabConsol = Visibility.Collapsed;
		private Visibility _visTabCompInfo = Visibility.Collapsed;
		private String _abtComp;
		private String _scripSector;
		private String _scripEvSales;
		private String _scripFaceVal;
		private String _scripDivYeild;
		private double _heightTimLine;
		private double _heightMargins;
		/// <summary>
		/// Both year headers start as an entry of AppDesignConstants.fontAwesome and keep it until
		/// a report with a Years array replaces them.
		/// </summary>
		private String _Y1_hdr = AppDesignConstants.fontAwesome[0x44];
		private String _Y2_hdr = AppDesignConstants.fontAwesome[0x44];
		private bool _bIsOFSScrip;
		private ObservableCollection<MemInfoData> _memInfo;
		/// <summary>
		/// The combo box source is built from slices of this list. The labels the callbacks pass to
		/// the updaters must match these entries exactly, because the grid filter compares with
		/// Equals.
		/// </summary>
		public List<String> listRadioBtnContents;
		/// <summary>
		/// Starts true, so the first fill of the combo box gets the first four labels.
		/// </summary>
		private bool _chkFinanc = true;
		private bool _chkFundmntl;
		private ObservableCollection<String> _comboAccrdSrc;
		/// <summary>
		/// Gathers the rows of every report response for the current scrip. It is cleared only by
		/// reset_vars and at the end of updtScrip; the updaters only append to it.
		/// </summary>
		private ObservableCollection<FinanceData> _AccordDataList;
		/// <summary>
		/// Scratch buffer for a single response. Each updater clears it, fills it through
		/// UpdtDataList, then copies it into AccordDataList.
		/// </summary>
		public List<FinanceData> listFinData;
		public List<FinanceData> listCompanyRatios;
		private RelayCommand _cmdRadioBtn;
		private String _selCmboItem;

		public ScripPropertiesViewModel()
		{
			scripProps = new List<TabItem>();
			memInfo = new ObservableCollection<MemInfoData>();
			listFinData = new List<FinanceData>();
			listCompanyRatios = new List<FinanceData>();
			comboAccrdSrc = new ObservableCollection<String>();
			AccordDataList = new ObservableCollection<FinanceData>();

			// Seven labels in a fixed order. updtAccordSrcCmboBox splits them at index 4, so this
			// order decides which labels each radio choice shows.
			listRadioBtnContents = new List<String>()
			{
				"Consolidated Balance Sheet", "Standalone Balance Sheet", "Consolidated Income Statement", "Standalone Income Statement",
				"Consolidated Results","Standalone Results", "Ratios"
			};
			// The radio-button command only refills the combo box. It reads chkFinanc, so the
			// binding must update chkFinanc before the command runs for the new choice to take
			// effect.
			cmdRadioBtn = new RelayCommand(UpdateComboBox);
		}

		public void updtScripPropWndwHndl(ScripProperties _scripPropertiesWind)
		{
			_thisWindow = _scripPropertiesWind;
		}

		/// <summary>
		/// Must run before updtScrip, reset_vars or any selCmboItem change, since all of them
		/// dereference these tab fields.
		/// </summary>
		internal void createScripTabs()
		{
			tab1 = new TabScripProp();
			TabScripConsdata1 = new TabScripConsdata();
			TabCompInfo = new TabCompInfo();

			// The tab order here is the order in scripProps: properties, company info, then
			// consolidated data.
			scripProps.Add(tab1);
			scripProps.Add(TabCompInfo);
			scripProps.Add(TabScripConsdata1);
			// The properties tab stays hidden until a response arrives.
			tab1.Visibility = Visibility.Collapsed;
		}

		public MarketWatchItem CurrentScrip
		{
			get => _currentScrip;
			set
			{
				if (Equals(_currentScrip, value)) return;
				_currentScrip = value;

				OnPropertyChanged(nameof(CurrentScrip));
			}
		}

		public String winTitle
		{
			get => _winTitle;
			set
			{
				// An ordinal comparison means a change in case alone still counts as a change and
				// raises the notification.
				if (String.Equals(_winTitle, value, StringComparison.Ordinal)) return;
				_winTitle = value;

				OnPropertyChanged(nameof(winTitle));
			}
		}

		public String CompNameSymName
		{
			get => _compNameSymName;
			set
			{
				if (String.Equals(_compNameSymName, value, StringComparison.Ordinal)) return;
				_compNameSymName = value;

				OnPropertyChanged(nameof(CompNameSymName));
			}
		}

		public List<TabItem> scripProps
		{
			get => _scripProps;
			set
			{
				if (Equals(_scripProps, value)) return;
				_scripProps = value;

				OnPropertyChanged(nameof(scripProps));
			}
		}

		public Visibility visTabConsol
		{
			get => _visTabConsol;
			set
			{
				if (_visTabConsol == value) return;
				_visTabConsol = value;

				OnPropertyChanged(nameof(visTabConsol));
			}
		}

		public Visibility visTabCompInfo
		{
			get => _visTabCompInfo;
			set
			{
				if (_visTabCompInfo == value) return;
				_visTabCompInfo = value;

				OnPropertyChanged(nameof(visTabCompInfo));
			}
		}

		public double dheightTimLine
		{
			get => _heightTimLine;
			set
			{
				if (_heightTimLine == value) return;
				_heightTimLine = value;

				OnPropertyChanged(nameof(dheightTimLine));
			}
		}

		public double dheightMargins
		{
			get => _heightMargins;
			set
			{
				if (_heightMargins == value) return;
				_heightMargins = value;

				OnPropertyChanged(nameof(dheightMargins));
			}
		}

		public ObservableCollection<MemInfoData> memInfo
		{
			get => _memInfo;
			set
			{
				if (Equals(_memInfo, value)) return;
				_memInfo = value;

				OnPropertyChanged(nameof(memInfo));
			}
		}

		public String abtComp
		{
			get => _abtComp;
			set
			{
				if (String.Equals(_abtComp, value, StringComparison.Ordinal)) return;
				_abtComp = value;

				OnPropertyChanged(nameof(abtComp));
			}
		}

		public string scripSector
		{
			get => _scripSector;
			set
			{
				if (String.Equals(_scripSector, value, StringComparison.Ordinal)) return;
				_scripSector = value;

				OnPropertyChanged(nameof(scripSector));
			}
		}

		public String scripEvSales
		{
			get => _scripEvSales;
			set
			{
				if (String.Equals(_scripEvSales, value, StringComparison.Ordinal)) return;
				_scripEvSales = value;

				OnPropertyChanged(nameof(scripEvSales));
			}
		}

		public String scripFaceVal
		{
			get => _scripFaceVal;
			set
			{
				if (String.Equals(_scripFaceVal, value, StringComparison.Ordinal)) return;
				_scripFaceVal = value;

				OnPropertyChanged(nameof(scripFaceVal));
			}
		}

		public string scripDivYeild
		{
			get => _scripDivYeild;
			set
			{
				if (String.Equals(_scripDivYeild, value, StringComparison.Ordinal)) return;
				_scripDivYeild = value;

				OnPropertyChanged(nameof(scripDivYeild));
			}
		}

		public String Y1hdr
		{
			get => _Y1_hdr;
			set
			{
				if (String.Equals(_Y1_hdr, value, StringComparison.Ordinal)) return;
				_Y1_hdr = value;

				OnPropertyChanged(nameof(Y1hdr));
			}
		}

		public String Y2hdr
		{
			get => _Y2_hdr;
			set
			{
				if (String.Equals(_Y2_hdr, value, StringComparison.Ordinal)) return;
				_Y2_hdr = value;

				OnPropertyChanged(nameof(Y2hdr));
			}
		}

		public bool bIsOFSScrip
		{
			get { return _bIsOFSScrip; }
			set
			{
				if (_bIsOFSScrip == value) return;
				_bIsOFSScrip = value;

				OnPropertyChanged(nameof(bIsOFSScrip));
			}
		}

		public bool chkFinanc
		{
			get => _chkFinanc;
			set
			{
				if (_chkFinanc == value) return;
				_chkFinanc = value;

				OnPropertyChanged(nameof(chkFinanc));
			}
		}

		public bool chkFundmntl
		{
			get => _chkFundmntl;
			set
			{
				if (_chkFundmntl == value) return;
				_chkFundmntl = value;

				OnPropertyChanged(nameof(chkFundmntl));
			}
		}

		public ObservableCollection<String> comboAccrdSrc
		{
			get => _comboAccrdSrc;
			set
			{
				if (Equals(_comboAccrdSrc, value)) return;
				_comboAccrdSrc = value;

				OnPropertyChanged(nameof(comboAccrdSrc));
			}
		}

		public ObservableCollection<FinanceData> AccordDataList
		{
			get => _AccordDataList;
			set
			{
				if (Equals(_AccordDataList, value)) return;
				_AccordDataList = value;

				OnPropertyChanged(nameof(AccordDataList));
			}
		}

		public RelayCommand cmdRadioBtn
		{
			get => _cmdRadioBtn;
			set
			{
				if (Equals(_cmdRadioBtn, value)) return;
				_cmdRadioBtn = value;

				OnPropertyChanged(nameof(cmdRadioBtn));
			}
		}

		public String selCmboItem
		{
			get => _selCmboItem;
			set
			{
				// String == compares by value, so choosing the same label again does not reapply
				// the filter.
				if (_selCmboItem == value) return;

				// A null value, such as the combo box clearing its selection while its items are
				// replaced, is ignored. The stored label and the active grid filter stay as they
				// were.
				if (value != null) {
					_selCmboItem = value;
					OnPropertyChanged(nameof(selCmboItem));

					// Sets an equality auto-filter on the grid's "Accordion_Title" column so only
					// rows matching the chosen label are shown. This needs TabScripConsdata1 to
					// exist already.
					TabScripConsdata1.dgScripCons.Columns["Accordion_Title"].AutoFilterCriteria = ClauseType.Equals;
					TabScripConsdata1.dgScripCons.Columns["Accordion_Title"].AutoFilterValue = this._selCmboItem;
				}
			}
		}

		/// <summary>
		/// Starts showing a new scrip. A null scrip is ignored and leaves the window unchanged.
		/// </summary>
		internal void updtScrip(MarketWatchItem scrip)
		{
			if (scrip == null) return;

			// Lets the window resize to the content of the new scrip.
			_thisWindow.SizeToContent = SizeToContent.WidthAndHeight;

			// Clearing first ensures that no field, row or combo filter from the previous scrip
			// remains while the new responses are pending.
			reset_vars();

			CurrentScrip = scrip;

			winTitle = scrip.Exchange + " : " + scrip.Trading_Symbol;

			// All four timeline elements are made visible again here, because the timer tick can
			// collapse them but never brings them back.
			tab1.adrD.Visibility =
			tab1.adrE.Visibility =
			tab1.adrB.Visibility =
			tab1.adrYlwLine.Visibility = Visibility.Visible;

			// A blank or whitespace company name falls back to the symbol name. For example, a
			// CompanyName of "  " shows SymbolName instead.
			CompNameSymName = String.IsNullOrWhiteSpace(scrip.ScripInfo.CompanyName) ? scrip.ScripInfo.SymbolName : scrip.ScripInfo.CompanyName;

			//  Notes:
			//  Self driven request (external req), subscribe for the response...
			//  Notifications of the response are in the form of "ProtoBuf.IExtensible"
			//  Type checking needs to be done accordingly
			if (scrip.Exchange != EXCH_STR_NSE && scrip.Exchange != EXCH_STR_BSE) return;

			// BSE requests identify the scrip by Token, and NSE requests by Trading_Symbol. Any
			// other exchange returned above, so it shows only the title and name.
			if (scrip.Exchange == EXCH_STR_BSE) {
				ReqBroker.GetCompanyInfo(CallbackGetCompanyInfo, scrip.Exchange, scrip.Token);
				ReqBroker.GetConsolidPnL(CallbackGetConsolPnL, scrip.Exchange, scrip.Token);
				ReqBroker.GetStandAlnPnL(CallbackGetSAloneProfitLoss, scrip.Exchange, scrip.Token);
				ReqBroker.GetConsolidBalSheet(CallbackGetConsolBalSheetInfo, scrip.Exchange, scrip.Token);
				ReqBroker.GetStandAlnBalSheet(CallbackGetStandAlnBalSheet, scrip.Exchange, scrip.Token);
				ReqBroker.GetConsolidResult(CallbackGetConsolFinResults, scrip.Exchange, scrip.Token);
				ReqBroker.GetStandAlnResult(CallbackGetStandaloneFinResults, scrip.Exchange, scrip.Token);
				ReqBroker.GetConsolidRatios(CallbackGetConsolRatios, scrip.Exchange, scrip.Token);
			}
			else {
				ReqBroker.GetCompanyInfo(CallbackGetCompanyInfo, scrip.Exchange, scrip.Trading_Symbol);
				ReqBroker.GetConsolidPnL(CallbackGetConsolPnL, scrip.Exchange, scrip.Trading_Symbol);
				ReqBroker.GetStandAlnPnL(CallbackGetSAloneProfitLoss, scrip.Exchange, scrip.Trading_Symbol);
				ReqBroker.GetConsolidBalSheet(CallbackGetConsolBalSheetInfo, scrip.Exchange, scrip.Trading_Symbol);
				ReqBroker.GetStandAlnBalSheet(CallbackGetStandAlnBalSheet, scrip.Exchange, scrip.Trading_Symbol);
				ReqBroker.GetConsolidResult(CallbackGetConsolFinResults, scrip.Exchange, scrip.Trading_Symbol);
				ReqBroker.GetStandAlnResult(CallbackGetStandaloneFinResults, scrip.Exchange, scrip.Trading_Symbol);
				ReqBroker.GetConsolidRatios(CallbackGetConsolRatios, scrip.Exchange, scrip.Trading_Symbol);
			}

			// reset_vars emptied listFinData earlier in this call, so this copy carries only rows
			// added to it since then.
			AccordDataList.Clear();

			foreach (var item in listFinData) {
				AccordDataList.Add(item);
			}
		}

		/// <summary>
		/// Runs on the broker's calling thread. The work is marshalled to the UI thread because it
		/// updates bound properties and collections.
		/// </summary>
		public void CallbackGetCompanyInfo(ProtoBuf.IExtensible IEresponse, bool flgBrokErr, byte[] oByteErrorMsg, byte[] oByteDataRepsonse)
		{
			// Dispatcher.Invoke is synchronous, so the broker thread waits until the UI thread has
			// applied the response.
			Application.Current.Dispatcher.Invoke(() =>
			{
				var strErr = string.Empty;
				// The error bytes are decoded as ASCII. Null error bytes leave the reason empty.
				if (oByteErrorMsg != null) strErr = System.Text.Encoding.ASCII.GetString(oByteErrorMsg);
				// A broker error is logged as FATAL and the response is discarded, so the tab
				// stays collapsed if nothing else arrives.
				if (flgBrokErr) {
					UFT_Helper.ShowLogMessage($"Rejection Reason: { strErr }", string.Empty, NorenConstants.LogMsgType.FATAL);
					return;
				}

				// A response of any other type, or null, fails the cast and is ignored without any
				// message.
				var stCompanyData = IEresponse as OmsProtos.CompanyData;
				if (stCompanyData == null) return;

				//  Update the record with this information...
				updtCompanyInfo(stCompanyData);
			});
		}

		private void updtCompanyInfo(OmsProtos.CompanyData companyData)
		{
			// The raw company data is kept on the current scrip as well as being shown here.
			if (CurrentScrip != null) CurrentScrip.Exchg_Extnsn = companyData;

			tab1.Visibility = Visibility.Visible;
			visTabCompInfo = Visibility.Visible;
			memInfo.Clear();

			// ShouldSerialize* reports whether protobuf-net saw the optional field in the
			// response. Absent fields keep the empty strings set by reset_vars instead of showing
			// default values.
			if (companyData.ShouldSerializeAboutCom())
				abtComp = companyData.AboutCom;

			if (companyData.ShouldSerializeSectorname())
				scripSector = companyData.Sectorname;

			// "N2" formats with two decimals and group separators in the current culture; for
			// example, 1234.5 becomes "1,234.50".
			if (companyData.ShouldSerializeEvSales())
				scripEvSales = MilaBex.UFT_Convertor.GetDoubleValue(companyData.EvSales).ToString("N2");

			if (companyData.ShouldSerializeFv())
				scripFaceVal = MilaBex.UFT_Convertor.GetDoubleValue(companyData.Fv).ToString("N2");

			if (companyData.ShouldSerializeDivyield())
				scripDivYeild = MilaBex.UFT_Convertor.GetDoubleValue(companyData.Divyield).ToString("N2");

			// memInfo was cleared above, so each response replaces the member list instead of
			// adding to it.
			foreach (var item in companyData.MInfoes) {
				memInfo.Add(new MemInfoData(item.Designation, item.Name));
			}
		}

		public void CallbackGetConsolPnL(ProtoBuf.IExtensible IEresponse, bool flgBrokErr, byte[] oByteErrorMsg, byte[] oByteDataRepsonse)
		{
			// The consolidated income statement goes through the shared P&L updater with its own
			// label.
			Application.Current.Dispatcher.Invoke(() =>
			{
				var strErr = string.Empty;
				if (oByteErrorMsg != null) strErr = System.Text.Encoding.ASCII.GetString(oByteErrorMsg);
				if (flgBrokErr) {
					UFT_Helper.ShowLogMessage($"Rejection Reason: { strErr }", string.Empty, NorenConstants.LogMsgType.FATAL);
					return;
				}

				var stFinresult = IEresponse as OmsProtos.CompanyDataReport;
				if (stFinresult == null) return;

				//  Update the record with this information...
				Update_Scr_PnL(stFinresult, "Consolidated Income Statement");
			});
		}

		/// <summary>
		/// Handles both the consolidated and standalone results responses and tags their rows
		/// with the combo entry of their source.
		/// </summary>
		private void Update_Scr_Results(OmsProtos.CompanyDataReport finResult, string finAccSrc)
		{
			// All four report updaters write to the same Exchg_Cons_Extnsn property, so the scrip
			// keeps whichever report arrived last.
			if (CurrentScrip != null) CurrentScrip.Exchg_Cons_Extnsn = finResult;

			tab1.Visibility = Visibility.Visible;
			visTabConsol = Visibility.Visible;
			// Only this response's rows are staged, so the copy at the end adds no rows twice.
			listFinData.Clear();

			// With exactly two years, both headers are filled. Any other length uses Years[0] for
			// the first header and blanks the second. All responses write the same two headers, so
			// the last one to arrive sets them.
			if (finResult.Years != null) {
				if (finResult.Years.Length == 2) {
					Y1hdr = finResult.Years[0].ToString();
					Y2hdr = finResult.Years[1].ToString();
				}
				else {
					Y1hdr = finResult.Years[0].ToString();
					Y2hdr = string.Empty;
				}
			}

			// Each call adds at most one row, in this order, so within one source the grid rows
			// follow this sequence. Arrays missing from the response are skipped.
			UpdtDataList(finResult.Restots, "Revenue from Operations", finAccSrc);
			UpdtDataList(finResult.Rmcs, "Raw Materials Consumed", finAccSrc);
			UpdtDataList(finResult.Emcs, "Employee Benefit Expenses", finAccSrc);
			UpdtDataList(finResult.Omfgexps, "Other Expenses", finAccSrc);
			UpdtDataList(finResult.Gps, "Operating Profit", finAccSrc);
			UpdtDataList(finResult.Taxs, "Tax Expenses", finAccSrc);
			UpdtDataList(finResult.Ints, "Net Interest Income", finAccSrc);
			UpdtDataList(finResult.Depns, "Depreciation and Amortisation", finAccSrc);
			UpdtDataList(finResult.Nps, "Net Profit Attributable Shareholders", finAccSrc);
			UpdtDataList(finResult.Xincs, "Extra-Ordinary Income", finAccSrc);
			UpdtDataList(finResult.Othincs, "Other Income", finAccSrc);
			UpdtDataList(finResult.Values, "Net Profit", finAccSrc);

			// Appended without clearing, so these rows sit beside those of the other sources, and
			// the combo filter picks which set is visible.
			foreach (var item in listFinData) {
				AccordDataList.Add(item);
			}
		}

		public void CallbackGetSAloneProfitLoss(ProtoBuf.IExtensible oQuotesData, bool flgBrokErr, byte[] oByteErrorMsg, byte[] oByteDataRepsonse)
		{
			// The standalone income statement goes through the same P&L updater as the
			// consolidated one, only with its own label.
			Application.Current.Dispatcher.Invoke(() =>
			{
				var strErrMsg = string.Empty;
				if (oByteErrorMsg != null) strErrMsg = System.Text.Encoding.ASCII.GetString(oByteErrorMsg);
				if (flgBrokErr) {
					UFT_Helper.ShowLogMessage($"Rejection Reason: { strErrMsg }", string.Empty, NorenConstants.LogMsgType.FATAL);
					return;
				}

				var stFinresult = oQuotesData as OmsProtos.CompanyDataReport;
				if (stFinresult == null) return;

				//  Update the record with this information...
				Update_Scr_PnL(stFinresult, "Standalone Income Statement");
			});
		}

		/// <summary>
		/// Shared by the consolidated and standalone P&amp;L callbacks. Each tags its rows with its
		/// own combo entry, so the filter shows one source at a time.
		/// </summary>
		private void Update_Scr_PnL(OmsProtos.CompanyDataReport finResult, string finAccSrc)
		{
			if (CurrentScrip != null) CurrentScrip.Exchg_Cons_Extnsn = finResult;

			tab1.Visibility = Visibility.Visible;
			visTabConsol = Visibility.Visible;
			listFinData.Clear();

			if (finResult.Years != null) {
				if (finResult.Years.Length == 2) {
					Y1hdr = finResult.Years[0].ToString();
					Y2hdr = finResult.Years[1].ToString();
				}
				else {
					Y1hdr = finResult.Years[0].ToString();
					Y2hdr = string.Empty;
				}
			}

			// The P&L view reads a different set of report arrays from the results view, and it
			// includes a minority equity row that the results view lacks.
			UpdtDataList(finResult.Reshyls, "Revenue from Operations", finAccSrc);
			UpdtDataList(finResult.Rmcs, "Raw Materials Consumed", finAccSrc);
			UpdtDataList(finResult.Emcs, "Employee Benefit Expenses", finAccSrc);
			UpdtDataList(finResult.OthExps, "Other Expenses", finAccSrc);
			UpdtDataList(finResult.Ophyls, "Operating Profit", finAccSrc);
			UpdtDataList(finResult.Taxhyls, "Tax Expenses", finAccSrc);
			UpdtDataList(finResult.Inthyls, "Net Interest Income", finAccSrc);
			UpdtDataList(finResult.Depnhyls, "Depreciation and Amortisation", finAccSrc);
			UpdtDataList(finResult.Nphyls, "Net Profit Attributable to Shareholders", finAccSrc);
			UpdtDataList(finResult.Eqchyls, "Equity Change Attributable to Minorities", finAccSrc);
			UpdtDataList(finResult.Totinchyls, "Extra-Ordinary Income", finAccSrc);
			UpdtDataList(finResult.Oinchyls, "Other Income", finAccSrc);
			UpdtDataList(finResult.Totexphyls, "Net Profit", finAccSrc);

			foreach (var item in listFinData) {
				AccordDataList.Add(item);
			}
		}

		private void CallbackGetConsolBalSheetInfo(ProtoBuf.IExtensible oQuotesData, bool flgBrokErr, byte[] oByteErrorMsg, byte[] oByteDataRepsonse)
		{
			// Both balance sheet callbacks share Update_Scr_BalSheet and differ only in the label
			// they pass.
			Application.Current.Dispatcher.Invoke(() =>
			{
				var strErr = string.Empty;
				if (oByteErrorMsg != null) strErr = System.Text.Encoding.ASCII.GetString(oByteErrorMsg);
				if (flgBrokErr) {
					UFT_Helper.ShowLogMessage($"Rejection Reason: { strErr }", string.Empty, NorenConstants.LogMsgType.FATAL);
					return;
				}

				var stFinresult = oQuotesData as OmsProtos.CompanyDataReport;
				if (stFinresult == null) return;

				//  Update the record with this information...
				Update_Scr_BalSheet(stFinresult, "Consolidated Balance Sheet");
			});
		}

		private void CallbackGetStandAlnBalSheet(ProtoBuf.IExtensible oQuotesData, bool flgBrokErr, byte[] oByteErrorMsg, byte[] oByteDataRepsonse)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				var strErr = string.Empty;
				if (oByteErrorMsg != null) strErr = System.Text.Encoding.ASCII.GetString(oByteErrorMsg);
				if (flgBrokErr) {
					UFT_Helper.ShowLogMessage($"Rejection Reason: { strErr }", string.Empty, NorenConstants.LogMsgType.FATAL);
					return;
				}

				var stFinresult = oQuotesData as OmsProtos.CompanyDataReport;
				if (stFinresult == null) return;

				//  Update the record with this information...
				Update_Scr_BalSheet(stFinresult, "Standalone Balance Sheet");
			});
		}

		/// <summary>
		/// Shared by the consolidated and standalone balance sheet callbacks. Each tags its rows
		/// with its own combo entry.
		/// </summary>
		private void Update_Scr_BalSheet(OmsProtos.CompanyDataReport finResult, string finAccSrc)
		{
			if (CurrentScrip != null) CurrentScrip.Exchg_Cons_Extnsn = finResult;

			tab1.Visibility = Visibility.Visible;
			visTabConsol = Visibility.Visible;
			listFinData.Clear();

			if (finResult.Years != null) {
				if (finResult.Years.Length == 2) {
					Y1hdr = finResult.Years[0].ToString();
					Y2hdr = finResult.Years[1].ToString();
				}
				else {
					Y1hdr = finResult.Years[0].ToString();
					Y2hdr = string.Empty;
				}
			}

			// Twelve balance sheet lines, each added only when its array has one or two values.
			UpdtDataList(finResult.Sharecaps, "Share Capital", finAccSrc);
			UpdtDataList(finResult.Eqshwrnts, "Equity Share Warrants", finAccSrc);
			UpdtDataList(finResult.Restots, "Reserves", finAccSrc);
			UpdtDataList(finResult.Totloans, "Total Loans", finAccSrc);
			UpdtDataList(finResult.Xoliabs, "Other Liabilities", finAccSrc);
			UpdtDataList(finResult.Fixassets, "Fixed Assets", finAccSrc);
			UpdtDataList(finResult.Invests, "Investments", finAccSrc);
			UpdtDataList(finResult.Invtotals, "Inventories", finAccSrc);
			UpdtDataList(finResult.Sdbs, "Sundry Debtors", finAccSrc);
			UpdtDataList(finResult.Othcassets, "Other Current Assets", finAccSrc);
			UpdtDataList(finResult.Currliabs, "Current Liabilities", finAccSrc);
			UpdtDataList(finResult.Cashs, "Cash and Bank Balance", finAccSrc);

			foreach (var item in listFinData) {
				AccordDataList.Add(item);
			}
		}

		private void CallbackGetConsolFinResults(ProtoBuf.IExtensible oQuotesData, bool flgBrokErr, byte[] oByteErrorMsg, byte[] oByteDataRepsonse)
		{
			// Both results callbacks share Update_Scr_Results and differ only in the label they
			// pass.
			Application.Current.Dispatcher.Invoke(() =>
			{
				var strErr = string.Empty;
				if (oByteErrorMsg != null) strErr = System.Text.Encoding.ASCII.GetString(oByteErrorMsg);
				if (flgBrokErr) {
					UFT_Helper.ShowLogMessage($"Rejection Reason: { strErr }", string.Empty, NorenConstants.LogMsgType.FATAL);
					return;
				}

				var stFinresult = oQuotesData as OmsProtos.CompanyDataReport;
				if (stFinresult == null) return;

				//  Update the record with this information...
				Update_Scr_Results(stFinresult, "Consolidated Results");
			});
		}

		private void CallbackGetStandaloneFinResults(ProtoBuf.IExtensible oQuotesData, bool flgBrokErr, byte[] oByteErrorMsg, byte[] oByteDataRepsonse)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				string strErr = string.Empty;
				if (oByteErrorMsg != null) strErr = System.Text.Encoding.ASCII.GetString(oByteErrorMsg);
				if (flgBrokErr) {
					UFT_Helper.ShowLogMessage($"Rejection Reason: { strErr }", string.Empty, NorenConstants.LogMsgType.FATAL);
					return;
				}

				OmsProtos.CompanyDataReport stFinresult = oQuotesData as OmsProtos.CompanyDataReport;
				if (stFinresult == null) return;

				//  Update the record with this information...
				Update_Scr_Results(stFinresult, "Standalone Results");
			});
		}

		private void CallbackGetConsolRatios(ProtoBuf.IExtensible oQuotesData, bool flgBrokErr, byte[] oByteErrorMsg, byte[] oByteDataRepsonse)
		{
			// The ratios response is tagged "Ratios", the last entry of listRadioBtnContents, so
			// it appears when chkFinanc is false.
			Application.Current.Dispatcher.Invoke(() =>
			{
				var strErr = string.Empty;
				if (oByteErrorMsg != null) strErr = System.Text.Encoding.ASCII.GetString(oByteErrorMsg);
				if (flgBrokErr) {
					UFT_Helper.ShowLogMessage($"Rejection Reason: { strErr }", string.Empty, NorenConstants.LogMsgType.FATAL);
					return;
				}

				var stFinresult = oQuotesData as OmsProtos.CompanyDataReport;
				if (stFinresult == null) return;

				//  Update the record with this information...
				updtCompRatios(stFinresult, "Ratios");
			});
		}

		/// <summary>
		/// Follows the same flow as the other report updaters: store the report, show the tabs, set
		/// the year headers, stage the rows, then append them.
		/// </summary>
		private void updtCompRatios(OmsProtos.CompanyDataReport finResult, string finAccSrc)
		{
			if (CurrentScrip != null) CurrentScrip.Exchg_Cons_Extnsn = finResult;

			tab1.Visibility = Visibility.Visible;
			visTabConsol = Visibility.Visible;
			listFinData.Clear();

			if (finResult.Years != null) {
				if (finResult.Years.Length == 2) {
					Y1hdr = finResult.Years[0].ToString();
					Y2hdr = finResult.Years[1].ToString();
				}
				else {
					Y1hdr = finResult.Years[0].ToString();
					Y2hdr = string.Empty;
				}
			}

			UpdtDataList(finResult.Dtes, "Debt to Equity Ratio", finAccSrc);
			UpdtDataList(finResult.Ltdtes, "Long Term Debt to Equity Ratio", finAccSrc);
			UpdtDataList(finResult.Crs, "Current Ratio", finAccSrc);
			UpdtDataList(finResult.Roces, "Return on Avg Cap. Employed(%)", finAccSrc);
			UpdtDataList(finResult.Ronws, "Return on Average Net Worth(%)", finAccSrc);
			UpdtDataList(finResult.Fatoes, "Fixed Asset Turnover Ratio(x)", finAccSrc);
			UpdtDataList(finResult.Drstoes, "Debtor Sales Ratio(x)", finAccSrc);
			UpdtDataList(finResult.Tatoes, "Total Assets Turnover Ratio(x)", finAccSrc);
			UpdtDataList(finResult.Intcovers, "Interest Coverage Ratio(x)", finAccSrc);
			UpdtDataList(finResult.Pbitms, "PBIT Margin(%)", finAccSrc);
			UpdtDataList(finResult.Cpms, "Cash Profit Margin (%)", finAccSrc);
			UpdtDataList(finResult.Apatms, "After Tax Profit Margin (%)", finAccSrc);
			UpdtDataList(finResult.Nptotfs, "Net Profit Attributable Shareholders", finAccSrc);

			foreach (var item in listFinData) {
				AccordDataList.Add(item);
			}
		}

		/// <summary>
		/// Turns one report array into at most one FinanceData row. A null array adds nothing.
		/// </summary>
		void UpdtDataList(double[] yearData, String Accordion_Title, string finAccSrc)
		{
			if (yearData == null) return;

			// An array of one value gives a row with no second-year value. For example, {12.5}
			// becomes (title, 12.5, null, source). Arrays of length 0, or of three or more values,
			// add no row.
			if (yearData.Length == 1) {
				listFinData.Add(new FinanceData(Accordion_Title, yearData[0], null, finAccSrc));
			}
			else if (yearData.Length == 2) {
				listFinData.Add(new FinanceData(Accordion_Title, yearData[0], yearData[1], finAccSrc));
			}
		}

		/// <summary>
		/// Returns the view model to its empty state. It dereferences tab1 and TabScripConsdata1,
		/// so createScripTabs must already have run.
		/// </summary>
		public void reset_vars()
		{
			tab1.Visibility = Visibility.Collapsed;
			visTabConsol = Visibility.Collapsed;
			visTabCompInfo = Visibility.Collapsed;
			// Set before the combo box is refilled below, so after a reset the combo always offers
			// the first four labels.
			chkFinanc = true;
			abtComp = String.Empty;
			scripSector = String.Empty;
			scripEvSales = String.Empty;
			scripFaceVal = String.Empty;
			scripDivYeild = String.Empty;
			CompNameSymName = null;

			// Refilling the combo also selects its first label and reapplies the grid filter
			// before the collections are emptied.
			updtAccordSrcCmboBox();

			memInfo.Clear();
			AccordDataList.Clear();
			listFinData.Clear();
			listCompanyRatios.Clear();
		}

		/// <summary>
		/// Hands scripDataProviderTimerTick and the value 350 to
		/// UFT_Helper.RunOnStaThreadWhenReady, so the timeline check runs through that helper.
		/// </summary>
		internal void UpdtTimerSyncCtrlH()
		{
			//  Refreshing the visibility status of timeline object periodically
			UFT_Helper.RunOnStaThreadWhenReady.Invoke(350, scripDataProviderTimerTick);
		}

		/// <summary>
		/// Rebuilds the source labels from the current chkFinanc value and resets the selection,
		/// and with it the grid filter, to the first label.
		/// </summary>
		private void updtAccordSrcCmboBox()
		{
			comboAccrdSrc.Clear();

			// listRadioBtnContents holds seven labels, and Take(4)/Skip(4) splits them by
			// chkFinanc. True gives the first four (the two balance sheets, the two income
			// statements). False gives the last three (the two results, "Ratios"). Reordering or resizing
			// that list changes both halves.
			foreach (var item in chkFinanc ? listRadioBtnContents.Take(4) : listRadioBtnContents.Skip(4)) {
				comboAccrdSrc.Add(item);
			}

			// The first label is always present, since either slice of the seven labels has at
			// least three. If the same label was already selected, the setter skips reapplying the
			// filter.
			selCmboItem = comboAccrdSrc[0];

			//  Bring back the selection back to first item (else, press UP key as soon as this lost selection and data won't get fetched)...
			TabScripConsdata1.cmbxScripCons.SelectedIndex = 0;
		}

		/// <summary>
		/// Target of cmdRadioBtn. It just delegates, so the radio command and reset_vars refill the
		/// combo in the same way.
		/// </summary>
		private void UpdateComboBox()
		{
			updtAccordSrcCmboBox();
		}

		/// <summary>
		/// Collapses each timeline element whose ActualHeight is 35 or less and shows it otherwise;
		/// for example, a height of 30 collapses it and a height of 40 keeps it. A collapsed
		/// element is laid out with zero height, so this check alone keeps it collapsed until
		/// updtScrip makes it visible again.
		/// </summary>
		private void scripDataProviderTimerTick()
		{
			//  Update the visibility status of timeline object. Whenever user resizes the windows, timeline should be updated...
			tab1.adrD.Visibility = (tab1.adrD.ActualHeight <= 35) ? Visibility.Collapsed : Visibility.Visible;
			tab1.adrE.Visibility = (tab1.adrE.ActualHeight <= 35) ? Visibility.Collapsed : Visibility.Visible;
			tab1.adrB.Visibility = (tab1.adrB.ActualHeight <= 35) ? Visibility.Collapsed : Visibility.Visible;
			tab1.adrYlwLine.Visibility = (tab1.adrYlwLine.ActualHeight <= 35) ? Visibility.Collapsed : Visibility.Visible;
		}
	}
}
