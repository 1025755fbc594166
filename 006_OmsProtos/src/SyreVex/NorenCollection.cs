using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SyreVex
{
    /// <summary>
    /// A book's row list that takes changes in batches: AddNext, RemoveSafely and TrimCollection
    /// change the list silently and leave it locked; Update then raises one Reset (inside the
    /// target grid's BeginDataUpdate/EndDataUpdate), so a burst of rows costs the grid one
    /// refresh. While locked, every other change notice is held back too. BulkAddUpdCollection
    /// does the same for the search popups; this one keeps the grid as a pair of actions, so the
    /// list itself runs without WPF.
    /// </summary>
    public class NorenCollection<T> : ObservableCollection<T>
    {
        private static readonly NotifyCollectionChangedEventArgs resetArgs
            = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
        private static readonly PropertyChangedEventArgs countPropChange
            = new PropertyChangedEventArgs(nameof(Count));
        private static readonly PropertyChangedEventArgs indexerPropChange
            = new PropertyChangedEventArgs("Item[]");

        private bool bNeedsUpdate;
        private Action beginGridUpdate;
        private Action endGridUpdate;

        /// <summary>
        /// True while changes wait for Update.
        /// </summary>
        public bool IsLocked => bNeedsUpdate;

        public void SetTargetGrid(UFT_DataGrid uiGrid)
        {
            if (uiGrid == null)
            {
                beginGridUpdate = null;
                endGridUpdate = null;
                return;
            }
            beginGridUpdate = uiGrid.BeginDataUpdate;
            endGridUpdate = uiGrid.EndDataUpdate;
        }

        public void AddNext(T item)
        {
            bNeedsUpdate = true;
            Items.Add(item);
        }

        public void RemoveSafely(T item)
        {
            bNeedsUpdate = true;
            Items.Remove(item);
        }

        /// <summary>
        /// Drops the count oldest rows (all of them when there are fewer).
        /// </summary>
        public void TrimCollection(int count)
        {
            if (count <= 0 || Items.Count == 0)
                return;
            bNeedsUpdate = true;
            int remove = Math.Min(count, Items.Count);
            for (int i = 0; i < remove; i++)
                Items.RemoveAt(0);
        }

        /// <summary>
        /// The row at index, or default(T) when index is out of range.
        /// </summary>
        public T GetAt(int index)
        {
            if (index < 0 || index >= Items.Count)
                return default(T);
            return Items[index];
        }

        /// <summary>
        /// The row's place in the list, or -1 when it is not in it.
        /// </summary>
        public int GetDisplayIndex(T item)
        {
            return Items.IndexOf(item);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!bNeedsUpdate)
                base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Raises the Reset for the pending changes and unlocks. With nothing pending it raises
        /// nothing and returns false, unless bForce.
        /// </summary>
        public bool Update(bool bForce = false)
        {
            if (!bNeedsUpdate && !bForce)
                return false;

            beginGridUpdate?.Invoke();
            try
            {
                // Cleared first: OnCollectionChanged would swallow the Reset otherwise.
                bNeedsUpdate = false;
                OnPropertyChanged(countPropChange);
                OnPropertyChanged(indexerPropChange);
                OnCollectionChanged(resetArgs);
            }
            finally
            {
                endGridUpdate?.Invoke();
            }
            return true;
        }
    }
}
