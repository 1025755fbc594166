// Other builds' string and key tables that the files of this build still name (each class only with the
// members its callers use). Their texts are not in the code: each member is an opaque placeholder made
// from its key (as the hidden-string stand-in does), except where the value follows from the code:
// a cached property-change argument holds the name of the property whose setter raises it, and a
// member that stands for a value another class already holds refers to that class.
using System.ComponentModel;

namespace SyvaDex
{
    // Named by TriggerOrderaEntryViewModel.cs.
    internal static class ConstantsApp
    {
        internal static class def
        {
            /// <summary>
            /// ccp holds the text "IsBluMode". A view model hands a text like this to its
            /// property-changed notification, and WPF refreshes only the bindings whose path equals
            /// it, case included. "isBluMode" would refresh nothing, and the screen would keep
            /// showing the old value. The same rule holds for every plain name below, so a value
            /// may change only together with the property it names.
            /// </summary>
            public const string ccp = "IsBluMode";
            public const string cqo3 = "RemarkEnabled";
            /// <summary>
            /// ccm names IsBluModifyMode and ccp names IsBluMode. One is the other with "Modify" in
            /// the middle, so a notification sent with the wrong member updates the wrong flag's
            /// bindings while the intended one keeps its old value.
            /// </summary>
            public const string ccm = "IsBluModifyMode";
            public const string cqk4 = "currentScripAlItem";
            public const string cls2 = "cmdDefaultBtn";
            public const string clm2 = "bShowDefaultBtn";
            public const string cpm = "SAExchange";
            /// <summary>
            /// cof2 and cof3 name the two leg properties expLeg1 and expLeg2, which start with a
            /// lowercase e. The trailing digit is their only difference, so each leg is refreshed
            /// only through its own member.
            /// </summary>
            public const string cof2 = "expLeg1";
            public const string cof3 = "expLeg2";
            /// <summary>
            /// ck2 and j3 name the two flags IsCli and IsPro. A view model that sets one and clears
            /// the other has to raise both names, or a pair of controls bound to them shows the
            /// change on one side only.
            /// </summary>
            public const string ck2 = "IsCli";
            public const string j3 = "IsPro";
            public const string g = "srcCustFirm";
            /// <summary>
            /// f, e and j4 name three separate properties: selectedPcode with a lowercase s, the
            /// list ExchPcodeList, and Exch_Pcode with an underscore. They differ only in spelling
            /// details, so a notification for the chosen code must use f and one for the list must
            /// use e.
            /// </summary>
            public const string f = "selectedPcode";
            public const string e = "ExchPcodeList";
            public const string j4 = "Exch_Pcode";
            /// <summary>
            /// i, h, g3, f3 and ccq2 name OcoSelectedOrderType, OcoQty, OcoPrice, OcoTriggerPrice
            /// and OcoDiscQty, all spelt with "Oco". cpk further down spells its property
            /// OCOSelectedCondition in capitals, and a notification matches only the exact spelling
            /// of its own property.
            /// </summary>
            public const string i = "OcoSelectedOrderType";
            public const string h = "OcoQty";
            /// <summary>
            /// cqj holds "CurrentScrip". Raised by one object, it refreshes only that object's
            /// bindings whose path is CurrentScrip, not those of another view model that has a
            /// property of the same name.
            /// </summary>
            public const string cqj = "CurrentScrip";
            public const string g3 = "OcoPrice";
            public const string f3 = "OcoTriggerPrice";
            public const string ccq2 = "OcoDiscQty";
            public const string ccm2 = "cmdClickOEOrderMargin";
            public const string clh3 = "OE_Color";
            /// <summary>
            /// Brmv holds "#ConstantsApp.def.Brmv": a '#', the class path and the member name. A
            /// text of this form is shown as it stands. It names no property, so raising it as a
            /// change notification reaches no binding.
            /// </summary>
            public const string Brmv = "#ConstantsApp.def.Brmv";
            public const string r3 = "PlaceBtnText";
            public const string cne = "IsModifyMode";
            public const string cct2 = "IsCntModifyMode";
            public const string Brxa = "#ConstantsApp.def.Brxa";
            public const string cqe = "OrderEntryTitle";
            public const string cct3 = "AccountIdName";
            public const string cpj = "SAToken";
            public const string ck3 = "auctionNumber";
            public const string cm3 = "showAucNum";
            public const string ck4 = "RemarksText";
            public const string er3 = "Token";
            public const string cpi = "SASymbol";
            /// <summary>
            /// Brsg, cqw and clq2 take their text from MilaBex.NorenConstants and so hold whatever
            /// the library holds. Brsg has the value of AppConstants.SpreadFeedType,
            /// PlcConstants.OrdTypeSPL and Price_Type.SPD, which are all set from
            /// NorenConstants.Spread. A value checked against any one of them therefore passes
            /// against the others.
            /// </summary>
            public const string Brsg = MilaBex.NorenConstants.Spread;
            /// <summary>
            /// cqw is NorenConstants.PriceTypeMarket, the value also held by AppConstants.jv,
            /// Res.PT_Market, DataConstants.PriceType_MKT, UFT_Strings.ptypeMKT and
            /// OrderEntryConstants.OET_Market. A market price type written through one of these
            /// classes compares equal through any other.
            /// </summary>
            public const string cqw = MilaBex.NorenConstants.PriceTypeMarket;
            /// <summary>
            /// clq2, and cqb further down, are the library's stop-loss price types SL_MKT and
            /// SL_LMT. They hold the same values as QuCons.aafa and aafg, PlcConstants.OrdTypeSLMKT
            /// and OrdTypeSL, and ComFunction.strSL_MKT and strSL_LMT.
            /// </summary>
            public const string clq2 = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
            /// <summary>
            /// cmr is the literal "GTT" typed here, not a library value, while cqn2 names the IsGTT
            /// flag. j.cmr and SDG.cmr share the member name but both hold "UserId", so the class
            /// written in front of cmr decides which text a caller gets.
            /// </summary>
            public const string cmr = "GTT";
            /// <summary>
            /// cqg2, ccq, ccr and the other nameof members hold their own member name, so ccq is
            /// the text "ccq". The compiler takes the value from the identifier. A rename done by a
            /// refactoring tool changes the value too, and any text already stored, sent or
            /// compared under the old name then stops matching.
            /// </summary>
            public const string cqg2 = nameof(cqg2);
            public const string ccq = nameof(ccq);
            public const string ccr = nameof(ccr);
            public const string Brjv = "#ConstantsApp.def.Brjv";
            public const string cwg2 = "#ConstantsApp.def.cwg2";
            /// <summary>
            /// Bgrf is "C" and Bgwu below is "P". These are the same one-letter codes held by
            /// AppConstants.bj and br, DataConstants.Cli and Pro, Res.XCP_c and XCP_p,
            /// CustFirm_Str.CustFirm and ExchangeFirm, and PlcConstants.CUST_CODE and CUST_DT_CODE.
            /// C# string equality is case-sensitive, so a "c" from elsewhere matches none of them.
            /// </summary>
            public const string Bgrf = "C";
            public const string Brnh = nameof(Brnh);
            public const string Bgsb = nameof(Bgsb);
            public const string Brmx = nameof(Brmx);
            /// <summary>
            /// cmk2 is set from Brnh, so it holds the text "Brnh"; clm3 below holds "Brmx" in the
            /// same way. cmk2 == Brnh is always true. Changing Brnh's value, or renaming Brnh,
            /// changes cmk2 too, because nameof(Brnh) follows the rename.
            /// </summary>
            public const string cmk2 = Brnh;
            public const string clm3 = Brmx;
            /// <summary>
            /// clh, cqm, cpk and cql name four selection properties: SelectAlert,
            /// SelectedCondition, OCOSelectedCondition and OcoSelectedAlert. The first is "Select",
            /// not "Selected", so raising "SelectedAlert" would miss its binding.
            /// </summary>
            public const string clh = "SelectAlert";
            public const string cps3 = nameof(cps3);
            /// <summary>
            /// row holds "row" in lowercase. Like the names around it, it equals its own member
            /// name through nameof.
            /// </summary>
            public const string row = nameof(row);
            public const string cps = nameof(cps);
            public const string cps2 = nameof(cps2);
            public const string cpz2 = nameof(cpz2);
            public const string cpx = nameof(cpx);
            public const string cct = nameof(cct);
            public const string Bglb = nameof(Bglb);
            public const string Brrr = nameof(Brrr);
            public const string Brrt = nameof(Brrt);
            public const string Bgla = nameof(Bgla);
            public const string Brrq = nameof(Brrq);
            public const string Brrs = nameof(Brrs);
            public const string Bglc = nameof(Bglc);
            public const string cpw2 = nameof(cpw2);
            public const string cck = nameof(cck);
            public const string Bgkx = nameof(Bgkx);
            public const string cpw = nameof(cpw);
            public const string Bgky = nameof(Bgky);
            public const string ccn = nameof(ccn);
            public const string Bglg = nameof(Bglg);
            public const string Brly = nameof(Brly);
            public const string Brqr = "#ConstantsApp.def.Brqr";
            public const string Brqk = "#ConstantsApp.def.Brqk";
            public const string Brms = "#ConstantsApp.def.Brms";
            public const string Brnw = "#ConstantsApp.def.Brnw";
            public const string cqa = "#ConstantsApp.def.cqa";
            public const string Brke = "#ConstantsApp.def.Brke";
            public const string Brqj = "#ConstantsApp.def.Brqj";
            public const string Brqp = "#ConstantsApp.def.Brqp";
            public const string cqn = "EnabledCondition";
            public const string Brqn = "#ConstantsApp.def.Brqn";
            public const string Brof = "#ConstantsApp.def.Brof";
            /// <summary>
            /// cgm and cqj2 are exchange codes from the library. cgm is NorenConstants.ON_NSE, as
            /// DataConstants.Nse, CONST.Exch_NSE and UFT_Strings.nse are. cqj2 is
            /// Constants.NFO_DerExch_GRP1, as AppConstants.wb, UFT_Strings.nse_fut and
            /// UFT_StaticValues.NFO are. An exchange read through one of them compares equal
            /// through the others.
            /// </summary>
            public const string cgm = MilaBex.NorenConstants.ON_NSE;
            public const string cqj2 = MilaBex.Constants.NFO_DerExch_GRP1;
            public const string cqb = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
            /// <summary>
            /// Bgkn and Bgkb come from OrderActionTypeBuy and OrderActionTypeSell, while Bgth and
            /// Bgtb further down come from ON_BUY and ON_SELL. These are separate library
            /// constants, and nothing here makes their texts equal. A side should therefore be
            /// compared with a member drawn from the same constant it was written with.
            /// </summary>
            public const string Bgkn = MilaBex.NorenConstants.OrderActionTypeBuy;
            /// <summary>
            /// Brdr is UFTConstants.proCO, a product code of this program rather than a value from
            /// the library.
            /// </summary>
            public const string Brdr = global::SyvaDex.UFTConstants.proCO;
            public const string cqm = "SelectedCondition";
            public const string Bgfm = nameof(Bgfm);
            public const string Bgkb = MilaBex.NorenConstants.OrderActionTypeSell;
            public const string Bgkw = "#ConstantsApp.def.Bgkw";
            /// <summary>
            /// clrj is the library's DAY duration, as AppConstants.cs and DataConstants.Day are;
            /// Brrj2 further down is the IOC duration.
            /// </summary>
            public const string clrj = MilaBex.NorenConstants.OrderDurationDAY;
            public const string crp = nameof(crp);
            public const string ccf2 = nameof(ccf2);
            /// <summary>
            /// cqc2 is the order source UsrOrdSourceTypes.UFT_Trader, the same value as
            /// AppConstants.wl and UFT_BolSource.DealerApp.
            /// </summary>
            public const string cqc2 = MilaBex.NorenConstants.UsrOrdSourceTypes.UFT_Trader;
            public const string cpk = "OCOSelectedCondition";
            public const string Bgwu = "P";
            public const string Brnk = nameof(Brnk);
            public const string Brnl = nameof(Brnl);
            public const string cql = "OcoSelectedAlert";
            public const string Brno = "#ConstantsApp.def.Brno";
            /// <summary>
            /// cpt holds "Price", and cqo and clg below hold "OCOValue" and "Value". Short names
            /// like these are shared by many view models, and a notification refreshes only the
            /// bindings of the object that raises it.
            /// </summary>
            public const string cpt = "Price";
            public const string Brrj2 = MilaBex.NorenConstants.OrderDurationIOC;
            public const string Bgrt = "#ConstantsApp.def.Bgrt";
            public const string cwg = "#ConstantsApp.def.cwg";
            public const string cwh = "#ConstantsApp.def.cwh";
            public const string cwx = "#ConstantsApp.def.cwx";
            public const string cpj3 = "#ConstantsApp.def.cpj3";
            public const string cqo = "OCOValue";
            public const string clg = "Value";
            public const string Bgfn = "#ConstantsApp.def.Bgfn";
            public const string cik = "#ConstantsApp.def.cik";
            public const string Bgeh = "#ConstantsApp.def.Bgeh";
            public const string Bgrd = "#ConstantsApp.def.Bgrd";
            public const string Bgik = "#ConstantsApp.def.Bgik";
            public const string cqg3 = "#ConstantsApp.def.cqg3";
            public const string Bgez = "#ConstantsApp.def.Bgez";
            public const string Bgsx = "#ConstantsApp.def.Bgsx";
            public const string Bgol = "#ConstantsApp.def.Bgol";
            public const string Bgoi = "#ConstantsApp.def.Bgoi";
            public const string cph = nameof(cph);
            public const string cqm2 = "IsDay";
            public const string Bgtb = MilaBex.NorenConstants.ON_SELL;
            public const string Bgth = MilaBex.NorenConstants.ON_BUY;
            public const string cqn2 = "IsGTT";
            public const string cqk2 = "IsReplace";
            public const string cql2 = "OIID";
            public const string cpi2 = "IsPriceField";
            public const string cql3 = "IsDateChecked";
            public const string clh2 = "ValidityTime";
            public const string cqk3 = "CurrentObItem";
            public const string ccr2 = "CurrentCNTItem";
            public const string cor2 = "AccountId";
            /// <summary>
            /// ghh holds "Exchange", the same text as j.bad and SDG.bad and the name inside
            /// UFT_Stores.Prop.Exchange. All of them refresh bindings on an Exchange property.
            /// </summary>
            public const string ghh = "Exchange";
            public const string Bgfw = MilaBex.NorenConstants.ON_BSE;
            /// <summary>
            /// Brrj is the literal "EOS", the text UFT_OrderDuration_Constants.EOS holds, while
            /// Brrj2 is the library's IOC duration. The two names differ only by the trailing 2, so
            /// swapping them changes the duration used.
            /// </summary>
            public const string Brrj = "EOS";
            public const string ghm = "IsBuy";
            public const string clm = "TriggerPrice";
            public const string cnu = "Qty";
            public const string clr = "DiscQty";
            /// <summary>
            /// ccp2 holds "Symbol" and ccp at the top holds "IsBluMode". The 2 marks a different
            /// member, not a variant of the same one.
            /// </summary>
            public const string ccp2 = "Symbol";
            public const string cqp2 = "AskPrice";
            public const string clp2 = "BidPrice";
            public const string clo2 = "IsAMO";
            public const string Brnv = "#ConstantsApp.def.Brnv";
            public const string Brjy = "#ConstantsApp.def.Brjy";
            public const string Brjw = "#ConstantsApp.def.Brjw";
            public const string cqo2 = "IsSingleOrder";
            public const string clp = "IsOCO";
            /// <summary>
            /// ghn, clr2, clr3 and ghh2 name the modify flags AllowModify, Allow_CO_BO_Modify,
            /// Allow_Profit_Modify and Allow_StopLoss_Modify. Only the first has no underscore, and
            /// its spelling must stay that way to match its property.
            /// </summary>
            public const string ghn = "AllowModify";
            public const string cqk = "cmdCreateScripAlert";
            public const string clr2 = "Allow_CO_BO_Modify";
            public const string clr3 = "Allow_Profit_Modify";
            public const string ghh2 = "Allow_StopLoss_Modify";
            public const string clt = "OrderMarginEnabled";
            public const string clj = "OrderNumber";
            public const string cpk2 = "ProdList";
            public const string ghi = "SelectedProduct";
            public const string ghd = "OrderTypes";
            public const string ghc = "SelectedOrderType";
            public const string clj2 = "OrderDur";
            public const string cpl = "IsDateLoaded";
            public const string ghb = "SelectedOrderDur";
            public const string clj3 = "TransTypes";
            /// <summary>
            /// ccl2 holds "selectedTransType" with a lowercase s, while clj3 holds "TransTypes". A
            /// raised name is matched against the binding path exactly, so "SelectedTransType"
            /// would refresh nothing.
            /// </summary>
            public const string ccl2 = "selectedTransType";
        }
    }

    // Named by BluCreateSubLine.xaml.cs, FillsModifyAccount.xaml.cs, FillsModifyAccoutViewModel.cs.
    internal static class Res
    {
        /// <summary>
        /// Res holds three kinds of member. Some are values from MilaBex.NorenConstants: PT_Market,
        /// UFT_Buy, PT_Limit, PT_SL, UFT_Sell, UFT_TransTypeS and B, and UFT_CPDecimal. Some are
        /// short literal codes such as "C", "P", "ANY", "|", "0" and "1". The rest are '#' texts
        /// for captions and messages, which are only shown. Only the first two kinds match values
        /// that other code sends or compares.
        /// </summary>
        public const string UFT_CreateSubLineAdd = "#Res.UFT_CreateSubLineAdd";
        public const string PT_Market = MilaBex.NorenConstants.PriceTypeMarket;
        public const string UFT_Buy = MilaBex.NorenConstants.ON_BUY;
        /// <summary>
        /// PT_BestLmt, PT_BestMkt and PT_BestPrice (further down) hold their own names through
        /// nameof. The three best-price types are therefore "PT_BestLmt", "PT_BestMkt" and
        /// "PT_BestPrice", unlike PT_Market and PT_Limit, which take the library's values.
        /// </summary>
        public const string PT_BestLmt = nameof(PT_BestLmt);
        public const string PT_BestMkt = nameof(PT_BestMkt);
        public const string PT_Limit = MilaBex.NorenConstants.LimitPrice;
        public const string PT_SL = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
        /// <summary>
        /// XCP_c is "C" and XCP_p below is "P", the same codes as AppConstants.bj and br. A
        /// customer-firm value checked against either pair gets the same answer.
        /// </summary>
        public const string XCP_c = "C";
        public const string UFT_UABook = "#Res.UFT_UABook";
        public const string UFT_UA = nameof(UFT_UA);
        public const string UFT_Native = nameof(UFT_Native);
        public const string UFT_BUY_Btn = "#Res.UFT_BUY_Btn";
        /// <summary>
        /// UFT_Any is "ANY", the same text as PlcConstants.ANY_EXCHANGE.
        /// </summary>
        public const string UFT_Any = "ANY";
        public const string UFT_Modify = "#Res.UFT_Modify";
        public const string UFT_ManualFill = "#Res.UFT_ManualFill";
        public const string UFT_LineOrderID_Manual = "#Res.UFT_LineOrderID_Manual";
        public const string UFT_ViewOnly = "#Res.UFT_ViewOnly";
        public const string UFT_LineOrderID_View = "#Res.UFT_LineOrderID_View";
        public const string UFT_LineOrderID_Modify = "#Res.UFT_LineOrderID_Modify";
        public const string UFT_SubLnExstRemove = "#Res.UFT_SubLnExstRemove";
        public const string BcslOrderEntry = "#Res.BcslOrderEntry";
        public const string OrdSrc_EiasyFriend = nameof(OrdSrc_EiasyFriend);
        public const string Exec_Normal = nameof(Exec_Normal);
        /// <summary>
        /// UFT_Pipe and Pipe (further down) both hold "|", as AppConstants.SEPARATOR and
        /// DataLiteral.STRING_PIPE do. "A|B|C".Split('|') gives three parts whichever of them the
        /// text was joined with, so they can be mixed without a mismatch.
        /// </summary>
        public const string UFT_Pipe = "|";
        public const string UFT_Manual_Fill_sent = nameof(UFT_Manual_Fill_sent);
        /// <summary>
        /// DefaultZero and DefaultOne hold the texts "0" and "1"; a caller that parses them gets 0
        /// and 1. The text "0" is also held by DataConstants.StrZero, Static.EmptyZeroText,
        /// UI_Languages.ZERO and AppConstants.wr.
        /// </summary>
        public const string DefaultZero = "0";
        public const string XCP_p = "P";
        /// <summary>
        /// UFT_CPDecimal is the library's decimal separator, so a price text split or built with it
        /// agrees with the library's own formatting.
        /// </summary>
        public const string UFT_CPDecimal = MilaBex.NorenConstants.DecimalSeparator;
        public const string UFT_SEGI = nameof(UFT_SEGI);
        public const string UFT_Exceptions = "#Res.UFT_Exceptions";
        public const string UFT_AddAlrtMsg = "#Res.UFT_AddAlrtMsg";
        /// <summary>
        /// UFT_TransTypeS and UFT_TransTypeB are the library's OrderActionType sides, while UFT_Buy
        /// and UFT_Sell are ON_BUY and ON_SELL. Both pairs live in Res, so the member name used
        /// decides which form of side a caller gets.
        /// </summary>
        public const string UFT_TransTypeS = MilaBex.NorenConstants.OrderActionTypeSell;
        public const string UFT_TransTypeB = MilaBex.NorenConstants.OrderActionTypeBuy;
        /// <summary>
        /// UFT_IND and the other nameof members of Res hold their own names: UFT_UA, UFT_Native,
        /// OrdSrc_EiasyFriend, Exec_Normal, UFT_Manual_Fill_sent, UFT_SEGI, UFT_RunningStatus and
        /// UFT_Pro. A rename changes the text stored or compared.
        /// </summary>
        public const string UFT_IND = nameof(UFT_IND);
        public const string BcslOrederQty = "#Res.BcslOrederQty";
        public const string UFT_LabelPrice = "#Res.UFT_LabelPrice";
        public const string Pipe = "|";
        public const string BcslNoOrdPlcBrnOffUA = "#Res.BcslNoOrdPlcBrnOffUA";
        public const string UFT_RunningStatus = nameof(UFT_RunningStatus);
        public const string UFT_algo = "#Res.UFT_algo";
        public const string UFT_AlgoStopUA = "#Res.UFT_AlgoStopUA";
        public const string BcslOrdLessThanBal = "#Res.BcslOrdLessThanBal";
        public const string DefaultOne = "1";
        public const string BcslSubLineTitle = "#Res.BcslSubLineTitle";
        public const string BcslMoreThanUnPlaced = "#Res.BcslMoreThanUnPlaced";
        public const string BcslMoreThanUnAlloc = "#Res.BcslMoreThanUnAlloc";
        public const string BcslModifyTitle = "#Res.BcslModifyTitle";
        public const string BcslSelectModify = "#Res.BcslSelectModify";
        public const string BcslQtyCheckTitle = "#Res.BcslQtyCheckTitle";
        public const string BcslMoreThanUnAlloc_Its = "#Res.BcslMoreThanUnAlloc_Its";
        public const string BcslQtySelectInfo = "#Res.BcslQtySelectInfo";
        public const string BcslQtyExceedAvl = "#Res.BcslQtyExceedAvl";
        public const string UFT_SelectExcgMsg = "#Res.UFT_SelectExcgMsg";
        public const string UFT_CP_Quantity = "#Res.UFT_CP_Quantity";
        public const string UFT_BcslSlctUsr_Its = "#Res.UFT_BcslSlctUsr_Its";
        public const string BcslEntrvldPric = "#Res.BcslEntrvldPric";
        public const string BcslSlctUser = "#Res.BcslSlctUser";
        public const string BcslSlctOrderType = "#Res.BcslSlctOrderType";
        public const string BcslExchPCode = "#Res.BcslExchPCode";
        public const string BcslPriceCheckSL2High = "#Res.BcslPriceCheckSL2High";
        public const string UFT_Sell = MilaBex.NorenConstants.ON_SELL;
        public const string BcslPriceCheckSL2Low = "#Res.BcslPriceCheckSL2Low";
        public const string BcslSLHigh_cln = "#Res.BcslSLHigh_cln";
        public const string BcslSlLw = "#Res.BcslSlLw";
        public const string BcslSlLabelTxt = "#Res.BcslSlLabelTxt";
        public const string BcslPrcNot11 = "#Res.BcslPrcNot11";
        public const string BcslPrc_LSLP1 = "#Res.BcslPrc_LSLP1";
        public const string BcslPrc_LSLM1 = "#Res.BcslPrc_LSLM1";
        public const string UFT_BcslCnfmSubLnDel = "#Res.UFT_BcslCnfmSubLnDel";
        public const string UFT_Del = "#Res.UFT_Del";
        public const string PT_BestPrice = nameof(PT_BestPrice);
        public const string UFT_Pro = nameof(UFT_Pro);
        public const string UFT_QtyLabel = "#Res.UFT_QtyLabel";
        public const string UFT_CreateSubLineBtn = "#Res.UFT_CreateSubLineBtn";
        public const string strEditAccthdr = "#Res.strEditAccthdr";
        public const string strSelectOneTradeBust = "#Res.strSelectOneTradeBust";
        public const string strSelectOneFills = "#Res.strSelectOneFills";
        public const string strModifyAccountSentError = "#Res.strModifyAccountSentError";
        public const string strTradeBustAllocSuccMsg = "#Res.strTradeBustAllocSuccMsg";
        public const string strModifyAccountSuccMsg = "#Res.strModifyAccountSuccMsg";
        public const string strCnclOrd = "#Res.strCnclOrd";
        public const string strTradebustPop = "#Res.strTradebustPop";
        public const string strBtnFillModifyMsg = "#Res.strBtnFillModifyMsg";
        public const string strTradeBustAllocate = "#Res.strTradeBustAllocate";
        public const string strTradeBust = "#Res.strTradeBust";
        public const string strFillsAccModify = "#Res.strFillsAccModify";
        public const string strModifyfillAccount = "#Res.strModifyfillAccount";
        public const string strAggrChk = "#Res.strAggrChk";
        public const string strFloatingLog = "#Res.strFloatingLog";
        public const string strTabPageLogGrid = "#Res.strTabPageLogGrid";
    }

