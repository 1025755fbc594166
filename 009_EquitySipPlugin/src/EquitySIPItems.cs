/*
 * Bindable model of one equity SIP row, holding its identifiers, schedule values and check state,
 * plus a collection of EquityScripItems for the scrips in the SIP. Every property setter compares
 * the new value with its backing field and returns early when they match, so bound views are only
 * notified on a real change. Date values are kept twice, as display strings and as separate ulong
 * fields. Nothing in this class links the two forms, so callers must set both themselves.
 */
using DevExpress.Xpf.Core;
using System;

namespace EquitySipPlugin
{
    public class EquitySIPItems : ObservableObject
    {

        /// <summary>
        /// These backing fields are public, so code that writes them directly bypasses the setters
        /// and raises no change notification for the bound view.
        /// </summary>
        public string _sipname, _accid, _userid, _brokerid;
        public string _regdate, _startdate, _frequency;
        /// <summary>
        /// Numeric counterpart of RegDate, kept in its own field; setting RegDate leaves it
        /// unchanged, and the reverse holds too.
        /// </summary>
        ulong _lregdate;
        public bool _checkstate;
        public int _endperiod;
        public string _sipid;
        public string _prevexecdate;
        public string _duedate;
        public string _execdate;

        ulong _lprevexecdate;
        ulong _lduedate;
        ulong _lexecdate;

        public string SipName
        {
            get { return _sipname; }
            set
            {
                // string.Equals is ordinal and case-sensitive and treats two nulls as equal, so
                // assigning null over null, or the same text again, returns before any
                // notification.
                if (string.Equals(_sipname, value)) return;
                _sipname = value;
                RaisePropertyChangedEvent(nameof(SipName));
                RaisePropertyChangedEvent(nameof(SipName));
            }
        }
        public string AccId
        {
            get { return _accid; }
            set
            {
                if (string.Equals(_accid, value)) return;
                _accid = value;
                RaisePropertyChangedEvent(nameof(AccId));
                RaisePropertyChangedEvent(nameof(AccId));
            }
        }
        public string UserId
        {
            get { return _userid; }
            set
            {
                if (string.Equals(_userid, value)) return;
                _userid = value;
                RaisePropertyChangedEvent(nameof(UserId));
                RaisePropertyChangedEvent(nameof(UserId));
            }
        }

        public string BrokerId
        {
            get { return _brokerid; }
            set
            {
                if (string.Equals(_brokerid, value)) return;
                _brokerid = value;
                RaisePropertyChangedEvent(nameof(BrokerId));
                RaisePropertyChangedEvent(nameof(BrokerId));
            }
        }

        public string RegDate
        {
            get { return _regdate; }
            set
            {
                if (string.Equals(_regdate, value)) return;
                _regdate = value;
                RaisePropertyChangedEvent(nameof(RegDate));
                RaisePropertyChangedEvent(nameof(RegDate));
            }
        }
        public string StartDate
        {
            get { return _startdate; }
            set
            {
                if (string.Equals(_startdate, value)) return;
                _startdate = value;
                RaisePropertyChangedEvent(nameof(StartDate));
                RaisePropertyChangedEvent(nameof(StartDate));
            }
        }
        public string Frequency
        {
            get { return _frequency; }
            set
            {
                if (string.Equals(_frequency, value)) return;
                _frequency = value;
                RaisePropertyChangedEvent(nameof(Frequency));
                RaisePropertyChangedEvent(nameof(Frequency));
            }
        }
        /// <summary>
        /// Unlike the string properties, this setter raises a single notification, and it compares
        /// the ulong values directly.
        /// </summary>
        public ulong lRegDate
        {
            get { return _lregdate; }
            set
            {
                if (_lregdate == value) return;
                _lregdate = value;
                RaisePropertyChangedEvent(nameof(lRegDate));
            }
        }

        public bool CheckState
        {
            get { return _checkstate; }
            set
            {
                if (_checkstate == value) return;
                _checkstate = value;
                RaisePropertyChangedEvent(nameof(CheckState));
                RaisePropertyChangedEvent(nameof(CheckState));
            }
        }
        public int EndPeriod
        {
            get { return _endperiod; }
            set
            {
                if (_endperiod == value) return;
                _endperiod = value;
                RaisePropertyChangedEvent(nameof(EndPeriod));
                RaisePropertyChangedEvent(nameof(EndPeriod));
            }
        }
        public string SIPId
        {
            get { return _sipid; }
            set
            {
                if (string.Equals(_sipid, value)) return;
                _sipid = value;
                RaisePropertyChangedEvent(nameof(SIPId));
                RaisePropertyChangedEvent(nameof(SIPId));
            }
        }

        public string Prevexecdate
        {
            get { return _prevexecdate; }
            set
            {
                if (string.Equals(_prevexecdate, value)) return;
                _prevexecdate = value;
                RaisePropertyChangedEvent(nameof(Prevexecdate));
                RaisePropertyChangedEvent(nameof(Prevexecdate));
            }
        }
        public string DueDate
        {
            get { return _duedate; }
            set
            {
                if (string.Equals(_duedate, value)) return;
                _duedate = value;
                RaisePropertyChangedEvent(nameof(DueDate));
                RaisePropertyChangedEvent(nameof(DueDate));

            }
        }
        public string ExecDate
        {
            get { return _execdate; }
            set
            {
                if (string.Equals(_execdate, value)) return;
                _execdate = value;
                RaisePropertyChangedEvent(nameof(ExecDate));
                RaisePropertyChangedEvent(nameof(ExecDate));
            }
        }
        public ulong lPrevexecdate
        {
            get { return _lprevexecdate; }
            set
            {
                if (_lprevexecdate == value) return;
                _lprevexecdate = value;
                RaisePropertyChangedEvent(nameof(lPrevexecdate));
            }
        }
        public ulong lDueDate
        {
            get { return _lduedate; }
            set
            {
                if (_lduedate == value) return;
                _lduedate = value;
                RaisePropertyChangedEvent(nameof(lDueDate));
            }
        }
        public ulong lExecDate
        {
            get { return _lexecdate; }
            set
            {
                if (_lexecdate == value) return;
                _lexecdate = value;
                RaisePropertyChangedEvent(nameof(lExecDate));
            }
        }

        /// <summary>
        /// Public like the other string and int backing fields, so a direct write here skips the
        /// Period notification.
        /// </summary>
        public int _period ;
        public int Period
        {
            get { return _period; }
            set
            {
                if (_period == value) return;
                _period = value;
                RaisePropertyChangedEvent(nameof(Period));
                RaisePropertyChangedEvent(nameof(Period));

            }
        }
        /// <summary>
        /// Created empty at construction, so ScripData is non-null until a caller assigns null to
        /// it.
        /// </summary>
        ObservableCollectionCore<EquityScripItems> _scripdata = new ObservableCollectionCore<EquityScripItems>();
        public ObservableCollectionCore<EquityScripItems> ScripData
        {
            get { return _scripdata; }
            set
            {
                // Only replacing the whole collection passes through here; adding or removing
                // items inside the existing collection never reaches this setter.
                if (Equals(_scripdata, value)) return;
                _scripdata = value;
                RaisePropertyChangedEvent(nameof(ScripData));
            }
        }
    }
}
