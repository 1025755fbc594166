/*
 * An ObservableCollection that holds back change notifications while changes are pending. It edits
 * the inner Items list directly and then raises one Reset together with Count and Item[] changes
 * in Update, wrapped in the target grid's BeginDataUpdate and EndDataUpdate. After AddNext or the
 * Remove methods, a caller must call Update before bound views show the change; ReplaceAll does
 * this itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using DevExpress.Xpf.Layout;

namespace SyreVex
{
    public class BulkAddUpdCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Reset arguments carry no items, so one shared instance serves every call.
        /// </summary>
        private static readonly NotifyCollectionChangedEventArgs resetArgs 
            = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
        private static readonly PropertyChangedEventArgs countPropChange 
            = new (nameof(Count));
        private static readonly PropertyChangedEventArgs indexerPropChange 
            = new ("Item[]");

        private bool bNeedsUpdate;
        private UFT_DataGrid grid;
        
        public BulkAddUpdCollection()
        {
        }

        public void SetTargetGrid(UFT_DataGrid uiGrid)
        {
            grid = uiGrid;
        }
        
        public void ReplaceAll(IEnumerable<T> items)
        {
            bNeedsUpdate = true;
            // Items is the wrapped list, and changing it directly raises no events.
            this.Items.Clear();
            foreach (var item in items) 
            {
                this.Items.Add(item);
            }
            Update();
        }

        public void AddNext(T ele)
        {
            bNeedsUpdate = true;
            this.Items.Add(ele);
        }

        public void RemoveSafely(T ele)
        {
            bNeedsUpdate = true;
            this.Items.Remove(ele);
        }

        public void RemoveAtSafely(int index)
        {
            bNeedsUpdate = true;
            this.Items.RemoveAt(index);
        }
        
        /// <summary>
        /// While changes are pending, this also drops notifications from the base Add or Insert;
        /// the next Update's Reset covers them.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!bNeedsUpdate) 
                base.OnCollectionChanged(e);
        }

        /// <summary>
        /// bForce raises the notifications even with nothing pending; the result says whether they
        /// were raised.
        /// </summary>
        public bool Update(bool bForce = false)
        {
            if (!bNeedsUpdate && !bForce)
                return false;

            grid?.BeginDataUpdate();
            
            // Cleared before raising, or the override above would swallow the Reset.
            bNeedsUpdate = false;
            
            OnPropertyChanged(countPropChange);
            OnPropertyChanged(indexerPropChange);
            OnCollectionChanged(resetArgs);
            
            grid?.EndDataUpdate();

            return true;
        }
    }   
}
