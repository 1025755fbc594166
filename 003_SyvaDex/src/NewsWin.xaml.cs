/*
 * Shows news tabs in a dock window bound to one view model, which is kept in a static store and
 * created by the first window that needs it. The constructor hides both tabs when the user lacks
 * the news role. When the window is invoked or the tab changes, the view model is asked to request
 * news for the selected tab index. On a tab change, the tab control is first saved as a PNG.
 * Clicking the news tab opens a news window for the selected list item.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Ribbon.Customization;
using FontAwesome.Sharp;
using SyreVex;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex
{
    public sealed partial class NewsWin : UFT_DockWindow
    {
        /// <summary>
        /// Points to the same instance as NorenStores.newsViewModel, so every news window opened
        /// shares one model and its selection state.
        /// </summary>
        public NewsViewModel vm;
        public NewsWin()
        {
            InitializeComponent();

            // Create the ViewModel
            if (NorenStores.newsViewModel == null)
            {
                // This runs only when no earlier window has made the model, so later windows reuse
                // it along with its state.
                NorenStores.newsViewModel = new NewsViewModel();
            }
            this.DataContext = vm = NorenStores.newsViewModel;

            // 윈도우 핸들 전달
            NorenStores.newsViewModel.SetWindow(this);

            // Hidden keeps the tabs' layout space while making them invisible.
            if (UFT_Helper.IsRoleEnabled(RoleKey) == false)
            {
                newsTab.Visibility = System.Windows.Visibility.Hidden;
                rtdTab.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        public static string RoleKey => ("표시 뉴스_리얼타임");




        /// <summary>
        /// Refreshes news for whichever tab is already selected when the window is invoked again.
        /// </summary>
        public override void OnInvokeDockWindow(Object[] args)
        {
            base.OnInvokeDockWindow(args);
            if (vm == null)
            {
                return;
            }

            if (tabControl != null)
            {
                vm.RequestForNewsCBT(tabControl.SelectedIndex);
            }
        }
        private void NewsTabClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With no selection there is nothing to open. Any exception from the invoke is
                // caught here so the click handler ends quietly.
                if (vm.SelectedListItem == null)
                {
                    return;
                }
                UFT_Invoker.InvokeWindow_News(vm.SelectedListItem);
            }
            catch
            {
            }
        }

        private void tabControl_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            // The capture runs before the view model check, so it happens even when vm is null.
            SaveTelegramAsImage();
            if (vm == null)
            {
                return;
            }
            // The index comes from the event rather than from tabControl.SelectedIndex.
            vm.RequestForNewsCBT(e.NewSelectedIndex);
        }

        /// <summary>
        /// Keeps a picture of the news tab being left (the news board as shown) in the user's
        /// folder, replaced at every tab change.
        /// </summary>
        private void SaveTelegramAsImage()
        {
            try
            {
                // RenderTargetBitmap needs at least one pixel each way, so a width of 0.6, cast to
                // 0, is skipped.
                if (tabControl == null || tabControl.ActualWidth < 1 || tabControl.ActualHeight < 1)
                {
                    return;
                }
                // At 96 DPI one pixel matches one layout unit. For example, a width of 800.7 is
                // cut down to 800 pixels.
                var bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)tabControl.ActualWidth, (int)tabControl.ActualHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                bitmap.Render(tabControl);
                var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmap));
                // File.Create overwrites any earlier NewsBoard.png, and the stream is closed once
                // the encoder has written to it.
                using (var file = System.IO.File.Create(System.IO.Path.Combine(UFTConstants.USER_FOLDERPATH, "NewsBoard.png")))
                {
                    encoder.Save(file);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the tab change still goes ahead.
                UFT_Helper.LogException(ex);
            }
        }
    }
}
