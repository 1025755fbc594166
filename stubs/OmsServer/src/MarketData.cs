// Stand-in for the trading servers (stubs/OmsServer): the market data screens' requests. Top and bottom N
// (smGtTopNKys, smGtTopN, smGtBtmN), an exchange's indices (smGtIdxs) and the scanners (smGtScnGrps, smGtScnDtls),
// from the scrip file and this run's prices, ticks and fills; the exchange messages (smGtExchMsgs and the EXCH_MSG
// pushes) of data/exchmsgs.txt; the scrip info (smGtCmpInf and the financial statements, results and ratios) from
// data/companies.txt, data/financials.txt and data/corpactions.txt. Own code.
using System.Globalization;
using System.Text;
using CozyMQ.LoadBalancing.Request;
using CozyMQFramework;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyTopNKeys = "smGtTopNKys";
        public const string KeyTopN = "smGtTopN";
        public const string KeyBottomN = "smGtBtmN";
        public const string KeyIndices = "smGtIdxs";
        public const string KeyExchMessages = "smGtExchMsgs";
        public const string KeyScannerGroups = "smGtScnGrps";
        public const string KeyScannerDetails = "smGtScnDtls";
        public const string KeyCompanyInfo = "smGtCmpInf";
        public const string KeyConsolidBalSheet = "smGtCnsBlSht";
        public const string KeyConsolidPnL = "smGtCnsPnL";
        public const string KeyConsolidRatios = "smGtCnsRtos";
        public const string KeyConsolidResult = "smGtCnsRslt";
        public const string KeyStandAlnBalSheet = "smGtStdBlSht";
        public const string KeyStandAlnPnL = "smGtStdPnL";
        public const string KeyStandAlnResult = "smGtStdRslt";

        /// <summary>[EXCH_MSG]: the exchanges' broadcast messages (ExchangeBcstMsg).</summary>
        public const string TopicExchMessage = "EXCH_MSG";

        /// <summary>What the top and bottom N rank by: this run's traded quantity, traded value, change from the close.</summary>
        public const string CriterionVolume = "Volume";
        public const string CriterionValue = "Value";
        public const string CriterionChange = "% Change";
        public static readonly string[] TopNCriteria = { CriterionVolume, CriterionValue, CriterionChange };
        /// <summary>How many scrips a top or bottom N gives.</summary>
        public const int TopNCount = 10;

        /// <summary>The instrument (scrips.txt) of an index.</summary>
        public const string InstrumentIndex = "INDEX";

        // The scanner commands the terminal sends (NorenConstants.UFT_CMDSTR_*) that the stand-in computes.
        public const string ScanAnalysis = "UFT_CMDSTR_GETANALYSIS";
        public const string ScanIndexAnalysis = "UFT_CMDSTR_GETINDEXANALYSIS";
        public const string ScanRealTime = "UFT_CMDSTR_GETREALTIMEDATA";
        public const string ScanTop20 = "UFT_CMDSTR_GETTOP20";
        public const string ScanIndexTop20 = "UFT_CMDSTR_GETINDEXTOP20";
        public const string ScanBseVolume = "UFT_CMDSTR_GETBSEVOL";
        public const string ScanMcxVolume = "UFT_CMDSTR_GETMCXVOL";
        public const string ScanMomentum = "UFT_CMDSTR_GETREL_MOMENTUM";
        public const string ScanMomentumNegative = "UFT_CMDSTR_GETREL_MOMENTUM_NEG";
        /// <summary>How many scrips a top scanner gives.</summary>
        public const int ScannerTopCount = 20;

        /// <summary>The basis of a company's statements in financials.txt: consolidated, standalone.</summary>
        public const string BasisConsolidated = "C";
        public const string BasisStandalone = "S";

        /// <summary>Until when the exchange messages were pushed.</summary>
        DateTime _exchMessagesPushedTo = DateTime.Now;
        List<string[]> _companies;
        List<Statement> _statements;

        void AddMarketDataHandlers()
        {
            _handlers[KeyTopNKeys] = TopNKeys;
            _handlers[KeyTopN] = req => TopN(req, true);
            _handlers[KeyBottomN] = req => TopN(req, false);
            _handlers[KeyIndices] = Indices;
            _handlers[KeyExchMessages] = req => WithUser(req, user =>
            {
                string exchange = Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
                DateTime now = DateTime.Now;
                Answer(req, ExchMessages().Where(m => m.Time <= now.TimeOfDay && (exchange.Length == 0 || m.Exchange == exchange))
                    .Select(m => ExchMessage(m, now.Date)));
            });
            _handlers[KeyScannerGroups] = req => WithUser(req, user =>
            {
                var groups = InstrumentsOf(Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty);
                var fields = new KeyFields();
                fields.Keys.AddRange(groups);
                Answer(req, groups.Count == 0 ? Array.Empty<KeyFields>() : new[] { fields });
            });
            _handlers[KeyScannerDetails] = Scanner;
            _handlers[KeyCompanyInfo] = CompanyInfo;
            _handlers[KeyConsolidBalSheet] = req => Statements(req, BasisConsolidated, BalanceSheet);
            _handlers[KeyStandAlnBalSheet] = req => Statements(req, BasisStandalone, BalanceSheet);
            _handlers[KeyConsolidPnL] = req => Statements(req, BasisConsolidated, ProfitAndLoss);
            _handlers[KeyStandAlnPnL] = req => Statements(req, BasisStandalone, ProfitAndLoss);
            _handlers[KeyConsolidResult] = req => Statements(req, BasisConsolidated, Results);
            _handlers[KeyStandAlnResult] = req => Statements(req, BasisStandalone, Results);
            _handlers[KeyConsolidRatios] = req => Statements(req, BasisConsolidated, Ratios);
        }

        /// <summary>The instruments (scrips.txt) of an exchange's scrips, in the file's order: the types of its top N and its scanner groups.</summary>
        List<string> InstrumentsOf(string exchange)
        {
            return Catalog.Scrips.Where(s => s.Exchange == exchange).Select(s => s.Instrument).Distinct().ToList();
        }

        /// <summary>The scrip's traded quantity and value (paise) in this run: its feed's ticks and its fills.</summary>
        (long Volume, long Value) Traded(ScripEntry scrip)
        {
            long volume = 0, value = 0;
            if (_ticks.TryGetValue(scrip, out var ticks))
            {
                lock (ticks)
                {
                    volume += ticks.Sum(t => t.Qty);
                    value += ticks.Sum(t => t.Price * t.Qty);
                }
            }
            foreach (var fill in Orders.FillsOf(scrip.Exchange, scrip.Token))
            {
                volume += fill.Quantity;
                value += fill.Price * fill.Quantity;
            }
            return (volume, value);
        }

        /// <summary>KeyFields exchange: one KeyFields, each instrument of its scrips followed by the criteria joined by '|'.</summary>
        void TopNKeys(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var types = InstrumentsOf(Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty);
                var fields = new KeyFields();
                foreach (string type in types)
                {
                    fields.Keys.Add(type);
                    fields.Keys.Add(string.Join("|", TopNCriteria));
                }
                Answer(req, types.Count == 0 ? Array.Empty<KeyFields>() : new[] { fields });
            });
        }

        /// <summary>
        /// KeyFields instrument, criterion; the exchange is the request's echo (the terminal sends it so): one
        /// TrendData of the TopNCount scrips of that exchange and instrument ranked highest (top) or lowest by
        /// the criterion, prices and values in paise.
        /// </summary>
        void TopN(CozyServerRequest req, bool top)
        {
            WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                if (keys.Count < 2 || !TopNCriteria.Contains(keys[1]))
                {
                    Refuse(req, "a top N request names the instrument and one of " + string.Join(", ", TopNCriteria));
                    return;
                }
                string exchange = Encoding.ASCII.GetString(req.EchoBack ?? Array.Empty<byte>());
                var rows = Catalog.Scrips.Where(s => s.Exchange == exchange && s.Instrument == keys[0])
                    .Select(s => (Scrip: s, Figures: Analysis(s), Traded: Traded(s))).ToList();
                Func<(ScripEntry Scrip, ContentAnalysisItem Figures, (long Volume, long Value) Traded), double> measure =
                    keys[1] == CriterionVolume ? r => r.Traded.Volume
                    : keys[1] == CriterionValue ? r => r.Traded.Value
                    : r => r.Figures.LtpChangePerc;
                var data = new TrendData();
                foreach (var row in (top ? rows.OrderByDescending(measure) : rows.OrderBy(measure)).Take(TopNCount))
                {
                    data.TradingSymbols.Add(row.Scrip.TradingSymbol);
                    data.Ltps.Add(row.Figures.Ltp);
                    data.LtpChangePercs.Add(row.Figures.LtpChangePerc);
                    data.PrevCloses.Add(row.Figures.PrevClose);
                    data.Volumes.Add(row.Traded.Volume);
                    data.Values.Add(row.Traded.Value);
                    data.Ois.Add(0);
                }
                Answer(req, new[] { data });
            });
        }

        /// <summary>KeyFields exchange: one Indexdata, the names (trading symbols) and tokens of its INDEX scrips; none when it has none.</summary>
        void Indices(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string exchange = Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
                var indices = Catalog.Scrips.Where(s => s.Exchange == exchange && s.Instrument == InstrumentIndex).ToList();
                var data = new Indexdata { ExchSeg = exchange };
                data.IndexNames.AddRange(indices.Select(s => s.TradingSymbol));
                data.IndexTokens.AddRange(indices.Select(s => s.Token));
                Answer(req, indices.Count == 0 ? Array.Empty<Indexdata>() : new[] { data });
            });
        }

        /// <summary>data/exchmsgs.txt as it is when asked (a message added while the server runs is sent when due): Time|Exchange|Message, by time of day.</summary>
        List<(TimeSpan Time, string Exchange, string Text)> ExchMessages()
        {
            return Catalog.Lines(DataDir, "exchmsgs.txt", 3)
                .Select(f => (TimeSpan.Parse(f[0], CultureInfo.InvariantCulture), f[1], string.Join("|", f.Skip(2))))
                .OrderBy(m => m.Item1).ToList();
        }

        /// <summary>The message as the exchange sends it on that day, stamped with its time (Unix seconds).</summary>
        static ExchangeBcstMsg ExchMessage((TimeSpan Time, string Exchange, string Text) message, DateTime day)
        {
            ulong time = (ulong)new DateTimeOffset(day.Date + message.Time).ToUnixTimeSeconds();
            return new ExchangeBcstMsg { ExchSeg = message.Exchange, ExchMsg = message.Text, ExchTimeStamp = time, NorenTimeStamp = time };
        }

        /// <summary>Pushes to the EXCH_MSG subscribers the messages whose time came since the last call (the feed's ticker calls it).</summary>
        void PushExchMessages(CozyServer server)
        {
            DateTime from = _exchMessagesPushedTo, now = DateTime.Now;
            _exchMessagesPushedTo = now;
            foreach (DateTime day in new[] { from.Date, now.Date }.Distinct())
            {
                foreach (var message in ExchMessages().Where(m => day + m.Time > from && day + m.Time <= now))
                    server.Publish(new[] { TopicExchMessage }, Bytes(ExchMessage(message, day)));
            }
        }

        /// <summary>
        /// KeyFields scanner command, group (an instrument, as smGtScnGrps gives them): the scrips of that
        /// instrument as ContentAnalysisItem with this run's traded quantity; analysis and real-time data all of
        /// them, top 20 the 20 that rose most, the volume scanners the 20 most traded, momentum those that rose
        /// (negative: fell). The stand-in keeps no open interest, circuit limits or support and resistance
        /// levels: those scanners are refused.
        /// </summary>
        void Scanner(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                string command = keys.Count > 0 ? keys[0] : string.Empty;
                var rows = Catalog.Scrips.Where(s => keys.Count > 1 && s.Instrument == keys[1]).Select(s =>
                {
                    var item = Analysis(s);
                    item.Volume = Traded(s).Volume;
                    return item;
                }).ToList();
                IEnumerable<ContentAnalysisItem> answer = command switch
                {
                    ScanAnalysis or ScanIndexAnalysis or ScanRealTime => rows.OrderByDescending(a => a.LtpChangePerc),
                    ScanTop20 or ScanIndexTop20 => rows.OrderByDescending(a => a.LtpChangePerc).Take(ScannerTopCount),
                    ScanBseVolume or ScanMcxVolume => rows.OrderByDescending(a => a.Volume).Take(ScannerTopCount),
                    ScanMomentum => rows.Where(a => a.LtpChangePerc > 0).OrderByDescending(a => a.LtpChangePerc),
                    ScanMomentumNegative => rows.Where(a => a.LtpChangePerc < 0).OrderBy(a => a.LtpChangePerc),
                    _ => null,
                };
                if (answer == null)
                {
                    Refuse(req, "scanner " + command + " is not computed here (no open interest, circuit limits or support and resistance levels)");
                    return;
                }
                Answer(req, answer.ToList());
            });
        }

        /// <summary>The scrip a scrip-info request names: KeyFields exchange, token or trading symbol.</summary>
        ScripEntry ScripOfInfoRequest(CozyServerRequest req)
        {
            var keys = Read<KeyFields>(req).Keys;
            return keys.Count < 2 ? null : Catalog.FindScrip(keys[0], keys[1]);
        }

        /// <summary>data/companies.txt: Symbol|Sector|FaceValue|About|Management.</summary>
        List<string[]> Companies()
        {
            return _companies ??= Catalog.Lines(DataDir, "companies.txt", 5).ToList();
        }

        /// <summary>
        /// One CompanyData of the scrip's company: sector, face value, about and management of companies.txt;
        /// EV/sales of the latest year (consolidated, else standalone): market value (last price times share
        /// capital over face value) plus loans less cash, over revenue; dividend yield: the dividends that went
        /// ex in the last year (corpactions.txt) over the last price, in percent.
        /// </summary>
        void CompanyInfo(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var scrip = ScripOfInfoRequest(req);
                var company = scrip == null ? null : Companies().FirstOrDefault(c => c[0] == scrip.Symbol);
                if (company == null)
                {
                    Refuse(req, "no company information of " + (scrip?.TradingSymbol ?? "that scrip"));
                    return;
                }
                var data = new CompanyData { Sectorname = company[1], Fv = company[2], AboutCom = company[3] };
                foreach (string person in company[4].Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    string[] p = person.Split(':', 2);
                    data.MInfoes.Add(new MInfo { Designation = p[0], Name = p.Length > 1 ? p[1] : string.Empty });
                }
                double faceValue = double.Parse(company[2], CultureInfo.InvariantCulture);
                double ltp = LastPrice(scrip) / 100.0;
                var latest = StatementsOf(scrip.Symbol, BasisConsolidated).FirstOrDefault() ?? StatementsOf(scrip.Symbol, BasisStandalone).FirstOrDefault();
                if (latest != null && faceValue > 0)
                    data.EvSales = Number(Ratio(ltp * latest.ShareCapital / faceValue + latest.Loans - latest.Cash, latest.Revenue));
                double dividends = CorporateActions().Where(c => c.Symbol == scrip.Symbol
                    && DateTime.TryParse(c.ExDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime exDate)
                    && exDate > DateTime.Today.AddYears(-1) && exDate <= DateTime.Today).Sum(c => c.Dividend);
                data.Divyield = Number(Ratio(dividends * 100, ltp));
                Answer(req, new[] { data });
            });
        }

        static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        static double Ratio(double numerator, double denominator)
        {
            return denominator == 0 ? 0 : Math.Round(numerator / denominator, 2);
        }

        /// <summary>One year's statements of a company (financials.txt, crore rupees) and the figures computed from them.</summary>
        sealed class Statement
        {
            public string Symbol, Basis, Year;
            public double Revenue, RawMaterials, Employees, OtherExpenses, OtherIncome, Depreciation, Interest, Tax, ExtraOrdinary, Minority,
                ShareCapital, Warrants, Reserves, LongTermLoans, ShortTermLoans, OtherLiabilities, FixedAssets, Investments, Inventories,
                Debtors, OtherCurrentAssets, CurrentLiabilities, Cash;

            public double OperatingProfit => Revenue - RawMaterials - Employees - OtherExpenses;
            public double ProfitBeforeInterestAndTax => OperatingProfit + OtherIncome - Depreciation + ExtraOrdinary;
            public double NetProfit => ProfitBeforeInterestAndTax - Interest - Tax;
            public double NetProfitToShareholders => NetProfit - Minority;
            public double NetWorth => ShareCapital + Warrants + Reserves;
            public double Loans => LongTermLoans + ShortTermLoans;
            public double CurrentAssets => Inventories + Debtors + OtherCurrentAssets + Cash;
            public double TotalAssets => FixedAssets + Investments + CurrentAssets;
        }

        /// <summary>The company's statements of that basis, latest year first.</summary>
        List<Statement> StatementsOf(string symbol, string basis)
        {
            _statements ??= Catalog.Lines(DataDir, "financials.txt", 26).Select(f =>
            {
                double[] v = f.Skip(3).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                return new Statement
                {
                    Symbol = f[0], Basis = f[1], Year = f[2],
                    Revenue = v[0], RawMaterials = v[1], Employees = v[2], OtherExpenses = v[3], OtherIncome = v[4], Depreciation = v[5],
                    Interest = v[6], Tax = v[7], ExtraOrdinary = v[8], Minority = v[9], ShareCapital = v[10], Warrants = v[11], Reserves = v[12],
                    LongTermLoans = v[13], ShortTermLoans = v[14], OtherLiabilities = v[15], FixedAssets = v[16], Investments = v[17],
                    Inventories = v[18], Debtors = v[19], OtherCurrentAssets = v[20], CurrentLiabilities = v[21], Cash = v[22],
                };
            }).ToList();
            return _statements.Where(s => s.Symbol == symbol && s.Basis == basis).OrderByDescending(s => s.Year, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// KeyFields exchange, token or trading symbol: one CompanyDataReport of the two latest years of the scrip's
        /// company on that basis (Years, each figure latest first), in the fields the scrip info reads for the report.
        /// </summary>
        void Statements(CozyServerRequest req, string basis, Func<List<Statement>, CompanyDataReport> report)
        {
            WithUser(req, user =>
            {
                var scrip = ScripOfInfoRequest(req);
                var years = scrip == null ? new List<Statement>() : StatementsOf(scrip.Symbol, basis).Take(2).ToList();
                if (years.Count == 0)
                {
                    Refuse(req, "no " + (basis == BasisConsolidated ? "consolidated" : "standalone") + " statements of " + (scrip?.Symbol ?? "that scrip"));
                    return;
                }
                var answer = report(years);
                answer.Years = years.Select(y => y.Year).ToArray();
                Answer(req, new[] { answer });
            });
        }

        static double[] Of(List<Statement> years, Func<Statement, double> figure)
        {
            return years.Select(figure).ToArray();
        }

        static CompanyDataReport BalanceSheet(List<Statement> y)
        {
            return new CompanyDataReport
            {
                Sharecaps = Of(y, s => s.ShareCapital), Eqshwrnts = Of(y, s => s.Warrants), Restots = Of(y, s => s.Reserves),
                Totloans = Of(y, s => s.Loans), Xoliabs = Of(y, s => s.OtherLiabilities), Fixassets = Of(y, s => s.FixedAssets),
                Invests = Of(y, s => s.Investments), Invtotals = Of(y, s => s.Inventories), Sdbs = Of(y, s => s.Debtors),
                Othcassets = Of(y, s => s.OtherCurrentAssets), Currliabs = Of(y, s => s.CurrentLiabilities), Cashs = Of(y, s => s.Cash),
            };
        }

        static CompanyDataReport ProfitAndLoss(List<Statement> y)
        {
            return new CompanyDataReport
            {
                Reshyls = Of(y, s => s.Revenue), Rmcs = Of(y, s => s.RawMaterials), Emcs = Of(y, s => s.Employees),
                OthExps = Of(y, s => s.OtherExpenses), Ophyls = Of(y, s => s.OperatingProfit), Taxhyls = Of(y, s => s.Tax),
                Inthyls = Of(y, s => s.Interest), Depnhyls = Of(y, s => s.Depreciation), Nphyls = Of(y, s => s.NetProfitToShareholders),
                Eqchyls = Of(y, s => s.Minority), Totinchyls = Of(y, s => s.ExtraOrdinary), Oinchyls = Of(y, s => s.OtherIncome),
                Totexphyls = Of(y, s => s.NetProfit),
            };
        }

        static CompanyDataReport Results(List<Statement> y)
        {
            return new CompanyDataReport
            {
                Restots = Of(y, s => s.Revenue), Rmcs = Of(y, s => s.RawMaterials), Emcs = Of(y, s => s.Employees),
                Omfgexps = Of(y, s => s.OtherExpenses), Gps = Of(y, s => s.OperatingProfit), Taxs = Of(y, s => s.Tax),
                Ints = Of(y, s => s.Interest), Depns = Of(y, s => s.Depreciation), Nps = Of(y, s => s.NetProfitToShareholders),
                Xincs = Of(y, s => s.ExtraOrdinary), Othincs = Of(y, s => s.OtherIncome), Values = Of(y, s => s.NetProfit),
            };
        }

        static CompanyDataReport Ratios(List<Statement> y)
        {
            return new CompanyDataReport
            {
                Dtes = Of(y, s => Ratio(s.Loans, s.NetWorth)),
                Ltdtes = Of(y, s => Ratio(s.LongTermLoans, s.NetWorth)),
                Crs = Of(y, s => Ratio(s.CurrentAssets, s.CurrentLiabilities)),
                Roces = Of(y, s => Ratio(s.ProfitBeforeInterestAndTax * 100, s.NetWorth + s.Loans)),
                Ronws = Of(y, s => Ratio(s.NetProfit * 100, s.NetWorth)),
                Fatoes = Of(y, s => Ratio(s.Revenue, s.FixedAssets)),
                Drstoes = Of(y, s => Ratio(s.Revenue, s.Debtors)),
                Tatoes = Of(y, s => Ratio(s.Revenue, s.TotalAssets)),
                Intcovers = Of(y, s => Ratio(s.ProfitBeforeInterestAndTax, s.Interest)),
                Pbitms = Of(y, s => Ratio(s.ProfitBeforeInterestAndTax * 100, s.Revenue)),
                Cpms = Of(y, s => Ratio((s.NetProfit + s.Depreciation) * 100, s.Revenue)),
                Apatms = Of(y, s => Ratio(s.NetProfit * 100, s.Revenue)),
                Nptotfs = Of(y, s => s.NetProfitToShareholders),
            };
        }
    }
}
