/*
 * Lets the user choose which exchanges to download and then finishes the login. LoadExchanges
 * fills the shared view model's grid, ticks the saved selection and starts a countdown.
 * ContinueButton_Click is reached from the countdown running out, from AutoContinue or as a click
 * handler; it locks the grid, gathers the checked exchanges and starts the login after a delay.
 * DownloadTimer then polls loginHelper.TryCompleteLogin every 500 ms and, on the first success,
 * saves the selection, builds data and swaps the login window for the main window.
 */
#nullable enable

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for LoginPrefPage.xaml
    /// </summary>
    public sealed partial class LoginPrefPage : SyreVex.UFT_Page
    {
        public static int DownloadCount;
        public static int SelectedExchangeDownloadCount = 0;
        public static bool WaitDone = false;

        /// <summary>
        /// IsContinued limits ContinueButton_Click to one run and freezes the grid's check boxes;
        /// IsCompleted limits the completion work in DownloadTimer_Tick to one run.
        /// </summary>
        public bool IsCompleted;
        public bool IsContinued;

        /// <summary>
        /// Rebuilt from the checked grid rows in ContinueButton_Click and saved in
        /// DownloadTimer_Tick; LoadExchanges never leaves it null and falls back to every exchange.
        /// </summary>
        private System.Collections.Generic.List<string>? _selectedExchanges;
        private System.Collections.Generic.List<string> _allExchanges = new System.Collections.Generic.List<string>();

        public LoginWindowViewModel ViewModel;
        protected System.Windows.Threading.DispatcherTimer CountdownTimer;
        public System.Windows.Threading.DispatcherTimer DownloadTimer;

        /// <summary>
        /// The value shown on the Continue button; CountdownTimer lowers it once a second after
        /// LoadExchanges starts the timer.
        /// </summary>
        protected int Countdown = 10;

        #region Constructor        
        public LoginPrefPage()
        {
            InitializeComponent();
            UFT_Helper.DisplayDataLogo(LogoImage);

            ViewModel = NorenStores.loginWindowViewModel;
            DataContext = NorenStores.loginWindowViewModel;

            CountdownTimer = new System.Windows.Threading.DispatcherTimer { Interval = System.TimeSpan.FromMilliseconds(1000) };
            CountdownTimer.Tick += CountdownTimer_Tick;

            DownloadTimer = new System.Windows.Threading.DispatcherTimer { Interval = System.TimeSpan.FromMilliseconds(500) };
            DownloadTimer.Tick += DownloadTimer_Tick;
            _selectedExchanges = new System.Collections.Generic.List<string>();
        }
        #endregion

        #region Timer Handlers
        private void DownloadTimer_Tick(object sender, System.EventArgs e)
        {
            // Polled every 500 ms; nothing happens until TryCompleteLogin returns true.
            if (NorenStores.loginHelper.TryCompleteLogin())
            {
                if (IsCompleted)
                {
                    if (DownloadTimer.IsEnabled)
                        DownloadTimer.Stop();

                    return;
                }

                // The flag is set and the timer stopped before the setup work, so no later tick
                // repeats it. If that work throws, the exception is only logged and not retried,
                // and the login window can stay open.
                IsCompleted = true;
                if (DownloadTimer.IsEnabled) DownloadTimer.Stop();

                try
                {
                    UFT_Invoker.SetRegularMode();
                    SyvaDex.UFT_Stores.MarketWatchStore.LoadGroupNames();
                    NorenStores.newsStore.SubscribeEquityNews(); // --- Add Eq. exchList
                    NorenStores.settingsStore.SaveExchangeSettings(_selectedExchanges);

                    ScripsStore.BuildScripIndexes();
                    NorenStores.loginWindowViewModel.OnDownloadFinished();
                    NorenStores.userData.BuildExchProducts();
                    NorenStores.userData.LoadExchInstruments();

                    NorenStores.NorenWindows.loginWindow.Close();
                    NorenStores.NorenWindows.mainWindow.Show();
                }
                catch (System.Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            }
        }

        private void CountdownTimer_Tick(object sender, System.EventArgs e)
        {
            // Tracing from 10: a tick shows 10 and leaves 9, and so on, until the tick that shows
            // 0 leaves -1 and continues. Continuing therefore starts on the eleventh tick, about
            // 11 seconds after LoadExchanges, and the button turns tomato after the tick that
            // shows 5.
            ContinueButton.Content = App.ria(-184454689) + Countdown + App.ria(-184305098);
            Countdown -= 1;

            if (Countdown < 0)
            {
                ContinueButton.Visibility = System.Windows.Visibility.Collapsed;
                // ContinueButton_Click does not read its arguments, so nulls are passed.
                ContinueButton_Click(null, null);
                return;
            }

            if (Countdown < 5)
            {
                ContinueButton.Background = System.Windows.Media.Brushes.Tomato;
            }
        }

        #endregion

        #region Control Events
        private void ContinueButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Guards against a second run from a click, the countdown and AutoContinue; the run
            // also stops the countdown and makes the check column read-only.
            if (IsContinued) return;
            IsContinued = true;

            CheckColumn.ReadOnly = true;
            ContinueButton.Visibility = System.Windows.Visibility.Collapsed;
            ContinueButton.Content = App.ria(-184404005);
            CountdownTimer.Stop();

            // Cached download info is cleared when the file is missing. When ClearDwnld is set,
            // the file is deleted as well; otherwise the cached info is kept.
            var lsFilePath = System.IO.Path.Combine(UFTConstants.aavh, UFTConstants.aawc);
            if (!System.IO.File.Exists(lsFilePath))
            {
                ScripsStore.ExchDwnldInfos.Clear();
            }
            else if (NorenStores.loginWindowViewModel.ClearDwnld)
            {
                System.IO.File.Delete(lsFilePath);
                ScripsStore.ExchDwnldInfos.Clear();
            }
            _selectedExchanges?.Clear();

            var exchToDwnld = new System.Collections.Generic.List<ExchListGridDataForm>();
            // Only checked rows are downloaded and remembered; with none checked, ProgressDisplay
            // gets an empty list.
            foreach (var poxItem in ViewModel.GridData)
            {
                if (poxItem.CheckState)
                {
                    exchToDwnld.Add(poxItem);
                    _selectedExchanges?.Add(poxItem.ExchName);
                }
            }
            NorenStores.loginHelper.ProgressDisplay(exchToDwnld);

            // The file is checked again after the delete above and ProgressDisplay, so the loader
            // shows only if the file exists at this point.
            lsFilePath = System.IO.Path.Combine(UFTConstants.aavh, UFTConstants.aawc);
            if (System.IO.File.Exists(lsFilePath))
            {
                NorenStores.NorenWindows.loginWindow.ShowLoaderCtrl(App.ria(-184454688));
            }

            // StartDownload is handed to RunOnStaThreadWhenReady together with 350, rather than
            // called directly.
            UFT_Helper.RunOnStaThreadWhenReady(350, StartDownload);
        }

        private void StartDownload()
        {
            // PerformLogin runs before the polling timer starts, so the first poll comes about 500
            // ms after the login begins.
            NorenStores.loginHelper.PerformLogin();
            DownloadTimer.Start();
        }

        private void Continue()
        {
            ContinueButton_Click(null, null);
        }

        public System.Collections.Generic.List<string>? LoadSavedExchanges()
        {
            // Returns null when the setting is absent or empty. llStr starts null and is passed by
            // ref, so it stays null unless TryDeserailizeString assigns it.
            System.Collections.Generic.List<string>? llStr = null;
            string? lsStr = NorenStores.settingsStore.GetValue(UFTConstants.aaxc, null as string);
            if (string.IsNullOrEmpty(lsStr)) return null;
            UFT_Helper.TryDeserailizeString(lsStr, ref llStr);
            return llStr;
        }
        #endregion

        #region Public Methods
        public void LoadExchanges()
        {
            // bFirstRun ends up true only when a saved selection exists, and only then is
            // CheckState set from that selection. With no saved selection, every exchange goes
            // into _selectedExchanges and each new row keeps its default CheckState.
            bool bFirstRun = true;
            // Returns without starting the countdown only when both lists are null.
            if (NorenStores.userData.UserExchSegs == null && NorenStores.userData.InteropExchs == null)
                return;

            // Merge
            _allExchanges.AddRange(NorenStores.userData.UserExchSegs);
            _allExchanges.AddRange(NorenStores.userData.InteropExchs);

            _selectedExchanges = LoadSavedExchanges();
            if (_selectedExchanges == null)
            {
                bFirstRun = false;
                _selectedExchanges = new System.Collections.Generic.List<string>(_allExchanges);
            }

            // Rows already in GridDataByExchange are skipped, so a name listed twice, or already
            // added by an earlier call, yields no second row and no duplicate key in the Add
            // below.
            foreach (var liExch in _allExchanges)
            {
                if (ViewModel.GridDataByExchange.ContainsKey(liExch))
                    continue;

                var loFormData = new ExchListGridDataForm();
                loFormData.ExchName = liExch;
                loFormData.ExchSeg = SyreVex.ExchangePref.GetSegment(liExch);
                loFormData.InTerms = SyreVex.ExchangePref.GetExchLoginType(liExch, loFormData.ExchSeg);
                if (bFirstRun)
                    loFormData.CheckState = _selectedExchanges.Contains(liExch) ? true : false;

                ViewModel.GridData.Add(loFormData);
                ViewModel.GridDataByExchange.Add(loFormData.ExchName, loFormData);
            }

            // Restores the grid's grouping on the segment column from settings, with -1 as the
            // default when nothing is saved.
            SegmentColumn.GroupIndex = NorenStores.settingsStore.GetValue(UFTConstants.aaxg, -1);

            // The countdown starts only after the grid is filled, so running out of time continues
            // with the selection shown.
            CountdownTimer.Start();
        }

        public void AutoContinue()
        {
            // Locks the selection the same way ContinueButton_Click does, then continues after
            // 1500 through the same path. Any running countdown keeps ticking until that run stops
            // it, and IsContinued prevents a double run.
            CheckColumn.ReadOnly = true;
            ContinueButton.Visibility = System.Windows.Visibility.Collapsed;
            UFT_Helper.RunOnStaThreadWhenReady(1500, Continue);
        }
        #endregion

        #region Misc. Control Handlers
        private void Exit_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.CLOSE);
        }
        #endregion

        #region Download Status Handler
        public void UpdateDownloadCounts()
        {
            // Copies each exchange's ScripCount into its grid row; exchanges without a row are
            // ignored.
            if (ScripsStore.ExchDwnldInfos == null) return;
            foreach (var loExchItem in ScripsStore.ExchDwnldInfos)
            {
                if (ViewModel.GridDataByExchange.ContainsKey(loExchItem.Key))
                    ViewModel.GridDataByExchange[loExchItem.Key].Count = loExchItem.Value.ScripCount;
            }
        }
        #endregion

        #region View Handlers
        private void ExchView_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            // Toggling is blocked once ContinueButton_Click has locked the selection.
            if (IsContinued) return;

            if (ViewModel.SelectedExchItem != null)
                ViewModel.SelectedExchItem.CheckState = !ViewModel.SelectedExchItem.CheckState;
        }

        private void ExchGrid_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (IsContinued) return;

            var loView = (sender as SyreVex.UFT_DataGrid).View as SyreVex.UFT_DgTableView;
            var loInfo = loView.CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);
            // A click in the first visible column, the check box, toggles the clicked row. While
            // IsContinued is set, the selection is fixed.
            if (loInfo.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.RowCell && loInfo.Column.ActualVisibleIndex == 0)
            {
                // Only rows that are ExchListGridDataForm are toggled; any other row object is
                // ignored.
                if ((sender as SyreVex.UFT_DataGrid).GetRow(loInfo.RowHandle) is ExchListGridDataForm loItem)
                    loItem.CheckState = !loItem.CheckState;
            }
        }

        private void RootGrid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Window.DragMove throws unless the left button is down, so the exception from other
            // non-right clicks is swallowed.
            if (e.RightButton != System.Windows.Input.MouseButtonState.Pressed)
            {
                try
                {
                    NorenStores.NorenWindows.loginWindow.DragMove();
                }
                catch { }
            }
        }
        #endregion        
    }
}
