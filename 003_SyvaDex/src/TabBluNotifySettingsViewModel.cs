/*
 * Backs the settings tab that lists Blu-type notification settings. The constructor copies every
 * stored entry whose AlertType is BluAlertType from UFT_SettingStore.Notifications. AddData then
 * fills in defaults for any of its ten keys absent from the store. Edits change the listed
 * objects, and SaveData passes the whole list to the settings store.
 */
using SyreVex;
using System.Collections.ObjectModel;
using System.Windows;

namespace SyvaDex
{
    public sealed class TabBluNotifySettingsViewModel : BaseWinViewModel
    {
        public TabBluNotifySettingsViewModel()
        {
        
            // A null or empty store skips the copy, and the list is then still empty, so defaults
            // are added.
            if (UFT_SettingStore.Notifications?.Count > 0)
            {
                foreach (KeyValuePair<string, NotifyTabClass> kvPair in UFT_SettingStore.Notifications)
                {
                    if (kvPair.Value.AlertType == UFTKeys.BluAlertType)
                    {
                        BluNotifyLists.Add(kvPair.Value);
                    }
                }
                // Equivalent to Count != 10. For example, if the store holds 7 of the 10 keys as
                // Blu entries, AddData adds the 3 absent keys and the list reaches 10.
                if (BluNotifyLists.Count == 0 || BluNotifyLists.Count != 10)
                {
                    AddData();
                }
            }
            
            else if (BluNotifyLists.Count == 0)
            {
                AddData();
            }
        }

        #region Data Members
        /// <summary>
        /// Window used as the owner for this tab's dialogs; it is read from NorenStores each time.
        /// </summary>
        public Window _targetWin
        {
            get { return NorenStores.NorenWindows.uiSettings; }
        }
        #endregion

        #region ---- PROPERTIES ------ 

        private NotifyTabClass _SelectedBluNotify;
        public NotifyTabClass SelectedBluNotify
        {
            get { return _SelectedBluNotify; }
            set
            {
                if (Equals(_SelectedBluNotify, value)) return;
                _SelectedBluNotify = value;
                NotifyPropertyChanged();
            }
        }


        /// <summary>
        /// Created inline so the constructor can add to it before anything assigns the property.
        /// </summary>
        private ObservableCollection<NotifyTabClass> _BluNotifyLists = new ObservableCollection<NotifyTabClass>();
        public ObservableCollection<NotifyTabClass> BluNotifyLists
        {
            get { return _BluNotifyLists; }
            set
            {
                if (Equals(_BluNotifyLists, value)) return;
                _BluNotifyLists = value;
                NotifyPropertyChanged();
            }
        }

        #endregion
        #region ---- FUNCTIONS ------ 

        /// <summary>
        /// Adds each of the ten keys missing from the store, with every flag false. A key present
        /// in the store under another alert type counts as present, so it is neither copied nor
        /// added. New entries reach the store only through SaveData.
        /// </summary>
        public void AddData()
        {
            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.TradeConfirmation))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.TradeConfirmation, false, false, UFTKeys.BluAlertType, false));
            }

            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.TradeErrors))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.TradeErrors, false, false, UFTKeys.BluAlertType, false));
            }

            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.StopLossTargetConfirmations))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.StopLossTargetConfirmations, false, false, UFTKeys.BluAlertType, false));
            }

            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.StopLossTargetErrors))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.StopLossTargetErrors, false, false, UFTKeys.BluAlertType, false));
            }
            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.TopGainersLoosers))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.TopGainersLoosers, false, false, UFTKeys.BluAlertType, false));
            }
            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.Webhook))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.Webhook, false, false, UFTKeys.BluAlertType, false));
            }

            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.QuoteHistory))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.QuoteHistory, false, false, UFTKeys.BluAlertType, false));
            }
            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.Velocityx))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.Velocityx, false, false, UFTKeys.BluAlertType, false));
            }
            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.TriggerPending))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.TriggerPending, false, false, UFTKeys.BluAlertType, false));
            }
            if (!UFT_SettingStore.Notifications.ContainsKey(UFTKeys.TradeCancellation))
            {
                BluNotifyLists.Add(new NotifyTabClass(UFTKeys.TradeCancellation, false, false, UFTKeys.BluAlertType, false));
            }


        }
        public void SaveData()
        {

            // Saves the entire list, copied and default entries alike, under UFTConstants.aazo.
            NorenStores.settingsStore.SaveNotificationsWithPopup(UFTConstants.aazo, BluNotifyLists);
        }
        #endregion
  
    }
}
