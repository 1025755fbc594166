/*
 * Holds the process-wide shared objects: API and database handles, a view model, chart, REST
 * client, settings window and message strings. It also defines a chart command that runs the
 * chart's own add-indicator command and then restyles the legends and panes after the first one.
 * The command can run only once its Chart property is set.
 */
using SolriLia;
using SyreVex;
internal static class AppState
{
    public static INorenApi NorenApi;
    public static IUFTActions UftActions;
    public static IUFTDb UftDb;
    /// <summary>
    /// These instances are created when AppState is first used, so every reader shares the same
    /// view model, chart and client.
    /// </summary>
    public static global::SolriLia.VWapViewModel ViewModel = new global::SolriLia.VWapViewModel();
    public static global::SolriLia.VWapControl Chart = new global::SolriLia.VWapControl();
    public static global::SolriLia.RESTClient RestClient = new global::SolriLia.RESTClient();
    public static global::SolriLia.SettingsWin SettingsWindow = null;
    public static string LastMessage = global::System.String.Empty;
    public static string PendingMessage = global::System.String.Empty;
}
namespace SolriLia
{
    using System;
    using System.Windows.Input;
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Charts;
    public class AddIndicatorCustomCommand : ICommand
    {
        private ChartControl chart;
        public AddIndicatorCustomCommand()
        {
        }
        public ChartControl Chart
        {
            get { return chart; }
            // Raising CanExecuteChanged here lets bound buttons re-query CanExecute, which turns
            // true once a chart is assigned.
            set
            {
                chart = value;
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged(this, new EventArgs());
                }
            }
        }
        public event System.EventHandler CanExecuteChanged;
        /// <summary>
        /// Index 0 is skipped, so the main legend and pane keep their layout. The cast throws if
        /// the diagram is not an XYDiagram2D.
        /// </summary>
        private void SetMargins()
        {
            XYDiagram2D diagram = (XYDiagram2D)chart.Diagram;
            for (int i = 1; i < chart.Legends.Count; i++)
            {
                chart.Legends[i].VerticalPosition = VerticalPosition.Top;
            }
            for (int i = 1; i < diagram.Panes.Count; i++)
            {
                diagram.Panes[i].Padding = new System.Windows.Thickness(0, -19, 0, 0);
            }
        }
        public bool CanExecute(object parameter)
        {
            return chart != null;
        }
        /// <summary>
        /// Margins are reset after every addition, so a newly created pane also gets the negative
        /// top padding.
        /// </summary>
        public void Execute(object parameter)
        {
            this.chart.Commands.AddIndicatorCommand.Execute(parameter);
            SetMargins();
        }
    }
}
