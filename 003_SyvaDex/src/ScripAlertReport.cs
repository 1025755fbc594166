using System.Windows.Data;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// The scrip alert report window: the alerts of the shared ScripAlertReportModel in one grid
    /// (gridAlerts), whose selected rows the model deletes.
    /// </summary>
    public sealed class ScripAlertReport : WindowBase
    {
        public readonly UFT_DataGrid gridAlerts;

        public ScripAlertReport()
        {
            if (NorenStores.scripAlertReportModel == null)
                NorenStores.scripAlertReportModel = new ScripAlertReportModel();
            DataContext = NorenStores.scripAlertReportModel;
            NorenStores.scripAlertReportModel.UpdateAlert(this);

            gridAlerts = new UFT_DataGrid { AutoGenerateColumns = AutoGenerateColumnsMode.AddNew, View = new UFT_DgTableView() };
            gridAlerts.SetBinding(DataControlBase.ItemsSourceProperty, new Binding(nameof(ScripAlertReportModel.ScripAlertList)));
            gridAlerts.SetBinding(GridControl.SelectedItemProperty, new Binding(nameof(ScripAlertReportModel.SelectedItem)) { Mode = BindingMode.TwoWay });
            Content = gridAlerts;
        }
    }
}
