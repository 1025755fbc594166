/*
 * Holds chart settings, an interval picked from a fixed list plus two dates, and stores them
 * through AppState.UftActions under three keys. The save command runs ClickSaveSettingsHandler. It
 * turns the two DateTime properties into short date strings, reads the interval index from the
 * window given to SetTargetWin, and calls SaveSettings to write all three values. LoadSettings
 * reads the same keys back and rebuilds the typed properties, the ones prefixed with o, from the
 * stored index and strings. Each setter raises PropertyChanged only when the value actually
 * changes.
 */
using DevExpress.Xpf.Charts;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SolriLia
{
    public class SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once in the constructor; it wraps SaveSettingsClicked, so invoking it from the
        /// view runs the whole save path.
        /// </summary>
        private RelayCommand _cmdSaveSettings;

        public RelayCommand cmdSaveSettings
        {
            get => _cmdSaveSettings;
            set
            {
                if (Equals(_cmdSaveSettings, value)) return;
                _cmdSaveSettings = value;
                OnPropertyChanged(nameof(cmdSaveSettings));
            }
        }

        /// <summary>
        /// Stored text form of oDateSelected, saved under StringKeyTwo; an empty string means no
        /// date was stored and oDateSelected keeps its default.
        /// </summary>
        private string _DateSelected;

        public string DateSelected
        {
            get => _DateSelected;
            set
            {
                if (string.Equals(_DateSelected, value, StringComparison.Ordinal)) return;
                _DateSelected = value;
                OnPropertyChanged(nameof(DateSelected));
            }
        }

        private string _DateSelectedEOD;

        public string DateSelectedEOD
        {
            get => _DateSelectedEOD;
            set
            {
                if (string.Equals(_DateSelectedEOD, value, StringComparison.Ordinal)) return;
                _DateSelectedEOD = value;
                OnPropertyChanged(nameof(DateSelectedEOD));
            }
        }

        /// <summary>
        /// Index into IntervalsSource; -1 is the default read back when nothing is stored, and
        /// LoadSettings then leaves oSelectedInterval unset.
        /// </summary>
        private int _SelectedInterval;

        public int SelectedInterval
        {
            get => _SelectedInterval;
            set
            {
                if (_SelectedInterval == value) return;
                _SelectedInterval = value;
                OnPropertyChanged(nameof(SelectedInterval));
            }
        }

        /// <summary>
        /// Defaults apply until LoadSettings finds stored dates: today for this one and one year
        /// before today for the EOD date.
        /// </summary>
        private DateTime _oDateSelected = DateTime.Today;

        public DateTime oDateSelected
        {
            get => _oDateSelected;
            set
            {
                if (DateTime.Equals(_oDateSelected, value)) return;
                _oDateSelected = value;
                OnPropertyChanged(nameof(oDateSelected));
            }
        }

        private DateTime _oDateSelectedEOD = DateTime.Today.AddYears(-1);

        public DateTime oDateSelectedEOD
        {
            get => _oDateSelectedEOD;
            set
            {
                if (DateTime.Equals(_oDateSelectedEOD, value)) return;
                _oDateSelectedEOD = value;
                OnPropertyChanged(nameof(oDateSelectedEOD));
            }
        }

        /// <summary>
        /// The setter is private and runs only in the constructor; LoadIntervals then adds to the
        /// same list in place, so those additions raise no PropertyChanged.
        /// </summary>
        private List<ChartIntervalItem> _IntervalsSource;

        public List<ChartIntervalItem>  IntervalsSource {
            get => _IntervalsSource;
            private set
            {
                if (Equals(_IntervalsSource, value)) return;
                _IntervalsSource = value;
                OnPropertyChanged(nameof(IntervalsSource));
            }
        }

        private ChartIntervalItem _oSelectedInterval;

        public ChartIntervalItem oSelectedInterval
        {
            get => _oSelectedInterval;
            set
            {
                if (Equals(_oSelectedInterval, value)) return;
                _oSelectedInterval = value;
                OnPropertyChanged(nameof(oSelectedInterval));
            }
        }

        /// <summary>
        /// Source of the interval index on save; it stays null until SetTargetWin is called.
        /// </summary>
        private SettingsWin _SettingsWindow;

        /// <summary>
        /// The list must exist before LoadIntervals adds to it.
        /// </summary>
        public SettingsViewModel()
        {
            IntervalsSource = new List<ChartIntervalItem>();
            LoadIntervals();
            cmdSaveSettings = new RelayCommand(SaveSettingsClicked);
        }

        /// <summary>
        /// Insertion order fixes the indexes that are persisted as SelectedInterval: index 0 is
        /// Sec_1 and index 9 is Hour_1. Reordering or inserting entries changes what previously
        /// saved indexes mean.
        /// </summary>
        private void LoadIntervals()
        {
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Sec_1", MeasureUnit = DateTimeMeasureUnit.Second, MeasureUnitMultiplier = 1});
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Sec_3", MeasureUnit = DateTimeMeasureUnit.Second, MeasureUnitMultiplier = 3});
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Sec_5", MeasureUnit = DateTimeMeasureUnit.Second, MeasureUnitMultiplier = 5});
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Sec_10", MeasureUnit = DateTimeMeasureUnit.Second, MeasureUnitMultiplier = 10});
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Sec_15", MeasureUnit = DateTimeMeasureUnit.Second, MeasureUnitMultiplier = 15});
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Sec_30", MeasureUnit = DateTimeMeasureUnit.Second, MeasureUnitMultiplier = 30});
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Min_1", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 1});
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Min_2", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 2});
            // The chart gets the multiplier, so Min_3 yields three-minute bars.
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Min_3", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 3});
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "Hour_1", MeasureUnit = DateTimeMeasureUnit.Hour, MeasureUnitMultiplier = 1});
        }

        /// <summary>
        /// Must run before the save command fires, because ClickSaveSettingsHandler reads the
        /// window's IntervalComboBox.
        /// </summary>
        public void SetTargetWin(SettingsWin win)
        {
            _SettingsWindow = win;
        }

        /// <summary>
        /// The index comes from the combo's SelectedIndex, not from oSelectedInterval. With nothing
        /// selected it is -1, which is stored and later skipped by LoadSettings.
        /// </summary>
        public void ClickSaveSettingsHandler()
        {
            DateSelected = oDateSelected.ToShortDateString();
            DateSelectedEOD = oDateSelectedEOD.ToShortDateString();
            SelectedInterval = _SettingsWindow.IntervalComboBox.SelectedIndex;
            SaveSettings();
        }
        /// <summary>
        /// Each value goes under its own key, and LoadSettings reads the same three keys.
        /// </summary>
        public void SaveSettings()
        {
            AppState.UftActions.NPlug_SaveSettings(AppKeys.StringKeyOne, SelectedInterval, -1);
            AppState.UftActions.NPlug_SaveSettings(AppKeys.StringKeyTwo, DateSelected, string.Empty);
            AppState.UftActions.NPlug_SaveSettings(AppKeys.StringKeyThree, DateSelectedEOD, string.Empty);
        }
        /// <summary>
        /// The fallbacks -1 and empty string mark values that were never saved. A stored index
        /// outside 0 to 9 makes the list indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public void LoadSettings()
        {
            SelectedInterval = AppState.UftActions.NPlug_GetSettings(AppKeys.StringKeyOne, -1);
            DateSelected = AppState.UftActions.NPlug_GetSettings(AppKeys.StringKeyTwo, string.Empty);
            DateSelectedEOD = AppState.UftActions.NPlug_GetSettings(AppKeys.StringKeyThree, string.Empty);
            if (SelectedInterval != -1)
                oSelectedInterval = IntervalsSource[SelectedInterval];

            // Convert.ToDateTime parses with the current culture, as ToShortDateString formats on
            // save, so the round trip expects the same culture at both ends.
            if (!string.IsNullOrEmpty(DateSelected))
                oDateSelected = Convert.ToDateTime(DateSelected);

            if (!string.IsNullOrEmpty(DateSelectedEOD))
                oDateSelectedEOD = Convert.ToDateTime(DateSelectedEOD);
        }
        
        /// <summary>
        /// The RelayCommand calls this with no parameter.
        /// </summary>
        private void SaveSettingsClicked()
        {	
            ClickSaveSettingsHandler();
        }
    }
}
