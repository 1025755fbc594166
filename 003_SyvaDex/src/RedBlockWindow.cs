/*
 * Builds a dockable window whose constructor creates its view model, stores it in NorenStores and
 * binds it, then embeds a scrip picker whose Enter key and scrip choice call back into that view
 * model. Each time the window is invoked, the view model is cleared and focus moves according to
 * the block mode.
 */
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Controls;
using System.Windows.Threading;
using x = SyvaDex.n;
using DevExpress.Xpf.Core;
using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using SyvaDex.UFT_Stores;
using OmsProtos;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors.Settings;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for RedBlockWin.xaml
    /// </summary>
    public sealed partial class RedBlockWindow : SyreVex.UFT_DockWindow
    {
        public AddScripControl AddScripControl;
        public RedBlockWindow()
        {
            InitializeComponent();

            //Init ViewModel
            NorenStores.redBlockWindowViewModel = new RedBlockWindowViewModel(this);
            // The callbacks below reach the view model through NorenStores, so it must be assigned
            // before they can fire.
            this.DataContext = NorenStores.redBlockWindowViewModel;

            //Init AddScriptControl
            AddScripControl = new AddScripControl(false);
            AddScripControl.ShowcbExpDateCombo(false);
            AddScripControl.ShowcbStrikeCombo(false);
            AddScripControl.ShowcbOptionCombo(false);
            AddScripControl.SetFirstExchange();
            AddScripControl.showCurrencyTabControl(true);
            AddScripControl.ShowcbSymCombo(true);
            spRight.Children.Add(AddScripControl);
            AddScripControl.SetOnKeyEnterFn(() => NorenStores.redBlockWindowViewModel.OnMarketWatchSelectionChanged());
            AddScripControl.sbScrips.Callback(() => NorenStores.redBlockWindowViewModel.FillExpiryDate());
        }

        public static string RoleKey
        {
            get => x.cor(-184456751);
        }

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);
            NorenStores.redBlockWindowViewModel.Clear();

            // In block mode the filter box is skipped and focus goes to the symbol button.
            if (NorenStores.redBlockWindowViewModel.CheckBlockMode)
            {
               btnSymbol.Focus();
               return;
            }

            etvBlockFilter.SetFilterFocus(string.Empty);
        }
    }
}
