// Stand-in for DevExpress: DevExpress.Xpf.Grid types (grid and tree-list controls, their views and columns,
// event arguments) as the program uses them, on WPF's Control.
using System.Collections;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
    /// <summary>Common base of GridControl and TreeListControl: a data source, its columns and the view that shows them.</summary>
    public abstract class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(DataControlBase));
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(DataControlBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register(nameof(CurrentItem), typeof(object), typeof(DataControlBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(DataControlBase));
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register(nameof(View), typeof(DataViewBase), typeof(DataControlBase),
                new PropertyMetadata(null, (d, e) => { if (e.NewValue is DataViewBase view) view.owner = (DataControlBase)d; }));
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyProperty.Register(nameof(AutoGenerateColumns), typeof(AutoGenerateColumnsMode), typeof(DataControlBase),
                new PropertyMetadata(AutoGenerateColumnsMode.None));
        public static readonly DependencyProperty EnableSmartColumnsGenerationProperty =
            DependencyProperty.Register(nameof(EnableSmartColumnsGeneration), typeof(bool), typeof(DataControlBase));
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(nameof(SelectionMode), typeof(MultiSelectMode), typeof(DataControlBase),
                new PropertyMetadata(MultiSelectMode.None));

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public DataViewBase View { get => (DataViewBase)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
        public AutoGenerateColumnsMode AutoGenerateColumns { get => (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }
        public bool EnableSmartColumnsGeneration { get => (bool)GetValue(EnableSmartColumnsGenerationProperty); set => SetValue(EnableSmartColumnsGenerationProperty, value); }
        public MultiSelectMode SelectionMode { get => (MultiSelectMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }

        public static readonly DependencyProperty FilterStringProperty =
            DependencyProperty.Register(nameof(FilterString), typeof(string), typeof(DataControlBase));
        public static readonly DependencyProperty CurrentColumnProperty =
            DependencyProperty.Register(nameof(CurrentColumn), typeof(ColumnBase), typeof(DataControlBase));

        private int dataUpdateLevel;

        /// <summary>Unbound, the selected rows are a list of the grid's own, as in the real grid.</summary>
        protected DataControlBase()
        {
            SetCurrentValue(SelectedItemsProperty, new ObservableCollection<object>());
        }

        /// <summary>The filter on the rows, as a criteria string; empty shows all rows.</summary>
        public string FilterString { get => (string)GetValue(FilterStringProperty); set => SetValue(FilterStringProperty, value); }
        public ColumnBase CurrentColumn { get => (ColumnBase)GetValue(CurrentColumnProperty); set => SetValue(CurrentColumnProperty, value); }

        /// <summary>The rows of the data source in their shown order.</summary>
        public IList VisibleItems => ItemsSource is IEnumerable e ? e.Cast<object>().ToList() : new List<object>();

        /// <summary>
        /// VisibleItems in this stub is the ItemsSource in source order: FilterString, column
        /// filters, sorting and grouping are ignored, whereas DevExpress returns the filtered and
        /// sorted rows. It copies the source on each read, so VisibleRowCount and GetRow enumerate
        /// the whole source each time.
        /// </summary>
        public int VisibleRowCount => VisibleItems.Count;

        public DataController DataController => new DataController(this);

        /// <summary>
        /// BeginDataUpdate and EndDataUpdate only count nesting here; nothing is deferred, unlike
        /// DevExpress, which holds back updates until the last EndDataUpdate.
        /// </summary>
        public void BeginDataUpdate() => dataUpdateLevel++;

        public void EndDataUpdate()
        {
            if (dataUpdateLevel > 0) dataUpdateLevel--;
        }

        /// <summary>
        /// Row handles here equal list and visible indices; in DevExpress they are separate numbers
        /// that must be mapped.
        /// </summary>
        public int GetRowHandleByListIndex(int listIndex) => listIndex;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < VisibleRowCount ? VisibleItems[rowHandle] : null;

        public void SelectAll()
        {
            if (SelectedItems == null) return;
            SelectedItems.Clear();
            foreach (object item in VisibleItems) SelectedItems.Add(item);
        }

        /// <summary>
        /// Every GridRowInfo built here has RowHandle 0, whatever row it holds; DevExpress gives
        /// each row its own handle.
        /// </summary>
        public IList<GridRowInfo> GetSelectedRows()
        {
            var rows = new List<GridRowInfo>();
            if (SelectedItems != null && SelectedItems.Count > 0)
                foreach (object item in SelectedItems) rows.Add(new GridRowInfo(item));
            else if (SelectedItem != null)
                rows.Add(new GridRowInfo(SelectedItem));
            return rows;
        }

        /// <summary>Saves the layout of the columns (order, width, visibility) to an XML file.</summary>
        public void SaveLayoutToXml(string path)
        {
            // The file holds only this stub's column list, written by GridLayout; DevExpress
            // layout files carry much more, so a file written by one cannot be restored by the
            // other.
            using (var stream = File.Create(path)) SaveLayoutToStream(stream);
        }

        public void RestoreLayoutFromXml(string path)
        {
            if (!File.Exists(path)) return;
            using (var stream = File.OpenRead(path)) RestoreLayoutFromStream(stream);
        }

        public void SaveLayoutToStream(Stream stream) => GridLayout.Save(GetColumns(), stream);

        public void RestoreLayoutFromStream(Stream stream) => GridLayout.Restore(GetColumns(), stream);

        /// <summary>
        /// Only clears AutoFilterValue; since VisibleItems ignores filters, the shown rows do not
        /// change in this stub.
        /// </summary>
        public void ClearColumnFilter(string fieldName)
        {
            foreach (ColumnBase column in GetColumns())
                if (column.FieldName == fieldName) column.AutoFilterValue = null;
        }

        protected abstract IEnumerable<ColumnBase> GetColumns();

        public static readonly DependencyProperty AllowLiveDataShapingProperty =
            DependencyProperty.Register(nameof(AllowLiveDataShaping), typeof(bool), typeof(DataControlBase));

        /// <summary>Whether rows are re-sorted and re-filtered as their values change.</summary>
        public bool AllowLiveDataShaping { get => (bool)GetValue(AllowLiveDataShapingProperty); set => SetValue(AllowLiveDataShapingProperty, value); }

        /// <summary>Removes the sorting of every column.</summary>
        public void ClearSorting()
        {
            foreach (ColumnBase column in GetColumns())
            {
                column.SortOrder = DevExpress.Data.ColumnSortOrder.None;
                column.SortIndex = -1;
            }
        }

        /// <summary>
        /// None of these events is raised in this stub; DevExpress raises them on copy, paste,
        /// current-item, selection, filter and sort changes.
        /// </summary>
        public event CopyingToClipboardEventHandler CopyingToClipboard;
        public event PastingFromClipboardEventHandler PastingFromClipboard;
        public event CurrentItemChangedEventHandler CurrentItemChanged;
        public event SelectedItemChangedEventHandler SelectedItemChanged;
        public event RoutedEventHandler FilterChanged;
        public event RoutedEventHandler StartSorting;
    }

    [System.Windows.Markup.ContentProperty(nameof(Columns))]
    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty DetailDescriptorProperty =
            DependencyProperty.Register(nameof(DetailDescriptor), typeof(DetailDescriptorBase), typeof(GridControl));

        public GridControl()
        {
            Columns = new GridColumnCollection();
        }

        public GridColumnCollection Columns { get; }

        protected override IEnumerable<ColumnBase> GetColumns() => Columns;

        private readonly HashSet<int> expandedMasterRows = new HashSet<int>();

        /// <summary>
        /// Master rows here only have their handles recorded; no detail is shown.
        /// </summary>
        public void ExpandMasterRow(int rowHandle) => SetMasterRowExpanded(rowHandle, true);

        public bool IsMasterRowExpanded(int rowHandle) => expandedMasterRows.Contains(rowHandle);

        public void SetMasterRowExpanded(int rowHandle, bool expand)
        {
            if (expand) expandedMasterRows.Add(rowHandle);
            else expandedMasterRows.Remove(rowHandle);
        }

        /// <summary>The detail data control of a master row, or null when the grid shows no details.</summary>
        public DataControlBase GetDetail(int rowHandle) => (DetailDescriptor as DataControlDetailDescriptor)?.DataControl;

        /// <summary>
        /// GetDetail ignores its row handle and returns the one detail control of this descriptor,
        /// whether or not the row is expanded; DevExpress gives a separate detail for each master
        /// row.
        /// </summary>
        public DetailDescriptorBase DetailDescriptor { get => (DetailDescriptorBase)GetValue(DetailDescriptorProperty); set => SetValue(DetailDescriptorProperty, value); }

        /// <summary>The sorted columns, first sort first.</summary>
        public IList<GridSortInfo> SortInfo => Columns.Where(c => c.SortOrder != DevExpress.Data.ColumnSortOrder.None)
            .OrderBy(c => c.SortIndex).Select(c => new GridSortInfo(c.FieldName, c.SortOrder)).ToList();

        /// <summary>
        /// Never raised here, since no sorting is done. SortInfo above is a fresh read-only list on
        /// each read, so adding to it sorts nothing, unlike the editable SortInfo collection of
        /// DevExpress.
        /// </summary>
        public event CustomColumnSortEventHandler CustomColumnSort;
    }

    [System.Windows.Markup.ContentProperty(nameof(Columns))]
    public class TreeListControl : DataControlBase
    {
        public TreeListControl()
        {
            Columns = new TreeListColumnCollection();
        }

        public TreeListColumnCollection Columns { get; }

        protected override IEnumerable<ColumnBase> GetColumns() => Columns;
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        /// <summary>The column of the given field, or null.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public class TreeListColumnCollection : ObservableCollection<TreeListColumn>
    {
        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    /// <summary>Reads the rows of a data control in their shown order.</summary>
    public class DataController
    {
        private readonly DataControlBase owner;

        public DataController(DataControlBase owner)
        {
            this.owner = owner;
        }

        public IList GetAllFilteredAndSortedRows() => owner.VisibleItems;
    }

    /// <summary>One sorted column: its field and direction.</summary>
    public class GridSortInfo
    {
        public GridSortInfo(string fieldName, DevExpress.Data.ColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; }
    }

    /// <summary>One selected row: its handle and its data object.</summary>
    public class GridRowInfo
    {
        public GridRowInfo(object row) : this(row, 0) { }

        public GridRowInfo(object row, int rowHandle)
        {
            Row = row;
            RowHandle = rowHandle;
        }

        public object Row { get; }
        public int RowHandle { get; }
    }

    /// <summary>Writes and reads the column layout (field, visible index, width, visibility) as XML.</summary>
    internal static class GridLayout
    {
        public static void Save(IEnumerable<ColumnBase> columns, Stream stream)
        {
            var root = new System.Xml.Linq.XElement("Layout");
            foreach (ColumnBase c in columns)
            {
                root.Add(new System.Xml.Linq.XElement("Column",
                    new System.Xml.Linq.XAttribute("FieldName", c.FieldName ?? string.Empty),
                    new System.Xml.Linq.XAttribute("VisibleIndex", c.VisibleIndex),
                    new System.Xml.Linq.XAttribute("Width", c.Width.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    new System.Xml.Linq.XAttribute("Visible", c.Visible)));
            }
            root.Save(stream);
        }

        public static void Restore(IEnumerable<ColumnBase> columns, Stream stream)
        {
            System.Xml.Linq.XElement root;
            try { root = System.Xml.Linq.XElement.Load(stream); }
            catch (System.Xml.XmlException) { return; }
            var byField = columns.Where(c => c.FieldName != null).GroupBy(c => c.FieldName).ToDictionary(g => g.Key, g => g.First());
            foreach (var e in root.Elements("Column"))
            {
                if (!byField.TryGetValue((string)e.Attribute("FieldName") ?? string.Empty, out ColumnBase c)) continue;
                if (int.TryParse((string)e.Attribute("VisibleIndex"), out int index)) c.VisibleIndex = index;
                if (double.TryParse((string)e.Attribute("Width"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double width)) c.Width = width;
                if (bool.TryParse((string)e.Attribute("Visible"), out bool visible)) c.Visible = visible;
            }
        }
    }

    public abstract class DetailDescriptorBase : FrameworkContentElement
    {
    }

    /// <summary>Shows a nested data control under each master row.</summary>
    [System.Windows.Markup.ContentProperty(nameof(DataControl))]
    public class DataControlDetailDescriptor : DetailDescriptorBase
    {
        public static readonly DependencyProperty DataControlProperty =
            DependencyProperty.Register(nameof(DataControl), typeof(DataControlBase), typeof(DataControlDetailDescriptor));

        public DataControlBase DataControl { get => (DataControlBase)GetValue(DataControlProperty); set => SetValue(DataControlProperty, value); }
    }

    /// <summary>Common base of the views: how the rows of a data control are laid out.</summary>
    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty AllowEditingProperty =
            DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));
        public static readonly DependencyProperty NavigationStyleProperty =
            DependencyProperty.Register(nameof(NavigationStyle), typeof(GridViewNavigationStyle), typeof(DataViewBase),
                new PropertyMetadata(GridViewNavigationStyle.Row));
        public static readonly DependencyProperty SearchPanelNullTextProperty =
            DependencyProperty.Register(nameof(SearchPanelNullText), typeof(string), typeof(DataViewBase));

        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public GridViewNavigationStyle NavigationStyle { get => (GridViewNavigationStyle)GetValue(NavigationStyleProperty); set => SetValue(NavigationStyleProperty, value); }
        public string SearchPanelNullText { get => (string)GetValue(SearchPanelNullTextProperty); set => SetValue(SearchPanelNullTextProperty, value); }

        public static readonly DependencyProperty FocusedRowHandleProperty =
            DependencyProperty.Register(nameof(FocusedRowHandle), typeof(int), typeof(DataViewBase),
                new FrameworkPropertyMetadata(InvalidRowHandle, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty AllowSortingProperty =
            DependencyProperty.Register(nameof(AllowSorting), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowMoveColumnToDropAreaProperty =
            DependencyProperty.Register(nameof(AllowMoveColumnToDropArea), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue;

        public int FocusedRowHandle { get => (int)GetValue(FocusedRowHandleProperty); set => SetValue(FocusedRowHandleProperty, value); }
        public bool AllowSorting { get => (bool)GetValue(AllowSortingProperty); set => SetValue(AllowSortingProperty, value); }
        public bool AllowMoveColumnToDropArea { get => (bool)GetValue(AllowMoveColumnToDropAreaProperty); set => SetValue(AllowMoveColumnToDropAreaProperty, value); }

        /// <summary>Whether this view has the keyboard focus.</summary>
        public bool IsFocusedView => IsKeyboardFocusWithin;

        /// <summary>The data control that shows this view.</summary>
        public DataControlBase DataControl => owner ?? Parent as DataControlBase ?? TemplatedParent as DataControlBase;

        /// <summary>The data control whose View this is.</summary>
        internal DataControlBase owner;

        /// <summary>The grid that shows this view.</summary>
        public GridControl Grid => DataControl as GridControl;

        /// <summary>The column of the focused cell.</summary>
        public ColumnBase CurrentColumn { get => DataControl?.CurrentColumn; set { if (DataControl != null) DataControl.CurrentColumn = value; } }

        /// <summary>
        /// This stub has no cell editors, so CloseEditor does nothing, and RefreshRow redraws the
        /// whole view, not one row.
        /// </summary>
        public void CloseEditor() { }

        /// <summary>Redraws one row from its data.</summary>
        public void RefreshRow(int rowHandle) => InvalidateVisual();

        public void SelectAll() => DataControl?.SelectAll();

        public IList<GridRowInfo> GetSelectedRows() => DataControl?.GetSelectedRows() ?? new List<GridRowInfo>();

        /// <summary>Copies the selected rows to the clipboard: one line per row, the values of the grid's
        /// columns separated by tabs.</summary>
        public void CopyToClipboard()
        {
            var lines = new List<string>();
            foreach (GridRowInfo info in GetSelectedRows())
            {
                if (info.Row == null) continue;
                var cells = new List<string>();
                // Every column of the grid is copied, hidden ones included, in collection order,
                // with values read by reflection from FieldName. A column's Binding is ignored,
                // and columns without a readable property give empty cells. DevExpress copies the
                // displayed text of the visible columns.
                foreach (GridColumn column in Grid?.Columns ?? (IEnumerable)new List<GridColumn>())
                {
                    object value = string.IsNullOrEmpty(column.FieldName) ? null : info.Row.GetType().GetProperty(column.FieldName)?.GetValue(info.Row);
                    cells.Add(value?.ToString() ?? string.Empty);
                }
                lines.Add(string.Join("\t", cells));
            }
            if (lines.Count > 0)
                Clipboard.SetText(string.Join(System.Environment.NewLine, lines));
        }

        /// <summary>Opens the expression editor of an unbound column (the stand-in has no editor to show).</summary>
        public void ShowUnboundExpressionEditor(ColumnBase column) { }

        /// <summary>The search box of the view's search panel; null until the panel is first shown.</summary>
        public Control SearchControl { get; private set; }

        public void ShowSearchPanel(bool moveFocus)
        {
            // The search box made here is not added to the view's visual tree, so showing and
            // focusing it has no visible effect, unlike the search panel DevExpress shows.
            SearchControl ??= new TextBox();
            SearchControl.Visibility = Visibility.Visible;
            if (moveFocus)
                SearchControl.Focus();
        }

        public void HideSearchPanel()
        {
            if (SearchControl != null)
                SearchControl.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// These view events are never raised in this stub, and FocusedRowHandle only changes when
        /// code sets it.
        /// </summary>
        public event RowDoubleClickEventHandler RowDoubleClick;
        public event GridMenuEventHandler ShowGridMenu;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
    }

    public abstract class GridViewBase : DataViewBase
    {
        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register(nameof(ShowGroupPanel), typeof(bool), typeof(GridViewBase), new PropertyMetadata(true));
        public static readonly DependencyProperty EnableImmediatePostingProperty =
            DependencyProperty.Register(nameof(EnableImmediatePosting), typeof(bool), typeof(GridViewBase));

        public bool ShowGroupPanel { get => (bool)GetValue(ShowGroupPanelProperty); set => SetValue(ShowGroupPanelProperty, value); }
        public bool EnableImmediatePosting { get => (bool)GetValue(EnableImmediatePostingProperty); set => SetValue(EnableImmediatePostingProperty, value); }

        /// <summary>The grid's visible columns in their display order.</summary>
        public IList<GridColumn> VisibleColumns =>
            (Grid?.Columns ?? Enumerable.Empty<GridColumn>()).Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();

        /// <summary>
        /// CellValueChanged and CellValueChanging are never raised here. VisibleColumns above sorts
        /// by VisibleIndex, which is -1 unless set, so unset columns come first in collection
        /// order.
        /// </summary>
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
    }

    public class TableView : GridViewBase
    {
        public static readonly DependencyProperty AutoWidthProperty =
            DependencyProperty.Register(nameof(AutoWidth), typeof(bool), typeof(TableView));
        public static readonly DependencyProperty ShowAutoFilterRowProperty =
            DependencyProperty.Register(nameof(ShowAutoFilterRow), typeof(bool), typeof(TableView));
        public static readonly DependencyProperty TotalSummaryPositionProperty =
            DependencyProperty.Register(nameof(TotalSummaryPosition), typeof(TotalSummaryPosition), typeof(TableView));
        public static readonly DependencyProperty IndicatorWidthProperty =
            DependencyProperty.Register(nameof(IndicatorWidth), typeof(double), typeof(TableView), new PropertyMetadata(17d));
        public static readonly DependencyProperty FixedLineWidthProperty =
            DependencyProperty.Register(nameof(FixedLineWidth), typeof(double), typeof(TableView), new PropertyMetadata(2d));
        public static readonly DependencyProperty RowStyleProperty =
            DependencyProperty.Register(nameof(RowStyle), typeof(Style), typeof(TableView));
        public static readonly DependencyProperty ShowColumnHeadersProperty =
            DependencyProperty.Register(nameof(ShowColumnHeaders), typeof(bool), typeof(TableView), new PropertyMetadata(true));

        public bool AutoWidth { get => (bool)GetValue(AutoWidthProperty); set => SetValue(AutoWidthProperty, value); }
        public bool ShowAutoFilterRow { get => (bool)GetValue(ShowAutoFilterRowProperty); set => SetValue(ShowAutoFilterRowProperty, value); }
        public TotalSummaryPosition TotalSummaryPosition { get => (TotalSummaryPosition)GetValue(TotalSummaryPositionProperty); set => SetValue(TotalSummaryPositionProperty, value); }
        public double IndicatorWidth { get => (double)GetValue(IndicatorWidthProperty); set => SetValue(IndicatorWidthProperty, value); }
        public double FixedLineWidth { get => (double)GetValue(FixedLineWidthProperty); set => SetValue(FixedLineWidthProperty, value); }
        public Style RowStyle { get => (Style)GetValue(RowStyleProperty); set => SetValue(RowStyleProperty, value); }
        public bool ShowColumnHeaders { get => (bool)GetValue(ShowColumnHeadersProperty); set => SetValue(ShowColumnHeadersProperty, value); }

        /// <summary>What lies under the given element of the view.</summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject d) => new TableViewHitInfo(this, d);

        /// <summary>
        /// Does nothing in this stub; DevExpress resizes the columns to their content.
        /// </summary>
        public void BestFitColumns() { }

        public TableTextSearchEngine GetTextSearchEngine() => new TableTextSearchEngine(this);
    }

    /// <summary>Where a point of a table view lies: which column and which kind of element.</summary>
    public class TableViewHitInfo
    {
        internal TableViewHitInfo(TableView view, DependencyObject d)
        {
            // Hit testing here looks only at the element's DataContext: a ColumnBase there counts
            // as a row cell and any other element as the data area. RowHandle is always
            // InvalidRowHandle, unlike DevExpress, which finds the row.
            Column = (d as FrameworkElement)?.DataContext as ColumnBase;
            HitTest = Column != null ? TableViewHitTest.RowCell : d != null ? TableViewHitTest.DataArea : TableViewHitTest.None;
        }

        public ColumnBase Column { get; }
        public TableViewHitTest HitTest { get; }
        public int RowHandle { get; } = DataViewBase.InvalidRowHandle;
        public bool InRowCell => HitTest == TableViewHitTest.RowCell;
    }

    public enum TableViewHitTest
    {
        None,
        DataArea,
        ColumnHeaderPanel,
        ColumnHeader,
        Row,
        RowCell,
        Cell,
        RowIndicator,
        IndicatorCell
    }

    /// <summary>The incremental search of a table view: which row matched.</summary>
    public class TableTextSearchEngine
    {
        /// <summary>
        /// The view is ignored and no search runs; MatchedItemIndex stays null until code sets it.
        /// </summary>
        internal TableTextSearchEngine(TableView view) { }

        public MatchedItemIndex MatchedItemIndex { get; set; }
    }

    public class MatchedItemIndex
    {
        public MatchedItemIndex(int rowIndex)
        {
            RowIndex = rowIndex;
        }

        public int RowIndex { get; }
    }

    public class CardView : GridViewBase
    {
    }

    public class TreeListView : DataViewBase
    {
        /// <summary>
        /// Expanding and checking nodes do nothing in this stub, and NodeCheckStateChanged is never
        /// raised.
        /// </summary>
        public void ExpandAllNodes() { }

        public void CollapseAllNodes() { }

        public void CheckAllNodes() { }

        public void UncheckAllNodes() { }

        public event TreeListNodeEventHandler NodeCheckStateChanged;
    }

    /// <summary>The row data of a tree-list node as an image selector sees it.</summary>
    public class TreeListRowData
    {
        public TreeListRowData(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }

    /// <summary>Picks the image shown beside a tree-list node.</summary>
    public abstract class TreeListNodeImageSelector
    {
        public abstract ImageSource Select(TreeListRowData rowData);
    }

    /// <summary>The data of one grid cell that a cell template selector is given.</summary>
    public class EditGridCellData
    {
        public object RowData { get; set; }
    }

    /// <summary>Common base of the columns: header, width and visibility.</summary>
    public abstract class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(BaseColumn));
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register(nameof(Width), typeof(GridColumnWidth), typeof(BaseColumn), new PropertyMetadata(new GridColumnWidth(double.NaN)));
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register(nameof(Visible), typeof(bool), typeof(BaseColumn), new PropertyMetadata(true));
        public static readonly DependencyProperty VisibleIndexProperty =
            DependencyProperty.Register(nameof(VisibleIndex), typeof(int), typeof(BaseColumn), new PropertyMetadata(-1));

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public GridColumnWidth Width { get => (GridColumnWidth)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
        /// <summary>
        /// ActualVisibleIndex below just repeats VisibleIndex, which is -1 unless set; in
        /// DevExpress it is the column's computed place.
        /// </summary>
        public int VisibleIndex { get => (int)GetValue(VisibleIndexProperty); set => SetValue(VisibleIndexProperty, value); }

        /// <summary>The place of the column among the shown columns.</summary>
        public int ActualVisibleIndex => VisibleIndex;
    }

    /// <summary>Common base of the data columns: which field of a row a column shows, how it is sorted and filtered.</summary>
    public abstract class ColumnBase : BaseColumn
    {
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(ColumnBase));
        public static readonly DependencyProperty CellTemplateProperty =
            DependencyProperty.Register(nameof(CellTemplate), typeof(DataTemplate), typeof(ColumnBase));
        public static readonly DependencyProperty SortModeProperty =
            DependencyProperty.Register(nameof(SortMode), typeof(DevExpress.Data.ColumnSortMode), typeof(ColumnBase));
        public static readonly DependencyProperty ShowInColumnChooserProperty =
            DependencyProperty.Register(nameof(ShowInColumnChooser), typeof(bool), typeof(ColumnBase), new PropertyMetadata(true));
        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register(nameof(ReadOnly), typeof(bool), typeof(ColumnBase));
        public static readonly DependencyProperty BestFitModeProperty =
            DependencyProperty.Register(nameof(BestFitMode), typeof(DevExpress.Xpf.Core.BestFitMode), typeof(ColumnBase));
        public static readonly DependencyProperty UnboundTypeProperty =
            DependencyProperty.Register(nameof(UnboundType), typeof(DevExpress.Data.UnboundColumnType), typeof(ColumnBase));
        public static readonly DependencyProperty AllowUnboundExpressionEditorProperty =
            DependencyProperty.Register(nameof(AllowUnboundExpressionEditor), typeof(bool), typeof(ColumnBase));
        public static readonly DependencyProperty AutoFilterValueProperty =
            DependencyProperty.Register(nameof(AutoFilterValue), typeof(object), typeof(ColumnBase));
        public static readonly DependencyProperty SortOrderProperty =
            DependencyProperty.Register(nameof(SortOrder), typeof(DevExpress.Data.ColumnSortOrder), typeof(ColumnBase));
        public static readonly DependencyProperty SortIndexProperty =
            DependencyProperty.Register(nameof(SortIndex), typeof(int), typeof(ColumnBase), new PropertyMetadata(-1));
        public static readonly DependencyProperty AutoFilterCriteriaProperty =
            DependencyProperty.Register(nameof(AutoFilterCriteria), typeof(DevExpress.Data.Filtering.Helpers.ClauseType), typeof(ColumnBase));

        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public DataTemplate CellTemplate { get => (DataTemplate)GetValue(CellTemplateProperty); set => SetValue(CellTemplateProperty, value); }
        public DevExpress.Data.ColumnSortMode SortMode { get => (DevExpress.Data.ColumnSortMode)GetValue(SortModeProperty); set => SetValue(SortModeProperty, value); }
        public bool ShowInColumnChooser { get => (bool)GetValue(ShowInColumnChooserProperty); set => SetValue(ShowInColumnChooserProperty, value); }
        public bool ReadOnly { get => (bool)GetValue(ReadOnlyProperty); set => SetValue(ReadOnlyProperty, value); }
        public DevExpress.Xpf.Core.BestFitMode BestFitMode { get => (DevExpress.Xpf.Core.BestFitMode)GetValue(BestFitModeProperty); set => SetValue(BestFitModeProperty, value); }
        public DevExpress.Data.UnboundColumnType UnboundType { get => (DevExpress.Data.UnboundColumnType)GetValue(UnboundTypeProperty); set => SetValue(UnboundTypeProperty, value); }
        public bool AllowUnboundExpressionEditor { get => (bool)GetValue(AllowUnboundExpressionEditorProperty); set => SetValue(AllowUnboundExpressionEditorProperty, value); }
        public object AutoFilterValue { get => GetValue(AutoFilterValueProperty); set => SetValue(AutoFilterValueProperty, value); }
        public DevExpress.Data.ColumnSortOrder SortOrder { get => (DevExpress.Data.ColumnSortOrder)GetValue(SortOrderProperty); set => SetValue(SortOrderProperty, value); }
        public int SortIndex { get => (int)GetValue(SortIndexProperty); set => SetValue(SortIndexProperty, value); }
        public DevExpress.Data.Filtering.Helpers.ClauseType AutoFilterCriteria { get => (DevExpress.Data.Filtering.Helpers.ClauseType)GetValue(AutoFilterCriteriaProperty); set => SetValue(AutoFilterCriteriaProperty, value); }

        /// <summary>The caption the column chooser shows: the header, else the field name.</summary>
        public object ActualColumnChooserHeaderCaption => Header ?? FieldName;

        /// <summary>The binding to the row data that the column shows instead of FieldName.</summary>
        public System.Windows.Data.BindingBase Binding { get; set; }

        /// <summary>
        /// Never raised in this stub, so cell values are not validated.
        /// </summary>
        public event GridCellValidationEventHandler Validate;
    }

    public class GridColumn : ColumnBase
    {
        public static readonly DependencyProperty GroupIndexProperty =
            DependencyProperty.Register(nameof(GroupIndex), typeof(int), typeof(GridColumn), new PropertyMetadata(-1));

        public int GroupIndex { get => (int)GetValue(GroupIndexProperty); set => SetValue(GroupIndexProperty, value); }
    }

    public class TreeListColumn : ColumnBase
    {
    }

    /// <summary>A column width in pixels, or a share of the free width ("*", "2*").</summary>
    [System.ComponentModel.TypeConverter(typeof(GridColumnWidthConverter))]
    public struct GridColumnWidth
    {
        public GridColumnWidth(double value) : this(value, false) { }

        public GridColumnWidth(double value, bool isStar)
        {
            Value = value;
            IsStar = isStar;
        }

        public GridColumnWidth(double value, GridColumnUnitType unitType) : this(value, unitType == GridColumnUnitType.Star) { }

        public double Value { get; }
        public bool IsStar { get; }

        public static implicit operator GridColumnWidth(double value) => new GridColumnWidth(value);
    }

    public enum GridColumnUnitType
    {
        Pixel,
        Star
    }

    public class GridColumnWidthConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string s)
            {
                s = s.Trim();
                if (s.EndsWith("*"))
                {
                    string n = s.Substring(0, s.Length - 1);
                    return new GridColumnWidth(n.Length == 0 ? 1 : double.Parse(n, System.Globalization.CultureInfo.InvariantCulture), true);
                }
                if (string.Equals(s, "Auto", StringComparison.OrdinalIgnoreCase)) return new GridColumnWidth(double.NaN);
                return new GridColumnWidth(double.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>Whether a data control makes columns for its data fields; XAML may also give True or False.</summary>
    [System.ComponentModel.TypeConverter(typeof(AutoGenerateColumnsModeConverter))]
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew,
        KeepOld,
        RemoveOld
    }

    public class AutoGenerateColumnsModeConverter : System.ComponentModel.EnumConverter
    {
        public AutoGenerateColumnsModeConverter() : base(typeof(AutoGenerateColumnsMode)) { }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string s && bool.TryParse(s, out bool b)) return b ? AutoGenerateColumnsMode.AddNew : AutoGenerateColumnsMode.None;
            return base.ConvertFrom(context, culture, value);
        }
    }

    public enum MultiSelectMode
    {
        None,
        Row,
        Cell
    }

    public enum GridViewNavigationStyle
    {
        None,
        Row,
        Cell
    }

    public enum TotalSummaryPosition
    {
        None,
        Top,
        Bottom
    }

    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public delegate void CopyingToClipboardEventHandler(object sender, CopyingToClipboardEventArgs e);
    public delegate void PastingFromClipboardEventHandler(object sender, PastingFromClipboardEventArgs e);
    public delegate void CurrentItemChangedEventHandler(object sender, CurrentItemChangedEventArgs e);
    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);
    public delegate void TreeListNodeEventHandler(object sender, TreeListNodeEventArgs e);

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
    }

    public class CopyingToClipboardEventArgs : RoutedEventArgs
    {
    }

    public class PastingFromClipboardEventArgs : RoutedEventArgs
    {
    }

    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
    }

    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(ColumnBase column, object value1, object value2)
        {
            Column = column;
            Value1 = value1;
            Value2 = value2;
        }

        public ColumnBase Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        /// <summary>The order of the two values: below 0, 0 or above 0.</summary>
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public class GridMenuEventArgs : RoutedEventArgs
    {
    }

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(object row, ColumnBase column, object value)
        {
            Row = row;
            Column = column;
            Value = value;
        }

        public object Row { get; }
        public ColumnBase Column { get; }
        public object Value { get; }
    }

    public class GridCellValidationEventArgs : CellValueChangedEventArgs
    {
        public GridCellValidationEventArgs(object row, ColumnBase column, object value) : base(row, column, value)
        {
        }

        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
    }

    public class TreeListNodeEventArgs : RoutedEventArgs
    {
        public TreeListNodeEventArgs(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }

    public class FocusedRowChangedEventArgs : RoutedEventArgs
    {
    }
}
