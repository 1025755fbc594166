/*
 * Backs a chart settings window: it offers a fixed list of chart intervals and persists the chosen
 * interval index and two dates through NorenStores.settingsStore. Dates are held twice, as
 * DateTime values for the editors and as short-date text, and only the text is stored. Saving
 * reads the interval index straight from the target window's lookup editor, so SetTargetWindow
 * must be called before the save command or SaveSettings runs. LoadSettings reverses
 * StoreSettings, turning stored text and index back into the DateTime and ChartIntervalItem
 * properties, and every setter raises a change notification only when its value actually changes.
 */
namespace SyvaDex
{
    using System;
    using System.Collections.Generic;
    using DevExpress.Xpf.Charts;
    using DevExpress.Xpf.Editors;
    using SyreVex;

    public sealed class SettingsViewModel : ViewModelBase
    {
        RelayCommand cmdSaveSettingsInternal;
        /// <summary>
        /// Short-date text of the two dates; null until SaveSettings or LoadSettings sets them, and
        /// these strings, not the DateTime fields, are what StoreSettings persists.
        /// </summary>
        string dateSelectedText = null;
        string dateSelectedEodText = null;
        /// <summary>
        /// Position in IntervalsSource; -1 is the stored marker for no selection.
        /// </summary>
        int selectedInterval = 0;
        System.Collections.Generic.List<ChartIntervalItem> intervalsSource;
        ChartIntervalItem selectedIntervalItem;
        ChartSettingsWin targetWindow;

        /// <summary>
        /// Today and one year before today until LoadSettings replaces them with stored dates.
        /// </summary>
        DateTime dateSelected = DateTime.Today;
        DateTime dateSelectedEOD = DateTime.Today.AddYears(-1);

        public SettingsViewModel()
        {
            // List of intervals ==== 
            this.IntervalsSource = new System.Collections.Generic.List<ChartIntervalItem>();
            // IntervalsSource has to exist before FillIntervals adds to it.
            FillIntervals();

            this.cmdSaveSettings = new RelayCommand(new Action(OnSaveSettings));
        }

        public RelayCommand cmdSaveSettings
        {
            get
            {
                return cmdSaveSettingsInternal;
            }
            set
            {
                if (Equals(this.cmdSaveSettingsInternal,
                            value))
                {
                    return;
                }

                this.cmdSaveSettingsInternal = value;

                OnPropertyChanged(n.cor(-184507910));
            }
        }

