/*
 * Shows the list of built-in shortcuts. ShortcutsMgrWin creates its view model as its DataContext
 * and, each time it is shown, asks it to load. The view model acts only on the first request and
 * queues LoadShrt on the window's dispatcher. LoadShrt reads every UFTShortcuts resource entry in
 * key order. ProcessEntry strips the window token from each key and picks a group file name, and
 * each surviving key is added to srcShortcuts as a ShortcutItem.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using DevExpress.Mvvm;
using MilaBex;
using SyreVex;

using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace SyvaDex
{
    public sealed partial class ShortcutsMgrWin : WindowBase
    {
        #region --> Variables
        private ShortcutsMgrWinVModel viewModel;
        #endregion


        public ShortcutsMgrWin()
        {
            this.InitializeComponent();
            // The same instance is kept for OnShowWindow and set as DataContext, so the collection
            // it fills is the one the window's bindings see.
            this.DataContext = viewModel = new ShortcutsMgrWinVModel(this);
        }

        public override void OnShowWindow(params object[] Params)
        {
            // Loading is requested before the base show runs; later shows hit the loadOnce guard
            // and keep the existing list.
            this.viewModel.LoadStgMgrWinShrt();

            base.OnShowWindow(Params);
        }
    }

    public sealed class ShortcutsMgrWinVModel : BaseWinViewModel
    {
        /// <summary>
        /// This is set before the queued load runs, so a second show while the first load is still
        /// pending queues nothing more.
        /// </summary>
        private bool loadOnce;
        private ShortcutsMgrWin aView;

        private ObservableCollection<ShortcutItem> srcshortcuts;

        public ShortcutsMgrWinVModel(ShortcutsMgrWin win)
        {
            aView = win;
            srcShortcuts = new ObservableCollection<ShortcutItem>();
        }

        public ObservableCollection<ShortcutItem> srcShortcuts
        {
            get => srcshortcuts;
            set
            {
                // Assigning the same collection reference again raises no change notification.
                if (Equals(srcshortcuts, value)) return;

                srcshortcuts = value;

                OnPropertyChanged(nameof(srcShortcuts));
            }
        }

        internal void LoadStgMgrWinShrt()
        {
            if (loadOnce) return;

            loadOnce = true;

            // BeginInvoke returns at once; LoadShrt runs later on the window's UI thread, so the
            // bound collection is changed on the thread that owns the view.
            aView.Dispatcher.BeginInvoke(new Action(LoadShrt));
        }

        /// <summary>
        /// Tests the known window tokens in a fixed order, and only the first one found applies:
        /// every occurrence of it is removed from the key and its group file name is returned.
        /// CashTraderMain is stripped but returns an empty name, as does a key with no known token.
        /// Example: "FnOMainWin_Buy" becomes " Buy", keeping its leading space, and returns
        /// HomePageShortcuts.
        /// </summary>
        private string ProcessEntry(ref string aStr)
        {
            string aFile = "";

            if (aStr.Contains("CashTraderMain"))
            {
                aStr = aStr.Replace("CashTraderMain", string.Empty);
            }
            else if (aStr.Contains("FnOMainWin"))
            {
                aStr = aStr.Replace("FnOMainWin", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.HomePageShortcuts;
            }
            else if (aStr.Contains("SquareOffWindow"))
            {
                aStr = aStr.Replace("SquareOffWindow", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.ExitOrdersMgmtWin;
            }
            else if (aStr.Contains("FnOSPTWin"))
            {
                aStr = aStr.Replace("FnOSPTWin", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.SkewPayoffTraderWin;
            }
            else if (aStr.Contains("FnOSpreadTrader"))
            {
                aStr = aStr.Replace("FnOSpreadTrader", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.SpreadTraderWin;
            }
            else if (aStr.Contains("OptionDashboard"))
            {
                aStr = aStr.Replace("OptionDashboard", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.DashBoardWin;
            }
            else if (aStr.Contains("IndividualOptionGreeksWindow"))
            {
                aStr = aStr.Replace("IndividualOptionGreeksWindow", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.OptionGreekdWin;
            }
            else if (aStr.Contains("NetPosition"))
            {
                aStr = aStr.Replace("NetPosition", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.NetPositionWin;
            }
            else if (aStr.Contains("AdminReport"))
            {
                aStr = aStr.Replace("AdminReport", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.AdminReportWin;
            }
            else if (aStr.Contains("OrdrBktPosCalcValHlper"))
            {
                aStr = aStr.Replace("OrdrBktPosCalcValHlper", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.PosCalcHelpWin;
            }
            else if (aStr.Contains("BasketNetPosition"))
            {
                aStr = aStr.Replace("BasketNetPosition", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.CompoundTradingWin;
            }
            else if (aStr.Contains("UFTAlerts"))
            {
                aStr = aStr.Replace("UFTAlerts", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.UFT_Alert;
            }
            else if (aStr.Contains("UFTAlgoPositions"))
            {
                aStr = aStr.Replace("UFTAlgoPositions", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.AlgoPositions;
            }
            else if (aStr.Contains("PositionsMgrWin"))
            {
                aStr = aStr.Replace("PositionsMgrWin", string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.PositionMgrWin;
            }

            // This runs for every key, matched or not, so underscores always read as spaces.
            aStr = aStr.Replace('_', ' ');

            return aFile;
        }

        private void LoadShrt()
        {
            try
            {
                srcShortcuts.Clear();

                // Asks for the invariant-culture set, creating it if needed and falling back to
                // parent cultures. Entries are sorted by their raw resource keys, prefixes
                // included.
                var resources = UFTShortcuts.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true).OfType<DictionaryEntry>().OrderBy(e => e.Key);

                foreach (DictionaryEntry entry in resources)
                {
                    string shortkey = entry.Key.ToString();

                    var aGrpName = ProcessEntry(ref shortkey);

                    // A key made only of a token, such as "NetPosition", is empty after stripping
                    // and is skipped.
                    if (!string.IsNullOrEmpty(shortkey))
                    {
                        // The resource value is passed as the description and the cleaned key as
                        // ShortcutKey.
                        srcShortcuts.Add(new ShortcutItem(entry.Value.ToString(), shortkey, aGrpName));
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the exception is logged and the list keeps whatever entries were
                // added before it.
                UFT_Helper.LogException(ex);
            }
        }
    }
}
