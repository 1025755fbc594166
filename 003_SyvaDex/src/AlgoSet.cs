/*
 * A bindable pair of a check state and an algo name; each setter raises a property change
 * notification only when the value really changes.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Windows;

namespace SyvaDex
{
    public sealed class AlgoSet: ObservableObject
    {        
        private bool _CheckState;
        private string _AlgoName;
        
        public AlgoSet() 
        {
        }

        public bool CheckState
        {
            get 
            {
                return _CheckState;
            }
            set
            {
                // The early return means assigning the same state, for example true over true,
                // raises no notification.
                if (_CheckState == value) { return; }
                _CheckState = value;

                OnPropertyChanged(nameof(CheckState));
            }
        }

        public string AlgoName
        {
            get
            {
                return _AlgoName;
            }
            set
            {
                if (_AlgoName == value)
                {
                    return;
                }

                _AlgoName = value;
                OnPropertyChanged(nameof(AlgoName));
            }
        }        
    }
}
