using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    /// <summary>
    /// The scrip summary embedded in the algo order forms: last trade, day range, circuit limits
    /// and the five best bids and offers of the selected scrip, written by its
    /// ScripPeakViewerViewModel on a timer. The viewer and its depth part can be shown and hidden.
    /// </summary>
    public sealed class ScripPeakViewer : UserControl
    {
        public TextBox txtLTP, txtLTQ, txtLTT, txtLUT, txtOpen, txtHigh, txtLow, txtPrevCls, txtAVGPrc, txtVolume,
            txtUprCkt, txtLwrCkt, txt52WkHigh, txt52WkLow, txtExcHigh, txtExcLow;
        public TextBox txtBO1, txtBO2, txtBO3, txtBO4, txtBO5, txtBQ1, txtBQ2, txtBQ3, txtBQ4, txtBQ5,
            txtBP1, txtBP2, txtBP3, txtBP4, txtBP5, txtSP1, txtSP2, txtSP3, txtSP4, txtSP5,
            txtSQ1, txtSQ2, txtSQ3, txtSQ4, txtSQ5, txtSO1, txtSO2, txtSO3, txtSO4, txtSO5;

        private readonly ScripPeakViewerViewModel viewModel;
        private readonly Grid depth;
        private readonly StackPanel root;

        public ScripPeakViewer(object ownerForm)
        {
            WrapPanel summary = new WrapPanel();
            txtLTP = Field(summary, "LTP"); txtLTQ = Field(summary, "LTQ"); txtLTT = Field(summary, "LTT"); txtLUT = Field(summary, "LUT");
            txtOpen = Field(summary, "Open"); txtHigh = Field(summary, "High"); txtLow = Field(summary, "Low"); txtPrevCls = Field(summary, "Prev Close");
            txtAVGPrc = Field(summary, "ATP"); txtVolume = Field(summary, "Volume"); txtUprCkt = Field(summary, "Upper Circuit"); txtLwrCkt = Field(summary, "Lower Circuit");
            txt52WkHigh = Field(summary, "52 Wk High"); txt52WkLow = Field(summary, "52 Wk Low"); txtExcHigh = Field(summary, "Exch High"); txtExcLow = Field(summary, "Exch Low");

            // Depth: one row per level, bid orders/qty/price then offer price/qty/orders.
            depth = new Grid();
            for (int c = 0; c < 6; c++)
                depth.ColumnDefinitions.Add(new ColumnDefinition());
            for (int r = 0; r < 5; r++)
                depth.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            txtBO1 = Cell(0, 0); txtBO2 = Cell(1, 0); txtBO3 = Cell(2, 0); txtBO4 = Cell(3, 0); txtBO5 = Cell(4, 0);
            txtBQ1 = Cell(0, 1); txtBQ2 = Cell(1, 1); txtBQ3 = Cell(2, 1); txtBQ4 = Cell(3, 1); txtBQ5 = Cell(4, 1);
            txtBP1 = Cell(0, 2); txtBP2 = Cell(1, 2); txtBP3 = Cell(2, 2); txtBP4 = Cell(3, 2); txtBP5 = Cell(4, 2);
            txtSP1 = Cell(0, 3); txtSP2 = Cell(1, 3); txtSP3 = Cell(2, 3); txtSP4 = Cell(3, 3); txtSP5 = Cell(4, 3);
            txtSQ1 = Cell(0, 4); txtSQ2 = Cell(1, 4); txtSQ3 = Cell(2, 4); txtSQ4 = Cell(3, 4); txtSQ5 = Cell(4, 4);
            txtSO1 = Cell(0, 5); txtSO2 = Cell(1, 5); txtSO3 = Cell(2, 5); txtSO4 = Cell(3, 5); txtSO5 = Cell(4, 5);

            root = new StackPanel();
            root.Children.Add(summary);
            root.Children.Add(depth);

            // The show/hide button stays outside the part it hides.
            Button showHide = new Button { Content = "Scrip viewer", HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(2) };
            showHide.SetBinding(Button.CommandProperty, nameof(ScripPeakViewerViewModel.ShowHideScripViewer));
            StackPanel outer = new StackPanel();
            outer.Children.Add(showHide);
            outer.Children.Add(root);
            Content = outer;

            viewModel = new ScripPeakViewerViewModel(this);
            DataContext = viewModel;
            viewModel.ShowScripViewer = true;
        }

        /// <summary>
        /// Shows or hides the viewer inside its order form (the view model's show/hide command).
        /// </summary>
        public void SetEmbeddedMode()
        {
            viewModel.ShowScripViewer = !viewModel.ShowScripViewer;
            root.Visibility = viewModel.ShowScripViewer ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Shows or hides the five-level depth (the order entry window's depth button).
        /// </summary>
        public void ShowHideDepth()
        {
            depth.Visibility = depth.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Shows the scrip of the order form in the viewer (written on each tick of its timer);
        /// null stops the timer and leaves the viewer as it was.
        /// </summary>
        public void ShowScrip(UFT_Stores.MarketWatchItem item)
        {
            viewModel.selMarWatch = item;
            viewModel.bOHLCview = item != null;
            if (item != null)
                viewModel.disptimer.Start();
            else
                viewModel.disptimer.Stop();
        }

        private static TextBox Field(Panel panel, string caption)
        {
            StackPanel pair = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
            pair.Children.Add(new TextBlock { Text = caption, Margin = new Thickness(0, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center });
            TextBox box = new TextBox { IsReadOnly = true, MinWidth = 60 };
            pair.Children.Add(box);
            panel.Children.Add(pair);
            return box;
        }

        private TextBox Cell(int row, int column)
        {
            TextBox box = new TextBox { IsReadOnly = true, MinWidth = 50 };
            Grid.SetRow(box, row);
            Grid.SetColumn(box, column);
            depth.Children.Add(box);
            return box;
        }
    }
}