    // Named by ScripsDb.cs.
    internal static class SqlLitedbCommands
    {
        // The scrip db (ScripsDb): one table Scrips, a row per scrip as InsertScrip binds it, keyed by
        // TokenSeg ("NSE|2885", the key of ScripsStore). A segment filter is a condition on
        // ExchangeSearch (the exchange with '&' after it, as ScripSearchBox.SetExchangeFilter writes
        // it); fragments that end in ' take a quoted value, closed by Delimiter or the next fragment.
        public const string Delimiter = "'";
        /// <summary>
        /// With the symbol ABC, AndSymbolName + "ABC" + Delimiter adds " AND SymbolName = 'ABC'" to
        /// a condition. The leading space keeps it from running into the text before it.
        /// RankedSymbol further down holds the same text.
        /// </summary>
        public const string AndSymbolName = " AND SymbolName = '";
        /// <summary>
        /// MktIndicatorFilter keeps only rows whose integer MktInd is 0. It is a complete condition
        /// with no open quote, so it can be appended directly after any closed condition.
        /// </summary>
        public const string MktIndicatorFilter = " AND MktInd = 0";
        /// <summary>
        /// ComparableLimit sorts by Rank, lowest first, and keeps one row. When no row matches, the
        /// query returns no row rather than an error, so the reader has to handle an empty result.
        /// MarketScripLimit at the end of the class holds the same text.
        /// </summary>
        public const string ComparableLimit = " ORDER BY Rank LIMIT 1";
        /// <summary>
        /// ScripSelect has no WHERE of its own. ScripSelect + ExchangeEquals + "NSE" + Delimiter
        /// gives "SELECT TokenSeg FROM Scrips WHERE Exchange = 'NSE'".
        /// </summary>
        public const string ScripSelect = "SELECT TokenSeg FROM Scrips";
        public const string ExchangeEquals = " WHERE Exchange = '";
        /// <summary>
        /// MatchClose closes the quoted exchange and drops futures and options by their instrument
        /// prefix; SQLite's LIKE ignores ASCII case by default, so lowercase 'fut' rows are dropped
        /// too. It ends with UNION ALL, so a second SELECT must follow. UNION ALL keeps duplicate
        /// rows and does not sort them.
        /// </summary>
        public const string MatchClose = "' AND Instrument NOT LIKE 'FUT%' AND Instrument NOT LIKE 'OPT%' UNION ALL ";
        /// <summary>
        /// ScripSelectByExchange + "NSE" + SymbolNameEquals + "ABC" + ComparableFutures gives
        /// "SELECT TokenSeg FROM Scrips WHERE Exchange = 'NSE' AND SymbolName = 'ABC' AND
        /// Instrument LIKE 'FUT%' ORDER BY Rank LIMIT 3". The result is the three best-ranked
        /// futures of one symbol.
        /// </summary>
        public const string ScripSelectByExchange = "SELECT TokenSeg FROM Scrips WHERE Exchange = '";
        public const string SymbolNameEquals = "' AND SymbolName = '";
        public const string ComparableFutures = "' AND Instrument LIKE 'FUT%' ORDER BY Rank LIMIT 3";
        /// <summary>
        /// UnionMatchStart wraps its part in SELECT * FROM ( because SQLite applies an ORDER BY or
        /// LIMIT written on a member of a compound select to the whole compound. Inside a subquery,
        /// the futures' ORDER BY Rank LIMIT 3 stays with them. UnionAll then closes the parenthesis
        /// before the next part starts.
        /// </summary>
        public const string UnionMatchStart = "SELECT * FROM (SELECT TokenSeg FROM Scrips WHERE Exchange = '";
        public const string UnionAll = ") UNION ALL ";
        public const string ComparableOptions = "' AND Instrument LIKE 'OPT%' ORDER BY Rank";
        /// <summary>
        /// ComparableEnd keeps only the 100 best-ranked rows of the options part, which
        /// ComparableOptions orders by Rank. It also closes the parenthesis that holds that part.
        /// </summary>
        public const string ComparableEnd = " LIMIT 100)";
        /// <summary>
        /// The inner query m lists each distinct SymbolName and Instrument pair among the scrips in
        /// ScripsWatch. The outer query returns every scrip with such a pair that is not itself in
        /// ScripsWatch, best Rank first. With watched NSE|1 of symbol ABC and instrument EQ, every
        /// other ABC EQ row comes back and NSE|1 does not. DISTINCT stops two watched rows of the
        /// same pair from doubling the result.
        /// </summary>
        public const string ScripsearchOnSymbolName_InstrumentName = "SELECT s.TokenSeg FROM Scrips s JOIN (SELECT DISTINCT w.SymbolName, w.Instrument FROM Scrips w JOIN ScripsWatch x ON x.TokenSeg = w.TokenSeg) m ON s.SymbolName = m.SymbolName AND s.Instrument = m.Instrument WHERE s.TokenSeg NOT IN (SELECT TokenSeg FROM ScripsWatch) ORDER BY s.Rank";
        /// <summary>
        /// ScripsWatchCreate1 keys ScripsWatch on TokenSeg. IF NOT EXISTS lets it run on every
        /// start without an error and without dropping rows already there.
        /// </summary>
        public const string ScripsWatchCreate1 = "CREATE TABLE IF NOT EXISTS ScripsWatch (TokenSeg TEXT PRIMARY KEY)";
        public const string ScripsWatchInsert = "INSERT OR IGNORE INTO ScripsWatch (TokenSeg) VALUES (" + ScripDBFields.Token + ")";
        /// <summary>
        /// ScripsWatchDeleteAll empties ScripsWatch but keeps the table, so ScripsWatchInsert can
        /// run straight after it without a new CREATE.
        /// </summary>
        public const string ScripsWatchDeleteAll = "DELETE FROM ScripsWatch";
        // The series of a cash scrip (EQ, BE; A, B on BSE) is its instrument.
        public const string AndSeries = " AND Instrument = '";
        /// <summary>
        /// AndInstrument and AndOptionType, like AndSymbolName, narrow a condition that has already
        /// been closed. Each leaves a quote open for its value.
        /// </summary>
        public const string AndInstrument = " AND Instrument = '";
        public const string AndOptionType = " AND OptionType = '";
        /// <summary>
        /// ScripFilterEnd and the other ORDER BY Rank endings put the lowest Rank first. SQLite
        /// returns rows of equal Rank in no fixed order unless a second key is named, as
        /// SymbolSearchOrderBy does with SymbolName.
        /// </summary>
        public const string ScripFilterEnd = " ORDER BY Rank";
        /// <summary>
        /// SelectColumnPrefix + "TokenSeg" + FromScripsWhereExchange + "NSE" + Delimiter +
        /// AndTradingSymbol + "ABC" + Delimiter gives "SELECT TokenSeg FROM Scrips WHERE Exchange =
        /// 'NSE' AND TradingSymbol = 'ABC'". The caller chooses the column list.
        /// </summary>
        public const string SelectColumnPrefix = "SELECT ";
        public const string FromScripsWhereExchange = " FROM Scrips WHERE Exchange = '";
        public const string AndTradingSymbol = " AND TradingSymbol = '";
        /// <summary>
        /// AndClause, OrClause and the group fragments up to GroupCloseAnd build a condition over
        /// several symbols. ExchangeGroupStart + "NSE" + SymbolGroupStart + SymbolNameIs + "ABC" +
        /// Delimiter + OrClause + SymbolNameIs + "XYZ" + Delimiter + GroupCloseAnd gives "Exchange
        /// = 'NSE' AND (SymbolName = 'ABC' OR SymbolName = 'XYZ') AND ". The parentheses keep the
        /// OR inside the exchange test, and the trailing AND needs a further condition.
        /// </summary>
        public const string AndClause = " AND ";
        public const string FromScripsWhere = " FROM Scrips WHERE ";
        public const string OrClause = " OR ";
        /// <summary>
        /// TokenSegEquals + "NSE|2885" + Delimiter gives "TokenSeg = 'NSE|2885'". Joined with
        /// OrClause, several such conditions pick several tokens in one statement.
        /// </summary>
        public const string TokenSegEquals = "TokenSeg = '";
        public const string SymbolGroupStart = "' AND (";
        public const string ExchangeGroupStart = "Exchange = '";
        public const string SymbolNameIs = "SymbolName = '";
        public const string GroupCloseAnd = ") AND ";
        /// <summary>
        /// ScripByTokenSegStart + "NSE|2885" + ScripLimitOneEnd returns the token itself when that
        /// scrip is in the table and no row otherwise, so the query works as an existence test.
        /// </summary>
        public const string ScripByTokenSegStart = "SELECT TokenSeg FROM Scrips WHERE TokenSeg = '";
        public const string ScripLimitOneEnd = "' ORDER BY Rank LIMIT 1";
        /// <summary>
        /// ScripByUndTokenSegStart selects the scrips whose UndTokenSeg column holds the given
        /// token, that is, the rows that name that scrip as their underlying. The caller closes the
        /// value with Delimiter or an ending fragment.
        /// </summary>
        public const string ScripByUndTokenSegStart = "SELECT TokenSeg FROM Scrips WHERE UndTokenSeg = '";
        /// <summary>
        /// ScripDeleteAll removes every row but keeps the table, its key and the generated
        /// ExchangeSearch column, so ScripInsert can refill it at once.
        /// </summary>
        public const string ScripDeleteAll = "DELETE FROM Scrips";
        // Followed by a condition: a segment filter or a search fragment.
        public const string ScripSearchWhere = "SELECT TokenSeg FROM Scrips WHERE ";
        /// <summary>
        /// LikeClose ends a pattern with a % wildcard and closes the group opened by the search
        /// fragment. "(StrikePrice LIKE '" + "100" + LikeClose is "(StrikePrice LIKE '100%')".
        /// GroupClose further down holds the same text.
        /// </summary>
        public const string LikeClose = "%')";
        // In the NSE, BSE and CDE segments a number may be a token as well as a strike.
        public const string StrikeSearchIntl = "(TokenSeg || '|' || StrikePrice LIKE '%|";
        /// <summary>
        /// StrikeSearch matches the start of the strike text. Because strikes are stored as text,
        /// '100%' finds "100.00" and also "1000.00".
        /// </summary>
        public const string StrikeSearch = "(StrikePrice LIKE '";
        /// <summary>
        /// TokenSearch + "2885" + LikeClose gives "(TokenSeg LIKE '%|2885%')". The '|' ties the
        /// match to the start of the token, so NSE|2885 and NSE|28851 are found but NSE|12885 is
        /// not.
        /// </summary>
        public const string TokenSearch = "(TokenSeg LIKE '%|";
        /// <summary>
        /// OrSymbolNameLike adds a second pattern, on SymbolName, inside the same group.
        /// TargetLikeStart + "ab" + OrSymbolNameLike + "ab" + GroupClose gives "(TradingSymbol LIKE
        /// 'ab%' OR SymbolName LIKE 'ab%')".
        /// </summary>
        public const string OrSymbolNameLike = "%' OR SymbolName LIKE '";
        public const string GroupClose = "%')";
        // Each further word narrows the search (joined after a closed group, an OR would escape the
        // segment filter before it).
        public const string OrInstrumentLike = " AND (Instrument LIKE '%";
        public const string ExpPrefixClose = "";
        // GetScrips' two passes: the first orders by token length, the second matches the trading
        // symbol where the first matches the symbol name.
        public const string OrderWhereFrom = "SELECT TokenSeg FROM";
        /// <summary>
        /// OrderWhereTo selects TokenLen and Rank beside TokenSeg, and UnionSearchEnd orders by
        /// min(TokenLen) and min(Rank). Each query placed between UnionSearchStart and
        /// UnionSearchEnd therefore has to begin with OrderWhereTo. A query begun with
        /// OrderWhereFrom has no TokenLen column for the outer query to read.
        /// </summary>
        public const string OrderWhereTo = "SELECT TokenSeg, length(TokenSeg) AS TokenLen, Rank FROM";
        public const string ExchangeFilterFrom = " OR SymbolName LIKE '";
        /// <summary>
        /// ExchangeFilterFrom and ExchangeFilterTo have the same shape and differ only in the
        /// column, SymbolName or TradingSymbol. Swapping one for the other in a built condition
        /// moves that OR branch from one column to the other.
        /// </summary>
        public const string ExchangeFilterTo = " OR TradingSymbol LIKE '";
        /// <summary>
        /// UnionSearchEnd groups the two passes by TokenSeg, so a scrip found by both appears once.
        /// It then puts the shortest token first and the best Rank next: NSE|22 (length 6) comes
        /// before NSE|2885 (length 8) whatever their ranks.
        /// </summary>
        public const string UnionSearchEnd = ") GROUP BY TokenSeg ORDER BY min(TokenLen), min(Rank)";
        /// <summary>
        /// UnionSearchStart + pass1 + UnionSearchMiddle + pass2 + UnionSearchEnd makes the whole
        /// statement. The parenthesis opened here is the one UnionSearchEnd closes.
        /// </summary>
        public const string UnionSearchStart = "SELECT TokenSeg FROM (";
        public const string UnionSearchMiddle = " UNION ALL ";
        public const string ScripSearchAll_OrderBy = " ORDER BY Rank";
        /// <summary>
        /// ScripSearchAllWhere, like ScripSearchWhere, ends right after WHERE.
        /// ScripDBFields.NoFilter can stand there when no condition is wanted: ScripSearchAllWhere
        /// + NoFilter + ScripSearchAll_OrderBy gives "SELECT TokenSeg FROM Scrips WHERE 1 = 1 ORDER
        /// BY Rank", every scrip by rank.
        /// </summary>
        public const string ScripSearchAllWhere = "SELECT TokenSeg FROM Scrips WHERE ";
        public const string SymbolSearch = "(SymbolName LIKE '";
        /// <summary>
        /// SymbolSearch + "ab" + OrTokenLike + "ab" + GroupClose gives "(SymbolName LIKE 'ab%' OR
        /// TokenSeg LIKE '%|ab%')". This single group finds a scrip by the start of its symbol or
        /// by the start of its token.
        /// </summary>
        public const string OrTokenLike = "%' OR TokenSeg LIKE '%|";
        // ExchangeSearch is worked out from Exchange; StrikePrice holds the strike as InsertScrip
        // formats it, ExpDate the expiry as yyyy-MM-dd (so it sorts), LogicalSym
        // "option type|instrument|strike|expiry".
        public const string SegmentCreate = "CREATE TABLE IF NOT EXISTS Scrips (TokenSeg TEXT PRIMARY KEY, Exchange TEXT, SymbolName TEXT, UniqueKey TEXT, TradingSymbol TEXT, CompanyName TEXT, Isin TEXT, MktInd INTEGER, OptionType TEXT, Instrument TEXT, StrikePrice TEXT, ExpiryDate TEXT, Rank INTEGER, UndTokenSeg TEXT, ExpDate TEXT, LogicalSym TEXT, ExchangeSearch TEXT GENERATED ALWAYS AS (Exchange || '&'))";
        public const string SymbolSearchOrderBy = " ORDER BY Rank, SymbolName";
        /// <summary>
        /// TokenSearchOrderBy closes the quoted value and adds COLLATE NOCASE to that comparison,
        /// so "nse|2885" matches NSE|2885. The rows then come by Rank, with TokenSeg breaking ties.
        /// </summary>
        public const string TokenSearchOrderBy = "' COLLATE NOCASE ORDER BY Rank, TokenSeg";
        // Rebuilding the indexes inserts every scrip again: a row of the same TokenSeg is replaced.
        public const string ScripInsert = "INSERT OR REPLACE INTO Scrips (TokenSeg, Exchange, SymbolName, UniqueKey, TradingSymbol, CompanyName, Isin, MktInd, OptionType, Instrument, StrikePrice, ExpiryDate, Rank, UndTokenSeg, ExpDate, LogicalSym) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        public const string InstrumentSearch = "(Instrument LIKE '";
        public const string InstrumentSearchOrderBy = " ORDER BY Rank";
        /// <summary>
        /// ScripSearchNotBlank skips rows with a blank TokenSeg and ends with " AND ". A condition
        /// must follow before the statement is complete.
        /// </summary>
        public const string ScripSearchNotBlank = "SELECT TokenSeg FROM Scrips WHERE TokenSeg <> '' AND ";
        // GetScrips passes the token as "NSE&|2885" within a segment (the segment filter's value, '|', the token).
        public const string TargetLikeMiddle = "%' OR replace(TokenSeg, '|', '&|') LIKE '%";
        /// <summary>
        /// OrKeyLike closes the previous pattern and starts a match anywhere in LogicalSym. With
        /// the word CE, closed by GroupClose, the branch reads "%' OR LogicalSym LIKE '%CE%')", so
        /// a scrip is found by any part of its option type, instrument, strike or expiry.
        /// </summary>
        public const string OrKeyLike = "%' OR LogicalSym LIKE '%";
        public const string TargetLikeStart = "(TradingSymbol LIKE '";
        /// <summary>
        /// ScripSearchTokenOrderBy puts shorter tokens first, so an exact token ranks ahead of
        /// longer tokens that start with the same digits. The other search endings order by Rank
        /// and then by trading symbol or symbol name.
        /// </summary>
        public const string ScripSearchTokenOrderBy = " ORDER BY length(TokenSeg), Rank";
        public const string ScripSearchTargetOrderBy = " ORDER BY Rank, TradingSymbol";
        public const string TradingSymbolLikeStart = "(TradingSymbol LIKE '";
        public const string TradingSymbolOrderBy = " ORDER BY TradingSymbol";
        /// <summary>
        /// ExpirySearchStart + "NFO" + ExpirySearchSymbol + "ABC" + ExpirySearchEnd lists a
        /// symbol's contracts by ExpDate and then by numeric strike. The CAST puts 95.00 before
        /// 100.00, an order that text sorting would reverse.
        /// </summary>
        public const string ExpirySearchEnd = "' ORDER BY ExpDate, CAST(StrikePrice AS REAL)";
        public const string ExpirySearchStart = "SELECT TokenSeg FROM Scrips WHERE Exchange = '";
        public const string ExpirySearchSymbol = "' AND SymbolName = '";
        /// <summary>
        /// TokenMatchOrderBy closes the pattern and its group and then orders the rows. NSE|22
        /// comes before NSE|2200 because its token is shorter, even when NSE|2200 has the better
        /// Rank.
        /// </summary>
        public const string TokenMatchOrderBy = "%') ORDER BY length(TokenSeg), Rank";
        public const string KeySearchOrderBy = "' ORDER BY Rank";
        public const string ExpiriesSelect = "SELECT DISTINCT ExpiryDate FROM Scrips WHERE Exchange = " + ScripDBFields.ParamExchange + " AND SymbolName = " + ScripDBFields.ParamSymbol + " AND Instrument = " + ScripDBFields.ParamInstrument;
        public const string OptionTypeParamFilter = " AND OptionType = " + ScripDBFields.ParamOptionType;
        /// <summary>
        /// ExpiriesEnd drops rows with no expiry, such as cash scrips. It sorts by ExpDate, whose
        /// yyyy-MM-dd form sorts as text in date order.
        /// </summary>
        public const string ExpiriesEnd = " AND ExpiryDate <> '' ORDER BY ExpDate";
        public const string StrikesSelect = "SELECT StrikePrice, TokenSeg FROM Scrips WHERE Exchange = " + ScripDBFields.ParamExchange + " AND SymbolName = " + ScripDBFields.ParamSymbol + " AND Instrument = " + ScripDBFields.ParamInstrument + " AND ExpiryDate = " + ScripDBFields.ParamExpiry + " AND OptionType = " + ScripDBFields.ParamOptionType + " ORDER BY CAST(StrikePrice AS REAL)";
        /// <summary>
        /// OptionTypesSelect lists each option type of a symbol once. OptionTypeParamFilter and
        /// ExpiryParamFilter add further bound conditions; neither carries an ORDER BY, so they may
        /// follow in either order.
        /// </summary>
        public const string OptionTypesSelect = "SELECT DISTINCT OptionType FROM Scrips WHERE Exchange = " + ScripDBFields.ParamExchange + " AND SymbolName = " + ScripDBFields.ParamSymbol + " AND Instrument = " + ScripDBFields.ParamInstrument;
        public const string ExpiryParamFilter = " AND ExpiryDate = " + ScripDBFields.ParamExpiry;
        public const string StrikeParamFilter = " AND CAST(StrikePrice AS REAL) = " + ScripDBFields.ParamStrike;
        /// <summary>
        /// SymbolsSelect + "NSE" + SymbolsEnd lists each symbol of an exchange once, sorted by
        /// name.
        /// </summary>
        public const string SymbolsSelect = "SELECT DISTINCT SymbolName FROM Scrips WHERE Exchange = '";
        public const string SymbolsEnd = "' ORDER BY SymbolName";
        // One row a strike (the call and the put share it), futures left out.
        public const string StrikeListSelect = "SELECT StrikePrice, min(TokenSeg) AS TokenSeg FROM Scrips";
        public const string ExpiryEquals = "' AND ExpiryDate = '";
        /// <summary>
        /// StrikeListOrderBy keeps strikes above zero. SQLite's CAST of text that starts with no
        /// number gives 0, so such rows drop out along with the zero strikes. GROUP BY StrikePrice
        /// folds the call and the put of 100.00 into one row, and min(TokenSeg) keeps whichever
        /// token sorts first as text.
        /// </summary>
        public const string StrikeListOrderBy = " AND CAST(StrikePrice AS REAL) > 0 GROUP BY StrikePrice ORDER BY CAST(StrikePrice AS REAL)";
        /// <summary>
        /// GetIndexItems returns the tokens of scrips whose instrument is exactly INDEX, under the
        /// column name IndexTokenSeg. SQLite's = comparison is case-sensitive, so an instrument
        /// spelt "index" is left out.
        /// </summary>
        public const string GetIndexItems = "SELECT TokenSeg AS " + ScripDBFields.IndexTokenSeg + " FROM Scrips WHERE Instrument = 'INDEX' ORDER BY SymbolName";
        // The exchanges that list options.
        public const string GetExchsItems = "SELECT DISTINCT Exchange AS " + ScripDBFields.IndexTokenSeg + " FROM Scrips WHERE Instrument LIKE 'OPT%' ORDER BY Exchange";
        public const string RankedSymbol = " AND SymbolName = '";
        /// <summary>
        /// ScripsearchSymbolRanked names its column RankedTokenSeg, the ScripDBFields alias, so the
        /// reader must ask for that name instead of TokenSeg. RankedSymbol, ExpiryFilter and
        /// InstrumentFilter narrow it, and MatchEnd sorts by Rank and closes a parenthesis.
        /// </summary>
        public const string ScripsearchSymbolRanked = "SELECT TokenSeg AS " + ScripDBFields.RankedTokenSeg + " FROM Scrips WHERE ";
        public const string ExpiryFilter = "' AND ExpiryDate = '";
        public const string InstrumentFilter = "' AND Instrument = '";
        public const string MatchEnd = " ORDER BY Rank)";
        /// <summary>
        /// ScripByExchangeSymbol is a string.Format pattern. With "NSE" and "ABC" it gives the
        /// best-ranked scrip of symbol ABC on NSE that is not an option. The pattern has no other
        /// braces, so Format reads only {0} and {1}.
        /// </summary>
        public const string ScripByExchangeSymbol = "SELECT TokenSeg FROM Scrips WHERE Exchange = '{0}' AND SymbolName = '{1}' AND Instrument NOT LIKE 'OPT%' ORDER BY Rank LIMIT 1";
        /// <summary>
        /// ScripByTokenSeg with "NSE|2885" returns that token when the row exists and no row
        /// otherwise.
        /// </summary>
        public const string ScripByTokenSeg = "SELECT TokenSeg FROM Scrips WHERE TokenSeg = '{0}'";
        public const string MarketScripLimit = " ORDER BY Rank LIMIT 1";
    }

