/*
 * Lets the user pick a predefined watch group and open it. The groups come from MarketWatchStore
 * and are filled from config data received in OnGetConfigData. On the first open of a group, the
 * scrips listed for it in MarketWatchStore.PreDefWatch are added to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using SyreVex;
using OmsProtos;
using System.Windows;


namespace MutualFundPlugin
{
    public class MFGroupWinViewModel : BaseViewModel
    {
        public MFGroupWinViewModel()
        {

        }

        private PreDefGrpItem _selectedPreDefGrpName;

        public PreDefGrpItem SelectedPreDefGrpName
        {
            get => _selectedPreDefGrpName;
            set
            {
                if (Equals(_selectedPreDefGrpName, value))
                    return;
                _selectedPreDefGrpName = value;
                OnPropertyChanged("SelectedPreDefGrpName");
            }
        }

        /// <summary>
        /// Exposes the store's own collection rather than a copy of it, so store changes show up in
        /// the bound list.
        /// </summary>
        public ObservableCollection<PreDefGrpItem> PreDefGroups => MarketWatchStore.PreDefGrpNames;

        public void SetTargetWin(MFwatchGroupWin win)
        {
        }

        public void LoadSelectedPreDefgrp()
        {
            if (SelectedPreDefGrpName == null)
                return;

            // Captured before OpenWatchGrp runs, so scrips are added only when the group was not
            // in loadedPreDefGrps beforehand; reopening a loaded group adds nothing.
            bool isnewgrp = !MarketWatchStore.loadedPreDefGrps.Contains(SelectedPreDefGrpName.GrpName);

            MF_Invokers.OpenWatchGrp(SelectedPreDefGrpName.GrpName, true);

            if (isnewgrp)
            {
                //scrips which are received in config object. here
                if (MarketWatchStore.PreDefWatch.ContainsKey(SelectedPreDefGrpName.GrpName))
                {
                    var scrips = MarketWatchStore.PreDefWatch[SelectedPreDefGrpName.GrpName];
                    if (scrips != null && scrips?.Count > 0)
                    {
                        foreach (var item in scrips)
                        {
                            MarketWatchStore.AddScripToGroup(SelectedPreDefGrpName.GrpName, item);
                        }
                    }
                }
            }
        }

        public void OnGetConfigData(ProtoBuf.IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                // A response without EchoBack is ignored entirely, including its end marker, so
                // nothing is logged for it.
                if (EchoBack == null)
                    return;
                string echo = System.Text.Encoding.ASCII.GetString(EchoBack);
                if (!IsEndofResp)
                {
                    ConfigData config = oRespParams as ConfigData;
                    // Only ConfigData replies echoed as "MFMktWatch" feed the predefined groups;
                    // other data replies are dropped.
                    if (config != null && echo == "MFMktWatch")
                    {
                        MarketWatchStore.AddToPreDefinedGrp(config);
                    }
                }
                else
                {
                    MutualFundStores.uftactions.AddLog(echo + " retrieved", "REQUEST");
                }
            });
        }

    }
}
