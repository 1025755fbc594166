/*
 * Calculates Black-Scholes prices and greeks for the call and put at one strike, and solves
 * implied volatility from an option price, for a WPF window. The window makes the view model its
 * DataContext and then calls FindScrip, which configures the scrip search box, hooks the exchange,
 * expiry and strike combo boxes and fills the exchange list. Picking a scrip, exchange, expiry or
 * strike cascades down to ScripSearchBox_ItemSelected. That method resets every output, loads spot
 * and expiry, looks up the call contract and refreshes its quote. When the window is shown,
 * findOpChainScrip preloads a contract from the opening parameters. The shared updating flag keeps
 * these paths from re-entering each other while they write the bound lists and selections.
 */
namespace SyvaDex;

using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;


#region ViewModel
public sealed partial class OptionCalculatorViewModel : BaseWinViewModel {
    /// <summary>
    /// Lower bound for the implied-volatility search in GetVolatility; like high_iv it is passed to
    /// the solver unscaled, as a fraction even when percent display is on.
    /// </summary>
    private double iv = 0.00000001;
    /// <summary>
    /// Upper bound for the same search, as a fraction, so 7 means 700% volatility.
    /// </summary>
    private double high_iv = 7;
    /// <summary>
    /// Set while a selection is being applied so that cascading combo-box events return early from
    /// ScripSearchBox_ItemSelected; cleared there after a 500 ms delay, or at the end of
    /// findOpChainScrip.
    /// </summary>
    private bool updating;
    /// <summary>
    /// Default annual rate read from settings, falling back to the text 0.09; resetFields reloads
    /// it the same way.
    /// </summary>
    private double rate = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.AppSettings.DefRiskFreeRate, "0.09"));
    /// <summary>
    /// Set by FindScrip; most handlers dereference it, so FindScrip must run before any of them.
    /// </summary>
    private OptionCalculatorWin thisWin;
    /// <summary>
    /// The option contract whose quote feeds the calculator; resetFields clears it and the
    /// selection paths set it.
    /// </summary>
    private MarketWatchItem? scripItem;

    /// <summary>
    /// Creates empty sources for the three combo boxes and binds the commands; controls are
    /// attached later by FindScrip.
    /// </summary>
    public OptionCalculatorViewModel() {
        optionExchSrc = new ObservableCollection<string>();
        expDateSrc = new ObservableCollection<string>();
        strikesSrc = new ObservableCollection<string>();
        this.CalculateGreeksCmd = new RelayCommand(this.CalculateGreeks);
        this.cmdRefreshSpot = new RelayCommand(this.cmd_RefreshSpot);
        this.cmdCalcIV = new RelayCommand(this.cmd_CalcIV);
    }

    private void cmd_RefreshSpot() {
        // Spot comes from the underlying of the scrip chosen in the search box, not from the
        // option itself.
        MarketWatchItem item = this.thisWin?.scsScrip.GetSelectedItem();
        if (item == null) { return; }

        var undItem = item.UndScrip;
        if (undItem == null) { return; }

        this.SpotPrice = undItem.LTP;
        // Registers a market watch subscription for the underlying under this view model's hash
        // code.
        MarketWatchStore.UpdateSubscription(undItem, this.GetHashCode(), true, false, false);
    }

    /// <summary>
    /// Attaches the view model to its window: it limits the search box to option scrips, hooks the
    /// three combo boxes and fills the exchange list, selecting its first entry. An empty exchange
    /// list leaves selectedExch null, and later handlers then return early.
    /// </summary>
    public void FindScrip(OptionCalculatorWin scripWin) {
        this.thisWin = scripWin;
        scripWin.scsScrip.SetOkName(NorenStores.scripsDb);
        scripWin.scsScrip.SetBroadSearch(false);
        scripWin.scsScrip.onlyOptExch();
        scripWin.scsScrip.Callback(this.cmbExch_SelectionChanged);
        scripWin.scsScrip.SetSearchKey(ScripsStore.Inst_TYPE_OPTIDX);

        scripWin.cmbExch.SelectionChanged += this.cmbExch_SelectionChanged;
        scripWin.cmbExpDate.SelectionChanged += this.cmbExpDate_SelectionChanged;
        scripWin.cmbOpStrike.SelectionChanged += this.cmbStrike_SelectionChanged;

        List<object> exchnges = ScripsStore.GetOptionExchanges();
        if (exchnges?.Count > 0) {
            foreach (object ex in exchnges) {
                this.optionExchSrc.Add(ex.ToString());
            }
            // Assigned through the property so the bound exchange combo box is notified.
            this.selectedExch = optionExchSrc[0];
        }
    }

    private void cmbStrike_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        this.ScripSearchBox_ItemSelected();
    }

    /// <summary>
    /// A new exchange clears the search text and points the search box at that exchange as its
    /// search key.
    /// </summary>
    private void cmbExch_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        this.thisWin.scsScrip.txtSearch.Text = string.Empty;
        if (string.IsNullOrEmpty(this.selectedExch)) { return; }

        this.thisWin.scsScrip.SetSearchKey("" + this.selectedExch + "");
    }

    /// <summary>
    /// Reloads the strikes for the new expiry and selects the first one, then recomputes. With no
    /// scrip selected, it skips the reload but still calls ScripSearchBox_ItemSelected, which
    /// resets the fields and returns on the missing scrip.
    /// </summary>
    private void cmbExpDate_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        var scrip = this.thisWin?.scsScrip.GetSelectedItem();
        if (scrip != null) {
            this.strikesSrc.Clear();
            List<string> strikes = ScripsStore.GetStrikes(this.selectedExch, scrip.ScripInfo.SymbolName, this.selectedExpiry);
            if (strikes?.Count > 0) {
                foreach (string k in strikes) {
                    this.strikesSrc.Add(k);
                }
                this.SelectedStrike = strikes[0];
            }
        }

        this.ScripSearchBox_ItemSelected();
    }

    /// <summary>
    /// Rebuilds the expiry and strike lists for the underlying symbol of the selected scrip,
    /// defaulting to the first expiry and that expiry's first strike. Both lists are cleared before
    /// the symbol check, so an empty selection leaves them empty rather than stale.
    /// </summary>
    private void cmbExch_SelectionChanged() {
        var item1 = this.thisWin?.scsScrip.GetSelectedItem();
        var undSymbol = item1?.ScripInfo.SymbolName;
        this.expDateSrc.Clear();
        this.strikesSrc.Clear();
        if (string.IsNullOrEmpty(undSymbol)) { return; }

        List<object>? dates = ScripsStore.GetExpiries(this.selectedExch, undSymbol);
        if (dates?.Count > 0) {
            foreach (object dt in dates) {
                this.expDateSrc.Add(dt.ToString());
            }
            this.selectedExpiry = this.expDateSrc[0];

            List < string > strikes = ScripsStore.GetStrikes(this.selectedExch, undSymbol, this.selectedExpiry);
            if (strikes?.Count > 0) {
                foreach (string k in strikes) {
                    this.strikesSrc.Add(k);
                }
                this.SelectedStrike = strikes[0];
            }
        }

        this.ScripSearchBox_ItemSelected();
    }

    /// <summary>
    /// Central recompute step: resets all outputs, loads spot and expiry date, looks up the
    /// contract for the current exchange, symbol, expiry and strike, and refreshes its quote.
    /// </summary>
    public void ScripSearchBox_ItemSelected() {
        // Calls raised by combo boxes changed during this method, or within the 500 ms after it,
        // are ignored.
        if (this.updating) { return; }

        // Stops while the search box reports that its scrip data is not loaded yet.
        if (this.thisWin?.scsScrip.IsDataLoaded() == false) { return; }
        if(string.IsNullOrEmpty(this.selectedExpiry)) { return; }

        // Set before the property writes below, so any selection event they raise returns at the
        // first check.
        this.updating = true;

        // This local shadows the field of the same name; the field is set only from FindContract
        // below.
        MarketWatchItem scripItem = this.thisWin.scsScrip.GetSelectedItem();

        this.resetFields();
        if (scripItem == null) {
            this.updating = false;
            return;
        }

        if (scripItem.UndScrip != null) {
            SpotPrice = scripItem.UndScrip.LTP;
        }

        if (!string.IsNullOrEmpty(this.selectedExpiry)) {
            // DateTime.Parse uses the current culture, so the expiry strings from ScripsStore must
            // be in a format it accepts.
            ExpiryDate = DateTime.Parse(this.selectedExpiry);
        }

        // The lookup always asks for the call (CE) contract at the chosen strike.
        this.scripItem = ScripsStore.FindContract(
            scripItem.Exchange, scripItem.SymbolName,
            this.selectedExpiry, this.SelectedStrike, ScripsStore.OptionType_CE);

        this.RefreshScripQuote();

        // The guard is released after a 500 ms delay on the STA thread rather than at once, so
        // selection events raised in that window are also ignored.
        UFT_Helper.RunOnStaThreadWhenReady.Invoke(500, () => {
            this.updating = false;
        });
    }

    /// <summary>
    /// Fills inputs from the current contract: spot from its underlying when asked, option price
    /// from its LTP, then a silent implied-volatility solve. The call or put result, rounded to two
    /// decimals, becomes Volatality before the greeks are recomputed.
    /// </summary>
    private void GetDataFromScrips(bool updateSpot) {
        if (this.scripItem == null) {
            return;
        }

        if (updateSpot) {
            this.SpotPrice = this.scripItem.UndScrip.LTP;
        }

        this.opPrice = this.scripItem.LTP;
        this.GetVolatility(true);

        double ivValue = this.scripItem.OptionType == ScripsStore.OptionType_CE ? this.callIV : this.putsIV;
        // Rounding goes through invariant-culture text: 23.4567 formats as "23.46" and parses back
        // to 23.46.
        this.Volatality = GeneralConvertor.GetDoubleValue(ivValue.ToString("F2", CultureInfo.InvariantCulture));
        this.GetGreeks();
    }

    /// <summary>
    /// Prices both sides with Black-Scholes on the current inputs and a zero dividend. Gamma and
    /// vega take no option type, so call and put get the same value. Vega, rho and theta pass
    /// through ScaleGreek or ScaleTheta before they are shown.
    /// </summary>
    public void GetGreeks() {
        double spot = this.SpotPrice;
        double strike = UFT_Convertor.GetDoubleValue(this.SelectedStrike);
        int extraDay = NorenStores.settingsStore.GetValue(UFTConstants.AppSettings.IncludeExpiryDay, false) ? 1 : 0;
        // Time to expiry in years on a 365-day basis: an expiry 30 days after settlement, with the
        // expiry-day setting on, gives (30 + 1) / 365 ≈ 0.0849.
        double years = ((this.ExpiryDate - this.SettleDate).TotalDays + extraDay) / 365d;
        double riskFree = this.RiskFreeRate;
        double dividend = 0d;
        // Volatality is held in percent when percent display is on, so 20 becomes 0.20 for the
        // model; otherwise it is already a fraction.
        double vol = this.bShowVolInPerc ? this.Volatality * 0.01 : this.Volatality;

        var bs = new BlackScholesGreeks();
        BSCallPrice = bs.BSValForwardRate(spot, strike, years, riskFree, dividend, vol, 'C');
        BSCallDelta = bs.BsDeltaFwdRate(spot, strike, years, riskFree, dividend, vol, 'C');
        BSCallGamma = bs.BsGammaFwdRate(spot, strike, years, riskFree, dividend, vol);
        BSCallVega = this.ScaleGreek(bs.BsVegaForwardRate(spot, strike, years, riskFree, dividend, vol));
        BSCallRho = this.ScaleGreek(bs.BsRhoRateFwdRate(spot, strike, years, riskFree, dividend, vol, 'C'));
        BSCallTheta = this.ScaleTheta(bs.BsThetaFwdRate(spot, strike, years, riskFree, dividend, vol, 'C'));
        BSPutPrice = bs.BSValForwardRate(spot, strike, years, riskFree, dividend, vol, 'P');
        BSPutDelta = bs.BsDeltaFwdRate(spot, strike, years, riskFree, dividend, vol, 'P');
        BSPutGamma = bs.BsGammaFwdRate(spot, strike, years, riskFree, dividend, vol);
        BSPutVega = this.ScaleGreek(bs.BsVegaForwardRate(spot, strike, years, riskFree, dividend, vol));
        BSPutRho = this.ScaleGreek(bs.BsRhoRateFwdRate(spot, strike, years, riskFree, dividend, vol, 'P'));
        BSPutTheta = this.ScaleTheta(bs.BsThetaFwdRate(spot, strike, years, riskFree, dividend, vol, 'P'));
    }

    /// <summary>
    /// Solves implied volatility for both call and put from the same opPrice, searching between
    /// VolatalityLow and VolatalityHigh, and stores the results in callIV and putsIV. Volatality
    /// itself is not changed here.
    /// </summary>
    private void GetVolatility(bool silent) {
        // Without a positive spot nothing is solved and the previous IV values stay. The spot box
        // is focused in both modes, and only the non-silent mode shows a warning.
        if (this.SpotPrice <= 0d) {
            this.thisWin.txtSpotPrice.Focus();
            if (!silent) {
                UFT_Helper.ShowMessageBox(this.thisWin, "Option Calculator", "Please enter the spot price.", NorenConstants.IconType.Warning);
            }
            return;
        }

        double spot = this.SpotPrice;
        double strike = UFT_Convertor.GetDoubleValue(this.SelectedStrike);
        int extraDay = NorenStores.settingsStore.GetValue(UFTConstants.AppSettings.IncludeExpiryDay, false) ? 1 : 0;
        double years = ((this.ExpiryDate - this.SettleDate).TotalDays + extraDay) / 365d;
        double riskFree = this.RiskFreeRate;
        double dividend = 0d;
        double low = this.VolatalityLow;
        double high = this.VolatalityHigh;

        var bs = new BlackScholesGreeks();
        this.callIV = bs.BsVolaFwdRate(spot, strike, years, riskFree, dividend, low, high, this.opPrice, 'C');
        this.putsIV = bs.BsVolaFwdRate(spot, strike, years, riskFree, dividend, low, high, this.opPrice, 'P');
        // The solver works in fractions, so its results are scaled to percent to match the
        // display: 0.235 becomes 23.5.
        if (this.bShowVolInPerc) {
            this.callIV *= 100d;
            this.putsIV *= 100d;
        }
    }

    // ---------------------------------------------------------------------
    // Rediredt set value from chain.
    public void findOpChainScrip(object[]? pars) {
        // With no parameters this takes the selected market watch item; otherwise it takes a
        // MarketWatchItem, or the call scrip of an OpChainItem, from the first slot. It then picks
        // an exchange and resolves an option contract. It fills expiries and strikes with the
        // contract's own expiry and strike selected, sets spot and dates, and refreshes the quote.
        MarketWatchItem? middle_Item = null, scripItem = null;
        this.resetFields();

        //// Special Case, If Option Calculator is opened by excute the particularregion command before setting scrip.
        if (pars == null || (pars != null && pars.Length == 0)) {
            scripItem = UFT_Helper.GetSelMwItem(false);
        } else
        
        if (pars?[0] is MarketWatchItem mwi) {
            scripItem = mwi;

        } else if (pars?[0] is OpChainItem oci) {
            scripItem = oci.callScrip;

        }
        if (scripItem == null) { return; }

        // Pick the same exchange
        if (this.optionExchSrc.Contains(scripItem.Exchange)) {
            this.selectedExch = scripItem.Exchange;

        } else if (scripItem.Exchange == UFTConstants.EXCH_NFO && this.optionExchSrc.Contains(UFTConstants.EXCH_BFO)) {
            this.selectedExch = UFTConstants.EXCH_BFO;

        } else if (this.optionExchSrc.Contains(UFTConstants.EXCH_MCX)) {
            this.selectedExch = UFTConstants.EXCH_MCX;
        }
        if (string.IsNullOrEmpty(this.selectedExch)) { return; }

        // Determine the scrip to be modified here.
        if (scripItem.ScripInfo.OptionType == ScripsStore.OptionType_CE
            || scripItem.ScripInfo.OptionType == ScripsStore.OptionType_PE) {
            middle_Item = scripItem;
        } else {
            middle_Item = ScripsStore.GetOptionOf(scripItem.ScripInfo);
        }
        // Assigned before the null check, so a failed lookup leaves the field null.
        this.scripItem = middle_Item;

        this.expDateSrc.Clear();
        this.strikesSrc.Clear();
        this.thisWin.scsScrip.txtSearch.Text = string.Empty;

        //-------------------------------------------------
        // If null just return..
        if (middle_Item == null) {
            NotifyManager.NotifyLog("Sorry, scrip not found.", false);
            return;
        }

        // -------------------------------------------------
        // Build required data on combo bos..
        this.updating = true;
        // Replaces the exchange chosen above with the contract's own exchange.
        this.selectedExch = middle_Item.Exchange;
        this.thisWin.scsScrip.SetScrip(middle_Item, true);

        // Load scrip's expiry. and strikes
        var dates = ScripsStore.GetExpiries(this.selectedExch, middle_Item.ScripInfo.SymbolName);
        if (dates?.Count > 0) {
            foreach (object ed in dates) {
                this.expDateSrc.Add(ed.ToString());
            }

            // Selects the contract's own expiry instead of the first one in the list.
            this.selectedExpiry = middle_Item.ScripInfo.Leg1ExpDate;

            var strikes = ScripsStore.GetStrikes(this.selectedExch, middle_Item.ScripInfo.SymbolName, this.selectedExpiry);
            if (strikes?.Count > 0) {
                foreach (string s in strikes) {
                    this.strikesSrc.Add(s);
                }
                // Strike text is formatted with the contract's price precision and any ".00"
                // removed, so 22500 at two decimals becomes "22500".
                this.SelectedStrike = middle_Item.ScripInfo.StrikePrice.ToString(PriceConvertor.GetPriceFormat(middle_Item.ScripInfo.PreciPoints)).Replace(".00", String.Empty);
            }
        }


        // Set Spot Price..
        if (middle_Item.UndScrip != null) {
            SpotPrice = middle_Item.UndScrip.LTP;
        }

        // Expiry Date.
        if (!string.IsNullOrEmpty(this.selectedExpiry)) {
            ExpiryDate = DateTime.Parse(this.selectedExpiry);
        }

        // Settlement Date
        this.SettleDate = DateTime.Today;

        // The guard is released at once here, unlike the delayed release in
        // ScripSearchBox_ItemSelected, and only then is the quote refreshed.
        this.updating = false;
        this.RefreshScripQuote();
    }

    /// <summary>
    /// Each property below stores and notifies only when the value differs, so writing an equal
    /// value raises no change notification.
    /// </summary>
    public ObservableCollection<string> optionExchSrc {
        get => this.OPTIONCHAINExchanges;
        set {
            if (Equals(this.OPTIONCHAINExchanges, value)) { return; }

            this.OPTIONCHAINExchanges = value;
            this.NotifyPropertyChanged();
        }
    }

    public string? selectedExch {
        get => this.selOptionExch;
        set {
            if (string.Equals(this.selOptionExch, value, StringComparison.Ordinal)) { return; }

            this.selOptionExch = value;
            this.NotifyPropertyChanged();
        }
    }

    public ObservableCollection<string> expDateSrc {
        get => this.expDates;
        set {
            if (Equals(this.expDates, value)) { return; }

            this.expDates = value;
            this.NotifyPropertyChanged();
        }
    }

    public ObservableCollection<string> strikesSrc {
        get => this.optStrikes;
        set {
            if (Equals(this.optStrikes, value)) { return; }

            this.optStrikes = value;
            this.NotifyPropertyChanged();
        }
    }

    public string? selectedExpiry {
        get => this.selExpiry;
        set {
            if (string.Equals(this.selExpiry, value, StringComparison.Ordinal)) { return; }

            this.selExpiry = value;
            this.NotifyPropertyChanged();
        }
    }

    public string SelectedStrike {
        get => this.strikeStr;
        set {
            if (string.Equals(this.strikeStr, value, StringComparison.Ordinal)) return;

            this.strikeStr = value;
            this.NotifyPropertyChanged();
        }
    }

    public double opPrice {
        get => this.currOptionPrice;
        set {
            if (this.currOptionPrice == value) return;

            this.currOptionPrice = value;
            this.NotifyPropertyChanged();
        }
    }

    public double SpotPrice {
        get => this.spotPrice;
        set {
            if (this.spotPrice == value) return;

            this.spotPrice = value;
            this.NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Holds a percent or a fraction depending on bShowVolInPerc; GetGreeks converts it before use.
    /// </summary>
    public double Volatality {
        get => _volatality;
        set {
            if (_volatality == value) return;

            _volatality = value;
            this.NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Lower bound for the IV solver, always a fraction regardless of percent display.
    /// </summary>
    public double VolatalityLow {
        get => iv;
        set {
            if (iv == value) return;

            iv = value;
            this.NotifyPropertyChanged();
        }
    }

    public double VolatalityHigh {
        get => high_iv;
        set {
            if (high_iv == value) return;

            high_iv = value;
            this.NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Passed unchanged to the Black-Scholes calls, so it is in the model's units (0.09 by
    /// default).
    /// </summary>
    public double RiskFreeRate {
        get => this.rate;
        set {
            if (this.rate == value) return;

            this.rate = value;
            this.NotifyPropertyChanged();
        }
    }

    public DateTime ExpiryDate {
        get => this.expiry;
        set {
            if (DateTime.Equals(this.expiry, value)) return;

            this.expiry = value;
            this.NotifyPropertyChanged();
        }
    }

    private DateTime _SettleDate = DateTime.Today;
    /// <summary>
    /// Defaults to today and is reset to today by resetFields and findOpChainScrip; GetGreeks and
    /// GetVolatility measure time to expiry from it.
    /// </summary>
    public DateTime SettleDate {
        get => this._SettleDate;
        set {
            if (DateTime.Equals(this._SettleDate, value)) return;

            this._SettleDate = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSCallPrice {
        get => this.CallPrice;
        set {
            if (this.CallPrice == value) return;

            this.CallPrice = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSCallDelta {
        get => this.theCallDelta;
        set {
            if (this.theCallDelta == value) return;

            this.theCallDelta = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSCallGamma {
        get => this.theCallGamma;
        set {
            if (this.theCallGamma == value) return;

            this.theCallGamma = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSCallVega {
        get => this.theCallVega;
        set {
            if (this.theCallVega == value) return;

            this.theCallVega = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSCallTheta {
        get => this.theCallTheta;
        set {
            if (this.theCallTheta == value) return;

            this.theCallTheta = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSCallRho {
        get => this.theCallRho;
        set {
            if (this.theCallRho == value) return;

            this.theCallRho = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSPutPrice {
        get => this.PutPrice;
        set {
            if (this.PutPrice == value) return;

            this.PutPrice = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSPutDelta {
        get => this.thePutDelta;
        set {
            if (this.thePutDelta == value) return;

            this.thePutDelta = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSPutGamma {
        get => this.thePutGamma;
        set {
            if (this.thePutGamma == value) return;

            this.thePutGamma = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSPutVega {
        get => this.thePutVega;
        set {
            if (this.thePutVega == value) return;

            this.thePutVega = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSPutTheta {
        get => this.thePutTheta;
        set {
            if (this.thePutTheta == value) return;

            this.thePutTheta = value;
            this.NotifyPropertyChanged();
        }
    }

    public double BSPutRho {
        get => this.thePutRho;
        set {
            if (this.thePutRho == value) return;

            this.thePutRho = value;
            this.NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Implied volatilities from GetVolatility, already scaled to percent when bShowVolInPerc is
    /// set.
    /// </summary>
    public double callIV {
        get => this.theCallIV;
        set {
            if (this.theCallIV == value) return;

            this.theCallIV = value;
            this.NotifyPropertyChanged();
        }
    }

    public double putsIV {
        get => this.thePutsIV;
        set {
            if (this.thePutsIV == value) return;

            this.thePutsIV = value;
            this.NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Reloaded from settings by getVoaltLimit on every resetFields; it sets the units of
    /// Volatality, callIV and putsIV together.
    /// </summary>
    public bool bShowVolInPerc {
        get => _bShowVolInPerc;
        set {
            if (_bShowVolInPerc == value) return;

            _bShowVolInPerc = value;
            this.NotifyPropertyChanged();
        }
    }

    public RelayCommand CalculateGreeksCmd {
        get => s_cmd_CalculateGreeks;
        set {
            if (object.Equals(s_cmd_CalculateGreeks, value)) { return; }

            s_cmd_CalculateGreeks = value;
            this.NotifyPropertyChanged();
        }
    }

    public RelayCommand cmdRefreshSpot {
        get => s_cmdRefreshSpot;
        set {
            if (object.Equals(s_cmdRefreshSpot, value)) { return; }

            s_cmdRefreshSpot = value;
            this.NotifyPropertyChanged();
        }
    }

    public RelayCommand cmdCalcIV {
        get => s_cmdCalcIV;
        set {
            if (object.Equals(s_cmdCalcIV, value)) { return; }

            s_cmdCalcIV = value;
            this.NotifyPropertyChanged();
        }
    }

    private ObservableCollection<string> OPTIONCHAINExchanges;
    private ObservableCollection<string> optStrikes;
    private ObservableCollection<string> expDates;
    private string strikeStr;
    private string selExpiry;
    private double currOptionPrice = 0.00;
    private double spotPrice = 0.00;
    private double _volatality = 0.00;
    private double CallPrice = 0.00;
    private double PutPrice = 0.00;
    private double theCallDelta = 0.00;
    private double theCallGamma = 0.00;
    private double theCallVega = 0.00;
    private double theCallTheta = 0.00;
    private double theCallRho = 0.00;
    private double thePutDelta = 0.00;
    private double thePutGamma = 0.00;
    private double thePutVega = 0.00;
    private double thePutTheta = 0.00;
    private double thePutRho = 0.00;
    private double theCallIV = 0.00;
    private double thePutsIV = 0.00;
    private DateTime expiry;
    private bool _bShowVolInPerc;
    private string? selOptionExch;
    private RelayCommand s_cmd_CalculateGreeks;
    private RelayCommand s_cmdRefreshSpot;
    private RelayCommand s_cmdCalcIV;

    /// <summary>
    /// Default volatility from settings, treated as a percentage; when percent display is disabled it
    /// is divided by 100. Example: a setting of 50 becomes 0.5.
    /// </summary>
    private double getVoaltLimit()
    {
        double r = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.AppSettings.DefIvPercentage, "50"));
        // Side effect: the percent-display flag is reloaded from settings here, so the flag and
        // the returned value's units always agree.
        this.bShowVolInPerc = NorenStores.settingsStore.GetValue(UFTConstants.AppSettings.DefPerIvPercent, false);
        if (!this.bShowVolInPerc) {
            return r * 0.01;
        }
        return r;
    }

    /// <summary>
    /// Clears the contract and all outputs, and restores spot, volatility, rate and settlement date
    /// to their defaults. Both ScripSearchBox_ItemSelected and findOpChainScrip start here, so no
    /// value from a previous contract carries into the next calculation.
    /// </summary>
    internal void resetFields() {
        this.scripItem = null;

        this.opPrice = 0;
        this.SpotPrice = 0.00;
        // The volatility default depends on the percent flag, which getVoaltLimit reloads before
        // returning.
        this.Volatality = this.getVoaltLimit();
        this.RiskFreeRate = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.AppSettings.DefRiskFreeRate, "0.09"));

        this.SettleDate = DateTime.Today;

        BSCallPrice = 0;
        BSCallDelta = 0;
        BSCallGamma = 0;
        BSCallVega = 0;
        BSCallTheta = 0;
        BSCallRho = 0;
        BSPutPrice = 0;
        BSPutDelta = 0;
        BSPutGamma = 0;
        BSPutVega = 0;
        BSPutTheta = 0;
        BSPutRho = 0;
        this.callIV = 0;
        this.putsIV = 0;
    }

    /// <summary>
    /// Recalculates the greeks from the current inputs, with no IV solve and no quote refresh.
    /// </summary>
    private void CalculateGreeks() {
        this.GetGreeks();
    }

    /// <summary>
    /// Runs in non-silent mode, so a missing spot shows a warning.
    /// </summary>
    private void cmd_CalcIV() {
        this.GetVolatility(false);
    }
}
#endregion

public sealed partial class OptionCalculatorWin : WindowBase {
    public OptionCalculatorWin() {
        // The view model becomes the DataContext before InitializeComponent so bindings resolve
        // against it.
        this.DataContext = this.vm = new OptionCalculatorViewModel();
        InitializeComponent();

        // FindScrip runs after InitializeComponent because it needs the named controls created
        // there.
        this.vm.FindScrip(this);
    }

    private OptionCalculatorViewModel vm;

    public override void OnShowWindow(object[]? pars) {
        base.OnShowWindow(pars);

        // Opening parameters go to findOpChainScrip after the base handling.
        this.vm.findOpChainScrip(pars);
    }
}
