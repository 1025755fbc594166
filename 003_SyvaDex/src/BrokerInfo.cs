/*
 * Keeps the live state of one broker connection in bindable properties: endpoint, connect time,
 * names, counters for reconnects, requests, responses, buffers and reads/writes, and a brush for
 * the connection colour. Every setter compares the new value with the stored one and returns early
 * when they are equal, so OnPropertyChanged with the matching Args entry runs only on a real
 * change. Callers set all the values; the class itself derives only the group header, in the
 * two-argument constructor.
 */
using System;
using System.Windows.Media;

namespace SyvaDex
{
    /// <summary>
    /// Derives from ObservableObject, whose OnPropertyChanged every setter calls with its own Args
    /// entry.
    /// </summary>
    public sealed class BrokerInfo : ObservableObject
    {
        /// <summary>
        /// Backing fields are read only by their property getters and written only by their
        /// setters, so every write in this class passes through the change check.
        /// </summary>
        private string devEndPoint;
        private string connectTime;
        private string configBrokerName;
        private string brokerName;
        private string brokerGrpHeader;
        /// <summary>
        /// Counters start at zero and have no range checks, so negative or decreasing values are
        /// stored as given.
        /// </summary>
        private long reconCount;
        private long reconAtmpt;
        private long reqSent;
        private long elseSent;
        private long subsAdded;
        private long endRespCount;
        private long respCount;
        /// <summary>
        /// Nothing here copies respCount into this field or elseMsgCount into prevElseMsgCount, so
        /// any earlier snapshot has to be written by the caller.
        /// </summary>
        private long prevRespCount;
        private long elseMsgCount;
        private long prevElseMsgCount;
        private long writeBufferMaxLen;
        private long writeBufferCurLen;
        private long readBufferMaxLen;
        private long readBufferCurLen;
        private long partialMessageLen;
        private long writeCount;
        private long readCount;
        /// <summary>
        /// Stays null until a brush is assigned.
        /// </summary>
        private Brush clrConnection;

        /// <summary>
        /// Leaves every string and the brush null and every counter zero; no notifications are
        /// raised.
        /// </summary>
        public BrokerInfo()
        {
        }

        /// <summary>
        /// Assigns the names through the properties, so each raises its own notification.
        /// </summary>
        public BrokerInfo(string brokerName, string configBrokerName)
        {
            BrokerName = brokerName;
            ConfigBrokerName = configBrokerName;
            // The header is built from the parameters, not the properties, and only once, so later
            // changes to BrokerName or ConfigBrokerName do not update it; a null name adds nothing
            // because C# concatenation treats null as empty.
            BrokerGrpHeader = brokerName + "" + configBrokerName + "";
        }

        public string DevEndPoint
        {
            get { return this.devEndPoint; }
            // String == compares contents, so assigning an equal but different string instance
            // raises no notification.
            set { if (this.devEndPoint == value) return; this.devEndPoint = value; OnPropertyChanged(Args.DevEndPoint); }
        }

        public string ConnectTime
        {
            get { return this.connectTime; }
            set { if (this.connectTime == value) return; this.connectTime = value; OnPropertyChanged(Args.ConnectTime); }
        }

        public string ConfigBrokerName
        {
            get { return this.configBrokerName; }
            set { if (this.configBrokerName == value) return; this.configBrokerName = value; OnPropertyChanged(Args.ConfigBrokerName); }
        }

        public string BrokerName
        {
            get { return this.brokerName; }
            set { if (this.brokerName == value) return; this.brokerName = value; OnPropertyChanged(Args.BrokerName); }
        }

        public string BrokerGrpHeader
        {
            get { return this.brokerGrpHeader; }
            set { if (this.brokerGrpHeader == value) return; this.brokerGrpHeader = value; OnPropertyChanged(Args.BrokerGrpHeader); }
        }

        public long ReconCount
        {
            get { return this.reconCount; }
            // A plain long comparison, so setting a counter to the value it already holds, for
            // example writing 5 over 5, sends nothing.
            set { if (this.reconCount == value) return; this.reconCount = value; OnPropertyChanged(Args.ReconCount); }
        }

