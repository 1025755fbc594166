/*
 * Backs a dockable mutual fund watch window. The parameterless constructor binds a shared
 * "MFWatch" view model from MutualFundStores. The string constructor instead marks the window as
 * predefined, records the group name, and sets no DataContext. A DataContext comes later from
 * CreateNewGroup, which builds a MarketWatchStore and then calls LoadMarketWatch to bind the
 * group's view model from MutualFundStores._groups. Pressing Delete in the grid removes the
 * selected scrip through whichever view model is bound at that moment.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SyreVex;

namespace MutualFundPlugin
{
    /// <summary>
    /// Interaction logic for MutualFundSearchWin.xaml
    /// </summary>
    public partial class MutualFundSearchWin : UFT_DockWindow 
    {
        public bool isPredDefWatch;
        public string strGroupName;

        MFSearchWinViewModel ViewWatch;

        public MutualFundSearchWin()
        {
            this.InitializeComponent();
            if (MutualFundStores._viewMFSearchWin == null)
                MutualFundStores._viewMFSearchWin = new MFSearchWinViewModel("MFWatch");

            this.ViewWatch = MutualFundStores._viewMFSearchWin;
            this.DataContext = ViewWatch;

            this.ViewWatch.SetTargetWin(this);
        }

        public MutualFundSearchWin(string defaultgroupwatch)
        {
            this.InitializeComponent();
            this.isPredDefWatch = true;
            // The Contains check keeps the name from being added to loadedPreDefGrps twice.
            if (!MarketWatchStore.loadedPreDefGrps.Contains(defaultgroupwatch))
                MarketWatchStore.loadedPreDefGrps.Add(defaultgroupwatch);
        }

        #region Group Handlings
        public void CreateNewGroup(String text)
        {
            // A null or empty name returns without creating or loading anything.
            if (String.IsNullOrEmpty(text)) return;

            this.strGroupName = text;
            // The new MarketWatchStore is built only for its constructor's effects; the reference
            // is not kept.
            new MarketWatchStore(strGroupName, isPredDefWatch);

            LoadMarketWatch(strGroupName);

        }

        public void LoadMarketWatch(string group)
        {
            MFSearchWinViewModel model = MutualFundStores._groups.getModel(group);

            // If the group has no model, the window keeps its current binding.
            if (model == null)
            {
                return;
            }

            this.ViewWatch = model;

            this.DataContext = this.ViewWatch;
            this.ViewWatch.SetTargetWin(this);
        }

        #endregion

        public new BitmapImage GetPluginIcon()
        {
            return (BitmapImage)this.TryFindResource("MFMainIcon");
        }

        #region GridHandlings
        private void WatchGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // ViewWatch is null in a window made with the string constructor until a group loads.
            if (e.Key == Key.Delete)
            {
                this.ViewWatch.DeleteSelectedScrip();
            }

        }
        #endregion

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
        }

    }
}
