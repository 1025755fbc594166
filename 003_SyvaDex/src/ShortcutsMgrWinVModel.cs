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
            this.DataContext = viewModel = new ShortcutsMgrWinVModel(this);
        }

        public override void OnShowWindow(params object[] Params)
        {
            this.viewModel.LoadStgMgrWinShrt();

            base.OnShowWindow(Params);
        }
    }

    public sealed class ShortcutsMgrWinVModel : BaseWinViewModel
    {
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
                if (Equals(srcshortcuts, value)) return;

                srcshortcuts = value;

                OnPropertyChanged(nameof(srcShortcuts));
            }
        }

        internal void LoadStgMgrWinShrt()
        {
            if (loadOnce) return;

            loadOnce = true;

            aView.Dispatcher.BeginInvoke(new Action(LoadShrt));
        }

        private string ProcessEntry(ref string aStr)
        {
            string aFile = "";

            if (aStr.Contains(nameof(SyvaDex.CashTraderMain)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.CashTraderMain), string.Empty);
            }
            else if (aStr.Contains(nameof(SyvaDex.FnOMainWin)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.FnOMainWin), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.HomePageShortcuts;
            }
            else if (aStr.Contains(nameof(SyvaDex.SquareOffWindow)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.SquareOffWindow), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.ExitOrdersMgmtWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.FnOSPTWin)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.FnOSPTWin), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.SkewPayoffTraderWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.FnOSpreadTrader)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.FnOSpreadTrader), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.SpreadTraderWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.OptionDashboard)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.OptionDashboard), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.DashBoardWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.IndividualOptionGreeksWindow)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.IndividualOptionGreeksWindow), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.OptionGreekdWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.NetPosition)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.NetPosition), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.NetPositionWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.AdminReport)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.AdminReport), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.AdminReportWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.OrdrBktPosCalcValHlper)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.OrdrBktPosCalcValHlper), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.PosCalcHelpWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.BasketNetPosition)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.BasketNetPosition), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.CompoundTradingWin;
            }
            else if (aStr.Contains(nameof(SyvaDex.UFTAlerts)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.UFTAlerts), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.UFT_Alert;
            }
            else if (aStr.Contains(nameof(SyvaDex.UFTAlgoPositions)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.UFTAlgoPositions), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.AlgoPositions;
            }
            else if (aStr.Contains(nameof(SyvaDex.PositionsMgrWin)))
            {
                aStr = aStr.Replace(nameof(SyvaDex.PositionsMgrWin), string.Empty);
                aFile = NoenConstantsField.UFTShortcutsFiles.PositionMgrWin;
            }

            aStr = aStr.Replace('_', ' ');

            return aFile;
        }

        private void LoadShrt()
        {
            try
            {
                srcShortcuts.Clear();

                var resources = UFTShortcuts.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true).OfType<DictionaryEntry>().OrderBy(e => e.Key);

                foreach (DictionaryEntry entry in resources)
                {
                    string shortkey = entry.Key.ToString();

                    var aGrpName = ProcessEntry(ref shortkey);

                    if (!string.IsNullOrEmpty(shortkey))
                    {
                        srcShortcuts.Add(new ShortcutItem(shortkey, entry.Value.ToString(), aGrpName));
                    }
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
    }
}