    // Named by UFT_Invoker.cs.
    internal static class UI_Languages
    {
        /// <summary>
        /// OPT_TYPE_NA is "NA", the same text as Static.NotApplicableText, so an option type that
        /// does not apply compares equal through either.
        /// </summary>
        public const string OPT_TYPE_NA = "NA";
        public const string Err_Invalid_Not_Tradable_Instrument = "#UI_Languages.Err_Invalid_Not_Tradable_Instrument";
        public const string WARNING = "#UI_Languages.WARNING";
        public const string Err_Invalid_Instrument = "#UI_Languages.Err_Invalid_Instrument";
        public const string Err_Option_Not_Allowed = "#UI_Languages.Err_Option_Not_Allowed";
        /// <summary>
        /// UI_VWAP, INS_OFS, INDICES, INS_BKTIC and EXCH_BL hold plain texts, so they can be
        /// compared with values from elsewhere. The '#' members of this class are only shown.
        /// </summary>
        public const string UI_VWAP = "VWAP";
        public const string Err_Select_Scrip = "#UI_Languages.Err_Select_Scrip";
        public const string INS_OFS = "OFS";
        /// <summary>
        /// OFS_SCRIP_INFO and the *SrlID members hold their own names through nameof. Used as keys,
        /// their values change with a rename.
        /// </summary>
        public const string OFS_SCRIP_INFO = nameof(OFS_SCRIP_INFO);
        public const string UI_Charts = "#UI_Languages.UI_Charts";
        public const string ARROW_SMBOL = "#UI_Languages.ARROW_SMBOL";
        public const string DockWinSrlID = nameof(DockWinSrlID);
        public const string Err_Invalid_Target_Name = "#UI_Languages.Err_Invalid_Target_Name";
        public const string INDICES = "INDICES";
        public const string POS_MTOM = "#UI_Languages.POS_MTOM";
        public const string LimitsSrlID = nameof(LimitsSrlID);
        public const string GridSrlID = nameof(GridSrlID);
        public const string SummarySrlID = nameof(SummarySrlID);
        public const string WEB_SITE = "#UI_Languages.WEB_SITE";
        public const string GreekNeutraliserLstSrlID = nameof(GreekNeutraliserLstSrlID);
        public const string GreekNeutralizerViewSrlID = nameof(GreekNeutralizerViewSrlID);
        public const string MW_PREDEFINED = nameof(MW_PREDEFINED);
        public const string MW_USERDEFINED = nameof(MW_USERDEFINED);
        public const string MWDockSrlID = nameof(MWDockSrlID);
        public const string ViewSrlID = nameof(ViewSrlID);
        public const string Comma = "#UI_Languages.Comma";
        public const string SPOT_RATES = nameof(SPOT_RATES);
        public const string Min_Max_H_Strangle = "#UI_Languages.Min_Max_H_Strangle";
        public const string Min_Max_Strangle = "#UI_Languages.Min_Max_Strangle";
        public const string Min_Max_V_Strangle = "#UI_Languages.Min_Max_V_Strangle";
        /// <summary>
        /// The log font defaults are texts. "12" must be parsed to a number before use, and "Segoe
        /// UI" is a family name that WPF's FontFamily accepts as it stands.
        /// </summary>
        public const string DEFAULT_LOG_FONT_SIZE = "12";
        public const string DEFAULT_LOG_FONT_FAMILY = "Segoe UI";
        public const string ERROR_INSUFFICIENT_PRIVILEGE_EXTENDED = "#UI_Languages.ERROR_INSUFFICIENT_PRIVILEGE_EXTENDED";
        public const string INS_BKTIC = "BKTIC";
        /// <summary>
        /// ZERO is the text "0", like Res.DefaultZero.
        /// </summary>
        public const string ZERO = "0";
        public const string ERROR = "#UI_Languages.ERROR";
        public const string Err_Exch_Not_Supported = "#UI_Languages.Err_Exch_Not_Supported";
        public const string EXCH_BL = "BL";
        /// <summary>
        /// UI_CHARTS is a fixed caption shown as it stands, unlike UI_Charts above, which is a '#'
        /// text. C# tells the two apart by the case of their names alone, so they are separate
        /// members with separate values.
        /// </summary>
        public const string UI_CHARTS = "NorenChart 价格图表";
        public const string Err_Invalid_UniqueKey = "#UI_Languages.Err_Invalid_UniqueKey";
        public const string Err_Option_Not_Supported = "#UI_Languages.Err_Option_Not_Supported";
    }

    // Named by BasketAcceptItemData.cs, NSLBGridData.cs, NSLBReportWindowViewModel.cs.
    internal static class j
    {
        /// <summary>
        /// j's members hold the names of basket, line, sub-line and fill properties, from
        /// PBPovPerc1 to RequestNumber. Each works only while it equals the name of its property
        /// exactly. Several equal members of other classes, as bad equals SDG.bad.
        /// </summary>
        public const string bth = "PBPovPerc1";
        public const string btd = "PBFromPrice2";
        public const string btl = "PBToPrice2";
        public const string bti = "PBPovPerc2";
        public const string bte = "PBFromPrice3";
        public const string btm = "PBToPrice3";
        public const string btj = "PBPovPerc3";
        public const string bby = "ExposurePrice";
        public const string bli = "MktType";
        public const string bgm = "IsIS";
        public const string bha = "IsPOv";
        public const string bhk = "IsTrident";
        public const string bhm = "IsTwapMin";
        public const string bhl = "IsTWap";
        public const string bez = "IndexName";
        public const string bky = "MaxPovPrice";
        public const string bsw = "PausePrice";
        public const string bfa = "IndexPrice";
        public const string bku = "MaxOrdValue";
        public const string cdq = "SoftRejectionReason";
        public const string bdh = "GrabInd";
        public const string cmr = "UserId";
        public const string ckm = "TridentLevel";
        public const string bsy = "PauseQtyOffset";
        public const string bsz = "PauseQtyOffsetPerc";
        public const string bvr = "PovPrice1";
        public const string bvs = "PovPrice2";
        public const string bvt = "PovPrice3";
        public const string bvl = "PovPerc1";
        public const string bvm = "PovPerc2";
        public const string bvn = "PovPerc3";
        public const string bfw = "IsBatchAlgo";
        public const string bhb = "IsPriceSpread";
        public const string bvk = "PovPerc";
        /// <summary>
        /// bdc holds "GetItDonePricePartcPerc", while bdb further down holds "Getitdoneprice2",
        /// lowercase after the G. Each must keep the exact case of its own property.
        /// </summary>
        public const string bdc = "GetItDonePricePartcPerc";
        public const string bkv = "MaxPov";
        public const string bld = "MinPov";
        public const string bxh = "PriceChangePerc";
        public const string bln = "ModifyPartcPerc";
        public const string blo = "ModifyPartcPerc2";
        public const string bxi = "PriceChangePerc2";
        public const string bpy = "OffsetPerc";
        public const string afd = "ArrivalPricePerc";
        public const string bkx = "MaxPovPerc2";
        public const string bkw = "MaxPovPerc";
        public const string ayk = "DiscQtyPerc";
        public const string cin = "ThresholdPerc";
        public const string aeh = "AlgoData";
        public const string ajc = "BasketOrdId";
        public const string aix = "BasketInitiatorId";
        public const string ajd = "BasketOwnerId";
        public const string bad = "Exchange";
        public const string ckh = "TrdSym";
        /// <summary>
        /// acj holds "AccountId", while acl further down holds "AcctId" and acn holds "AcctName".
        /// These are different properties, so a grid column keyed by one is not found under
        /// another.
        /// </summary>
        public const string acj = "AccountId";
        public const string acn = "AcctName";
        public const string ckc = "TransType";
        public const string bxs = "PriceType";
        public const string byn = "QtyToFill";
        public const string bxr = "PriceToFill";
        public const string cgu = "SubLineOrdId";
        public const string bin = "LineOrdId";
        /// <summary>
        /// bip holds "lineOwnerUser" with a lowercase l, unlike cgv's "SubLineOwner". The case is
        /// part of the name.
        /// </summary>
        public const string bip = "lineOwnerUser";
        public const string cgv = "SubLineOwner";
        public const string aji = "BasketStatus";
        public const string bis = "LineStatus";
        public const string cgy = "SubLineStatus";
        public const string bau = "ExecMode";
        public const string bry = "OrdSrc";
        public const string aiz = "BasketLogic";
        public const string cdo = "SoftLimitPrice";
        public const string bov = "NorenTimeStamp";
        public const string bor = "NorenNSec";
        public const string avw = "CustFirm";
        public const string cae = "Remarks";
        public const string atl = "CheckState";
        public const string bqh = "oMode";
        public const string cdl = "sMode";
        public const string cbx = "ScripInfo";
        public const string bgw = "IsOnlyBasketOrder";
        public const string biu = "lMsg";
        public const string cla = "UIBasketOrdId";
        public const string aep = "AlgoName";
        public const string aej = "algoexec";
        public const string aeu = "AlgoVariant";
        public const string azp = "EndTime";
        public const string cfb = "StartTime";
        public const string ckn = "TriggerPrice";
        public const string aiw = "BasePrice";
        /// <summary>
        /// bda is the only '#' text among j's members, so unlike its neighbours it names no
        /// property.
        /// </summary>
        public const string bda = "#j.bda";
        public const string bdb = "Getitdoneprice2";
        public const string bxp = "PriceSpread";
        public const string btc = "PBFromPrice1";
        public const string btk = "PBToPrice1";
        public const string cir = "Title";
        public const string cmn = "URI";
        public const string bgo = "isMand";
        public const string aju = "bHide";
        public const string cfd = "Status";
        public const string acl = "AcctId";
        public const string arh = "BrokerId";
        public const string chb = "SymbolName";
        public const string bbe = "ExpiryDate";
        public const string bfg = "InstrumentName";
        public const string cjw = "TradingSymbol";
        public const string bcg = "FillId";
        public const string bci = "FillQty";
        public const string bch = "FillPrice";
        public const string ccv = "SetlmntType";
        public const string ccu = "SetlmntNum";
        public const string bzx = "Region";
        /// <summary>
        /// bnf holds "mwItem", the same text as str.mwitem and the name inside Prop.mwItem.
        /// </summary>
        public const string bnf = "mwItem";
        public const string bak = "ExchSeg";
        public const string bxy = "Product";
        public const string q = "cmdBtnAll";
        public const string cez = "InvestorViewDisabled";
        public const string cdz = "minWidth";
        public const string cef = "sliderWidth";
        public const string ah = "CurrentEntityType";
        public const string bho = "SelectedBlockItem";
        public const string cdw = "ReportList";
        public const string bfr = "bRefreshAll";
        public const string me = "RequestNumber";
    }

    // Named by OptionStraddleViewModel.cs, LoginPanel.xaml.cs, LoginExtAuth.xaml.cs.
    internal static partial class AppConstants
    {
        /// <summary>
        /// ClientEUI, LOGINREQ and the other nameof members hold their own names. As request and
        /// tag texts, they change with a rename.
        /// </summary>
        public const string ClientEUI = nameof(ClientEUI);
        public const string LOGINREQ = nameof(LOGINREQ);
        public const string LOGIN_CHECK_REQ = nameof(LOGIN_CHECK_REQ);
        public const string NODIS = nameof(NODIS);
        public const string DIS = nameof(DIS);
        public const string GTITLE = "#AppConstants.GTITLE";
        public const string LOAD_DCMR = "#AppConstants.LOAD_DCMR";
        public const string NO_LOAD_DCMR = "#AppConstants.NO_LOAD_DCMR";
        /// <summary>
        /// SEPARATOR is "|", like Res.Pipe.
        /// </summary>
        public const string SEPARATOR = "|";
        public const string HANDSHAKE_TAG = nameof(HANDSHAKE_TAG);
        public const string ew = nameof(ew);
        public const string dt = nameof(dt);
        /// <summary>
        /// jq and ka take UFTConstants.CE and PE, as CALVERIXConstants.OPT_CE and OPT_PE and
        /// MasterPosTexts.cTypCE and cTypPE do.
        /// </summary>
        public const string jq = global::SyvaDex.UFTConstants.CE;
        public const string ka = global::SyvaDex.UFTConstants.PE;
        public const string wr = "0";
        public const string jv = MilaBex.NorenConstants.PriceTypeMarket;
        public const string cs = MilaBex.NorenConstants.OrderDurationDAY;
        public const string wl = MilaBex.NorenConstants.UsrOrdSourceTypes.UFT_Trader;
        public const string e = MilaBex.NorenConstants.OrderActionTypeBuy;
        public const string g = MilaBex.NorenConstants.OrderActionTypeSell;
        /// <summary>
        /// bj "C" and br "P" are the customer-firm codes that OrderCustFirm.Client and Proprietary
        /// are set from, so those two equal "C" and "P".
        /// </summary>
        public const string bj = "C";
        /// <summary>
        /// bo, jr and kx hold "bo", "jr" and "kx". CliPcode.ALL, NRI and PRO are set from them, so
        /// the pcode choice compares and sends these texts.
        /// </summary>
        public const string bo = nameof(bo);
        public const string jr = nameof(jr);
        public const string kx = nameof(kx);
        public const string br = "P";
        public const string ws = MilaBex.NorenConstants.ON_BUY;
        public const string k_ = MilaBex.NorenConstants.ON_SELL;
        public const string bn = nameof(bn);
        public const string f = nameof(f);
        public const string k = nameof(k);
        public const string we = "#AppConstants.we";
        public const string x = "#AppConstants.x";
        public const string z = "#AppConstants.z";
        /// <summary>
        /// f8, v4 and wb are the library's BSX_Cash, BSX_FNO and NFO_DerExch_GRP1, as
        /// ExchangeSegmentis.BSE, BFO and NFO are.
        /// </summary>
        public const string f8 = MilaBex.Constants.BSX_Cash;
        public const string v4 = MilaBex.Constants.BSX_FNO;
        public const string wb = MilaBex.Constants.NFO_DerExch_GRP1;
        public const string wn = "#AppConstants.wn";
        public const string jz = "#AppConstants.jz";
        public const string aha = "#AppConstants.aha";
        public const string ea = "#AppConstants.ea";
        public const string dv = "#AppConstants.dv";
        public const string du = "#AppConstants.du";
        public const string be = "#AppConstants.be";
        public const string o3 = "#AppConstants.o3";
        public const string op = "#AppConstants.op";
        public const string oh = "#AppConstants.oh";
        public const string en = "#AppConstants.en";
        public const string ek = "#AppConstants.ek";
        public const string ku = "#AppConstants.ku";
        public const string mk = "#AppConstants.mk";
        public const string nb = "#AppConstants.nb";
    }

    // Named by ScripRolloverWin.xaml.cs: the message boxes' caption and line break, and the feed types
    // (exchanges) whose scrips roll over in their own way: a spread swaps its CE/PE leg tag, an event is
    // not rolled. No exchange of this build has either name.
    internal static partial class AppConstants
    {
        /// <summary>
        /// AppTitle is a property, not a constant. Each read asks UFTConfig.AppTitle again, so a
        /// title changed there is seen at the next read. It cannot be used where C# requires a
        /// constant, such as a case label or an attribute argument.
        /// </summary>
        public static string AppTitle => UFTConfig.AppTitle;
        /// <summary>
        /// NewLine is Literal.NewLine, so it is always "\r\n", whatever Environment.NewLine is.
        /// </summary>
        public const string NewLine = Literal.NewLine;
        /// <summary>
        /// SpreadFeedType is NorenConstants.Spread, like Price_Type.SPD; EventsFeedType is the
        /// plain literal "EVENTS".
        /// </summary>
        public const string SpreadFeedType = MilaBex.NorenConstants.Spread;
        public const string EventsFeedType = "EVENTS";
    }

    // Named by ScripGroupViewModel.Methods.cs, ScripGroupViewModel.OnResponseHandle.cs, ScripGroupViewModel.Properties.cs.
    internal static class Static
    {
        public const string AlertTitleText = "#Static.AlertTitleText";
        public const string SelectProfileText = "#Static.SelectProfileText";
        public const string InputGroupNameText = "#Static.InputGroupNameText";
        public const string ProfileAlreadyExistsText = "#Static.ProfileAlreadyExistsText";
        public const string InvalidTrdSymText = "#Static.InvalidTrdSymText";
        /// <summary>
        /// AllText is ExchProd_Data.ALL, the value StorePropConstants.All also takes, so an "all"
        /// choice compares equal through either class.
        /// </summary>
        public const string AllText = global::SyvaDex.ExchProd_Data.ALL;
        public const string NotApplicableText = "NA";
        public const string UpdateProfileText = "#Static.UpdateProfileText";
        public const string EmptyProfileText = "#Static.EmptyProfileText";
        /// <summary>
        /// EmptyZeroText is the text "0"; NotApplicableText above is "NA", like
        /// UI_Languages.OPT_TYPE_NA.
        /// </summary>
        public const string EmptyZeroText = "0";
        public const string SelectExchText = "#Static.SelectExchText";
        public const string SelectInstrText = "#Static.SelectInstrText";
        public const string SelectSymbolText = "#Static.SelectSymbolText";
        public const string SelectOpTypeText = "#Static.SelectOpTypeText";
        public const string SelectStrikeText = "#Static.SelectStrikeText";
        public const string SelectExpiryText = "#Static.SelectExpiryText";
        public const string InvalidPosLmtText = "#Static.InvalidPosLmtText";
        public const string InvalidGrossExpText = "#Static.InvalidGrossExpText";
        public const string InvalidBuyExpText = "#Static.InvalidBuyExpText";
        public const string AppliedText = "#Static.AppliedText";
        public const string NotAppliedText = "#Static.NotAppliedText";
        public const string TempColonText = "#Static.TempColonText";
        public const string RightBracketText = "#Static.RightBracketText";
        public const string LeftBracketText = "#Static.LeftBracketText";
        public const string DotText = "#Static.DotText";
        public const string NewColonText = "#Static.NewColonText";
        public const string InfoTitleText = "#Static.InfoTitleText";
        public const string ProfileUpdatedText = "#Static.ProfileUpdatedText";
        public const string RecievedApiMsg = "#Static.RecievedApiMsg";
        public const string CreatedProfileText = "#Static.CreatedProfileText";
        public const string RecievedProfileText = "#Static.RecievedProfileText";
        public const string CreatedGrpText = "#Static.CreatedGrpText";
        public const string DeletedGrpText = "#Static.DeletedGrpText";
        public const string RecievedGrpsLstText = "#Static.RecievedGrpsLstText";
        public const string ScripGrpRulesLstRecvdText = "#Static.ScripGrpRulesLstRecvdText";
    }

