/*
 * Holds a named limit and multiplier whose product is kept in dTotValue. Every instance is
 * registered by field name in a static dictionary, so ResetAll and ValidateAll can walk them
 * together. Setting dLimit or dMulti clamps out-of-range values and recomputes the total, and
 * SetValues splits a wanted total into a multiplier and a per-unit limit.
 */
using DevExpress.Xpf.Core.Native;
using MilaBex;
using System;
using System.Collections.Generic;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class MultiplierItem : ObservableObject
    {
        private string _FieldName;
        /// <summary>
        /// These fields are public, so writing _dLimit or _dMulti directly skips notification and
        /// leaves dTotValue unchanged.
        /// </summary>
        public double _dLimit;
        private double _unit;
        public double _dMulti = 1;
        /// <summary>
        /// Shared by all instances and never cleared here; the constructor's Add throws if a second
        /// item uses the same name.
        /// </summary>
        public static Dictionary<string, MultiplierItem> _MultiplierDic = new Dictionary<string, MultiplierItem>();

        public MultiplierItem(string msg)
        {
            strFieldName = msg;
            _MultiplierDic.Add(msg, this);

        }
        public string strFieldName
        {
            get { return _FieldName; }
            set
            {
                if (string.Equals(_FieldName, value, StringComparison.Ordinal))
                    return;
                _FieldName = value;
                NotifyPropertyChanged(nameof(strFieldName));
            }
        }
        public double dLimit
        {
            get { return _dLimit; }
            set
            {
                if (_dLimit == value)
                    return;
                _dLimit = value;
                NotifyPropertyChanged(nameof(dLimit));

                // The raw value is stored and notified before the clamp, so a negative input is
                // briefly reported and then becomes 0; the total uses the clamped value.
                if (_dLimit <= 0)
                {
                    _dLimit = 0;
                    NotifyPropertyChanged(nameof(dLimit));
                }
                dTotValue = dMulti * _dLimit;
            }
        }
        public double dMulti
        {
            get { return _dMulti; }
            set
            {
                if (_dMulti == value)
                    return;
                _dMulti = value;
                NotifyPropertyChanged(nameof(dMulti));

                // A multiplier of zero or less becomes 1, never 0, so the multiplier alone cannot
                // zero the total.
                if (_dMulti <= 0)
                {
                    _dMulti = 1;
                    NotifyPropertyChanged(nameof(dMulti));

                }
                dTotValue = _dMulti * dLimit;
            }
        }
        public double dTotValue
        {
            get { return _unit; }
            set
            {
                if (_unit == value)
                    return;
                _unit = value;
                NotifyPropertyChanged(nameof(dTotValue));
            }
        }
        internal static void ResetAll()
        {
            foreach (KeyValuePair<string, MultiplierItem> LimitMulti in _MultiplierDic)
            {
                LimitMulti.Value.dLimit = 0;
                LimitMulti.Value.dMulti = 1;
                LimitMulti.Value.dTotValue = 0;
            }
        }
        /// <summary>
        /// The multiplier is set before the limit, so the total is recomputed last with the new
        /// multiplier. For example, limit 1000 with multi 4 gives dMulti 4, dLimit 250 and
        /// dTotValue 1000. Any exception is swallowed.
        /// </summary>
        internal static void SetValues(MultiplierItem item, double limit, double multi)
        {
            try
            {
                if (multi <= 0)
                    multi = 1;

                if (limit <= 0)
                    limit = 0;

                item.dMulti = multi;
                item.dLimit = limit / multi;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Totals at or below zero are forced to 0. The first total above 1e15 shows a warning and
        /// returns false, leaving later items unchecked.
        /// </summary>
        internal static bool ValidateAll()
        {
            foreach (KeyValuePair<string, MultiplierItem> LimitMulti in _MultiplierDic)
            {
                if (LimitMulti.Value.dTotValue <= 0)
                {
                    LimitMulti.Value.dTotValue = 0;
                }
                else if (LimitMulti.Value.dTotValue > 1000000000000000)
                {
                    UFT_Helper.ShowMessageBox(null, "GETTER", LimitMulti.Value.strFieldName + " Upto 1 Lakh - Crore Value Allowed", IconType.Warning);
                    return false;
                }
            }
            return true;
        }
    }
}
