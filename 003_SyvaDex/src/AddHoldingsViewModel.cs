using System;
using System.Collections.Generic;
using System.Windows.Input;
using MilaBex;
using SyreVex;
using SyvaDex.CustomControls;
using MarketWatchItem = SyvaDex.UFT_Stores.MarketWatchItem;

namespace SyvaDex
{
    /// <summary>
    /// The form of the add-holdings windows (AddHoldingsWindow, and for T1 holdings
    /// AddT1HoldingsWindow): an account, a scrip of a segment, a product and a quantity. A save
    /// runs the holdings tasks in turn: TaskValidateHoldings asks before adding to a holding the
    /// account already has, TaskSendAddHoldings sends the OmsProtos.AddHoldings request and
    /// TaskGetHoldings reloads the account's holdings in the holdings book.
    /// </summary>
    public abstract class HoldingsEntryViewModel : BaseWinViewModel
    {
        /// <summary>The AddHoldings segment of a cash scrip, keyed by its unique key (the tasks compare it).</summary>
        public const string SegmentSecurity = "Security";

        private readonly bool isBtst;
        private WindowBase window;
        private ScripSearchBox scripBox;
        private ClientSearchBox clientBox;
        private List<string> exchSegList;
        private string exchSeg;
        private List<string> productList;
        private string selectedProduct;
        private string currentUniqueKey;
        private string curToken;
        private string curIsin;
        private string qty;
        private double uploadPrice;
        private bool isCli = true;
        private bool isPro;
        private string exch_pcode = string.Empty;
        private bool isModify;
        private bool symSearch = true;

        /// <summary>The search box calls this when its selection changes: the scrip's ISIN and key or token are read again.</summary>
        public Action LoadSearchBox;

        protected HoldingsEntryViewModel(bool btst, params string[] products)
        {
            isBtst = btst;
            cmdClickAddHoldings = new RelayCommand(AddHoldings);
            ExchSegList = new List<string>(NorenStores.userData.UserExchSegs ?? new List<string>());
            ProductList = new List<string>();
            foreach (string product in products)
                if (NorenStores.userData.UserProducts != null && NorenStores.userData.UserProducts.Contains(product))
                    ProductList.Add(product);
            LoadSearchBox = LoadContractDetails;
        }

        public ICommand cmdClickAddHoldings { get; }

        public List<string> ExchSegList { get => exchSegList; set => SetField(ref exchSegList, value); }
        public List<string> ProductList { get => productList; set => SetField(ref productList, value); }
        public string SelectedProduct { get => selectedProduct; set => SetField(ref selectedProduct, value); }
        public string CurrentUniqueKey { get => currentUniqueKey; set => SetField(ref currentUniqueKey, value); }
        public string CurrentToken { get => curToken; set => SetField(ref curToken, value); }
        public string CurIsin { get => curIsin; set => SetField(ref curIsin, value); }
        public string Qty { get => qty; set => SetField(ref qty, value); }
        public double UploadPrice { get => uploadPrice; set => SetField(ref uploadPrice, value); }
        public bool IsCli { get => isCli; set => SetField(ref isCli, value); }
        public bool IsPro { get => isPro; set => SetField(ref isPro, value); }
        public string Exch_Pcode { get => exch_pcode; set => SetField(ref exch_pcode, value); }
        public bool IsModify { get => isModify; set => SetField(ref isModify, value); }

        /// <summary>The segment; the cash segment searches scrips by unique key, the others by token.</summary>
        public string SelectedExchSeg
        {
            get => exchSeg;
            set
            {
                if (!SetField(ref exchSeg, value) || value == null || scripBox == null)
                    return;
                scripBox.ResetWatchScrip();
                scripBox.SetExchangeFilter(IsCash ? NorenStores.userData.GetExchListByPE(GenConstants.strCM) : new List<string> { value });
                if (bSymSearch)
                    scripBox.SetUniqueKeySearch(IsCash);
                else
                    scripBox.ShowDefaultColumns();
            }
        }

        public bool bSymSearch
        {
            get => symSearch;
            set
            {
                if (!SetField(ref symSearch, value) || scripBox == null)
                    return;
                scripBox.ResetWatchScrip();
                if (value)
                    scripBox.SetUniqueKeySearch(IsCash);
                else
                    scripBox.ShowDefaultColumns();
            }
        }

        private bool IsCash => SelectedExchSeg == GenConstants.strCM;

        protected void Attach(WindowBase win, ScripSearchBox scrip, ClientSearchBox client)
        {
            window = win;
            scripBox = scrip;
            clientBox = client;
        }

        /// <summary>An empty form: first segment and product, no scrip, no quantity, add mode.</summary>
        protected void ClearForm()
        {
            IsModify = false;
            if (ExchSegList.Count > 0)
                SelectedExchSeg = ExchSegList[0];
            if (ProductList.Count > 0)
                SelectedProduct = ProductList[0];
            scripBox?.ResetWatchScrip();
            scripBox?.SetSearchEnabled(true);
            CurrentUniqueKey = CurrentToken = CurIsin = null;
            Qty = string.Empty;
            UploadPrice = 0;
        }