    // Named by OpenLineBookViewModel.cs.
    internal static class AppResources
    {
        public const string HeaderMessage = "#AppResources.HeaderMessage";
        public const string NoLinesForAlgoText = "#AppResources.NoLinesForAlgoText";
        public const string NoRowsAcknowlegded = "#AppResources.NoRowsAcknowlegded";
        public const string MsgAcknowledgedinBlotter = "#AppResources.MsgAcknowledgedinBlotter";
        public const string TooltipContentHdrForLineAcknowledge = "#AppResources.TooltipContentHdrForLineAcknowledge";
        public const string MsgSubLine = "#AppResources.MsgSubLine";
        public const string HeaderInformation = "#AppResources.HeaderInformation";
        public const string MsgManualFillSubline = "#AppResources.MsgManualFillSubline";
        public const string MsgNotAllowedForPendingUnderline = "#AppResources.MsgNotAllowedForPendingUnderline";
        public const string MsgNotAllowedForHoldState = "#AppResources.MsgNotAllowedForHoldState";
        public const string MsgSubLineOrder = "#AppResources.MsgSubLineOrder";
        public const string HeaderConfirmation = "#AppResources.HeaderConfirmation";
        public const string MsgNoPendingOrdersFound = "#AppResources.MsgNoPendingOrdersFound";
        public const string MsgCancelOrderSent = "#AppResources.MsgCancelOrderSent";
        public const string MsgCancelOrderLBC = "#AppResources.MsgCancelOrderLBC";
        public const string NoLinesForReassignText = "#AppResources.NoLinesForReassignText";
        public const string NoValidLinesForReassign = "#AppResources.NoValidLinesForReassign";
        public const string NoUnderlinesForReassignText = "#AppResources.NoUnderlinesForReassignText";
        public const string MsgNoLinesAvilable = "#AppResources.MsgNoLinesAvilable";
        public const string MsgConvertonlyManualAlgoSubLine = "#AppResources.MsgConvertonlyManualAlgoSubLine";
        public const string MsgConvertingManual = "#AppResources.MsgConvertingManual";
        public const string MsgSubLines = "#AppResources.MsgSubLines";
        public const string TitleConvertToMultpileManual = "#AppResources.TitleConvertToMultpileManual";
        public const string MsgOpenModifyAlgoLane = "#AppResources.MsgOpenModifyAlgoLane";
        public const string HeaderModifyAlgoLane = "#AppResources.HeaderModifyAlgoLane";
        public const string MsgModifyManualFillAction = "#AppResources.MsgModifyManualFillAction";
        public const string HeaderManualFillSubline = "#AppResources.HeaderManualFillSubline";
        public const string MsgCancelManualFillAction = "#AppResources.MsgCancelManualFillAction";
        public const string MsgNoRowSelected = "#AppResources.MsgNoRowSelected";
        public const string BrokerMsgBoxWalkInOrdersOwnBy = "#AppResources.BrokerMsgBoxWalkInOrdersOwnBy";
        public const string MsgBasketNotInBlotter = "#AppResources.MsgBasketNotInBlotter";
        public const string MsgErrorHeader = "#AppResources.MsgErrorHeader";
        public const string MsgInvalidOrderforVieworder = "#AppResources.MsgInvalidOrderforVieworder";
        /// <summary>
        /// MsgLineBook and MsgMultiplacementQueryLoad are the only AppResources members that hold
        /// their own names. The rest are '#' texts, shown as they stand.
        /// </summary>
        public const string MsgLineBook = nameof(MsgLineBook);
        public const string msgNoChecboxSelectSingleOne = "#AppResources.msgNoChecboxSelectSingleOne";
        public const string MsgSelectSinglechecboxWorkingLine = "#AppResources.MsgSelectSinglechecboxWorkingLine";
        public const string MsgUncheckChecboxWorkingLine = "#AppResources.MsgUncheckChecboxWorkingLine";
        public const string MsgConfirmHoldLine = "#AppResources.MsgConfirmHoldLine";
        public const string MsgConfirmUnholdLine = "#AppResources.MsgConfirmUnholdLine";
        public const string MsgSeparatorSpace = "#AppResources.MsgSeparatorSpace";
        public const string MsgForceHoldUnholdBlu = "#AppResources.MsgForceHoldUnholdBlu";
        public const string HoldUnholdBluMsgHdr = "#AppResources.HoldUnholdBluMsgHdr";
        public const string MsgOtherUersBlu = "#AppResources.MsgOtherUersBlu";
        public const string MsgNoRowsAvailable = "#AppResources.MsgNoRowsAvailable";
        public const string MsgLinesOnlyModfiyAlgo = "#AppResources.MsgLinesOnlyModfiyAlgo";
        public const string MsgNoLinesSelected = "#AppResources.MsgNoLinesSelected";
        public const string MsgAssignedtouser = "#AppResources.MsgAssignedtouser";
        public const string MsgBasketNoFound = "#AppResources.MsgBasketNoFound";
        public const string MsgMultiplacementQueryLoad = nameof(MsgMultiplacementQueryLoad);
        public const string HeaderModifyManualFill = "#AppResources.HeaderModifyManualFill";
        public const string HeaderCancelManualFill = "#AppResources.HeaderCancelManualFill";
        public const string HeaderCancelUnderLine = "#AppResources.HeaderCancelUnderLine";
    }

    // Named by BluSummaryViewModel.cs.
    internal static class CONST
    {
        public const string BUY = MilaBex.NorenConstants.ON_BUY;
        public const string SELL = MilaBex.NorenConstants.ON_SELL;
        /// <summary>
        /// SYMBOL_EURO holds a character outside ASCII. The source must be saved in an encoding
        /// that keeps it, or the compiled text changes.
        /// </summary>
        public const string SYMBOL_USD = "$";
        public const string SYMBOL_EURO = "€";
        public const string Exch_NSE = MilaBex.NorenConstants.ON_NSE;
        public const string F4 = "F4";
        public const string F2 = "F2";
        /// <summary>
        /// SYMBOL_NOVALUE and SYMBOL_NOEXCH are both "-", the same as DataLiteral.STRING_DASH. A
        /// dash shown for a missing value cannot be told apart from one shown for a missing
        /// exchange.
        /// </summary>
        public const string SYMBOL_NOVALUE = "-";
        public const string SYMBOL_NOEXCH = "-";
        public const string SYMBOL_BUYORDERS = nameof(SYMBOL_BUYORDERS);
        public const string SYMBOL_SELLORDERS = nameof(SYMBOL_SELLORDERS);
        public const string MSG_SCRIPT_NOT_FOUND = "#CONST.MSG_SCRIPT_NOT_FOUND";
        public const string MSG_MULTISCRIP_SELECTED_ERROR = "#CONST.MSG_MULTISCRIP_SELECTED_ERROR";
        public const string PRODUCT_NAME = "#CONST.PRODUCT_NAME";
    }

    // Named by PlacelineProWinVm.cs.
    internal static class PlcConstants
    {
        public const string ANY_EXCHANGE = "ANY";
        public const string BSK_LOGIC_INDEPENDENT = nameof(BSK_LOGIC_INDEPENDENT);
        public const string OrdTypeSL = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
        public const string OrdTypeSLMKT = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        public const string OrdTypeSPL = MilaBex.NorenConstants.Spread;
        /// <summary>
        /// MRKT_PROT_DFLT is the text "50". A caller must parse it, and int.Parse or double.Parse
        /// gives 50.
        /// </summary>
        public const string MRKT_PROT_DFLT = "50";
        /// <summary>
        /// CUST_CODE "C" and CUST_DT_CODE "P" match AppConstants.bj and br, so a customer-firm code
        /// written here compares equal through those.
        /// </summary>
        public const string CUST_CODE = "C";
        public const string MOBILE_ORD_SRC = nameof(MOBILE_ORD_SRC);
        // The exchange whose orders keep the line's side through GetLibTransType, as SpreadBasketOrderViewModel names it.
        public const string EXCHANGE_FOR_TRANS_TYPE = MilaBex.NorenConstants.UFT_EXCHANGE_MCX;
        public const string TRANS_TYPE_BUY = MilaBex.NorenConstants.OrderActionTypeBuy;
        public const string TRANS_TYPE_SELL = MilaBex.NorenConstants.OrderActionTypeSell;
        public const string CUST_OWN_CODE = nameof(CUST_OWN_CODE);
        public const string CUST_WIDE_CODE_PRO = nameof(CUST_WIDE_CODE_PRO);
        public const string CUST_WIDE_CODE = nameof(CUST_WIDE_CODE);
        public const string CUST_DT_CODE = "P";
        public const string OrdTypeMKT = MilaBex.NorenConstants.PriceTypeMarket;
        public const string OrdTypeLMT = MilaBex.NorenConstants.PriceTypeLimit;
        public const string PRICE_EDIT_EXCHANGE = nameof(PRICE_EDIT_EXCHANGE);
        public const string BLK_ORD_LOT_VALIDATE_MSG = "#PlcConstants.BLK_ORD_LOT_VALIDATE_MSG";
        /// <summary>
        /// SEG_DISC_NOT_ALLOWED is UFTConstants.SegNoDiscQty, so it holds whatever text that member
        /// holds.
        /// </summary>
        public const string SEG_DISC_NOT_ALLOWED = global::SyvaDex.UFTConstants.SegNoDiscQty;
        public const string Proced_TO_PLACE_ORDER = "#PlcConstants.Proced_TO_PLACE_ORDER";
    }

    // Named by BluAlertReportVM.cs, UFT_Stores/FillsBookViewModel.cs, BluAlertReportWin.xaml.cs.
    internal static partial class Resource
    {
        /// <summary>
        /// Show_BluAlert and the other nameof members of this part hold their own names.
        /// RoleKey_Txt further down is nameof(BluAlertReportWin), "BluAlertReportWin", so renaming
        /// the window class changes that role key.
        /// </summary>
        public const string Show_BluAlert = nameof(Show_BluAlert);
        public const string Show_ReplaceOI = nameof(Show_ReplaceOI);
        public const string BluAlert_ReqToken = nameof(BluAlert_ReqToken);
        public const string SubscribeRequestOut = "#Resource.SubscribeRequestOut";
        public const string BluAlert = "#Resource.BluAlert";
        public const string NSE_INDICES = nameof(NSE_INDICES);
        public const string NSE = MilaBex.NorenConstants.ON_NSE;
        public const string BSE_INDICES = nameof(BSE_INDICES);
        public const string HIGH_LOW = nameof(HIGH_LOW);
        public const string OPEN_HIGH_LOW = nameof(OPEN_HIGH_LOW);
        public const string INTERVAL = nameof(INTERVAL);
        public const string Minutes = nameof(Minutes);
        public const string SelectOneBaskAleastMsge = "#Resource.SelectOneBaskAleastMsge";
        public const string Error_Txt = "#Resource.Error_Txt";
        public const string Sure_Delete = "#Resource.Sure_Delete";
        public const string OI_Txt = "#Resource.OI_Txt";
        public const string SureToDeleteOI_Question = "#Resource.SureToDeleteOI_Question";
        public const string MsgBox_DeleteOI_Title = "#Resource.MsgBox_DeleteOI_Title";
        public const string ReplacedOIId = "#Resource.ReplacedOIId";
        /// <summary>
        /// BasketOrdId_Txt, LineOrdId_Txt and SubLineOrdId_Txt hold the same names as j.ajc, j.bin
        /// and j.cgu and the ones inside Prop.BasketOrdId and LineOrdId.
        /// </summary>
        public const string BasketOrdId_Txt = "BasketOrdId";
        public const string LineOrdId_Txt = "LineOrdId";
        public const string SubLineOrdId_Txt = "SubLineOrdId";
        public const string BluAlert_InWin = nameof(BluAlert_InWin);
        public const string ClearAllFilter_EmptyString = "";
        public const string RoleKey_Txt = nameof(BluAlertReportWin);
        public const string MultiLot_Up_addMultiplier = "#Resource.MultiLot_Up_addMultiplier";
        public const string Invalid_Data = "#Resource.Invalid_Data";
        public const string Import_Basket_ImportError = "#Resource.Import_Basket_ImportError";
        public const string Empty_Multiplier_Factor = "#Resource.Empty_Multiplier_Factor";
        public const string Please_Select_Records = "#Resource.Please_Select_Records";
        public const string MannualValue_Editable = nameof(MannualValue_Editable);
        public const string MannualValue = nameof(MannualValue);
        public const string MarketValue = nameof(MarketValue);
        public const string MannualValue_Market = nameof(MannualValue_Market);
        public const string Account = nameof(Account);
    }

    // Named by BlockBasketOrderViewModel.cs.
    internal static class Literal
    {
        public const string BlankTxt = "";
        public const string PriceType1 = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
        public const string PriceType2 = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        public const string PriceType3 = MilaBex.NorenConstants.PriceTypeMarket;
        public const string Modify = nameof(Modify);
        public const string FUT = MilaBex.NorenConstants.Spread;
        public const string CP = nameof(CP);
        public const string PI = nameof(PI);
        public const string PM = nameof(PM);
        public const string TransTypeBuy = MilaBex.NorenConstants.ON_BUY;
        public const string PRO = nameof(PRO);
        /// <summary>
        /// Comma is a real ",", unlike UI_Languages.Comma, which is a '#' text.
        /// </summary>
        public const string Comma = ",";
        /// <summary>
        /// NewLine is always CR LF, whichever newline the platform uses; AppConstants.NewLine is
        /// set from it.
        /// </summary>
        public const string NewLine = "\r\n";
        public const string ExpiryPrefix = "'";
        public const string TransTypeOptBuy = nameof(TransTypeOptBuy);
        public const string TransTypeSpreadBuy = nameof(TransTypeSpreadBuy);
        public const string TransTypeSell = MilaBex.NorenConstants.ON_SELL;
        /// <summary>
        /// Duration and PriceType are nested classes, so callers write Literal.Duration.Gtd ("GTD")
        /// and Literal.PriceType.Market. The latter holds the library's market price type, as
        /// PriceType3 does.
        /// </summary>
        internal static class Duration
        {
            public const string Gtd = "GTD";
        }
        internal static class PriceType
        {
            public const string Market = MilaBex.NorenConstants.PriceTypeMarket;
        }
    }

    // Named by SnapQuoteViewModel.cs.
    internal static class DataLiteral
    {
        public const string STRING_DASH = "-";
        public const string STRING_OPEN = "#DataLiteral.STRING_OPEN";
        public const string STRING_CLOSE = "#DataLiteral.STRING_CLOSE";
        public const string SPACE_CONCAT_HYPHEN_CONCAT_SPACE = "#DataLiteral.SPACE_CONCAT_HYPHEN_CONCAT_SPACE";
        public const string UNDEFINED_TEXT_5 = "#DataLiteral.UNDEFINED_TEXT_5";
        public const string ZERO_TEXT_1 = "#DataLiteral.ZERO_TEXT_1";
        public const string SQ_HEADER_CLOSE = "#DataLiteral.SQ_HEADER_CLOSE";
        public const string SQ_HEADER_OPEN = "#DataLiteral.SQ_HEADER_OPEN";
        public const string K_COLOR = nameof(K_COLOR);
        /// <summary>
        /// COLON, FMT_DECIMAL_PREFIX and FMT_DECIMAL_SUFFIX come from the library, so texts built
        /// with them follow the library's formats.
        /// </summary>
        public const string COLON = MilaBex.NorenConstants.COLON;
        public const string SNAPQUOTE_COMPACTMODE_SCRIPSEARCH = nameof(SNAPQUOTE_COMPACTMODE_SCRIPSEARCH);
        public const string STRING_PIPE = "|";
        public const string FMT_DECIMAL_PREFIX = MilaBex.NorenConstants._NumericPoints;
        public const string FMT_DECIMAL_SUFFIX = MilaBex.NorenConstants._FixedPoint;
        /// <summary>
        /// CMD_SQ_SETTINGS and the other CMD_ members hold their own names.
        /// UFT_Stores.WinViewNames.AlertView is set from CMD_SCRIP_ALERT, so both read
        /// "CMD_SCRIP_ALERT" and change together.
        /// </summary>
        public const string CMD_SQ_SETTINGS = nameof(CMD_SQ_SETTINGS);
        public const string CMD_INVOKE_20DEPTH = nameof(CMD_INVOKE_20DEPTH);
        public const string CMD_SCRIP_ALERT = nameof(CMD_SCRIP_ALERT);
        public const string CMD_OPEN_SNAPQUOTE = nameof(CMD_OPEN_SNAPQUOTE);
        public const string K_SQ_COLOR = nameof(K_SQ_COLOR);
        public const string SNAPQUOTE_COMPACTMODE = nameof(SNAPQUOTE_COMPACTMODE);
        public const string BLANK_STRING = "";
        public const string SQ_INDSETL_FROM_UND = nameof(SQ_INDSETL_FROM_UND);
        public const string QTControl_SnapQuoteCnt_1_ = nameof(QTControl_SnapQuoteCnt_1_);
        /// <summary>
        /// STRING_NSE and STRING_BSE are the library's ON_NSE and ON_BSE.
        /// </summary>
        public const string STRING_NSE = MilaBex.NorenConstants.ON_NSE;
        public const string STRING_BSE = MilaBex.NorenConstants.ON_BSE;
    }

    // Named by ETypesViewer.xaml.cs, EULAWin.xaml.cs.
    internal static class TextHelper
    {
        /// <summary>
        /// m_Symbol, m_Exch and the other m_ members hold their own names through nameof.
        /// </summary>
        public const string m_Symbol = nameof(m_Symbol);
        public const string m_Empty = "";
        public const string m_Exch = nameof(m_Exch);
        public const string m_AssetClass = nameof(m_AssetClass);
        public const string m_Cust = nameof(m_Cust);
        public const string m_Prods = nameof(m_Prods);
        public const string m_SAdminAccess = nameof(m_SAdminAccess);
        public const string TermsofUseAccepted = "#TextHelper.TermsofUseAccepted";
        public const string ChkTermsToCont = "#TextHelper.ChkTermsToCont";
        public const string BtnAgreeTxt = "#TextHelper.BtnAgreeTxt";
        public const string ChkTermsToExit = "#TextHelper.ChkTermsToExit";
        public const string BtnExitTxt = "#TextHelper.BtnExitTxt";
        // Named by EdisRepoVModel.cs: the exchanges of the eDIS report (settings keys) and the segments each reports.
        public const string StrNse = "NSE";
        public const string StrBse = "BSE";
        public const string StrNseFut = "NSE FUT";
        /// <summary>
        /// These texts are comma lists. "NSE CM,NSE EQ" split on ',' gives "NSE CM" and "NSE EQ",
        /// each keeping its inner space.
        /// </summary>
        public const string NseCmAndNseEq = "NSE CM,NSE EQ";
        public const string NseCdFut = "NSE CD,NSE FUT";
        public const string BseBseEq = "BSE,BSE EQ";
        public const string EnterMemberId = "#TextHelper.EnterMemberId";
    }

    // Named by ScripsDb.cs.
    internal static class ScripDBFields
    {
        // Columns, aliases and parameter names of the scrip db (see SqlLitedbCommands).
        public const string AsMarketWatchItem = "TokenSeg";
        public const string Token = "@Token";
        public const string UndTokenSeg = "UndTokenSeg";
        // The condition that keeps every scrip.
        public const string NoFilter = "1 = 1";
        /// <summary>
        /// ParamExchange through ParamStrike are written into ExpiriesSelect, StrikesSelect,
        /// OptionTypesSelect and the two parameter filters. Changing one here changes the SQL, and
        /// the bind call must use the same text.
        /// </summary>
        public const string ParamExchange = "@Exchange";
        public const string ParamSymbol = "@Symbol";
        public const string ParamInstrument = "@Instrument";
        public const string ParamOptionType = "@OptionType";
        public const string ParamExpiry = "@Expiry";
        public const string ParamStrike = "@Strike";
        /// <summary>
        /// F2 writes a strike with two decimals: 100 becomes "100.00" and 95.5 becomes "95.50", in
        /// the current culture unless an invariant culture is passed. Stored as text, these strikes
        /// need the CAST in the strike queries to sort as numbers.
        /// </summary>
        public const string DefaultStrikeFormat = "F2";
        public const string StrikePrice = "StrikePrice";
        public const string SymbolName = "SymbolName";
        /// <summary>
        /// yyyy-MM-dd puts the year first with fixed widths, so comparing two such texts character
        /// by character orders them by date.
        /// </summary>
        public const string ExpiryDateFormat = "yyyy-MM-dd";
        /// <summary>
        /// IndexTokenSeg and RankedTokenSeg are column aliases. The reader of GetIndexItems,
        /// GetExchsItems and ScripsearchSymbolRanked must ask for these names, not TokenSeg.
        /// </summary>
        public const string IndexTokenSeg = "IndexTokenSeg";
        public const string RankedTokenSeg = "RankedTokenSeg";
        // An option's market scrip is found by its exchange and symbol, any other by its token.
        public const string InstrumentPrefix = "OPT";
    }

    // Named by TriggerOrderBookViewModel.cs.
    internal static class FormObjects
    {
        /// <summary>
        /// buy and sell are ON_BUY and ON_SELL; the members after them hold their own names through
        /// nameof.
        /// </summary>
        public const string buy = MilaBex.NorenConstants.ON_BUY;
        public const string sell = MilaBex.NorenConstants.ON_SELL;
        public const string BIHHAN_BELL = nameof(BIHHAN_BELL);
        public const string targetPrice = nameof(targetPrice);
        public const string targeT = nameof(targeT);
        public const string coCoNut_mkt = nameof(coCoNut_mkt);
        public const string coCoNuTPrice = nameof(coCoNuTPrice);
        public const string VWAP_TRGS = nameof(VWAP_TRGS);
        public const string UPARROW = nameof(UPARROW);
        public const string ltp = nameof(ltp);
        public const string alert = nameof(alert);
        public const string ltpPercentChng = nameof(ltpPercentChng);
        public const string level = nameof(level);
        public const string level_price = nameof(level_price);
        public const string Gtt_Market_Target_Mtm = nameof(Gtt_Market_Target_Mtm);
        public const string Gtt_Market_StopLoss_Mtm = nameof(Gtt_Market_StopLoss_Mtm);
    }

    // Named by TriggerOrderReportViewModel.cs.
    internal static class AlertType
    {
        /// <summary>
        /// Each AlertType member holds its own name, so QTY_CHG is "QTY_CHG". As alert-type texts
        /// they are compared exactly and change with a rename.
        /// </summary>
        public const string QTY_CHG = nameof(QTY_CHG);
        public const string PNL_EXIT = nameof(PNL_EXIT);
        public const string PROF_TRALS = nameof(PROF_TRALS);
        public const string LOSS_TRAIL = nameof(LOSS_TRAIL);
        public const string LIMT_PRX_TRALS = nameof(LIMT_PRX_TRALS);
        public const string LIMT_PRX_CHG = nameof(LIMT_PRX_CHG);
        public const string MKT_PROT_PERC_CHG = nameof(MKT_PROT_PERC_CHG);
        public const string RPF = nameof(RPF);
        public const string PRC_ABOV = nameof(PRC_ABOV);
        public const string PRC_BELOW = nameof(PRC_BELOW);
        public const string PRC_PER_ABOV = nameof(PRC_PER_ABOV);
        public const string PRC_PER_BELOW = nameof(PRC_PER_BELOW);
        public const string MKT_PROT_PER_ABOV = nameof(MKT_PROT_PER_ABOV);
        public const string MKT_PROT_PER_BELOW = nameof(MKT_PROT_PER_BELOW);
    }

