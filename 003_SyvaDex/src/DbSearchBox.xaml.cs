/*
 * A search text box with a popup grid of candidates, driven by protected callbacks that this class
 * only invokes. Each user edit clears the popup and restarts showPopupTimer, so onTextChanged runs
 * once typing pauses for the interval. Results come back through SetCandidates, which opens the
 * popup and highlights the first row. Picking a row with Tab, Enter or a double-click goes through
 * SetSelected, which stores the item and closes the popup. The setChecked flag keeps text set from
 * code from being treated as typing, and searchFlag stays false for a short time after a
 * selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for DbSearchBox.xaml
    /// </summary>
    public partial class DbSearchBox : UserControl
    {
        #region Enums
        /// <summary>
        /// Chosen by SearchBy_Checked from the radio button captions.
        /// </summary>
        protected enum SearchByOption
        {
            Pcode, SymbolName, Both
        }
        #endregion

        #region Fields
        protected Action onSearch;
        protected Func<bool, bool> onArrowKeyPress;
        protected Action onItemSelected;
        protected Action onTextChanged;
        /// <summary>
        /// Debounce timer for typing. It starts at 300 ms and is changed by SetTimerInterval.
        /// </summary>
        protected DispatcherTimer showPopupTimer;
        protected DbSearchBoxViewModel dbSearchVM;
        /// <summary>
        /// Holds the item last chosen through SetSelected and is reset to null on every user edit.
        /// ReselectItem and GetSearchCandidates read it.
        /// </summary>
        protected object? searchText;
        /// <summary>
        /// Also set in SetSelected, but not cleared on edits, so ReadTextToInstrument can find the
        /// earlier choice again in a new result list.
        /// </summary>
        protected object? oldInstName;
        /// <summary>
        /// When true, setChecked is cleared at once after a programmatic text change instead of
        /// after a delay. Set by SetTimerInterval; the derived boxes read it as autocomplete mode.
        /// </summary>
        protected bool disableSearch;
        protected object? selCandidate;
        /// <summary>
        /// While true, SearchText_EditValueChanged ignores edits, so text set from code does not
        /// start a search.
        /// </summary>
        protected bool setChecked;

        /// <summary>
        /// Guards the Loaded handler, which WPF can raise again when the control re-enters the
        /// visual tree, so the text box events are hooked only once.
        /// </summary>
        bool loaded;
        /// <summary>
        /// Reported by MustClosePopup. It is false from a selection until the delayed
        /// AllowSearchAgain call runs.
        /// </summary>
        protected bool searchFlag = true;
        protected SearchByOption searchBy = SearchByOption.SymbolName;

        #endregion

        #region Constructors

        public DbSearchBox()
        {
            InitializeComponent();
            this.Loaded += DbSearchBox_Loaded;
            dbSearchVM = new DbSearchBoxViewModel();
            DataContext = dbSearchVM;           
            showPopupTimer = new DispatcherTimer();
            showPopupTimer.Interval = TimeSpan.FromMilliseconds(300);
            showPopupTimer.Tick += ShowPopupTimer_Tick;
            tvPopup.AllowMoveColumnToDropArea = false;
            tvPopup.AllowSorting = false;
        }
        #endregion 

        #region Events
        private void DbSearchBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (loaded) return;
            loaded = true;

            txtSearch.AllowDrop = false;
            txtSearch.EditValueChanged += SearchText_EditValueChanged;
            txtSearch.PreviewKeyDown += TxtSearch_PreviewKeyDown;
            txtSearch.PreviewDrop += TxtSearch_PreviewDrop;
            txtSearch.PreviewDragOver += TxtSearch_PreviewDrop;
            txtSearch.GotKeyboardFocus += TxtSearch_GotKeyboardFocus;
        }

        private void ShowPopupTimer_Tick(object sender, EventArgs e)
        {
            showPopupTimer.Stop();
            onTextChanged?.Invoke();
        }
        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Passing false for enableOrnot ignores value and uses 300 ms. Any value is clamped to at
        /// least 10 ms, so (5, true) gives 10 ms and (50, false) gives 300 ms.
        /// </summary>
        public void SetTimerInterval(double value, bool enableOrnot)
        {
            if (!enableOrnot) value = 300;
            disableSearch = enableOrnot;

            if (value < 10) value = 10;
            showPopupTimer.Interval = TimeSpan.FromMilliseconds(value);
        }

        /// <summary>
        /// Sets the data source that the derived boxes query (ClientsDb, ScripsDb); typing is
        /// ignored until one is set.
        /// </summary>
        public void SetOkName(object txt)
        {
            selCandidate = txt;
        }      
                
        public void ResetSearch()
        {
        
        }

        public void NotifyShowSearchBtn(bool value)
        {
            // True hides the search button and false shows it.
            dbSearchVM.SearchBtnVisible = value ? Visibility.Collapsed : Visibility.Visible;
        }

        public bool MustClosePopup()
        {
            return searchFlag;
        }

        /// <summary>
        /// True only when an item is stored and the text box is not empty.
        /// </summary>
        public bool ReselectItem()
        {
            if (searchText == null || string.IsNullOrEmpty(txtSearch.Text))
                return false;

            return true;
        }

        /// <summary>
        /// Reports no selection while a programmatic text change is settling or a debounced search
        /// is still pending.
        /// </summary>
        public bool HasValidSelection()
        {
            if (setChecked || showPopupTimer.IsEnabled)
                return false;

            return ReselectItem();
        }

        public bool ShowSrchBtn()
        {
            return dbSearchVM.EnableSearch; 
        }

        /// <summary>
        /// A null list is ignored. An empty one closes the popup and empties the rows. Otherwise
        /// the first row is highlighted.
        /// </summary>
        public void SetCandidates(List<object> collection)
        {
            if (collection == null)   
                return;

            popup.IsOpen = collection.Count > 0;
            dbSearchVM.PopupResults.ReplaceAll(collection);

            if (dbSearchVM.PopupResults.Count > 0)
                dbSearchVM.SelectedItem = dbSearchVM.PopupResults[0];
        }

        public void NotifyNoSearch(bool targetStore)
        {
            if (targetStore)
                dbSearchVM.PopupResults.Clear();
            popup.IsOpen = false;
        }

        public void SetOkAction(Action ok)
        {
            dbSearchVM.actAltA = ok;
        }

        public void SetCancelAction(Action cancel)
        {
            dbSearchVM.actAltP = cancel;
        }

        /// <summary>
        /// The flags are set before focusing and calling onItemSelected, so text changes those
        /// cause are not taken as typing. setChecked is cleared again at the end, while searchFlag
        /// waits for the delayed AllowSearchAgain.
        /// </summary>
        public void SetSelected()
        {
            if (dbSearchVM.SelectedItem == null)
                return;

            searchFlag = false;
            setChecked = true;
            searchText = dbSearchVM.SelectedItem;
            oldInstName = dbSearchVM.SelectedItem;

            txtSearch.Focus();
            onItemSelected?.Invoke();
            txtSearch.FontWeight = System.Windows.FontWeights.Bold;
           
            NotifyNoSearch(true);
            setChecked = false;
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, AllowSearchAgain);
        }
        #endregion

        #region  Private Methods       
        /// <summary>
        /// Sets the shown text from code, bold when non-empty, then closes the popup but keeps its
        /// rows. setChecked is cleared at once in autocomplete mode and otherwise later through
        /// RunOnStaThreadWhenReady.
        /// </summary>
        protected void SearchText(string text, bool enableSearch)
        {
            setChecked = true;
            dbSearchVM.TextToShow = text;
            txtSearch.FontWeight = string.IsNullOrEmpty(text) ? FontWeights.Normal : FontWeights.Bold;
            dbSearchVM.EnableSearch = enableSearch;
            
            if (disableSearch)
                setChecked = false;
            else
            {
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(350, delegate ()
                {
                    setChecked = false;
                });
            }
            NotifyNoSearch(false);
        }

        /// <summary>
        /// Same as the two-argument form, then overrides the weight: normal when disableBold is
        /// true, bold otherwise.
        /// </summary>
        protected void SearchText(string text, bool value, bool disableBold)
        {
            SearchText(text, value);
            txtSearch.FontWeight = disableBold == true ? FontWeights.Normal : FontWeights.Bold;
        }

        /// <summary>
        /// Clears the text box through the two-argument form.
        /// </summary>
        public void SearchText(bool value)
        {
            SearchText(string.Empty, value);
        }


        #endregion
        #endregion

        #region Event Handler
        /// <summary>
        /// Each edit drops the current results and selection, then restarts the timer. With a 300
        /// ms interval, typing A and then B 100 ms later fires one tick, 300 ms after B.
        /// </summary>
        private void SearchText_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (setChecked) return;
            if (selCandidate == null) return;
            dbSearchVM.PopupResults.Clear();
            searchText = null;
            itemSelected = false;
            popup.IsOpen = false;
            txtSearch.FontWeight = FontWeights.Normal;
            if (showPopupTimer.IsEnabled)
                showPopupTimer.Stop();
            showPopupTimer.Start();
        }
                       
        /// <summary>
        /// Runs the search, then tries to highlight the previously chosen item among the results.
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            if (onSearch != null)
            {
                onSearch.Invoke();
                ReadTextToInstrument();
            }
        }

        private void TxtSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // With the popup closed, arrow keys start a search unless the search button is hidden.
            // onArrowKeyPress receives true for Up, and onSearch is used when it is unset.
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                if (!popup.IsOpen)
                {
                    if (dbSearchVM.SearchBtnVisible == Visibility.Collapsed)
                        return;

                    if (onArrowKeyPress == null)
                        onSearch?.Invoke();
                    else
                        onArrowKeyPress(e.Key == Key.Up);

                    // The key is marked handled only when the earlier choice was found and focused
                    // in the grid.
                    e.Handled = ReadTextToInstrument();
                }
            }
            // Tab picks the highlighted row instead of moving focus out of the box.
            if (e.Key == Key.Tab && popup.IsOpen && dbSearchVM.PopupResults.Count > 0)
            {
                e.Handled = true;
                SetSelected();
            }
        }

        private void TxtSearch_PreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true; //Not only doesn't accept the drops, but prevents the events on the parent control to fire
            e.Effects = DragDropEffects.None;
            txtSearch.InvalidateVisual();
        }

        private void btntemp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                SetSelected();
        }

        private void btntemp_MouseDoubleClick_1(object sender, MouseButtonEventArgs e)
        {
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                SetSelected();
        }

        private void Popup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                NotifyNoSearch(true);
        }

        void TxtSearch_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtSearch.Text))
                txtSearch.SelectAll();
        }

        /// <summary>
        /// Down moves focus into the grid at its first row, and Shift+S is swallowed.
        /// </summary>
        private void dgPopup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (dbSearchVM.PopupResults.Count > 0)
                {
                    dbSearchVM.SelectedItem = dbSearchVM.PopupResults[0];
                    dgPopup.Focus();
                    tvPopup.FocusedRowHandle = dgPopup.GetRowHandleByListIndex(0);
                }
            }
            else if (e.Key == Key.Enter && popup.IsOpen)
            {
                e.Handled = true;
                SetSelected();
            }
            else if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) && e.Key == Key.S)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && popup.IsOpen)
            {
                NotifyNoSearch(true);
            }
        }

        private void DgPopup_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                e.Handled = true;
                SetSelected();
                return;
            }

            if (e.Key == Key.Escape)
            {
                NotifyNoSearch(true);
                // Focus returns to the text box only after a delay, once the popup has closed.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, delegate ()
                {
                    txtSearch.Focus();
                });
                e.Handled = true;
                return;
            }

            // Backspace sends focus back to the text box for more editing.
            if (e.Key == Key.Back)
                txtSearch.Focus();
        }
        
        private void SearchBy_Checked(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (radioButton == null) return;
            // Any caption other than Instr or Pcode selects Both.
            if (radioButton.Content.ToString() == "Instr")
                searchBy = SearchByOption.SymbolName;
            else if (radioButton.Content.ToString() == "Pcode")
                searchBy = SearchByOption.Pcode;
            else searchBy = SearchByOption.Both;
        }

        public void FocusSearchLater()
        {
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, delegate ()
            {
                txtSearch.Focus();
            });
        }

        private void AllowSearchAgain()
        {
            searchFlag = true;
        }

        public void AltFocus()
        {
            // Queued at Input priority, so focus and select-all run after pending input work and
            // not inside the current handler.
            this.Dispatcher.BeginInvoke(new Action(OnAltFocus), DispatcherPriority.Input);
        }

        private void OnAltFocus()
        {
            txtSearch.Focus();
            txtSearch.SelectAll();
        }

        /// <summary>
        /// Looks up oldInstName among the results by equality and, for a MarketWatchItem, then by
        /// symbol name. It returns false when nothing matches or when any exception occurs.
        /// </summary>
        private bool ReadTextToInstrument()
        {
            try
            {
                if (ReselectItem() && searchText != null)
                {
                    int index = dbSearchVM.PopupResults.IndexOf(oldInstName);
                    if (index < 0)
                    {
                        if (!(oldInstName is UFT_Stores.MarketWatchItem))
                            return false;

                        index = FindBySymbolName(dbSearchVM.PopupResults, oldInstName as UFT_Stores.MarketWatchItem);
                        if (index < 0)
                            return false;
                    }

                    if (index >= dbSearchVM.PopupResults.Count)
                        return false;

                    dbSearchVM.SelectedItem = dbSearchVM.PopupResults[index];
                    tvPopup.FocusedRowHandle = dgPopup.GetRowHandleByListIndex(index);
                    dgPopup.Focus();
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private int FindBySymbolName(ObservableCollection<object> items, UFT_Stores.MarketWatchItem target)
        {
            // Lists above 3000 items are not scanned and report no match. Otherwise the first row
            // with the same symbol name wins.
            if (items == null || target == null || items.Count > 3000)
                return -1;

            for (int i = 0; i < items.Count; i++)
            {
                if ((items[i] as UFT_Stores.MarketWatchItem).ScripInfo.SymbolName == target.ScripInfo.SymbolName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the grid's selected rows, or the stored selection alone when none are selected.
        /// A null SelItems gives an empty list even when a selection is stored.
        /// </summary>
        public List<object> GetSearchCandidates()
        {
            List<object> output = new List<object>();
            if (dbSearchVM.SelItems == null) return output;
            foreach (var item in dbSearchVM.SelItems)
            {
                output.Add(item);
            }

            if(output.Count == 0 && searchText != null)
                output.Add(searchText);
            return output;
        }
        #endregion

        
    }
}
