/*
 * Holds one row of VWAP summary data as a bindable object. It stores six text values whose names
 * pair a start point (day start, order entry, execution start) with an end point (day end,
 * execution end), plus an exchange segment, a VWAP price, a request id and a linked
 * MarketWatchItem. Every setter compares the incoming value with the stored one and returns early
 * when they match. Otherwise it stores the value and raises OnPropertyChanged with a key from
 * NorenConstants, so bound views refresh only on a real change. The type keeps no other state and
 * needs no call order.
 */
using System;
using MilaBex;
using SyvaDex.UFT_Stores;
namespace SyvaDex
{
    public sealed class VWAPSummarItem : ObservableObject
    {
        #region Private Variables

        /// <summary>
        /// The six window strings start as empty strings, so a bound view reads "" before any
        /// update, while _ExchSeg starts as null; because the setters compare ordinally, assigning
        /// "" to ExchSeg the first time still counts as a change and notifies.
        /// </summary>
        private string _DayStartToDayEnd = string.Empty;
        private string _OrderEntryToDayEnd = string.Empty;
        private string _ExecStartToDayEnd = string.Empty;
        private string _DayStartToExecEnd = string.Empty;
        private string _OrderEntryToExecEnd = string.Empty;
        private string _ExecStartToExecEnd = string.Empty;
        private string _ExchSeg;
        private double _VWAPPrice;
        private ulong _RequestId;
        private MarketWatchItem _scripinfo;

        #endregion

        #region Public Property's

        /// <summary>
        /// Does nothing, so every field keeps its initializer or default (0 for the price and id,
        /// null for the segment and the linked item) until a setter runs.
        /// </summary>
        public VWAPSummarItem()
        {

        }
        public string DayStartToDayEnd
        {
            get { return _DayStartToDayEnd; }
            set
            {
                var item = this;
                // Ordinal comparison is exact and case-sensitive, so "ABC" replacing "abc" is a
                // change and notifies, while assigning the same text again is silent.
                if (string.Equals(_DayStartToDayEnd, value, StringComparison.Ordinal))
                    return;

                _DayStartToDayEnd = value;
                item.OnPropertyChanged(NorenConstants._DayStartToDayEnd);
            }
        }
        public string OrderEntryToDayEnd
        {
            get { return _OrderEntryToDayEnd; }
            set
            {
                var item = this;
                if (string.Equals(_OrderEntryToDayEnd, value, StringComparison.Ordinal))
                    return;

                _OrderEntryToDayEnd = value;
                item.OnPropertyChanged(NorenConstants._OrderEntryToDayEnd);
            }
        }
        public string ExecStartToDayEnd
        {
            get { return _ExecStartToDayEnd; }
            set
            {
                var item = this;
                if (string.Equals(_ExecStartToDayEnd, value, StringComparison.Ordinal))
                    return;

                _ExecStartToDayEnd = value;
                item.OnPropertyChanged(NorenConstants._ExecStartToDayEnd);
            }
        }
        public string DayStartToExecEnd
        {
            get { return _DayStartToExecEnd; }
            set
            {
                var item = this;
                if (string.Equals(_DayStartToExecEnd, value, StringComparison.Ordinal))
                    return;

                _DayStartToExecEnd = value;
                item.OnPropertyChanged(NorenConstants._DayStartToExecEnd);
            }
        }
        public string OrderEntryToExecEnd
        {
            get { return _OrderEntryToExecEnd; }
            set
            {
                var item = this;
                if (string.Equals(_OrderEntryToExecEnd, value, StringComparison.Ordinal))
                    return;

                _OrderEntryToExecEnd = value;
                item.OnPropertyChanged(NorenConstants._OrderEntryToExecEnd);
            }
        }
        public string ExecStartToExecEnd
        {
            get { return _ExecStartToExecEnd; }
            set
            {
                var item = this;
                if (string.Equals(_ExecStartToExecEnd, value, StringComparison.Ordinal))
                    return;

                _ExecStartToExecEnd = value;
                item.OnPropertyChanged(NorenConstants._ExecStartToExecEnd);
            }
        }
        public string ExchSeg
        {
            get { return _ExchSeg; }
            set
            {
                var item = this;
                if (string.Equals(_ExchSeg, value, StringComparison.Ordinal))
                    return;

                _ExchSeg = value;
                item.OnPropertyChanged(NorenConstants._ExchSeg);
            }
        }
        public double VWAPPrice
        {
            get { return _VWAPPrice; }
            set
            {
                var item = this;
                // Exact double equality: any tiny difference such as 100.0 versus 100.0000001
                // notifies, and NaN never equals itself, so assigning NaN raises the event on
                // every set.
                if (_VWAPPrice == value)
                    return;

                _VWAPPrice = value;
                item.OnPropertyChanged(NorenConstants._VWAPPrice);
            }
        }
        public ulong RequestId
        {
            get { return _RequestId; }
            set
            {
                var item = this;
                if (_RequestId == value)
                    return;

                _RequestId = value;
                item.OnPropertyChanged(NorenConstants._Requestid);
            }
        }
        public MarketWatchItem scripinfo
        {
            get { return _scripinfo; }
            set
            {
                var item = this;
                // The static object.Equals treats two nulls as equal and otherwise calls the
                // instance's Equals; unless MarketWatchItem overrides it, that is reference
                // equality, so a different instance holding the same data still notifies.
                if (Equals(_scripinfo, value))
                    return;

                _scripinfo = value;
                item.OnPropertyChanged(NorenConstants._scripinfo);
            }
        }

        #endregion
    }
}