    // Named by CreateMagDefViewModel.cs.
    internal static class DefMessages
    {
        public const string DM_39_DLT_MGT = "#DefMessages.DM_39_DLT_MGT";
        public const string DM_107_MGT_CONST_DELETE = "#DefMessages.DM_107_MGT_CONST_DELETE";
        public const string DM_125_ENTER_UFT_SCRIP_IN_SEARCH = "#DefMessages.DM_125_ENTER_UFT_SCRIP_IN_SEARCH";
        public const string DM_119_WritHereInTotalWeightageBlock = "#DefMessages.DM_119_WritHereInTotalWeightageBlock";
        public const string DM_124_Weightage_Should_Not_Exceed = "#DefMessages.DM_124_Weightage_Should_Not_Exceed";
        public const string DM_35_RSP_RECIVE = "#DefMessages.DM_35_RSP_RECIVE";
        public const string DM_108_MGTADD_SUCC = "#DefMessages.DM_108_MGTADD_SUCC";
        public const string DM_105_DLT_SUCC = "#DefMessages.DM_105_DLT_SUCC";
        public const string DM_113_DLT_MGT_CONFIRM = "#DefMessages.DM_113_DLT_MGT_CONFIRM";
        public const string DM_104_QESTM = "#DefMessages.DM_104_QESTM";
        public const string DM_23_MGT_DEF_MSGBOX = "#DefMessages.DM_23_MGT_DEF_MSGBOX";
        public const string DM_114_ENTER_MGT_NAME = "#DefMessages.DM_114_ENTER_MGT_NAME";
        public const string DM_115_SELECT_MGT_NAME = "#DefMessages.DM_115_SELECT_MGT_NAME";
        public const string DM_112_SELECT_MGT_TYPE = "#DefMessages.DM_112_SELECT_MGT_TYPE";
        public const string DM_25_MGT_DEF_HELP = "#DefMessages.DM_25_MGT_DEF_HELP";
        public const string DM_109_AT_LEAST_ONE_CONS = "#DefMessages.DM_109_AT_LEAST_ONE_CONS";
        public const string DM_120_Weightage_Total_exceeds = "#DefMessages.DM_120_Weightage_Total_exceeds";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal9747
    {
        /// <summary>
        /// Each Rascal9747 method returns a fixed text: '#', the class name, '.' and the method
        /// name. Being methods, they are called with (), and each call returns the same interned
        /// literal, so repeated calls build nothing new.
        /// </summary>
        public static string h7saXJBKdv654119() => "#Rascal9747.h7saXJBKdv654119";
        public static string FsIzytu8WOW91982() => "#Rascal9747.FsIzytu8WOW91982";
        public static string BOPf24rsD5x18402() => "#Rascal9747.BOPf24rsD5x18402";
        public static string aMFqHPgCP4u93006() => "#Rascal9747.aMFqHPgCP4u93006";
        public static string c2NsKj3nNll5159() => "#Rascal9747.c2NsKj3nNll5159";
        public static string hkbrgr3lf3y49145() => "#Rascal9747.hkbrgr3lf3y49145";
        public static string mlYeZp7oIqf73812() => "#Rascal9747.mlYeZp7oIqf73812";
        public static string n1miox9Ubny46789() => "#Rascal9747.n1miox9Ubny46789";
        public static string apAKPuaI5At16878() => "#Rascal9747.apAKPuaI5At16878";
        public static string HQEFvPJihRG24103() => "#Rascal9747.HQEFvPJihRG24103";
        public static string E7UzSo2FfaJ17076() => "#Rascal9747.E7UzSo2FfaJ17076";
        public static string oS0S0owIfop13091() => "#Rascal9747.oS0S0owIfop13091";
        public static string g3QS8GuXujj33329() => "#Rascal9747.g3QS8GuXujj33329";
        public static string qUttEbiQ7xW29984() => "#Rascal9747.qUttEbiQ7xW29984";
        public static string iGPgM87gH2n66309() => "#Rascal9747.iGPgM87gH2n66309";
        public static string AwNJs2CvuNf21561() => "#Rascal9747.AwNJs2CvuNf21561";
        public static string RVqtCTEhRav97148() => "#Rascal9747.RVqtCTEhRav97148";
        public static string VzHm3WZQVkZ61196() => "#Rascal9747.VzHm3WZQVkZ61196";
        public static string mhPjLpf9CCx45332() => "#Rascal9747.mhPjLpf9CCx45332";
    }

    // Named by MLOpenOrdBookViewModel.cs.
    internal static class ResKey
    {
        /// <summary>
        /// Each ResKey member holds its own name, so MSG0019 is "MSG0019".
        /// </summary>
        public const string Sqroff_Not_Allowed = nameof(Sqroff_Not_Allowed);
        public const string MsgID_Order_Book = nameof(MsgID_Order_Book);
        public const string Limit_Change_Rejected = nameof(Limit_Change_Rejected);
        public const string Invalid_Hirarchy_Order_Info = nameof(Invalid_Hirarchy_Order_Info);
        public const string MSG_link_orders = nameof(MSG_link_orders);
        public const string MSG_unlink_orders = nameof(MSG_unlink_orders);
        public const string MSG0019 = nameof(MSG0019);
        public const string MSG_CLOSING_BRACKET = nameof(MSG_CLOSING_BRACKET);
        public const string MsgID_Cancel_Order_Confirmation = nameof(MsgID_Cancel_Order_Confirmation);
        public const string MSG_Cancel_Order_Confirn = nameof(MSG_Cancel_Order_Confirn);
        public const string Invalid_Orders_To_Modify = nameof(Invalid_Orders_To_Modify);
        public const string MSG_ONLYLIMIT = nameof(MSG_ONLYLIMIT);
        public const string MsgID_Accepted_Order = nameof(MsgID_Accepted_Order);
        public const string MSG_REJECT_ORD_CONFIRM = nameof(MSG_REJECT_ORD_CONFIRM);
        public const string MSG_REJECTED_ORDER = nameof(MSG_REJECTED_ORDER);
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_EntryOrderType
    {
        /// <summary>
        /// These four are the library's OrderType values. Protos.UFT_EntryOrderType further down
        /// has three members of the same names with the same values but no Limit, so the class a
        /// caller names decides whether Limit is there.
        /// </summary>
        public const string Market = MilaBex.NorenConstants.OrderType.MARKET;
        public const string StopMarket = MilaBex.NorenConstants.OrderType.SL_MARKET;
        public const string Limit = MilaBex.NorenConstants.OrderType.LIMIT;
        public const string StopLimit = MilaBex.NorenConstants.OrderType.SL_LIMIT;
    }

    // Named by OpenLineBookViewModel.cs.
    internal static class UFT_Enums
    {
        internal static class TransType
        {
            /// <summary>
            /// PlaceLine and its siblings hold their own names, reached as
            /// UFT_Enums.TransType.PlaceLine.
            /// </summary>
            public const string PlaceLine = nameof(PlaceLine);
            public const string PlaceLinePro = nameof(PlaceLinePro);
            public const string PlaceBlockLine = nameof(PlaceBlockLine);
            public const string AssignStg = nameof(AssignStg);
            public const string CustBasketGroup = nameof(CustBasketGroup);
            public const string ManualFillUpload = nameof(ManualFillUpload);
            public const string Acknowledge = nameof(Acknowledge);
            public const string EditAlgoParams = nameof(EditAlgoParams);
            public const string ManualFill = nameof(ManualFill);
            public const string FixBasket = nameof(FixBasket);
            public const string PlaceBlockOrder = nameof(PlaceBlockOrder);
            public const string ScripAlert = nameof(ScripAlert);
            public const string ModifyPrice = nameof(ModifyPrice);
            public const string UnsolModify = nameof(UnsolModify);
            public const string VwapStatistics = nameof(VwapStatistics);
        }
    }

    // Named by RedViewLimitsViewModel.cs.
    internal static class UFTCommonLabels
    {
        public const string SELECT_RECORD = "#UFTCommonLabels.SELECT_RECORD";
        public const string cjtr = "#UFTCommonLabels.cjtr";
        public const string cjtt = "#UFTCommonLabels.cjtt";
        /// <summary>
        /// ALL is SyreVex.ExchangePref.AllExchs, the value ExchangeSegmentis.ALL also holds; cWsOms
        /// and cDest below hold their own names.
        /// </summary>
        public const string ALL = global::SyreVex.ExchangePref.AllExchs;
        public const string cpqr = "#UFTCommonLabels.cpqr";
        public const string SLECT_USER_ID = "#UFTCommonLabels.SLECT_USER_ID";
        public const string HEADER_WARN = "#UFTCommonLabels.HEADER_WARN";
        public const string cWsOms = nameof(cWsOms);
        public const string cDest = nameof(cDest);
        public const string POSTIONS = "#UFTCommonLabels.POSTIONS";
    }

    // Named by UFT_Stores/MarketWatchViewModel.cs, UFT_Stores/BluSubLineItem.cs, AlgoIceBergOrderEntry.xaml.cs.
    internal static class CALVERIXConstants
    {
        /// <summary>
        /// MultiLotSettings, sliceInProgress and the other nameof members hold their own names,
        /// while MWDefaultGroupName and WSK_ShowTradeTicker take UFTConstants.abfd and abce.
        /// </summary>
        public const string MultiLotSettings = nameof(MultiLotSettings);
        public const string sliceInProgress = nameof(sliceInProgress);
        public const string BASKET_STATE_CHILD_CREATEINPROGRESS = nameof(BASKET_STATE_CHILD_CREATEINPROGRESS);
        public const string MWDefaultGroupName = global::SyvaDex.UFTConstants.abfd;
        public const string OPT_CE = global::SyvaDex.UFTConstants.CE;
        public const string OPT_PE = global::SyvaDex.UFTConstants.PE;
        public const string WSK_ShowHTMW = nameof(WSK_ShowHTMW);
        public const string WSK_ShowTradeTicker = global::SyvaDex.UFTConstants.abce;
        public const string MSMWDefaultGroupName = nameof(MSMWDefaultGroupName);
        public const string MarketWatch_Settings = nameof(MarketWatch_Settings);
        public const string PnlUpForeground = nameof(PnlUpForeground);
        public const string PnlDnForeground = nameof(PnlDnForeground);
        public const string BlankSymbol = nameof(BlankSymbol);
        // The folders of the base (data) folder that the clear-cache window clears or keeps, as
        // this build lays them out: the user settings folder ("User", UFTConstants.aavg) sits
        // directly in the data folder, the downloaded scrips have their own folder
        // (UFTConstants.aavh). This build keeps its databases in memory (ScripsDb, ClientsDb open
        // no file) and has no web folder or scrip preference file: those are named as the
        // constants say, and no folder or file of this build carries the names.
        public const string EXE_FOLDER = "";
        public const string SCRIP_FOLDER = "Scrips";
        public const string WEB_FOLDER = "Web";
        public const string DATABASE_FOLDER = "Database";
        public const string SCRIP_DATABASE_FOLDER = "ScripDatabase";
        public const string SCRIP_PREF_FILE = "pref.json";
        // The program's folder under the user's application data (UFTConstants.USER_FOLDERPATH).
        public static readonly string LOCAL_FOLDER = UFTConstants.APP_NAME;
        /// <summary>
        /// ABHInstrumentType is nested, so its members are written
        /// CALVERIXConstants.ABHInstrumentType.Derivative and .Equity, each holding its own name.
        /// </summary>
        internal static class ABHInstrumentType
        {
            public const string Derivative = nameof(Derivative);
            public const string Equity = nameof(Equity);
        }
    }

    // Named by BluAlItems.cs, BluAggrFillsViewModel.cs.
    internal static class SDG
    {
        /// <summary>
        /// SDG's members hold property names; bzh is its one nameof member and holds "bzh".
        /// </summary>
        public const string bzj = "cmdRefresh";
        public const string bzi = "CurrentBluItem";
        public const string bzh = nameof(bzh);
        public const string aqp = "cmdToggleSwitch";
        public const string byh = "SelectedItems";
        public const string byu = "SelectedItem";
        public const string bzy = "cmdAggrModify";
        public const string bzk = "cmdAggrBust";
        public const string aeb = "AlertValue1";
        public const string aec = "AlertValue2";
        public const string aed = "AlertValue3";
        public const string aee = "AlertValue4";
        public const string ckc = "TransType";
        /// <summary>
        /// cbw holds "scripinfo" in lowercase, while j.cbx and Prop.ScripInfo hold "ScripInfo". The
        /// case is part of the name, so the two refresh bindings of different properties.
        /// </summary>
        public const string cbw = "scripinfo";
        public const string bqb = "OiId";
        public const string ady = "AlertName";
        public const string bad = "Exchange";
        public const string cjw = "TradingSymbol";
        public const string cit = "Token";
        public const string cmr = "UserId";
        public const string ajc = "BasketOrdId";
        public const string bin = "LineOrdId";
        public const string cgu = "SubLineOrdId";
    }

    // Named by BasketOrderWindow.xaml.cs, OptionStraddleViewModel.cs, NorenUFTHandler.cs.
    internal static class DataConstants
    {
        public const string StrZero = "0";
        public const string B = MilaBex.NorenConstants.ON_BUY;
        public const string S = MilaBex.NorenConstants.ON_SELL;
        public const string Nse = MilaBex.NorenConstants.ON_NSE;
        /// <summary>
        /// Pro and Cli are "P" and "C", the same codes as AppConstants.br and bj.
        /// </summary>
        public const string Pro = "P";
        public const string Cli = "C";
        public const string PriceType_MKT = MilaBex.NorenConstants.PriceTypeMarket;
        public const string Day = MilaBex.NorenConstants.OrderDurationDAY;
        public const string USER_ADD = nameof(USER_ADD);
        /// <summary>
        /// USER_DELETE is nameof(MilaBex.NorenConstants.ReqType.DELETE). nameof gives only the last
        /// identifier, so this is "DELETE" whatever value ReqType.DELETE holds.
        /// UserInterfaceConstants.Edit is "VIEW" for the same reason.
        /// </summary>
        public const string USER_DELETE = nameof(MilaBex.NorenConstants.ReqType.DELETE);
        public const string PLEA_SELECTACCOUNT = nameof(PLEA_SELECTACCOUNT);
        public const string NFO_TREEROOTSUFFIX = nameof(NFO_TREEROOTSUFFIX);
        /// <summary>
        /// DELEXCH is ",", a separator for exchange lists: "NSE,NFO" split on it gives two codes.
        /// </summary>
        public const string DELEXCH = ",";
    }

    // Named by BrokerInfo.cs.
    internal static class Args
    {
        /// <summary>
        /// Each Args member holds its own name as a literal, so nameof would give the same texts.
        /// </summary>
        public const string ReqSent = "ReqSent";
        public const string ElseSent = "ElseSent";
        public const string SubsAdded = "SubsAdded";
        public const string EndRespCount = "EndRespCount";
        public const string RespCount = "RespCount";
        public const string prev_RespCount = "prev_RespCount";
        public const string ElseMsgCount = "ElseMsgCount";
        public const string prev_ElseMsgCount = "prev_ElseMsgCount";
        public const string WriteBufferMaxLen = "WriteBufferMaxLen";
        public const string WriteBufferCurLen = "WriteBufferCurLen";
        public const string ReadBufferMaxLen = "ReadBufferMaxLen";
        public const string ReadBufferCurLen = "ReadBufferCurLen";
        public const string PartialMessageLen = "PartialMessageLen";
        public const string WriteCount = "WriteCount";
        public const string ReadCount = "ReadCount";
        public const string ClrConnection = "ClrConnection";
        public const string DevEndPoint = "DevEndPoint";
        public const string ConnectTime = "ConnectTime";
        public const string ConfigBrokerName = "ConfigBrokerName";
        public const string BrokerName = "BrokerName";
        public const string BrokerGrpHeader = "BrokerGrpHeader";
        public const string ReconCount = "ReconCount";
        public const string ReconAtmpt = "ReconAtmpt";
    }

    // Named by ClientsDb.cs.
    internal static class NorenDbConstants
    {
        // The clients db (ClientsDb): the accounts and the lookup tables its INSERTs fill. The account
        // searches name their column through InsName (mode 0: the id), ExCol (mode 1: the name) and
        // AcIdAcName.
        public const string Account = "Account";
        /// <summary>
        /// Exch and Ins are the column names EName and Ins of the Exch and Instruments tables
        /// below. InsName ("AcId"), ExCol ("AcName") and AcIdAcName are columns of AccountInfo.
        /// </summary>
        public const string Exch = "EName";
        public const string Ins = "Ins";
        public const string ClientBampid = "ClientBampid";
        public const string InsName = "AcId";
        public const string ExID = "ExID";
        /// <summary>
        /// AccInfo_All reads every account sorted by its id as text, so "A10" comes before "A9".
        /// </summary>
        public const string AccInfo_All = "SELECT * FROM AccountInfo ORDER BY AcId";
        // Also the view Account (the entity list of accounts reads it).
        public const string AccountInfo_Table = "CREATE TABLE IF NOT EXISTS AccountInfo (AcId TEXT PRIMARY KEY, FnCId TEXT, AcName TEXT, FnCName TEXT, AcIdAcName TEXT, FnCIdFnCName TEXT); CREATE VIEW IF NOT EXISTS Account AS SELECT AcId AS Account FROM AccountInfo";
        /// <summary>
        /// Each lookup table has one column as its primary key, so inserting a value twice fails on
        /// the key unless the INSERT says OR IGNORE or OR REPLACE.
        /// </summary>
        public const string Exch_Table = "CREATE TABLE IF NOT EXISTS Exch (EName TEXT PRIMARY KEY)";
        public const string Instruments_Table = "CREATE TABLE IF NOT EXISTS Instruments (Ins TEXT PRIMARY KEY)";
        public const string ExCol = "AcName";
        public const string InsName_Table = "CREATE TABLE IF NOT EXISTS InsName (InsName TEXT PRIMARY KEY)";
        public const string ExColName_Table = "CREATE TABLE IF NOT EXISTS ExColName (ExCol TEXT PRIMARY KEY)";
        public const string AcIdAcName = "AcIdAcName";
        public const string Exc_Table = "CREATE TABLE IF NOT EXISTS Exc (ExID TEXT PRIMARY KEY)";
        // The first letters of a column (Get_List_Distinct).
        public const string Select_Distinnct_From = "SELECT DISTINCT substr(";
        public const string Column_0 = "Column_0";
    }

    // Named by BluCreateLine.xaml.cs, BluCreateIOIWindow.xaml.cs.
    internal static class UFT_Strings
    {
        /// <summary>
        /// The ptype members equal OrderEntryConstants' OET_ members and ComFunction's str members
        /// one for one, since all are set from the same library constants.
        /// </summary>
        public const string ptypeLMT = MilaBex.NorenConstants.PriceTypeLimit;
        public const string ptypeMKT = MilaBex.NorenConstants.PriceTypeMarket;
        public const string ptypeSL_LMT = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
        public const string ptypeSL_MKT = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        public const string transTypeBuy = MilaBex.NorenConstants.ON_BUY;
        public const string nse = MilaBex.NorenConstants.ON_NSE;
        public const string xFEED_TYPE_BUY_FLAG = MilaBex.NorenConstants.OrderActionTypeBuy;
        /// <summary>
        /// nse_bse and prodSWING hold their own names, while nse_fut is NFO_DerExch_GRP1 and prodBO
        /// is UFTConstants.proBO.
        /// </summary>
        public const string nse_bse = nameof(nse_bse);
        public const string nse_fut = MilaBex.Constants.NFO_DerExch_GRP1;
        public const string prodBO = global::SyvaDex.UFTConstants.proBO;
        public const string prodSWING = nameof(prodSWING);
    }

    // Named by BlockBasketOrderViewModel.cs.
    internal static class Exchanges
    {
        /// <summary>
        /// NSE and MCX come from UFTConstants.ExchangeSegment and BSE from the library; UFT is the
        /// text "UFT".
        /// </summary>
        public const string NSE = global::SyvaDex.UFTConstants.ExchangeSegment.NSE;
        public const string BSE = MilaBex.NorenConstants.ON_BSE;
        public const string UFT = nameof(UFT);
        public const string MCX = global::SyvaDex.UFTConstants.ExchangeSegment.MCX;
    }

    // Named by OFSOrdEntryViewModel.cs.
    internal static class UFT_Str
    {
        public const string normal_order_cutoff = nameof(normal_order_cutoff);
        public const string al_OT_Normal = "";
        public const string al_OT_SLMkt = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        public const string al_OT_Limit = MilaBex.NorenConstants.PriceTypeLimit;
        /// <summary>
        /// normal_oder_nifty_future is the literal "FUTIDX"; al_OT_SLMkt and al_OT_Limit take the
        /// library's SL_MKT and limit price types.
        /// </summary>
        public const string normal_oder_nifty_future = "FUTIDX";
        public const string margin_normal = "";
    }

    // Named by OpenBluBookViewModel.cs.
    internal static class AllEnums
    {
        /// <summary>
        /// BasketLogic, NOEString and OrderSource are nested, so a value is written
        /// AllEnums.BasketLogic.FIXAlgo; each member holds its own name.
        /// </summary>
        internal static class BasketLogic
        {
            public const string FIXAlgoChild = nameof(FIXAlgoChild);
            public const string FIXAlgo = nameof(FIXAlgo);
            public const string FIXWorkingOrder = nameof(FIXWorkingOrder);
            public const string Algo = nameof(Algo);
            public const string NONFIXPendingWorkingOrder = nameof(NONFIXPendingWorkingOrder);
        }
        internal static class NOEString
        {
            public const string Confirmed = nameof(Confirmed);
            public const string Pending = nameof(Pending);
        }
        internal static class OrderSource
        {
            public const string Fix = nameof(Fix);
        }
    }

    // Named by BluScripAlertVM.cs.
    internal static class BhavCopyKey
    {
        public const string DeliveryPartialMarketArrowStr = nameof(DeliveryPartialMarketArrowStr);
        public const string DeliveryArrowStr = nameof(DeliveryArrowStr);
        public const string Exch_NSE = MilaBex.NorenConstants.ON_NSE;
    }

    // Named by OFSOrdEntryViewModel.cs.
    internal static class CustFirm_Str
    {
        /// <summary>
        /// Client_Code through ProprietaryToDisplay hold their own names. CustFirm "C" and
        /// ExchangeFirm "P" are the codes AppConstants.bj and br hold.
        /// </summary>
        public const string Client_Code = nameof(Client_Code);
        public const string CustToDisplay = nameof(CustToDisplay);
        public const string Pro_Code = nameof(Pro_Code);
        public const string ProprietaryToDisplay = nameof(ProprietaryToDisplay);
        public const string CustFirm = "C";
        public const string ExchangeFirm = "P";
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class Protos
    {
        internal static class UFT_EntryOrderType
        {
            public const string StopLimit = MilaBex.NorenConstants.OrderType.SL_LIMIT;
            public const string Market = MilaBex.NorenConstants.OrderType.MARKET;
            public const string StopMarket = MilaBex.NorenConstants.OrderType.SL_MARKET;
        }
        internal static class OrderTransactionType_Constants
        {
            /// <summary>
            /// S and B are OrderActionTypeSell and OrderActionTypeBuy, as OmsConstants.ON_SELL and
            /// ON_BUY are.
            /// </summary>
            public const string S = MilaBex.NorenConstants.OrderActionTypeSell;
            public const string B = MilaBex.NorenConstants.OrderActionTypeBuy;
        }
        internal static class OrderPriceType_Constants
        {
            public const string AO = nameof(AO);
        }
    }

    // Named by TriggerOrderaEntryWin.xaml.cs.
    internal static class QuCons
    {
        public const string aafg = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
        public const string aafa = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        /// <summary>
        /// get holds "get". It is a contextual keyword, which C# accepts as a member name outside
        /// an accessor.
        /// </summary>
        public const string get = nameof(get);
        public const string gey = MilaBex.NorenConstants.PriceTypeLimit;
        public const string geu = MilaBex.NorenConstants.PriceTypeMarket;
        public const string aafw = nameof(aafw);
        public const string aafq = nameof(aafq);
        /// <summary>
        /// defg, defe, defa and deft hold their own names.
        /// </summary>
        public const string defg = nameof(defg);
        public const string defe = nameof(defe);
        public const string defa = nameof(defa);
        public const string deft = nameof(deft);
    }

    // Named by BluViewOnlyUnderlineWin.xaml.cs, BluViewOnlyUndOrdViewModel.cs.
    internal static class UFTTag
    {
        public const string BluState = nameof(BluState);
        public const string BluAlgo = nameof(BluAlgo);
        public const string BluAlgoInstruction = nameof(BluAlgoInstruction);
        public const string BluBuy = MilaBex.NorenConstants.ON_BUY;
        public const string BluExch = MilaBex.NorenConstants.ON_NSE;
        /// <summary>
        /// Symbol + "ABC" + Symcond gives "[TrdSymbol] = 'ABC'", a row filter with the column name
        /// in brackets.
        /// </summary>
        public const string Symbol = "[TrdSymbol] = '";
        public const string Symcond = "'";
        /// <summary>
        /// BluStateFilter is "[BluState] = 'BluState'", built at compile time from BluState's
        /// value, so renaming BluState changes the filter text with it. BluAlgoFilter and
        /// BluAlgoInstructionFilter are built the same way from BluAlgo and BluAlgoInstruction.
        /// </summary>
        public const string BluStateFilter = "[BluState] = '" + BluState + "'";
        public const string BluAlgoFilter = "[BluState] = '" + BluAlgo + "'";
        public const string BluAlgoInstructionFilter = "[BluState] = '" + BluAlgoInstruction + "'";
        public const string ubi = nameof(ubi);
        public const string lblPendingstatus = nameof(lblPendingstatus);
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal9966
    {
        public static string d9XInwLFa8f78187() => "#Rascal9966.d9XInwLFa8f78187";
        public static string uLPwJDwcDab43812() => "#Rascal9966.uLPwJDwcDab43812";
        /// <summary>
        /// g0vpQ2W164aw5294 also exists in Rascal10022, but this one returns
        /// "#Rascal9966.g0vpQ2W164aw5294". The class named in the call decides the text.
        /// </summary>
        public static string g0vpQ2W164aw5294() => "#Rascal9966.g0vpQ2W164aw5294";
        public static string ohd0PIq8WSj77457() => "#Rascal9966.ohd0PIq8WSj77457";
        public static string DBvXYBpbaUj99044() => "#Rascal9966.DBvXYBpbaUj99044";
        public static string E6lDt6v6cu099720() => "#Rascal9966.E6lDt6v6cu099720";
        public static string uADMenGqJDp49914() => "#Rascal9966.uADMenGqJDp49914";
        public static string aZ3p7TqpRF385633() => "#Rascal9966.aZ3p7TqpRF385633";
        public static string FJs8LyFrKx846614() => "#Rascal9966.FJs8LyFrKx846614";
    }

