/*
 * Holds six bank-account text fields as an observable object that raises a change notification
 * whenever one of them takes a new value. It converts both ways with OmsProtos.ActBankDetails: the
 * constructor reads a message in, and ToActBankDetails builds a new message from the instance
 * passed to it. Every assignment goes through the property setters, so each setter's equality
 * check decides whether listeners hear about a change.
 */
using System;

namespace SyvaDex
{
    public sealed class UIActBankDetails : ObservableObject
    {
        private string _bankAcctNum;
        private string _bankName;
        private string _bankAcctType;
        private string _bankAddr;
        private string _bankBranchName;
        private string _bankIfscCode;

        public UIActBankDetails()
        {
        }

        /// <summary>
        /// Copies each field through its setter, so a null src throws NullReferenceException on the
        /// first read.
        /// </summary>
        public UIActBankDetails(OmsProtos.ActBankDetails src)
        {
            BankAcctNum = src.BankAcctNum;
            BankName = src.BankName;
            BankAcctType = src.BankAcctType;
            BankAddr = src.BankAddr;
            BankBranchName = src.BankBranchName;
            BankIfscCode = src.BankIfscCode;
        }

        public string BankAcctNum
        {
            get { return _bankAcctNum; }
            set
            {
                // Ordinal comparison treats two nulls as equal and is case-sensitive, so "abc"
                // replacing "ABC" still raises a notification, while assigning the same value
                // again raises none.
                if (string.Equals(_bankAcctNum, value, StringComparison.Ordinal))
                    return;
                _bankAcctNum = value;
                RaisePropertyChanged(nameof(BankAcctNum));
            }
        }

        public string BankName
        {
            get { return _bankName; }
            set
            {
                if (string.Equals(_bankName, value, StringComparison.Ordinal))
                    return;
                _bankName = value;
                RaisePropertyChanged(nameof(BankName));
            }
        }

        public string BankAcctType
        {
            get { return _bankAcctType; }
            set
            {
                if (string.Equals(_bankAcctType, value, StringComparison.Ordinal))
                    return;
                _bankAcctType = value;
                RaisePropertyChanged(nameof(BankAcctType));
            }
        }

        public string BankAddr
        {
            get { return _bankAddr; }
            set
            {
                if (string.Equals(_bankAddr, value, StringComparison.Ordinal))
                    return;
                _bankAddr = value;
                RaisePropertyChanged(nameof(BankAddr));
            }
        }

        public string BankBranchName
        {
            get { return _bankBranchName; }
            set
            {
                if (string.Equals(_bankBranchName, value, StringComparison.Ordinal))
                    return;
                _bankBranchName = value;
                RaisePropertyChanged(nameof(BankBranchName));
            }
        }

        public string BankIfscCode
        {
            get { return _bankIfscCode; }
            set
            {
                if (string.Equals(_bankIfscCode, value, StringComparison.Ordinal))
                    return;
                _bankIfscCode = value;
                RaisePropertyChanged(nameof(BankIfscCode));
            }
        }

        /// <summary>
        /// Because it assigns through the setters, only the fields whose values differ from src
        /// raise PropertyChanged; for example, if only the branch name differs, one notification
        /// fires. A null src throws NullReferenceException.
        /// </summary>
        public void CopyFrom(UIActBankDetails src)
        {
            BankAcctNum = src.BankAcctNum;
            BankName = src.BankName;
            BankAcctType = src.BankAcctType;
            BankAddr = src.BankAddr;
            BankBranchName = src.BankBranchName;
            BankIfscCode = src.BankIfscCode;
        }

        /// <summary>
        /// Reads only from the src argument, not from this instance, and returns null when src is
        /// null.
        /// </summary>
        public OmsProtos.ActBankDetails ToActBankDetails(UIActBankDetails src)
        {
            if (src == null)
                return null;

            return new OmsProtos.ActBankDetails()
            {
                BankAcctNum = src.BankAcctNum,
                BankName = src.BankName,
                BankAcctType = src.BankAcctType,
                BankAddr = src.BankAddr,
                BankBranchName = src.BankBranchName,
                BankIfscCode = src.BankIfscCode,
            };
        }
    }
}
