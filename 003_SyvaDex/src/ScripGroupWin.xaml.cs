/*
 * Hosts a dock window for scrip groups. It embeds an AddScripControl set up for editing only, and
 * it binds to a single ScripGroupViewModel shared through NorenStores.scripGroupViewModel, which
 * the first window constructed creates. Each time the window is invoked, the view model's names,
 * rules and assigned profiles are refreshed. Double-clicking a row shows the group, and a left
 * click on a cell in the first visible column toggles the selected profile's bCheck flag.
 */
using DevExpress.Data.ExpressionEditor;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ScripGroupWin.xaml
    /// </summary>
    public sealed partial class ScripGroupWin : UFT_DockWindow
    {
        /// <summary>
        /// The embedded control is created without quick search or view actions. It allows editing
        /// scrip groups but not creating or deleting them, and its scrip type selector is hidden.
        /// </summary>
        public AddScripControl _aScripCtrl;

        public ScripGroupViewModel _vm;

        public ScripGroupWin()
        {
            InitializeComponent();

            _aScripCtrl = new AddScripControl(false);

            _aScripCtrl.SetNewScripGroupEnabled(false);
            _aScripCtrl.SetDeleteScripGroupEnabled(false);
            _aScripCtrl.SetEditScripGroupEnabled(true);

            _aScripCtrl.cbScripType.Visibility = Visibility.Collapsed;

            _aScripCtrl.CreateFOsGroup();

            _aScripCtrl.EnableQuickSearchModeWith(false, 0);

            _aScripCtrl.SetViewBtnEnabled(false);

            gdScripCtrl.Children.Add(_aScripCtrl);

            // The view model is created lazily and kept in NorenStores, so later windows reuse the
            // same instance and its state.
            if (NorenStores.scripGroupViewModel == null)
            {
                NorenStores.scripGroupViewModel = new ScripGroupViewModel();
            }

            _vm = NorenStores.scripGroupViewModel;

            DataContext = NorenStores.scripGroupViewModel;

            // SetWindow is called last, so the shared view model is handed a window that is
            // already fully built and bound; each new window replaces the one it held.
            NorenStores.scripGroupViewModel.SetWindow(this);
        }

        public static string RoleKey
        {
            get => "Right";
        }

        public override void OnInvokeDockWindow(object[] data)
        {
            // The base handling runs first, then the three refreshes run in the order shown; if no
            // view model exists yet, nothing is refreshed.
            base.OnInvokeDockWindow(data);

            if (NorenStores.scripGroupViewModel == null) return;

            NorenStores.scripGroupViewModel.RefreshNames();

            NorenStores.scripGroupViewModel.RefreshRules();

            NorenStores.scripGroupViewModel.RefreshAssignedProfiles();
        }

        private void grdScripGroup_RowDoubleClick1(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            if (NorenStores.scripGroupViewModel != null)
            {
                NorenStores.scripGroupViewModel.ShowGroup();
            }
        }

        private void gdScripGroup_Click(object sender, MouseButtonEventArgs e)
        {
            if (NorenStores.scripGroupViewModel.selProfile != null)
            {
                // Each click flips the flag, so two clicks return it to its earlier value.
                NorenStores.scripGroupViewModel.selProfile.bCheck = !NorenStores.scripGroupViewModel.selProfile.bCheck;
            }
        }

        private void grdScripGroup_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var view = (sender as UFT_DataGrid).View as UFT_DgTableView;

            // Hit-testing the element that was actually clicked tells which cell, if any, received
            // the press.
            var res = view.CalcHitInfo(e.OriginalSource as DependencyObject);

            // For a hit that is not on a cell, Column may be null. The HitTest check comes first so
            // Column is read only for cell hits.
            if (res.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.RowCell &&
                res.Column?.ActualVisibleIndex == 0)
            {
                if (NorenStores.scripGroupViewModel.selProfile != null)
                {
                    NorenStores.scripGroupViewModel.selProfile.bCheck = !NorenStores.scripGroupViewModel.selProfile.bCheck;
                }
            }
        }
    }
}