    // Named by BluAnyManualFillViewModel.cs.
    // A manual fill goes with the line's priority as its execution mode, as BluManualFillViewModel sends it;
    // "N" the normal source, as BluMultiModifyPriceViewModel sends it; the side as the BLU server takes it (B/S), as
    // BluManualFillViewModel sends it with the same requests.
    internal static class OmsConstants
    {
        public const string ON_BUY = MilaBex.NorenConstants.OrderActionTypeBuy;
        public const string ON_SELL = MilaBex.NorenConstants.OrderActionTypeSell;
        public const string ONB_EXEC_MANUAL_FILL = MilaBex.NorenConstants.BluLinePriority;
        /// <summary>
        /// ON_NORMAL is the literal "N"; the other three OmsConstants members come from the
        /// library.
        /// </summary>
        public const string ON_NORMAL = "N";
    }

    // Named by PlacelineProWin.xaml.cs.
    internal static class eUFStr
    {
        public const string ProOrder_MktProt_None = "#eUFStr.ProOrder_MktProt_None";
        /// <summary>
        /// STR_PlaceholderVal is UFTConstants.NULL_VALUE. OrderEntryConstants.TriggerPriceNoneText,
        /// GenStrings.LStrQty, UFT_DataFormatter.IOINullString and MasterPosTexts.cBlank hold the
        /// same value, so an empty field written through any of them compares equal through the
        /// others.
        /// </summary>
        public const string STR_PlaceholderVal = global::SyvaDex.UFTConstants.NULL_VALUE;
        public const string ProOrder_MktProt_Scrip = "#eUFStr.ProOrder_MktProt_Scrip";
        public const string ProOrder_MktProt_Custom = "#eUFStr.ProOrder_MktProt_Custom";
        public const string ProOrder_MktProt_Venue = "#eUFStr.ProOrder_MktProt_Venue";
        public const string ProOrder_MktProt_NoneAsPerc = "#eUFStr.ProOrder_MktProt_NoneAsPerc";
    }

    // Named by AddNonPOAHoldingsViewModel.cs, AddNonPOAHoldings.xaml.cs.
    // The products and cash segment of the twin REDHoldingsViewModel (CNC, MTF; "NSE").
    internal static class GenConstants
    {
        public const string strProdCash = "CNC";
        public const string strProdCollateral = "MTF";
        public const string strCM = MilaBex.Constants.NFO_CashExch;
    }

    // Named by BluMultiApplyPriceViewModel.cs.
    internal static class OrderTypes
    {
        public const string UFT_SLM = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        public const string UFT_STOP_LMT = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
        /// <summary>
        /// UFT_MKT comes from UFTConstants.OrderType.MKT, as UFT_Stores.PriceTypes.MKT does, not
        /// from the library's PriceTypeMarket.
        /// </summary>
        public const string UFT_MKT = global::SyvaDex.UFTConstants.OrderType.MKT;
    }

    // Named by ChartDataViewModel.cs.
    internal static class ConstantString
    {
        /// <summary>
        /// The interval captions are '#' texts, each different, so an interval can be told apart
        /// only by its whole text.
        /// </summary>
        public const string OneTick = "#ConstantString.OneTick";
        public const string OneMin = "#ConstantString.OneMin";
        public const string ThreeMin = "#ConstantString.ThreeMin";
        public const string FiveMin = "#ConstantString.FiveMin";
        public const string TenMin = "#ConstantString.TenMin";
        public const string FifteenMin = "#ConstantString.FifteenMin";
        public const string ThirtyMin = "#ConstantString.ThirtyMin";
        public const string OneHour = "#ConstantString.OneHour";
        public const string TwoHour = "#ConstantString.TwoHour";
        public const string FourHour = "#ConstantString.FourHour";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10022
    {
        public static string e97a3db2Eut39017() => "#Rascal10022.e97a3db2Eut39017";
        public static string XL2SEcroeZd16129() => "#Rascal10022.XL2SEcroeZd16129";
        public static string JYjEseiPwqF25962() => "#Rascal10022.JYjEseiPwqF25962";
        public static string egI2dDTwokH1118() => "#Rascal10022.egI2dDTwokH1118";
        public static string YxiIJiVrNMC34616() => "#Rascal10022.YxiIJiVrNMC34616";
        public static string g0vpQ2W164aw5294() => "#Rascal10022.g0vpQ2W164aw5294";
        public static string byxE6mskVkU28830() => "#Rascal10022.byxE6mskVkU28830";
        public static string YKPHLiEYN2M21012() => "#Rascal10022.YKPHLiEYN2M21012";
        public static string fBPsHPK4IN279183() => "#Rascal10022.fBPsHPK4IN279183";
    }

    // Named by ScripBasketViewModel.cs.
    internal static class Btn_Ena
    {
        /// <summary>
        /// Each Btn_Ena member holds its own name. The names differ in the middle part (Mrgn,
        /// ResTrd, AlwTrd) and in the action at the end.
        /// </summary>
        public const string btnENA_Mrgn_NEW_BASKET = nameof(btnENA_Mrgn_NEW_BASKET);
        public const string btnENA_Mrgn_MOD_BASKET = nameof(btnENA_Mrgn_MOD_BASKET);
        public const string btnENA_Mrgn_VIEW_BASKET = nameof(btnENA_Mrgn_VIEW_BASKET);
        public const string btnENA_Mrgn_DEL_BASKET = nameof(btnENA_Mrgn_DEL_BASKET);
        public const string btnENA_ResTrd_NEW_BASKET = nameof(btnENA_ResTrd_NEW_BASKET);
        public const string btnENA_ResTrd_MOD_BASKET = nameof(btnENA_ResTrd_MOD_BASKET);
        public const string btnENA_ResTrd_VIEW_BASKET = nameof(btnENA_ResTrd_VIEW_BASKET);
        public const string btnENA_ResTrd_DEL_BASKET = nameof(btnENA_ResTrd_DEL_BASKET);
        public const string btnENA_AlwTrd_NEW_BASKET = nameof(btnENA_AlwTrd_NEW_BASKET);
        public const string btnENA_AlwTrd_MOD_BASKET = nameof(btnENA_AlwTrd_MOD_BASKET);
        public const string btnENA_AlwTrd_VIEW_BASKET = nameof(btnENA_AlwTrd_VIEW_BASKET);
        public const string btnENA_AlwTrd_DEL_BASKET = nameof(btnENA_AlwTrd_DEL_BASKET);
    }

    // Named by BasketBuilder.xaml.cs.
    internal static class PropertyNames
    {
        /// <summary>
        /// lineItem and bluId hold the same texts as vl.lineItem and vl.bluId, so a notification
        /// built from either class refreshes the same bindings.
        /// </summary>
        public const string lineItem = "lineItem";
        public const string ParentlineItem = "ParentlineItem";
        public const string bluId = "bluId";
        public const string Date = "Date";
        public const string Price = "Price";
        public const string Open = "Open";
        public const string Close = "Close";
        public const string High = "High";
        public const string Low = "Low";
        public const string Volume = "Volume";
        public const string VolumeColor = "VolumeColor";
    }

    // Named by BluApplyClientTransTypeViewModel.cs: the buy and sell sides it sets, toggles and
    // checks in a row's TransType, as basket and line rows hold them (BUY/SELL).
    internal static class NorConstants
    {
        public const string MKT = MilaBex.NorenConstants.ON_BUY;
        public const string LMT = MilaBex.NorenConstants.ON_SELL;
    }

