/*
 * Loads a report through NorenStores.RedParamsWrapper in chained stages and shows it in two grids.
 * Each stage queues one query per key in _queryDict under a new id, plus a final action that
 * starts the next stage. DequeueActionFromDictionary runs one entry at a time and records its id
 * in _retryTriggKey. Callbacks drop responses with another id, hand data rows to AddSymbol, and on
 * the closing handshake remove that id and run the next entry. The main report goes from exchanges
 * to symbols to users into OtrReportList, and a drill-down on the selected row goes through algo
 * ids into OtrDrilDwnList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using MilaBex;
using SyreVex;
using OmsProtos;
using static SyvaDex.UFTConstants;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using DevExpress.Xpf.Ribbon;
using System.Data;
using System.Xml.Linq;

namespace SyvaDex
{
    internal class OtrRepParams
    {
    }
    public class OtrReportViewModel : BaseWinViewModel
    {
        OtrReportWin _otrReportWin;

        /// <summary>
        /// This counter grows across all runs and is never reset, so every queued query gets an id
        /// not used before, and a late response to an earlier query cannot match _retryTriggKey.
        /// </summary>
        private int _queueCountId = 0;

        // List for Grid
        private NorenCollection<OtrRepParamsItem> _otrReportList;
        private NorenCollection<OtrRepParamsItem> _otrDrilDwnList;

        // Selected Item for Grid
        private OtrRepParamsItem _selectedItem;

        private string _inputTriggerKey = string.Empty;
        /// <summary>
        /// These hold the parameters of the query in flight. GetOtrReport sets them and AddSymbol
        /// reads them to build keys, which stay correct only because one query runs at a time.
        /// </summary>
        private string _exchange = string.Empty;
        private string _symbol = string.Empty;
        private string _strategyId = string.Empty;
        private string _algoId = string.Empty;

        /// <summary>
        /// Holds the _queryDict id being run, as a string. CheckToProceed compares every response
        /// against it.
        /// </summary>
        private string _retryTriggKey = string.Empty;


        private RelayCommand _cmdClearORepList;
        private RelayCommand _cmdEnter;


        /// <summary>
        /// Maps each exchange|symbol|user key to the first row received for it. It feeds the main
        /// grid and later the drill-down.
        /// </summary>
        private Dictionary<string, OmsProtos.OtrParam> _otrRepQuryList;
        /// <summary>
        /// Maps each exchange|symbol|strategy|algo key to the first row received for it. It feeds
        /// the drill-down grid.
        /// </summary>
        private Dictionary<string, OmsProtos.OtrParam> _otrDdQuryList;

        // Dictionary to store query id and Action
        Dictionary<int, System.Action> _queryDict;

        /// <summary>
        /// These are stage inputs. The first holds exchange|symbol keys, the second
        /// exchange|symbol|user keys, and the third four-part keys for the detail queries.
        /// </summary>
        HashSet<string> _otrQueryListOne;
        HashSet<string> _otrQueryListTwo;
        HashSet<string> _otrQueryListThree;

        // Constructor
        public OtrReportViewModel()
        {
            OtrReportList = new NorenCollection<OtrRepParamsItem>();
            OtrDrilDwnList = new NorenCollection<OtrRepParamsItem>();

            cmdEnter = new(GetDrillDownData);
            cmdClearORepList = new(ClearOtrReportList);

            _otrQueryListOne = new HashSet<string>();
            _otrQueryListTwo = new HashSet<string>();
            _otrQueryListThree = new HashSet<string>();

            _queryDict = new Dictionary<int, System.Action>();
            _otrRepQuryList = new Dictionary<string, OmsProtos.OtrParam>();
            _otrDdQuryList = new Dictionary<string, OmsProtos.OtrParam>();
        }

        public NorenCollection<OtrRepParamsItem> OtrReportList
        {
            get => _otrReportList;
            set
            {
                if (Equals(_otrReportList, value)) return; _otrReportList = value;
				RaisePropertyChanged("OtrReportList");
            }
        }
        public NorenCollection<OtrRepParamsItem> OtrDrilDwnList
        {
            get => _otrDrilDwnList;
            set
            {
                if (Equals(_otrDrilDwnList, value)) return; _otrDrilDwnList = value;
				RaisePropertyChanged("OtrDrilDwnList");
			}
        }

        public OtrRepParamsItem selectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value)) return; _selectedItem = value;
				RaisePropertyChanged("selectedItem");
			}
        }
        public RelayCommand cmdClearORepList
        {
            get => _cmdClearORepList;
            set
            {
                if (Equals(_cmdClearORepList, value)) return; _cmdClearORepList = value;
                RaisePropertyChanged("cmdClearORepList");
            }
        }

        public RelayCommand cmdEnter
        {
            get => _cmdEnter;
            set
            {
                if (Equals(_cmdEnter, value)) return; _cmdEnter = value;
				RaisePropertyChanged("cmdEnter");
			}
        }
        internal OtrReportWin SetOtrReportWin(OtrReportWin win) => _otrReportWin = win;
        /// <summary>
        /// Ignores null messages and messages that are not OtrParam. The row is filed by the stage
        /// that asked: symbol names become exchange|symbol keys, user ids become three-part keys,
        /// algo ids become four-part keys, and an order-algo row is stored under the current
        /// query's key. The later Split('|') calls expect RKC to join the parts with '|'.
        /// </summary>
        private void AddSymbol(string triggerKey, ProtoBuf.IExtensible resp)
        {
            if (resp == null)
                return;

            if (!(resp is OmsProtos.OtrParam otrRepRow))
                return;

            if (triggerKey == UFT_Keys.TK_SYMBOL_NAME)
            {
                if (otrRepRow.SymbolNames != null)
                {
                    foreach (string symbol in otrRepRow.SymbolNames)
                    {
                        _otrQueryListOne.Add(_exchange + RKC + symbol);
                    }
                }
            }
            else if (triggerKey == UFT_Keys.TK_USER_ID)
            {
                if (otrRepRow.UserIds != null)
                {
                    string tmpKey;
                    foreach (string user in otrRepRow.UserIds)
                    {
                        tmpKey = _exchange + RKC + _symbol + RKC + user;
                        _otrQueryListTwo.Add(tmpKey);
                        // Several rows can name the same user, and only the first one received is
                        // kept.
                        if (_otrRepQuryList.ContainsKey(tmpKey) == false)
                        {
							_otrRepQuryList.Add(tmpKey, otrRepRow);
						}
					}
                }
            }
			else if (triggerKey == UFT_Keys.TK_ALGO_ID)
			{
				if (otrRepRow.AlgoIds != null)
				{
					foreach (string algoId in otrRepRow.AlgoIds)
					{
						string otrKey = _exchange + RKC + _symbol + RKC + _strategyId + RKC + algoId;
						_otrQueryListThree.Add(otrKey);
					}

				}
            }
            else if (triggerKey == UFT_Keys.TK_ORDER_ALGO_ID)
            {
                if (otrRepRow.AlgoIds != null)
                {
                    string tmpOtrKey;

					// This key comes from the query fields, not from the row's AlgoIds, so each
					// query stores at most one row.
					tmpOtrKey = _exchange + RKC + _symbol + RKC + _strategyId + RKC + _algoId;
					if (_otrDdQuryList.ContainsKey(tmpOtrKey) == false)
					{
						_otrDdQuryList.Add(tmpOtrKey, otrRepRow);
					}
				}
			}
        }


        /// <summary>
        /// Records the parameters before sending so that AddSymbol, which runs as the responses
        /// arrive, builds keys for this query.
        /// </summary>
        private void GetOtrReport(SyreVex.OnResponse callback, string exchange, string symbol, string strategyId, string algoId, int queueId)
        {
            _exchange = exchange;
            _symbol = symbol;
            _strategyId = strategyId;
            _algoId = algoId;
            NorenStores.RedParamsWrapper.GetOtrReport(callback, exchange, symbol, strategyId, algoId, queueId);
        }

        internal void CheckDict()
        {
            // An entry left in _queryDict means a chain is still running. Clearing it empties the
            // queue so the chain cannot advance and the next GetOtrReportData is not refused.
            if (_queryDict.Count > 0)
            {
                ClearOrReportLists();
            }
        }

        private void ClearOtrReportList()
        {
			// Clears only when the dialog returns 1; any other result leaves the report as it is.
			if (UFT_Helper.ShowMessageBox(_otrReportWin, "By clicking OK report will be cleared", "Are you sure you want to clear?", MsgBoxButtons.OKCancel, IconType.Question, true, string.Empty) != 1) 
				return;

			ClearOrReportLists();
		}

        /// <summary>
        /// Resets every list, map and query field, but not _queueCountId, so ids stay unique across
        /// runs.
        /// </summary>
        public void ClearOrReportLists()
        {
            _queryDict.Clear();
            _otrRepQuryList.Clear();
            _otrQueryListOne.Clear();
            _otrQueryListTwo.Clear();
            OtrReportList.Clear();
            OtrDrilDwnList.Clear();
            _otrQueryListThree.Clear();
            _otrDdQuryList.Clear();

            _exchange = string.Empty;
            _symbol = string.Empty;
            _strategyId = string.Empty;
            _algoId = string.Empty;
            _retryTriggKey = string.Empty;

        }

        internal void GetOtrReportData()
        {
            // A non-empty _queryDict means another chain is in flight, and starting a second would
            // mix keys built from the shared fields.
            if (_queryDict.Count != 0)
            {
                UFT_Helper.ShowMessageBox(_otrReportWin, "Wait for the query to complete", "Query In Progress", IconType.Info);
                return;
            }
			ClearOrReportLists();

            System.Action nextAct;
            foreach (string exchange in NorenStores.userData.UserExchSegs)
            {
                // Worked example: with two exchanges and _queueCountId at 0, the exchanges get ids
                // 1 and 2 and ProcessOrQueryListOne gets id 3. When First() yields entries in the
                // order added, id 1 runs first. Its handshake removes 1 and runs 2, and the
                // handshake for 2 removes 2 and runs 3.
                var device = new { exc = exchange, id = ++_queueCountId };

                // The lambda captures this pass's exchange and id, so each queued query sends its
                // own values when it is finally run.
                _queryDict.Add(device.id, new System.Action(() => GetOtrReport(new OnResponse(GetOtrRepFuncOne), device.exc, string.Empty, string.Empty, string.Empty, device.id)));
            }

            nextAct = new System.Action(ProcessOrQueryListOne);

            _queryDict.Add(++_queueCountId, nextAct);

            // Passing -1 removes nothing and just starts the first queued entry.
            DequeueActionFromDictionary(-1);
        }
        private void ProcessOrQueryListOne()
        {
            // This runs as the final queued action, which DequeueActionFromDictionary invokes
            // without removing. It therefore clears its own entry here before queueing the next
            // stage.
            _queryDict.Clear();

            // If no symbols came back, the chain ends here with _queryDict empty, so new queries
            // are allowed.
            if (_otrQueryListOne.Count == 0)
                return;

            foreach (string symbolData in _otrQueryListOne)
            {
                // Each key is exchange|symbol, so exSym[0] is the exchange and exSym[1] the
                // symbol.
                var device = new { id = ++_queueCountId, exSym = symbolData.Split('|') };

                _queryDict.Add(device.id, new System.Action(() => GetOtrReport(new OnResponse(GetOtrRepFuncTwo), device.exSym[0], device.exSym[1], string.Empty, string.Empty, device.id)));
            }

            System.Action nextAct;

            nextAct = new System.Action(ProcessOrQueryListTwo);

            _queryDict.Add(++_queueCountId, nextAct);

            DequeueActionFromDictionary(-1);
        }

        /// <summary>
        /// This is the final stage of the main report: it turns the stored user rows into grid
        /// rows, keeping one row per exchange and symbol.
        /// </summary>
        private void ProcessOrQueryListTwo()
        {
            _queryDict.Clear();

            string[] exSymUser;
            string exc, sym, user;

            string tmpKey;
            OtrRepParamsItem repItem;
            List<string> tmpChkList = new List<string>();
            foreach (KeyValuePair<string, OmsProtos.OtrParam> kvPair in _otrRepQuryList)
            {
                exc = string.Empty;
                sym = string.Empty;
                user = string.Empty;
                exSymUser = kvPair.Key.Split('|');
                // Missing parts stay empty, so a short key still yields a row instead of throwing.
                if (exSymUser != null)
                {
                    if (exSymUser.Length > 0)
                        exc = exSymUser[0];
                    if (exSymUser.Length > 1)
                        sym = exSymUser[1];
                    if (exSymUser.Length > 2)
                        user = exSymUser[2];
                }

                tmpKey = exc + RKC + sym;
                // Example: keys A|X|u1 and A|X|u2 give a single row, built from whichever comes
                // first in _otrRepQuryList.
                if (tmpChkList.Contains(tmpKey))
                    continue;
				tmpChkList.Add(tmpKey);


                repItem = new OtrRepParamsItem(exc, sym, user, string.Empty, kvPair.Value);
                OtrReportList.AddNext(repItem);
            }

            OtrReportList.Update(false);

            UFT_Helper.ShowLogMessage(nameof(ProcessOrQueryListTwo), string.Empty, LogMsgType.INFO);
        }

        /// <summary>
        /// Removes the completed query's id, then runs whatever First() returns and records its id.
        /// On an empty dictionary it does nothing, which is how a chain ends.
        /// </summary>
        private void DequeueActionFromDictionary(int keyToBeRemoved)
        {
            if (keyToBeRemoved != -1)
                _queryDict.Remove(keyToBeRemoved);

            if (_queryDict.Count == 0)
                return;

            KeyValuePair<int, System.Action> kvp = _queryDict.First();
            _retryTriggKey = kvp.Key.ToString();
            kvp.Value.Invoke();
        }
        /// <summary>
        /// Needs a selected row and no running chain. It queues one query per stored key that
        /// matches the selected exchange and symbol, passing the key's third part (filled by
        /// AddSymbol from UserIds) as the strategy argument. The replies become four-part keys for
        /// ProcessOrDdQueryListOne.
        /// </summary>
        internal void GetDrillDownData()
        {
            if (selectedItem == null)
                return;

            if (_queryDict.Count != 0)
            {
                UFT_Helper.ShowMessageBox(_otrReportWin, "Wait for the query to complete", "Query In Progress", IconType.Info);
                return;
            }

            // Only drill-down state is cleared; _otrRepQuryList is kept because the loop below
            // reads it.
            OtrDrilDwnList.Clear();

            _otrQueryListThree.Clear();
            _otrDdQuryList.Clear();

            string[] exSymStrAl;
            string exc, sym, strAl;
            foreach (KeyValuePair<string, OmsProtos.OtrParam> kvPair in _otrRepQuryList)
            {
                exc = string.Empty;
                sym = string.Empty;
                strAl = string.Empty;

                exSymStrAl = kvPair.Key.Split('|');

				 if (exSymStrAl != null)
                {
                    if (exSymStrAl.Length > 0)
                        exc = exSymStrAl[0];
                    if (exSymStrAl.Length > 1)
                        sym = exSymStrAl[1];
                    if (exSymStrAl.Length > 2)
                        strAl = exSymStrAl[2];
				}

				if (selectedItem.Exchange != exc || selectedItem.Symbol != sym)
                    continue;

				var device = new { exc, sym, strAl, id = ++_queueCountId };

                _queryDict.Add(device.id, new System.Action(() => GetOtrReport(new OnResponse(GetOrRepDrilDwnFuncOne), device.exc, device.sym, device.strAl, string.Empty, device.id)));

            }

            System.Action nextAct;

            nextAct = new System.Action(ProcessOrDdQueryListOne);

            // If no key matched, this is the only entry. It runs at once, finds _otrQueryListThree
            // empty and ends the chain.
            _queryDict.Add(++_queueCountId, nextAct);

            DequeueActionFromDictionary(-1);
        }



        private void ProcessOrDdQueryListOne()
        {
            // Clears itself the same way as ProcessOrQueryListOne, since it also runs as the final
            // queued action.
            _queryDict.Clear();
            if (_otrQueryListThree.Count == 0)
                return;

            foreach (string symStrAlId in _otrQueryListThree)
            {
                // Keys are exchange|symbol|strategy|algo, so indexes 0 to 3 fill all four query
                // parameters.
                var device = new { id = ++_queueCountId, exSymStrAlAl = symStrAlId.Split('|') };

                _queryDict.Add(device.id, new System.Action(() => GetOtrReport(new OnResponse(GetOrRepDrilDwnFuncTwo), device.exSymStrAlAl[0], device.exSymStrAlAl[1], device.exSymStrAlAl[2], device.exSymStrAlAl[3], device.id)));
            }

            System.Action nextAct;

            nextAct = new System.Action(ProcOrDdQryListTwo);

            _queryDict.Add(++_queueCountId, nextAct);

            DequeueActionFromDictionary(-1);
        }

        /// <summary>
        /// Builds one drill-down row per stored key, with no deduplication, unlike the main grid.
        /// </summary>
        private void ProcOrDdQryListTwo()
        {
            _queryDict.Clear();

            string[] exSymStrAlAl;
            string exc, sym, strAl, algoId;

            OtrRepParamsItem repItem;
            foreach (KeyValuePair<string, OmsProtos.OtrParam> kvPair in _otrDdQuryList)
            {
                exc = string.Empty;
                sym = string.Empty;
                strAl = string.Empty;
                algoId = string.Empty;
                exSymStrAlAl = kvPair.Key.Split('|');
				if (exSymStrAlAl != null)
                {
                    if (exSymStrAlAl.Length > 0)
                        exc = exSymStrAlAl[0];
                    if (exSymStrAlAl.Length > 1)
                        sym = exSymStrAlAl[1];
                    if (exSymStrAlAl.Length > 2)
                        strAl = exSymStrAlAl[2];
                    if (exSymStrAlAl.Length > 3)
                        algoId = exSymStrAlAl[3];
				}

				repItem = new OtrRepParamsItem(exc, sym, strAl, algoId, kvPair.Value);
                OtrDrilDwnList.AddNext(repItem);
            }

            OtrDrilDwnList.Update(false);

            UFT_Helper.ShowLogMessage(nameof(ProcOrDdQryListTwo), string.Empty, LogMsgType.INFO);
        }


        /// <summary>
        /// A response belongs to the query in flight only if its bytes, read as ASCII, equal
        /// _retryTriggKey. Null responses and other ids are ignored.
        /// </summary>
        private bool CheckToProceed(byte[] resp)
        {
            if (resp == null)
                return false;

            if (Encoding.ASCII.GetString(resp) != _retryTriggKey)
                return false;

            return true;
        }


        /// <summary>
        /// All four callbacks share one shape. Dispatcher.Invoke runs the body on the UI thread and
        /// waits, so the shared state is touched by one thread only. Non-handshake messages carry
        /// rows, and the handshake carries the id whose completion advances the queue. Exceptions
        /// are logged, not rethrown.
        /// </summary>
        private void GetOtrRepFuncOne(ProtoBuf.IExtensible repMsg, bool handshake, byte[] response, byte[] sender)
        {
            Application.Current.Dispatcher.Invoke(() => {
                try
                {
                    if (CheckToProceed(response) == false)
                        return;

                    if (handshake == false)
                    {
                        AddSymbol(UFT_Keys.TK_SYMBOL_NAME, repMsg);
                        return;
                    }
					// The response text is the query id, and parsing it tells
					// DequeueActionFromDictionary which entry to remove.
					DequeueActionFromDictionary(SyreVex.GeneralConvertor.GetIntValue(Encoding.ASCII.GetString(response)));
				}
				catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            });

        }

        /// <summary>
        /// This is the second stage of the main report: rows are filed as user ids.
        /// </summary>
        private void GetOtrRepFuncTwo(ProtoBuf.IExtensible repMsg, bool handshake, byte[] response, byte[] sender)
        {
            Application.Current.Dispatcher.Invoke(() => {
                try
                {
                    if (CheckToProceed(response) == false)
                        return;

                    if (handshake == false)
                    {
                        AddSymbol(UFT_Keys.TK_USER_ID, repMsg);
                        return;
                    }
					DequeueActionFromDictionary(SyreVex.GeneralConvertor.GetIntValue(Encoding.ASCII.GetString(response)));
				}
				catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            });
        }

        /// <summary>
        /// This is the first drill-down stage: rows are filed as algo ids.
        /// </summary>
        private void GetOrRepDrilDwnFuncOne(ProtoBuf.IExtensible repMsg, bool handshake, byte[] response, byte[] sender)
        {
            Application.Current.Dispatcher.Invoke(() => {
                try
                {
                    if (CheckToProceed(response) == false)
                        return;

                    if (handshake == false)
                    {
                        AddSymbol(UFT_Keys.TK_ALGO_ID, repMsg);
                        return;
                    }
					DequeueActionFromDictionary(SyreVex.GeneralConvertor.GetIntValue(Encoding.ASCII.GetString(response)));
				}
				catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            });

        }

        /// <summary>
        /// This is the final drill-down detail stage: each row is stored once under the current
        /// query's key.
        /// </summary>
        private void GetOrRepDrilDwnFuncTwo(ProtoBuf.IExtensible repMsg, bool handshake, byte[] response, byte[] sender)
        {
            Application.Current.Dispatcher.Invoke(() => {
                try
                {
                    if (CheckToProceed(response) == false)
                        return;

                    if (handshake == false)
                    {
                        AddSymbol(UFT_Keys.TK_ORDER_ALGO_ID, repMsg);
                        return;
                    }
					DequeueActionFromDictionary(SyreVex.GeneralConvertor.GetIntValue(Encoding.ASCII.GetString(response)));
				}
				catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            });
        }
    }
}
