using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex
{
    public sealed partial class TabBluNotifySettings : TabItem
    {
        public TabBluNotifySettingsViewModel _Model;

        public TabBluNotifySettings()
        {
            InitializeComponent();
            _Model = new TabBluNotifySettingsViewModel();
            DataContext = _Model;
        }

        private void tabitemBluNot_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// A click on a cell toggles a flag directly: column 1 is Sound, 2 is Toast, 3 is Popup. It
        /// uses the visible index, so reordering or hiding columns changes which flag is toggled.
        /// SelectedBluNotify is set to the clicked row first, since PreviewMouseDown runs before
        /// the click changes selection.
        /// </summary>
        private void datagrid_bluLNotify_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var tview = (sender as UFT_DataGrid).View as UFT_DgTableView;
            TableViewHitInfo _hitInfo;
            _hitInfo = tview.CalcHitInfo(e.OriginalSource as DependencyObject);
            if (_hitInfo.HitTest == TableViewHitTest.RowCell)
            {
                _Model.SelectedBluNotify = (sender as UFT_DataGrid).GetRow(_hitInfo.RowHandle) as UFT_Windows.NotifyTabClass;
                if (_hitInfo.Column.ActualVisibleIndex == 1)
                {
                    if (_Model.SelectedBluNotify != null)
                    {
                        _Model.SelectedBluNotify.Sound = !_Model.SelectedBluNotify.Sound;
                    }
                }
                else if (_hitInfo.Column.ActualVisibleIndex == 2)
                {
                    if (_Model.SelectedBluNotify != null)
                    {
                        _Model.SelectedBluNotify.Toast = !_Model.SelectedBluNotify.Toast;
                    }
                }
                else if (_hitInfo.Column.ActualVisibleIndex == 3)
                {
                    if (_Model.SelectedBluNotify != null)
                    {
                        _Model.SelectedBluNotify.Popup = !_Model.SelectedBluNotify.Popup;
                    }
                }
            }
        }
    }
}
