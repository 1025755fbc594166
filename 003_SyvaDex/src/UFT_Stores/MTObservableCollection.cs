/*
 * An ObservableCollection that raises collection and property change notifications on the
 * synchronization context captured when the instance was built. Changes made on another thread are
 * sent to that context with a blocking Send, and on the captured context they run directly. Each
 * collection-changed subscriber whose target belongs to a different dispatcher gets a Reset queued
 * on its own dispatcher instead of the original arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

namespace SyvaDex.UFT_Stores
{
    public sealed class MTObservableCollection<T> : ObservableCollection<T>
    {
        public MTObservableCollection() { }
        public MTObservableCollection(IEnumerable<T> c) : base(c) { }

        /// <summary>
        /// Overriding the event keeps subscribers in this class's own delegate, so
        /// DispatchCollectionChanged can call them one at a time.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Send blocks the changing thread until the notification has run on the captured
            // context.
            if (SynchronizationContext.Current == syncContext)
                DispatchCollectionChanged(e);
            else if (syncContext != null)
                syncContext.Send(DispatchCollectionChanged, e);
        }

        private void DispatchCollectionChanged(object param)
        {
            var eventHandler = CollectionChanged;

            if (eventHandler != null)
            {
                foreach (var handler in eventHandler.GetInvocationList())
                {
                    var nh = (NotifyCollectionChangedEventHandler)handler;
                    var dispatcherObject = nh.Target as DispatcherObject;

                    if (dispatcherObject != null)
                    {
                        var dispatcher = dispatcherObject.Dispatcher;

                        if (dispatcher != null && !dispatcher.CheckAccess())
                        {
                            // Such a handler gets a Reset, which tells it to reread the whole
                            // collection, and it runs asynchronously at DataBind priority.
                            dispatcher.BeginInvoke(
                                (Action)(() => nh(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset))),
                                DispatcherPriority.DataBind);

                            continue;
                        }
                    }

                    nh(this, (NotifyCollectionChangedEventArgs)param);
                }
            }

            base.OnCollectionChanged((NotifyCollectionChangedEventArgs)param);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (SynchronizationContext.Current == syncContext)
                DispatchOnPropertyChanged(e);
            else if (syncContext != null)
                syncContext.Send(DispatchOnPropertyChanged, e);
        }

        private void DispatchOnPropertyChanged(object param)
        {
            base.OnPropertyChanged((PropertyChangedEventArgs)param);
        }

        /// <summary>
        /// Set at construction, so it belongs to the thread that created the collection, or is null
        /// if that thread has none.
        /// </summary>
        SynchronizationContext syncContext = SynchronizationContext.Current;
    }
}
