/*
 * Fetches an account's positions, prices each option position with Black-Scholes greeks, and
 * totals the results per account and underlying into summary rows for the Greek Neutralizer
 * window. RequestPositions sends a request tagged with the window caption and a request number.
 * OnResponse drops replies with an old number and passes each position row to AddPosition and the
 * closing summary to OnPositionsCompleted, which copies g_SummaryMap into PosSummaryList. After
 * the first position arrives, a one-second DispatcherTimer reprices every item through
 * calculateGreeks2, rebuilds totals in g_SummaryMaptemp and copies them onto the existing summary
 * rows. Manual positions and quantities go through the same calculations, and the remaining
 * commands open payoff, volatility and crosstab windows for the selected position or underlying.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Represents the view model for the Greek Neutralizer window.
    /// </summary>
    public sealed partial class GreekNeutralizerViewModel : BaseWinViewModel
    {
        #region Private Variables
        /// <summary>
        /// Set by SetWindow; most methods dereference it with the null-forgiving operator, so
        /// SetWindow has to run before any request, clear or filter call.
        /// </summary>
        private GreekNeutralizerWin? greekWin;
        private ObservableCollection<GreekSummaryItems>? posSummaryList;
        private ObservableCollection<PositionsItem>? positionsList;
        /// <summary>
        /// Index of loaded positions keyed "SymbolName|ExpiryDate|StrikePrice|OptionType"; when two
        /// items share a key only the first is stored, though both still go into PositionsList.
        /// </summary>
        private Dictionary<string, PositionsItem>? positionsMap;
        private GreekSummaryItems? selectedSummaryItem;
        /// <summary>
        /// Totals keyed "AcctId|SymbolName", built once while positions load and copied into
        /// PosSummaryList when the load completes.
        /// </summary>
        private Dictionary<string, GreekSummaryItems>? summaryMap;
        /// <summary>
        /// Scratch totals for one repricing pass, with the same keys as summaryMap; it is replaced
        /// with an empty dictionary at the start of every pass because AssignValuesk2 adds into its
        /// items rather than overwriting them.
        /// </summary>
        private Dictionary<string, GreekSummaryItems>? summaryMapTemp;
        private RelayCommand? getPositionsCommand;
        private RelayCommand? showAllPositionsCommand;
        private RelayCommand? addManualPositionCommand;
        private RelayCommand? payOffLineGraphCommand;
        private RelayCommand? payOffLineGraphAllCommand;
        private RelayCommand? summaryPayOffTableCommand;
        private RelayCommand? payOffGraphCommand;
        private RelayCommand? volatilitySmileCommand;
        private RelayCommand? volatilitySmileLineGraphCommand;
        private RelayCommand? showAllPosCommand;
        private string? accountId;
        /// <summary>
        /// When true, the account comes from the client/pro/institution choice in RequestPositions;
        /// when false, the first account from the entity store is used.
        /// </summary>
        private bool isVisiblePrev = true;
        private bool enablePosButton = true;
        /// <summary>
        /// Id of the latest positions request; OnResponse drops any reply that carries a different
        /// number.
        /// </summary>
        private long requestNumber;
        private long responseCount;
        /// <summary>
        /// Account-type choice read by RequestPositions: IsPro takes Exch_Pcode, while IsCli or
        /// neither flag takes the client search box.
        /// </summary>
        private bool isCli = true;
        private bool isPro;
        private bool isInst;
        /// <summary>
        /// Scratch value holding the last OptionPrice() result from a greek calculation; it is
        /// overwritten for each CE or PE item, so after a pass it reflects the last priced item
        /// only.
        /// </summary>
        private double optionPrice;
        private double spotPrice;
        /// <summary>
        /// Lower and upper volatility bounds passed to the implied-volatility solver in every greek
        /// calculation (1e-08 and 7 by default).
        /// </summary>
        private double volatilityLow = 1e-08;
        private double volatilityHigh = 7;
        private double volatility;
        private double riskFreeRate;
        private DateTime expiryDate;
        /// <summary>
        /// Start date for time to expiry; each calculation measures the days from this date to the
        /// expiry date.
        /// </summary>
        private DateTime settleDate = DateTime.Today;
        private ObservableCollection<string>? exchPcodeList;
        private string exchPcode = string.Empty;
        private PositionsItem? selectedPositionItem;
        private string? selectedSymbol;
        /// <summary>
        /// Repricing timer with a one-second interval; it is created but not started here, and
        /// AddPosition or AddManualPosition start it.
        /// </summary>
        public DispatcherTimer? RefreshTimer;
        /// <summary>
        /// The instance that GreekStore returns for this window's caption, set in RequestPositions
        /// and used there to increment the request number.
        /// </summary>
        private GreekNeutralizerViewModel? activeViewModel;
        #endregion

        #region Constructor
        /// <summary>
        /// The timer is only wired, not started, and Exch_Pcode defaults to the first unsubscribed
        /// client code when any exist; otherwise it stays empty.
        /// </summary>
        public GreekNeutralizerViewModel(string messagesIdentity)
        {
            PosSummaryList = new ObservableCollection<GreekSummaryItems>();
            PositionsList = new ObservableCollection<PositionsItem>();
            cmdGetPositions = new RelayCommand(ExecGetPositionsCommand);
            g_SummaryMap = new Dictionary<string, GreekSummaryItems>();
            g_SummaryMaptemp = new Dictionary<string, GreekSummaryItems>();
            PositionsMap = new Dictionary<string, PositionsItem>();
            cmdAddManualPosition = new RelayCommand(ExecGetPositionsAddManual);
            cmdPayOffGraph = new RelayCommand(ExecGetPayOffGraph);
            cmdPayOffLineGraph = new RelayCommand(ExecPayOffGraph);
            cmdPayOffLineGraphAll = new RelayCommand(ExecGetPayOffLineGraphAll);
            cmdSummaryPayOffTable = new RelayCommand(ExecSummaryPayOffTable);
            cmdVolatilitySmileLineGraph = new RelayCommand(ExecVolatilityLineGraph);
            cmdShowAllPos = new RelayCommand(ExecShowAllPos);
            // An empty list leaves Exch_Pcode as an empty string, so a pro-account request would
            // later stop at the empty-account warning.
            ExchPcodeList = NorenStores.entityStore.GetUnsubscribedClients();
            if (ExchPcodeList.Count > 0)
            {
                Exch_Pcode = ExchPcodeList[0];
            }
            cmdShowAllPositions = new RelayCommand(ExecShowAllPositions);
            cmdVolatilitySmile = new RelayCommand(ExecVolatilityInfo);
            RefreshTimer = new DispatcherTimer();
            RefreshTimer.Interval = TimeSpan.FromMilliseconds(1000);
            RefreshTimer.Tick += OnTimerTick;
        }
        #endregion
        #region Properties
        public ObservableCollection<GreekSummaryItems>? PosSummaryList
        {
            get => posSummaryList;
            set
            {
                if (Equals(posSummaryList, value)) return;
                posSummaryList = value;
                RaisePropertyChanged(nameof(PosSummaryList));
            }
        }

        public ObservableCollection<PositionsItem>? PositionsList
        {
            get => positionsList;
            set
            {
                if (Equals(positionsList, value)) return;
                positionsList = value;
                RaisePropertyChanged(nameof(PositionsList));
            }
        }

        public Dictionary<string, PositionsItem>? PositionsMap
        {
            get => positionsMap;
            set
            {
                if (Equals(positionsMap, value)) return;
                positionsMap = value;
                RaisePropertyChanged(nameof(PositionsMap));
            }
        }

        public GreekSummaryItems? SelectedSummaryItem
        {
            get => selectedSummaryItem;
            set
            {
                if (Equals(selectedSummaryItem, value)) return;
                selectedSummaryItem = value;
                RaisePropertyChanged(nameof(SelectedSummaryItem));
            }
        }

        public Dictionary<string, GreekSummaryItems>? g_SummaryMap
        {
            get => summaryMap;
            set
            {
                if (Equals(summaryMap, value)) return;
                summaryMap = value;
                RaisePropertyChanged(nameof(g_SummaryMap));
            }
        }

        public Dictionary<string, GreekSummaryItems>? g_SummaryMaptemp
        {
            get => summaryMapTemp;
            set
            {
                if (Equals(summaryMapTemp, value)) return;
                summaryMapTemp = value;
                RaisePropertyChanged(nameof(g_SummaryMaptemp));
            }
        }


        public RelayCommand? cmdGetPositions
        {
            get => getPositionsCommand;
            set
            {
                if (Equals(getPositionsCommand, value)) return;
                getPositionsCommand = value;
                RaisePropertyChanged(nameof(cmdGetPositions));
            }
        }



        public RelayCommand? cmdShowAllPositions
        {
            get => showAllPositionsCommand;
            set
            {
                if (Equals(showAllPositionsCommand, value)) return;
                showAllPositionsCommand = value;
                RaisePropertyChanged(nameof(cmdShowAllPositions));
            }
        }

        public RelayCommand? cmdAddManualPosition
        {
            get => addManualPositionCommand;
            set
            {
                if (Equals(addManualPositionCommand, value)) return;
                addManualPositionCommand = value;
                RaisePropertyChanged(nameof(cmdAddManualPosition));
            }
        }

        public RelayCommand? cmdPayOffLineGraph
        {
            get => payOffLineGraphCommand;
            set
            {
                if (Equals(payOffLineGraphCommand, value)) return;
                payOffLineGraphCommand = value;
                RaisePropertyChanged(nameof(cmdPayOffLineGraph));
            }
        }

        public RelayCommand? cmdPayOffLineGraphAll
        {
            get => payOffLineGraphAllCommand;
            set
            {
                if (Equals(payOffLineGraphAllCommand, value)) return;
                payOffLineGraphAllCommand = value;
                RaisePropertyChanged(nameof(cmdPayOffLineGraphAll));
            }
        }

        public RelayCommand? cmdSummaryPayOffTable
        {
            get => summaryPayOffTableCommand;
            set
            {
                if (Equals(summaryPayOffTableCommand, value)) return;
                summaryPayOffTableCommand = value;
                RaisePropertyChanged(nameof(cmdSummaryPayOffTable));
            }
        }

        public RelayCommand? cmdPayOffGraph
        {
            get => payOffGraphCommand;
            set
            {
                if (Equals(payOffGraphCommand, value)) return;
                payOffGraphCommand = value;
                RaisePropertyChanged(nameof(cmdPayOffGraph));
            }
        }

        public RelayCommand? cmdVolatilitySmile
        {
            get => volatilitySmileCommand;
            set
            {
                if (Equals(volatilitySmileCommand, value)) return;
                volatilitySmileCommand = value;
                RaisePropertyChanged(nameof(cmdVolatilitySmile));
            }
        }

        public RelayCommand? cmdVolatilitySmileLineGraph
        {
            get => volatilitySmileLineGraphCommand;
            set
            {
                if (Equals(volatilitySmileLineGraphCommand, value)) return;
                volatilitySmileLineGraphCommand = value;
                RaisePropertyChanged(nameof(cmdVolatilitySmileLineGraph));
            }
        }

        public RelayCommand? cmdShowAllPos
        {
            get => showAllPosCommand;
            set
            {
                if (Equals(showAllPosCommand, value)) return;
                showAllPosCommand = value;
                RaisePropertyChanged(nameof(cmdShowAllPos));
            }
        }

        public string? AccountId
        {
            get => accountId;
            set
            {
                if (string.Equals(accountId, value, StringComparison.Ordinal)) return;
                accountId = value;
                RaisePropertyChanged(nameof(AccountId));
            }
        }

        public bool IsVisiblePrev
        {
            get => isVisiblePrev;
            set
            {
                if (isVisiblePrev == value) return;
                isVisiblePrev = value;
                RaisePropertyChanged(nameof(IsVisiblePrev));
            }
        }

        public bool EnablePosButton
        {
            get => enablePosButton;
            set
            {
                if (enablePosButton == value) return;
                enablePosButton = value;
                RaisePropertyChanged(nameof(EnablePosButton));
            }
        }

        /// <summary>
        /// Incremented through currentviewmodel by RequestPositions and compared in OnResponse with
        /// the number echoed in the reply header.
        /// </summary>
        public long RequestNumer
        {
            get => requestNumber;
            set
            {
                if (requestNumber == value) return;
                requestNumber = value;
                RaisePropertyChanged(nameof(RequestNumer));
            }
        }

        /// <summary>
        /// Counts completed position responses; OnPositionsCompleted increments it once per summary
        /// reply.
        /// </summary>
        public long ResponseCount
        {
            get => responseCount;
            set
            {
                if (responseCount == value) return;
                responseCount = value;
                RaisePropertyChanged(nameof(ResponseCount));
            }
        }

        public bool IsCli
        {
            get => isCli;
            set
            {
                if (isCli == value) return;
                isCli = value;
                RaisePropertyChanged(nameof(IsCli));
            }
        }

        public bool IsPro
        {
            get => isPro;
            set
            {
                if (isPro == value) return;
                isPro = value;
                RaisePropertyChanged(nameof(IsPro));
            }
        }

        public bool IsInst
        {
            get => isInst;
            set
            {
                if (isInst == value) return;
                isInst = value;
                RaisePropertyChanged(nameof(IsInst));
            }
        }

        /// <summary>
        /// Written by the greek calculations with each CE or PE item's OptionPrice(); the UI sees
        /// whichever item was priced last.
        /// </summary>
        public double opPrice
        {
            get => optionPrice;
            set
            {
                if (optionPrice == value) return;
                optionPrice = value;
                RaisePropertyChanged(nameof(opPrice));
            }
        }

        public double SpotPrice
        {
            get => spotPrice;
            set
            {
                if (spotPrice == value) return;
                spotPrice = value;
                RaisePropertyChanged(nameof(SpotPrice));
            }
        }

        /// <summary>
        /// Lower bound for the implied-volatility search in every calculation; changing it affects
        /// the next repricing pass.
        /// </summary>
        public double VolatalityLow
        {
            get => volatilityLow;
            set
            {
                if (volatilityLow == value) return;
                volatilityLow = value;
                RaisePropertyChanged(nameof(VolatalityLow));
            }
        }

        public double VolatalityHigh
        {
            get => volatilityHigh;
            set
            {
                if (volatilityHigh == value) return;
                volatilityHigh = value;
                RaisePropertyChanged(nameof(VolatalityHigh));
            }
        }

        public double Volatality
        {
            get => volatility;
            set
            {
                if (volatility == value) return;
                volatility = value;
                RaisePropertyChanged(nameof(Volatality));
            }
        }

        public double RiskFreeRate
        {
            get => riskFreeRate;
            set
            {
                if (riskFreeRate == value) return;
                riskFreeRate = value;
                RaisePropertyChanged(nameof(RiskFreeRate));
            }
        }

        public DateTime ExpiryDate
        {
            get => expiryDate;
            set
            {
                if (DateTime.Equals(expiryDate, value)) return;
                expiryDate = value;
                RaisePropertyChanged(nameof(ExpiryDate));
            }
        }

        /// <summary>
        /// Changing this date changes tGap for every position from the next timer pass on, because
        /// each pass recomputes days to expiry from it.
        /// </summary>
        public DateTime SettleDate
        {
            get => settleDate;
            set
            {
                if (DateTime.Equals(settleDate, value)) return;
                settleDate = value;
                RaisePropertyChanged(nameof(SettleDate));
            }
        }

        public ObservableCollection<string>? ExchPcodeList
        {
            get => exchPcodeList;
            set
            {
                if (Equals(exchPcodeList, value)) return;
                exchPcodeList = value;
                RaisePropertyChanged(nameof(ExchPcodeList));
            }
        }

        /// <summary>
        /// The null-forgiving assignment stores a null value as-is, although the field starts as an
        /// empty string.
        /// </summary>
        public string? Exch_Pcode
        {
            get => exchPcode;
            set
            {
                if (string.Equals(exchPcode, value, StringComparison.Ordinal)) return;
                exchPcode = value!;
                RaisePropertyChanged(nameof(Exch_Pcode));
            }
        }

        public PositionsItem? SelectedPositionItem
        {
            get => selectedPositionItem;
            set
            {
                if (Equals(selectedPositionItem, value)) return;
                selectedPositionItem = value;
                RaisePropertyChanged(nameof(SelectedPositionItem));
            }
        }

        public string? SelectedSymbol
        {
            get => selectedSymbol;
            set
            {
                if (string.Equals(selectedSymbol, value, StringComparison.Ordinal)) return;
                selectedSymbol = value;
                RaisePropertyChanged(nameof(SelectedSymbol));
            }
        }

        public GreekNeutralizerViewModel? currentviewmodel
        {
            get => activeViewModel;
            set
            {
                if (Equals(activeViewModel, value)) return;
                activeViewModel = value;
                RaisePropertyChanged(nameof(currentviewmodel));
            }
        }
        #endregion
        #region Public Functions




        /// <summary>
        /// Keeps the window for the grid, search box and caption lookups, and loads the client list
        /// into the search box; call it before RequestPositions.
        /// </summary>
        public void SetWindow(GreekNeutralizerWin fuPositions)
        {
            greekWin = fuPositions;
            greekWin!.clientSearchBox.SetOkName(NorenStores.clientsDb);
        }

        /// <summary>
        /// The setter ignores an equal reference, so the collection is set to null first and then
        /// restored, which raises two change notifications and makes bindings re-read the same
        /// list.
        /// </summary>
        public void RefreshPositionsList()
        {
            var tempList = PositionsList;
            // Then reassign
            PositionsList = null;
            PositionsList = tempList;
        }
        /// <summary>
        /// Asks each loaded position to subscribe to last-traded-price updates;
        /// ReleasePositionItems is its counterpart.
        /// </summary>
        public void RefreshPositionItems()
        {
            foreach (var posItem in PositionsList!)
            {
                posItem.SubscribeLtp();
            }
        }
        /// <summary>
        /// Returns false only when no account could be chosen; on success it sends the request,
        /// disables the positions button until the summary reply arrives, and clears the current
        /// data.
        /// </summary>
        public bool RequestPositions()
        {
            // The caption is the key GreekStore uses for this window's view model, and the same
            // caption goes into the request tag that OnResponse later splits.
            currentviewmodel = GreekStore.GetViewModel(greekWin!.WinCaption);
            // Account choice: with IsVisiblePrev, pro accounts use Exch_Pcode and every other
            // choice uses the search box selection; without it, the first account from the entity
            // store is used, or none if the store is empty.
            if (IsVisiblePrev)
            {
                if (IsCli)
                {
                    AccountId = greekWin!.clientSearchBox.__getSelectedViewId();
                }
                else if (IsPro)
                {
                    AccountId = Exch_Pcode;
                }
                else
                {
                    AccountId = greekWin!.clientSearchBox.__getSelectedViewId();
                }
            }
            else
            {
                if (NorenStores.entityStore.GetAccounts().Count > 0)
                {
                    AccountId = NorenStores.entityStore.GetAccounts()[0];
                }
            }
            if (string.IsNullOrEmpty(AccountId))
            {
                UFT_Helper.ShowMessageBox(null, "Please select an account id from exchange connection!", "Greek Neutralizer", NorenConstants.IconType.MessageBoxIcon_Warning);
                return false;
            }
            // Pre-incrementing gives each request a new number, for example 6 becomes 7 and "7" is
            // sent, so late replies to request 6 fail the check in OnResponse.
            var requestId = (++currentviewmodel!.RequestNumer).ToString();
            EnablePosButton = false;
            // The tag "GNUETRAL-" + caption travels back in the reply header's second field, where
            // OnResponse splits on '-' to find the view model; a caption that itself contains '-'
            // would be cut at its first hyphen.
            ReqBroker.SendGetPositionsInt(OnResponse, AccountId, false, "GNUETRAL-" + greekWin!.WinCaption, requestId, null, null);
            // Clearing after sending is still ahead of the replies when this runs on the UI
            // thread, as a command handler does, because OnResponse marshals each reply through
            // Dispatcher.Invoke.
            ClearInfo();
            return true;
        }
        /// <summary>
        /// Unsubscribes every loaded position; PositionsList must not be null.
        /// </summary>
        public void ReleasePositionItems()
        {
            foreach (var posItem in PositionsList!)
            {
                posItem.UnsubscribeItem();
            }
        }
        /// <summary>
        /// Empties the position list, summary rows and both keyed maps, and resets the summary
        /// grid's SymbolName filter; g_SummaryMaptemp is left alone because the next timer pass
        /// replaces it anyway.
        /// </summary>
        public void ClearInfo()
        {
            if (PositionsList!.Count > 0)
            {
                PositionsList.Clear();
            }
            if (PosSummaryList!.Count > 0)
            {
                PosSummaryList.Clear();
            }
            if (g_SummaryMap!.Count > 0)
            {
                g_SummaryMap.Clear();
            }
            if (PositionsMap!.Count > 0)
            {
                PositionsMap.Clear();
            }
            if (greekWin!.PosSum_GdId != null)
            {
                greekWin.PosSum_GdId.Columns["SymbolName"].AutoFilterValue = string.Empty;
            }
        }
        /// <summary>
        /// Runs once per summary reply: counts it, logs the status text from the header with the
        /// number of positions received, fills the summary rows and re-enables the positions
        /// button.
        /// </summary>
        public void OnPositionsCompleted(string status)
        {
            ResponseCount++;
            UFT_Helper.ShowLogMessage($"{status} for Greek Neutralizer : GET POS - Positions Count : {PositionsList!.Count.ToString()}", string.Empty, NorenConstants.LogMsgType.Information);
            // PosSummaryList was emptied by ClearInfo when the request went out, so this fills it
            // with one row per account-and-underlying total built during AddPosition.
            BindSummaryFromMap();
            EnablePosButton = true;
        }
        /// <summary>
        /// Appends the map's values, which are the same objects, so later changes to those items
        /// show in the grid; calling it twice without clearing would list each row twice.
        /// </summary>
        public void BindSummaryFromMap()
        {
            foreach (var soldState in g_SummaryMap!.Values)
            {
                PosSummaryList!.Add(soldState);
            }
        }
        /// <summary>
        /// Adds one position's values into the running total for its "AcctId|SymbolName" key,
        /// creating a fresh total the first time a key is seen.
        /// </summary>
        public void UpdateSummaryMap(string key, PositionsItem? objstate, int mode)
        {
            if (g_SummaryMap!.TryGetValue(key, out var feedData))
            {
                // The existing item is changed in place by AssignValuesk2; writing it back under
                // the same key only matters when a non-null result is returned.
                feedData = AssignValuesk2(objstate!, feedData, 0, mode);
                if (feedData != null)
                {
                    g_SummaryMap[key] = feedData;
                }
            }
            else
            {
                var values = new GreekSummaryItems();
                values = AssignValuesk2(objstate!, values, 0, mode);

                g_SummaryMap.Add(key, values!);
            }
        }
        /// <summary>
        /// Adds one position's figures into a summary item with +=, so the caller decides whether
        /// totals accumulate or restart by passing an existing or a new item; returns null without
        /// changes when the position is null.
        /// </summary>
        public static GreekSummaryItems? AssignValuesk2(PositionsItem calcs, GreekSummaryItems posSumItem, int mode, int process)
        {
            if (calcs == null)
            {
                return null;
            }
            posSumItem.AccountId = calcs.AcctId;
            posSumItem.SymbolName = calcs.mwItem!.ScripInfo!.SymbolName;
            posSumItem.RoundOff = calcs.RoundOff;
            // OptionType "XX" rows add to futures exposure and lots, "CE" and "PE" add to call or
            // put delta, both option types add the quantity-scaled greeks, premiums and option
            // lots, and "EQ" adds to cash exposure.
            if (calcs.mwItem!.ScripInfo!.OptionType == "XX")
            {
                posSumItem.dFutExpo += calcs.dNetValueLTP;
                posSumItem.dFutExpoLTP += calcs.dNetValueLTP;
                posSumItem.iFutLots += calcs.NetQtyLots;
            }
            if (calcs.mwItem!.ScripInfo!.OptionType == "CE")
            {
                posSumItem.dCallDelta += calcs.dDelQtyUnltp;
                posSumItem.dSumDeltaWCcall += calcs.dDeltaWCcall;
            }
            if (calcs.mwItem!.ScripInfo!.OptionType == "PE")
            {
                posSumItem.dPutDelta += calcs.dDelQtyUnltp;
                posSumItem.dSumDeltaWCput += calcs.dDeltaWCput;
            }
            if (calcs.mwItem!.ScripInfo!.OptionType == "PE" || calcs.mwItem!.ScripInfo!.OptionType == "CE")
            {
                posSumItem.dGamma += calcs.dGammaQty;
                posSumItem.dTheta += calcs.dThetaQty;
                posSumItem.dVega += calcs.dVegaQty;
                posSumItem.dRho += calcs.dRhoQty;
                posSumItem.dPremiumBuy += calcs.dPremiumBuy;
                posSumItem.dPremiumSell += calcs.dPremiumSell;
                posSumItem.dPremiumBuyCost += calcs.dPremiumBuyCost;
                posSumItem.dPremiumSellCost += calcs.dPremiumSellCost;
                posSumItem.iOptLots += calcs.NetQtyLots;

            }
            if (calcs.mwItem!.ScripInfo!.OptionType == "EQ")
            {
                posSumItem.dCashExpo += calcs.dNetValueLTP;

            }
            // Every position, whatever its option type, adds its P&L, mark-to-market and delta
            // value to the totals.
            posSumItem.dUnrealizedPNL += calcs.UnrealizedMtoM;
            posSumItem.dRealizedPNL += calcs.BookedPNL;
            posSumItem.dMtom += calcs.MToM;
            posSumItem.TotDetla += calcs.dDeltaValue;
            return posSumItem;
        }
        /// <summary>
        /// Builds a PositionsItem from one reply row, prices it with the position's own NetQty,
        /// adds it to the load-time summary map and keyed index, and appends it to PositionsList.
        /// </summary>
        public void AddPosition(GetPositions? gpStatus)
        {
            PositionsItem posItem = new PositionsItem(gpStatus!, false, false, false, false, false);
            // The first arriving position starts the repricing timer; later calls find it enabled
            // and leave it alone.
            if (!RefreshTimer!.IsEnabled)
            {
                RefreshTimer.Start();
            }
            if (posItem?.mwItem is not null)
            {
                if (posItem?.mwItem?.ScripInfo is not null)
                {
                    var selectedDate = DateTime.Today;
                    if (!string.IsNullOrEmpty(posItem.mwItem.ScripInfo.ExchExpiryDate))
                    {
                        // The exchange expiry is read as Unix seconds, converted from UTC into
                        // UFT_Convertor.INDIAN_ZONE and truncated to a date, so intraday time does
                        // not change the day count; items without it use today.
                        selectedDate = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(UFT_Convertor.GetULongValue(posItem.mwItem.ScripInfo.ExchExpiryDate!)), UFT_Convertor.INDIAN_ZONE);
                        selectedDate = selectedDate.Date;
                    }
                    // Days to expiry plus one extra day when the abcc setting is true; for example
                    // an expiry 10 days after SettleDate with the flag set gives 11 days and tGap
                    // 11/365, about 0.0301.
                    var daysDifference = (selectedDate - SettleDate).TotalDays + (NorenStores.settingsStore.GetValue(UFTConstants.abcc, false) ? 1 : 0);

                    double tGap = daysDifference / 365.0;
                    // Rate comes from the abca setting and initial volatility from abbz with
                    // "0.21" as default; dividend yield is fixed at 0.
                    double Rate = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.abca, "MKTVIEW_RESPONSE"));
                    double dividendYield = 0;
                    double IVol = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.abbz, "0.21"));
                    double vLow = VolatalityLow;
                    double vHigh = VolatalityHigh;
                    BlackScholesGreeks bsgreek = new BlackScholesGreeks();
                    // Summary key "AcctId|SymbolName", so every expiry, strike and option type of
                    // one underlying in one account lands in the same summary row.
                    var markiteKey = posItem.AcctId + "|" + posItem.mwItem.ScripInfo.SymbolName;

                    // Symbols ending "-EQ" or "-BE" are relabelled "EQ" before any branch below,
                    // so they skip the option greeks and take the equity gamma and cash-exposure
                    // paths.
                    if (posItem.TradingSymbol.EndsWith("-EQ") || posItem.TradingSymbol.EndsWith("-BE"))
                    {
                        posItem.mwItem.ScripInfo.OptionType = "EQ"; //change the option type as EQ
                    }
                    // Instruments whose name starts with "IND" get delta 1; this is set before the
                    // option branches, so a CE or PE of such an instrument still has its delta
                    // recalculated there.
                    if (posItem.InstrumentName.StartsWith("IND"))
                    {
                        posItem.dDelta = 1;
                    }
                    // Call pricing runs only with a positive underlying price and time left;
                    // otherwise the item's greeks keep their existing values and only the quantity
                    // scaling below runs.
                    if (posItem.mwItem.ScripInfo.OptionType == "CE")
                    {
                        if (posItem.mwItem.UndScrip.LTP > 0 && tGap > 0)
                        {
                            // Implied volatility is solved from the option's last traded price
                            // between vLow and vHigh, and that volatility, not the abbz default,
                            // feeds delta, gamma, vega, theta and rho.
                            posItem.IV = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, posItem.LTP, 'C');
                            IVol = posItem.IV;
                            posItem.dDelta = bsgreek.BsDeltaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C');
                            posItem.dGamma = bsgreek.BsGammaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol);
                            posItem.dVega = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsVegaForwardRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol));
                            posItem.dTheta = GreeksWatchHelper.GreeksRoundTheta(bsgreek.BsThetaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C'));
                            posItem.dRho = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsRhoRateFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C'));
                            // Delta times the broker quantity; for example delta 0.45 and NetQty
                            // 100 give 45.
                            posItem.dDelQtyUnltp = posItem.dDelta * posItem.NetQty;
                            opPrice = posItem.OptionPrice();

                            // A second volatility is solved from the model's OptionPrice() rather
                            // than the traded price and stored separately from IV.
                            posItem.Volatility = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, opPrice, 'C');
                        }

                    }
                    else if (posItem.mwItem.ScripInfo.OptionType == "PE")
                    {

                        if (posItem.mwItem.UndScrip.LTP > 0 && tGap > 0)
                        {
                            posItem.IV = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, posItem.LTP, 'P');
                            IVol = posItem.IV;
                            posItem.dDelta = bsgreek.BsDeltaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P');
                            posItem.dGamma = bsgreek.BsGammaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol);
                            posItem.dVega = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsVegaForwardRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol));
                            posItem.dTheta = GreeksWatchHelper.GreeksRoundTheta(bsgreek.BsThetaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P'));
                            posItem.dRho = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsRhoRateFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P'));
                            posItem.dDelQtyUnltp = posItem.dDelta * posItem.NetQty;
                            opPrice = posItem.OptionPrice();

                            posItem.Volatility = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, opPrice, 'P');
                        }

                    }
                    // Quantity scaling happens for every position type, so values set earlier,
                    // such as IND delta 1, are also multiplied by NetQty.
                    posItem.dNetValueLTP = posItem.NetQty * posItem.LTP;
                    posItem.dGammaQty = posItem.dGamma * posItem.NetQty;
                    posItem.dThetaQty = posItem.dTheta * posItem.NetQty / 1;
                    posItem.dRhoQty = posItem.dRho * posItem.NetQty;
                    posItem.dVegaQty = posItem.dVega * posItem.NetQty;
                    if (posItem.mwItem.ScripInfo.OptionType != "XX")
                    {
                        if (posItem.mwItem.ScripInfo.OptionType == "EQ")
                        {
                            // Equity gamma is rescaled as gamma × 0.001 × LTP² × quantity; for
                            // example gamma 0.002, LTP 100 and quantity 50 give 1.0.
                            posItem.dGammaQty = posItem.dGamma * 0.001 * posItem.LTP * posItem.NetQty * posItem.LTP;

                        }
                        // The sign of the quantity picks the side: positive goes to the buy
                        // premium and cost, while zero or negative goes to the sell fields.
                        if (posItem.NetQty > 0) //Account for Buy and Sell values in NV Row
                        {
                            posItem.dPremiumBuy = posItem.NetQty * posItem.LTP;
                            posItem.dPremiumBuyCost = (posItem.NetQty) * posItem.BuyAvgPrice;
                        }
                        else
                        {
                            posItem.dPremiumSell = posItem.NetQty * posItem.LTP;
                            posItem.dPremiumSellCost = (posItem.NetQty) * posItem.SellAvgPrice;
                        }
                    }
                    if (posItem.mwItem.ScripInfo.OptionType == "CE")
                    {
                        posItem.dCallValue = posItem.NetQty * posItem.LTP;
                    }
                    else if (posItem.mwItem.ScripInfo.OptionType == "PE")
                    {
                        posItem.dPutValue = posItem.NetQty * posItem.LTP;
                    }
                    else if (posItem.mwItem.ScripInfo.OptionType == "EQ")
                    {
                        posItem.dDelQtyUnltp = posItem.dDelta * posItem.NetQty;
                    }
                    posItem.DeltaQty = posItem.dDelta * posItem.NetQty;
                    // For IND instruments and "-EQ" symbols the delta value is the raw quantity;
                    // for everything else it is delta × quantity.
                    if (posItem.InstrumentName.StartsWith("IND") || posItem.TradingSymbol.EndsWith("-EQ"))
                    {
                        posItem.dDeltaValue = posItem.NetQty;
                    }
                    else
                    {
                        posItem.dDeltaValue = posItem.dDelta * posItem.NetQty;
                    }
                    UpdateSummaryMap(markiteKey, posItem, 0);
                    // Index key "SymbolName|ExpiryDate|StrikePrice|OptionType", for example
                    // "ABC|<expiry>|22000|CE"; IsNewPosition builds the same format.
                    var key = posItem.mwItem.ScripInfo.SymbolName + "|" + posItem.mwItem.ScripInfo.ExpiryDate + "|" + posItem.mwItem.ScripInfo.StrikePrice.ToString() + "|" + posItem.mwItem.ScripInfo.OptionType;
                    if (!PositionsMap!.ContainsKey(key))
                    {
                        PositionsMap!.Add(key, posItem);
                    }

                    PositionsList!.Add(posItem);
                }
            }
        }



        /// <summary>
        /// Selects the position's account in the client search box.
        /// </summary>
        public void SelectAccount(PositionsItem posItem)
        {
            greekWin!.clientSearchBox.SetAccount(posItem.AcctId, true, string.Empty);
        }
        /// <summary>
        /// Clears the SymbolName filter on the summary grid when the grid exists.
        /// </summary>
        public void ShowAllPositions()
        {
            if (greekWin!.PosSum_GdId != null)
            {
                greekWin.PosSum_GdId.Columns["SymbolName"].AutoFilterValue = string.Empty;
            }
        }
        /// <summary>
        /// Repricing pass: the timer is stopped while the pass runs so the next tick is counted
        /// from the end of this pass, then restarted at the end.
        /// </summary>
        void OnTimerTick(object? sender, EventArgs e)
        {
            RefreshTimer!.Stop();
            // Totals restart from an empty map because calculateGreeks2 adds each position into
            // it; reusing the old map would add the same positions every second.
            g_SummaryMaptemp = new Dictionary<string, GreekSummaryItems>();
            // With no positions the method returns before the restart, so the timer stays stopped
            // until AddPosition or AddManualPosition starts it again.
            if (PositionsList!.Count == 0) return;
            foreach (var posItem in PositionsList!)
            {
                // Effective quantity = broker quantity + manual lots; for example NetQty 100 and
                // ManualQty -50 give 50, and all the per-pass scaling uses it.
                posItem.AddNetQty = posItem.NetQty + posItem.ManualQty;
                calculateGreeks2(posItem);
            }
            // Copies the fresh totals onto the rows already bound in PosSummaryList, so the grid
            // updates in place without replacing rows.
            UpdateSummaryFromTemp();
            if (!RefreshTimer.IsEnabled)
            {
                RefreshTimer.Start();
            }
        }
        /// <summary>
        /// Recomputes the greeks of every position and the summary rows now (the same pass as the
        /// timer's, without touching the timer); after price or greeks changes.
        /// </summary>
        public void UpdateGreeksSummaryGridCollection()
        {
            // Unlike the timer handler, this returns early when either list is missing and never
            // starts or stops RefreshTimer.
            if (PositionsList == null || PositionsList.Count == 0 || PosSummaryList == null)
                return;
            g_SummaryMaptemp = new Dictionary<string, GreekSummaryItems>();
            foreach (var posItem in PositionsList)
            {
                posItem.AddNetQty = posItem.NetQty + posItem.ManualQty;
                calculateGreeks2(posItem);
            }
            UpdateSummaryFromTemp();
        }

        /// <summary>
        /// The window (re)activated: the summary grid shows all underlyings again.
        /// </summary>
        public void GridColumnInit()
        {
            if (greekWin != null)
                ShowAllPos();
        }

        /// <summary>
        /// Stops the one-second greeks refresh (the window closes).
        /// </summary>
        public void StopGridSummaryTimer()
        {
            RefreshTimer?.Stop();
        }

        /// <summary>
        /// Adds lots (negative values reduce it) to the item's manual quantity and reprices it;
        /// because calculateGreeks2 also adds into the current scratch totals, the summary rows
        /// only catch up on the next timer pass, which rebuilds those totals.
        /// </summary>
        public void AddManualQuantity(PositionsItem UpdPositionsItem, long lot)
        {
            UpdPositionsItem.ManualQty = UpdPositionsItem.ManualQty + lot;
            UpdPositionsItem.AddNetQty = UpdPositionsItem.NetQty + UpdPositionsItem.ManualQty;
            calculateGreeks2(UpdPositionsItem);
        }
        /// <summary>
        /// Creates a position from a market watch item at the given price, with account and product
        /// copied from UpdPositionsItem and the lots taken as manual quantity; it is priced like
        /// AddPosition but scaled by AddNetQty, then indexed and listed.
        /// </summary>
        public void AddManualPosition(MarketWatchItem mwItem, long lots, double nfltp, PositionsItem UpdPositionsItem, string marketKey)
        {
            var posItem = new PositionsItem();
            if (!RefreshTimer!.IsEnabled)
            {
                RefreshTimer.Start();
            }
            if (posItem is not null && mwItem is not null)
            {
                var selectedDate = DateTime.Today;
                posItem.mwItem = mwItem;
                posItem.TradingSymbol = mwItem.Trading_Symbol;
                posItem.LTP = nfltp;
                posItem.ExchSeg = mwItem.Exchange;
                posItem.Product = UpdPositionsItem.Product;
                // The account copied here forms part of the summary key, so the manual row joins
                // the existing summary row of that account and underlying.
                posItem.AcctId = UpdPositionsItem.AcctId!;
                if (!string.IsNullOrEmpty(posItem.mwItem.ScripInfo!.ExchExpiryDate))
                {
                    selectedDate = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(UFT_Convertor.GetULongValue(posItem.mwItem.ScripInfo.ExchExpiryDate)), UFT_Convertor.INDIAN_ZONE);
                    selectedDate = selectedDate.Date;
                }
                var daysDifference = (selectedDate - SettleDate).TotalDays + (NorenStores.settingsStore.GetValue(UFTConstants.abcc, false) ? 1 : 0);

                double tGap = daysDifference / 365.0;
                double Rate = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.abca, "MKTVIEW_RESPONSE"));
                double dividendYield = 0;
                double IVol = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.abbz, "0.21"));
                double vLow = VolatalityLow;
                double vHigh = VolatalityHigh;
                BlackScholesGreeks bsgreek = new BlackScholesGreeks();
                var markiteKey = posItem.AcctId + "|" + posItem.mwItem.ScripInfo!.SymbolName;
                posItem.ManualQty = lots;
                // NetQty is not set on this new item, so AddNetQty is its NetQty plus the
                // requested lots.
                posItem.AddNetQty = posItem.NetQty + posItem.ManualQty;
                posItem.NetVal = posItem.AddNetQty * posItem.LTP;
                posItem.LotSize = mwItem.ScripInfo!.LotSize;
                if (posItem.TradingSymbol.EndsWith("-EQ") || posItem.TradingSymbol.EndsWith("-BE"))
                {
                    posItem.mwItem.ScripInfo.OptionType = "EQ"; //change the option type as EQ
                }
                if (posItem.InstrumentName.StartsWith("IND"))
                {
                    posItem.dDelta = 1;
                }
                if (posItem.mwItem.ScripInfo.OptionType == "CE")
                {
                    if (posItem.mwItem.UndScrip!.LTP > 0 && tGap > 0)
                    {
                        posItem.IV = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo!.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, posItem.LTP, 'C');
                        IVol = posItem.IV;
                        posItem.dDelta = bsgreek.BsDeltaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C');
                        posItem.dGamma = bsgreek.BsGammaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol);
                        posItem.dVega = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsVegaForwardRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol));
                        posItem.dTheta = GreeksWatchHelper.GreeksRoundTheta(bsgreek.BsThetaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C'));
                        posItem.dRho = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsRhoRateFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C'));
                        posItem.dDelQtyUnltp = posItem.dDelta * posItem.AddNetQty;
                        opPrice = posItem.OptionPrice();
                        posItem.Volatility = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, opPrice, 'C');
                    }
                }
                else if (posItem.mwItem.ScripInfo.OptionType == "PE")
                {
                    if (posItem.mwItem.UndScrip!.LTP > 0 && tGap > 0)
                    {
                        posItem.IV = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo!.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, posItem.LTP, 'P');
                        IVol = posItem.IV;
                        posItem.dDelta = bsgreek.BsDeltaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P');
                        posItem.dGamma = bsgreek.BsGammaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol);
                        posItem.dVega = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsVegaForwardRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol));
                        posItem.dTheta = GreeksWatchHelper.GreeksRoundTheta(bsgreek.BsThetaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P'));
                        posItem.dRho = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsRhoRateFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P'));
                        posItem.dDelQtyUnltp = posItem.dDelta * posItem.AddNetQty;
                        opPrice = posItem.OptionPrice();
                        posItem.Volatility = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, opPrice, 'P');
                    }
                }
                posItem.dNetValueLTP = posItem.AddNetQty * posItem.LTP;
                posItem.dGammaQty = posItem.dGamma * posItem.AddNetQty;
                posItem.dThetaQty = posItem.dTheta * posItem.AddNetQty / 1;
                posItem.dRhoQty = posItem.dRho * posItem.AddNetQty;
                posItem.dVegaQty = posItem.dVega * posItem.AddNetQty;
                if (posItem.mwItem.ScripInfo.OptionType != "XX")
                {
                    if (posItem.mwItem.ScripInfo.OptionType == "EQ")
                    {
                        posItem.dGammaQty = posItem.dGamma * 0.001 * posItem.LTP * posItem.AddNetQty * posItem.LTP;

                    }
                    if (posItem.AddNetQty > 0) //Account for Buy and Sell values in NV Row
                    {
                        posItem.dPremiumBuy = posItem.AddNetQty * posItem.LTP;
                        posItem.dPremiumBuyCost = (posItem.AddNetQty) * posItem.BuyAvgPrice;
                    }
                    else
                    {
                        posItem.dPremiumSell = posItem.AddNetQty * posItem.LTP;
                        posItem.dPremiumSellCost = (posItem.AddNetQty) * posItem.SellAvgPrice;
                    }
                }
                if (posItem.mwItem.ScripInfo.OptionType == "CE")
                {
                    posItem.dCallValue = posItem.AddNetQty * posItem.LTP;
                }
                else if (posItem.mwItem.ScripInfo.OptionType == "PE")
                {
                    posItem.dPutValue = posItem.AddNetQty * posItem.LTP;
                }
                else if (posItem.mwItem.ScripInfo.OptionType == "EQ")
                {
                    posItem.dDelQtyUnltp = posItem.dDelta * posItem.NetQty;
                }
                posItem.DeltaQty = posItem.dDelta * posItem.AddNetQty;
                if (posItem.InstrumentName.StartsWith("IND") || posItem.TradingSymbol.EndsWith("-EQ"))
                {
                    posItem.dDeltaValue = posItem.NetQty;
                }
                else
                {
                    posItem.dDeltaValue = posItem.dDelta * posItem.NetQty;
                }
                // This adds into g_SummaryMap, which feeds PosSummaryList only through
                // BindSummaryFromMap; the grid's existing rows pick up the new position on the
                // next timer pass through g_SummaryMaptemp.
                UpdateSummaryMap(markiteKey, posItem, 0);
                var key = posItem.mwItem.ScripInfo.SymbolName + "|" + posItem.mwItem.ScripInfo.ExpiryDate + "|" + posItem.mwItem.ScripInfo.StrikePrice.ToString() + "|" + posItem.mwItem.ScripInfo.OptionType;
                // An existing index key keeps its first item, but the manual item is still
                // appended to PositionsList and is repriced with the others every second.
                if (!PositionsMap!.ContainsKey(key))
                {
                    PositionsMap!.Add(key, posItem);
                }
                PositionsList!.Add(posItem);
            }
        }



        /// <summary>
        /// True when no loaded position has this underlying and expiry with the given strike and
        /// option type; the strike and type come from the arguments, not from the passed item.
        /// </summary>
        public bool IsNewPosition(PositionsItem mwItem, double strike, string opttype)
        {
            //Check Key Exists or Not.
            var key = mwItem.mwItem.ScripInfo.SymbolName + "|" + mwItem.mwItem.ScripInfo.ExpiryDate + "|" + strike.ToString() + "|" + opttype;
            if (!PositionsMap!.ContainsKey(key))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Recalculates the greeks of a position.
        /// </summary>
        public void calculateGreeks2(PositionsItem posItem)
        {
            double tGap;
            BlackScholesGreeks bsgreek = new BlackScholesGreeks();
            double Rate, dividendYield, IVol, vLow, vHigh;
            DateTime selectedDate = DateTime.Today;
            // Theta is divided by this day count, which is fixed at 1 here, so dThetaQty equals
            // theta × quantity.
            double userPlaceDays = 1;
            if (posItem is not null)
            {
                if (posItem?.mwItem is not null)
                {
                    if (posItem?.mwItem?.ScripInfo is not null)
                    {
                        var markiteKey = posItem.AcctId + "|" + posItem.mwItem.ScripInfo.SymbolName;
                        if (!string.IsNullOrEmpty(posItem.mwItem.ScripInfo.ExchExpiryDate))
                        {
                            selectedDate = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(UFT_Convertor.GetULongValue(posItem.mwItem.ScripInfo.ExchExpiryDate)), UFT_Convertor.INDIAN_ZONE);
                            selectedDate = selectedDate.Date;
                        }
                        // Days are recomputed on each call, so moving SettleDate or changing the
                        // abcc setting affects the next pass; an expiry on or before SettleDate
                        // gives tGap ≤ 0 and the CE/PE greeks are not recalculated.
                        var daysDifference = (selectedDate - SettleDate).TotalDays + (NorenStores.settingsStore.GetValue(UFTConstants.abcc, false) ? 1 : 0);

                        tGap = daysDifference / 365.0;
                        Rate = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.abca, "MKTVIEW_RESPONSE"));
                        dividendYield = 0;
                        IVol = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.abbz, "0.21"));
                        vLow = VolatalityLow;
                        vHigh = VolatalityHigh;
                        if (posItem.InstrumentName.StartsWith("IND"))
                        {
                            posItem.dDelta = 1;
                        }
                        // Unlike AddPosition, no "-EQ"/"-BE" relabelling happens here; such items
                        // keep the "EQ" type written into their ScripInfo when they were added.
                        if (posItem.mwItem.ScripInfo.OptionType == "CE")
                        {
                            if (posItem.mwItem.UndScrip.LTP > 0 && tGap > 0)
                            {
                                posItem.IV = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, posItem.LTP, 'C');
                                IVol = posItem.IV;
                                posItem.dDelta = bsgreek.BsDeltaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C');
                                posItem.dGamma = bsgreek.BsGammaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol);
                                posItem.dVega = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsVegaForwardRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol));
                                posItem.dTheta = GreeksWatchHelper.GreeksRoundTheta(bsgreek.BsThetaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C'));
                                posItem.dRho = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsRhoRateFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'C'));
                                // Delta exposure uses the effective quantity; for example delta
                                // -0.3 and AddNetQty 200 give -60.
                                posItem.dDelQtyUnltp = posItem.dDelta * posItem.AddNetQty;
                                opPrice = posItem.OptionPrice();
                                posItem.Volatility = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, opPrice, 'C');
                            }
                        }
                        else if (posItem.mwItem.ScripInfo.OptionType == "PE")
                        {
                            if (posItem.mwItem.UndScrip.LTP > 0 && tGap > 0)
                            {
                                posItem.IV = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, posItem.LTP, 'P');
                                IVol = posItem.IV;
                                posItem.dDelta = bsgreek.BsDeltaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P');
                                posItem.dGamma = bsgreek.BsGammaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol);
                                posItem.dVega = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsVegaForwardRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol));
                                posItem.dTheta = GreeksWatchHelper.GreeksRoundTheta(bsgreek.BsThetaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P'));
                                posItem.dRho = GreeksWatchHelper.GreeksRoundVega(bsgreek.BsRhoRateFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, IVol, 'P'));
                                posItem.dDelQtyUnltp = posItem.dDelta * posItem.AddNetQty;
                                opPrice = posItem.OptionPrice();
                                posItem.Volatility = bsgreek.BsVolaFwdRate(posItem.mwItem.UndScrip.LTP, posItem.mwItem.ScripInfo.StrikePrice, tGap, Rate, dividendYield, vLow, vHigh, opPrice, 'P');
                            }
                        }
                        // These scaled values are recomputed every pass from the latest prices and
                        // greeks.
                        posItem.dNetValueLTP = posItem.AddNetQty * posItem.LTP;
                        posItem.dGammaQty = posItem.dGamma * posItem.AddNetQty;
                        posItem.dThetaQty = posItem.dTheta * posItem.AddNetQty / userPlaceDays;
                        posItem.dRhoQty = posItem.dRho * posItem.AddNetQty;
                        posItem.dVegaQty = posItem.dVega * posItem.AddNetQty;
                        if (posItem.mwItem.ScripInfo.OptionType != "XX")
                        {
                            if (posItem.mwItem.ScripInfo.OptionType == "EQ")
                            {
                                posItem.dGammaQty = posItem.dGamma * 0.001 * posItem.LTP * posItem.AddNetQty * posItem.LTP;

                            }
                            if (posItem.AddNetQty > 0) //Account for Buy and Sell values in NV Row
                            {
                                posItem.dPremiumBuy = posItem.AddNetQty * posItem.LTP;
                                posItem.dPremiumBuyCost = (posItem.AddNetQty) * posItem.BuyAvgPrice;
                            }
                            else
                            {
                                posItem.dPremiumSell = posItem.AddNetQty * posItem.LTP;
                                posItem.dPremiumSellCost = (posItem.AddNetQty) * posItem.SellAvgPrice;
                            }
                        }
                        if (posItem.mwItem.ScripInfo.OptionType == "CE")
                        {
                            posItem.dCallValue = posItem.AddNetQty * posItem.LTP;
                        }
                        else if (posItem.mwItem.ScripInfo.OptionType == "PE")
                        {
                            posItem.dPutValue = posItem.AddNetQty * posItem.LTP;
                        }
                        else if (posItem.mwItem.ScripInfo.OptionType == "EQ")
                        {
                            posItem.dDelQtyUnltp = posItem.dDelta * posItem.AddNetQty;
                        }
                        posItem.DeltaQty = posItem.dDelta * posItem.AddNetQty;
                        // IND instruments and "-EQ" symbols count their full effective quantity as
                        // delta value, other items count delta × effective quantity.
                        if (posItem.InstrumentName.StartsWith("IND") || posItem.TradingSymbol.EndsWith("-EQ"))
                        {
                            posItem.dDeltaValue = posItem.AddNetQty;
                        }
                        else
                        {
                            posItem.dDeltaValue = posItem.dDelta * posItem.AddNetQty;
                        }
                        // The totals go into the scratch map for this pass; UpdateSummaryFromTemp
                        // copies them onto the visible rows afterwards.
                        UpdateTempSummaryMap(markiteKey, posItem);
                    }
                }
            }
        }
        /// <summary>
        /// Same accumulate-or-create logic as UpdateSummaryMap, but against g_SummaryMaptemp, so it
        /// depends on the caller having replaced that map at the start of the pass.
        /// </summary>
        public void UpdateTempSummaryMap(string indentity, PositionsItem psItem)
        {
            if (g_SummaryMaptemp!.TryGetValue(indentity, out var feedData))
            {
                feedData = AssignValuesk2(psItem, feedData, 0, 0);
                if (feedData != null)
                {
                    g_SummaryMaptemp[indentity] = feedData;
                }
            }
            else
            {
                var values = new GreekSummaryItems();
                values = AssignValuesk2(psItem, values, 0, 0);

                g_SummaryMaptemp.Add(indentity, values!);
            }
        }
        /// <summary>
        /// Matches each visible summary row to the fresh totals by "AccountId|SymbolName" and
        /// overwrites its delta, P&amp;L, greek and exposure totals; other row fields keep the
        /// values BindSummaryFromMap gave them.
        /// </summary>
        public void UpdateSummaryFromTemp()
        {
            GreekSummaryItems? feedData = null;
            foreach (var soldState in PosSummaryList!)
            {
                var key = soldState.AccountId + "|" + soldState.SymbolName;
                feedData = g_SummaryMaptemp![key];
                if (feedData != null)
                {
                    soldState.dCallDelta = feedData!.dCallDelta;
                    soldState.dPutDelta = feedData!.dPutDelta;
                    soldState.TotDetla = feedData!.TotDetla;
                    soldState.dUnrealizedPNL = feedData!.dUnrealizedPNL;
                    soldState.dRealizedPNL = feedData!.dRealizedPNL;
                    soldState.dMtom = feedData!.dMtom;
                    soldState.dDelta = feedData!.dDelta;
                    soldState.dGamma = feedData!.dGamma;
                    soldState.dTheta = feedData!.dTheta;
                    soldState.dVega = feedData!.dVega;
                    soldState.dRho = feedData!.dRho;
                    soldState.dFutExpo = feedData!.dFutExpo;
                    soldState.dCashExpo = feedData!.dCashExpo;
                }
            }
        }

        /// <summary>
        /// Calling Mannual Order Window.
        /// </summary>
        public void OpenAddPosition()
        {
            // Nothing happens without a selected position; the shared add-position view model is
            // created once and reused through NorenStores.
            if (SelectedPositionItem == null) return;
            if (NorenStores.greekAddPositionViewModel == null)
            {
                NorenStores.greekAddPositionViewModel = new GreekAddPositionViewModel(); //Initializing ViewModel
            }
            // Only CE or PE positions open the add window, which receives the position and this
            // window's caption; other types get an error message.
            if (SelectedPositionItem.mwItem?.ScripInfo?.OptionType == "CE" || SelectedPositionItem.mwItem?.ScripInfo?.OptionType == "PE")
            {
                NorenStores.uft_GCommands.OpenWindow("MKTVIEW_GNEUTRAL_ADD_POSITION", new object[] { SelectedPositionItem, greekWin!.WinCaption });
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "Ensure position has open quantity and option type not XX", "Greek Neutralizer", NorenConstants.IconType.MessageBoxIcon_Error);
            }
        }

        /// <summary>
        /// Calling PayOff Graph Button.
        /// </summary>
        public void OpenPayOffGraph()
        {
            // Opens the payoff graph for the selected position only when it has a non-zero broker
            // quantity, an underlying and a CE or PE type; the shared payoff view model is created
            // on first use.
            if (SelectedPositionItem == null) return;
            if (NorenStores.greekPayOffViewModel == null)
            {
                NorenStores.greekPayOffViewModel = new GreekPayOffViewModel(); //Initializing ViewModel
            }
            string currentExpiry = SelectedPositionItem.mwItem.ScripInfo.ExpiryDate;
            if (SelectedPositionItem.NetQty == 0 || SelectedPositionItem.mwItem.ScripInfo.ExpiryDate != currentExpiry || SelectedPositionItem.mwItem == null || SelectedPositionItem.mwItem?.UndScrip == null || (SelectedPositionItem.mwItem.OptionType != "CE" && SelectedPositionItem.mwItem.OptionType != "PE")) return;
            NorenStores.uft_GCommands.OpenWindow("MKTVIEW_GNEUTRAL_PAYOFF_GRAPH", new object[] { SelectedPositionItem });
        }

        /// <summary>
        /// Calling PayOff Line Graph Button.
        /// </summary>
        public void ShowPayOffLineGraph(bool isselect)
        {
            var posList = new ObservableCollection<PositionsItem>();
            if (isselect)
            {
                if (SelectedSummaryItem == null) return;
                var underlyingToMatch = SelectedSummaryItem?.SymbolName;
                foreach (var posItem in PositionsList!)
                {
                    if (posItem.NetQty != 0 && posItem.mwItem != null)
                    {
                        if (posItem.mwItem?.UndScrip != null)
                        {
                            // Positions that are not options are skipped before the underlying
                            // comparison, so futures and equity rows never reach the graph.
                            if ((posItem.mwItem.OptionType != "CE" && posItem.mwItem.OptionType != "PE")) continue;
                            if (posItem.SymbolName == underlyingToMatch)
                            {
                                posList.Add(posItem);
                            }
                        }
                    }
                }
            }
            else
            {
                if (SelectedPositionItem == null) return;
                string currentExpiry = SelectedPositionItem?.mwItem?.ScripInfo.ExpiryDate!;
                if (SelectedPositionItem.NetQty == 0 || SelectedPositionItem.mwItem.ScripInfo.ExpiryDate != currentExpiry || SelectedPositionItem.mwItem == null || SelectedPositionItem.mwItem?.UndScrip == null || (SelectedPositionItem.mwItem.OptionType != "CE" && SelectedPositionItem.mwItem.OptionType != "PE")) return;
                posList.Add(SelectedPositionItem);

            }
            // The graph window opens only when at least one position qualified; isselect is passed
            // on so the window knows whether it shows a group or a single position.
            if (posList.Count > 0)
            {
                UFT_Invoker.InvokeWindow_PayOffPosGraph(posList, isselect, "MktView", false, "MktView_Chk", "MktView_Graph");
            }
        }

        /// <summary>
        /// Calling Volatility Line Graph Button.
        /// </summary>
        public void ShowVolatilityLineGraph()
        {
            if (SelectedPositionItem == null) return;
            var posList = new ObservableCollection<PositionsItem>();
            if (SelectedPositionItem.NetQty == 0 || SelectedPositionItem.mwItem == null || SelectedPositionItem.mwItem?.UndScrip == null || (SelectedPositionItem.mwItem.OptionType != "CE" && SelectedPositionItem.mwItem.OptionType != "PE")) return;
            posList.Add(SelectedPositionItem);

            if (posList.Count > 0)
            {
                UFT_Invoker.InvokeWindow_PayOffPosGraph(posList, false, "GNEUTRAL", true, "GNEUTRAL_CHK", "GNEUTRAL_CHART");
            }
        }

        /// <summary>
        /// Calling Volatility Smile Graph Button.
        /// </summary>
        public void OpenVolatilitySmile()
        {
            if (SelectedPositionItem == null) return;
            if (NorenStores.greekVolSmileViewModel == null)
            {
                NorenStores.greekVolSmileViewModel = new GreekVolSmileViewModel(); //Initializing ViewModel
            }
            if (SelectedPositionItem.NetQty == 0 || SelectedPositionItem.mwItem == null || SelectedPositionItem.mwItem?.UndScrip == null || (SelectedPositionItem.mwItem.OptionType != "CE" && SelectedPositionItem.mwItem.OptionType != "PE")) return;
            NorenStores.uft_GCommands.OpenWindow("MKTVIEW_GNEUTRAL_VOLTILITY_GRAPH", new object[] { SelectedPositionItem });
        }
        /// <summary>
        /// Calling PayOff Crosstab Button.
        /// </summary>
        public void OpenSummaryPayOffTable()
        {
            if (SelectedSummaryItem == null) return;
            var posList = new ObservableCollection<PositionsItem>();
            if (NorenStores.greekSumPayOffViewModel == null)
            {
                NorenStores.greekSumPayOffViewModel = new GreekSumPayOffViewModel(); //Initializing ViewModel
            }
            var underlyingToMatch = SelectedSummaryItem?.SymbolName;
            foreach (var posItem in PositionsList!)
            {
                if (posItem.NetQty != 0 && posItem.mwItem != null)
                {
                    if (posItem.mwItem?.UndScrip != null)
                    {
                        if ((posItem.mwItem.OptionType != "CE" && posItem.mwItem.OptionType != "PE")) continue;
                        if (posItem.SymbolName == underlyingToMatch)
                        {
                            posList.Add(posItem);
                        }
                    }
                }
            }
            // Columns are built before the payoff values are calculated, and nothing opens when no
            // position qualified.
            if (posList.Count > 0)
            {
                NorenStores.greekSumPayOffViewModel.GetPayOffColumns(posList);
                NorenStores.greekSumPayOffViewModel.CalculatePayOffGraph(posList);
                NorenStores.uft_GCommands.OpenWindow("MKTVIEW_GNEUTRAL_PAYOFF_TABLE");
            }
        }

        /// <summary>
        /// Calling Show Option script clear filter.
        /// </summary>
        public void ShowAllPos()
        {
            greekWin!.PosSum_GdId.Columns["SymbolName"].AutoFilterValue = string.Empty;
        }
        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke. The ASCII header is split on '|' into
        /// status, tag and request number; for example "OK|GNUETRAL-W1|7" gives status "OK", view
        /// model key "W1" and number 7.
        /// </summary>
        public void OnResponse(IExtensible data, bool isSummary, byte[]? oEmsg, byte[]? bHeader)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                string[] mHeader = null!;
                if (oEmsg != null)
                    mHeader = Encoding.ASCII.GetString(oEmsg).Split('|');

                // A reply whose number differs from RequestNumer belongs to an older request and
                // is dropped before any data is touched.
                if ((mHeader.Length > 2 ? GeneralConvertor.GetLongValue(mHeader[2]) : default(long)) != RequestNumer) return;

                string accountId = string.Empty;
                if (mHeader[1].Contains("GNUETRAL"))
                {
                    // The text after the first '-' in the tag is the window caption sent by
                    // RequestPositions, which GreekStore uses as its key.
                    accountId = mHeader[1].Split('-')[1];
                }

                if (string.IsNullOrEmpty(accountId)) return;

                var holder = GreekStore.GetViewModel(accountId);
                // A summary reply ends the load and binds the totals; any other reply carries one
                // position row.
                if (isSummary)
                {
                    holder.OnPositionsCompleted(mHeader[0]);
                }
                else
                {
                    holder.AddPosition(data as GetPositions);
                }
            });
        }
        #endregion
        #region Command Handlers
        /// <summary>
        /// Each handler below passes a button command to the public method of the same purpose; the
        /// bool passed to ShowPayOffLineGraph decides between the selected position and the whole
        /// underlying.
        /// </summary>
        private void ExecGetPositionsCommand()
        {
            RequestPositions();
        }
        private void ExecGetPositionsAddManual()
        {
            OpenAddPosition();
        }
        private void ExecGetPayOffGraph()
        {
            OpenPayOffGraph();
        }
        private void ExecPayOffGraph()
        {
            ShowPayOffLineGraph(false);
        }
        private void ExecGetPayOffLineGraphAll()
        {
            ShowPayOffLineGraph(true);
        }
        private void ExecSummaryPayOffTable()
        {
            OpenSummaryPayOffTable();
        }
        private void ExecVolatilityLineGraph()
        {
            ShowVolatilityLineGraph();
        }
        private void ExecShowAllPos()
        {
            ShowAllPos();
        }
        private void ExecShowAllPositions()
        {
            ShowAllPositions();
        }
        private void ExecVolatilityInfo()
        {
            OpenVolatilitySmile();
        }
        #endregion
    }
}
