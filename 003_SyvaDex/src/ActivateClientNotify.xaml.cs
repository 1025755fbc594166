/*
 * Collects client entity items to be activated in a dialog and sends them to the entity store as
 * one batch. The window takes the shared view model from NorenStores, binds it as its DataContext
 * and registers itself through LoadWindow, so that the view model can close it later. Callers
 * queue items with AddActivatedClients, which stores each item in the activate list and its id in
 * the bound ActivatedClientsList. The submit command wraps the queued items in an EntityList,
 * passes it to HandleClients, clears both lists and closes the window. A converter turns a boolean
 * into "Ok" or "Add" button text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ActivateClientNotify.xaml
    /// </summary>
    public sealed partial class ActivateClientNotify : WindowBase
    {
        private ActivateClientViewModel mViewModel;

        public ActivateClientNotify()
        {
            InitializeComponent();
            // The view model comes from NorenStores rather than being created here, so items
            // queued before the window opens stay in it and it outlives each window.
            mViewModel = NorenStores.activateClientViewModel;
            this.DataContext = mViewModel;
            // This must run before a submit, because SubmitActivatedClients calls Close on the
            // stored window reference.
            mViewModel.LoadWindow(this);
        }
    }

    public sealed class ActivateClientViewModel : BaseWinViewModel
    {
        private ActivateClientNotify mWindow;
        private ICommand _cmdClickUpdateClients;

        public ICommand cmdClickUpdateClients
        {
            get { return _cmdClickUpdateClients; }
            set
            {
                // Setting the same command instance again does nothing and raises no change
                // notification.
                if (Equals(_cmdClickUpdateClients, value))
                {
                    return;
                }

                _cmdClickUpdateClients = value;
                OnPropertyChanged(nameof(cmdClickUpdateClients));
            }
        }

        private ObservableCollection<string> _ActivatedClientsList;

        public ObservableCollection<string> ActivatedClientsList
        {
            get { return _ActivatedClientsList; }
            set
            {
                if (Equals(_ActivatedClientsList, value))
                {
                    return;
                }

                _ActivatedClientsList = value;
                OnPropertyChanged(nameof(ActivatedClientsList));
            }
        }
        /// <summary>
        /// Holds the full items waiting to be submitted, kept in step with ActivatedClientsList,
        /// which holds only their ids.
        /// </summary>
        public List<OmsProtos.EntityListItem> activate;
        public ActivateClientViewModel()
        {
            cmdClickUpdateClients = new RelayCommand(OnClickSubmitClients);
            ActivatedClientsList = new ObservableCollection<string>();
            activate = new List<OmsProtos.EntityListItem>();
        }

        public void LoadWindow(ActivateClientNotify aWindow)
        {
            mWindow = aWindow;
        }
        public void SubmitActivatedClients()
        {
            var entityList = new OmsProtos.EntityList();
            entityList.Entities.AddRange(activate);
            NorenStores.entityStore.HandleClients(entityList, false);
            // The entityList built above already holds the items through AddRange, so clearing
            // these collections here empties the queue for the next batch.
            this.ActivatedClientsList.Clear();
            activate.Clear();
            mWindow.Close();
        }
        /// <summary>
        /// Used by Trader.
        /// </summary>
        public bool AddActivatedClients(OmsProtos.EntityListItem aInput)
        {
            // Skips ids already queued in this dialog or already held in the entity store's
            // account list, so each id is sent at most once per batch. Returns false for such a
            // duplicate so the caller can tell nothing was queued.
            if (!ActivatedClientsList.Contains(aInput.Id) && !NorenStores.entityStore.GetAccounts().Contains(aInput.Id))
            {
                activate.Add(aInput);
                ActivatedClientsList.Add(aInput.Id);
                return true;
            }
            return false;
        }
        private void OnClickSubmitClients()
        {
            SubmitActivatedClients();
        }
    }
    public sealed class AddAccountButtonContentConverter : IValueConverter
    {
        public AddAccountButtonContentConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is cast directly to bool, so a null or non-bool binding value throws.
            bool lIsActive = (bool)value;
            if (lIsActive) return "Ok";
            else return "Add";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back always throws, so this converter only works in one-way bindings.
            throw new NotImplementedException();
        }
    }
}
