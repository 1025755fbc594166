/*
 * Presents a DataSource's rows as a WPF collection view that can filter and sort them without
 * moving the rows themselves. Two 1-based index maps connect the two orderings: _mapToSource goes
 * from view position to source row, and _mapToView goes from source row to view position, where 0
 * means no entry. Changes to the filter, the sort descriptions or calculated columns only set
 * dirty flags. RefreshOverride then decides whether the maps are needed, grows them, filters
 * before sorting, and raises a single Reset. Each phase reports its start (true) and end (false)
 * through OnMetric.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace SyvaDex;

/// <summary>
/// Phases timed through OnMetric; each is reported once when it starts and once when it ends.
/// </summary>
internal enum DataSourceViewMetric {
    FilteringViaExpression,
    FilteringIdentityForSorting,
    SortingCreateComparer,
    SortingWithComparer,
    ViewCollectionChangeProcessing
}

/// <summary>
/// The view is also its own enumerator, and it sorts positions in _mapToSource through
/// IComparer&lt;int&gt;.
/// </summary>
internal class DataSourceView<R, C> : CollectionView, IItemProperties, IEnumerator, IComparer<int>
               where R : struct
               where C : new() {
    public readonly DataSource<R, C> Source;
    const int ReallocChunkSize = 10;
    readonly Parser _parser;
    readonly IList _sourceAsList;
    readonly SortDescriptionCollection _sortDescriptions;
    bool _sortChanged;
    bool _filterChanged;
    /// <summary>
    /// When false, view positions equal source row indexes and neither map is read.
    /// </summary>
    bool _usingMapping;
    /// <summary>
    /// Holds source row + 1 for each view position up to _viewCount; entries past that are cleared
    /// to 0.
    /// </summary>
    int[] _mapToSource;
    /// <summary>
    /// Holds view position + 1 for each source row, or 0 when the filter hides the row.
    /// </summary>
    int[] _mapToView;
    int _viewCount;
    int _current;
    int _sourceCount;
    /// <summary>
    /// Comparer built by the parser; it is cached until the sort descriptions change.
    /// </summary>
    Func<object[][], int, int, int> _sort;
    object[][] _sortArgs;
    readonly Comparison<int> _Comparer;
    readonly NotifyCollectionChangedEventArgs _CollectionResetArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
    int _viewEnum;
    #region Properties

    CultureInfo _culture;

    ReadOnlyCollection<ItemPropertyInfo> _itemProperties;

    public ReadOnlyCollection<ItemPropertyInfo> ItemProperties {
        get {
            return this._itemProperties;
        }

        private set {
            if (Equals(this._itemProperties, value))
                return;

            _itemProperties = value;
            OnPropertyChanged(py.ItemProperties);
        }
    }

    Action<DataSourceViewMetric, bool> _onMetric;

    internal Action<DataSourceViewMetric, bool> OnMetric {
        get {
            return _onMetric;
        }

        set {
            if (Equals(_onMetric, value))
                return;

            _onMetric = value;
            OnPropertyChanged(py.OnMetric);
        }
    }
    #endregion
    public DataSourceView(DataSource<R, C> source, Parser parser) : base(source) {
        Source = source;
        _parser = parser;

        _sourceAsList = Source;
        _viewCount = source.RowCount;
        _sourceCount = _viewCount;
        // Only marks the filter dirty; the work is deferred until the next refresh.
        Source.OnFilterChanged = (exp, isValid) => {
            _filterChanged = true;
        };

        _sortDescriptions = new SortDescriptionCollection();
        ((INotifyCollectionChanged)_sortDescriptions).CollectionChanged += (s, e) => {
            // Dropping the cached comparer forces it to be rebuilt for the new column types and
            // directions.
            _sortChanged = true;
            _sort = null;
        };
        Source.OnCalculation = OnSourceCalculation;

        PropertyDescriptorCollection pds = ((ITypedList)Source).GetItemProperties(null);
        var ipis = new ItemPropertyInfo[pds.Count];

        for (int i = 0; i < ipis.Length; i++) {
            PropertyDescriptor pd = pds[i];
            ipis[i] = new ItemPropertyInfo(pd.Name, pd.PropertyType, pd);
        }

        ItemProperties = new ReadOnlyCollection<ItemPropertyInfo>(ipis);
        _Comparer = _Compare;
    }

    void FilterIfNecessary() {
        if (!_filterChanged)
            return;

        _filterChanged = false;

        if (!_usingMapping)
            return;

        _viewCount = 0;

        int i = 0;
        // When sort descriptions exist, _mapToView is left for SortIfNecessary to rebuild in
        // sorted order.
        bool nis = _sortDescriptions.Count != 0;
        var metric = Source.HasValidFilter ? DataSourceViewMetric.FilteringViaExpression : DataSourceViewMetric.FilteringIdentityForSorting;

        if (OnMetric != null)
            OnMetric(metric, true);

        if (!nis)
            Array.Clear(_mapToView, 0, _mapToView.Length);

        if (Source.HasValidFilter) {
            foreach (bool e in Source.FilterEnumerator()) {
                if (e) {
                    // Example: filter results false, true, true give _mapToSource [2, 3] and,
                    // unsorted, _mapToView [0, 1, 2].
                    _mapToSource[_viewCount] = i + 1;
                    _viewCount++;

                    if (!nis)
                        _mapToView[i] = _viewCount;
                }

                i++;
            }
        } else {
            // With no valid filter every row is kept in source order, so this needs _sourceCount
            // to be current first.
            while (i < _sourceCount) {
                _mapToSource[i] = i + 1;

                if (!nis)
                    _mapToView[i] = i + 1;

                i++;
            }

            _viewCount = _sourceCount;
        }

        Array.Clear(_mapToSource, _viewCount, _mapToSource.Length - _viewCount);

        if (OnMetric != null)
            OnMetric(metric, false);

        // A new set of filtered rows must be sorted again.
        if (nis)
            _sortChanged = true;
    }

    void SortIfNecessary() {
        if (!_sortChanged)
            return;

        _sortChanged = false;

        if (!_usingMapping)
            return;

        int hl = _sortDescriptions.Count;

        if (hl == 0)
            return;

        // The argument array is reused unless it is too short for the number of sort keys.
        if (_sortArgs == null || _sortArgs.Length < hl)
            _sortArgs = new object[hl][];

        if (_sort == null) {
            if (OnMetric != null)
                OnMetric(DataSourceViewMetric.SortingCreateComparer, true);

            var pairs = new KeyValuePair<Type, bool>[hl];

            for (int i = 0; i < pairs.Length; i++) {
                SortDescription j = _sortDescriptions[i];
                DataColumn<C> column = Source.Columns[Source.TryGetColumnIndexByBindingName(j.PropertyName)];
                // Column data is fetched again on every sort, even with a cached comparer, so the
                // comparer reads the current values.
                _sortArgs[i] = (object[])column;
                pairs[i] = new KeyValuePair<Type, bool>(column.Type, j.Direction == ListSortDirection.Ascending);
            }

            _sort = _parser.CreateComparer(pairs);

            if (OnMetric != null)
            {
                OnMetric(DataSourceViewMetric.SortingCreateComparer, false);
                OnMetric(DataSourceViewMetric.SortingWithComparer, true);
            }
        } else {
            if (OnMetric != null)
                OnMetric(DataSourceViewMetric.SortingWithComparer, true);

            for (int i = 0; i < hl; i++) {
                SortDescription j = _sortDescriptions[i];
                DataColumn<C> column = Source.Columns[Source.TryGetColumnIndexByBindingName(j.PropertyName)];
                _sortArgs[i] = (object[])column;
            }
        }

        // Only the visible prefix is sorted; the comparer turns the 1-based entries back into row
        // indexes.
        ArrayTimSort<int>.Sort(_mapToSource, 0, _viewCount, _Comparer);

        Array.Clear(_mapToView, 0, _mapToView.Length);

        // Rebuilds the inverse map, e.g. _mapToSource [3, 1] gives _mapToView[2] = 1 and
        // _mapToView[0] = 2.
        for (int i = 0; i < _viewCount; i++) {
            int j = _mapToSource[i] - 1;
            _mapToView[j] = i + 1;
        }

        if (OnMetric != null)
            OnMetric(DataSourceViewMetric.SortingWithComparer, false);
    }

    int IComparer<int>.Compare(int x, int y) {
        return _Compare(x, y);
    }

    int _Compare(int x, int y) {
        // Entries in _mapToSource are 1-based, so 1 is subtracted to get the source rows passed to
        // the parser's comparer.
        return _sort(_sortArgs, x - 1, y - 1);

    }

    protected override void RefreshOverride() {
        if (_usingMapping) {
            if (_sourceCount < Source.RowCount) {
                int rowsToAdd = Source.RowCount - _sourceCount;
                AddNewRows(rowsToAdd);
            }

            // With no sort left, mapping is dropped if there is no filter either. Otherwise the
            // filter is rerun so that _mapToView returns to source order.
            if (_sortDescriptions.Count == 0)
                if (Source.ExpressionFilter == null) {
                    _viewCount = Source.RowCount;
                    _usingMapping = false;
                } else if (_sortChanged)
                    _filterChanged = true;
        } else if (_sortDescriptions.Count > 0 || Source.ExpressionFilter != null) {
            _usingMapping = true;

            if (_mapToSource == null) {
                _sourceCount = Source.RowCount;
                // Capacity is rounded up past the row count to a multiple of 10, e.g. 23 rows give
                // floor(3.3) * 10 = 30 and 20 rows give 30.
                int reallocCount = (int)Math.Floor(_sourceCount / (double)ReallocChunkSize + 1) * ReallocChunkSize;
                _mapToSource = new int[reallocCount];
                _mapToView = new int[reallocCount];
            } else if (_sourceCount < Source.RowCount) {
                int rowsToAdd = Source.RowCount - _sourceCount;
                AddNewRows(rowsToAdd);
            }

            _filterChanged = true;
        } else
            _viewCount = Source.RowCount;

        // Must be updated before filtering, because the identity branch of FilterIfNecessary loops
        // up to _sourceCount.
        _sourceCount = Source.RowCount;
        FilterIfNecessary();
        SortIfNecessary();

        if (OnMetric != null)
            OnMetric(DataSourceViewMetric.ViewCollectionChangeProcessing, true);
        // The view always signals a full Reset rather than individual changes.
        OnCollectionChanged(_CollectionResetArgs);
        if (OnMetric != null)
            OnMetric(DataSourceViewMetric.ViewCollectionChangeProcessing, false);
    }

    void OnSourceCalculation(ICollection<int> columns, ICollection<Key> rows) {
        if (!_usingMapping)
            return;

        // When both flags are already set, nothing in this notification can change the outcome.
        if (_filterChanged && _sortChanged)
            return;

        bool he = _sortDescriptions.Count > 0;
        bool nis = Source.ExpressionFilter != null;

        // A notification that names no columns is treated as a change to every column.
        if (columns == null || columns.Count == 0) {
            if (he)
                _sortChanged = true;

            if (nis)
                _filterChanged = true;

            return;
        }

        // Because & binds before &&, the cast and overlap check run only when a filter exists and
        // is not already dirty.
        if (!_filterChanged & nis && ((DataColumnExpression)Source.ExpressionFilter).ColumnsNeeded.Overlaps(columns))
            _filterChanged = true;

        // A dirty filter means the rows change, so they must be sorted again.
        if (_filterChanged & he)
            _sortChanged = true;

        if (!_sortChanged & he)
            foreach (SortDescription j in _sortDescriptions) {
                int columnIndex = Source.TryGetColumnIndexByBindingName(j.PropertyName);

                if (columns.Contains(columnIndex)) {
                    _sortChanged = true;
                    break;
                }
            }
    }

    void AddNewRows(int rowsToAdd) {
        // Grows only when the free capacity is too small; the growth is rowsToAdd rounded past a
        // multiple of 10, e.g. length 30, 28 rows and 5 new rows give length 40.
        if (_mapToSource.Length - _sourceCount < rowsToAdd) {
            int reallocCount = (int)Math.Floor(rowsToAdd / (double)ReallocChunkSize + 1) * ReallocChunkSize;
            int[] transientArray = new int[reallocCount + _mapToSource.Length];
            // Only the first _sourceCount entries are copied; the new tail starts at 0.
            Array.Copy(_mapToSource, 0, transientArray, 0, _sourceCount);
            _mapToSource = transientArray;
            transientArray = new int[reallocCount + _mapToView.Length];
            Array.Copy(_mapToView, 0, transientArray, 0, _sourceCount);
            _mapToView = transientArray;
        }
    }

    /// <summary>
    /// Every call returns this same object after resetting it, so all enumerations share one
    /// position in _viewEnum.
    /// </summary>
    protected override IEnumerator GetEnumerator() {
        IEnumerator e = this;
        e.Reset();
        return e;
    }

    object IEnumerator.Current => GetItemAt(_viewEnum);

    bool IEnumerator.MoveNext() {
        if (_viewEnum < _viewCount - 1) {
            _viewEnum++;
            return true;
        }

        return false;
    }

    void IEnumerator.Reset() {
        _viewEnum = -1;
    }

    public override object GetItemAt(int viewIndex) {
        // Converts a view position into a source row index through the 1-based map.
        if (_usingMapping)
            viewIndex = _mapToSource[viewIndex] - 1;

        return _sourceAsList[viewIndex];
    }

    public override int IndexOf(object item) {
        if (item is DataRow<R, C> dataRow) {
            int viewIndex = dataRow.RowIndex;

            if (_usingMapping)
                viewIndex = _mapToView[viewIndex] - 1;

            return viewIndex;
        }

        return -1;
    }

    public override bool Contains(object item) {
        return IndexOf(item) >= 0;
    }

    public override object CurrentItem {
        get {
            if (_current < 0 || _current >= _viewCount)
                return null;

            return GetItemAt(_current);
        }
    }

    public override bool MoveCurrentToPosition(int position) {
        // Only the upper bound is checked. A negative position is accepted, and CurrentItem then
        // returns null.
        if (position < _viewCount) {
            _current = position;
            return true;
        }

        return false;
    }

    public override SortDescriptionCollection SortDescriptions => _sortDescriptions;

    public override IEnumerable SourceCollection => Source;

    public override int CurrentPosition => _current;

    public override bool IsEmpty => _viewCount == 0;

    public override int Count => _viewCount;

    public override CultureInfo Culture {
        get => _culture;
        set {
            if (Equals(_culture, value))
                return;

            _culture = value;
            OnPropertyChanged(py.Culture);
        }
    }

    /// <summary>
    /// Filtering is done through the source's expression filter, not through a Filter predicate.
    /// </summary>
    public override bool CanFilter => true;

    public override bool CanSort => true;

    public override bool CanGroup => false;

    public override ObservableCollection<GroupDescription> GroupDescriptions => null;
}