        public string DateSelected
        {
            get { return this.dateSelectedText; }
            set
            {
                // Ordinal comparison, so only a change in the exact text raises a notification.
                if (string.Equals(this.dateSelectedText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.dateSelectedText = value;

                OnPropertyChanged(n.cor(-184508032));
            }
        }

        public string DateSelectedEOD
        {
            get { return this.dateSelectedEodText; }
            set
            {
                if (string.Equals(this.dateSelectedEodText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.dateSelectedEodText = value;

                this.OnPropertyChanged(n.cor(-184508011));
            }
        }

        public int SelectedInterval
        {
            get { return this.selectedInterval; }
            set
            {
                if (this.selectedInterval == value)
                {
                    return;
                }

                this.selectedInterval = value;

                OnPropertyChanged(n.cor(-184387075));
            }
        }

        public DateTime oDateSelected
        {
            get
            {
                return this.dateSelected;
            }
            set
            {
                if (System.DateTime.Equals(this.dateSelected, value))
                {
                    return;
                }

                this.dateSelected = value;

                OnPropertyChanged(n.cor(-184507973));
            }
        }

        public DateTime oDateSelectedEOD
        {
            get
            {
                return this.dateSelectedEOD;
            }
            set
            {
                if (System.DateTime.Equals(this.dateSelectedEOD, value))
                {
                    return;
                }

                this.dateSelectedEOD = value;

                OnPropertyChanged(n.cor(-184508081));
            }
        }

        public System.Collections.Generic.List<ChartIntervalItem> IntervalsSource
        {
            get { return this.intervalsSource; }
            // The list is filled in place by FillIntervals, and List<T> reports no additions, so
            // binding sees only the notification from creating the list.
            private set
            {
                if (object.Equals(this.intervalsSource, value))
                {
                    return;
                }

                this.intervalsSource = value;

                OnPropertyChanged(n.cor(-184387198));
            }
        }

        public ChartIntervalItem oSelectedInterval
        {
            get { return this.selectedIntervalItem; }
            set
            {
                if (object.Equals(this.selectedIntervalItem, value))
                {
                    return;
                }

                this.selectedIntervalItem = value;

                OnPropertyChanged(n.cor(-184508076));
            }
        }

        public ChartSettingsWin targetwin
        {
            get { return this.targetWindow; }
            set
            {
                if (object.Equals(this.targetWindow, value))
                {
                    return;
                }

                this.targetWindow = value;

                OnPropertyChanged(n.cor(-184457913));
            }
        }

        /// <summary>
        /// Has to be called before SaveSettings, which reads the lookup editor from this window.
        /// </summary>
        public void SetTargetWindow(ChartSettingsWin window) { targetwin = window; }

        /// <summary>
        /// Fills ten intervals in this order: six minute steps (1, 3, 5, 10, 15, 30), three hour
        /// steps (1, 2, 4) and one day. A stored SelectedInterval is a position in this list, so
        /// reordering or removing items changes which interval a saved index selects.
        /// </summary>
        void FillIntervals()
        {
            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184387274), MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 1 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184385849), MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 3 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184385836), MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 5 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184385820), MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 10 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184385801), MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 15 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184385914), MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 30 });

            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184385879), MeasureUnit = DateTimeMeasureUnit.Hour, MeasureUnitMultiplier = 1 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184385884), MeasureUnit = DateTimeMeasureUnit.Hour, MeasureUnitMultiplier = 2 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184385869), MeasureUnit = DateTimeMeasureUnit.Hour, MeasureUnitMultiplier = 4 });

            IntervalsSource.Add(new ChartIntervalItem() { Caption = n.cor(-184387270), MeasureUnit = DateTimeMeasureUnit.Day, MeasureUnitMultiplier = 1 });
        }

        /// <summary>
        /// Copies the editors' state into the stored form, then writes it. Example: SelectedIndex 4
        /// stores 4, which LoadSettings maps back to the 15-minute item, and no selection gives -1.
        /// With no target window set, reading cmbInterval throws.
        /// </summary>
        public void SaveSettings()
        {
            DateSelected = oDateSelected.ToShortDateString();
            DateSelectedEOD = oDateSelectedEOD.ToShortDateString();
            LookUpEditBase lookUpEditBase;
            lookUpEditBase = targetwin.cmbInterval;
            SelectedInterval = lookUpEditBase.SelectedIndex;
            this.StoreSettings();
        }

        public void StoreSettings()
        {
            NorenStores.settingsStore.SetValue(UFTConstants.abey,
                                     SelectedInterval,
                                     -1);
            NorenStores.settingsStore.SetValue(UFTConstants.abez,
                                     DateSelected,
                                     string.Empty);
            NorenStores.settingsStore.SetValue(UFTConstants.abfa,
                                     DateSelectedEOD,
                                     string.Empty);
        }
        /// <summary>
        /// A missing index reads as -1 and leaves oSelectedInterval unchanged; otherwise the index
        /// must lie between 0 and 9, since IntervalsSource has ten items, or the lookup throws.
        /// Missing date text keeps the default dates.
        /// </summary>
        public void LoadSettings()
        {
            this.SelectedInterval = NorenStores.settingsStore.GetValue(UFTConstants.abey,
                                                             -1);
            this.DateSelected = NorenStores.settingsStore.GetValue(UFTConstants.abez,
                                                         string.Empty);
            this.DateSelectedEOD = NorenStores.settingsStore.GetValue(UFTConstants.abfa,
                                                            string.Empty);

            if (SelectedInterval != -1)
            {
                oSelectedInterval = IntervalsSource[SelectedInterval];
            }

            if (!string.IsNullOrEmpty(this.DateSelected))
            {
                // Convert.ToDateTime parses with the current culture, matching ToShortDateString
                // in SaveSettings; text saved under a different culture may parse to another date
                // or throw.
                this.oDateSelected = Convert.ToDateTime(this.DateSelected);
            }

            if (!string.IsNullOrEmpty(DateSelectedEOD))
            {
                this.oDateSelectedEOD = Convert.ToDateTime(DateSelectedEOD);
            }
        }

        /// <summary>
        /// Target of cmdSaveSettings, so the command needs the target window set just as
        /// SaveSettings does.
        /// </summary>
        void OnSaveSettings()
        {
            this.SaveSettings();
        }
    }
}
