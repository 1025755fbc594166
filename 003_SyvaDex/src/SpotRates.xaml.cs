/*
 * Code-behind for the spot rates view. It makes sure the shared view model in NorenStores exists,
 * binds to it, registers itself through SetView, and prepares the floating holder window and its
 * dock window. The first Loaded event asks the view model to load the saved indexes, and that load
 * calls back into AddIndex and SaveIndex here.
 */
using DevExpress.Xpf.Docking;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class SpotRates
    {
        public bool bInfoAccessed;
        public bool bRestoreLoadState;
        public HolderWindow holderWindow;
        public UFT_DockWindow dockWindow;

        public SpotRates()
        {
            this.InitializeComponent();

            if (NorenStores.spotRatesViewModel == null)
                NorenStores.spotRatesViewModel = new SpotRatesViewModel();

            DataContext = NorenStores.spotRatesViewModel;
            // SetView must run before Loaded fires, because InitializeIndexes calls back through
            // the stored view reference.
            NorenStores.spotRatesViewModel.SetView(this);

            CreateHolderWindow();

            Loaded += SpotRates_Loaded;
        }

        public static string RoleKey => "SPOTRATES";

        private void SpotRates_Loaded(object sender, RoutedEventArgs e)
        {
            // bInfoAccessed limits the index load to the first Loaded event of this instance.
            if (!bInfoAccessed)
            {

                NorenStores.spotRatesViewModel.InitializeIndexes();
            }


            bInfoAccessed = true;
        }

        public void AddIndex(string code, string displayname, string exchange)
        {

            NorenStores.spotRatesViewModel.AddIndex(code, displayname, exchange);



        }
        public void SaveIndex(string code, string displayname, string exchange)
        {
            // The order code|name|exchange must match the split in InitializeIndexes, which reads
            // keys[0], keys[1] and keys[2].
            string ckey = code + "|" + displayname + "|" + exchange;

            NorenStores.spotRatesViewModel.SaveIndexKey(ckey);
        }

        private void CreateHolderWindow()
        {

            holderWindow = new HolderWindow(UFTConstants.SpotRatesWindowKey);
           

            holderWindow.Topmost = true;
            holderWindow.bIsAlwaysTopMost = true;
            holderWindow.SetupWindow();
            // The saved position has the form "left|top"; for example, "120|80" places the window
            // at Left 120, Top 80. With any other number of parts, only the manual startup
            // location is applied, and double.Parse throws on a part that is not a number.
            string winpos = NorenStores.settingsStore.GetValue(UFTConstants.SpotRatesWindowPos, string.Empty);
            if (!string.IsNullOrEmpty(winpos))
            {
                holderWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                string[] values = winpos.Split('|');
                if (values.Length == 2)
                {
                    holderWindow.Left = double.Parse(values[0]);
                    holderWindow.Top = double.Parse(values[1]);
                }
            }
            dockWindow = new SpotRateDocWin();
        }
        internal bool IsSpotRatesOpen()
        {
            // While a layout is being restored, the holder window's visibility decides the answer.
            if (bRestoreLoadState)

                return holderWindow.IsVisible;


            if (!NorenStores.HashdocWindow.ContainsKey(UFTConstants.SpotRatesWindowKey))
                return false;

           



            // A closed dock window is taken from the registry into dockWindow, then removed from
            // the document list and the registry. The result is true only when the window was
            // still open.
            bool isclosed = dockWindow.IsClosed;

            if (isclosed && NorenStores.HashdocWindow.ContainsKey(UFTConstants.SpotRatesWindowKey))
            {
                dockWindow = NorenStores.HashdocWindow[UFTConstants.SpotRatesWindowKey];

                NorenStores.mainWindowViewModel.DocumentList.Remove(dockWindow);

                NorenStores.HashdocWindow.Remove(UFTConstants.SpotRatesWindowKey);
            }


            return !isclosed;
        }
    }
}
