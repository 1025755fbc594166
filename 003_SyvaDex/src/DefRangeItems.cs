/*
 * Represents one editable range row that holds a value text and a percentage text, both starting
 * as "+0.0", along with a delete command. The row does not delete itself. The command hands this
 * row to the static DeleteRange callback, which all rows share, so removal happens only if some
 * code has assigned that callback.
 */
using System;

namespace SyvaDex
{
    public sealed class DefRangeItems : ObservableObject
    {
        #region Events
        public static System.Func<DefRangeItems, bool> DeleteRange;
        #endregion

        #region PrivateMembers

        private string _txtValue;
        private string _txtPerc;
        private RelayCommand _cmdDelete;


        #endregion

        public DefRangeItems()
        {
            // Initialize Properties
            this.txtValue = "+0.0";
            this.txtPerc = "+0.0";

            this.cmdDelete = new RelayCommand(() => OnDeleteRange());


        }

        #region methods


        private void OnDeleteRange()
        {
            // The callback's bool result is discarded, and with no callback assigned the command
            // does nothing.
            DeleteRange?.Invoke(this);

        }


        #endregion


        #region Properties

        public string txtValue
        {

            get { return _txtValue; }
            set
            {
                // Values are stored as text and never parsed, so any string is accepted; only an
                // ordinally identical string skips the notification.
                if (String.Equals(_txtValue, value, StringComparison.Ordinal)) { return; }

                _txtValue = value;
                OnPropertyChanged(nameof(txtValue));
            }

        }

        public string txtPerc
        {
            get { return _txtPerc; }
            set
            {
                if (String.Equals(_txtPerc, value, StringComparison.Ordinal)) { return; }

                _txtPerc = value;
                OnPropertyChanged(nameof(txtPerc));
            }

        }

        public RelayCommand cmdDelete
        {
            get { return _cmdDelete; }
            set
            {
                if (Equals(_cmdDelete, value)) { return; }

                _cmdDelete = value;
                OnPropertyChanged(nameof(cmdDelete));
            }

        }

        #endregion

    }
}
