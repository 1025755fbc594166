/*
 * Backs a message-only popup. Callers append categorised messages through AddPopUpMsg, the view
 * binds to PopupMsgList, and two relay commands either close the window or empty the list. It
 * mirrors the place-order popup without any order action. Closing always clears the list and then
 * closes the window passed to the constructor.
 */
using MilaBex;
using System;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class MultiPopUpViewModel : BaseWinViewModel
    {
        private RelayCommand _CloseCommand;
        private RelayCommand _cmdClearPopupList;
        private System.Collections.ObjectModel.ObservableCollection<SyvaDex.MultiPopUpItem> _PopupMsgList;
        /// <summary>
        /// The window closed by CloseWindow; it is set only through SetWindow from the constructor.
        /// </summary>
        private System.Windows.Window _win;
        private System.Windows.Window _targetWin;

        public MultiPopUpViewModel(System.Windows.Window win)
        {
            PopupMsgList = new System.Collections.ObjectModel.ObservableCollection<
                SyvaDex.MultiPopUpItem>();

            SetWindow(win);

            CloseCommand = new RelayCommand
                (OnClose);
            cmdClearPopupList = new RelayCommand
                ((Action)ClearPopupList);
        }

        public RelayCommand CloseCommand
        {
            get
            {
                return _CloseCommand;
            }
            set
            {
                // An equal value returns early, so assigning the same command again raises no
                // PropertyChanged.
                if (object.Equals(this._CloseCommand, value))
                    return;
                _CloseCommand = value;
                this.NotifyPropertyChanged("d8717764e96c4c30ab88987781ee2767");
            }
        }
        public RelayCommand cmdClearPopupList
        {
            get
            {
                return this._cmdClearPopupList;
            }
            set
            {
                if (object.Equals(this._cmdClearPopupList, value))
                    return;
                this._cmdClearPopupList = value;
                this.NotifyPropertyChanged("dd0a099744ce41eeb4ddda12be13f003");
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<SyvaDex.MultiPopUpItem> PopupMsgList
        {
            get
            {
                return _PopupMsgList;
            }
            set
            {
                if (object.Equals(this._PopupMsgList, value))
                    return;
                _PopupMsgList = value;
                NotifyPropertyChanged("dd8c3fba856040b9bbafe89575ef2720");
            }
        }

        private System.Windows.Window GetWindow()
        {
            return _win;
        }
        private void SetWindow(System.Windows.Window value)
        {
            if (object.Equals(this._win, value))
                return;
            _win = value;
            NotifyPropertyChanged("DD2CB9F405A5465C88BC0B92AAFE313B");
        }
        public System.Windows.Window m_TargetWin
        {
            get
            {
                return _targetWin;
            }
            set
            {
                if (object.Equals(this._targetWin, value))
                    return;
                _targetWin = value;
                NotifyPropertyChanged("CC8F8781E6234F4D81C4CAC099D9B52F");
            }
        }

        /// <summary>
        /// The category is stored as its description text rather than as the enum value, so each
        /// item holds only text.
        /// </summary>
        public void AddPopUpMsg(
            MultiPopUpCategory category, string msg)
        {
            MultiPopUpItem popUpItem = 
                new MultiPopUpItem();
            popUpItem.MsgCategory = NorenConstants.GetDescription(category);
            popUpItem.PopupMsg = msg;
            PopupMsgList.Add(popUpItem);
        }
        /// <summary>
        /// The list is emptied first so a reused instance opens with no stale messages.
        /// </summary>
        private void CloseWindow()
        {
            PopupMsgList.Clear();
            GetWindow().Close();
        }

        /// <summary>
        /// Unlike CloseWindow, this leaves the window open.
        /// </summary>
        public void ClearMessages()
        {
            PopupMsgList.Clear();
        }

        private void OnClose()
        {
            CloseWindow();
        }

        private void ClearPopupList()
        {
            ClearMessages();
        }

    }
}
