/*
 * Requests modified fills for one account and lists them in a dock window. The window makes or
 * reuses a shared view model in NorenStores and hands itself to it through initialize, so
 * LoadModifyFills can read the client search box. The refresh command runs LoadModifyFills, which
 * picks the account, empties the list, disables refresh and sends the request with a callback.
 * That callback runs per message on the UI dispatcher: fill messages become FillBookItem rows, and
 * a message flagged IsINSTorALL re-enables refresh and logs the row count. For PRO users, opening
 * the dock window requests fills for their first account at once.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using SyvaDex.CustomControls;
using ProtoBuf;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ModifyFillsReport.xaml
    /// </summary>
    public sealed partial class ModifyFillsReport : UFT_DockWindow
    {

        /// <summary>
        /// Refers to the same instance as NorenStores.modifyFillsReportViewModel, which is shared across
        /// windows.
        /// </summary>
        public ModifyFillsReportViewModel ModifyFillsReportVM;

        public ModifyFillsReport()
        {
            InitializeComponent();

            // The view model is created once, but initialize runs for every new window, so
            // reportWnd always points to the latest window built.
            if (NorenStores.modifyFillsReportViewModel == null)
            {
                NorenStores.modifyFillsReportViewModel = new ModifyFillsReportViewModel();
            }

            NorenStores.modifyFillsReportViewModel.initialize(this);
            ModifyFillsReportVM = NorenStores.modifyFillsReportViewModel;
            clientSearchBox.SetOkName(NorenStores.clientsDb);
            DataContext = ModifyFillsReportVM;
        }


        public static string RoleKey
        {
            get
            {
                return StringTable.Get(-184447719);
            }
        }

        public override void OnInvokeDockWindow(object[] paramList)
        {
            base.OnInvokeDockWindow(paramList);

            // For PRO users with at least one account, the account selector is hidden. With
            // IsVisiblePrev false, later refreshes in LoadModifyFills also fall back to the first
            // account.
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.PRO && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                ModifyFillsReportVM.IsVisiblePrev = false;
                ReqBroker.SendRequestToGetModifyFills(NorenStores.entityStore.GetAccounts()[0], ModifyFillsReportVM.GetModifyFillsCallback);
            }
            // Clearing happens after the request is sent, and only rows added by callbacks that
            // run later stay.
            if (ModifyFillsReportVM.ModifiedFillsList.Count > 0)
                ModifyFillsReportVM.ModifiedFillsList.Clear();

            // Each opening resets the view to client mode with refresh enabled, even if a request
            // from the previous opening is still outstanding.
            ModifyFillsReportVM.IsCli = true;
            ModifyFillsReportVM.EnableRefreshButton = true;

        }
    }

    public sealed class ModifyFillsReportViewModel : BaseWinViewModel
    {
        private RelayCommand myGetModifyFillsCmd;
        public RelayCommand cmdGetModifyFills
        {
            get { return myGetModifyFillsCmd; }
            set
            {
                // Every setter in this class returns early when the value is unchanged, so a
                // change notification is raised only on a real change.
                if (object.Equals(myGetModifyFillsCmd, value)) return;
                myGetModifyFillsCmd = value;
                OnPropertyChanged(StringTable.Get(-184446298));
            }
        }

        private bool myRefreshBtnEnable = true;
        public bool EnableRefreshButton
        {
            get { return myRefreshBtnEnable; }
            set
            {
                if (myRefreshBtnEnable == value) return;
                myRefreshBtnEnable = value;
                OnPropertyChanged(StringTable.Get(-184416859));
            }
        }

        private bool myIsCliEnabled = true;
        public bool IsCli
        {
            get { return myIsCliEnabled; }
            set
            {
                if (myIsCliEnabled == value) return;
                myIsCliEnabled = value;
                OnPropertyChanged(StringTable.Get(-184336756));
            }
        }
        /// <summary>
        /// IsPro only matters in LoadModifyFills when IsCli is false.
        /// </summary>
        private bool myIsPro; public bool IsPro { get { return myIsPro; } set { if (myIsPro == value) return; myIsPro = value; OnPropertyChanged(StringTable.Get(-184313401)); } }
        private bool myIsInst; public bool IsInst { get { return myIsInst; } set { if (myIsInst == value) return; myIsInst = value; OnPropertyChanged(StringTable.Get(-184376514)); } }


        private ObservableCollection<string> exchPcodeList;
        public ObservableCollection<string> ExchPcodeList
        {
            get { return exchPcodeList; }
            set
            {
                if (object.Equals(exchPcodeList, value)) return;
                exchPcodeList = value;
                OnPropertyChanged("ExchPcodeList");
            }
        }


        /// <summary>
        /// Starts empty and is set to the first exchange code by the constructor when any exist.
        /// </summary>
        private string exch_Pcode = string.Empty; public string Exch_Pcode { get { return exch_Pcode; } set { if (string.Equals(exch_Pcode, value)) return; exch_Pcode = value; OnPropertyChanged(StringTable.Get(-184313389)); } }

        private string accountId;
        public string AccountId
        {
            get { return accountId; }
            set
            {
                if (string.Equals(accountId, value)) return;
                accountId = value;
                OnPropertyChanged(StringTable.Get(-184352649));
            }
        }

        private bool isVisiblePrev = true;
        public bool IsVisiblePrev { get { return isVisiblePrev; } set { if (isVisiblePrev == value) return; isVisiblePrev = value; OnPropertyChanged(StringTable.Get(-184306227)); } }

        public ModifyFillsReport reportWnd;

        public void initialize(ModifyFillsReport wnd)
        {
            reportWnd = wnd;
        }

        private ObservableCollection<FillBookItem> modifiedFillsList;
        public ObservableCollection<FillBookItem> ModifiedFillsList
        {
            get { return modifiedFillsList; }
            set
            {
                if (object.Equals(modifiedFillsList, value)) return;
                modifiedFillsList = value;
                OnPropertyChanged("ModifiedFillsList");
            }
        }

        public ModifyFillsReportViewModel()
        {

            // The command takes no parameter and simply runs LoadModifyFills.
            cmdGetModifyFills = new RelayCommand(getModifyFills);

            ExchPcodeList = NorenStores.entityStore.cd_exch_unique_pcode();
            // When there are no codes or no accounts, Exch_Pcode stays empty and AccountId stays
            // null until LoadModifyFills sets them.
            if (ExchPcodeList.Count > 0)
            {
                Exch_Pcode = ExchPcodeList[0];
            }
            if (NorenStores.entityStore != null && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetAccounts()[0];
            }

            #region Default Flags
            IsCli = true;
            #endregion

            // Created here so the Count checks elsewhere always find a collection.
            ModifiedFillsList = new ObservableCollection<FillBookItem>();


        }


        private void getModifyFills()
        {
            LoadModifyFills();
        }

        public void LoadModifyFills()
        {

            // Account choice: with the selector visible, IsCli true uses the search box id; IsCli
            // false with IsPro true uses Exch_Pcode; otherwise the search box id again. With the
            // selector hidden, the first account is used, and with no accounts AccountId keeps its
            // previous value.
            if (IsVisiblePrev)
            {
                if (IsCli)
                {
                    AccountId = reportWnd.clientSearchBox.__getSelectedViewId();
                }
                else if (IsPro)
                {
                    AccountId = Exch_Pcode;
                }
                else
                {
                    AccountId = reportWnd.clientSearchBox.__getSelectedViewId();
                }

            }
            else if (NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetAccounts()[0];
            }


            // The list is emptied before validation, so a rejected attempt still leaves an empty
            // grid.
            if (ModifiedFillsList.Count > 0)
                ModifiedFillsList.Clear();

            // A null or empty account shows an info box and sends nothing. Refresh stays enabled,
            // because it is only disabled after this check.
            if (string.IsNullOrEmpty(AccountId))
            {
                UFT_Helper.ShowMessageBox(null, StringTable.Get(-184317225), StringTable.Get(-184474021), NorenConstants.IconType.info);
                return;
            }

            // Refresh stays disabled until the end-of-batch message arrives in the callback.
            EnableRefreshButton = false;
            ReqBroker.SendRequestToGetModifyFills(AccountId, GetModifyFillsCallback);

        }

        /// <summary>
        /// Turns one fill message into a grid row. In protobuf-net classes, a ShouldSerializeX test
        /// tells whether optional field X carries a value, so absent fields leave the row's
        /// defaults.
        /// </summary>
        public void GetModifyFillsCallback(FillBroadcastParams _modifiedFillEntry)
        {

            FillBookItem modifiedFillsObj = new FillBookItem();
            ScripData scripData = null;

            modifiedFillsObj.OrderNumber = _modifiedFillEntry.NorenOrdNum.ToString();
            modifiedFillsObj.Exchange = _modifiedFillEntry.ExchSeg;
            modifiedFillsObj.PriceType = _modifiedFillEntry.PriceType;
            modifiedFillsObj.Product = ExchProd_Data.ConvertProduct(_modifiedFillEntry.Product, NorenConstants.UFTDataForm.None);

            if (_modifiedFillEntry.ShouldSerializeRejReason())
            {
                modifiedFillsObj.RejReason = _modifiedFillEntry.RejReason;
            }

            // CurRejReason is always copied, while RejReason is copied only when the field is
            // present.
            modifiedFillsObj.CurRejReason = _modifiedFillEntry.RejReason;
            modifiedFillsObj.Account = _modifiedFillEntry.AcctId;
            modifiedFillsObj.OrgAccount = _modifiedFillEntry.OrgAcctId;

            // The client name is looked up only when EnableEmpSurvId is off.
            if (!UFTConfig.EnableEmpSurvId)
            {
                modifiedFillsObj.AccountName = NorenStores.entityStore.GetClientName(_modifiedFillEntry.AcctId);
            }

            modifiedFillsObj.PCode = _modifiedFillEntry.ParticId;
            modifiedFillsObj.User = _modifiedFillEntry.UserId;
            // The numeric status is cast to TradeStatus and shown by its description.
            modifiedFillsObj.OrderStatus = NorenConstants.GetDescription(((NorenConstants.TradeStatus)_modifiedFillEntry.OrdStatus), "");
            modifiedFillsObj.OrdSrc = _modifiedFillEntry.OrdSrc;
            modifiedFillsObj.TimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(_modifiedFillEntry.NorenTimeStamp, string.Empty);
            modifiedFillsObj.Token = _modifiedFillEntry.Token;
            if (_modifiedFillEntry.Scripupdate != null)
                modifiedFillsObj.TradingSymbol = _modifiedFillEntry.Scripupdate.TradingSymbol;

            // A new FillBookItem starts with no ScripInfo here, so the lookup by exchange, symbol
            // and token runs for every message.
            if (modifiedFillsObj.ScripInfo == null)
                modifiedFillsObj.ScripInfo = ScripsStore.FindScrip(modifiedFillsObj.Exchange, modifiedFillsObj.TradingSymbol, modifiedFillsObj.Token);

            if (modifiedFillsObj.ScripInfo != null)
            {
                // When the scrip is found, its token replaces the message token, and its data
                // drives the quantity and price conversions below. When it is not found, scripData
                // stays null.
                scripData = modifiedFillsObj.ScripInfo.ScripInfo;
                modifiedFillsObj.PreciPoints = modifiedFillsObj.ScripInfo.ScripInfo.PreciPoints;
                modifiedFillsObj.Token = modifiedFillsObj.ScripInfo.ScripInfo.Token;
            }

            modifiedFillsObj.TransactionType = UFT_Convertor.GetUITransType(_modifiedFillEntry.TransType, modifiedFillsObj.Exchange);

            if (_modifiedFillEntry.ShouldSerializeFillTime())
            {
                modifiedFillsObj.TradeTime = _modifiedFillEntry.FillTime;
            }

            if (_modifiedFillEntry.ShouldSerializeFillId())
            {
                modifiedFillsObj.FillId = _modifiedFillEntry.FillId;
            }

            if (_modifiedFillEntry.ShouldSerializeExchOrdNum())
            {
                modifiedFillsObj.ExchOrderNumber = _modifiedFillEntry.ExchOrdNum;
            }

            if (_modifiedFillEntry.ShouldSerializeFillQty())
            {
                // The same raw quantity yields both the display quantity and the lot count.
                modifiedFillsObj.FillQty = UFT_Convertor.GetDisplayQty(_modifiedFillEntry.FillQty, scripData);
                modifiedFillsObj.QtyLots = UFT_Convertor.GetQtyinLots(_modifiedFillEntry.FillQty, scripData);
            }

            if (_modifiedFillEntry.ShouldSerializeFillPrice())
            {
                // The price is converted through ConvertPaisaToRupees with the scrip's data, which
                // can be null when no scrip was found.
                modifiedFillsObj.FillPrice = PriceConvertor.ConvertPaisaToRupees(_modifiedFillEntry.FillPrice, scripData);
            }

            if (_modifiedFillEntry.ShouldSerializeBasketOrderId())
            {
                modifiedFillsObj.BasketOrdId = _modifiedFillEntry.BasketOrderId.ToString();
            }

            if (_modifiedFillEntry.ShouldSerializeLineOrderId())
            {
                modifiedFillsObj.LineOrdId = _modifiedFillEntry.LineOrderId.ToString();
            }

            if (_modifiedFillEntry.ShouldSerializeSubLineOrderId())
            {
                modifiedFillsObj.SubLineOrdId = _modifiedFillEntry.SubLineOrderId.ToString();
            }

            if (_modifiedFillEntry.ShouldSerializeStreamId())
            {
                modifiedFillsObj.StreamId = _modifiedFillEntry.StreamId.ToString();
            }

            if (_modifiedFillEntry.ShouldSerializeGiveupInd())
            {
                // When the flag is absent, Giveup keeps its default. When present, it is the text
                // "Giveup" or empty.
                if (_modifiedFillEntry.GiveupInd)
                    modifiedFillsObj.Giveup = "Giveup";
                else
                    modifiedFillsObj.Giveup = string.Empty;
            }

            // Rows are appended in arrival order, on the UI thread, through the dispatcher wrapper
            // below.
            ModifiedFillsList.Add(modifiedFillsObj);
        }

        public void GetModifyFillsCallback(IExtensible msg, bool IsINSTorALL, byte[] raw, byte[] header)
        {
            // Messages that are not FillBroadcastParams become null and are dropped unless they
            // carry the end flag.
            var _modifiedFillEntry = msg as FillBroadcastParams;

            // Invoke blocks the calling thread until the UI thread has run the body, so rows are
            // added in arrival order.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // An IsINSTorALL message closes the batch. It re-enables refresh and logs the
                // account with the rows collected so far, and its own payload is not added.
                if (IsINSTorALL)
                {
                    EnableRefreshButton = true;
                    UFT_Helper.ShowLogMessage(StringTable.Get(-184446333) + AccountId + StringTable.Get(-184318696) + ModifiedFillsList.Count.ToString(), StringTable.Get(-184315367), NorenConstants.LogMsgType.Info);
                }
                else if (_modifiedFillEntry != null)
                {
                    GetModifyFillsCallback(_modifiedFillEntry);
                }
            });
        }
    }
}
