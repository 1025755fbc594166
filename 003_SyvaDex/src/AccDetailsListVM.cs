using System.Collections.ObjectModel;
using System.Windows;
using MilaBex;
using OmsProtos;
using ProtoBuf;

namespace SyvaDex
{
    /// <summary>
    /// View model of the account details list window (AccDetailsListWin): the accounts the entity
    /// store holds for the user, one row each; Enter or a double click on a row asks the server for
    /// that account's details and shows them in the account details window.
    /// </summary>
    public sealed class AccDetailsListVM : BaseWinViewModel
    {
        private AccDetailsListWin _win;

        public ObservableCollection<AccountInfo> Accounts { get; } = new ObservableCollection<AccountInfo>();

        private AccountInfo _SelectedAcc;
        public AccountInfo SelectedAcc { get => _SelectedAcc; set => SetProperty(ref _SelectedAcc, value); }

        /// <summary>Keeps the window the list is shown in.</summary>
        public void SetWindow(AccDetailsListWin win)
        {
            _win = win;
        }

        /// <summary>
        /// Fills the list again from the entity store's accounts (an account the store holds no
        /// information for is listed by its id alone).
        /// </summary>
        public void LoadAccounts()
        {
            Accounts.Clear();
            if (NorenStores.entityStore == null)
                return;
            foreach (string acctId in NorenStores.entityStore.GetAccounts())
            {
                Accounts.Add(NorenStores.entityStore.GetClientInfo(acctId) ?? new AccountInfo { AcId = acctId });
            }
        }

        /// <summary>Asks the server for the details of the selected account (see OnAccountDetails).</summary>
        public void RequestAccountDetails()
        {
            if (SelectedAcc == null || string.IsNullOrEmpty(SelectedAcc.AcId))
                return;
            NorenStores.reqBroker.SendGetAccountDetails(OnAccountDetails, SelectedAcc.AcId, NorenConstants.ReqType.VIEW.ToString());
        }

        /// <summary>The account's details, shown read-only in the account details window.</summary>
        private void OnAccountDetails(IExtensible response, bool isEndOfResp, byte[] echo, byte[] payload)
        {
            if (isEndOfResp || !(response is ClientDetails details))
                return;
            Application.Current.Dispatcher.Invoke(() => UFT_Invoker.InvokeWindow_Account_Details(details, false));
        }
    }
}
