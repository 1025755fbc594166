/*
 * Document panel for the normal order book. Each construction creates a new view model and
 * publishes it in MutualFundStores, replacing any earlier one. Clicking the stream id hyperlink
 * opens the selected order's StreamIdUrl through the operating system, and only absolute http or
 * https addresses are opened.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Diagnostics;
using MutualFundPlugin;
using SyvaDex.Enums;

namespace MutualFundPlugin
{
    /// <summary>
    /// Interaction logic for MFOrderNormalBook.xaml
    /// </summary>
    public partial class MFOrderNormalBook : SyreVex.UFT_DocumentPanel
    {
        public ViewMFOrderNormalBook viewob;
        public MFOrderNormalBook()
        {
            InitializeComponent();

            // There is no reuse check here, unlike the dock windows, so the newest panel's model
            // is the one held in _viewNormalOb.
            viewob = new ViewMFOrderNormalBook();
            MutualFundStores._viewNormalOb = viewob;
            this.DataContext = viewob;
            viewob.SetTargetWin(this);
        }

        void UFT_MFDocumentPanel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                var x = Keyboard.Modifiers == ModifierKeys.Shift;
            }
        }

        private void Streamid_RequestNavigation(object sender, HyperlinkEditRequestNavigationEventArgs e)
        {
            string pdfpath = string.Empty;
            // With no selection or an empty URL, the click is ignored.
            if (viewob.SelectedItem != null)
                pdfpath = viewob.SelectedItem.StreamIdUrl;
            if (string.IsNullOrEmpty(pdfpath))
                return;
            Uri docUri;
            // Relative paths, file paths and any other scheme fail this check and are dropped.
            if (!Uri.TryCreate(pdfpath, UriKind.Absolute, out docUri)
                || (docUri.Scheme != Uri.UriSchemeHttp && docUri.Scheme != Uri.UriSchemeHttps))
                return;
            // UseShellExecute passes the URL to the system's default handler instead of trying to
            // run it as a program.
            Process.Start(new ProcessStartInfo(docUri.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