    // Named by BluAggrFillsViewModel.cs.
    internal static class I1I1lIllIIIi
    {
        /// <summary>
        /// string_28 to string_30 are '#' texts, shown as they stand.
        /// </summary>
        public const string string_28 = "#I1I1lIllIIIi.string_28";
        public const string string_29 = "#I1I1lIllIIIi.string_29";
        public const string string_30 = "#I1I1lIllIIIi.string_30";
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class Message_Res
    {
        public const string SESS_Msg9 = "#Message_Res.SESS_Msg9";
        public const string VALID_Msg9 = "#Message_Res.VALID_Msg9";
        public const string SESS_3 = "#Message_Res.SESS_3";
        public const string BROK = "#Message_Res.BROK";
        public const string VALID_Msg17 = "#Message_Res.VALID_Msg17";
        public const string SCRIP = "#Message_Res.SCRIP";
        public const string QTY = "#Message_Res.QTY";
        public const string PRICE = "#Message_Res.PRICE";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal9963
    {
        public static string qR6XseMNDjX63740() => "#Rascal9963.qR6XseMNDjX63740";
        public static string qxsCyrTh6Lm41276() => "#Rascal9963.qxsCyrTh6Lm41276";
        public static string K0MEzxxj3xE65691() => "#Rascal9963.K0MEzxxj3xE65691";
        public static string qaXyn32l4cf40574() => "#Rascal9963.qaXyn32l4cf40574";
        public static string E0ZhQ1a9OlT94913() => "#Rascal9963.E0ZhQ1a9OlT94913";
        public static string c47x5cZaxOc73323() => "#Rascal9963.c47x5cZaxOc73323";
        public static string PdmH7nQvIAM91163() => "#Rascal9963.PdmH7nQvIAM91163";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal9999
    {
        public static string a6Zy8Ocr77878190() => "#Rascal9999.a6Zy8Ocr77878190";
        public static string vtaaeawU5hV23545() => "#Rascal9999.vtaaeawU5hV23545";
        public static string Tv10WyfHS3047956() => "#Rascal9999.Tv10WyfHS3047956";
        public static string dWTUgHv30wT55552() => "#Rascal9999.dWTUgHv30wT55552";
        public static string GSNAkEbuDna12053() => "#Rascal9999.GSNAkEbuDna12053";
        public static string SZSuXXCVsQg76518() => "#Rascal9999.SZSuXXCVsQg76518";
    }

    // Named by BluScripAlertVM.cs.
    internal static class TranslateExchange
    {
        /// <summary>
        /// NSE and NFO_STR take UFTConstants.ExchangeSegment's NSE and NFO, as ExchAbbr.NSE and NFO
        /// do.
        /// </summary>
        public const string NSE = global::SyvaDex.UFTConstants.ExchangeSegment.NSE;
        public const string NFO_STR = global::SyvaDex.UFTConstants.ExchangeSegment.NFO;
    }

    // Named by BluScripAlertVM.cs.
    internal static class GuardRailErrorMsgs
    {
        public const string CreateAlert = "#GuardRailErrorMsgs.CreateAlert";
        public const string ChooseOrder = "#GuardRailErrorMsgs.ChooseOrder";
        public const string ScripMismatch = "#GuardRailErrorMsgs.ScripMismatch";
    }

    // Named by OpenLineBookViewModel.cs.
    internal static class FeildLiterals
    {
        internal static class express
        {
            public const string LOB_STR = "#FeildLiterals.express.LOB_STR";
            public const string SEP_STR = MilaBex.Constants.DELIMITER_Vertical;
        }
    }

    // Named by OrderEntry.xaml.cs.
    // The product list's names of its products (the server's products I and M named MIS and NRML, the bracket order's BO); NRI and MISSL by their names.
    internal static class Literals
    {
        public const string NRIProductCode = "NRI";
        public const string MISSLProductCode = "MISSL";
        /// <summary>
        /// BOProductCode is NorenConstants.SnoBracketName, the same value as MasterPosTexts.cBO;
        /// MISProductCode "MIS" equals MasterPosTexts.cInt.
        /// </summary>
        public const string BOProductCode = MilaBex.NorenConstants.SnoBracketName;
        public const string MISProductCode = "MIS";
        public const string NRMProductCode = "NRML";
    }

    // Named by RoleManagerImageSelector.cs.
    internal static class PropChangeArgs
    {
        /// <summary>
        /// Each member holds a property name, from ParentID to ID. The "_PropChange_Args" in the
        /// member names is not part of the values.
        /// </summary>
        public const string _ParentID_PropChange_Args = "ParentID";
        public const string _bHasChildren_PropChange_Args = "bHasChildren";
        public const string _PropName_PropChange_Args = "PropName";
        public const string _About_PropChange_Args = "About";
        public const string _Type_PropChange_Args = "Type";
        public const string _Checked_PropChange_Args = "Checked";
        public const string _ID_PropChange_Args = "ID";
    }

    // Named by ScannerItem.cs.
    internal static class str
    {
        /// <summary>
        /// str's members hold property names, but not letter for letter: chp is "PercChange" and
        /// avgp is "AvgPrice".
        /// </summary>
        public const string trdsym = "TrdSym";
        public const string ltp = "LTP";
        public const string volume = "Volume";
        public const string avgp = "AvgPrice";
        public const string ltt = "LTT";
        public const string chp = "PercChange";
        public const string mwitem = "mwItem";
    }

    // Named by SorOrderEntry.xaml.cs.
    internal static class OrderEntryConstants
    {
        public const string OET_Limit = MilaBex.NorenConstants.PriceTypeLimit;
        public const string OET_Market = MilaBex.NorenConstants.PriceTypeMarket;
        public const string OET_StopLossLimit = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
        public const string OET_StopLossMarket = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        /// <summary>
        /// OET_FreezeQty holds its own name, and TriggerPriceNoneText is UFTConstants.NULL_VALUE.
        /// </summary>
        public const string OET_FreezeQty = nameof(OET_FreezeQty);
        public const string TriggerPriceNoneText = global::SyvaDex.UFTConstants.NULL_VALUE;
    }

    // Named by BlockBasketOrderViewModel.cs.
    internal static class InstrumentNames
    {
        /// <summary>
        /// FUTURES is "FUTSTK", which instrument patterns such as LIKE 'FUT%' match.
        /// </summary>
        public const string FUTURES = "FUTSTK";
    }

    // Named by BracketOrderEntry.xaml.cs.
    internal static class ComFunction
    {
        public const string strLMT = MilaBex.NorenConstants.PriceTypeLimit;
        public const string strMKT = MilaBex.NorenConstants.PriceTypeMarket;
        public const string strSL_LMT = MilaBex.NorenConstants.OmsPriceTypes.SL_LMT;
        public const string strSL_MKT = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
    }

    // Named by CNTTradeBookViewModel.cs.
    internal static class PluginParameterKeys
    {
        /// <summary>
        /// Each plugin key holds its own name.
        /// </summary>
        public const string Pid_OrderForm_Script = nameof(Pid_OrderForm_Script);
        public const string Pid_OrderForm_Price = nameof(Pid_OrderForm_Price);
        public const string Pid_OrderForm_IsBuy = nameof(Pid_OrderForm_IsBuy);
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal9974
    {
        public static string eE9bkVEOY3l9151() => "#Rascal9974.eE9bkVEOY3l9151";
        public static string hWA8p0Exodw50584() => "#Rascal9974.hWA8p0Exodw50584";
        public static string RT63Wis7HMT59265() => "#Rascal9974.RT63Wis7HMT59265";
        public static string jOaEm9CAgVo18703() => "#Rascal9974.jOaEm9CAgVo18703";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal9996
    {
        public static string LZwOUv1hd3I69562() => "#Rascal9996.LZwOUv1hd3I69562";
        public static string OqTNCrlDUn555887() => "#Rascal9996.OqTNCrlDUn555887";
        public static string iocBOnLDJ0v72424() => "#Rascal9996.iocBOnLDJ0v72424";
    }

    // Named by ScripsDb.cs.
    internal static class ExchAbbr
    {
        /// <summary>
        /// NFO, BFO and NSE come from UFTConstants.ExchangeSegment, and BSE from the library's
        /// ON_BSE.
        /// </summary>
        public const string NFO = global::SyvaDex.UFTConstants.ExchangeSegment.NFO;
        public const string BFO = global::SyvaDex.UFTConstants.ExchangeSegment.BFO;
        public const string NSE = global::SyvaDex.UFTConstants.ExchangeSegment.NSE;
        public const string BSE = MilaBex.NorenConstants.ON_BSE;
    }

    // Named by TriggerOrdReportWin.xaml.cs, TriggerOrdBookWin.xaml.cs.
    // Echo tags of the GTT requests (their replies read none): the names.
    internal static class GttKeys
    {
        public const string ClientPending = nameof(ClientPending);
        public const string ClientClosed = nameof(ClientClosed);
        public const string DealerClosed = nameof(DealerClosed);
        public const string DealerPending = nameof(DealerPending);
        public const string BrokerPending = nameof(BrokerPending);
        public const string BrokerClosed = nameof(BrokerClosed);
    }

    // Named by AddNonPOAHoldingsViewModel.cs.
    internal static class GenStrings
    {
        public const string LStrQty = global::SyvaDex.UFTConstants.NULL_VALUE;
        public const string Scrip = "#GenStrings.Scrip";
        public const string LStrDPAccID = "#GenStrings.LStrDPAccID";
    }

    // Named by AlgoIceBergViewModel.cs.
    internal static class PCodeCustFirmType
    {
        /// <summary>
        /// Client and Firm take UFTConstants.CustFirmType.CLIENT and PRO;
        /// UFT_API_Bol.CM_CUSTOMERFIRM is CLIENT as well.
        /// </summary>
        public const string Client = global::SyvaDex.UFTConstants.CustFirmType.CLIENT;
        public const string Firm = global::SyvaDex.UFTConstants.CustFirmType.PRO;
    }

    // Named by HoldingsItem.cs.
    internal static class Cus_NormalStrConst
    {
        public const string BSE_Exchange = MilaBex.NorenConstants.ON_BSE;
        /// <summary>
        /// MSEI_Exchange and SLBMEXCHGSEGS are the literal exchange texts "MSEI" and "SLBM".
        /// </summary>
        public const string MSEI_Exchange = "MSEI";
        public const string SLBMEXCHGSEGS = "SLBM";
    }

    // Named by BasketOrderWindow.xaml.cs.
    internal static class StaticStrings
    {
        public const string NZ_SO_POSITIONS_AVAILABLE = "#StaticStrings.NZ_SO_POSITIONS_AVAILABLE";
        public const string NM_BASKET_ORDER = "#StaticStrings.NM_BASKET_ORDER";
        public const string NM_HOLDINGS_TO_BASKET = "#StaticStrings.NM_HOLDINGS_TO_BASKET";
    }

    // Named by BluScripAlertVM.cs.
    internal static class CustomResourceKey
    {
        public const string PriceAlert = "#CustomResourceKey.PriceAlert";
        public const string OrderRemoved = "#CustomResourceKey.OrderRemoved";
        public const string ScripWarning = "#CustomResourceKey.ScripWarning";
    }

    // Named by BluSummaryViewModel.cs.
    internal static class DATABASE
    {
        // Text and back colours of the Blu summary's buy and sell order rows (the buy and sell
        // backgrounds of AcceptRejectViewModel).
        public const string UI_BUY_BACKGROUND_COLOR = "#0A75A7";
        public const string UI_BUY_ORDER_COLOR = "White";
        public const string UI_SELL_BACKGROUND_COLOR = "#A82507";
        public const string UI_SELL_ORDER_COLOR = "White";
    }

    // Named by FavScripViewModel.cs.
    internal static class TrdType
    {
        /// <summary>
        /// BUY and SELL take OMS_MSG_TRANSACTION_TYPE_BUY and SELL, a third form of side beside
        /// ON_BUY and OrderActionTypeBuy. TransType_Str.Buy has the same value as BUY here.
        /// </summary>
        public const string BUY = MilaBex.NorenConstants.OMS_MSG_TRANSACTION_TYPE_BUY;
        public const string SELL = MilaBex.NorenConstants.OMS_MSG_TRANSACTION_TYPE_SELL;
    }

    // Named by IndexWatchViewModel.cs.
    internal static class ExchangeSegments
    {
        public const string NSE = global::SyvaDex.UFTConstants.ExchangeSegment.NSE;
        public const string BSE = MilaBex.NorenConstants.ON_BSE;
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10017
    {
        public static string chWqiiSgbwb26320() => "#Rascal10017.chWqiiSgbwb26320";
        public static string ASjFqkmAtX627538() => "#Rascal10017.ASjFqkmAtX627538";
        public static string jG1RiEkitti64535() => "#Rascal10017.jG1RiEkitti64535";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10009
    {
        public static string GjThKWtgHkJ84392() => "#Rascal10009.GjThKWtgHkJ84392";
        public static string yaENwSmO9b459345() => "#Rascal10009.yaENwSmO9b459345";
        public static string F0o2fVF9X0v35694() => "#Rascal10009.F0o2fVF9X0v35694";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10020
    {
        public static string ygXphh9diNx35403() => "#Rascal10020.ygXphh9diNx35403";
        public static string SD3WZe9ltd91774() => "#Rascal10020.SD3WZe9ltd91774";
        public static string Lomq0TcQbGF21151() => "#Rascal10020.Lomq0TcQbGF21151";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal9975
    {
        public static string Eo1YqINJ8ZS78031() => "#Rascal9975.Eo1YqINJ8ZS78031";
        public static string Avm90IvaR0412() => "#Rascal9975.Avm90IvaR0412";
    }

    // Named by BlockBasketOrderViewModel.cs.
    internal static class OMSDataForm
    {
        public const string Portfolio = "#OMSDataForm.Portfolio";
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_OptionType
    {
        public const string AO = nameof(AO);
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_SegmentType
    {
        public const string CDS = MilaBex.Constants.CDS_DerExch;
    }

    // Named by FavScripWindow.xaml.cs, FavScripStore.cs.
    internal static class FExMast
    {
        public const string KeySeparator = global::SyvaDex.UFTConstants.KeySeparator;
    }

    // Named by GreeksWatchHelper.cs.
    internal static class ExchangeConstants
    {
        public const string NSE_Name = global::SyvaDex.UFTConstants.ExchangeSegment.NSE;
    }

    // Named by MasterPositions.xaml.cs.
    internal static class LocalizeConstants
    {
        /// <summary>
        /// lblNetPosCol is nameof(PositionsItem.NetQty), "NetQty", so renaming that property
        /// changes the column name with it.
        /// </summary>
        public const string lblNetPosCol = nameof(global::SyvaDex.UFT_Stores.PositionsItem.NetQty);
        public const string lblInformation = "#LocalizeConstants.lblInformation";
    }

    // Named by NorenUFTHandler.cs, which opens a user or account read-only on Edit: the echo of the
    // view request (EntityManagerViewModel.CmdClickView).
    internal static class UserInterfaceConstants
    {
        /// <summary>
        /// Edit is nameof(ReqType.VIEW), so its text is "VIEW", not "Edit".
        /// </summary>
        public const string Edit = nameof(MilaBex.NorenConstants.ReqType.VIEW);
        public const string LogIn = "#UserInterfaceConstants.LogIn";
    }

    // Named by OFSCompOrdBookViewModel.cs.
    internal static class Msg_Data
    {
        public const string ASNOSENT = "#Msg_Data.ASNOSENT";
        public const string PSELORD = "#Msg_Data.PSELORD";
    }

    // Named by ScannersViewModel.cs.
    internal static class EvleriaStrings
    {
        public const string UFT_NOTIFICATION_ITEMTYPE = "#EvleriaStrings.UFT_NOTIFICATION_ITEMTYPE";
        public const string UFT_VALIDATION_ERR = "#EvleriaStrings.UFT_VALIDATION_ERR";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal9983
    {
        public static string sqGsDLDDLMP80835() => "#Rascal9983.sqGsDLDDLMP80835";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10025
    {
        public static string fr6zLMbZ5nU14352() => "#Rascal10025.fr6zLMbZ5nU14352";
        public static string ghU3LnjdE0a47878() => "#Rascal10025.ghU3LnjdE0a47878";
    }

    // Named by UFTClassParser.cs.
    internal static class RMS_Data
    {
        public const string Full = "#RMS_Data.Full";
    }

    // Named by BasketBuilder.xaml.cs.
    internal static class CALVERIXConfig
    {
        public const string PWDMINSIZE = "#CALVERIXConfig.PWDMINSIZE";
    }

    // Named by BasketOrderWindow.xaml.cs.
    internal static class NotificationMessage
    {
        public const string OPTIONS_NOT_ALLOWED = "#NotificationMessage.OPTIONS_NOT_ALLOWED";
        public const string OPTIONS_NOT_ALLOWED_BUT_OK = "#NotificationMessage.OPTIONS_NOT_ALLOWED_BUT_OK";
    }

    // Named by BluCreateIOIWindow.xaml.cs, BluCreateLine.xaml.cs.
    internal static class UFT_DataFormatter
    {
        public const string IOINullString = global::SyvaDex.UFTConstants.NULL_VALUE;
    }

    // Named by BluManualFillViewModel.cs.
    internal static class OmsEnums
    {
        internal static class OrderSource
        {
            public const string T = nameof(T);
        }
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_BolSource
    {
        public const string DealerApp = MilaBex.NorenConstants.UsrOrdSourceTypes.UFT_Trader;
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_ConcentratorType
    {
        public const string Internal = nameof(Internal);
    }

    // Named by LoginExtAuth.xaml.cs.
    internal static class UFT_Message
    {
        public const string LoginWebView2Err = "#UFT_Message.LoginWebView2Err";
        public const string LoginBrokerServerErr = "#UFT_Message.LoginBrokerServerErr";
    }

    // Named by MLOpenOrdBookViewModel.cs.
    internal static class eReadOnlyEntity
    {
        public const string ORDER = "#eReadOnlyEntity.ORDER";
    }

    // Named by MessageTypeViewModel.cs, MessageTypeWindow.xaml.cs.
    internal static class UFTRoles
    {
        public const string TURN_OVER_EXPOSURE = nameof(TURN_OVER_EXPOSURE);
        public const string MSG_LOGS = nameof(MSG_LOGS);
    }

    // Named by OFSOpenOrdBookViewModel.cs.
    internal static class UFT_Cmds
    {
        public const string OpenOrderModifyPrice = "#UFT_Cmds.OpenOrderModifyPrice";
        public const string OFSCloseOrderHandle = "#UFT_Cmds.OFSCloseOrderHandle";
    }

    // Named by OptionStrategyStore.cs.
    internal static class BuyOrSell
    {
        public const string Buy = MilaBex.NorenConstants.ON_BUY;
        public const string Sell = MilaBex.NorenConstants.ON_SELL;
    }

    // Named by PositionAlertsViewModel.cs.
    internal static class NotificationTitle
    {
        public const string Information = "#NotificationTitle.Information";
    }

    // Named by RedViewLimitsViewModel.cs.
    internal static class DatabaseHelper
    {
        public const string KEY_ENTITY_LIMITS = nameof(KEY_ENTITY_LIMITS);
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10024
    {
        public static string HsFNyHTWc2k25687() => "#Rascal10024.HsFNyHTWc2k25687";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10004
    {
        public static string JXLT2MoUUOl50670() => "#Rascal10004.JXLT2MoUUOl50670";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10005
    {
        public static string VMA2RLdAmfu20652() => "#Rascal10005.VMA2RLdAmfu20652";
    }

    // Named by SpanCalculator.xaml.cs.
    internal static class UploadMode_1
    {
        public const string NET = nameof(NET);
        public const string OP = nameof(OP);
    }

    // Named by TPinValidateViewModel.cs.
    internal static class InfoMsgs
    {
        public const string TPinRequired = "#InfoMsgs.TPinRequired";
        public const string InvalidTPin = "#InfoMsgs.InvalidTPin";
    }

    // Named by TriggerOrdBookWin.xaml.cs, TriggerOrdReportWin.xaml.cs.
    internal static class RoleKeys
    {
        public const string TriggerOrderBook = nameof(TriggerOrderBook);
        public const string TriggerOrderReport = nameof(TriggerOrderReport);
    }

    // Named by UFTClassParser.cs.
    internal static class APP_Global
    {
        internal static class EXCHANGE
        {
            public const string NSEOP = nameof(NSEOP);
        }
    }

    // Named by UFTClassParser.cs.
    internal static class Price_Type
    {
        public const string SPD = MilaBex.NorenConstants.Spread;
    }

    // Named by UFT_Exit.cs.
    internal static class PyPrimeDS
    {
        public const string WARMUP_PROCESS_NAME = "#PyPrimeDS.WARMUP_PROCESS_NAME";
        public const string PRIME_PROCESS_NAME = "#PyPrimeDS.PRIME_PROCESS_NAME";
    }

    // Named by mulPlaceLineItem.cs.
    internal static class GLOBALS
    {
        /// <summary>
        /// pCodesDrv is a comma list; split on ',' it gives "PRO" and "PRO_WC".
        /// </summary>
        public const string pCodesDrv = "PRO,PRO_WC";
    }

    // Named by AlgoOrderBook.xaml.cs.
    internal static class FldNames
    {
        public const string ALGO = nameof(ALGO);
    }

    // Named by BasketOrderWindow.xaml.cs.
    internal static class FOInstrunmentType
    {
        public const string OPT = "#FOInstrunmentType.OPT";
    }

    // Named by BlockBasketOrderViewModel.cs.
    internal static class OrdResources
    {
        public const string BSK = MilaBex.NorenConstants.PRODTYPE_BASK;
    }

    // Named by BluCreateSubLineWindow.xaml.cs.
    internal static class BluButtonConstants
    {
        public const string PARKMISS = nameof(PARKMISS);
    }

    // Named by BluSummaryViewModel.cs.
    internal static class FUNCTION_TYPES
    {
        public const string FUN_COLOR_CUSTOMIZATION1 = nameof(FUN_COLOR_CUSTOMIZATION1);
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_APPModuleType
    {
        public const string OptionChain = nameof(OptionChain);
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_OrderProductType_Constants
    {
        public const string NRML = "NRML";
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_OrderDuration_Constants
    {
        public const string EOS = "EOS";
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_ScripPaneInstrumentType
    {
        public const string COE = "#UFT_ScripPaneInstrumentType.COE";
    }

    // Named by CoverOrderEntryViewModel.cs.
    internal static class UFT_API_Bol
    {
        public const string CM_CUSTOMERFIRM = global::SyvaDex.UFTConstants.CustFirmType.CLIENT;
    }

    // Named by IOIBookViewModel.cs.
    internal static class Common
    {
        public const string MessageHeader = "#Common.MessageHeader";
    }

    // Named by IOIBookViewModel.cs.
    internal static class BluExchOrTrader
    {
        public const string Blu = "#BluExchOrTrader.Blu";
    }

    // Named by MLOpenOrdBookViewModel.cs.
    internal static class ViewSeed
    {
        public const string OrdBook = "#ViewSeed.OrdBook";
    }

    // Named by MLOpenOrdBookViewModel.cs.
    internal static class UFTLogin
    {
        public const string LoggedInUser = "#UFTLogin.LoggedInUser";
    }

    // Named by MasterPositions.xaml.cs.
    internal static class UFTTopics
    {
        public const string SquareOffPosTopics = "#UFTTopics.SquareOffPosTopics";
    }

    // Named by MessageTypeViewModel.cs.
    internal static class WebAPIPostMsgs
    {
        public const string GET_EXCH_MSGS = "#WebAPIPostMsgs.GET_EXCH_MSGS";
    }

    // Named by OFSOrdEntryViewModel.cs.
    internal static class TransType_Str
    {
        public const string Buy = MilaBex.NorenConstants.OMS_MSG_TRANSACTION_TYPE_BUY;
    }

    // Named by OptionStrategyStore.cs.
    internal static class ScripDepthExpiryType
    {
        public const string Near = nameof(Near);
    }

    // Named by PlacelineProWin.xaml.cs.
    internal static class PostIDs
    {
        public const string PlacelineOrd_WIN = nameof(PlacelineOrd_WIN);
    }

    // Named by PositionAlertsViewModel.cs.
    internal static class ExchType
    {
        public const string All = "#ExchType.All";
    }

    // Named by PositionsWindow.xaml.cs.
    internal static class UFT_MenuKeys
    {
        public const string SquareOffFullMenuKey = nameof(SquareOffFullMenuKey);
    }

    // Named by ExpirySquareOffVModel.cs: the user setting (config data) listing the exchanges left out of the expiry square-off.
    internal static class StatusCodes
    {
        public const string ExpirySquareOffConfigKey = nameof(ExpirySquareOffConfigKey);
    }

    // Named by CorpActItem.cs: the names of the properties whose change each key announces.
    internal static class UftPropertyNames
    {
        public const string SymbolProp = "Symbol";
        public const string TypeProp = "Type";
        public const string RecordDateProp = "RecordDate";
        public const string ExDateProp = "ExDate";
        public const string DateRatioProp = "DateRatio";
        public const string RemarksProp = "Remarks";
        public const string DividendProp = "Dividend";
    }

    // Named by PosLmtMonitorVM.cs: the segments the super user's monitor asks for (compared with the
    // segment group's members), its log source and the account column of its detail grid.
    internal static class UFT_StaticValues
    {
        public const string NFO = MilaBex.Constants.NFO_DerExch_GRP1;
        public const string CD_CUR = MilaBex.Constants.CDS_DerExch;
        public const string POSLIMITMONITORVM = "PosLmtMonitorVM";
        /// <summary>
        /// COLUMN_SUMMATION_ACCOUNT_ID is a property path: "Position.AcctId" reads AcctId from a
        /// row's Position property.
        /// </summary>
        public const string COLUMN_SUMMATION_ACCOUNT_ID = "Position.AcctId";
    }

    // Named by SLBMPosWindow.xaml.cs: the role item its window is gated on (compared with the user's roles).
    internal static class KeyStore
    {
        /// <summary>
        /// Get_OrdersPnl_RoleName is a method, called with (), that always returns "ORDERS_PNL".
        /// </summary>
        public static string Get_OrdersPnl_RoleName() => "ORDERS_PNL";
    }

    // Named by SLBMPosWindow.xaml.cs.
    internal static class UFT_StrCons
    {
        public const string ADD_ROLE_ID_FIRST = "#UFT_StrCons.ADD_ROLE_ID_FIRST";
    }

    // Named by SLBMPosWindow.xaml.cs: the text names the role to add.
    internal static class StatusMessages
    {
        /// <summary>
        /// The role is appended after a space. With "ORDERS_PNL" the text is
        /// "#StatusMessages.MSG_ADD_ROLE_TO_SUBSCRIBE_OHLCV ORDERS_PNL"; a null role adds nothing
        /// after the space.
        /// </summary>
        public static string MSG_ADD_ROLE_TO_SUBSCRIBE_OHLCV(string role) => "#StatusMessages.MSG_ADD_ROLE_TO_SUBSCRIBE_OHLCV " + role;
    }

    // Named by DealerNetPositionsWindow.xaml.cs: its role key (a role item, as the server's role master names them).
    internal static class UFT_Theme
    {
        public const string DEALER_NET_POSITIONS = nameof(DEALER_NET_POSITIONS);
    }

    // Named by ReportGeneratorWindow.xaml.cs.
    internal static class NorenVariables
    {
        public const string QP_EnableAccessKeys = "#NorenVariables.QP_EnableAccessKeys";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10019
    {
        public static string Rtw4q9fPeHL65905() => "#Rascal10019.Rtw4q9fPeHL65905";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10007
    {
        public static string q9aWTDO9Ngg4530() => "#Rascal10007.q9aWTDO9Ngg4530";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10013
    {
        public static string WGiCLBgOMUk47161() => "#Rascal10013.WGiCLBgOMUk47161";
    }

    // Named by ScripAlertViewModel.cs: the obfuscated build's hidden-string getters (one per string); each gives an opaque placeholder made from its name, like the hidden-string stand-in.
    internal static class Rascal10003
    {
        public static string LUM1CpfWLjl55750() => "#Rascal10003.LUM1CpfWLjl55750";
    }

    // Named by TPinValidateViewModel.cs.
    // The client-details status of a valid TPIN: the server's good status.
    internal static partial class UFTKeys
    {
        /// <summary>
        /// TPinValidStatus is the library's STATUS_OK, so a status is checked against the library's
        /// own good-status text.
        /// </summary>
        public const string TPinValidStatus = MilaBex.NorenConstants.STATUS_OK;
        // A role item (T0NrmlBoolToCollapseConverter): the T0/normal conversion of MIS holdings.
        public const string IsMisProductTOverwriteById = nameof(IsMisProductTOverwriteById);
    }

    // Named by TriggerOrderReportViewModel.cs.
    internal static class ExchangeCodes
    {
        /// <summary>
        /// EXCH_CD_COM is UFTConstants.ExchangeSegment.MCX, the value Exchanges.MCX and
        /// MasterPosTexts.cMCX also hold.
        /// </summary>
        public const string EXCH_CD_COM = global::SyvaDex.UFTConstants.ExchangeSegment.MCX;
    }

    // Named by UpdateManager.cs.
    internal static class UFTSettings
    {
        // The running program's version as the update list numbers it (the base number before any "_patch").
        public static readonly string UFT_Version = typeof(UFTSettings).Assembly.GetName().Version?.Major.ToString() ?? "0";
    }

    // Named by UserControl1.xaml.cs.
    internal static class RoleName
    {
        public const string FBook = nameof(FBook);
    }

    // Named by _20DepthViewModel.cs.
    internal static class UFT_StoreKeys
    {
        public const string ChartWindow = "#UFT_StoreKeys.ChartWindow";
    }

}

namespace SyvaDex.UFT_Stores
{
    // Named by UFT_Stores/WatchGrpWinViewModel.cs.
    internal static class Lngstr
    {
        /// <summary>
        /// Lngstr's members are all '#' texts made of the class path and the member name, shown as
        /// they stand.
        /// </summary>
        public const string Group = "#Lngstr.Group";
        public const string Exists = "#Lngstr.Exists";
        public const string Failure = "#Lngstr.Failure";
        public const string No = "#Lngstr.No";
        public const string WatchList = "#Lngstr.WatchList";
        public const string Select_Group_To_Rename = "#Lngstr.Select_Group_To_Rename";
        public const string Instrument = "#Lngstr.Instrument";
        public const string Doesn_t = "#Lngstr.Doesn_t";
        public const string Invalid_scrip = "#Lngstr.Invalid_scrip";
        public const string Query_for_Addition = "#Lngstr.Query_for_Addition";
        public const string Address_to = "#Lngstr.Address_to";
        public const string Default_MarketWatch = "#Lngstr.Default_MarketWatch";
        public const string Cannot_Delete = "#Lngstr.Cannot_Delete";
        public const string Atleast_one_tab_needed = "#Lngstr.Atleast_one_tab_needed";
        public const string Not_Allowed_to_Add_More_WatchList_Than = "#Lngstr.Not_Allowed_to_Add_More_WatchList_Than";
        public const string Created = "#Lngstr.Created";
        public const string Renamed = "#Lngstr.Renamed";
        public const string Provide_Group_Name = "#Lngstr.Provide_Group_Name";
        public const string Group_Name_Reserved = "#Lngstr.Group_Name_Reserved";
    }

    // Named by UFT_Stores/MultiLU_ItemData.cs.
    internal static class Prop
    {
        /// <summary>
        /// Each member is one PropertyChangedEventArgs, made once and reused, so raising a change
        /// allocates nothing. The text inside must equal the property's name exactly, and here it
        /// matches the member name, as Token holds "Token".
        /// </summary>
        public static readonly PropertyChangedEventArgs Token = new PropertyChangedEventArgs("Token");
        public static readonly PropertyChangedEventArgs Product = new PropertyChangedEventArgs("Product");
        public static readonly PropertyChangedEventArgs OrderDur = new PropertyChangedEventArgs("OrderDur");
        public static readonly PropertyChangedEventArgs CustFirm = new PropertyChangedEventArgs("CustFirm");
        public static readonly PropertyChangedEventArgs AccountId = new PropertyChangedEventArgs("AccountId");
        public static readonly PropertyChangedEventArgs TransType = new PropertyChangedEventArgs("TransType");
        public static readonly PropertyChangedEventArgs PriceType = new PropertyChangedEventArgs("PriceType");
        public static readonly PropertyChangedEventArgs QtyToFill = new PropertyChangedEventArgs("QtyToFill");
        public static readonly PropertyChangedEventArgs PriceToFill = new PropertyChangedEventArgs("PriceToFill");
        public static readonly PropertyChangedEventArgs SoftPrice = new PropertyChangedEventArgs("SoftPrice");
        public static readonly PropertyChangedEventArgs UserId = new PropertyChangedEventArgs("UserId");
        public static readonly PropertyChangedEventArgs Remarks = new PropertyChangedEventArgs("Remarks");
        public static readonly PropertyChangedEventArgs QtyMultiplier = new PropertyChangedEventArgs("QtyMultiplier");
        public static readonly PropertyChangedEventArgs TargetSubComId = new PropertyChangedEventArgs("TargetSubComId");
        public static readonly PropertyChangedEventArgs BasketInitiatorId = new PropertyChangedEventArgs("BasketInitiatorId");
        public static readonly PropertyChangedEventArgs SubLineOwnerId = new PropertyChangedEventArgs("SubLineOwnerId");
        public static readonly PropertyChangedEventArgs BasketOwnerId = new PropertyChangedEventArgs("BasketOwnerId");
        public static readonly PropertyChangedEventArgs LineOwnerId = new PropertyChangedEventArgs("LineOwnerId");
        public static readonly PropertyChangedEventArgs BasketOrdId = new PropertyChangedEventArgs("BasketOrdId");
        public static readonly PropertyChangedEventArgs LineOrdId = new PropertyChangedEventArgs("LineOrdId");
        public static readonly PropertyChangedEventArgs ExecType = new PropertyChangedEventArgs("ExecType");
        public static readonly PropertyChangedEventArgs Percentage = new PropertyChangedEventArgs("Percentage");
        public static readonly PropertyChangedEventArgs Segment = new PropertyChangedEventArgs("Segment");
        public static readonly PropertyChangedEventArgs AllocatedQty = new PropertyChangedEventArgs("AllocatedQty");
        public static readonly PropertyChangedEventArgs CheckState = new PropertyChangedEventArgs("CheckState");
        public static readonly PropertyChangedEventArgs Autoline = new PropertyChangedEventArgs("Autoline");
        public static readonly PropertyChangedEventArgs ScripInfo = new PropertyChangedEventArgs("ScripInfo");
        /// <summary>
        /// mwItem and spreadMWItem start in lowercase, as their texts do; mwItem equals j.bnf and
        /// str.mwitem.
        /// </summary>
        public static readonly PropertyChangedEventArgs mwItem = new PropertyChangedEventArgs("mwItem");
        public static readonly PropertyChangedEventArgs spreadMWItem = new PropertyChangedEventArgs("spreadMWItem");
        public static readonly PropertyChangedEventArgs ApplyError = new PropertyChangedEventArgs("ApplyError");
        public static readonly PropertyChangedEventArgs BluPrice = new PropertyChangedEventArgs("BluPrice");
        public static readonly PropertyChangedEventArgs BluSoftLimitPrice = new PropertyChangedEventArgs("BluSoftLimitPrice");
        public static readonly PropertyChangedEventArgs Exchange = new PropertyChangedEventArgs("Exchange");
        public static readonly PropertyChangedEventArgs strAlgoName = new PropertyChangedEventArgs("strAlgoName");
        public static readonly PropertyChangedEventArgs algoExe = new PropertyChangedEventArgs("algoExe");
        public static readonly PropertyChangedEventArgs FixRemarks = new PropertyChangedEventArgs("FixRemarks");
        public static readonly PropertyChangedEventArgs CheckNOE = new PropertyChangedEventArgs("CheckNOE");
        public static readonly PropertyChangedEventArgs TargetSubId = new PropertyChangedEventArgs("TargetSubId");
        public static readonly PropertyChangedEventArgs SendCompId = new PropertyChangedEventArgs("SendCompId");
        public static readonly PropertyChangedEventArgs ValidationErr = new PropertyChangedEventArgs("ValidationErr");
        public static readonly PropertyChangedEventArgs BluId = new PropertyChangedEventArgs("BluId");
        public static readonly PropertyChangedEventArgs IsMultiScripBlu = new PropertyChangedEventArgs("IsMultiScripBlu");
        public static readonly PropertyChangedEventArgs TrdSym = new PropertyChangedEventArgs("TrdSym");
        public static readonly PropertyChangedEventArgs IsMultiOrderTypeBlu = new PropertyChangedEventArgs("IsMultiOrderTypeBlu");
        public static readonly PropertyChangedEventArgs BasketSoftPrice = new PropertyChangedEventArgs("BasketSoftPrice");
        public static readonly PropertyChangedEventArgs BasketQty = new PropertyChangedEventArgs("BasketQty");
        public static readonly PropertyChangedEventArgs BasketPrice = new PropertyChangedEventArgs("BasketPrice");
        public static readonly PropertyChangedEventArgs OrdValue = new PropertyChangedEventArgs("OrdValue");
        public static readonly PropertyChangedEventArgs ISIN = new PropertyChangedEventArgs("ISIN");
        public static readonly PropertyChangedEventArgs PCode = new PropertyChangedEventArgs("PCode");
    }

    // Named by UFT_Stores/BluAlertStore.cs.
    // The order-cancelled alert is named by the line status it follows (CANCELED); the other alert names,
    // keys and files are their names; messages stay placeholders.
    internal static class StorePropConstants
    {
        /// <summary>
        /// StrOrdStatus is spelt "CANCELED", with one L. C# equality is exact, so a status of
        /// "CANCELLED" would not match it.
        /// </summary>
        public const string StrOrdStatus = "CANCELED";
        public const string BluAlertFolder = "BluAlerts";
        /// <summary>
        /// SentBluAlgoOmsFile is a file name and BluAlertFolder a folder name. BluAlgoOmsDateFormat
        /// "yyMMdd" writes a day as six digits, two each for year, month and day.
        /// </summary>
        public const string SentBluAlgoOmsFile = "SentBluAlgoOms.json";
        public const string BluAlgoOmsDateFormat = "yyMMdd";
        public const string StrSl = nameof(StrSl);
        public const string StrSlm = nameof(StrSlm);
        public const string StrAlgoOrdComp = nameof(StrAlgoOrdComp);
        public const string Status = nameof(Status);
        public const string NcrAa = nameof(NcrAa);
        public const string AlgoQfp = nameof(AlgoQfp);
        public const string wrongInput = "#StorePropConstants.wrongInput";
        public const string QtyinputErr = "#StorePropConstants.QtyinputErr";
        public const string StatusErr1 = "#StorePropConstants.StatusErr1";
        public const string MktcapErr = "#StorePropConstants.MktcapErr";
        public const string mktCapTitle = "#StorePropConstants.mktCapTitle";
        public const string Issuecaperr = "#StorePropConstants.Issuecaperr";
        public const string contactAdmin = "#StorePropConstants.contactAdmin";
        public const string contactAdmin1 = "#StorePropConstants.contactAdmin1";
        public const string blualertfailed = "#StorePropConstants.blualertfailed";
        public const string desAlgoExVal = "#StorePropConstants.desAlgoExVal";
        /// <summary>
        /// All is ExchProd_Data.ALL, as Static.AllText is.
        /// </summary>
        public const string All = global::SyvaDex.ExchProd_Data.ALL;
    }

    // Named by UFT_Stores/BluAlertStore.cs.
    internal static class BasketTypes
    {
        /// <summary>
        /// Each basket type holds its own name, so OCO, OCOA and OCORPI are three distinct texts.
        /// An exact match on "OCO" does not catch the other two.
        /// </summary>
        public const string FAMA = nameof(FAMA);
        public const string BASK = nameof(BASK);
        public const string NEST = nameof(NEST);
        public const string OCORPI = nameof(OCORPI);
        public const string OCO = nameof(OCO);
        public const string OCOA = nameof(OCOA);
    }

    // Named by UFT_Stores/BluStore_NE.cs.
    // Cash lines are NSE (either case) or the equity segment (EQ) with an execution venue; the book's sides
    // read BUY/SELL.
    internal static class BluHandler
    {
        public const string UpdateAlgoQty = nameof(UpdateAlgoQty);
        public const string uft_ast = nameof(uft_ast);
        public const string Equities = MilaBex.NorenConstants.Equity;
        public const string Buy = MilaBex.NorenConstants.ON_BUY;
        /// <summary>
        /// Nse is the library's ON_NSE, while nse holds its own name, "nse". C# treats them as
        /// separate members because their names differ in case.
        /// </summary>
        public const string Nse = MilaBex.NorenConstants.ON_NSE;
        public const string nse = nameof(nse);
    }

    // Named by UFT_Stores/BluAlertStore.cs.
    internal static class ExchangeTypes
    {
        public const string NSE = global::SyvaDex.UFTConstants.ExchangeSegment.NSE;
        public const string BSE = MilaBex.NorenConstants.ON_BSE;
    }

    // Named by UFT_Stores/BluStore.ModifyAndAlgo.cs.
    internal static class StrMessages
    {
        public const string UFT_BLU_NoAlgoOrders = "#StrMessages.UFT_BLU_NoAlgoOrders";
        public const string UFT_BLU_Running = "#StrMessages.UFT_BLU_Running";
        public const string UFT_BLU_Paused = "#StrMessages.UFT_BLU_Paused";
        public const string UFT_BLU_Pause = "#StrMessages.UFT_BLU_Pause";
        public const string UFT_BLU_Resume = "#StrMessages.UFT_BLU_Resume";
        public const string UFT_BLU_AlgoNotAvail = "#StrMessages.UFT_BLU_AlgoNotAvail";
        public const string UFT_BLU_NoValidLineOrders = "#StrMessages.UFT_BLU_NoValidLineOrders";
        public const string UFT_BLU_Order = "#StrMessages.UFT_BLU_Order";
    }

    // Named by UFT_Stores/BluStore.ModifyAndAlgo.cs.
    internal static class StrMsgCaption
    {
        public const string Error = "#StrMsgCaption.Error";
    }

    // Named by UFT_Stores/BluStore.cs.
    internal static class NotificationStoreKeys
    {
        /// <summary>
        /// Each notification-store key holds its own name.
        /// </summary>
        public const string BasketUpdate = nameof(BasketUpdate);
        public const string LineUpdate = nameof(LineUpdate);
        public const string SubLineReDriveUpdate = nameof(SubLineReDriveUpdate);
        public const string ReDriveUpdate = nameof(ReDriveUpdate);
        public const string OrderStatusUpdate = nameof(OrderStatusUpdate);
        public const string DedicatedSuccessOrderUpdate = nameof(DedicatedSuccessOrderUpdate);
        public const string DedicatedFailedOrderUpdate = nameof(DedicatedFailedOrderUpdate);
    }

    // Named by UFT_Stores/OrderBookViewModel.cs.
    // The cover ("H") and bracket ("B") product codes, as the bulk order book and UFT_Helper name them: the order
    // book sends a cover order's modify to the cover entry and a bracket order's to the bracket entry.
    internal static class UFT_IndTerms
    {
        public const string sCNCA = "B";
        public const string sCNC = "H";
    }

    // Named by UFT_Stores/ThemeStore.cs.
    // Directions as CreateMagDefViewModel lists and sends them (Bullish 0, Bearish 1); the MAG types are shown only.
    internal static class StratType_Data
    {
        public const string strLONG_ENTRY_ONLY = "#StratType_Data.strLONG_ENTRY_ONLY";
        public const string strSYNTHETIC = "#StratType_Data.strSYNTHETIC";
        public const string strBUY = "Bullish";
        public const string strSELL = "Bearish";
    }

    // Named by UFT_Stores/BluAlertStore.cs.
    internal static class PriceTypes
    {
        /// <summary>
        /// SLM takes the library's SL_MKT and MKT takes UFTConstants.OrderType.MKT, as
        /// OrderTypes.UFT_SLM and UFT_MKT do.
        /// </summary>
        public const string SLM = MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        public const string MKT = global::SyvaDex.UFTConstants.OrderType.MKT;
    }

    // Named by UFT_Stores/BluStore.OrderLinks.cs.
    internal static class AlgoExeStatus
    {
        public const string ALGO_UNLINKED = nameof(ALGO_UNLINKED);
        public const string ALGO_LINKED = nameof(ALGO_LINKED);
    }

    // Named by UFT_Stores/BluStore.LinesAndAlerts.cs.
    internal static class ConfigurationObject
    {
        public const string BUY_BASKET_ORDERS = nameof(BUY_BASKET_ORDERS);
        public const string BASKET_REJECTIONS = nameof(BASKET_REJECTIONS);
        /// <summary>
        /// NFO is UFTConstants.ExchangeSegment.NFO; the other ConfigurationObject members hold
        /// their own names.
        /// </summary>
        public const string NFO = global::SyvaDex.UFTConstants.ExchangeSegment.NFO;
        public const string SELL_BASKET_ORDERS = nameof(SELL_BASKET_ORDERS);
    }

    // Named by UFT_Stores/BluStore.Broadcasts.cs.
    internal static class UFT_StaticConstants
    {
        public const string QuickOrders_TRAYNAME = nameof(QuickOrders_TRAYNAME);
        /// <summary>
        /// LIMIT is the library's PriceTypeLimit, as UFT_Strings.ptypeLMT is.
        /// </summary>
        public const string LIMIT = MilaBex.NorenConstants.PriceTypeLimit;
    }

    // Named by UFT_Stores/BluStore.cs.
    internal static class OrderCategoryTypes
    {
        public const string OpenOrder = nameof(OpenOrder);
    }

    // Named by UFT_Stores/WatchGrpWinViewModel.cs.
    // Sent as the position request's entity, product and echo source (ReqBroker.SendGetUserPositionsInt).
    internal static class OmsExtension
    {
        /// <summary>
        /// Constants is nested, so its values are written OmsExtension.Constants.tdType_Trd and
        /// tdType_Rmw, each holding its own name.
        /// </summary>
        internal static class Constants
        {
            public const string tdType_Trd = nameof(tdType_Trd);
            public const string tdType_Rmw = nameof(tdType_Rmw);
        }
    }

    // Named by UFT_Stores/BluIOIStore.cs.
    internal static class UFTEnums
    {
        internal static class IOIEvents
        {
            public const string IOINew = "#UFTEnums.IOIEvents.IOINew";
        }
    }

    // Named by UFT_Stores/BluStore.ModifyAndAlgo.cs.
    internal static class ScreenId
    {
        public const string ORDERING_SCREEN = nameof(ORDERING_SCREEN);
        public const string ALLOCATION_SCREEN = nameof(ALLOCATION_SCREEN);
    }

    // Named by UFT_Stores/MasterPosViewModel.cs.
    internal static class FormatStrings
    {
        /// <summary>
        /// DefaultDateFormat writes a two-digit day, the month's abbreviated name in the current
        /// culture and a four-digit year, joined by hyphens. PriceFormat is
        /// UFTConstants.DecimalFmt.
        /// </summary>
        public const string DefaultDateFormat = "dd-MMM-yyyy";
        public const string PriceFormat = global::SyvaDex.UFTConstants.DecimalFmt;
    }

    // Named by UFT_Stores/PositionsViewModel.cs.
    internal static class ModuleID_Operations
    {
        public const string DaywisePositions = nameof(DaywisePositions);
        public const string DealerRefreshAll = nameof(DealerRefreshAll);
    }

    // Named by UFT_Stores/MarketWatchViewModel.cs.
    internal static class WinViewNames
    {
        /// <summary>
        /// AlertView reaches across namespaces to DataLiteral.CMD_SCRIP_ALERT, so it reads
        /// "CMD_SCRIP_ALERT" and follows any rename of that member.
        /// </summary>
        public const string AlertView = global::SyvaDex.DataLiteral.CMD_SCRIP_ALERT;
    }

    // Named by UFT_Stores/BluAlertStore.cs.
    internal static class TransTypes
    {
        public const string Sell = MilaBex.NorenConstants.ON_SELL;
    }

    // Named by UFT_Stores/BluAlertStore.cs.
    internal static class MarketDepthConstants
    {
        /// <summary>
        /// quant_1 is the text "1", which parses to 1.
        /// </summary>
        public const string quant_1 = "1";
    }

    // Named by UFT_Stores/BluStore.OrderLinks.cs.
    internal static class NC
    {
        /// <summary>
        /// C_SEND_ALGORDER_POPUP holds its own name.
        /// </summary>
        public const string C_SEND_ALGORDER_POPUP = nameof(C_SEND_ALGORDER_POPUP);
    }

}
namespace SyvaDex
{
    // Named by OFSOrdEntryViewModel.cs, always as Str.X.GetDescription() (MilaBex.NorenConstants.GetDescription
    // reads the [Description], else the name). CMPDealer joins the default-account preference key and
    // Custom_Firm_PlCode is a role item, so they keep their names; the others are titles and messages.
    internal enum Str
    {
        /// <summary>
        /// With no explicit numbers, the members count from 0 in declaration order: CMPDealer is 0
        /// and Custom_Firm_PlCode is 1. The texts come from the attributes and names, so inserting
        /// a member shifts the numbers but leaves every description unchanged.
        /// </summary>
        CMPDealer,
        Custom_Firm_PlCode,
        [System.ComponentModel.Description("#Str.Err_NoExch")] Err_NoExch,
        [System.ComponentModel.Description("#Str.Err_Order_Block")] Err_Order_Block,
        [System.ComponentModel.Description("#Str.Err_Order_ModNotAllowed")] Err_Order_ModNotAllowed,
        [System.ComponentModel.Description("#Str.Err_Order_NoCutOffPrice")] Err_Order_NoCutOffPrice,
        [System.ComponentModel.Description("#Str.Err_Order_P_Ind")] Err_Order_P_Ind,
        [System.ComponentModel.Description("#Str.Err_Order_QtyInput")] Err_Order_QtyInput,
        [System.ComponentModel.Description("#Str.Err_Order_SelScrip")] Err_Order_SelScrip,
        [System.ComponentModel.Description("#Str.Err_Prodcut_Sel")] Err_Prodcut_Sel,
        [System.ComponentModel.Description("#Str.Err_Title")] Err_Title,
        [System.ComponentModel.Description("#Str.Exch_Prop_Err")] Exch_Prop_Err,
        [System.ComponentModel.Description("#Str.MOE_Title")] MOE_Title,
        [System.ComponentModel.Description("#Str.Mod_Oe")] Mod_Oe,
        [System.ComponentModel.Description("#Str.POE_Title")] POE_Title,
        [System.ComponentModel.Description("#Str.Place_Oe")] Place_Oe,
    }

    // Named by UploadPriceWindow.xaml.cs for its price-type labels and the property names it raises:
    // the key itself (a raised name must be the property's).
    internal static class NYPx
    {
        /// <summary>
        /// px returns its argument unchanged: px("LMT") is "LMT" and px(null) is null.
        /// </summary>
        public static string px(string key) => key;
    }

    // Named by BlockBasketOrderViewModel.cs and RCommand.cs: the UI text for a language key.
    internal static class UFT_Lang
    {
        /// <summary>
        /// not_authorized is a '#' text with the class name in it, unlike LangStr's results, which
        /// carry only the key after the '#'.
        /// </summary>
        public const string not_authorized = "#UFT_Lang.not_authorized";

        /// <summary>
        /// LangStr puts '#' before the key, so LangStr("Save") is "#Save". C# joins a null as an
        /// empty part when concatenating, so LangStr(null) is "#".
        /// </summary>
        public static string LangStr(string key) => "#" + key;
    }

    // Named by UFT_Exit.cs: the resource text for a key. KEYVAL_TRUE is compared with a config value, so it is
    // the config's yes (as AUTO_BYPASS_LOGIN_WIN is read).
    internal static class NorenResx
    {
        /// <summary>
        /// Only the exact key "KEYVAL_TRUE" gives the library's YES. Any other key, including
        /// "keyval_true", gives '#' plus the key, and a null key gives "#".
        /// </summary>
        public static string GetString(string key) => key == "KEYVAL_TRUE" ? MilaBex.NorenConstants.YES : "#" + key;
    }
}

namespace SyvaDex
{
    // Named by UFT_Stores/FillsBookViewModel.cs as Resource.resMgr.GetStringEX(key): the UI text for a key.
    internal static partial class Resource
    {
        /// <summary>
        /// resMgr is one ResourceTexts, made when Resource is first used and shared by every
        /// caller. ResourceTexts has no fields, so sharing it carries no state between calls.
        /// </summary>
        public static readonly ResourceTexts resMgr = new ResourceTexts();
    }

    /// <summary>
    /// ResourceTexts is sealed and holds no data; its two methods differ only in name.
    /// </summary>
    internal sealed class ResourceTexts
    {
        /// <summary>
        /// GetString("Title") is "#Title", and GetStringEX below gives the same result for the same
        /// key.
        /// </summary>
        public string GetString(string key) => "#" + key;

        public string GetStringEX(string key) => "#" + key;
    }
}
namespace SyvaDex
{
    // Named by OFSCompOrdBookViewModel.cs as NorenMesg_Data.nmb(key) / mnm(key): the message text for a key.
    internal static class NorenMesg_Data
    {
        /// <summary>
        /// nmb and mnm both return '#' plus the key, so nmb("X") and mnm("X") are equal; a null key
        /// gives "#".
        /// </summary>
        public static string nmb(string key) => "#" + key;

        public static string mnm(string key) => "#" + key;
    }
}

namespace SyvaDex
{
    // Named by DealerDetailsViewModel.cs as (int)UFTStatus.X: ValidateAllControlData's result, which its
    // caller takes as valid only when it is 1.
    internal enum UFTStatus
    {
        /// <summary>
        /// The numbers are written out, so (int)UFTStatus.Success is 1 and (int)Failed is 0 however
        /// the members are ordered. Any other int cast to UFTStatus is a value with no name.
        /// </summary>
        Failed = 0,
        Success = 1,
    }

    // Named by ScripGroupViewModel.Methods.cs as (int)ScripGroupRules.X, compared with the rule ids the server
    // sends (RedRuleList.OrderRuleIds). The server's numbers are not in the code: declaration order only.
    internal enum ScripGroupRules
    {
        /// <summary>
        /// The members number from 0 in declaration order: PositionLmt 0, GrossExp 1, SellExp 2,
        /// BuyExp 3. Inserting or moving a member shifts the numbers after it, and with them the
        /// comparison against the rule ids.
        /// </summary>
        PositionLmt,
        GrossExp,
        SellExp,
        BuyExp,
    }
}

namespace SyvaDex
{
    // Named by BluAggrFillsViewModel.cs and BluAggrFillsWindow.xaml.cs, always as GetDescription(ACT.X) (an
    // enum's [Description] or, without one, its name). TrdBustInd keys the fills grid's column of the rows'
    // TrdBustInd property, SPAN is compared with the fills' TrdBustInd and the other two are the commands'
    // role items, so each keeps its name.
    internal enum ACT
    {
        /// <summary>
        /// With no Description attributes, GetDescription gives the names as they stand, so
        /// ACT.TrdBustInd gives "TrdBustInd". Renaming a member changes its text, and the numbers
        /// run from 0 to 3 in the order written.
        /// </summary>
        Aggregate_Fill_Modify,
        Aggregate_Fill_Bust,
        SPAN,
        TrdBustInd,
    }

    // Named by UFTColorsRes.Designer.cs as off._(cipher text): a hidden-string call, answered by the one
    // hidden-string stand-in (HiddenStrings.cs).
    internal static class off
    {
        /// <summary>
        /// _ passes its argument to WpfFuncns.Decrypt and returns whatever that gives, adding no
        /// handling of its own.
        /// </summary>
        public static string _(string cipherText) => WpfFuncns.Decrypt(cipherText);
    }
}

namespace SyvaDex.UFT_Stores
{
    // The private constants UFT_Stores/MasterPosViewModel.cs names unqualified (reached there with
    // `using static SyvaDex.UFT_Stores.MasterPosTexts;`). Exchanges, segment groups, products, option types
    // and keys get their working values; the cHeader* ones are the wrapper formats of
    // CsvExporter.Append(value, format), its plain "{0}". The texts (messages, labels, the NEAT export's
    // headers and field texts) are not in the code: opaque placeholders made from the key.
    internal static class MasterPosTexts
    {
        /// <summary>
        /// cZero is the library's ON_0. cNSE, cNFO and cMCX take the same exchange values as
        /// CONST.Exch_NSE, ExchAbbr.NFO and Exchanges.MCX.
        /// </summary>
        public const string cZero = MilaBex.NorenConstants.ON_0;
        public const string msgNeatbolt = "#MasterPosTexts.msgNeatbolt";
        public const string strMasterKeyMsg = "#MasterPosTexts.strMasterKeyMsg";
        public const string cConfSell = "#MasterPosTexts.cConfSell";
        public const string cDaywisePos = nameof(cDaywisePos);
        public const string cNoMoreMsg = "#MasterPosTexts.cNoMoreMsg";
        public const string cBO = MilaBex.NorenConstants.SnoBracketName;
        /// <summary>
        /// cInt is "MIS", equal to Literals.MISProductCode; cBO above is the library's bracket
        /// product name, equal to Literals.BOProductCode.
        /// </summary>
        public const string cInt = "MIS";
        public const string cGreekNeutralizer = global::SyvaDex.UFTConstants.GreekNeutralizer;
        public const string cNSE = MilaBex.NorenConstants.ON_NSE;
        public const string cNFO = global::SyvaDex.UFTConstants.ExchangeSegment.NFO;
        public const string cMCX = global::SyvaDex.UFTConstants.ExchangeSegment.MCX;
        /// <summary>
        /// cNSECO, cEQT, cFNO, cFN, cCOMM and cCDSE are plain literals. cFN, "FUT", is the same
        /// text as EnumParseInstru.SFX.
        /// </summary>
        public const string cNSECO = "NSECO";
        public const string cEQT = "EQT";
        public const string cBlank = global::SyvaDex.UFTConstants.NULL_VALUE;
        public const string cCliType = "#MasterPosTexts.cCliType";
        public const string cEQT_Conv = "#MasterPosTexts.cEQT_Conv";
        public const string cNeatOptHeader1 = "#MasterPosTexts.cNeatOptHeader1";
        public const string cSquareOffQty = "#MasterPosTexts.cSquareOffQty";
        public const string cNeatOptHeader3 = "#MasterPosTexts.cNeatOptHeader3";
        public const string cNeatOptHeader4 = "#MasterPosTexts.cNeatOptHeader4";
        public const string cNeatOptHeader5 = "#MasterPosTexts.cNeatOptHeader5";
        public const string cNeatOptHeader6 = "#MasterPosTexts.cNeatOptHeader6";
        public const string cNeatOptHeader7 = "#MasterPosTexts.cNeatOptHeader7";
        public const string cNeatOptHeader8 = "#MasterPosTexts.cNeatOptHeader8";
        public const string cNeatOptHeader9 = "#MasterPosTexts.cNeatOptHeader9";
        public const string cNeatOptHeader10 = "#MasterPosTexts.cNeatOptHeader10";
        public const string cNeatOptHeader11 = "#MasterPosTexts.cNeatOptHeader11";
        public const string cFBuy = "#MasterPosTexts.cFBuy";
        public const string cFSell = "#MasterPosTexts.cFSell";
        public const string cFNOType = "#MasterPosTexts.cFNOType";
        public const string cFNOMkt = "#MasterPosTexts.cFNOMkt";
        public const string cNeatOptField9 = "#MasterPosTexts.cNeatOptField9";
        /// <summary>
        /// cExch_NSEFO_LO, cNFOLO, cMCXLO and cCDSLO are literal segment names, each ending in LO.
        /// </summary>
        public const string cExch_NSEFO_LO = "NSEFO_LO";
        public const string cFNO = "FNO";
        public const string cNeatField2 = "#MasterPosTexts.cNeatField2";
        public const string cNeatField3 = "#MasterPosTexts.cNeatField3";
        public const string cFN = "FUT";
        public const string cCOMM = "COMM";
        public const string cCDSE = "CDSE";
        public const string cCDS = MilaBex.Constants.CDS_DerExch;
        public const string cPositions = nameof(cPositions);
        public const string cNFOLO = "NFOLO";
        public const string cMCXLO = "MCXLO";
        public const string cCDSLO = "CDSLO";
        public const string cSquareOffPercQty = "#MasterPosTexts.cSquareOffPercQty";
        public const string cTypCE = global::SyvaDex.UFTConstants.CE;
        public const string cTypPE = global::SyvaDex.UFTConstants.PE;
        public const string cSTOCKS = "#MasterPosTexts.cSTOCKS";
        public const string cSTKOpts = "#MasterPosTexts.cSTKOpts";
        public const string cBSKOpts = "#MasterPosTexts.cBSKOpts";

        /// <summary>
        /// Every header format is "{0}". string.Format("{0}", 12.5) writes 12.5 in the current
        /// culture and a text value comes out unchanged, so all fifteen formats give the same
        /// output and differ only in name.
        /// </summary>
        public const string cHeaderAction = "{0}";
        public const string cHeaderPos = "{0}";
        public const string cHeaderNum = "{0}";
        public const string cHeaderExpiry = "{0}";
        public const string cHeaderString = "{0}";
        public const string cHeaderValue = "{0}";
        public const string cHeaderValue1 = "{0}";
        public const string cHeaderPayOut = "{0}";
        public const string cHeaderPos1 = "{0}";
        public const string cHeaderOpt = "{0}";
        public const string cHeaderSeries = "{0}";
        public const string cHeaderInstrument = "{0}";
        public const string cHeaderStrike = "{0}";
        public const string cHeaderRemark = "{0}";
        public const string cHeaderSerial = "{0}";
    }
}
