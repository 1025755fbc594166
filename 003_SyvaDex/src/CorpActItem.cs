/*
 * Holds one corporate action row for data binding: symbol, type, record and ex dates, a ratio
 * text, remarks and a dividend. Each setter stores the value and raises OnPropertyChanged with the
 * matching UftPropertyNames constant, but only when the value changed.
 */
using MilaBex;
using SyreVex;
using System;
using System.Runtime.CompilerServices;
using OmsProtos;

namespace SyvaDex
{
    public sealed class CorpActItem : ObservableObject
    {

      
        string _Symbol;
        public string Symbol
        {
            get { return _Symbol; }
            set
            {
                // Ordinal comparison is case-sensitive, so "abc" replacing "ABC" counts as a
                // change and raises the event; two nulls are equal.
                if (!string.Equals(_Symbol, value, StringComparison.Ordinal))
                {
                    _Symbol = value;
                    this.OnPropertyChanged(UftPropertyNames.SymbolProp);
                }
            }
        }

        string _Type;
        public string Type
        {
            get { return _Type; }
            set
            {
                if (!string.Equals(_Type, value, StringComparison.Ordinal))
                {
                    _Type = value;
                    this.OnPropertyChanged(UftPropertyNames.TypeProp);
                }
            }
        }



        DateTime? _RecordDate;
        public DateTime? RecordDate
        {
            get { return _RecordDate; }
            set
            {
                // object.Equals treats two nulls as equal and compares two dates by value, so
                // setting the same date again raises nothing. Going from null to a date, or back,
                // does raise the event.
                if (!Equals(_RecordDate, value))
                {
                    _RecordDate = value;
                    this.OnPropertyChanged(UftPropertyNames.RecordDateProp);
                }
            }
        }



        DateTime? _ExDate;
        public DateTime? ExDate
        {
            get { return _ExDate; }
            set
            {
                if (!Equals(_ExDate, value))
                {
                    _ExDate = value;
                    this.OnPropertyChanged(UftPropertyNames.ExDateProp);
                }
            }
        }

        string _DateRatio;
        public string DateRatio
        {
            get { return _DateRatio; }
            set
            {
                if (!string.Equals(_DateRatio, value, StringComparison.Ordinal))
                {
                    _DateRatio = value;
                    this.OnPropertyChanged(UftPropertyNames.DateRatioProp);
                }
            }
        }


        string _Remarks;
        public string Remarks
        {
            get { return _Remarks; }
            set
            {
                if (!string.Equals(_Remarks, value, StringComparison.Ordinal))
                {
                    _Remarks = value;
                    this.OnPropertyChanged(UftPropertyNames.RemarksProp);
                }
            }
        }

        double _Dividend;
        public double Dividend
        {
            get { return _Dividend; }
            set
            {
                // Uses != on doubles, so assigning NaN over NaN still counts as a change and
                // raises the event, while 0.0 over -0.0 does not.
                if (_Dividend != value)
                {
                    _Dividend = value;
                    this.OnPropertyChanged(UftPropertyNames.DividendProp);
                }
            }
        }

    }
}
