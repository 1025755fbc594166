/*
 * Shows the index list of the shared IndexWatchViewModel in a grid whose layout is kept in an XML
 * file. The first show restores the saved layout, and later shows subscribe each index under this
 * window's hash. Closing unsubscribes those entries and saves the layout.
 */
using DevExpress.Xpf.Grid;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class IndexWatch : WindowBase
    {
        IndexWatchViewModel indVM;
        /// <summary>
        /// This flag is true until the first show. It is cleared before the path checks, so a
        /// restore is tried at most once.
        /// </summary>
        private bool _layoutApplied = true;

        /// <summary>Role key for <see cref="RoleWindowAttribute"/> (<c>IndexWatch</c>).</summary>
        public static string RoleKey => nameof(IndexWatch);

        public IndexWatch()
        {
            InitializeComponent();
            if (NorenStores.indexWatchViewModel == null) NorenStores.indexWatchViewModel = new IndexWatchViewModel();
            indVM = NorenStores.indexWatchViewModel;
            this.DataContext = indVM;
            indVM.OnAdminResp(this);

        }

        public override void OnShowWindow(Object[] parameter)
        {
            if (_layoutApplied)
            {
                _layoutApplied = false;
                var layoutPath = UFTConstants.aavf;
                if (string.IsNullOrEmpty(layoutPath)) return;

                var layoutFilePath = Path.Combine(layoutPath, "IndexWatch.xml");
                if (!File.Exists(layoutFilePath)) return;

                gridIndList.RestoreLayoutFromXml(layoutFilePath);
            }
            else
            {
                // The first show makes no such subscription; the rows subscribed themselves under
                // the view model's hash when they were built.
                foreach (var item in indVM.IndexList)
                {
                    UFT_Stores.MarketWatchStore.SubscribeScrip(item.Exchange, item.IndexToken, this.GetHashCode(), true, false, false);
                }
            }
        }

        public override void WindowClosing()
        {
            foreach (var item in indVM.IndexList)
            {
                // Unsubscribing happens before the path check, so it runs even when no layout
                // folder is set.
                UFT_Stores.MarketWatchStore.UnSubscribeScrip(item.Exchange, item.IndexToken, this.GetHashCode(), true, false);
            }
            var path = UFTConstants.aavf;

            if (string.IsNullOrEmpty(path)) return;

            var layoutFilePath = Path.Combine(path, "IndexWatch.xml");
            gridIndList.SaveLayoutToXml(layoutFilePath);
        }
    }
}
