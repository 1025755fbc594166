/*
 * Holds one account id and amount pair as a bindable row. Each setter ignores a value equal to the
 * stored one and raises a change notification only on a real change. The constructor goes through
 * the setters, so the same checks apply at creation.
 */
using OmsProtos;
using System;
using System.Windows;

namespace SyvaDex
{
    public sealed class BulkPayoutItem : ObservableObject
    {
        private string acctId;
        private double amt;

        public BulkPayoutItem(string acctId, double amt)
        {
            this.AcctId = acctId;
            this.Amt = amt;
        }

        public string AcctId
        {
            get { return this.acctId; }
            set
            {
                if (string.Equals(this.acctId, value, StringComparison.Ordinal))
                    return;
                this.acctId = value;
                this.NotifyPropertyChanged(nameof(AcctId));
            }
        }

        public double Amt
        {
            get { return this.amt; }
            set
            {
                // Compares doubles exactly, so any difference at all counts as a change.
                if (this.amt == value)
                    return;
                this.amt = value;
                this.NotifyPropertyChanged(nameof(Amt));
            }
        }
    }
}
