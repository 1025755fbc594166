using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.Ribbon;

namespace SyreVex
{
    /// <summary>
    /// The terminal's main and log-in windows.
    /// </summary>
    public class UFT_Window : Window
    {
        /// <summary>
        /// See WindowBase.SaveWindowPoints.
        /// </summary>
        public static void SaveWindowPoints(string key, double top, double left)
        {
            WindowBase.SaveWindowPoints(key, top, left);
        }

        /// <summary>
        /// See WindowBase.RestoreWindowLocation.
        /// </summary>
        public static void RestoreWindowLocation(Window window, string key)
        {
            WindowBase.RestoreWindowLocation(window, key);
        }
    }

    /// <summary>
    /// The pages of the log-in window.
    /// </summary>
    public class UFT_Page : Page
    {
    }

    /// <summary>
    /// The frame the log-in window shows its pages in.
    /// </summary>
    public class UFT_Frame : Frame
    {
    }

    /// <summary>
    /// A book shown as a document tab inside a book window.
    /// </summary>
    public class UFT_DocumentPanel : DocumentPanel
    {
    }

    public class UFT_DockLayoutManager : DockLayoutManager
    {
    }

    public class UFT_LayoutGroup : LayoutGroup
    {
    }

    public class UFT_DocumentGroup : DocumentGroup
    {
    }

    /// <summary>
    /// The table view of the books' grids. Typing into the grid jumps to the first row whose
    /// value in the current column starts with what was typed; when none does,
    /// OnIncSearchFail is called (the window then hands the typing to its own search box).
    /// </summary>
    public class UFT_DgTableView : TableView
    {
        private Action onClearFilter;
        private string incSearchText = string.Empty;
        private DateTime lastIncSearchKey = DateTime.MinValue;

        public UFT_DgTableView()
        {
            PreviewTextInput += UFT_DgTableView_PreviewTextInput;
        }

        // Appearance settings that XAML sets (the shortcut editor's grid).
        public static readonly DependencyProperty GroupRowStyleProperty =
            DependencyProperty.Register(nameof(GroupRowStyle), typeof(Style), typeof(UFT_DgTableView));
        public static readonly DependencyProperty FooterPanelStyleProperty =
            DependencyProperty.Register(nameof(FooterPanelStyle), typeof(Style), typeof(UFT_DgTableView));
        public static readonly DependencyProperty FixedLineColorProperty =
            DependencyProperty.Register(nameof(FixedLineColor), typeof(System.Windows.Media.Brush), typeof(UFT_DgTableView));
        public static readonly DependencyProperty ColumnExpandHighlightCellMouseLeftButtonDownProperty =
            DependencyProperty.Register(nameof(ColumnExpandHighlightCellMouseLeftButtonDown), typeof(bool), typeof(UFT_DgTableView));
        public static readonly DependencyProperty AllowColumnExpandHighlightColumnHeaderProperty =
            DependencyProperty.Register(nameof(AllowColumnExpandHighlightColumnHeader), typeof(bool), typeof(UFT_DgTableView));

        public Style GroupRowStyle { get => (Style)GetValue(GroupRowStyleProperty); set => SetValue(GroupRowStyleProperty, value); }
        public Style FooterPanelStyle { get => (Style)GetValue(FooterPanelStyleProperty); set => SetValue(FooterPanelStyleProperty, value); }
        public System.Windows.Media.Brush FixedLineColor { get => (System.Windows.Media.Brush)GetValue(FixedLineColorProperty); set => SetValue(FixedLineColorProperty, value); }
        public bool ColumnExpandHighlightCellMouseLeftButtonDown { get => (bool)GetValue(ColumnExpandHighlightCellMouseLeftButtonDownProperty); set => SetValue(ColumnExpandHighlightCellMouseLeftButtonDownProperty, value); }
        public bool AllowColumnExpandHighlightColumnHeader { get => (bool)GetValue(AllowColumnExpandHighlightColumnHeaderProperty); set => SetValue(AllowColumnExpandHighlightColumnHeaderProperty, value); }

        /// <summary>
        /// Called when the typed text matches no row.
        /// </summary>
        public Action OnIncSearchFail { get; set; }

        /// <summary>
        /// Called after ClearFiltersBtnClick has cleared the filters.
        /// </summary>
        public void SetOnClearFilterCallBack(Action callback)
        {
            onClearFilter = callback;
        }

        /// <summary>
        /// Clears the grid's filter and every column's auto filter value.
        /// </summary>
        public void ClearFiltersBtnClick(object sender, RoutedEventArgs e)
        {
            DataControlBase grid = DataControl;
            if (grid != null)
            {
                grid.FilterString = string.Empty;
                if (grid is GridControl gridControl)
                {
                    foreach (GridColumn column in gridControl.Columns)
                        column.AutoFilterValue = null;
                }
            }
            onClearFilter?.Invoke();
        }