        /// <summary>Fills the form from a holding of the book (modify): its account, product, scrip and quantity.</summary>
        protected void FillFrom(HoldingsItem item)
        {
            Exch_Pcode = item.AcctId;
            SelectedProduct = ExchProd_Data.ConvertProduct(item.Product, NorenConstants.UFTDataForm.Trad);
            CurIsin = item.ISIN;
            CurrentUniqueKey = item.UniqueKey;
            CurrentToken = item.Tokens;
            Qty = (isBtst ? item.T1HoldingQty : item.HoldingQty).ToString();
            MarketWatchItem scrip = item.NSEmwItem ?? item.BSEmwItem;
            if (scrip != null)
                scripBox?.SetScrip(scrip, true);
            scripBox?.SetSearchEnabled(false);
        }

        /// <summary>Prefills the scrip (from a market watch row) in the segment given.</summary>
        protected void FillFrom(string segment, MarketWatchItem scrip)
        {
            if (!string.IsNullOrEmpty(segment))
                SelectedExchSeg = segment;
            scripBox?.SetScrip(scrip, true);
            LoadContractDetails();
        }

        private void LoadContractDetails()
        {
            MarketWatchItem item = scripBox?.GetSelectedItem();
            if (item?.ScripInfo == null)
                return;
            CurIsin = item.ScripInfo.Isin;
            if (IsCash)
                CurrentUniqueKey = item.ScripInfo.UniqueKey;
            else
                CurrentToken = item.Token;
        }

        private bool Validate(out double quantity)
        {
            quantity = 0;
            if (IsCli && clientBox != null && !clientBox.ValidateSelection(window))
                return false;
            if (IsPro && string.IsNullOrEmpty(Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox(window, "Err_Info", "EnterUserID", NorenConstants.IconType.MessageBoxError);
                return false;
            }
            if (string.IsNullOrWhiteSpace(IsCash ? CurrentUniqueKey : CurrentToken))
            {
                scripBox?.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(window, "Err_Info", GenStrings.Scrip, NorenConstants.IconType.MessageBoxError);
                return false;
            }
            if (!double.TryParse(Qty, out quantity) || quantity <= 0)
            {
                UFT_Helper.ShowMessageBox(window, "Err_Info", GenStrings.LStrQty, NorenConstants.IconType.MessageBoxError);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The request of the form: the holding (or, for T1, the BTST holding) of the account, of
        /// the cash scrip by its unique key (segment Security) or of the segment's scrip by token.
        /// </summary>
        public OmsProtos.AddHoldings BuildRequest(string acctId, double quantity)
        {
            var holding = new OmsProtos.Holdings
            {
                AcctId = acctId,
                Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Trad),
                HoldingQty = quantity,
                UploadPrice = PriceConvertor.lConvertRupeesToPaisa(UploadPrice, 100),
                Isin = CurIsin,
            };
            var request = new OmsProtos.AddHoldings();
            if (IsCash)
            {
                request.Segment = SegmentSecurity;
                request.ScripUniqKey = CurrentUniqueKey;
            }
            else
            {
                request.Segment = SelectedExchSeg;
                holding.ExchSegs.Add(SelectedExchSeg);
                holding.Tokens.Add(CurrentToken);
            }
            if (isBtst)
                request.Btstholdings = holding;
            else
                request.Holdings = holding;
            return request;
        }

        private void AddHoldings()
        {
            if (!Validate(out double quantity))
                return;
            string acctId = IsCli ? clientBox?.__getSelectedViewId() : Exch_Pcode;
            OmsProtos.AddHoldings request = BuildRequest(acctId, quantity);
            var chain = new TaskValidateHoldings(request, isBtst);
            chain.SetNext(new TaskSendAddHoldings(request, this, isBtst)).SetNext(new TaskGetHoldings(request, isBtst));
            chain.Handle(null);
        }

        /// <summary>The send step of the chain: the request goes to the server, its reply is shown.</summary>
        public void SendAddHoldings(OmsProtos.AddHoldings request)
        {
            ReqBroker.SendAddHoldings(request, OnAddHoldingsResponse);
        }

        private void OnAddHoldingsResponse(ProtoBuf.IExtensible response, bool isEnd, byte[] echo, byte[] trailer)
        {
            if (!isEnd)
                return;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (!NorenUtils.CheckForErrCode(trailer, isBtst ? "T1 Holding" : "Holding"))
                    return;
                UFT_Helper.ShowLogMessage(isBtst ? "T1 Holding" : "Holding", "RecordProcessedSuccess", NorenConstants.LogMsgType.Security);
                if (IsModify)
                    window?.Close();
                else
                    ClearForm();
            });
        }
    }

    /// <summary>
    /// View model of the add-holdings window (AddHoldingsWindow): cash or collateral holdings.
    /// </summary>
    public sealed class AddHoldingsViewModel : HoldingsEntryViewModel
    {
        public AddHoldingsViewModel()
            : base(false, ExchProd_Data.ConvertProduct(GenConstants.strProdCollateral, NorenConstants.UFTDataForm.Coll),
                ExchProd_Data.ConvertProduct(GenConstants.strProdCash, NorenConstants.UFTDataForm.Coll))
        {
        }

        public void LoadAddHoldingsViewAction(AddHoldingsWindow win) => Attach(win, win.scripSearchBox, win.clientSearchBox);

        public void ClearFields() => ClearForm();

        public void SetViewModelByObject(HoldingsItem item) => FillFrom(item);

        public void SetViewModelByObject(string strExchSeg, MarketWatchItem objMarketWatchItem) => FillFrom(strExchSeg, objMarketWatchItem);
    }
}
