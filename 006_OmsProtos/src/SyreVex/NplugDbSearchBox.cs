using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace SyreVex
{
    /// <summary>
    /// A text box that searches the host's databases (IUFTDb) as the user types and offers the
    /// matches in a grid under it. Typing starts a search once it pauses for 300 ms; Down moves
    /// into the matches, Enter, Tab or a double-click takes the highlighted row, Escape closes
    /// them. The plug-ins' scrip and client boxes derive from it and say what to search and how a
    /// match shows.
    /// </summary>
    public class NplugDbSearchBox : UserControl
    {
        protected readonly TextEdit txtSearch = new TextEdit();
        protected readonly Button btnSearch = new Button { Content = "...", Width = 22 };
        protected readonly Popup popup = new Popup();
        protected readonly UFT_DataGrid dgPopup = new UFT_DataGrid();
        protected readonly UFT_DgTableView tvPopup = new UFT_DgTableView();

        protected IUFTDb targetDb;
        private readonly DispatcherTimer searchTimer;
        /// <summary>
        /// Set while the text is written by the box itself, so that it starts no search.
        /// </summary>
        private bool settingText;
        private object selectedItem;
        private List<object> selectedItems = new List<object>();
        private Action selectionCallback;

        public NplugDbSearchBox()
        {
            Grid root = new Grid();
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(btnSearch, 1);
            root.Children.Add(txtSearch);
            root.Children.Add(btnSearch);

            dgPopup.View = tvPopup;
            dgPopup.MaxHeight = 300;
            dgPopup.SelectionMode = MultiSelectMode.Row;
            popup.Child = dgPopup;
            popup.PlacementTarget = txtSearch;
            popup.Placement = PlacementMode.Bottom;
            popup.StaysOpen = false;
            root.Children.Add(popup);
            Content = root;

            searchTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
            searchTimer.Tick += (s, e) =>
            {
                searchTimer.Stop();
                RunSearch(txtSearch.Text);
            };

            txtSearch.TextChanged += OnSearchTextChanged;
            txtSearch.PreviewKeyDown += OnSearchKeyDown;
            txtSearch.GotKeyboardFocus += (s, e) => txtSearch.SelectAll();
            btnSearch.Click += (s, e) => RunSearch(txtSearch.Text);
            dgPopup.PreviewKeyDown += OnPopupKeyDown;
            dgPopup.MouseDoubleClick += (s, e) => TakeHighlighted();
        }

        /// <summary>
        /// The host database the box searches.
        /// </summary>
        public void SetTargetDbRef(IUFTDb db)
        {
            targetDb = db;
        }

        /// <summary>
        /// hide true hides the search button (the box then searches only as the user types).
        /// </summary>
        public void HideSearchButton(bool hide)
        {
            btnSearch.Visibility = hide ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The rows highlighted in the matches when one was last taken (one or more), or the taken
        /// item alone.
        /// </summary>
        public List<object> GetAllSelectedItem()
        {
            if (selectedItems.Count > 0)
                return new List<object>(selectedItems);
            return selectedItem != null ? new List<object> { selectedItem } : new List<object>();
        }

        /// <summary>
        /// Called after the user takes a match.
        /// </summary>
        protected void SetSelectionCallBack(Action callback)
        {
            selectionCallback = callback;
        }

        /// <summary>
        /// The match taken last, or null.
        /// </summary>
        protected object SelectedItem => selectedItem;

        /// <summary>
        /// The matches for a text, or null for none. Runs on the UI thread.
        /// </summary>
        protected virtual List<object> Search(string text)
        {
            return null;
        }

        /// <summary>
        /// The text the box shows for a taken item.
        /// </summary>
        protected virtual string GetDisplayText(object item)
        {
            return item?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Makes item the taken one and shows it; notify also calls the selection callback.
        /// </summary>
        protected void Select(object item, bool notify)
        {
            selectedItem = item;
            selectedItems = item != null ? new List<object> { item } : new List<object>();
            ShowText(GetDisplayText(item));
            ClosePopup();
            if (notify && item != null)
                selectionCallback?.Invoke();
        }

        /// <summary>
        /// Forgets the taken item and empties the box.
        /// </summary>
        protected void ClearSelection()
        {
            selectedItem = null;
            selectedItems = new List<object>();
            ShowText(string.Empty);
            ClosePopup();
        }

        protected void ShowText(string text)
        {
            settingText = true;
            try
            {
                txtSearch.Text = text ?? string.Empty;
                txtSearch.FontWeight = string.IsNullOrEmpty(text) ? FontWeights.Normal : FontWeights.Bold;
            }
            finally
            {
                settingText = false;
            }
        }

        protected void SetToolTipText(string text)
        {
            txtSearch.ToolTip = string.IsNullOrEmpty(text) ? null : text;
        }

        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            if (settingText)
                return;
            // Editing the text drops the earlier choice until a new match is taken.
            selectedItem = null;
            selectedItems = new List<object>();
            txtSearch.FontWeight = FontWeights.Normal;
            searchTimer.Stop();
            searchTimer.Start();
        }

        private void RunSearch(string text)
        {
            List<object> matches = string.IsNullOrWhiteSpace(text) ? null : Search(text.Trim());
            if (matches == null || matches.Count == 0)
            {
                ClosePopup();
                return;
            }
            dgPopup.ItemsSource = matches;
            dgPopup.SelectedItem = matches[0];
            popup.IsOpen = true;
        }

        private void ClosePopup()
        {
            searchTimer.Stop();
            popup.IsOpen = false;
        }

        private void TakeHighlighted()
        {
            object item = dgPopup.SelectedItem;
            if (item == null)
                return;
            List<object> highlighted = dgPopup.SelectedItems?.Cast<object>().ToList() ?? new List<object>();
            Select(item, false);
            if (highlighted.Count > 0)
                selectedItems = highlighted;
            selectionCallback?.Invoke();
            txtSearch.Focus();
        }

        private void OnSearchKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down && popup.IsOpen)
            {
                dgPopup.Focus();
                e.Handled = true;
            }
            else if ((e.Key == Key.Enter || e.Key == Key.Tab) && popup.IsOpen && dgPopup.SelectedItem != null)
            {
                TakeHighlighted();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && popup.IsOpen)
            {
                ClosePopup();
                e.Handled = true;
            }
        }

        private void OnPopupKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                TakeHighlighted();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                ClosePopup();
                txtSearch.Focus();
                e.Handled = true;
            }
            else if (e.Key == Key.Back)
            {
                txtSearch.Focus();
            }
        }
    }
}