        public long ReconAtmpt
        {
            get { return this.reconAtmpt; }
            set { if (this.reconAtmpt == value) return; this.reconAtmpt = value; OnPropertyChanged(Args.ReconAtmpt); }
        }

        public long ReqSent
        {
            get { return this.reqSent; }
            set { if (this.reqSent == value) return; this.reqSent = value; OnPropertyChanged(Args.ReqSent); }
        }

        public long ElseSent
        {
            get { return this.elseSent; }
            set { if (this.elseSent == value) return; this.elseSent = value; OnPropertyChanged(Args.ElseSent); }
        }

        public long SubsAdded
        {
            get { return this.subsAdded; }
            set { if (this.subsAdded == value) return; this.subsAdded = value; OnPropertyChanged(Args.SubsAdded); }
        }

        public long EndRespCount
        {
            get { return this.endRespCount; }
            set { if (this.endRespCount == value) return; this.endRespCount = value; OnPropertyChanged(Args.EndRespCount); }
        }

        public long RespCount
        {
            get { return this.respCount; }
            set { if (this.respCount == value) return; this.respCount = value; OnPropertyChanged(Args.RespCount); }
        }

        public long prev_RespCount
        {
            get { return this.prevRespCount; }
            // Notifies under Args.prev_RespCount, a separate entry from RespCount, so listeners of
            // RespCount are not told when this changes.
            set { if (this.prevRespCount == value) return; this.prevRespCount = value; OnPropertyChanged(Args.prev_RespCount); }
        }

        public long ElseMsgCount
        {
            get { return this.elseMsgCount; }
            set { if (this.elseMsgCount == value) return; this.elseMsgCount = value; OnPropertyChanged(Args.ElseMsgCount); }
        }

        public long prev_ElseMsgCount
        {
            get { return this.prevElseMsgCount; }
            set { if (this.prevElseMsgCount == value) return; this.prevElseMsgCount = value; OnPropertyChanged(Args.prev_ElseMsgCount); }
        }

        public long WriteBufferMaxLen
        {
            get { return this.writeBufferMaxLen; }
            set { if (this.writeBufferMaxLen == value) return; this.writeBufferMaxLen = value; OnPropertyChanged(Args.WriteBufferMaxLen); }
        }

        public long WriteBufferCurLen
        {
            get { return this.writeBufferCurLen; }
            set { if (this.writeBufferCurLen == value) return; this.writeBufferCurLen = value; OnPropertyChanged(Args.WriteBufferCurLen); }
        }

        public long ReadBufferMaxLen
        {
            get { return this.readBufferMaxLen; }
            set { if (this.readBufferMaxLen == value) return; this.readBufferMaxLen = value; OnPropertyChanged(Args.ReadBufferMaxLen); }
        }

        public long ReadBufferCurLen
        {
            get { return this.readBufferCurLen; }
            set { if (this.readBufferCurLen == value) return; this.readBufferCurLen = value; OnPropertyChanged(Args.ReadBufferCurLen); }
        }

        public long PartialMessageLen
        {
            get { return this.partialMessageLen; }
            set { if (this.partialMessageLen == value) return; this.partialMessageLen = value; OnPropertyChanged(Args.PartialMessageLen); }
        }

        public long WriteCount
        {
            get { return this.writeCount; }
            set { if (this.writeCount == value) return; this.writeCount = value; OnPropertyChanged(Args.WriteCount); }
        }

        public long ReadCount
        {
            get { return this.readCount; }
            set { if (this.readCount == value) return; this.readCount = value; OnPropertyChanged(Args.ReadCount); }
        }

        public Brush ClrConnection
        {
            get { return this.clrConnection; }
            // object.Equals returns true when both sides are null and otherwise uses the brush's
            // own Equals, so reassigning an equal brush skips the notification.
            set { if (object.Equals(this.clrConnection, value)) return; this.clrConnection = value; OnPropertyChanged(Args.ClrConnection); }
        }
    }
}
