/*
 * Represents one key/value preference that carries a delete command, and keeps a static registry
 * of instances by key. The constructor registers each new instance under its key unless the key is
 * already present, in which case the earlier instance stays registered. The delete command removes
 * nothing itself: it invokes the static DeletePreference callback, which must be assigned
 * elsewhere. RemoveFromDict and GetWithKey look up and take entries out of the shared registry.
 */
using CozyMQFramework;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;

namespace SyvaDex
{
    public sealed class DefCliIdPref : ObservableObject
    {
        /// <summary>
        /// One static hook for all instances; while it is unassigned, delete does nothing, and its
        /// bool result is ignored.
        /// </summary>
        public static Func<DefCliIdPref, bool>? DeletePreference;
        private string? _strKey;
        private string? _strValue;
        private RelayCommand? _cmdDelete;
        public DefCliIdPref(string _key, string _value)
        {
            strKey = _key;
            strValue = _value;
            cmdDelete = new RelayCommand(() => this.DeleteEntry());
            // A duplicate key keeps the earlier instance, and a null key makes ContainsKey throw
            // ArgumentNullException.
            if (!_dict.ContainsKey(strKey)) _dict.Add(strKey, this);
        }

        /// <summary>
        /// Keyed by strKey as it was at construction; changing strKey later does not re-key the
        /// entry.
        /// </summary>
        private static Dictionary<string, DefCliIdPref> _dict = new Dictionary<string, DefCliIdPref>();

        private void DeleteEntry()
        {
            DeletePreference?.Invoke(this);
        }

        /// <summary>
        /// Returns the removed instance, or null if the key is absent.
        /// </summary>
        internal static DefCliIdPref? RemoveFromDict(string _strKey)
        {
            if (_dict.ContainsKey(_strKey))
            {
                var _item = _dict[_strKey];
                _dict.Remove(_strKey);
                return _item;
            }
            return null;
        }

        internal static DefCliIdPref? GetWithKey(string _strKey)
        {
            if (_dict.ContainsKey(_strKey)) return _dict[_strKey];
            return null;
        }

        public string? strKey
        {
            get { return _strKey; }
            set
            {
                if (string.Equals(_strKey, value, StringComparison.Ordinal)) return;
                _strKey = value;
                RaisePropertyChanged();
            }
        }

        public string? strValue
        {
            get { return _strValue; }
            set
            {
                if (string.Equals(_strValue, value, StringComparison.Ordinal)) return;
                _strValue = value;
                RaisePropertyChanged();
            }
        }

        public RelayCommand? cmdDelete
        {
            get { return _cmdDelete; }
            set
            {
                if (Equals(_cmdDelete, value)) return;
                _cmdDelete = value;
                RaisePropertyChanged();
            }
        }
    }
}
