/*
 * Dock window that shows VWAP statistics for a chosen script, bound to the single VWapViewModel
 * kept in SolriLiatores. The constructor makes that view model the DataContext and sets up the
 * script search box, whose callback requests statistics; OnRefreshView requests them for a given
 * symbol string after turning live updates off. OnInvokeDockWindow restores the grid layout from
 * an XML file and sets the view model's IsLayoutsaved flag. OnDockWindowClose writes the layout
 * back only while that flag is true.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyreVex;
using MilaBex;
using SyvaDex.UFT_Stores;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    public sealed partial class VWapControl : UFT_DockWindow
    {
        #region Private Varaibles

        /// <summary>
        /// The view model is the shared one from SolriLiatores, so every VWapControl instance
        /// drives the same state.
        /// </summary>
        private VWapViewModel _Viewmodel;
        /// <summary>
        /// Empty until OnInvokeDockWindow builds the file path; OnDockWindowClose saves to whatever
        /// path it holds.
        /// </summary>
        private string LayoutPath = string.Empty;
        #endregion
        #region Constructor

        public VWapControl()
        {
            InitializeComponent();

            _Viewmodel = SolriLiatores.vwapViewModel;
            DataContext = _Viewmodel;
            _Viewmodel.InitSelf(this);
            _Viewmodel.GetEnabledExchanges();

            cboScriptSearch.SetExchangeFilter(NorenConstants.ALLSEGMENTS);

            cboScriptSearch.SetColumnWidth("Token", 200);
            cboScriptSearch.SetColumnWidth("DisplayName", 250);

            // Choosing a script in the search box calls CallWebClient, which asks the view model
            // for statistics with a false argument.
            cboScriptSearch.Callback(() =>
            {
                CallWebClient();
            });
        }
        #endregion
        #region Public Variable's

        public static string RoleKey => NorenConstants.ChartKey;

        #endregion
        #region Public Method's

        public void OnRefreshView(string strSymbols)
        {
            // Live updates are switched off before the new statistics request; both calls are
            // skipped if the view model is null.
            _Viewmodel?.LiveUpdateOff();
            _Viewmodel?.GetStatisticsClick(strSymbols);
            cboScriptSearch.SetOkName(NorenStores.scripsDb);
        }
        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);
            var layoutDir = Path.Combine(UFTConstants.CommonAppDataDirectory, NorenConstants.CONFIG);
            LayoutPath = Path.Combine(layoutDir, "summarVWAP.xml");
            // CreateDirectory does nothing when the folder already exists, and it gives the
            // close-time save a folder to write into.
            Directory.CreateDirectory(layoutDir);
            try
            {
                if (File.Exists(LayoutPath))
                {
                    trVWAPGridview.RestoreLayoutFromXml(LayoutPath);
                }
                _Viewmodel.IsLayoutsaved = true;
            }
            catch
            {
                // A layout file that fails to restore is deleted, so the next open starts from the
                // default grid layout; the flag is still set, so the current layout is saved on
                // close.
                File.Delete(LayoutPath);
                _Viewmodel.IsLayoutsaved = true;
            }
        }
        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            try
            {
                if (!_Viewmodel.IsLayoutsaved) return;
                trVWAPGridview.SaveLayoutToXml(LayoutPath);
            }
            catch (Exception)
            {
                UFT_Helper.ShowMessageBox((Window)null, "VWAP Exit", NorenConstants._OK, NorenConstants.IconType.INFO);
            }
        }
        #endregion
        #region Private Method's

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                if (sender is ComboBox combo && combo.IsDropDownOpen)
                {
                    try
                    {
                        // Reads the combo box's non-public _Highlighted member by reflection to
                        // find the item under the keyboard highlight. If the member is absent, the
                        // selection is left alone, but the dropdown still closes and focus still
                        // moves on.
                        var prop = combo.GetType().GetProperty("_Highlighted",
                            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static);
                        if (prop != null)
                        {
                            var highlighted = (prop.GetValue(sender, null) as ComboBoxItem)?.Content?.ToString();
                            if (!string.IsNullOrEmpty(highlighted))
                                combo.SelectedItem = highlighted;
                        }
                        combo.IsDropDownOpen = false;
                        var tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                        (Keyboard.FocusedElement as UIElement)?.MoveFocus(tRequest);
                        // Marking the event handled stops the default Tab handling; if any earlier
                        // step throws, the empty catch leaves e.Handled false and Tab behaves
                        // normally.
                        e.Handled = true;
                    }
                    catch { }
                }
            }
        }
        private void CallWebClient()
        {
            _Viewmodel.GetStatisticsClick(false);
        }


        #endregion
    }
}
