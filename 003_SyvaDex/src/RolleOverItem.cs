/*
 * Holds one row of a rollover list: an exchange, the previous trading symbol, the new instrument
 * found for it and a string of watch group names. Each property setter calls OnPropertyChanged
 * only when the value really changes, with strings compared ordinally, so bound views are not
 * notified for repeated assignments. The constructor shapes the row from newInstru. With an
 * instrument, it copies the instrument's symbol and trading symbol and stores the expiry text.
 * Without one, it marks the row as an error, unchecks it and writes ERROR into both symbol
 * columns.
 */
using System;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace SyvaDex;

public sealed partial class RolleOverItem : ObservableObject
{
    private bool _errorRow;

    private string _exch;

    private string _symbol;

    private string _prevTrdSym;

    private string _oldNewExpDate;

    private string _newTrdSym;

    private string _watchGrpsNames;

    /// <summary>
    /// Rows start checked, and the constructor clears this only for error rows.
    /// </summary>
    private bool _checkState = true;

    /// <summary>
    /// This is a public field, not a property, so assigning it raises no change notification. A
    /// null value goes with an error row.
    /// </summary>
    public MarketWatchItem NewScrip;

    public bool CheckState
    {
        get
        {
            return _checkState;
        }
        set
        {
            if (_checkState != value)
            {
                _checkState = value;
                OnPropertyChanged("CheckState");
            }
        }
    }

    public bool bErrowRow
    {
        get
        {
            return _errorRow;
        }
        set
        {
            if (_errorRow != value)
            {
                _errorRow = value;
                OnPropertyChanged("bErrowRow");
            }
        }
    }
    public string Exch
    {
        get
        {
            return _exch;
        }
        set
        {
            // Ordinal comparison treats "nse" and "NSE" as different, so that change notifies.
            // Assigning null over null notifies nothing.
            if (!string.Equals(_exch, value, System.StringComparison.Ordinal))
            {
                _exch = value;
                OnPropertyChanged("Exch");
            }
        }
    }
    public string Symbol
    {
        get
        {
            return _symbol;
        }
        set
        {
            if (!string.Equals(_symbol, value, System.StringComparison.Ordinal))
            {
                _symbol = value;
                OnPropertyChanged("Symbol");
            }
        }
    }
    public string PrevTrdSym
    {
        get
        {
            return _prevTrdSym;
        }
        set
        {
            if (!string.Equals(_prevTrdSym, value, System.StringComparison.Ordinal))
            {
                _prevTrdSym = value;
                OnPropertyChanged("PrevTrdSym");
            }
        }
    }
    public string OldNewExpDate
    {
        get
        {
            return _oldNewExpDate;
        }
        set
        {
            if (!string.Equals(_oldNewExpDate, value, System.StringComparison.Ordinal))
            {
                _oldNewExpDate = value;
                OnPropertyChanged("OldNewExpDate");
            }
        }
    }

    public string NewTrdSym
    {
        get
        {
            return _newTrdSym;
        }
        set
        {
            if (!string.Equals(_newTrdSym, value, System.StringComparison.Ordinal))
            {
                _newTrdSym = value;
                OnPropertyChanged("NewTrdSym");
            }
        }
    }

    public string watchGrpsNames
    {
        get
        {
            return _watchGrpsNames;
        }
        set
        {
            if (!string.Equals(_watchGrpsNames, value, System.StringComparison.Ordinal))
            {
                _watchGrpsNames = value;
                OnPropertyChanged("watchGrpsNames");
            }
        }
    }

    public RolleOverItem(string Exch, string PrevTrdSym, MarketWatchItem newInstru, string OldNewExpDate, string watchGrpsNames)
    {
        this.Exch = Exch;
        this.PrevTrdSym = PrevTrdSym;
        NewScrip = newInstru;
        this.watchGrpsNames = watchGrpsNames;
        // Values go through the properties, so each one that differs from its field's starting
        // value raises PropertyChanged. bErrowRow = false raises none, because false is already
        // the field's value.
        if (newInstru != null)
        {
            bErrowRow = false;
            Symbol = newInstru.SymbolName;
            NewTrdSym = newInstru.Trading_Symbol;
            // The expiry text is stored only when an instrument exists, so error rows keep it
            // null.
            this.OldNewExpDate = OldNewExpDate;
        }
        else
        {
            bErrowRow = true;
            CheckState = false;
            // The chained assignment sets Symbol first and then gives NewTrdSym that result, so
            // both read ERROR.
            NewTrdSym = (Symbol = "ERROR");
        }
    }
}
