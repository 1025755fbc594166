/*
 * An ICommand that wraps the chart's built-in add-indicator command and then adjusts the layout.
 * CanExecute is true only while Chart is set, and assigning Chart raises CanExecuteChanged so
 * bound controls query it again. After each indicator is added, the extra legends move to the top
 * and the extra panes get a negative top padding.
 */
using System;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Charts;

namespace SyvaDex
{
    public sealed class AddIndicatorCustomCommand : ICommand
    {
        EventHandler canExecuteCHanged;

        ChartControl chart;
        
        public ChartControl Chart
        {
            get { return chart; }
            set
            {
                chart = value;
                if (canExecuteCHanged != null)
                    canExecuteCHanged(this, new EventArgs());
            }
        }
        public event EventHandler CanExecuteChanged { add { canExecuteCHanged += value; } remove { canExecuteCHanged -= value; } }
        /// <summary>
        /// Both loops start at index 1, so the first legend and the first pane are left as they
        /// are. Each later pane gets -19 top padding, which pulls it up against the pane above.
        /// </summary>
        void UpdatePaneSpaceAndLegendLocation()
        {
            // The cast throws if the chart's diagram is not an XYDiagram2D.
            XYDiagram2D diagram = (XYDiagram2D)Chart.Diagram;

            // Take a section from the top and display legend horizontally
            for (int i = 1; i < Chart.Legends.Count; i++)
            {
                Chart.Legends[i].VerticalPosition = VerticalPosition.Top;
            }

            // display panes equal and near with negative space
            for (int i = 1; i < diagram.Panes.Count; i++)
            {
                diagram.Panes[i].Padding = new System.Windows.Thickness(0, -19, 0, 0);
            }
        }
        public bool CanExecute(object parameter)
        {
            return this.Chart != null;
        }
        public void Execute(object parameter)
        {
            Chart.Commands.AddIndicatorCommand.Execute(parameter);
            UpdatePaneSpaceAndLegendLocation();
        }
    }

}
