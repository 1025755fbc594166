/*
 * Shows VWAP statistics for one basket order, or for one of its lines, and sets the order's own
 * executed quantity against market volume over up to six time windows. LoadBluItem or LoadLineItem
 * picks the source item, fills the header fields and calls InitializeVwap, which resets the
 * filters and sends one multi-request through BluReqBroker. Each sub-request carries an id from 1
 * to 6, and that id later picks which column of a row its result fills. Partial responses are
 * merged into BLuVWAPMap, with one row per exchange segment and token plus a combined NSEBSE row.
 * Only the final callback copies those rows into BluVWAPList, and IsBluBookInvoke decides whether
 * CurrentBluItem or CurrentLineItem drives each step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using CozyMQ;
using FontAwesome.Sharp;
using MilaBex;
using NorenBluApi;
using OmsProtos;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class BLUVwapStatViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set by SetWindow. The minimize and close commands act on this window, so it must be
        /// assigned before either command runs.
        /// </summary>
        public BluVWAPStats statsWindow;
        private RelayCommand getVwapHistoryCommand;
        private RelayCommand minimizeCommand;
        private RelayCommand closeCommand;
        private RelayCommand resetUiCommand;
        private RelayCommand volLotsCommand;
        private RelayCommand volSpCommand;
        /// <summary>
        /// Public backing field for IsVolInLots. Writing it directly skips both the change
        /// notification and the settings write that the property setter performs.
        /// </summary>
        public bool volInLots;
        /// <summary>
        /// Public backing field for IsVolumeSP. Direct writes bypass notification and persistence
        /// in the same way.
        /// </summary>
        public bool volumeSp;
        private bool volSpEnabled;
        /// <summary>
        /// Starts as BuyColor and changes only when the TransType setter calls SetTransColor with a
        /// side that the switch handles.
        /// </summary>
        private Brush oeColor = UFTConstants.BuyColor;
        private BluBookItem currentBluItem;
        private LineBookItem currentLineItem;
        private MarketWatchItem currentScrip;
        private string currentExch;
        private string windowTitle;
        private ObservableCollection<VWAPSummarItem> bluVwapList;
        /// <summary>
        /// Holds the rows while responses are still arriving. Keys are "ExchSeg-Token" for
        /// per-exchange rows and "NSEBSE" for the combined row. BluVWAPList receives these rows
        /// only when PublishSummaries runs.
        /// </summary>
        private Dictionary<string, VWAPSummarItem> bluVwapMap;
        private bool enableVwapButton;
        private bool isBluBookInvoke;
        /// <summary>
        /// Public backing field for TransType. Assigning it directly skips the colour update that
        /// the property setter performs.
        /// </summary>
        public string transType = string.Empty;
        private bool showPercInfo;
        private string symbol;
        private long basketQty;
        private string accountId;
        private long totalExecs;
        private long nseExecs;
        private long bseExecs;
        private string maxPrice;
        private string minPrice;
        private DateTime? startTime;
        private DateTime? endTime;
        private string timeMask = "HH:mm:ss";

        /// <summary>
        /// Only the history, lots, SP and reset commands are created here. cmdMinimizeOE and
        /// cmdCloseOE stay null until SetWindow runs.
        /// </summary>
        public BLUVwapStatViewModel()
        {
            BluVWAPList = [];
            cmdGetVwapHistory = new RelayCommand(OnGetVwapHistory);
            BLuVWAPMap = [];

            cmdVolLots = new RelayCommand(OnVolLots);
            cmdVolSp = new RelayCommand(OnVolSp);
            cmdResetUI = new RelayCommand(OnResetUI);
        }

        /// <summary>
        /// Every property setter below returns early when the new value equals the stored one.
        /// OnPropertyChanged therefore fires only on a real change, and assigning the same value
        /// again has no side effects.
        /// </summary>
        public RelayCommand cmdGetVwapHistory
        {
            get => getVwapHistoryCommand;
            set
            {
                if (Equals(getVwapHistoryCommand, value))
                {
                    return;
                }
                getVwapHistoryCommand = value;
                OnPropertyChanged(nameof(cmdGetVwapHistory));
            }
        }

        public RelayCommand cmdMinimizeOE
        {
            get => minimizeCommand;
            set
            {
                if (Equals(minimizeCommand, value))
                {
                    return;
                }
                minimizeCommand = value;
                OnPropertyChanged(nameof(cmdMinimizeOE));
            }
        }

        public RelayCommand cmdCloseOE
        {
            get => closeCommand;
            set
            {
                if (Equals(closeCommand, value))
                {
                    return;
                }
                closeCommand = value;
                OnPropertyChanged(nameof(cmdCloseOE));
            }
        }

        public RelayCommand cmdResetUI
        {
            get => resetUiCommand;
            set
            {
                if (Equals(resetUiCommand, value))
                {
                    return;
                }
                resetUiCommand = value;
                OnPropertyChanged(nameof(cmdResetUI));
            }
        }

        public RelayCommand cmdVolLots
        {
            get => volLotsCommand;
            set
            {
                if (Equals(volLotsCommand, value))
                {
                    return;
                }
                volLotsCommand = value;
                OnPropertyChanged(nameof(cmdVolLots));
            }
        }

        public RelayCommand cmdVolSp
        {
            get => volSpCommand;
            set
            {
                if (Equals(volSpCommand, value))
                {
                    return;
                }
                volSpCommand = value;
                OnPropertyChanged(nameof(cmdVolSp));
            }
        }

        public bool IsVolInLots
        {
            get => volInLots;
            set
            {
                if (volInLots == value)
                {
                    return;
                }
                volInLots = value;
                OnPropertyChanged(nameof(IsVolInLots));
                // Persists the choice on every real change so that ResetState can read it back
                // when a VWAP view is next initialized. Changing it does not recompute the figures
                // already on screen; they take the new unit on the next UpdateExecQuantities or
                // summary response.
                NorenStores.settingsStore.SetValue(UFTConstants.abew, volInLots, false);

            }
        }

        public bool IsVolumeSP
        {
            get => volumeSp;
            set
            {
                if (volumeSp == value)
                {
                    return;
                }
                volumeSp = value;
                OnPropertyChanged(nameof(IsVolumeSP));
                // Persists only when the current scrip's option type is CE or PE, the same scrips
                // whose volume UpdateSummaryItem halves. With a null CurrentScrip the
                // null-conditional comparisons are false, so nothing is written.
                if (CurrentScrip?.OptionType == "CE" || CurrentScrip?.OptionType == "PE")
                {
                    NorenStores.settingsStore.SetValue(UFTConstants.abex, volumeSp, false);
                }

            }
        }
        public bool IsVolSPEnabled
        {
            get => volSpEnabled;
            set
            {
                if (volSpEnabled == value)
                {
                    return;
                }
                volSpEnabled = value;
                OnPropertyChanged(nameof(IsVolSPEnabled));
            }
        }
        public Brush OE_Color
        {
            get => oeColor;
            set
            {
                if (Equals(oeColor, value))
                {
                    return;
                }
                oeColor = value;
                OnPropertyChanged(nameof(OE_Color));
            }
        }

        public BluBookItem? CurrentBluItem
        {
            get => currentBluItem;
            set
            {
                if (Equals(currentBluItem, value))
                {
                    return;
                }
                currentBluItem = value;
                OnPropertyChanged(nameof(CurrentBluItem));
            }
        }
        public LineBookItem CurrentLineItem
        {
            get => currentLineItem;
            set
            {
                if (Equals(currentLineItem, value))
                {
                    return;
                }
                currentLineItem = value;
                OnPropertyChanged(nameof(CurrentLineItem));
            }
        }

        public MarketWatchItem CurrentScrip
        {
            get => currentScrip;
            set
            {
                if (Equals(currentScrip, value))
                {
                    return;
                }
                currentScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
            }
        }

        public string CurrentExch
        {
            get => currentExch;
            set
            {
                if (string.Equals(currentExch, value, StringComparison.Ordinal))
                {
                    return;
                }
                currentExch = value;
                OnPropertyChanged(nameof(CurrentExch));
            }
        }
        public string WindowTitle
        {
            get => windowTitle;
            set
            {
                if (string.Equals(windowTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                windowTitle = value;
                OnPropertyChanged(nameof(WindowTitle));
            }
        }
        public ObservableCollection<VWAPSummarItem> BluVWAPList
        {
            get => bluVwapList;
            set
            {
                if (Equals(bluVwapList, value))
                {
                    return;
                }
                bluVwapList = value;
                OnPropertyChanged(nameof(BluVWAPList));
            }
        }
        public Dictionary<string, VWAPSummarItem> BLuVWAPMap
        {
            get => bluVwapMap;
            set
            {
                if (Equals(bluVwapMap, value))
                {
                    return;
                }
                bluVwapMap = value;
                OnPropertyChanged(nameof(BLuVWAPMap));
            }
        }
        public bool EnableVWAPButton
        {
            get => enableVwapButton;
            set
            {
                if (enableVwapButton == value)
                {
                    return;
                }
                enableVwapButton = value;
                OnPropertyChanged(nameof(EnableVWAPButton));
            }
        }
        public bool IsBluBookInvoke
        {
            get => isBluBookInvoke;
            set
            {
                if (isBluBookInvoke == value)
                {
                    return;
                }
                isBluBookInvoke = value;
                OnPropertyChanged(nameof(IsBluBookInvoke));
            }
        }
        public string TransType
        {
            get => transType;
            set
            {
                if (string.Equals(transType, value, StringComparison.Ordinal))
                {
                    return;
                }
                transType = value;
                OnPropertyChanged(nameof(TransType));

                // Any value other than the exact string "BUY", including null or empty, takes the
                // else branch.
                if (TransType == "BUY")
                {
                    SetTransColor(UFTConstants.xf.ky);
                }
                else
                {
                    SetTransColor(UFTConstants.xf.kz);
                }
            }
        }
        public bool bShowPercInfo
        {
            get => showPercInfo;
            set
            {
                if (showPercInfo == value)
                {
                    return;
                }
                showPercInfo = value;
                OnPropertyChanged(nameof(bShowPercInfo));
            }
        }

        public string Symbol
        {
            get => symbol;
            set
            {
                if (string.Equals(symbol, value, StringComparison.Ordinal))
                {
                    return;
                }
                symbol = value;
                OnPropertyChanged(nameof(Symbol));
            }
        }

        public long BasketQty
        {
            get => basketQty;
            set
            {
                if (basketQty == value)
                {
                    return;
                }
                basketQty = value;
                OnPropertyChanged(nameof(BasketQty));
            }
        }

        public string AccountId
        {
            get => accountId;
            set
            {
                if (string.Equals(accountId, value, StringComparison.Ordinal))
                {
                    return;
                }
                accountId = value;
                OnPropertyChanged(nameof(AccountId));
            }
        }

        public long TotalExecs
        {
            get => totalExecs;
            set
            {
                if (totalExecs == value)
                {
                    return;
                }
                totalExecs = value;
                OnPropertyChanged(nameof(TotalExecs));
            }
        }

        public long NseExecs
        {
            get => nseExecs;
            set
            {
                if (nseExecs == value)
                {
                    return;
                }
                nseExecs = value;
                OnPropertyChanged(nameof(NseExecs));
            }
        }

        public long BseExecs
        {
            get => bseExecs;
            set
            {
                if (bseExecs == value)
                {
                    return;
                }
                bseExecs = value;
                OnPropertyChanged(nameof(BseExecs));
            }
        }
        public string MaxPrice
        {
            get => maxPrice;
            set
            {
                if (string.Equals(maxPrice, value, StringComparison.Ordinal))
                {
                    return;
                }
                maxPrice = value;
                OnPropertyChanged(nameof(MaxPrice));
            }
        }
        public string MinPrice
        {
            get => minPrice;
            set
            {
                if (string.Equals(minPrice, value, StringComparison.Ordinal))
                {
                    return;
                }
                minPrice = value;
                OnPropertyChanged(nameof(MinPrice));
            }
        }
        /// <summary>
        /// A null StartTime makes RequestVwapSummary fall back to the value of
        /// UFT_Convertor.GetToday915IST as the start of the day-start requests.
        /// </summary>
        public DateTime? StartTime
        {
            get => startTime;
            set
            {
                if (Nullable.Equals(startTime, value))
                {
                    return;
                }
                startTime = value;
                OnPropertyChanged(nameof(StartTime));
            }
        }

        public DateTime? EndTime
        {
            get => endTime;
            set
            {
                if (Nullable.Equals(endTime, value))
                {
                    return;
                }
                endTime = value;
                OnPropertyChanged(nameof(EndTime));
            }
        }
        public string defTimeMask
        {
            get => timeMask;
            set
            {
                if (string.Equals(timeMask, value, StringComparison.Ordinal))
                {
                    return;
                }
                timeMask = value;
                OnPropertyChanged(nameof(defTimeMask));
            }
        }
        /// <summary>
        /// Must be called after construction. The minimize and close commands are created only
        /// here, and they depend on statsWindow being set.
        /// </summary>
        public void SetWindow(BluVWAPStats window)
        {
            statsWindow = window;
            cmdMinimizeOE = new RelayCommand(OnMinimize);
            cmdCloseOE = new RelayCommand(OnClose);
        }
        /// <summary>
        /// Builds one VWAPMultiRequestList for the loaded item and sends it. The start and end
        /// bounds come from the filters, and the item's own order-entry and execution times supply
        /// the other window edges. The response callback receives results tagged with the request
        /// ids set here.
        /// </summary>
        public void RequestVwapSummary()
        {
            VWAPMultiRequestList requestList = new VWAPMultiRequestList();
            ulong endSeconds = 0uL;
            var closeTime = DateTime.Today;
            closeTime = closeTime.AddHours(15.0);
            // marketClose is today at 15:30 local time: midnight plus 15 hours plus 30 minutes.
            var marketClose = closeTime.AddMinutes(30.0);
            var startSeconds = UFT_Convertor.GetToday915IST();
            var selectedTime = StartTime;
            if (selectedTime.HasValue)
            {
                selectedTime = StartTime;
                DateTimeOffset dateTimeOffset = selectedTime.Value;
                // The DateTime converts implicitly to a DateTimeOffset, which uses the local
                // offset for local or unspecified kinds, and is then turned into Unix seconds.
                startSeconds = (ulong)dateTimeOffset.ToUnixTimeSeconds();
            }
            // After 15:30 with no EndTime, endSeconds stays 0, so AddRequest leaves EndTime unset
            // on requests 1 to 3. Before 15:30 the default end is the current time; for example, a
            // call at 11:00 with no EndTime ends those requests at 11:00.
            if (DateTime.Now > marketClose)
            {
                selectedTime = EndTime;
                if (selectedTime.HasValue)
                {
                    selectedTime = EndTime;
                    DateTimeOffset dateTimeOffset = selectedTime.Value;
                    endSeconds = (ulong)dateTimeOffset.ToUnixTimeSeconds();
                }
                else
                {
                    endSeconds = 0uL;
                }
            }
            else
            {
                selectedTime = EndTime;
                if (selectedTime.HasValue)
                {
                    selectedTime = EndTime;
                    DateTimeOffset dateTimeOffset = selectedTime.Value;
                    endSeconds = (ulong)dateTimeOffset.ToUnixTimeSeconds();
                }
                else
                {
                    endSeconds = (ulong)new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();
                }
            }
            var text = string.Empty;
            // Ids map to windows: 1 day start to end, 2 order entry to end, 3 execution start to
            // end, 4 day start to execution end, 5 order entry to execution end, 6 execution start
            // to execution end. Ids 2, 3, 5 and 6 are dropped while their start time is 0. An
            // ExecEndTime of 0 leaves EndTime unset on 4 to 6.
            if (IsBluBookInvoke && CurrentBluItem != null)
            {
                var execEnd = CurrentBluItem.ExecEndTime == 0L ? 0uL : CurrentBluItem.ExecEndTime;
                AddRequest(requestList, 1uL, startSeconds, endSeconds);
                AddRequestIfStarted(requestList, 2uL, CurrentBluItem.OrderEntryStartTime, endSeconds);
                AddRequestIfStarted(requestList, 3uL, CurrentBluItem.ExecStartTime, endSeconds);
                AddRequest(requestList, 4uL, startSeconds, execEnd);
                AddRequestIfStarted(requestList, 5uL, CurrentBluItem.OrderEntryStartTime, execEnd);
                AddRequestIfStarted(requestList, 6uL, CurrentBluItem.ExecStartTime, execEnd);
                // The label sent with the request takes the same form as the basket part of the
                // window title.
                text = $"B{CurrentBluItem.BasketOrdId}";
            }
            else if (CurrentLineItem != null)
            {
                var execEnd = CurrentLineItem.ExecEndTime == 0L ? 0uL : CurrentLineItem.ExecEndTime;
                AddRequest(requestList, 1uL, startSeconds, endSeconds);
                AddRequestIfStarted(requestList, 2uL, CurrentLineItem.OrderEntryStartTime, endSeconds);
                AddRequestIfStarted(requestList, 3uL, CurrentLineItem.ExecStartTime, endSeconds);
                AddRequest(requestList, 4uL, startSeconds, execEnd);
                AddRequestIfStarted(requestList, 5uL, CurrentLineItem.OrderEntryStartTime, execEnd);
                AddRequestIfStarted(requestList, 6uL, CurrentLineItem.ExecStartTime, execEnd);
                // A sub-line id adds a third segment, giving the form
                // B{basket}-L{line}-L{subline}. The same rule builds the window title in
                // LoadLineItem.
                text = string.IsNullOrEmpty(CurrentLineItem.SubLineOrdId) ? $"B{CurrentLineItem.BasketOrdId}-L{CurrentLineItem.LineOrdId}" : $"B{CurrentLineItem.BasketOrdId}-L{CurrentLineItem.LineOrdId}-L{CurrentLineItem.SubLineOrdId}";
            }
            // If neither branch ran, the list holds no requests and the label is empty, but the
            // call is still made. Results arrive at OnVwapSummaryResponse.
            BluReqBroker.SendGetVWAPSummaryReq(OnVwapSummaryResponse, requestList, text, null);
        }
        /// <summary>
        /// A start time of 0 is taken to mean the event has not happened yet, so that window is not
        /// requested at all.
        /// </summary>
        private void AddRequestIfStarted(VWAPMultiRequestList requestList, ulong requestId, ulong start, ulong end)
        {
            if (start != 0uL)
            {
                AddRequest(requestList, requestId, start, end);
            }
        }
        /// <summary>
        /// Adds one VWAPRequestList for the current item, with its instruments, time bounds,
        /// request id and optional price bounds. It reads IsBluBookInvoke and the current item
        /// itself, so the item must be loaded before RequestVwapSummary calls it.
        /// </summary>
        public void AddRequest(VWAPMultiRequestList requestList, ulong requestId, ulong start, ulong end)
        {
            var vWAPRequestList = new VWAPRequestList();
            var vWAPInstruments = new VWAPInstruments();
            MarketWatchItem? marketWatchItem = null;
            if (IsBluBookInvoke && CurrentBluItem != null)
            {
                // For an NSEBSE item, the NSE instrument is added first. The BSE peer token is
                // then looked up through ScripsStore.GetPeerOnExch using the scrip's unique key.
                if (CurrentBluItem.ExchSeg == "NSEBSE")
                {
                    vWAPInstruments.ExchSeg = "NSE";
                    vWAPInstruments.Token = CurrentBluItem.ScripInfo.Token;
                    vWAPRequestList.Instruments.Add(vWAPInstruments);
                    marketWatchItem = ScripsStore.GetPeerOnExch(CurrentBluItem.ScripInfo.ScripInfo.UniqueKey, "BSE");
                    if (marketWatchItem != null)
                    {
                        vWAPInstruments = new VWAPInstruments();
                        vWAPInstruments.ExchSeg = "BSE";
                        vWAPInstruments.Token = marketWatchItem.ScripInfo.Token;
                    }
                    vWAPRequestList.Instruments.Add(vWAPInstruments);
                }
                else
                {
                    vWAPInstruments.ExchSeg = CurrentBluItem.ExchSeg;
                    vWAPInstruments.Token = CurrentBluItem.ScripInfo.Token;
                    vWAPRequestList.Instruments.Add(vWAPInstruments);
                }
                vWAPRequestList.StartTime = start;
                // An end of 0 leaves EndTime at whatever default VWAPRequestList has.
                // RequestVwapSummary relies on this for open-ended windows.
                if (end != 0L)
                {
                    vWAPRequestList.EndTime = end;
                }
                vWAPRequestList.RequestId = requestId;
                // Price bounds are skipped entirely only when both strings are "-1". Otherwise
                // each non-empty bound is converted from rupees to paisa with the item's scrip
                // info. After ResetFilters both are empty, so no bound is sent.
                if (!(MaxPrice == "-1") || !(MinPrice == "-1"))
                {
                    if (!string.IsNullOrEmpty(MinPrice))
                    {
                        vWAPRequestList.MinPrice = PriceConvertor.ConvertRupeesToPaisa(MinPrice, CurrentBluItem.ScripInfo.ScripInfo);
                    }
                    if (!string.IsNullOrEmpty(MaxPrice))
                    {
                        vWAPRequestList.MaxPrice = PriceConvertor.ConvertRupeesToPaisa(MaxPrice, CurrentBluItem.ScripInfo.ScripInfo);
                    }
                }
                requestList.Requests.Add(vWAPRequestList);
            }
            else if (!IsBluBookInvoke && CurrentLineItem != null)
            {
                if (CurrentLineItem.ExchSeg == "NSEBSE")
                {
                    vWAPInstruments.ExchSeg = "NSE";
                    vWAPInstruments.Token = CurrentLineItem.ScripInfo.Token;
                    vWAPRequestList.Instruments.Add(vWAPInstruments);
                    marketWatchItem = ScripsStore.GetPeerOnExch(CurrentLineItem.ScripInfo.ScripInfo.UniqueKey, "BSE");
                    if (marketWatchItem != null)
                    {
                        vWAPInstruments = new VWAPInstruments();
                        vWAPInstruments.ExchSeg = "BSE";
                        vWAPInstruments.Token = marketWatchItem.ScripInfo.Token;
                    }
                    vWAPRequestList.Instruments.Add(vWAPInstruments);
                }
                else
                {
                    vWAPInstruments.ExchSeg = CurrentLineItem.ExchSeg;
                    vWAPInstruments.Token = CurrentLineItem.ScripInfo.Token;
                    vWAPRequestList.Instruments.Add(vWAPInstruments);
                }
                vWAPRequestList.StartTime = start;
                if (end != 0L)
                {
                    vWAPRequestList.EndTime = end;
                }
                vWAPRequestList.RequestId = requestId;
                if (!(MaxPrice == "-1") || !(MinPrice == "-1"))
                {
                    if (!string.IsNullOrEmpty(MinPrice))
                    {
                        vWAPRequestList.MinPrice = PriceConvertor.ConvertRupeesToPaisa(MinPrice, CurrentLineItem.ScripInfo.ScripInfo);
                    }
                    if (!string.IsNullOrEmpty(MaxPrice))
                    {
                        vWAPRequestList.MaxPrice = PriceConvertor.ConvertRupeesToPaisa(MaxPrice, CurrentLineItem.ScripInfo.ScripInfo);
                    }
                }
                requestList.Requests.Add(vWAPRequestList);
            }
        }

        /// <summary>
        /// Goes through the property so that the change notification and the settings write both
        /// happen. It does not send a new request.
        /// </summary>
        public void ToggleVolInLots()
        {
            IsVolInLots = !IsVolInLots;
        }
        public void ToggleVolumeSP()
        {
            IsVolumeSP = !IsVolumeSP;
        }
        /// <summary>
        /// Clears only the filter inputs. Nothing is re-requested; the next history request reads
        /// these cleared values.
        /// </summary>
        public void ResetFilters()
        {
            MaxPrice = string.Empty;
            MinPrice = string.Empty;
            StartTime = null;
            EndTime = null;
        }

        /// <summary>
        /// Clears the displayed list and the row map first, so rows from the previous run cannot
        /// mix with the new responses. It then reloads the item, recomputes quantities and sends a
        /// fresh request. The button stays disabled until the final response re-enables it.
        /// </summary>
        public void RefreshVwapHistory()
        {
            ClearList();
            bShowPercInfo = false;
            EnableVWAPButton = false;
            BluVWAPList.Clear();
            BLuVWAPMap.Clear();
            if (CurrentBluItem != null && IsBluBookInvoke)
            {
                // Replaces the item with the store's current copy for the same basket id. This
                // makes UpdateExecQuantities work from up-to-date fill quantities.
                CurrentBluItem = NorenStores.bluStore.GetBluBkLines(CurrentBluItem.BasketOrdId);
                UpdateExecQuantities();
            }
            else if (CurrentLineItem != null)
            {
                // A line is looked up by basket, line and sub-line id together, so sub-lines
                // refresh as their own entries.
                CurrentLineItem = NorenStores.bluStore.GetBluBkLine(CurrentLineItem.BasketOrdId, CurrentLineItem.LineOrdId, CurrentLineItem.SubLineOrdId);
                UpdateExecQuantities();
            }
            RequestVwapSummary();
        }
        /// <summary>
        /// Sets up a freshly loaded view. Filters and the lots preference are reset first, then the
        /// quantities, map and list are prepared before the request goes out.
        /// </summary>
        public void InitializeVwap()
        {
            ResetState();
            // Must follow ResetState, because ResetState reloads IsVolInLots from settings and the
            // executed quantities must be in that restored unit.
            UpdateExecQuantities();
            EnableVWAPButton = false;
            BluVWAPList.Clear();
            BLuVWAPMap.Clear();
            // The SP toggle is switched on whenever a view is initialized, for any scrip.
            IsVolSPEnabled = true;
            RequestVwapSummary();
        }
        /// <summary>
        /// Fills NseExecs, BseExecs, BasketQty and TotalExecs in the unit the lots toggle asks for.
        /// Stored quantities are used as they are when IsExchLoggedInLots matches the toggle;
        /// otherwise they go through GetQtyinLots or GetQtyinWts. CurrentScrip must be non-null
        /// whenever an item is loaded.
        /// </summary>
        public void UpdateExecQuantities()
        {
            if (IsBluBookInvoke && CurrentBluItem != null)
            {
                if (IsVolInLots)
                {
                    // When this returns true, the stored quantities are treated as already in
                    // lots: a lots view uses them directly, and a non-lots view converts them with
                    // GetQtyinWts.
                    if (SyreVex.ExchangePref.IsExchLoggedInLots(CurrentScrip.ScripInfo.Exchange))
                    {
                        NseExecs = CurrentBluItem.NseTradeQty;
                        BseExecs = CurrentBluItem.BseTradeQty;
                        BasketQty = CurrentBluItem.Qtytofill;
                    }
                    else
                    {
                        NseExecs = UFT_Convertor.GetQtyinLots(CurrentBluItem.NseTradeQty, CurrentScrip.ScripInfo);
                        BseExecs = UFT_Convertor.GetQtyinLots(CurrentBluItem.BseTradeQty, CurrentScrip.ScripInfo);
                        BasketQty = UFT_Convertor.GetQtyinLots(CurrentBluItem.Qtytofill, CurrentScrip.ScripInfo);
                    }
                    // The total is always NSE plus BSE, including for a single-exchange item,
                    // where BseTradeQty is added as stored.
                    TotalExecs = NseExecs + BseExecs;
                }
                else
                {
                    if (SyreVex.ExchangePref.IsExchLoggedInLots(CurrentScrip.ScripInfo.Exchange))
                    {
                        NseExecs = UFT_Convertor.GetQtyinWts(CurrentBluItem.NseTradeQty, CurrentScrip.ScripInfo);
                        BseExecs = UFT_Convertor.GetQtyinWts(CurrentBluItem.BseTradeQty, CurrentScrip.ScripInfo);
                        BasketQty = UFT_Convertor.GetQtyinWts(CurrentBluItem.Qtytofill, CurrentScrip.ScripInfo);
                    }
                    else
                    {
                        NseExecs = CurrentBluItem.NseTradeQty;
                        BseExecs = CurrentBluItem.BseTradeQty;
                        BasketQty = CurrentBluItem.Qtytofill;
                    }
                    TotalExecs = NseExecs + BseExecs;
                }
            }
            else if (CurrentLineItem != null)
            {
                // Same unit rules as the basket branch, applied to the line item's quantities.
                if (IsVolInLots)
                {
                    if (SyreVex.ExchangePref.IsExchLoggedInLots(CurrentScrip.ScripInfo.Exchange))
                    {
                        NseExecs = CurrentLineItem.NseTradeQty;
                        BseExecs = CurrentLineItem.BseTradeQty;
                        BasketQty = CurrentLineItem.Qtytofill;
                    }
                    else
                    {
                        NseExecs = UFT_Convertor.GetQtyinLots(CurrentLineItem.NseTradeQty, CurrentScrip.ScripInfo);
                        BseExecs = UFT_Convertor.GetQtyinLots(CurrentLineItem.BseTradeQty, CurrentScrip.ScripInfo);
                        BasketQty = UFT_Convertor.GetQtyinLots(CurrentLineItem.Qtytofill, CurrentScrip.ScripInfo);
                    }
                    TotalExecs = NseExecs + BseExecs;
                }
                else
                {
                    if (SyreVex.ExchangePref.IsExchLoggedInLots(CurrentScrip.ScripInfo.Exchange))
                    {
                        NseExecs = UFT_Convertor.GetQtyinWts(CurrentLineItem.NseTradeQty, CurrentScrip.ScripInfo);
                        BseExecs = UFT_Convertor.GetQtyinWts(CurrentLineItem.BseTradeQty, CurrentScrip.ScripInfo);
                        BasketQty = UFT_Convertor.GetQtyinWts(CurrentLineItem.Qtytofill, CurrentScrip.ScripInfo);
                    }
                    else
                    {
                        NseExecs = CurrentLineItem.NseTradeQty;
                        BseExecs = CurrentLineItem.BseTradeQty;
                        BasketQty = CurrentLineItem.Qtytofill;
                    }
                    TotalExecs = NseExecs + BseExecs;
                }
            }
        }
        /// <summary>
        /// BasketQty is first set to the raw Qtytofill, then overwritten in the chosen unit by
        /// UpdateExecQuantities. InitializeVwap runs it again after ResetState reloads the lots
        /// preference, so the final figures follow the saved setting.
        /// </summary>
        public void LoadBluItem(BluBookItem item)
        {
            CurrentBluItem = item;
            CurrentScrip = item.ScripInfo;
            IsBluBookInvoke = true;
            // The basket title uses the bare basket id, while the request label in
            // RequestVwapSummary prefixes it with "B".
            WindowTitle = $"VWAP - {item.BasketOrdId}";
            TransType = item.TransType;
            Symbol = item.TradSym;
            AccountId = item.AccId;
            BasketQty = item.Qtytofill;
            UpdateExecQuantities();
            CurrentExch = item.ExchSeg;
            InitializeVwap();
        }
        /// <summary>
        /// Only kz and ky change OE_Color; any other side leaves the current colour in place.
        /// </summary>
        public void SetTransColor(UFTConstants.xf side)
        {
            switch (side)
            {
                case UFTConstants.xf.kz:
                    OE_Color = UFTConstants.BuyColor;
                    break;
                case UFTConstants.xf.ky:
                    OE_Color = UFTConstants.SellColor;
                    break;
            }
        }
        /// <summary>
        /// Clears the list, filters and percentage notice, and reloads the lots preference from
        /// settings with false as the fallback. It also enables the button, but InitializeVwap
        /// disables it again straight after, while the request is pending.
        /// </summary>
        public void ResetState()
        {
            if (BluVWAPList.Count > 0)
            {
                BluVWAPList.Clear();
            }
            EnableVWAPButton = true;
            MinPrice = string.Empty;
            MaxPrice = string.Empty;
            IsVolInLots = NorenStores.settingsStore.GetValue(UFTConstants.abew, false);
            StartTime = null;
            bShowPercInfo = false;
            EndTime = null;
        }
        /// <summary>
        /// Empties the visible list and enables the button. BLuVWAPMap is left alone, so callers
        /// clear it themselves.
        /// </summary>
        public void ClearList()
        {
            if (BluVWAPList.Count > 0)
            {
                BluVWAPList.Clear();
            }
            EnableVWAPButton = true;
        }
        /// <summary>
        /// Clears CurrentBluItem and IsBluBookInvoke so that every later branch takes the line
        /// path. LoadBluItem sets IsBluBookInvoke to true, which takes precedence over any leftover
        /// line item.
        /// </summary>
        public void LoadLineItem(LineBookItem item)
        {
            CurrentLineItem = item;
            CurrentBluItem = null;
            IsBluBookInvoke = false;
            CurrentScrip = item.ScripInfo;
            TransType = item.TransType;
            Symbol = item.TradSym;
            AccountId = item.AccId;
            BasketQty = CurrentLineItem.Qtytofill;
            UpdateExecQuantities();
            CurrentExch = item.ExchSeg;
            if (!string.IsNullOrEmpty(item.SubLineOrdId))
            {
                WindowTitle = $"VWAP - B{item.BasketOrdId}-L{item.LineOrdId}-L{item.SubLineOrdId}";
            }
            else
            {
                WindowTitle = $"VWAP - B{item.BasketOrdId}-L{item.LineOrdId}";
            }
            InitializeVwap();
        }
        /// <summary>
        /// Merges one partial response into BLuVWAPMap. Each inner summary updates the row for its
        /// exchange segment and token, and an NSEBSE view also updates the combined row. Because
        /// rows are reused across responses, the six request ids fill six different columns of the
        /// same row.
        /// </summary>
        public void ProcessSummaries(VWAPMultiSummaryList summaryList)
        {
            ulong requestId = 0uL;
            VWAPSummarItem? vWAPSummarItem = null;
            foreach (var vWAPSummaryList in summaryList.Summaries)
            {
                // The request id from each summary list decides which column UpdateSummaryItem
                // writes.
                requestId = vWAPSummaryList.RequestId;
                var execQty = 0.0;
                if (vWAPSummaryList != null)
                {
                    foreach (var vWAPSummary in vWAPSummaryList.Summaries)
                    {
                        if (vWAPSummary != null)
                        {
                            // The key joins segment and token with a dash, for example "NSE-123".
                            // NSE and BSE legs of the same scrip therefore get separate rows.
                            var key = vWAPSummary.ExchSeg + "-" + vWAPSummary.Token;
                            // For an NSEBSE view the own quantity is split by exchange. Any other
                            // view compares against NseExecs whatever the summary's segment.
                            if (CurrentExch == "NSEBSE")
                            {
                                execQty = vWAPSummary.ExchSeg == "NSE" ? NseExecs : BseExecs;
                            }
                            else
                            {
                                execQty = NseExecs;
                            }
                            // The first result for a key creates the row; later results for other
                            // request ids update the same row.
                            if (!BLuVWAPMap.ContainsKey(key))
                            {
                                vWAPSummarItem = new VWAPSummarItem();
                                vWAPSummarItem.ExchSeg = vWAPSummary.ExchSeg;
                                UpdateSummaryItem(vWAPSummarItem, requestId, vWAPSummary, execQty);
                                BLuVWAPMap.Add(key, vWAPSummarItem);
                            }
                            else
                            {
                                vWAPSummarItem = BLuVWAPMap[key];
                                if (vWAPSummarItem != null)
                                {
                                    UpdateSummaryItem(vWAPSummarItem, requestId, vWAPSummary, execQty);
                                }
                            }
                        }
                    }
                    // The combined row is only built for an NSEBSE view, and it is compared
                    // against the total of NSE and BSE executions.
                    if (vWAPSummaryList.Combined != null && CurrentExch == "NSEBSE")
                    {
                        execQty = NseExecs + BseExecs;
                        if (!BLuVWAPMap.ContainsKey("NSEBSE"))
                        {
                            vWAPSummarItem = new VWAPSummarItem();
                            vWAPSummarItem.ExchSeg = "NSEBSE";
                            UpdateSummaryItem(vWAPSummarItem, requestId, vWAPSummaryList.Combined, execQty);
                            BLuVWAPMap.Add("NSEBSE", vWAPSummarItem);
                        }
                        else
                        {
                            vWAPSummarItem = BLuVWAPMap["NSEBSE"];
                            if (vWAPSummarItem != null)
                            {
                                UpdateSummaryItem(vWAPSummarItem, requestId, vWAPSummaryList.Combined, execQty);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one cell for the combined result. Unlike the per-exchange overload, it does not
        /// apply the option halving to the volume.
        /// </summary>
        public void UpdateSummaryItem(VWAPSummarItem item, ulong requestId, VWAPSummaryCombined summary, double execQty)
        {
            var volume = summary.TotalVolume;
            // Vwap is turned into a long value with DblToLongValue and then converted from paisa
            // to rupees with the current scrip's info.
            var price = PriceConvertor.ConvertPaisaToRupees(UFT_Convertor.DblToLongValue(summary.Vwap), CurrentScrip.ScripInfo);
            if (IsVolInLots)
            {
                volume = UFT_Convertor.GetQtyinLots(volume, CurrentScrip.ScripInfo);
            }
            // Gives the share of market volume taken by own executions. For example, volume 12000
            // and execQty 300 give 300/12000*100 = 2.5, shown as "2.5%". A volume smaller than
            // execQty gives "NA", and a zero in either value gives "-".
            var text = (volume != 0L && execQty != 0.0) ? (volume < execQty) ? "NA" : Math.Round((decimal)execQty / volume * 100m, 2).ToString() + "%" : "-";
            if (text == "NA")
            {
                // Once any cell shows "NA", the notice flag stays set until ResetState or
                // RefreshVwapHistory clears it.
                bShowPercInfo = true;
            }
            // Request ids 1 to 6 become indexes 0 to 5. An id of 0 wraps to the largest ulong, and
            // any id above 6 also falls outside the range, so such results are ignored.
            var index = requestId - 1;
            if ((ulong)index <= 5uL)
            {
                switch ((uint)index)
                {
                    case 0u:
                        item.DayStartToDayEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 1u:
                        item.OrderEntryToDayEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 2u:
                        item.ExecStartToDayEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 3u:
                        item.DayStartToExecEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 4u:
                        item.OrderEntryToExecEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 5u:
                        item.ExecStartToExecEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one per-exchange cell. For CE and PE scrips the volume can be halved first, and
        /// it is then converted to lots when the lots toggle is on.
        /// </summary>
        public void UpdateSummaryItem(VWAPSummarItem item, ulong requestId, VWAPSummary summary, double execQty)
        {
            var volume = summary.TotalVolume;
            var price = PriceConvertor.ConvertPaisaToRupees(UFT_Convertor.DblToLongValue(summary.Vwap), CurrentScrip.ScripInfo);
            if (CurrentScrip.OptionType == "CE" || CurrentScrip.OptionType == "PE")
            {
                // With IsVolumeSP on, a CE or PE scrip with TotalVolume 10000 is shown as 5000
                // before any lots conversion.
                volume = IsVolumeSP ? summary.TotalVolume / 2 : summary.TotalVolume;
            }
            if (IsVolInLots)
            {
                volume = UFT_Convertor.GetQtyinLots(volume, CurrentScrip.ScripInfo);
            }
            var text = (volume != 0L && execQty != 0.0) ? (volume < execQty) ? "NA" : Math.Round((decimal)execQty / volume * 100m, 2).ToString() + "%" : "-";
            if (text == "NA")
            {
                bShowPercInfo = true;
            }
            var index = requestId - 1;
            if ((ulong)index <= 5uL)
            {
                switch ((uint)index)
                {
                    case 0u:
                        item.DayStartToDayEnd = $"-{volume} - Rs.{price} - {text}";
                        break;
                    case 1u:
                        item.OrderEntryToDayEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 2u:
                        item.ExecStartToDayEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 3u:
                        item.DayStartToExecEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 4u:
                        item.OrderEntryToExecEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                    case 5u:
                        item.ExecStartToExecEnd = $"{volume} - Rs.{price} - {text}";
                        break;
                }
            }
        }
        /// <summary>
        /// Appends every non-null row in the map's enumeration order. Duplicates are avoided only
        /// because callers clear BluVWAPList before each request.
        /// </summary>
        public void PublishSummaries()
        {
            foreach (var item in BLuVWAPMap.Values)
            {
                if (item != null)
                {
                    BluVWAPList.Add(item);
                }
            }
        }
        /// <summary>
        /// The broker may call this off the UI thread, so Dispatcher.Invoke runs the work on the UI
        /// thread and waits for it to finish. A final callback is never treated as a summary list;
        /// it only completes the run.
        /// </summary>
        public void OnVwapSummaryResponse(ProtoBuf.IExtensible response, bool isFinal, byte[] data, byte[] header)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {
                if (isFinal)
                {
                    // Re-enables the history button, logs that the run finished and shows the rows
                    // collected in the map.
                    EnableVWAPButton = true;
                    UFT_Helper.ShowLogMessage($"VWAP {WindowTitle}", string.Empty, MilaBex.NorenConstants.LogMsgType.Info);
                    PublishSummaries();
                }
                else if (response is VWAPMultiSummaryList summaryList)
                {
                    ProcessSummaries(summaryList);
                }
            });
        }
        /// <summary>
        /// Bound to cmdGetVwapHistory; it reruns the request with the current filters and refreshed
        /// quantities.
        /// </summary>
        private void OnGetVwapHistory()
        {
            RefreshVwapHistory();
        }
        /// <summary>
        /// Bound to cmdVolLots; it flips the lots preference through the property.
        /// </summary>
        private void OnVolLots()
        {
            ToggleVolInLots();
        }
        /// <summary>
        /// Bound to cmdVolSp; it flips the SP halving through the property.
        /// </summary>
        private void OnVolSp()
        {
            ToggleVolumeSP();
        }
        /// <summary>
        /// Bound to cmdResetUI; it clears the filters without re-requesting.
        /// </summary>
        private void OnResetUI()
        {
            ResetFilters();
        }
        /// <summary>
        /// Needs statsWindow, which SetWindow assigns.
        /// </summary>
        private void OnMinimize()
        {
            ((Window)statsWindow).WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// Closes the window held in statsWindow, which SetWindow must have assigned.
        /// </summary>
        private void OnClose()
        {
            ((Window)statsWindow).Close();
        }
    }
}
