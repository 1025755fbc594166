/*
 * Shows the shared AppState view model and sets up a scrip search box on NSE whose selection
 * refreshes statistics. SetSymbol loads the exchange combo, requests history for the symbol and
 * points the search box at AppState.UftDb. On load, a grid layout file is placed in the app data
 * folder and restored. IsLayoutsaved is set only when that succeeds, and unload saves the layout
 * back only under that flag. AppState.LastMessage and PendingMessage carry the folder and file
 * paths between the two handlers.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SolriLia
{
    /// <summary>
    /// Interaction logic for VWapControl.xaml
    /// </summary>
    public partial class VWapControl : UserControl
    {
        /// <summary>
        /// Taken from AppState rather than created here, so other code that reads
        /// AppState.ViewModel works on the same instance.
        /// </summary>
        private VWapViewModel VWapVM;
        public VWapControl()
        {
            InitializeComponent();
            VWapVM = AppState.ViewModel;
            DataContext = VWapVM;
            VWapVM.SetTargetWin(this);
            ScripSearchBox.SetExchToLookUp(Exch.NSE);
            ScripSearchBox.preDefColumns["Symbol"].Width = 200;
            ScripSearchBox.preDefColumns["ReferenceABC"].Width = 250;
            // Runs on each scrip selection and asks the view model for statistics.
            ScripSearchBox.SetScripSelectionCallBack(SymbolChangedCallBack);

        }
        /// <summary>
        /// The null-conditional calls do nothing if AppState.ViewModel was null when the
        /// constructor ran.
        /// </summary>
        public void SetSymbol(string symbol)
        {
            VWapVM?.LoadExchangeCombo();
            VWapVM?.SendGetVwapHistory(symbol);
            ScripSearchBox.SetTargetDbRef(AppState.UftDb);
        }
        public BitmapImage GetPluginIcon()
        {
            return (BitmapImage)TryFindResource("GraphIcon");
        }

       
        /// <summary>
        /// Tab with the drop-down open commits the highlighted entry, closes the list and moves
        /// focus to the next element. Any other key, or a closed list, is left to default handling.
        /// </summary>
        private void IntervalCombo_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab) return;
            if (sender is not ComboBox comboBox || !comboBox.IsDropDownOpen) return;
            // An exception here is swallowed. Because e.Handled is set last, a failure leaves the
            // key to WPF's own Tab handling.
            try
            {
                // HighlightedItem is non-public, so it is read by reflection; if it is not found,
                // the list is still closed and focus still moves.
                var highlightedPropInfo = comboBox.GetType().GetProperty("HighlightedItem", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                if (highlightedPropInfo != null)
                {
                    var highlightedItem = highlightedPropInfo.GetValue(sender, null) as ComboBoxItem;
                    var highlightedText = highlightedItem?.Content?.ToString();
                    if (!string.IsNullOrEmpty(highlightedText))
                    {
                        comboBox.SelectedItem = highlightedText;
                    }
                }
                comboBox.IsDropDownOpen = false;
                var request = new TraversalRequest(FocusNavigationDirection.Next);
                (Keyboard.FocusedElement as UIElement)?.MoveFocus(request);
                // Stops WPF's own Tab navigation from moving focus a second time.
                e.Handled = true;
                return;
            }
            catch
            {
                // ignored
            }
        }

        private void RefreshStatistics()
        {
            VWapVM.GetStatisticsHandler(false);
        }

        private void SymbolChangedCallBack()
        {
            RefreshStatistics();
        }
        private void VWapControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // LastMessage becomes the plug-in's folder under the app data path, and PendingMessage
            // the layout file inside it.
            AppState.LastMessage = Path.Combine(AppState.UftActions.GetApplicationAppDataPath(), AppKeys.sAssemblyName);
            AppState.PendingMessage = Path.Combine(AppState.LastMessage, AppKeys.StringKeyFour);
            XDocument xdoc;
            try
            {
                // Both branches write a file with a single empty root element "_" when none
                // exists, so the restore below has a file to read on first run.
                if (Directory.Exists(AppState.LastMessage))
                {
                    xdoc = new XDocument();

                    if (!File.Exists(AppState.PendingMessage))
                    {
                        xdoc.Add(new XElement("_"));

                        xdoc.Save(AppState.PendingMessage);
                    }
                }
                else
                {
                    Directory.CreateDirectory(AppState.LastMessage);
                    xdoc = new XDocument();
                    if (!File.Exists(AppState.PendingMessage))
                    {
                        xdoc.Add(new XElement("_"));

                        xdoc.Save(AppState.PendingMessage);
                    }
                }
                // IsLayoutsaved is set only after a successful restore; the unload handler checks
                // it before saving.
                DataGrid.RestoreLayoutFromXml(AppState.PendingMessage);
                VWapVM.IsLayoutsaved = true;
            }
            catch (Exception ex)
            {

                // A failed restore, such as an unreadable file, is recovered by replacing the file
                // with a fresh placeholder and restoring from that. Any exception thrown here is
                // not caught.
                if (File.Exists(AppState.PendingMessage))
                {
                    File.Delete(AppState.PendingMessage);
                }
                if (!File.Exists(AppState.PendingMessage))
                {
                    xdoc = new XDocument();
                    xdoc.Add(new XElement("_"));
                    xdoc.Save(AppState.PendingMessage);
                    DataGrid.RestoreLayoutFromXml(AppState.PendingMessage);
                    VWapVM.IsLayoutsaved = true;

                }

            }
        }

        /// <summary>
        /// Writes to the PendingMessage path set during load. Nothing is saved unless load finished
        /// a restore, so an unrestored placeholder is not overwritten.
        /// </summary>
        private void VWapControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {

                if (!VWapVM.IsLayoutsaved)
                    return;

                DataGrid.SaveLayoutToXml(AppState.PendingMessage);

            }
            catch (Exception ex)
            {
                // Save failures are reported to the user in a message box instead of being thrown
                // out of the unload event.
                AppState.UftActions.ShowMessageBox(null, "Something went wrong", "Save to local XML", ApiConstants.IconType.None);
            }
        }
    }
}
