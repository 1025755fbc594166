/*
 * Runs a WPF settings tab for colours and position options: TabColor loads its XAML and hands
 * itself to TabColorVModel, which becomes its DataContext. Each colour command opens a modal
 * ColorPicker seeded with the current brush. When the picker is accepted, the command writes the
 * new brush to a shared static store or resource and re-reads it into a bound "square" preview
 * property. Some commands also update order entry and application resources, or refresh open
 * positions, greeks and snap quote views. sbLoadSettings copies the stored quantity mode and
 * 52-week flag into the tab's radio buttons, and sbSaveSettings reads them back, persists them and
 * pushes the limit brushes out.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UFTH = SyvaDex.UFT_Helper;
using USTI = SyvaDex.IndexWatchViewModel;
using USM = SyvaDex.UFT_Stores.MarketWatchViewModel;
using USN = SyvaDex.UFT_Stores.MarketWatchStore;
using USS = SyvaDex.SnapQuoteViewModel;
using UVM = SyvaDex.UFT_Stores.PositionsViewModel;
using UVI = SyvaDex.UFT_Stores.PositionsItem;
using UXR = SyvaDex.RedViewLimitsViewModel;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for TabColor.xaml
    /// </summary>
    [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Pending>")]
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public sealed partial class TabColor : TabItem
    {
        /// <summary>
        /// Holds the view model built in the constructor; it is also the tab's DataContext, so
        /// bindings and code using this field reach the same instance.
        /// </summary>
        public TabColorVModel TCVM;

        public TabColor()
        {
            // InitializeComponent must run before the view model is created: the view model
            // constructor reads TBCL.spSettings, a named element that exists only once the XAML
            // has been loaded.
            InitializeComponent();
            TCVM = new TabColorVModel(this);
            this.DataContext = TCVM;
        }
    }

    public sealed class TabColorVModel : BaseWinViewModel
    {
        /// <summary>
        /// Back reference to the tab, used to reach named controls (spSettings and the radio
        /// buttons) that this view model reads and sets directly rather than through bindings.
        /// </summary>
        TabColor TBCL;

        /// <summary>
        /// Owner for every ColorPicker dialog, so each picker opens modally over the settings
        /// window, which is read from NorenStores at the moment of the call.
        /// </summary>
        public System.Windows.Window _targetWin { get => NorenStores.NorenWindows.uiSettings; }

        public TabColorVModel(TabColor ptbc)
        {
            TBCL = ptbc;
            //Watch
            cmdWatchBuyColor = new RelayCommand(sbCmdWatchBuyColor);
            cmdWatchSellColor = new RelayCommand(sbCmdWatchSellColor);

            //MarketWatch
            cmdBuyColor = new RelayCommand(sbCmdBuyColor);
            cmdSellColor = new RelayCommand(sbCmdSellColor);
            cmdProfitColor = new RelayCommand(sbCmdProfitColor);
            cmdLossColor = new RelayCommand(sbCmdLossColor);
            cmd52wkHColor = new RelayCommand(sbCmd52wkHColor);
            cmd52wkLColor = new RelayCommand(sbCmd52wkLColor);

            //Index & SnapQuote
            cmdIndxClr = new RCommand<object>("Ec_44", sbCmdIndxClr);
            // Unlike the RelayCommands, these two take a command parameter; their handlers treat a
            // null parameter as the down or sell colour and any other value as the up or buy
            // colour, so one command can serve two buttons.
            cmdSqClr = new RCommand<object>("Ec_44", sbCmdSqClr);

            cmdPostvLimitsClr = new RelayCommand(sbCmdPostvLimitsClr);
            cmdNegatvLimitsClr = new RelayCommand(sbCmdNegatvLimitsClr);

            // Points the spSettings panel at the market watch view model, so bindings inside that
            // panel resolve against that shared object rather than this one; this needs TBCL,
            // which is assigned at the top of the constructor.
            TBCL.spSettings.DataContext = NorenStores.mktWatchViewModel;
        }

        /// <summary>
        /// Each command property follows the same pattern: the setter returns early when the value
        /// is unchanged and otherwise raises PropertyChanged; all of them are assigned once in the
        /// constructor.
        /// </summary>
        private RelayCommand _cmdWatchBuyColor;
        public RelayCommand cmdWatchBuyColor
        {
            get => _cmdWatchBuyColor;
            set
            {
                if (Equals(_cmdWatchBuyColor, value)) return;
                _cmdWatchBuyColor = value;
                OnPropertyChanged(nameof(cmdWatchBuyColor));
            }
        }

        private RelayCommand _cmdWatchSellColor;
        public RelayCommand cmdWatchSellColor
        {
            get => _cmdWatchSellColor;
            set
            {
                if (Equals(_cmdWatchSellColor, value)) return;
                _cmdWatchSellColor = value;
                OnPropertyChanged(nameof(cmdWatchSellColor));
            }
        }

        private RelayCommand _cmdBuyColor;
        public RelayCommand cmdBuyColor
        {
            get => _cmdBuyColor;
            set
            {
                if (Equals(_cmdBuyColor, value)) return;
                _cmdBuyColor = value;
                OnPropertyChanged(nameof(cmdBuyColor));
            }
        }

        private RelayCommand _cmdSellColor;
        public RelayCommand cmdSellColor
        {
            get => _cmdSellColor;
            set
            {
                if (Equals(_cmdSellColor, value)) return;
                _cmdSellColor = value;
                OnPropertyChanged(nameof(cmdSellColor));
            }
        }

        private RelayCommand _cmdProfitColor;
        public RelayCommand cmdProfitColor
        {
            get => _cmdProfitColor;
            set
            {
                if (Equals(_cmdProfitColor, value)) return;
                _cmdProfitColor = value;
                OnPropertyChanged(nameof(cmdProfitColor));
            }
        }

        private RelayCommand _cmdLossColor;
        public RelayCommand cmdLossColor
        {
            get => _cmdLossColor;
            set
            {
                if (Equals(_cmdLossColor, value)) return;
                _cmdLossColor = value;
                OnPropertyChanged(nameof(cmdLossColor));
            }
        }

        private RelayCommand _cmd52wkHColor;
        public RelayCommand cmd52wkHColor
        {
            get => _cmd52wkHColor;
            set
            {
                if (Equals(_cmd52wkHColor, value)) return;
                _cmd52wkHColor = value;
                OnPropertyChanged(nameof(cmd52wkHColor));
            }
        }

        private RelayCommand _cmd52wkLColor;
        public RelayCommand cmd52wkLColor
        {
            get => _cmd52wkLColor;
            set
            {
                if (Equals(_cmd52wkLColor, value)) return;
                _cmd52wkLColor = value;
                OnPropertyChanged(nameof(cmd52wkLColor));
            }
        }

        private RCommand<object> _cmdIndxClr;
        public RCommand<object> cmdIndxClr
        {
            get => _cmdIndxClr;
            set
            {
                if (Equals(_cmdIndxClr, value)) return;
                _cmdIndxClr = value;
                OnPropertyChanged(nameof(cmdIndxClr));
            }
        }

        private RCommand<object> _cmdSqClr;
        public RCommand<object> cmdSqClr
        {
            get => _cmdSqClr;
            set
            {
                if (Equals(_cmdSqClr, value)) return;
                _cmdSqClr = value;
                OnPropertyChanged(nameof(cmdSqClr));
            }
        }

        private RelayCommand _cmdPostvLimitsClr;
        public RelayCommand cmdPostvLimitsClr
        {
            get => _cmdPostvLimitsClr;
            set
            {
                if (Equals(_cmdPostvLimitsClr, value)) return;
                _cmdPostvLimitsClr = value;
                OnPropertyChanged(nameof(cmdPostvLimitsClr));
            }
        }

        private RelayCommand _cmdNegatvLimitsClr;
        public RelayCommand cmdNegatvLimitsClr
        {
            get => _cmdNegatvLimitsClr;
            set
            {
                if (Equals(_cmdNegatvLimitsClr, value)) return;
                _cmdNegatvLimitsClr = value;
                OnPropertyChanged(nameof(cmdNegatvLimitsClr));
            }
        }

        /// <summary>
        /// Defaults to true until sbLoadSettings reads the stored value; sbSaveSettings writes it
        /// to settingsStore and copies it to USN.Is52WkBased.
        /// </summary>
        private bool _Is52WkBased = true;
        public bool Is52WkBased
        {
            get => _Is52WkBased;
            set
            {
                if (_Is52WkBased == value) return;
                _Is52WkBased = value;
                OnPropertyChanged(nameof(Is52WkBased));
            }
        }

        private bool _IsDayBased;
        public bool IsDayBased
        {
            get => _IsDayBased;
            set
            {
                if (_IsDayBased == value) return;
                _IsDayBased = value;
                OnPropertyChanged(nameof(IsDayBased));
            }
        }

        /// <summary>
        /// Preview brushes are seeded from the static stores when the view model is constructed,
        /// and each field keeps that brush until a command in this class reassigns its property.
        /// </summary>
        private System.Windows.Media.Brush _BuyWatchColorSquare = USM.GetWatchBuyColor();
        public System.Windows.Media.Brush BuyWatchColorSquare
        {
            get => _BuyWatchColorSquare;
            set
            {
                if (Equals(_BuyWatchColorSquare, value)) return;
                _BuyWatchColorSquare = value;
                OnPropertyChanged(nameof(BuyWatchColorSquare));
            }
        }

        private System.Windows.Media.Brush _SellWatchColorSquare = USM.GetWatchSellColor();
        public System.Windows.Media.Brush SellWatchColorSquare
        {
            get => _SellWatchColorSquare;
            set
            {
                if (Equals(_SellWatchColorSquare, value)) return;
                _SellWatchColorSquare = value;
                OnPropertyChanged(nameof(SellWatchColorSquare));
            }
        }

        private System.Windows.Media.Brush _BuyColorSquare = USM.GetBuyColor();
        public System.Windows.Media.Brush BuyColorSquare
        {
            get => _BuyColorSquare;
            set
            {
                if (Equals(_BuyColorSquare, value)) return;
                _BuyColorSquare = value;
                OnPropertyChanged(nameof(BuyColorSquare));
            }
        }

        private System.Windows.Media.Brush _SellColorSquare = USM.GetSellColor();
        public System.Windows.Media.Brush SellColorSquare
        {
            get => _SellColorSquare;
            set
            {
                if (Equals(_SellColorSquare, value)) return;
                _SellColorSquare = value;
                OnPropertyChanged(nameof(SellColorSquare));
            }
        }

        /// <summary>
        /// The 52-week high and low previews start from application resources, and their commands
        /// write back to the same resource keys, so the resource dictionary acts as the store for
        /// these two colours.
        /// </summary>
        private System.Windows.Media.Brush _wkh52Square = (Brush)Application.Current.Resources["Ec_a"];
        public System.Windows.Media.Brush wkh52Square
        {
            get => _wkh52Square;
            set
            {
                if (Equals(_wkh52Square, value)) return;
                _wkh52Square = value;
                OnPropertyChanged(nameof(wkh52Square));
            }
        }
        private System.Windows.Media.Brush _wkl52Square = (System.Windows.Media.Brush)Application.Current.Resources["Ec_9"];
        public System.Windows.Media.Brush wkl52Square
        {
            get => _wkl52Square;
            set
            {
                if (Equals(_wkl52Square, value)) return;
                _wkl52Square = value;
                OnPropertyChanged(nameof(wkl52Square));
            }
        }

        /// <summary>
        /// Profit and loss previews read static brushes on UVM directly; their commands assign new
        /// brushes to those same static members.
        /// </summary>
        private System.Windows.Media.Brush _ProfitColorSquare = UVM.RateColor;
        public System.Windows.Media.Brush ProfitColorSquare
        {
            get => _ProfitColorSquare;
            set
            {
                if (Equals(_ProfitColorSquare, value)) return;
                _ProfitColorSquare = value;
                OnPropertyChanged(nameof(ProfitColorSquare));
            }
        }

        private System.Windows.Media.Brush _LossColorSquare = UVM.RedColor;
        public System.Windows.Media.Brush LossColorSquare
        {
            get => _LossColorSquare;
            set
            {
                if (Equals(_LossColorSquare, value)) return;
                _LossColorSquare = value;
                OnPropertyChanged(nameof(LossColorSquare));
            }
        }

        private System.Windows.Media.Brush _IndxUpColorSquare = USTI.GetUpColor();
        public System.Windows.Media.Brush IndxUpColorSquare
        {
            get => _IndxUpColorSquare;
            set
            {
                if (Equals(_IndxUpColorSquare, value)) return;
                _IndxUpColorSquare = value;
                OnPropertyChanged(nameof(IndxUpColorSquare));
            }
        }

        private System.Windows.Media.Brush _IndxDownColorSquare = USTI.GetDownColor();
        public System.Windows.Media.Brush IndxDownColorSquare
        {
            get => _IndxDownColorSquare;
            set
            {
                if (Equals(_IndxDownColorSquare, value)) return;
                _IndxDownColorSquare = value;
                OnPropertyChanged(nameof(IndxDownColorSquare));
            }
        }

        private System.Windows.Media.Brush _SQUpColorSquare = USS.BuyColor;
        public System.Windows.Media.Brush SQUpColorSquare
        {
            get => _SQUpColorSquare;
            set
            {
                if (Equals(_SQUpColorSquare, value)) return;
                _SQUpColorSquare = value;
                OnPropertyChanged(nameof(SQUpColorSquare));
            }
        }

        private System.Windows.Media.Brush _SQDownColorSquare = USS.SellColor;
        public System.Windows.Media.Brush SQDownColorSquare
        {
            get => _SQDownColorSquare;
            set
            {
                if (Equals(_SQDownColorSquare, value)) return;
                _SQDownColorSquare = value;
                OnPropertyChanged(nameof(SQDownColorSquare));
            }
        }

        /// <summary>
        /// Wraps the positive limit backing brush and raises notifications for both property names,
        /// so bindings to either name refresh when the brush changes.
        /// </summary>
        private System.Windows.Media.Brush _LimitsPostvBrush = UXR.GreenParse();
        public System.Windows.Media.Brush _LimitsPostvSquare
        {
            get => _LimitsPostvBrush;
            set
            {
                if (Equals(_LimitsPostvBrush, value)) return;
                _LimitsPostvBrush = value;
                OnPropertyChanged(nameof(_LimitsPostvSquare));
                OnPropertyChanged(nameof(LimitsPostvSquare));
            }
        }

        /// <summary>
        /// Public face of the positive limit colour: a null value is replaced by Brushes.Green
        /// before storage, and the assignment goes through _LimitsPostvSquare, so both names are
        /// notified.
        /// </summary>
        public System.Windows.Media.Brush LimitsPostvSquare
        {
            get => _LimitsPostvSquare;
            set
            {
                if (Equals(LimitsPostvSquare, value)) return;
                if (value == null)
                    _LimitsPostvSquare = Brushes.Green;
                else
                    _LimitsPostvSquare = value;
                OnPropertyChanged(nameof(_LimitsPostvSquare));
            }
        }

        private System.Windows.Media.Brush _LimitsNegatvBrush = UXR.RedParse();
        public System.Windows.Media.Brush _LimitsNegatvSquare
        {
            get => _LimitsNegatvBrush;
            set
            {
                if (Equals(_LimitsNegatvBrush, value)) return;
                _LimitsNegatvBrush = value;
                OnPropertyChanged(nameof(_LimitsNegatvSquare));
                OnPropertyChanged(nameof(LimitsNegatvSquare));
            }
        }

        /// <summary>
        /// Works like LimitsPostvSquare with Brushes.Red as the null fallback; for example,
        /// assigning null stores Brushes.Red and raises notifications for both names.
        /// </summary>
        public System.Windows.Media.Brush LimitsNegatvSquare
        {
            get => _LimitsNegatvSquare;
            set
            {
                if (Equals(LimitsNegatvSquare, value)) return;
                if (value == null)
                    _LimitsNegatvSquare = Brushes.Red;
                else
                    _LimitsNegatvSquare = value;
                OnPropertyChanged(nameof(_LimitsNegatvSquare));
            }
        }

        /// <summary>
        /// Flow shared by the colour commands: seed the picker with the stored colour, show it
        /// modally (ShowDialog blocks until it closes), and write a brush built from the chosen
        /// colour only when IsAccepted is set; on cancel nothing changes.
        /// </summary>
        private void sbCmdWatchBuyColor()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(USM.GetWatchBuyColor());
            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                USM.SetWatchBuyColor(UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color));     //MW
                // Re-reads from the store instead of reusing the new brush, so the preview shows
                // exactly what the store keeps.
                BuyWatchColorSquare = USM.GetWatchBuyColor();
            }
        }

        private void sbCmdWatchSellColor()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(USM.GetWatchSellColor());
            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                USM.SetWatchSellColor(UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color));     //MW
                SellWatchColorSquare = USM.GetWatchSellColor();
            }
        }

        private void sbCmdBuyColor()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(USM.GetBuyColor());
            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                USM.SetBuyColor(UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color));     //MW
                BuyColorSquare = USM.GetBuyColor();
                // The buy colour also drives order entry and the Ec_25 resource; replacing that
                // resource entry updates elements that use the key as a DynamicResource.
                OrderEntryViewModel.SetBuySellColors(USM.GetBuyColor());        //OE
                Application.Current.Resources["Ec_25"] = USM.GetBuyColor();
            }
        }

        private void sbCmdSellColor()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(USM.GetSellColor());
            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                USM.SetSellColor(UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color));     //MW
                SellColorSquare = USM.GetSellColor();
                // Only the sell argument is given here; the buy slot is passed null.
                OrderEntryViewModel.SetBuySellColors(null, USM.GetSellColor());         //OE
                Application.Current.Resources["Ec_19"] = USM.GetSellColor();
            }
        }

        private void sbCmd52wkHColor()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            // Seeds the picker from the preview property rather than a store, since this handler
            // keeps the preview and the resource entry in step.
            cp.colorEdit.Color = GetBrushColor(wkh52Square);              //MW
            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                wkh52Square = UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color);          //MW
                Application.Current.Resources["Ec_a"] = wkh52Square;
                // Persists the brush's string form under its setting key; for example, an opaque
                // green SolidColorBrush is saved as "#FF008000".
                UFT_SettingStore.SaveSetting(UFTConstants.abab, wkh52Square.ToString(), string.Empty);
            }
        }

        private void sbCmd52wkLColor()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(wkl52Square);              //MW
            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                wkl52Square = UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color);           //MW
                Application.Current.Resources["Ec_9"] = wkl52Square;
                UFT_SettingStore.SaveSetting(UFTConstants.abac, wkl52Square.ToString(), string.Empty);
            }
        }

        private void sbCmdProfitColor()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(UVM.RateColor);
            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                UVM.RateColor = UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color);
                ProfitColorSquare = UVM.RateColor;
            }

            // These refreshes run whether or not the picker was accepted, so the position lists
            // and greek views redraw even on cancel; the ?. skips a view model that has not been
            // created.
            NorenStores.positionsViewModel?.RefreshPositionsList();
            NorenStores.dlrNetPosViewModel?.RefreshPositionsList();
            GreekStore.NotifyGreeksVM();
        }

        private void sbCmdLossColor()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(UVM.RedColor);
            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                UVM.RedColor = UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color);
                LossColorSquare = UVM.RedColor;
            }

            NorenStores.positionsViewModel?.RefreshPositionsList();
            NorenStores.dlrNetPosViewModel?.RefreshPositionsList();
            GreekStore.NotifyGreeksVM();
        }

        private void sbCmdIndxClr(object obj)
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            // A null parameter edits the index down colour and any other value edits the up
            // colour; the same test chooses which store is written below.
            cp.colorEdit.Color = GetBrushColor(obj == null ? USTI.GetDownColor() : USTI.GetUpColor());

            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                if (obj == null)
                {
                    USTI.SetDownColor(UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color));
                    IndxDownColorSquare = USTI.GetDownColor();
                }
                else
                {
                    USTI.SetUpColor(UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color));
                    IndxUpColorSquare = USTI.GetUpColor();
                }

                // Runs only on acceptance, after either colour changes, and only if
                // spotRatesViewModel exists.
                NorenStores.spotRatesViewModel?.RefreshIndexNames();
            }
        }

        private void sbCmdSqClr(object obj)
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(obj == null ? USS.SellColor : USS.BuyColor);

            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                if (obj == null)
                {
                    USS.SellColor = UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color);
                    SQDownColorSquare = USS.SellColor;

                    // Tells the snap quote store that only the sell brush changed by passing null
                    // for buy; the other branch does the mirror image.
                    NorenStores.snapQInstStore.Handle_AppearanceChanged_BuySellColor(null, USS.SellColor);
                }
                else
                {
                    USS.BuyColor = UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color);
                    SQUpColorSquare = USS.BuyColor;

                    NorenStores.snapQInstStore.Handle_AppearanceChanged_BuySellColor(USS.BuyColor, null);
                }
            }
        }

        /// <summary>
        /// Maps the stored quantity calculation mode to a radio button: 0 checks rbOPM, 1 checks
        /// rbRPN and 2 checks rbMPO; any other value leaves all three as they were.
        /// </summary>
        public void sbSetQtyCalcRadBtn()
        {
            if (UVI.GetQtyCalcMode() == 0)
                TBCL.rbOPM.IsChecked = true;
            else if (UVI.GetQtyCalcMode() == 1)
                TBCL.rbRPN.IsChecked = true;
            else if (UVI.GetQtyCalcMode() == 2)
                TBCL.rbMPO.IsChecked = true;
        }

        private void sbCmdPostvLimitsClr()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            // Seeds the picker from GreenParse; on acceptance it stores the chosen brush in
            // brush_LimitUp, then reloads the preview from GreenParse.
            cp.colorEdit.Color = GetBrushColor(UXR.GreenParse());

            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                UXR.brush_LimitUp = UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color);
                // Assigning through LimitsPostvSquare means a null result falls back to
                // Brushes.Green.
                LimitsPostvSquare = UXR.GreenParse();
            }
        }

        private void sbCmdNegatvLimitsClr()
        {
            ColorPicker cp = new ColorPicker();
            cp.Owner = _targetWin;
            cp.colorEdit.Color = GetBrushColor(UXR.RedParse());

            cp.ShowDialog();

            if (cp.IsAccepted)
            {
                // Mirrors the positive handler using brush_LimitDown and RedParse; a null from
                // RedParse becomes Brushes.Red through the property setter.
                UXR.brush_LimitDown = UFTH.GetDrawingBrushFromClr(cp.colorEdit.Color);
                LimitsNegatvSquare = UXR.RedParse();
            }
        }

        /// <summary>
        /// Only a SolidColorBrush carries one colour to seed the picker; any other brush type, or
        /// null, falls back to white, so a LinearGradientBrush opens the picker on white.
        /// </summary>
        private System.Windows.Media.Color GetBrushColor(System.Windows.Media.Brush pbsh) =>
            (pbsh is SolidColorBrush scb) ? scb.Color : Colors.White;

        /// <summary>
        /// Applies the tab's choices: the first checked radio button sets the quantity mode, and if
        /// none is checked the mode stays unchanged. The mode is then saved as text, for example
        /// "1" for rbRPN. The 52-week flag is stored and copied to the market watch store, and the
        /// limit previews are pushed to UXR before the limits grid reloads.
        /// </summary>
        internal void sbSaveSettings()
        {
            if (TBCL.rbOPM.IsChecked == true)
                UVI.SetQtyCalcMode(0);
            else if (TBCL.rbRPN.IsChecked == true)
                UVI.SetQtyCalcMode(1);
            else if (TBCL.rbMPO.IsChecked == true)
                UVI.SetQtyCalcMode(2);

            // Runs after SetQtyCalcMode, so these refreshes read the mode just chosen.
            NorenStores.positionsViewModel?.RefreshAllItems();
            NorenStores.dlrNetPosViewModel?.RefreshAllItems();
            UFT_SettingStore.SaveSetting(UFTConstants.abaa, UVI.GetQtyCalcMode().ToString(), string.Empty);

            NorenStores.settingsStore.SetValue(UFTConstants.abad, Is52WkBased, true);
            USN.Is52WkBased = Is52WkBased;

            // Copies the previews into UXR, so the limit brushes match the tab even when the
            // previews were changed only through their bound properties.
            UXR.brush_LimitUp = LimitsPostvSquare;
            UXR.brush_LimitDown = LimitsNegatvSquare;

            NorenStores.redLimitsViewModel?.ReloadRedGrid();
            GreekStore.NotifyGreeksVM();
        }

        /// <summary>
        /// Loads the quantity mode into its radio buttons, then reads the 52-week flag with true
        /// passed as the default. Exactly one of rb52WkBased and rbDayBased ends up checked,
        /// matching the flag.
        /// </summary>
        internal void sbLoadSettings()
        {
            sbSetQtyCalcRadBtn();

            Is52WkBased = NorenStores.settingsStore.GetValue(UFTConstants.abad, true);
            TBCL.rb52WkBased.IsChecked = Is52WkBased;
            TBCL.rbDayBased.IsChecked = !Is52WkBased;
        }
    }
}
