/*
 * Tracks alert requests for basket, line and sub-line orders, and sends or re-creates them through
 * BluReqBroker. Order keys are basket, line and sub-line ids joined with "$". ScriptBlualert holds
 * the alerts already known for each key, SentBluAlgoOms marks each key pending (false) or sent
 * (true) and is saved to a per-user file, OMSFetchedAlgoOms lists baskets waiting for a fetch, and
 * BluAlgoExecErrOrder tracks algo-executor status requests per key. Order updates enter through
 * UpdateBluAlertTable and the FetchBlualert overloads, which check the login filter and these
 * dictionaries, derive trigger prices with GetBluAlertValue and fan out to the SendBlualert and
 * Update* overloads. GetUltraSettings must run first, or the alert-type flags and percentages keep
 * their false or zero defaults. Broker responses arrive in the On*Response handlers, which switch
 * to the WPF dispatcher, update the dictionaries or counters and refresh the alert report view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using MilaBex;
using static MilaBex.NorenConstants;
using NorenBluApi;
using ProtoBuf;
using SyreVex;
using System.Windows.Threading;
using System.Data;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class BluAlertStore
    {
        #region "Variable Declaration"
        /// <summary>
        /// Raised by one each time this class hands a request to BluSendAlertReq.
        /// OnBluApiAdminResponse counts successful replies in TotalAlreadyBluAlertsSent, refreshes
        /// the report when the two are equal, then sets both back to zero.
        /// </summary>
        public int TotalBluAlertsSent = 0;
        public int TotalAlreadyBluAlertsSent = 0;
        /// <summary>
        /// Fetch counters. The fetch and resend paths set these pair to zero before each batch, and
        /// OnBluAlertFetchResponse raises TotalAlreadyBluAlertsFetched and refreshes the report
        /// when it equals TotalBluAlertsFetched. Unlike the sent pair, the handler does not reset
        /// them afterwards.
        /// </summary>
        public int TotalBluAlertsFetched = 0;
        public int TotalAlreadyBluAlertsFetched = 0;
        private Dictionary<string,bool> ScriptBluAlertList = new Dictionary<string, bool>();
        /// <summary>
        /// Maps an order key ("basket", "basket$line" or "basket$line$subline", built in
        /// BluAlertListAdd) to its known alerts. BluAlertListAdd keeps at most one entry per OiId
        /// in each list, and BluAlertListRemove drops a whole key at once.
        /// </summary>
        public Dictionary<string,List<BluAlItems>> ScriptBlualert = new Dictionary<string, List<BluAlItems>>();
        /// <summary>
        /// Order key to algo-executor status. SendAlgoExeStatus adds the key as false when it sends
        /// a status request, and OnGetBluAlgoExecutionResponse turns it true on success.
        /// FetchBlualert(string, LineBookItem) returns early until it is true, and the resend paths
        /// remove the key once alerts go out.
        /// </summary>
        private Dictionary<string, bool> BluAlgoExecErrOrder = new Dictionary<string, bool>();
        /// <summary>
        /// Order key (or basket id) to sent state. False means registered but alerts not yet sent
        /// (LogsDictionaryUpdate with a bool), and true means alerts went out.
        /// FetchBluAlertCondition looks for false and BluAlertEntryChconditionCheck looks for true.
        /// SaveSentBluAlgoOms and LoadSentBluAlgoOms persist it between sessions.
        /// </summary>
        public Dictionary<string, bool> SentBluAlgoOms = new Dictionary<string, bool>();
        /// <summary>
        /// Basket ids registered by SendBlualertMkt. FetchBlualert(BluBookItem) acts only on
        /// baskets found here, and the send paths remove a basket or key after its alerts are
        /// resent.
        /// </summary>
        private Dictionary<string, bool> OMSFetchedAlgoOms = new Dictionary<string, bool>();
        /// <summary>
        /// BluAlertAlgoOMS and BluAlertAlgoExecErr form a two-sided handshake for OCORPI baskets.
        /// FetchBlualert(BluBookItem) sets BluAlertAlgoOMS, and SendExitBlualert sets
        /// BluAlertAlgoExecErr. Whichever side runs second finds the other flag set, removes the
        /// basket from OMSFetchedAlgoOms and clears both flags.
        /// </summary>
        private bool BluAlertAlgoOMS = false;
        private bool BluAlertAlgoExecErr = false;
        /// <summary>
        /// Alert-type switches loaded from settings by GetUltraSettings. BluAlertChconditionCheck
        /// reports whether any of the six is on, and each send path checks its own switch before
        /// building a request.
        /// </summary>
        private bool BluAlertAlgoOrdComp = false;
        private bool BluAlertOrdRej = false;
        private bool BluAlertBranErr = false;
        private bool BluAlertOrdCanc = false;
        private bool BluAlertStatusQtyInd = false;
        private bool BluAlertQtyFilled = false;
        /// <summary>
        /// Percentages and values loaded by GetUltraSettings, all zero until then.
        /// StatusOfferQtyPer, StatusIssueCapPer and StatusMktCapPer feed the Status alert, and
        /// QtyFillMktCapPer feeds the AlgoQfp alert and its fill threshold.
        /// </summary>
        private int OfferQtyPer = 0;
        private double MktCapPer = 0.0;
        private double IssueCapPer = 0.0;
        private double IssueCapClear = 0.0;
        private double MktCapClear = 0.0;
        private double StatusMktCapPer = 0.0;
        private double StatusIssueCapPer = 0.0;
        private double StatusOfferQtyPer = 0.0;
        private double QtyFillMktCapPer = 0.0;
        #endregion
        #region "Constructor"
        /// <summary>
        /// All state is initialised inline. Settings stay at their defaults until GetUltraSettings
        /// is called.
        /// </summary>
        public BluAlertStore()
        {
        }
        #endregion
        #region "method:"
        /// <summary>
        /// Plain accessor pair for ScriptBluAlertList. The setter replaces the dictionary reference
        /// rather than copying its entries.
        /// </summary>
        private Dictionary<string, bool> GetScriptBluAlertList()
        {
            return this.ScriptBluAlertList;
        }
        private void SetScriptBluAlertList(Dictionary<string, bool> Value)
        {
            this.ScriptBluAlertList = Value;
        }
        /// <summary>
        /// The dictionary accessors below hand out and replace the live instances. A caller that
        /// keeps a reference from a getter stops seeing changes once the matching setter installs a
        /// new dictionary.
        /// </summary>
        public Dictionary<string, bool> GetBluAlgoExecErrOrder()
        {
            return this.BluAlgoExecErrOrder;
        }
        public void SetBluAlgoExecErrOrder(Dictionary<string, bool> Value)
        {
            this.BluAlgoExecErrOrder = Value;
        }
        public Dictionary<string, bool> GetOMSFetchedAlgoOms()
        {
            return this.OMSFetchedAlgoOms;
        }
        public void SetOMSFetchedAlgoOms(Dictionary<string, bool> Value)
        {
            this.OMSFetchedAlgoOms = Value;
        }
        /// <summary>
        /// BluAlertAlgoOMS is one half of the OCORPI handshake with BluAlertAlgoExecErr. It is set
        /// in FetchBlualert(BluBookItem) and read in SendExitBlualert.
        /// </summary>
        public bool GetBluAlertAlgoOMS()
        {
            return this.BluAlertAlgoOMS;
        }
        public void SetBluAlertAlgoOMS(bool Value)
        {
            this.BluAlertAlgoOMS = Value;
        }
        public bool GetBluAlertAlgoExecErr()
        {
            return this.BluAlertAlgoExecErr;
        }
        public void SetBluAlertAlgoExecErr(bool Value)
        {
            this.BluAlertAlgoExecErr = Value;
        }
        public bool GetBluAlertAlgoOrdComp()
        {
            return this.BluAlertAlgoOrdComp;
        }
        public void SetBluAlertAlgoOrdComp(bool Value)
        {
            this.BluAlertAlgoOrdComp = Value;
        }
        public bool GetBluAlertOrdRej()
        {
            return this.BluAlertOrdRej;
        }
        public void SetBluAlertOrdRej(bool Value)
        {
            this.BluAlertOrdRej = Value;
        }
        public bool GetBluAlertBranErr()
        {
            return this.BluAlertBranErr;
        }
        public void SetBluAlertBranErr(bool Value)
        {
            this.BluAlertBranErr = Value;
        }
        public bool GetBluAlertOrdCanc()
        {
            return this.BluAlertOrdCanc;
        }
        public void SetBluAlertOrdCanc(bool Value)
        {
            this.BluAlertOrdCanc = Value;
        }
        public bool GetBluAlertStatusQtyInd()
        {
            return this.BluAlertStatusQtyInd;
        }
        public void SetBluAlertStatusQtyInd(bool Value)
        {
            this.BluAlertStatusQtyInd = Value;
        }
        public bool GetBluAlertQtyFilled()
        {
            return this.BluAlertQtyFilled;
        }
        public void SetBluAlertQtyFilled(bool Value)
        {
            this.BluAlertQtyFilled = Value;
        }
        public int GetOfferQtyPer()
        {
            return this.OfferQtyPer;
        }
        public void SetOfferQtyPer(int Value)
        {
            this.OfferQtyPer = Value;
        }
        public double GetMktCapPer()
        {
            return this.MktCapPer;
        }
        public void SetMktCapPer(double Value)
        {
            this.MktCapPer = Value;
        }
        public double GetIssueCapPer()
        {
            return this.IssueCapPer;
        }
        public void SetIssueCapPer(double Value)
        {
            this.IssueCapPer = Value;
        }
        public double GetIssueCapClear()
        {
            return this.IssueCapClear;
        }
        public void SetIssueCapClear(double Value)
        {
            this.IssueCapClear = Value;
        }
        public double GetMktCapClear()
        {
            return this.MktCapClear;
        }
        public void SetMktCapClear(double Value)
        {
            this.MktCapClear = Value;
        }
        public double GetStatusMktCapPer()
        {
            return this.StatusMktCapPer;
        }
        public void SetStatusMktCapPer(double Value)
        {
            this.StatusMktCapPer = Value;
        }
        public double GetStatusIssueCapPer()
        {
            return this.StatusIssueCapPer;
        }
        public void SetStatusIssueCapPer(double Value)
        {
            this.StatusIssueCapPer = Value;
        }
        public double GetStatusOfferQtyPer()
        {
            return this.StatusOfferQtyPer;
        }
        public void SetStatusOfferQtyPer(double Value)
        {
            this.StatusOfferQtyPer = Value;
        }
        public double GetQtyFillMktCapPer()
        {
            return this.QtyFillMktCapPer;
        }
        public void SetQtyFillMktCapPer(double Value)
        {
            this.QtyFillMktCapPer = Value;
        }
        /// <summary>
        /// Adds or replaces an alert under its order key. Example: BasketOrdId 10, LineOrdId 2,
        /// SubLineOrdId 0 gives "10$2". A LineOrdId of 0 gives the basket-only key "10" even when
        /// SubLineOrdId is non-zero, because the first two branches both need a non-zero line id.
        /// </summary>
        public void BluAlertListAdd(BluAlItems BluAlertlist)
        {
            string Key = string.Empty;

            if (BluAlertlist.LineOrdId != 0 && BluAlertlist.SubLineOrdId != 0)
            {
                Key = BluAlertlist.BasketOrdId.ToString() + "$" + BluAlertlist.LineOrdId.ToString() + "$" + BluAlertlist.SubLineOrdId.ToString();
            }
            else if (BluAlertlist.LineOrdId != 0 && BluAlertlist.SubLineOrdId == 0)
            {
                Key = BluAlertlist.BasketOrdId.ToString() + "$" + BluAlertlist.LineOrdId.ToString();
            }
            else
            {
                Key = BluAlertlist.BasketOrdId.ToString();
            }

            List<BluAlItems> blualertlist = new List<BluAlItems>();

            // An existing key keeps its list instance, and this method edits that list in place.
            if (this.ScriptBlualert.ContainsKey(Key))
            {
                blualertlist = this.ScriptBlualert[Key];
                // All is true on an empty list as well, so an empty list for the key simply gets
                // the item appended.
                if (blualertlist.All(t => t.OiId != BluAlertlist.OiId))
                {
                    blualertlist.Add(BluAlertlist);
                }
                else
                {
                    // All returned false, so at least one item has this OiId and FindIndex cannot
                    // return -1. The newer alert replaces the stored one in its position.
                    var index = blualertlist.FindIndex(t => t.OiId == BluAlertlist.OiId);
                    blualertlist[index] = BluAlertlist;
                }

            }
            else
            {
                // A new key gets a fresh single-item list, which the dictionary then holds by
                // reference.
                blualertlist.Add(BluAlertlist);
                this.ScriptBlualert.Add(Key, blualertlist);
            }
        }

        /// <summary>
        /// Builds the same key as BluAlertListAdd, then drops every alert stored under that key,
        /// not just the one whose OiId matches.
        /// </summary>
        public void BluAlertListRemove(BluAlItems BluAlertlist)
        {
            string Key = string.Empty;
            if (BluAlertlist.LineOrdId != 0 && BluAlertlist.SubLineOrdId != 0)
            {
                Key = BluAlertlist.BasketOrdId.ToString() + "$" + BluAlertlist.LineOrdId.ToString() + "$" + BluAlertlist.SubLineOrdId.ToString();
            }
            else if (BluAlertlist.LineOrdId != 0 && BluAlertlist.SubLineOrdId == 0)
            {
                Key = BluAlertlist.BasketOrdId.ToString() + "$" + BluAlertlist.LineOrdId.ToString();
            }
            else
            {
                Key = BluAlertlist.BasketOrdId.ToString();
            }

            if (this.ScriptBlualert.ContainsKey(Key))
            {
                this.ScriptBlualert.Remove(Key);
            }
        }

        /// <summary>
        /// Empties the whole per-key alert map. The Count check only skips Clear when the map is
        /// already empty.
        /// </summary>
        public void ClearBluAlertList()
        {
            if (this.ScriptBlualert.Count > 0)
            {
                this.ScriptBlualert.Clear();
            }
        }

        /// <summary>
        /// Returns a two-slot list for a scrip's peers: slot 0 is the peer whose Exchange is not
        /// BSE, and slot 1 is the BSE peer. Either slot may be null. Example: peers [BSE item, NSE
        /// item] give [NSE item, BSE item]. When GetPeers returns null the list comes back empty
        /// instead.
        /// </summary>
        public List<MarketWatchItem> GetScripData(string UniqueKey)
        {
            MarketWatchItem NseData = null;
            MarketWatchItem BseData = null;
            List<MarketWatchItem> marketWatchItems = new List<MarketWatchItem>();
            var scripMasterData = ScripsStore.GetPeers(UniqueKey);
            if (scripMasterData != null)
            {
                if (scripMasterData.Count > 0)
                {
                    // Only the first two peers are examined. Any exchange other than BSE goes to
                    // the first slot, so a second non-BSE peer overwrites the first.
                    if (scripMasterData[0].Exchange == ExchangeTypes.BSE)
                    {
                        BseData = scripMasterData[0];
                    }
                    else
                    {
                        NseData = scripMasterData[0];
                    }
                    if (scripMasterData.Count > 1)
                    {
                        if (scripMasterData[1] != null)
                        {
                            if (scripMasterData[1].Exchange == ExchangeTypes.BSE)
                            {
                                BseData = scripMasterData[1];
                            }
                            else
                            {
                                NseData = scripMasterData[1];
                            }
                        }
                    }
                }
                // Both slots are added even when they are null, so callers can index 0 and 1
                // whenever GetPeers returned a list.
                marketWatchItems.Add(NseData);
                marketWatchItems.Add(BseData);

            }
            return marketWatchItems;
        }

        /// <summary>
        /// Passes when the logged-in user list contains StorePropConstants.All, contains this
        /// account id, or is empty. An empty list therefore lets every account through.
        /// </summary>
        public bool UserLoginCheck(string LineAcId)
        {
            if (!(NorenStores.userData.get_LoginUserList().Contains(StorePropConstants.All) || NorenStores.userData.get_LoginUserList().Contains(LineAcId) || NorenStores.userData.get_LoginUserList().Count == 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles a line-book update. The key is built the same way as in GetBluOrderKey: a
        /// non-empty SubLineOrdId gives three parts, a non-empty LineOrdId gives two, otherwise the
        /// basket id alone is used.
        /// </summary>
        public void UpdateBluAlertTable(LineBookItem LineItem)
        {
            string ordId = string.Empty;
            if (!string.IsNullOrEmpty(LineItem.SubLineOrdId))
            {
                ordId = LineItem.BasketOrdId + "$" + LineItem.LineOrdId + "$" + LineItem.SubLineOrdId;
            }
            else if (string.IsNullOrEmpty(LineItem.SubLineOrdId) && !string.IsNullOrEmpty(LineItem.LineOrdId))
            {
                ordId = LineItem.BasketOrdId + "$" + LineItem.LineOrdId;
            }
            else
            {
                ordId = LineItem.BasketOrdId;
            }

            // Registers the key as pending (false) when the line asks for alerts. Because this
            // runs before FetchBluAlertCondition, a freshly registered key qualifies on the same
            // call.
            if (LineItem.AlertInd && UserLoginCheck(LineItem.AccId))
            {
                LogsDictionaryUpdate(ordId, false);
            }

            // Proceeds only when the key (or, for OCORPI, the basket) is still pending. Keys
            // already marked sent skip this block, so repeated updates do not resend.
            if (FetchBluAlertCondition(LineItem, ordId))
            {
                // When the basket id itself is tracked, the three SendBlualert overloads first run
                // with InActive false, before the InActive true round below.
                if (SentBluAlgoOms.ContainsKey(LineItem.BasketOrdId))
                {
                    SendBlualert(LineItem, false, true, true);
                    SendBlualert(LineItem, false, true, true,false);
                    SendBlualert(LineItem, false);

                }

                // The three overloads send the computed-price alerts, the arrival-price alerts and
                // the end-time-gated alert in that order, then the algo-executor status is
                // requested.
                SendBlualert(LineItem, true, true, true);
                SendBlualert(LineItem, true, true, true, false);
                SendBlualert(LineItem, true);
                SendAlgoExeStatus(LineItem,false);

                // Marks the basket sent so later FetchBluAlertCondition calls for OCORPI lines of
                // this basket return false.
                if (SentBluAlgoOms.ContainsKey(LineItem.BasketOrdId))
                    SentBluAlgoOms[LineItem.BasketOrdId] = true;

                // For OCORPI the gate above was the basket-level key, so the line key may not
                // exist yet and is added as sent. For other logic types the gate needed ordId to
                // exist already, so the else branch just flips it to true.
                if (!SentBluAlgoOms.ContainsKey(ordId))
                {
                    if (LineItem.BasketLogic == BasketTypes.OCORPI)
                    {
                        SentBluAlgoOms.Add(ordId, true);
                    }
                }
                else
                    SentBluAlgoOms[ordId] = true;

            }
        }

        /// <summary>
        /// True when alerts for this order are still pending. For an OCORPI line whose basket id is
        /// tracked, only the basket's flag decides and ordId is not consulted. Otherwise ordId must
        /// be present with value false. A null item or a failed login check gives false.
        /// </summary>
        private bool FetchBluAlertCondition(LineBookItem LineItem, string ordId)
        {
            if (LineItem == null)
            {
                return false;
            }
            if (!UserLoginCheck(LineItem.AccId))
            {
                return false;
            }

            if (LineItem.BasketLogic == BasketTypes.OCORPI && SentBluAlgoOms.ContainsKey(LineItem.BasketOrdId))
            {
                if (!SentBluAlgoOms[LineItem.BasketOrdId])
                {
                    return true;
                }
            }
            else if (SentBluAlgoOms.ContainsKey(ordId) && !SentBluAlgoOms[ordId])
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when at least one of the six settings-driven alert types is switched on. The two
        /// handshake flags are not part of this check.
        /// </summary>
        public bool BluAlertChconditionCheck()
        {
            if (!(GetBluAlertOrdCanc() || GetBluAlertAlgoOrdComp() || GetBluAlertOrdRej() || GetBluAlertStatusQtyInd() || GetBluAlertQtyFilled() || GetBluAlertBranErr()))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when the key is present and marked sent. Together with FetchBluAlertCondition this
        /// lets the SendBlualert overloads fire for pending or sent keys, but never for keys absent
        /// from SentBluAlgoOms or accounts filtered out by UserLoginCheck.
        /// </summary>
        private bool BluAlertEntryChconditionCheck(LineBookItem LineItem, string ordId)
        {
            if (LineItem == null)
            {
                return false;
            }
            if (!UserLoginCheck(LineItem.AccId))
            {
                return false;
            }

            if (SentBluAlgoOms.ContainsKey(ordId) && SentBluAlgoOms[ordId])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads every alert switch and percentage from settingsStore, with false, 0 or "0" as
        /// defaults. The percentages are stored as strings and converted with GetDoubleValue. Call
        /// this before the Get* flag checks are expected to reflect the user's configuration.
        /// </summary>
        public void GetUltraSettings()
        {
            SetBluAlertAlgoOrdComp(NorenStores.settingsStore.GetValue(UFTConstants.BluAlOrdComp, false));
            SetBluAlertOrdCanc(NorenStores.settingsStore.GetValue(UFTConstants.BluAlOrdCanc, false));
            SetBluAlertBranErr(NorenStores.settingsStore.GetValue(UFTConstants.BluAlBranErr, false));
            SetBluAlertOrdRej(NorenStores.settingsStore.GetValue(UFTConstants.BluAlOrddRej, false));
            SetBluAlertQtyFilled(NorenStores.settingsStore.GetValue(UFTConstants.BluAlQtyFill, false));
            SetBluAlertStatusQtyInd(NorenStores.settingsStore.GetValue(UFTConstants.BluAlStatus, false));

            // OfferQtyPer is read as an integer setting, while the other percentages below are
            // read as strings and converted to double.
            SetOfferQtyPer(NorenStores.settingsStore.GetValue(UFTConstants.OfferQtyPercent, 0));
            SetMktCapPer(MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.MarketCapPer, "0")));
            SetIssueCapPer(MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.IssueCapPer, "0")));
            SetIssueCapClear(MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.BluAlIssueRecVal, "0")));
            SetMktCapClear(MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.BluAlMktRecVal, "0")));
            SetStatusMktCapPer(MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.BluAlStatusMktCapPer, "0")));
            SetStatusIssueCapPer(MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.BluAlStatusIssueCapPer, "0")));
            SetStatusOfferQtyPer(MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.BluAlStatusOfferQtyPer, "0")));
            SetQtyFillMktCapPer(MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.BluAlQtyFillMktCapPer, "0")));
        }

        /// <summary>
        /// Collects candidate trigger prices and returns the lowest for Sell and the highest
        /// otherwise. Example: Buy, a price type other than MKT or SLM, Values1 "101.5", Values2
        /// "0", Values3 100: the zero is skipped, [101.5, 100] remains and 101.5 is returned. A
        /// Sell with the same inputs returns 100.
        /// </summary>
        public double GetBluAlertValue(string Values1, string Values2, double Values3, string TransType, string PriceType, bool Choice)
        {

            double value1 = 0;
            double value2 = 0;
            List<double> scriplistvalue = new List<double>();

            // Outside MKT and SLM, a candidate counts only when it is non-zero after conversion,
            // so blank, unparsed or zero prices drop out.
            if (PriceType != PriceTypes.MKT && PriceType != PriceTypes.SLM)
            {
                value1 = MilaBex.UFT_Convertor.GetDoubleValue(Values1);
                value2 = MilaBex.UFT_Convertor.GetDoubleValue(Values2);
                if (value1 != 0)
                {
                    scriplistvalue.Add(value1);
                }
                if (value2 != 0)
                {
                    scriplistvalue.Add(value2);
                }
                if (Values3 != 0)
                {
                    scriplistvalue.Add(Values3);
                }
            }
            else
            {
                // For MKT and SLM, a string counts whenever it is non-empty, even if it converts
                // to zero.
                if (!string.IsNullOrEmpty(Values1))
                {
                    scriplistvalue.Add(MilaBex.UFT_Convertor.GetDoubleValue(Values1));
                }
                if (!string.IsNullOrEmpty(Values2))
                {
                    scriplistvalue.Add(MilaBex.UFT_Convertor.GetDoubleValue(Values2));
                }
                // SLM always includes Values3. MKT includes it only when it is non-zero.
                if (PriceType != PriceTypes.MKT || Values3 != 0)
                {
                    scriplistvalue.Add(Values3);
                }
            }

            // The else below belongs to the inner if. An empty list gives long.MinValue (about
            // -9.22e18 as a double) for MKT with Choice false, and 0.0 in every other case. Every
            // caller in this class passes Choice false.
            if (scriplistvalue.Count == 0)
                if (PriceType == PriceTypes.MKT && Choice == false)
                {
                    return long.MinValue;
                }
                else
                {
                    return 0.0;
                }

            // Any TransType other than TransTypes.Sell, including an empty one, takes the maximum.
            if (TransType == TransTypes.Sell)
            {
                return scriplistvalue.Min();

            }
            else
            {
                return scriplistvalue.Max();
            }
        }

        /// <summary>
        /// Marks the order key, and for OCORPI also the basket id, as sent. TryAdd leaves existing
        /// entries untouched, so a key already registered as pending stays false here.
        /// </summary>
        public void LogsDictionaryUpdate(string ordId, LineBookItem LineItem)
        {
            if (!UserLoginCheck(LineItem.AccId))
            {
                return;
            }
            if (LineItem.BasketLogic == BasketTypes.OCORPI)
            {
                SentBluAlgoOms.TryAdd(LineItem.BasketOrdId, true);
            }
            // Adds ordId as sent only when it is not yet tracked.
            SentBluAlgoOms.TryAdd(ordId, true);
        }

        /// <summary>
        /// Registers ordId as pending (false) when absent. The stored flag is false on every call,
        /// and an existing entry keeps its value.
        /// </summary>
        public void LogsDictionaryUpdate(string ordId, bool Value)
        {
            SentBluAlgoOms.TryAdd(ordId, false);
        }

        /// <summary>
        /// Sends one alert on the line's own exchange and token with value 0. It fires only while
        /// the current time of day has not passed EndTime's time of day. An empty or unparsable
        /// EndTime sends nothing.
        /// </summary>
        public void SendBlualert(LineBookItem LineItem, bool InActive)
        {
            if (LineItem != null)
            {
                if (!string.IsNullOrEmpty(LineItem?.EndTime))
                {
                    DateTime parsedTime;

                    // Only the TimeOfDay parts are compared, so the date in EndTime is ignored.
                    // Example: EndTime "15:20" stops sends from 15:20:01 onward on any day.
                    if (DateTime.TryParse(LineItem?.EndTime, out parsedTime))
                    {
                        // Get the TimeSpan component
                        TimeSpan currentTime = DateTime.Now.TimeOfDay;
                        TimeSpan Time = parsedTime.TimeOfDay;
                        if (currentTime > Time)
                        {
                            return;
                        }
                        // The key must be pending or already sent in SentBluAlgoOms. A key absent
                        // from it sends nothing.
                        if (FetchBluAlertCondition(LineItem, GetBluOrderKey(LineItem)) || BluAlertEntryChconditionCheck(LineItem, GetBluOrderKey(LineItem)))
                        {

                            SendBlualert(LineItem.ExchSeg, LineItem.ScripInfo.Token, LineItem, 0, false, InActive, true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends alerts priced from soft-limit and protection prices. For ExchangeTypes.NSE lines
        /// both peers can be targeted: FetchBse gates the send on slot 0 of GetScripData with the
        /// primary-protection value, and FetchNse gates the send on slot 1 with the
        /// secondary-protection value.
        /// </summary>
        public void SendBlualert(LineBookItem LineItem, bool InActive, bool FetchBse, bool FetchNse)
        {
            if (LineItem != null)
            {
                if (FetchBluAlertCondition(LineItem, GetBluOrderKey(LineItem)) || BluAlertEntryChconditionCheck(LineItem, GetBluOrderKey(LineItem)))
                {
                    MarketWatchItem bseScripsDetailItems = null;
                    MarketWatchItem nseScripsDetailItems = null;
                    if (LineItem.ExchSeg == ExchangeTypes.NSE)
                    {
                        var scripMasterData = GetScripData(LineItem.ScripInfo.ScripInfo.UniqueKey);
                        if (scripMasterData != null)
                        {
                            nseScripsDetailItems = scripMasterData[0];
                            if (scripMasterData.Count > 1)
                            {
                                bseScripsDetailItems = scripMasterData[1];
                            }
                        }

                        // Value and Value1 differ only in the protection price used, primary or
                        // secondary. Each is the min (Sell) or max (other) of the non-zero
                        // candidates, as worked out in GetBluAlertValue.
                        var Value = GetBluAlertValue(LineItem.SoftLimitPrice, LineItem.PrimaryProtectionPrice, LineItem.PriceTofill, LineItem.TransType, LineItem.PriceType, false);
                        var Value1 = GetBluAlertValue(LineItem.SoftLimitPrice, LineItem.SecondaryProtectionPrice, LineItem.PriceTofill, LineItem.TransType, LineItem.PriceType, false);

                        if (FetchBse)
                        {
                            SendBlualert(nseScripsDetailItems?.Exchange, nseScripsDetailItems?.Token, LineItem, Value, true, InActive, false, false);//update SL and SLM
                        }
                        // The slot-1 send happens only when that peer has a non-empty token, so a
                        // scrip with no second peer sends just the slot-0 alert.
                        if (FetchNse)
                        {
                            if (!string.IsNullOrEmpty(bseScripsDetailItems?.ScripInfo?.Token))
                            {
                                SendBlualert(bseScripsDetailItems?.Exchange, bseScripsDetailItems?.ScripInfo?.Token, LineItem, Value1, true, InActive, false, false);//update SL and SLM
                            }
                        }
                    }
                    else
                    {
                        // Other exchanges get a single alert on the line's own segment and token,
                        // using the primary-protection value.
                        var Value = GetBluAlertValue(LineItem.SoftLimitPrice, LineItem.PrimaryProtectionPrice, LineItem.PriceTofill, LineItem.TransType, LineItem.PriceType, false);
                        SendBlualert(LineItem.ExchSeg, LineItem.ScripInfo.Token, LineItem, Value, true, InActive, false, false);//update SL and SLM
                    }
                }
            }
        }

        /// <summary>
        /// Sends alerts carrying ArrivalPrice and SecondaryArrivalPrice directly, without going
        /// through GetBluAlertValue. NSESender is passed through unchanged as the last flag.
        /// </summary>
        public void SendBlualert(LineBookItem LineItem, bool InActive, bool FetchBse, bool FetchNse, bool NSESender)
        {
            if (LineItem != null)
            {
                if (FetchBluAlertCondition(LineItem, GetBluOrderKey(LineItem)) || BluAlertEntryChconditionCheck(LineItem, GetBluOrderKey(LineItem)))
                {
                    MarketWatchItem nseScripsDetailItems = null;
                    MarketWatchItem bseScripsDetailItems = null;

                    if (LineItem.ExchSeg == ExchangeTypes.NSE)
                    {
                        var scripMasterData = GetScripData(LineItem.ScripInfo.ScripInfo.UniqueKey);
                        if (scripMasterData != null)
                        {
                            // Here slot 0 is held in bseScripsDetailItems and slot 1 in
                            // nseScripsDetailItems, the reverse naming of the four-argument
                            // overload. So FetchBse sends ArrivalPrice on slot 0, and FetchNse
                            // sends SecondaryArrivalPrice on slot 1 when it has a token.
                            bseScripsDetailItems = scripMasterData[0];
                            if (scripMasterData.Count > 1)
                            {
                                nseScripsDetailItems = scripMasterData[1];
                            }
                        }
                        if (FetchBse)
                        {
                            SendBlualert(bseScripsDetailItems?.Exchange, bseScripsDetailItems?.Token, LineItem, LineItem.ArrivalPrice, false, InActive, false, NSESender);//update AP and MIT
                        }
                        if (FetchNse)
                        {
                            if (!string.IsNullOrEmpty(nseScripsDetailItems?.ScripInfo?.Token))
                            {
                                SendBlualert(nseScripsDetailItems?.Exchange, nseScripsDetailItems?.ScripInfo?.Token, LineItem, LineItem.SecondaryArrivalPrice, false, InActive, false, NSESender);//update AP and MIT
                            }
                        }
                    }
                    else
                    {
                        // Off ExchangeTypes.NSE, the exchange comes from ScripInfo.Exchange, not
                        // ExchSeg, and only ArrivalPrice is sent.
                        SendBlualert(LineItem.ScripInfo.Exchange, LineItem.ScripInfo.Token, LineItem, LineItem.ArrivalPrice, false, InActive, false, NSESender);//update AP and MIT
                    }
                }
            }
        }

        /// <summary>
        /// Clears TransType and the four alert values and keeps the ids, exchange, token and
        /// AlertName. BluOpenBasket reuses one BluAlert across its alert sections, and blanking
        /// between sections stops values from one alert reaching the next.
        /// </summary>
        private void FillAlertDataWithBlank(OmsProtos.BluAlert BluAlert)
        {
            BluAlert.TransType = string.Empty;
            BluAlert.AlertValue1 = 0;
            BluAlert.AlertValue2 = 0;
            BluAlert.AlertValue3 = 0;
            BluAlert.AlertValue4 = 0;

        }
        /// <summary>
        /// Resends the stored alerts for ordId. On the basket path the key leaves OMSFetchedAlgoOms
        /// only when SendBlualert found stored alerts for it. On the line path it leaves
        /// OMSFetchedAlgoOms and BluAlgoExecErrOrder whatever the outcome.
        /// </summary>
        public void SendBlualert(BluBookItem BluBasketItem, LineBookItem LineItem, string ordId)
        {
            if (BluBasketItem != null)
            {
                if (SendBlualert(ordId, null, BluBasketItem, false))
                {
                    if (OMSFetchedAlgoOms.ContainsKey(ordId))
                    {
                        OMSFetchedAlgoOms.Remove(ordId);//remove basket from list
                    }
                }
            }
            else if (LineItem != null)
            {
                SendBlualert(ordId, LineItem, null, false);
                OMSFetchedAlgoOms.Remove(ordId);//remove basket from list
                BluAlgoExecErrOrder.Remove(ordId);
            }
        }
        /// <summary>
        /// Resend path for exit-style orders. On the basket path it behaves like
        /// SendBlualert(BluBookItem, LineBookItem, string). On the line path it may also resend the
        /// parent line's alerts and the basket-level alerts, and take part in the OCORPI handshake.
        /// </summary>
        public void SendExitBlualert(BluBookItem BluBasketItem, LineBookItem LineItem, OmsProtos.BluBroadcastInfo? OMsInfo, string ordId)
        {
            List<BluAlItems> blualertlist = new List<BluAlItems>();
            if (BluBasketItem != null)
            {
                if (SendBlualert(ordId, null, BluBasketItem, false))
                {
                    if (OMSFetchedAlgoOms.ContainsKey(ordId))
                    {
                        OMSFetchedAlgoOms.Remove(ordId);//remove basket from list
                    }
                }
            }
            else if (LineItem != null)
            {
                // For a sub-line, the parent line fetched from bluStore has its "basket$line"
                // alerts resent first, ahead of the sub-line's own key.
                if (!string.IsNullOrEmpty(LineItem.SubLineOrdId))
                {
                    var orderIveItem = NorenStores.bluStore.GetBluBkLine(LineItem.BasketOrdId, LineItem.LineOrdId, null);
                    if (orderIveItem != null)
                    {
                        SendBlualert(orderIveItem.BasketOrdId + "$" + orderIveItem.LineOrdId, orderIveItem, null, false);
                    }
                }
                SendBlualert(ordId, LineItem, null, false);

                // OCO and OCOA lines skip the basket-level resend and go straight to the cleanup
                // at the end.
                if (LineItem.BasketLogic != BasketTypes.OCO && LineItem.BasketLogic != BasketTypes.OCOA)
                {

                    // The basket-level step runs only when the basket awaits a fetch or a status
                    // request exists for this key.
                    if (OMSFetchedAlgoOms.ContainsKey(LineItem.BasketOrdId) || BluAlgoExecErrOrder.ContainsKey(ordId))
                    {
                        // Branch-off sub-lines other than MarketDepthConstants.quant_1 clear their
                        // key from both dictionaries and stop, so only that one sub-line can
                        // trigger the basket-level resend.
                        if (LineItem.IsBranchOffInd && !string.IsNullOrEmpty(LineItem.SubLineOrdId) && LineItem.SubLineOrdId != MarketDepthConstants.quant_1)
                        {
                            OMSFetchedAlgoOms.Remove(ordId);
                            BluAlgoExecErrOrder.Remove(ordId);
                            return;
                        }
                        //send blualgoorder
                        if (LineItem.algoExeInfo != null)
                        {
                            // Resends the basket-id alerts with IsLogEntry true, which changes how
                            // stored Status alerts and line protection prices are handled in the
                            // overloads below.
                            SendBlualert(LineItem.BasketOrdId, LineItem, null, true);
                            // Marks this side of the handshake done. If FetchBlualert(BluBookItem)
                            // has already set BluAlertAlgoOMS, this call finishes it: the basket
                            // is removed and both flags are cleared.
                            SetBluAlertAlgoExecErr(true);

                            if (GetBluAlertAlgoOMS())
                            {
                                OMSFetchedAlgoOms.Remove(LineItem.BasketOrdId);
                                SetBluAlertAlgoExecErr(false);
                                SetBluAlertAlgoOMS(false);
                            }
                        }
                    }
                }
                OMSFetchedAlgoOms.Remove(ordId);//remove basket from list
                BluAlgoExecErrOrder.Remove(ordId);
            }
        }
        /// <summary>
        /// Registers a basket for a later fetch only when Isbask is set. TryAdd keeps an existing
        /// registration. The id string must match BluBookItem.BasketOrdId for
        /// FetchBlualert(BluBookItem) to find it.
        /// </summary>
        public void SendBlualertMkt(OmsProtos.BasketOrderParams BasketOrderParams, bool Isbask)
        {
            string ordId = string.Empty;
            if (Isbask)
            {
                ordId = BasketOrderParams.BasketOrderId.ToString();
                OMSFetchedAlgoOms.TryAdd(ordId, true);
            }
        }
        /// <summary>
        /// Resends every stored alert under Key, choosing the value by AlertName. For StrSl the
        /// prices are recomputed, for NcrAa the algo block-order quantity is sent, and for Status
        /// the quantity to fill is sent. Returns true whenever Key is present, even if its list is
        /// empty, and false otherwise.
        /// </summary>
        public bool SendBlualert(string Key, LineBookItem? LineItem, BluBookItem? BBItem, bool IsLogEntry)
        {
            if (ScriptBlualert == null)
            {
                return false;
            }
            List<BluAlItems> blualertlist = new List<BluAlItems>();
            if (ScriptBlualert.ContainsKey(Key))
            {
                // The fetch counters start from zero for this batch.
                TotalAlreadyBluAlertsFetched = 0;
                this.TotalBluAlertsFetched = 0;
                foreach (var item in ScriptBlualert[Key])
                {
                    if (item.AlertName == StorePropConstants.StrSl)
                    {
                        SendBlualert(BBItem, LineItem, item, IsLogEntry);
                    }
                    else if (item.AlertName == StorePropConstants.NcrAa)
                    {
                        // NcrAa takes BlockOrdQty from an OCORPI basket item first. Otherwise it
                        // uses the line, but only when the line has a BasketLogic.
                        if (BBItem != null && !string.IsNullOrEmpty(BBItem.BasketLogic) && BBItem.BasketLogic == BasketTypes.OCORPI)
                        {
                            SendBlualert(0, BBItem.algoExeInfo?.BlockOrdQty, 0.0, item, false);
                        }
                        else if (LineItem != null && !string.IsNullOrEmpty(LineItem.BasketLogic))
                        {
                            SendBlualert(0, LineItem.algoExeInfo?.BlockOrdQty, 0.0, item, false);
                        }
                    }
                    else if (item.AlertName == StorePropConstants.Status)
                    {
                        // A basket item always resends Status with its Qtytofill. A line resends
                        // it only when this is not a log entry, so basket-level resends from
                        // SendExitBlualert leave Status alerts alone.
                        if (BBItem != null)
                        {
                            SendBlualert(BBItem.Qtytofill, 0, 0.0, item, false);
                        }
                        else
                        {
                            if (!IsLogEntry)
                            {
                                SendBlualert(LineItem.Qtytofill, 0, 0.0, item, false);
                            }
                        }
                    }
                }
                return true;
            }

            return false;
        }
        /// <summary>
        /// Resends only the Status alerts stored under ordId, using AlgoExecQty as the value.
        /// FetchBlualert(BluBookItem) uses this for OCORPI baskets with the basket's Qtytofill. A
        /// key with no stored alerts does nothing.
        /// </summary>
        public void SendBlualert(long AlgoExecQty, string ordId)
        {
            List<BluAlItems> blualertlist = new List<BluAlItems>();
            if (ScriptBlualert.TryGetValue(ordId, out blualertlist))
            {
                foreach (var item in blualertlist)
                {
                    if (item.AlertName == StorePropConstants.Status)
                    {
                        SendBlualert(AlgoExecQty, 0, 0.0, item, false);
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes and resends one stored StrSl alert. ExitBlType decides whether the line's
        /// protection price joins the candidates in GetBluAlertValue; when it is false, null is
        /// passed in its place. The basket and line sections both run when both items are non-null.
        /// </summary>
        public void SendBlualert(BluBookItem BluBasketItem, LineBookItem LineItem, BluAlItems item, bool IsLogEntry)
        {
            bool ExitBlType = true;
            if (BluBasketItem != null)
            {
                // On the basket path the protection price is used only when an OCORPI line is
                // supplied. A missing or non-OCORPI line switches it off.
                if (LineItem == null || LineItem.BasketLogic != BasketTypes.OCORPI)
                {
                    ExitBlType = false;
                }
                if (BluBasketItem.ExchSeg == ExchangeTypes.NSE)
                {
                    // A basket-level alert (line and sub-line ids both 0) on a non-OCORPI basket
                    // also excludes the protection price.
                    if (item != null && item.LineOrdId == 0 && item.SubLineOrdId == 0)
                    {
                        if (BluBasketItem.BasketLogic != BasketTypes.OCORPI)
                        {
                            ExitBlType = false;
                        }
                    }
                    var Value = GetBluAlertValue(BluBasketItem.SoftLimitPrice, ExitBlType ? LineItem.PrimaryProtectionPrice : null, BluBasketItem.PriceTofill, BluBasketItem.TransType, BluBasketItem.PriceType, false);
                    var Value1 = GetBluAlertValue(BluBasketItem.SoftLimitPrice, ExitBlType ? LineItem.PrimaryProtectionPrice : null, BluBasketItem.PriceTofill, BluBasketItem.TransType, BluBasketItem.PriceType, false);
                    // The stored alert's own exchange chooses the value: ExchangeTypes.NSE alerts
                    // get Value, others get Value1.
                    if (item.Exchange == ExchangeTypes.NSE)
                    {
                        SendBlualert(0, 0, Value, item, false);

                    }
                    else
                    {
                        SendBlualert(0, 0, Value1, item, false);
                    }
                }
                else
                {
                    var Value = GetBluAlertValue(BluBasketItem.SoftLimitPrice, ExitBlType ? LineItem.PrimaryProtectionPrice : null, BluBasketItem.PriceTofill, BluBasketItem.TransType, BluBasketItem.PriceType, false);
                    // The last flag is true only for SLM orders on the non-NSE path.
                    SendBlualert(0, 0, Value, item, BluBasketItem.PriceType == PriceTypes.SLM ? true : false);

                }
            }
            if (LineItem != null)
            {
                // Log-entry resends exclude the protection price unless the line is OCORPI.
                if (IsLogEntry && !(LineItem.BasketLogic == BasketTypes.OCORPI))
                {
                    ExitBlType = false;
                }

                if (LineItem.ExchSeg == ExchangeTypes.NSE)
                {
                    // Example: a Buy line with a price type other than MKT or SLM, SoftLimitPrice
                    // "105", PrimaryProtectionPrice "104", PriceTofill 103 and ExitBlType true
                    // gives max(105, 104, 103) = 105.
                    var Value = GetBluAlertValue(LineItem.SoftLimitPrice, ExitBlType ? LineItem.PrimaryProtectionPrice : null, LineItem.PriceTofill, LineItem.TransType, LineItem.PriceType, false);
                    var Value1 = GetBluAlertValue(LineItem.SoftLimitPrice, ExitBlType ? LineItem.SecondaryProtectionPrice : null, LineItem.PriceTofill, LineItem.TransType, LineItem.PriceType, false);
                    // ExchangeTypes.NSE alerts use the primary protection price, and alerts on
                    // other exchanges use the secondary one.
                    if (item.Exchange == ExchangeTypes.NSE)
                    {
                        SendBlualert(0, 0, Value, item, false);

                    }
                    else
                    {
                        SendBlualert(0, 0, Value1, item, false);
                    }
                }
                else
                {
                    var Value = GetBluAlertValue(LineItem.SoftLimitPrice, ExitBlType ? LineItem.PrimaryProtectionPrice : null, LineItem.PriceTofill, LineItem.TransType, LineItem.PriceType, false);
                    SendBlualert(0, 0, Value, item, LineItem.PriceType == PriceTypes.SLM ? true : false);
                }

            }
        }

        /// <summary>
        /// Requests the latest algo-executor status at most once per key. The key goes into
        /// BluAlgoExecErrOrder as false right after the request, and later calls find it and do
        /// nothing. OnGetBluAlgoExecutionResponse decodes the returned context to recover ordId and
        /// set it true.
        /// </summary>
        public void SendAlgoExeStatus(LineBookItem LineItem, string ordId)
        {
            if (!BluAlgoExecErrOrder.ContainsKey(ordId))
            {
                OmsProtos.AlgoExecutorStatus algoExecutorStatus = new OmsProtos.AlgoExecutorStatus();
                // Ids are converted to unsigned values. Line and sub-line id lists are set only
                // when those ids are non-empty, so a basket-only key requests just the basket.
                algoExecutorStatus.BasketOrderIds = [MilaBex.UFT_Convertor.GetULongValue(LineItem.BasketOrdId)];

                if (!string.IsNullOrEmpty(LineItem.LineOrdId))
                {
                    algoExecutorStatus.LineOrderIds = [MilaBex.UFT_Convertor.GetULongValue(LineItem.LineOrdId)];
                }

                if (!string.IsNullOrEmpty(LineItem.SubLineOrdId))
                {
                    algoExecutorStatus.SubLineOrderIds = [MilaBex.UFT_Convertor.GetULongValue(LineItem.SubLineOrdId)];
                }

                //send request for update latest status in algoExec
                BluReqBroker.SendGtBluAlgoExeRequest(algoExecutorStatus, new OnResponse(OnGetBluAlgoExecutionResponse), ordId);
                BluAlgoExecErrOrder.Add(ordId, false);
            }
        }

        /// <summary>
        /// Resends alerts for a basket book item, but only for baskets registered in
        /// OMSFetchedAlgoOms. The basket logic chooses the path: BASK, NEST and FAMA use the plain
        /// resend, OCORPI resends Status quantities and runs the handshake, and OCO and OCOA use
        /// the exit resend. Other logic types do nothing.
        /// </summary>
        public void FetchBlualert(BluBookItem ScriptData)
        {
            if (ScriptData.BasketLogic == BasketTypes.BASK || ScriptData.BasketLogic == BasketTypes.NEST || ScriptData.BasketLogic == BasketTypes.FAMA)
            {
                if (OMSFetchedAlgoOms.ContainsKey(ScriptData.BasketOrdId))
                {
                    TotalBluAlertsFetched = 0;
                    TotalAlreadyBluAlertsFetched = 0;
                    SendBlualert(ScriptData, null, ScriptData.BasketOrdId);
                }
            }
            else if (ScriptData.BasketLogic == BasketTypes.OCORPI)
            {
                if (OMSFetchedAlgoOms.ContainsKey(ScriptData.BasketOrdId))
                {
                    TotalAlreadyBluAlertsFetched = 0;
                    TotalBluAlertsFetched = 0;

                    //update qtytofill to br queue
                    SendBlualert(ScriptData.Qtytofill, ScriptData.BasketOrdId);

                    // If SendExitBlualert already set BluAlertAlgoExecErr, this side finishes the
                    // handshake. Otherwise it sets BluAlertAlgoOMS so the line side can finish it
                    // later.
                    if (GetBluAlertAlgoExecErr())
                    {
                        OMSFetchedAlgoOms.Remove(ScriptData.BasketOrdId);
                        SetBluAlertAlgoExecErr(false);
                        SetBluAlertAlgoOMS(false);
                    }
                    else
                    {
                        SetBluAlertAlgoOMS(true);
                    }
                }
            }
            else if (ScriptData.BasketLogic == BasketTypes.OCO || ScriptData.BasketLogic == BasketTypes.OCOA)
            {
                // OCO and OCOA leave the basket in OMSFetchedAlgoOms until SendExitBlualert's
                // basket path finds stored alerts for it.
                if (OMSFetchedAlgoOms.ContainsKey(ScriptData.BasketOrdId))
                {
                    SendExitBlualert(ScriptData, null, null, ScriptData.BasketOrdId);
                }
            }
        }

        /// <summary>
        /// Resends a line's alerts after its algo-executor status request has succeeded. The key
        /// must be in BluAlgoExecErrOrder with value true, otherwise nothing happens.
        /// </summary>
        public void FetchBlualert(string ordId, LineBookItem LineItem)
        {
            if (!(BluAlgoExecErrOrder.ContainsKey(ordId) && BluAlgoExecErrOrder[ordId]))
            {
                return;
            }

            // OCORPI, OCO and OCOA use the exit resend, and BASK, FAMA and NEST the plain one.
            // Both remove ordId from BluAlgoExecErrOrder, so later calls for this key return
            // early.
            if (LineItem.BasketLogic == BasketTypes.OCORPI || LineItem.BasketLogic == BasketTypes.OCO || LineItem.BasketLogic == BasketTypes.OCOA)
            {
                SendExitBlualert(null, LineItem, null, ordId);
            }
            else if (LineItem.BasketLogic == BasketTypes.BASK || LineItem.BasketLogic == BasketTypes.FAMA || LineItem.BasketLogic == BasketTypes.NEST)
            {
                SendBlualert(null, LineItem, ordId);
            }

            // When the line has reached StorePropConstants.StrOrdStatus, missing alerts are
            // re-created: first at basket level with status false if the basket id is tracked,
            // then for the line key with status true.
            if (LineItem.Status == StorePropConstants.StrOrdStatus)
            {
                if (SentBluAlgoOms.ContainsKey(LineItem.BasketOrdId))
                {
                    FetchBlualert(LineItem, LineItem.BasketOrdId, false);
                }
                FetchBlualert(LineItem, ordId, true);
            }

        }

        /// <summary>
        /// Writes SentBluAlgoOms to a file under the user folder, creating the alert folder first
        /// so the save has a directory to write into.
        /// </summary>
        public void SaveSentBluAlgoOms()
        {
            string folderPath = Path.Combine(UFTConstants.USER_FOLDERPATH, StorePropConstants.BluAlertFolder);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            string filePath = Path.Combine(UFTConstants.USER_FOLDERPATH, StorePropConstants.BluAlertFolder, StorePropConstants.SentBluAlgoOmsFile);
            UFT_Helper.TrySave2File<Dictionary<string, bool>>(SentBluAlgoOms, filePath);
        }

        /// <summary>
        /// Restores SentBluAlgoOms from file only when nothing is held in memory yet, so a running
        /// session's entries are never replaced. The file is read directly into the field through
        /// ref.
        /// </summary>
        public void LoadSentBluAlgoOms()
        {
            if (SentBluAlgoOms.Count == 0)
            {
                string filePath = Path.Combine(UFTConstants.USER_FOLDERPATH, StorePropConstants.BluAlertFolder, StorePropConstants.SentBluAlgoOmsFile);
                if (File.Exists(filePath))
                {
                    UFT_Helper.TryDeserializeFile<Dictionary<string, bool>>(filePath, ref SentBluAlgoOms);
                }
                if (SentBluAlgoOms.Count > 0)
                {
                    string today = DateTime.Now.ToString(StorePropConstants.BluAlgoOmsDateFormat);
                    // Keeps the loaded entries only if the first key starts with today's date in
                    // BluAlgoOmsDateFormat. Only that key is checked, so the whole set is kept or
                    // cleared on it.
                    if (!SentBluAlgoOms.Keys.First().StartsWith(today))
                    {
                        SentBluAlgoOms.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Re-creates alerts for one key. With nothing stored under OrdId, it resends the full set,
        /// provided the key is marked sent. With alerts already stored, it creates only the alert
        /// types missing from the list. Status true targets the key itself, and the Update* calls
        /// get !status, so they include line and sub-line ids.
        /// </summary>
        public void FetchBlualert(LineBookItem LineItem, string OrdId, bool status)
        {
            List<BluAlItems> blualertlist = new List<BluAlItems>();
            if (!ScriptBlualert.ContainsKey(OrdId))
            {
                if (BluAlertEntryChconditionCheck(LineItem, OrdId))
                {
                    // Status false is the basket-level pass and runs only when the basket id is
                    // tracked. It uses InActive false and calls SendAlgoExeStatus with true.
                    if (!status)
                    {
                        if (SentBluAlgoOms.ContainsKey(LineItem.BasketOrdId))
                        {
                            SendBlualert(LineItem, false, true, true);
                            SendBlualert(LineItem, false, true, true, false);
                            SendBlualert(LineItem, false);
                            SendAlgoExeStatus(LineItem, true);

                        }
                    }
                    // Status true re-creates the full set with InActive true, then requests the
                    // algo-executor status.
                    if (status)
                    {
                        SendBlualert(LineItem, true, true, true);
                        SendBlualert(LineItem, true, true, true, false);
                        SendBlualert(LineItem, true);
                        SendAlgoExeStatus(LineItem, false);
                    }
                }

            }
            else
            {
                if (ScriptBlualert.TryGetValue(OrdId, out blualertlist))
                {
                    if (LineItem.ExchSeg == ExchangeTypes.NSE)
                    {
                        // No StrSl alert stored: both peers are requested. For ExchangeTypes.NSE
                        // lines with exactly one stored StrSl, only the other exchange is
                        // requested: an existing BSE alert gives (true, false) and an existing NSE
                        // alert gives (false, true). Two or more stored StrSl alerts request
                        // nothing.
                        if (blualertlist.All(t => t.AlertName != StorePropConstants.StrSl))
                        {
                            SendBlualert(LineItem, status, true, true);
                        }
                        else
                        {
                            var blalerts = blualertlist.Where(t => t.AlertName == StorePropConstants.StrSl).ToList();
                            if (blalerts.Count < 2)
                            {
                                foreach (var item in blalerts)
                                {
                                    if (item.Exchange == ExchangeTypes.BSE)
                                    {
                                        SendBlualert(LineItem, status, true, false);
                                    }
                                    else if (item.Exchange == ExchangeTypes.NSE)
                                    {
                                        SendBlualert(LineItem, status, false, true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (blualertlist.All(t => t.AlertName != StorePropConstants.StrSl))
                        {
                            SendBlualert(LineItem, status, true, true);
                        }
                    }
                    // StrSlm alerts follow the same one-missing-peer rule, through the
                    // arrival-price overload with NSESender true.
                    if (LineItem.ExchSeg == ExchangeTypes.NSE)
                    {
                        if (blualertlist.All(t => t.AlertName != StorePropConstants.StrSlm))
                        {
                            SendBlualert(LineItem, status, true, true, true);
                        }
                        else
                        {
                            var blalerts = blualertlist.Where(t => t.AlertName == StorePropConstants.StrSlm).ToList();
                            if (blalerts.Count < 2)
                            {
                                foreach (var item in blalerts)
                                {
                                    if (item.Exchange == ExchangeTypes.BSE)
                                    {
                                        SendBlualert(LineItem, status, true, false, true);
                                    }
                                    else if (item.Exchange == ExchangeTypes.NSE)
                                    {
                                        SendBlualert(LineItem, status, false, true, true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (blualertlist.All(t => t.AlertName != StorePropConstants.StrSlm))
                        {
                            SendBlualert(LineItem, status, true, true, true);
                        }
                    }

                    // A missing StrAlgoOrdComp alert is sent through the end-time-gated overload.
                    if (blualertlist.All(t => t.AlertName != StorePropConstants.StrAlgoOrdComp))
                    {
                        SendBlualert(LineItem, status);
                    }
                    // A missing Status alert is rebuilt by UpdateQtyFilled, which adds line and
                    // sub-line ids when status is true here.
                    if (blualertlist.All(t => t.AlertName != StorePropConstants.Status))
                    {
                        UpdateQtyFilled(LineItem, !status);
                    }

                    // NcrAa alerts follow the same peer rule as StrSl, but go through
                    // UpdateOrderCancelled with its Fetch1 and Fetch2 flags.
                    if (LineItem.ExchSeg == ExchangeTypes.NSE)
                    {
                        if (blualertlist.All(t => t.AlertName != StorePropConstants.NcrAa))
                        {
                            UpdateOrderCancelled(LineItem, !status, true, true);
                        }
                        else
                        {
                            var blalerts = blualertlist.Where(t => t.AlertName == StorePropConstants.NcrAa).ToList();
                            if (blalerts.Count < 2)
                            {
                                foreach (var item in blalerts)
                                {
                                    if (item.Exchange == ExchangeTypes.BSE)
                                    {
                                        UpdateOrderCancelled(LineItem, !status, true, false);
                                    }
                                    else if (item.Exchange == ExchangeTypes.NSE)
                                    {
                                        UpdateOrderCancelled(LineItem, !status, false, true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (blualertlist.All(t => t.AlertName != StorePropConstants.NcrAa))
                        {
                            UpdateOrderCancelled(LineItem, !status, true, true);
                        }
                    }
                    // A missing AlgoQfp alert is rebuilt by UpdateOrQtyFilled.
                    if (blualertlist.All(t => t.AlertName != StorePropConstants.AlgoQfp))
                    {
                        UpdateOrQtyFilled(LineItem, !status);
                    }
                }
            }
        }

        /// <summary>
        /// Like FetchBlualert(string, LineBookItem) but without waiting for the algo-executor
        /// status. It resets the fetch counters and dispatches by basket logic, and logic types
        /// outside both groups send nothing.
        /// </summary>
        public void FetchExitBlualert(LineBookItem LineItem, string ordId)
        {
            if (LineItem.BasketLogic == BasketTypes.OCORPI || LineItem.BasketLogic == BasketTypes.OCO || LineItem.BasketLogic == BasketTypes.OCOA)
            {
                TotalAlreadyBluAlertsFetched = 0;
                TotalBluAlertsFetched = 0;
                SendExitBlualert(null, LineItem, null, ordId);
                return;
            }
            if (LineItem.BasketLogic == BasketTypes.BASK || LineItem.BasketLogic == BasketTypes.FAMA || LineItem.BasketLogic == BasketTypes.NEST)
            {
                TotalAlreadyBluAlertsFetched = 0;
                TotalBluAlertsFetched = 0;
                SendBlualert(null, LineItem, ordId);
            }
        }

        /// <summary>
        /// Sends the order-cancelled alert for a line whose key is marked sent, and only when the
        /// order-cancel setting is on. Status false adds the line and sub-line ids, each only when
        /// non-empty and not "0", so status true keeps the alert at basket level.
        /// </summary>
        public void UpdateOrderCancelled(LineBookItem LineItem, bool status, bool Fetch1, bool Fetch2)
        {
            if (LineItem == null)
            {
                return;
            }
            if (BluAlertEntryChconditionCheck(LineItem, GetBluOrderKey(LineItem)))
            {
                OmsProtos.BluAlert BluAlert = new();

                BluAlert.UserId = NorenStores.userData.LoggedInUser;
                BluAlert.BasketOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.BasketOrdId);
                if (!status)
                {
                    if (!string.IsNullOrEmpty(LineItem.LineOrdId) && LineItem.LineOrdId != "0")
                    {
                        BluAlert.LineOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.LineOrdId);
                    }
                    if (!string.IsNullOrEmpty(LineItem.SubLineOrdId) && LineItem.SubLineOrdId != "0")
                    {
                        BluAlert.SubLineOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.SubLineOrdId);
                    }
                }

                if (GetBluAlertOrdCanc())
                {
                    if (LineItem.ExchSeg == ExchangeTypes.NSE)
                    {
                        if (Fetch1)
                        {
                            UpdateOrderCancelled(BluAlert, LineItem, LineItem.ScripInfo?.Exchange, LineItem.ScripInfo.Token);
                        }
                        // On ExchangeTypes.NSE lines, Fetch1 targets the line's own exchange and
                        // token, and Fetch2 targets the BSE peer when that peer has a token.
                        if (Fetch2)
                        {
                            MarketWatchItem BScripsDetails = ScripsStore.GetPeerOnExch(LineItem?.ScripInfo?.ScripInfo?.UniqueKey, ExchangeTypes.BSE);
                            if (!string.IsNullOrEmpty(BScripsDetails?.ScripInfo?.Token))
                            {
                                UpdateOrderCancelled(BluAlert, LineItem, BScripsDetails?.Exchange, BScripsDetails?.ScripInfo?.Token);
                            }
                        }
                    }
                    else
                    {
                        // Other exchanges send one alert on the line's segment and token, and the
                        // Fetch flags are not consulted.
                        UpdateOrderCancelled(BluAlert, LineItem, LineItem.ExchSeg, LineItem.ScripInfo.Token);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the order key from string ids. Examples: "10", "2", "" gives "10$2"; "10", "", ""
        /// gives "10"; "10", "", "5" gives "10$$5", since a non-empty sub-line id always yields
        /// three parts.
        /// </summary>
        public string GetBluOrderKey(LineBookItem LineItem)
        {
            string ordId = string.Empty;
            if (!string.IsNullOrEmpty(LineItem.SubLineOrdId))
            {
                ordId = LineItem.BasketOrdId + "$" + LineItem.LineOrdId + "$" + LineItem.SubLineOrdId;
            }
            else if (string.IsNullOrEmpty(LineItem.SubLineOrdId) && !string.IsNullOrEmpty(LineItem.LineOrdId))
            {
                ordId = LineItem.BasketOrdId + "$" + LineItem.LineOrdId;
            }
            else
            {
                ordId = LineItem.BasketOrdId;
            }
            return ordId;
        }

        /// <summary>
        /// Sends the Status alert while the fill is still below a share of the order quantity, with
        /// status handled as in UpdateOrderCancelled. Requests go out keyed "ORQT$" plus the
        /// trading symbol and raise TotalBluAlertsSent.
        /// </summary>
        public void UpdateQtyFilled(LineBookItem LineItem, bool status)
        {
            if (LineItem == null)
            {
                return;
            }
            // Example: StatusOfferQtyPer 10 and Qtytofill 5000 give MaxQty 500. A TotTotFillQty of
            // 300 proceeds and 600 sends nothing. A zero percentage gives MaxQty 0, so any fill of
            // zero or more is skipped.
            var MaxQty = (GetStatusOfferQtyPer() * LineItem.Qtytofill) / 100;


            if (BluAlertEntryChconditionCheck(LineItem, GetBluOrderKey(LineItem)))
            {
                if (LineItem.TotFillQty < MaxQty)
                {
                    OmsProtos.BluAlert BluAlert = new OmsProtos.BluAlert();

                    BluAlert.UserId = NorenStores.userData.LoggedInUser;
                    BluAlert.BasketOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.BasketOrdId);
                    if (!status)
                    {
                        if (!string.IsNullOrEmpty(LineItem.LineOrdId) && LineItem.LineOrdId != "0")
                        {
                            BluAlert.LineOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.LineOrdId);
                        }
                        if (!string.IsNullOrEmpty(LineItem.SubLineOrdId) && LineItem.SubLineOrdId != "0")
                        {
                            BluAlert.SubLineOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.SubLineOrdId);
                        }
                    }

                    if (GetBluAlertStatusQtyInd())
                    {
                        BluAlert.Exchange = LineItem.ExchSeg;
                        BluAlert.Token = LineItem.ScripInfo.Token;

                        // At least one of the three status percentages must be positive. Otherwise
                        // the user gets StatusErr1 and no request is made.
                        if (GetStatusOfferQtyPer() > 0 || GetStatusIssueCapPer() > 0 || GetStatusMktCapPer() > 0)
                        {
                            BluAlert.AlertName = StorePropConstants.Status;
                            // Qtytofill goes through its string form into a double. A zero result
                            // shows QtyinputErr instead of sending.
                            BluAlert.AlertValue1 = MilaBex.UFT_Convertor.GetDoubleValue(LineItem.Qtytofill.ToString());
                            BluAlert.AlertValue2 = GetStatusMktCapPer();
                            BluAlert.AlertValue3 = GetStatusIssueCapPer();
                            BluAlert.AlertValue4 = GetStatusOfferQtyPer();
                            if (BluAlert.AlertValue1 != 0)
                            {
                                BluReqBroker.BluSendAlertReq("ORQT$" + LineItem.TradSym, BluAlert, new OnResponse(OnBluApiAdminResponse));
                                TotalBluAlertsSent++;
                            }
                            else
                            {
                                UFT_Helper.ShowMessageBox(null, StorePropConstants.wrongInput, StorePropConstants.QtyinputErr, IconType.information);
                            }
                        }
                        else
                        {
                            UFT_Helper.ShowMessageBox(null, StorePropConstants.wrongInput, StorePropConstants.StatusErr1, IconType.information);
                        }
                        // The alert values are blanked even when nothing was sent.
                        FillAlertDataWithBlank(BluAlert);
                    }
                }
            }

        }
        /// <summary>
        /// Sends the AlgoQfp alert while the fill is below a share of the scrip's IssueCap.
        /// Example: QtyFillMktCapPer 2 and IssueCap 1,000,000 give MaxQty 20,000. Missing feedInfo
        /// counts as IssueCap 0, so MaxQty is 0.
        /// </summary>
        public void UpdateOrQtyFilled(LineBookItem LineItem, bool status)
        {
            if (LineItem == null)
            {
                return;
            }
            var MaxQty = (GetQtyFillMktCapPer() * (LineItem.ScripInfo.feedInfo?.IssueCap ?? 0)) / 100;

            if (BluAlertEntryChconditionCheck(LineItem, GetBluOrderKey(LineItem)))
            {
                if (LineItem.TotFillQty < MaxQty)
                {
                    OmsProtos.BluAlert BluAlert = new OmsProtos.BluAlert();

                    BluAlert.UserId = NorenStores.userData.LoggedInUser;
                    BluAlert.BasketOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.BasketOrdId);
                    if (!status)
                    {
                        if (!string.IsNullOrEmpty(LineItem.LineOrdId) && LineItem.LineOrdId != "0")
                        {
                            BluAlert.LineOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.LineOrdId);
                        }
                        if (!string.IsNullOrEmpty(LineItem.SubLineOrdId) && LineItem.SubLineOrdId != "0")
                        {
                            BluAlert.SubLineOrderId = MilaBex.UFT_Convertor.GetLongValue(LineItem.SubLineOrdId);
                        }
                    }

                    if (GetBluAlertQtyFilled())
                    {
                        MarketWatchItem BScripsDetailItems = null;

                        BluAlert.AlertName = StorePropConstants.AlgoQfp;
                        BluAlert.Exchange = LineItem.ExchSeg;
                        BluAlert.Token = LineItem.ScripInfo.Token;

                        // The request is built only when the line has feed info. For
                        // ExchangeTypes.NSE lines, AlertValue1 takes IssueCap from slot 0 of
                        // GetScripData, and other lines use their own feed.
                        if (LineItem.ScripInfo.feedInfo != null)
                        {
                            if (LineItem.ExchSeg == ExchangeTypes.NSE)
                            {
                                var scripMasterData = GetScripData(LineItem.ScripInfo.ScripInfo.UniqueKey);
                                if (scripMasterData != null)
                                {
                                    BScripsDetailItems = scripMasterData[0];
                                }
                                BluAlert.AlertValue1 = BScripsDetailItems.feedInfo.IssueCap;

                            }
                            else if (LineItem.ScripInfo.feedInfo != null)
                            {
                                BluAlert.AlertValue1 = LineItem.ScripInfo.feedInfo.IssueCap;
                            }
                            BluAlert.AlertValue2 = GetQtyFillMktCapPer();

                            // Sends keyed "MCQFP$" plus the trading symbol when both IssueCap and
                            // the percentage are positive. A zero percentage shows MktcapErr, and
                            // a zero IssueCap sends nothing and shows nothing.
                            if (BluAlert.AlertValue1 > 0)
                            {

                                if (BluAlert.AlertValue2 > 0)
                                {
                                    BluReqBroker.BluSendAlertReq("MCQFP$" + LineItem.TradSym, BluAlert, new OnResponse(OnBluApiAdminResponse));
                                    TotalBluAlertsSent++;
                                }
                                else
                                {
                                    UFT_Helper.ShowMessageBox(null, StorePropConstants.mktCapTitle, StorePropConstants.MktcapErr, IconType.information);
                                }
                            }
                        }
                        FillAlertDataWithBlank(BluAlert);
                    }
                }
            }
        }

        /// <summary>
        /// Sets up alerts for an accepted basket item without the login or SentBluAlgoOms checks.
        /// Line and sub-line ids are always included when present and not "0". Order-cancelled,
        /// Status and AlgoQfp sections run independently by setting and share one BluAlert object.
        /// </summary>
        public void BluOpenBasket(BasketAcceptItemData OpenBasketItemData)
        {
            OmsProtos.BluAlert BluAlert = new();
            BluAlert.UserId = NorenStores.userData.LoggedInUser;
            BluAlert.BasketOrderId = MilaBex.UFT_Convertor.GetLongValue(OpenBasketItemData.BasketOrdId);
            if (!string.IsNullOrEmpty(OpenBasketItemData.LineOrdId) && OpenBasketItemData.LineOrdId != "0")
            {
                BluAlert.LineOrderId = MilaBex.UFT_Convertor.GetLongValue(OpenBasketItemData.LineOrdId);
            }
            if (!string.IsNullOrEmpty(OpenBasketItemData.SubLineOrdId) && OpenBasketItemData.SubLineOrdId != "0")
            {
                BluAlert.SubLineOrderId = MilaBex.UFT_Convertor.GetLongValue(OpenBasketItemData.SubLineOrdId);
            }
            if (GetBluAlertOrdCanc())
            {
                // ExchangeTypes.NSE items get the order-cancelled alert on slot 0 of GetScripData,
                // and on slot 1 too when that peer has a token.
                if (OpenBasketItemData.Exchange == ExchangeTypes.NSE)
                {
                    MarketWatchItem BseScripsDetailItems = null;
                    MarketWatchItem NseScripsDetailItems = null;
                    var scripMasterData = GetScripData(OpenBasketItemData.ScripInfo.ScripInfo.UniqueKey);
                    if (scripMasterData != null)
                    {
                        NseScripsDetailItems = scripMasterData[0];
                        if (scripMasterData.Count > 1)
                        {
                            BseScripsDetailItems = scripMasterData[1];
                        }
                    }
                    UpdateOrderCancelled(BluAlert, OpenBasketItemData, NseScripsDetailItems?.Exchange, NseScripsDetailItems?.Token);
                    if (!string.IsNullOrEmpty(BseScripsDetailItems?.ScripInfo?.Token))
                    {
                        UpdateOrderCancelled(BluAlert, OpenBasketItemData, BseScripsDetailItems?.Exchange, BseScripsDetailItems?.ScripInfo?.Token);
                    }

                }
                else
                {
                    UpdateOrderCancelled(BluAlert, OpenBasketItemData, OpenBasketItemData.Exchange, OpenBasketItemData.ScripInfo.Token);
                }
            }
            if (GetBluAlertStatusQtyInd())
            {
                BluAlert.Exchange = OpenBasketItemData.Exchange;
                BluAlert.Token = OpenBasketItemData.ScripInfo.Token;

                // Same rules as UpdateQtyFilled, but QtyToFill is converted from the item's
                // string, and there is no fill-threshold check first.
                if (GetStatusOfferQtyPer() > 0 || GetStatusIssueCapPer() > 0 || GetStatusMktCapPer() > 0)
                {
                    BluAlert.AlertName = StorePropConstants.Status;
                    BluAlert.AlertValue1 = MilaBex.UFT_Convertor.GetDoubleValue(OpenBasketItemData.QtyToFill);
                    BluAlert.AlertValue2 = GetStatusMktCapPer();
                    BluAlert.AlertValue3 = GetStatusIssueCapPer();
                    BluAlert.AlertValue4 = GetStatusOfferQtyPer();
                    if (BluAlert.AlertValue1 != 0)
                    {
                        BluReqBroker.BluSendAlertReq("ORQT$" + OpenBasketItemData.TrdSym, BluAlert, new OnResponse(OnBluApiAdminResponse));
                        TotalBluAlertsSent++;
                    }
                    else
                    {
                        UFT_Helper.ShowMessageBox(null, StorePropConstants.wrongInput, StorePropConstants.QtyinputErr, IconType.information);
                    }
                }
                else
                {
                    UFT_Helper.ShowMessageBox(null, StorePropConstants.wrongInput, StorePropConstants.StatusErr1, IconType.information);
                }
                FillAlertDataWithBlank(BluAlert);
            }
            // Same request as UpdateOrQtyFilled without the fill threshold. Unlike that method, a
            // zero IssueCap here tells the user with Issuecaperr.
            if (GetBluAlertQtyFilled())
            {
                MarketWatchItem BScripsDetailItems = null;
                BluAlert.AlertName = StorePropConstants.AlgoQfp;
                BluAlert.Exchange = OpenBasketItemData.Exchange;
                BluAlert.Token = OpenBasketItemData.ScripInfo.Token;
                if (OpenBasketItemData.ScripInfo.feedInfo != null)
                {
                    if (OpenBasketItemData.Exchange == ExchangeTypes.NSE)
                    {
                        var scripMasterData = GetScripData(OpenBasketItemData.ScripInfo.ScripInfo.UniqueKey);
                        if (scripMasterData != null)
                        {
                            BScripsDetailItems = scripMasterData[0];
                        }
                        BluAlert.AlertValue1 = BScripsDetailItems.feedInfo.IssueCap;

                    }
                    else if (OpenBasketItemData.ScripInfo.feedInfo != null)
                    {
                        BluAlert.AlertValue1 = OpenBasketItemData.ScripInfo.feedInfo.IssueCap;
                    }
                    BluAlert.AlertValue2 = GetQtyFillMktCapPer();

                    if (BluAlert.AlertValue1 > 0)
                    {
                        if (BluAlert.AlertValue2 > 0)
                        {
                            BluReqBroker.BluSendAlertReq("MCQFP$" + OpenBasketItemData.TrdSym, BluAlert, new OnResponse(OnBluApiAdminResponse));
                            TotalBluAlertsSent++;
                        }
                        else
                        {
                            UFT_Helper.ShowMessageBox(null, StorePropConstants.mktCapTitle, StorePropConstants.MktcapErr, IconType.information);
                        }
                    }
                    else
                    {
                        UFT_Helper.ShowMessageBox(null, StorePropConstants.mktCapTitle, StorePropConstants.Issuecaperr, IconType.information);
                    }
                }
                FillAlertDataWithBlank(BluAlert);
            }

        }

        /// <summary>
        /// Reply handler for BluSendAlertReq requests. Dispatcher.Invoke runs the body on the WPF
        /// UI thread, because it shows pop-ups and touches the report view model.
        /// </summary>
        public void OnBluApiAdminResponse(ProtoBuf.IExtensible ieBase, bool success, byte[] contextData, byte[] context)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                OmsProtos.OiStatus oiStatus = ieBase as OmsProtos.OiStatus;
                if (success)
                {
                    MilaBex.NorenUtils.CheckForErrCode(context, "");
                    TotalAlreadyBluAlertsSent++;
                    // Example: three requests sent; the third successful reply makes the counts
                    // equal, the report is created if needed and refreshed, and both counters go
                    // back to zero. Failed replies do not raise TotalAlreadyBluAlertsSent.
                    if (TotalAlreadyBluAlertsSent == TotalBluAlertsSent)
                    {
                        if (NorenStores.bluAlertReportVM == null)
                        {
                            NorenStores.bluAlertReportVM = new BluAlertReportVM();
                        }
                        NorenStores.bluAlertReportVM?.RefreshAllAlert();
                        TotalBluAlertsSent = 0;
                        this.TotalAlreadyBluAlertsSent = 0;
                    }
                }
                else
                {
                    // A failure with an OiStatus shows the contact-admin pop-up. A "Timeout"
                    // status gets the plain message, other statuses get the status and OiId
                    // appended, and every such failure is logged as an error.
                    if (oiStatus != null)
                    {
                        string basketdata = oiStatus.OI_STATUS;
                        if (!string.IsNullOrEmpty(oiStatus.OiId))
                        {
                            basketdata = basketdata + " / " + oiStatus.OiId;
                        }
                        if (oiStatus.OI_STATUS == "Timeout")
                        {
                            UFT_Helper.ShowPopUpMessage(null, MultiPopUpCategory.project_syvadex, StorePropConstants.contactAdmin, IconType.information);
                        }
                        else
                        {
                            UFT_Helper.ShowPopUpMessage(null, MultiPopUpCategory.project_syvadex, StorePropConstants.contactAdmin1 + basketdata, IconType.warning);
                        }

                        //updatetolog
                        UFT_Helper.ShowLogMessage(StorePropConstants.blualertfailed + basketdata, "", LogMsgType.Error);
                    }
                }
            });
        }

        /// <summary>
        /// Reply handler for alert fetches, also run on the UI thread. A success counts toward
        /// TotalBluAlertsFetched and refreshes the report when the counts match, without resetting
        /// them. A failure is only logged.
        /// </summary>
        private void OnBluAlertFetchResponse(ProtoBuf.IExtensible ieBase, bool success, byte[] contextData, byte[] context)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                OmsProtos.OiStatus oiStatus = ieBase as OmsProtos.OiStatus;
                if (success)
                {
                    MilaBex.NorenUtils.CheckForErrCode(context, "");
                    TotalAlreadyBluAlertsFetched++;
                    if (TotalAlreadyBluAlertsFetched == TotalBluAlertsFetched)
                    {
                        if (NorenStores.bluAlertReportVM == null)
                        {
                            NorenStores.bluAlertReportVM = new BluAlertReportVM();
                        }
                        NorenStores.bluAlertReportVM?.RefreshAllAlert();
                    }
                }
                else
                {
                    if (oiStatus != null)
                    {
                        string wantdata = " OIStatus : " + oiStatus.OI_STATUS;
                        if (!string.IsNullOrEmpty(oiStatus.OiId))
                        {
                            wantdata = wantdata + " / " + oiStatus.OiId;
                        }

                        //updatetolog
                        UFT_Helper.ShowLogMessage(wantdata, "", LogMsgType.Error);
                    }
                }
            });
        }

        /// <summary>
        /// Reply handler for SendAlgoExeStatus. The context bytes are decoded as ASCII to get back
        /// the order key.
        /// </summary>
        internal void OnGetBluAlgoExecutionResponse(ProtoBuf.IExtensible ieBase, bool success, byte[] contextData, byte[] context)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                OmsProtos.AlgoExecutor evt = ieBase as OmsProtos.AlgoExecutor;
                string ordId = string.Empty;
                if (contextData != null)
                {
                    ordId = System.Text.Encoding.ASCII.GetString(contextData);
                }

                if (success)
                {
                    if (!string.IsNullOrEmpty(ordId))
                    {
                        // A success marks the key true, which lets FetchBlualert(string,
                        // LineBookItem) go on for this order. A failure leaves it false, and that
                        // method keeps returning early.
                        if (BluAlgoExecErrOrder.ContainsKey(ordId))
                        {
                            BluAlgoExecErrOrder[ordId] = true;
                        }
                    }

                    // The success log adds "Order Id" and the line id only when the basket and
                    // line ids sum to more than zero.
                    if (evt != null)
                    {
                        //show log
                        string orderids = (evt.BasketOrderId + evt.LineOrderId) > 0 ? ("Order Id " + evt.LineOrderId.ToString()) : string.Empty;
                        //updatetolog
                        UFT_Helper.ShowLogMessage(StorePropConstants.desAlgoExVal + orderids, "", LogMsgType.Success);
                    }
                }
            });
        }
        #endregion
    }
}