        private void UFT_DgTableView_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            GridControl grid = Grid;
            string field = CurrentColumn?.FieldName;
            if (grid == null || string.IsNullOrEmpty(e.Text) || string.IsNullOrEmpty(field))
                return;
            // Keys typed within a second of each other extend the text; a pause starts anew.
            DateTime now = DateTime.Now;
            incSearchText = (now - lastIncSearchKey).TotalSeconds < 1 ? incSearchText + e.Text : e.Text;
            lastIncSearchKey = now;
            System.Collections.IList rows = grid.VisibleItems;
            for (int i = 0; i < rows.Count; i++)
            {
                string value = PropertyAccessorService.GetValue(rows[i], field)?.ToString();
                if (value != null && value.StartsWith(incSearchText, StringComparison.OrdinalIgnoreCase))
                {
                    FocusedRowHandle = grid.GetRowHandleByListIndex(i);
                    e.Handled = true;
                    return;
                }
            }
            incSearchText = string.Empty;
            OnIncSearchFail?.Invoke();
        }
    }

    public class UFT_DgCardView : CardView
    {
    }

    public class UFT_DgColumn : GridColumn
    {
    }

    public class UFT_DgDColumn : GridColumn
    {
    }

    public class UFT_DgTextColumn : GridColumn
    {
    }

    public class UFT_TgListView : TreeListView
    {
        /// <summary>
        /// Leaves no row of the tree selected.
        /// </summary>
        public void ClearSelection()
        {
            if (DataControl == null)
                return;
            DataControl.SelectedItems?.Clear();
            DataControl.SelectedItem = null;
        }

        /// <summary>
        /// Selects and focuses the first visible row, if there is one.
        /// </summary>
        public void SelectFirstRow()
        {
            if (DataControl == null || DataControl.VisibleRowCount == 0)
                return;
            DataControl.SelectedItem = DataControl.VisibleItems[0];
            DataControl.CurrentItem = DataControl.VisibleItems[0];
            FocusedRowHandle = DataControl.GetRowHandleByVisibleIndex(0);
        }
    }

    public class UFT_TgColumn : TreeListColumn
    {
    }

    public class UFT_Button : Button
    {
    }

    public class UFT_TextBox : TextEdit
    {
    }

    public class UFT_PasswordBox : PasswordBoxEdit
    {
    }

    /// <summary>
    /// The main window's ribbon; plug-in buttons are added to its pages at log-in.
    /// </summary>
    public class UFT_Ribbon : RibbonControl
    {
        /// <summary>
        /// Saves which pages are shown, by caption, in an XML file at path.
        /// </summary>
        public void SaveLayout(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            try
            {
                XElement root = new XElement("Ribbon",
                    Items.Select(p => new XElement("Page",
                        new XAttribute("Caption", p.Caption?.ToString() ?? string.Empty),
                        new XAttribute("IsVisible", p.IsVisible))));
                string folder = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                root.Save(path);
            }
            catch (Exception ex)
            {
                NorenControlsStore.UFT_Actions?.NPlugShow_DebugMessage(ex);
            }
        }

        /// <summary>
        /// Shows and hides the pages as SaveLayout saved them; pages the file does not name keep
        /// their state, and a missing file changes nothing.
        /// </summary>
        public void RestoreLayout(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return;
            try
            {
                XElement root = XElement.Load(path);
                foreach (XElement page in root.Elements("Page"))
                {
                    string caption = (string)page.Attribute("Caption");
                    RibbonPage target = Items.FirstOrDefault(p => (p.Caption?.ToString() ?? string.Empty) == caption);
                    if (target != null && bool.TryParse((string)page.Attribute("IsVisible"), out bool visible))
                        target.IsVisible = visible;
                }
            }
            catch (Exception ex)
            {
                NorenControlsStore.UFT_Actions?.NPlugShow_DebugMessage(ex);
            }
        }
    }

    public class UFT_RibbonPage : RibbonPage
    {
    }

    public class UFT_RibbonPageGroup : RibbonPageGroup
    {
    }

    public class UFT_PopupMenu : PopupMenu
    {
    }

    /// <summary>
    /// The status bar of a book window; it shows what the window's view model offers (its items
    /// bind to the host's DataContext).
    /// </summary>
    public class UFT_StsBar : StatusBar
    {
        /// <summary>
        /// The id the host keeps the bar's settings under.
        /// </summary>
        public string UniqueStsBarId { get; set; }

        /// <summary>
        /// Binds the bar to the window or panel it sits in.
        /// </summary>
        public void SetHostComponent(FrameworkElement host)
        {
            if (host == null)
                return;
            SetBinding(DataContextProperty, new System.Windows.Data.Binding(nameof(DataContext)) { Source = host });
        }
    }

    public class UFT_TabControl : DevExpress.Xpf.Core.DXTabControl
    {
    }

    public class UFT_TabItem : DevExpress.Xpf.Core.DXTabItem
    {
    }

    /// <summary>
    /// A key gesture bound to a command on a book window (DevExpress KeyToCommand).
    /// </summary>
    public class NorenKTC : KeyToCommand
    {
    }

    /// <summary>
    /// A price or quantity box of the plug-in order windows.
    /// </summary>
    public class NPEditBox : TextEdit
    {
    }
}
