/*
 * Collects items from producer threads in an unbounded single-reader channel and passes them to
 * the WPF dispatcher in batches of at most intBatchSize. The pause between batches adapts to how
 * long each batch waited for the dispatcher. Without onComplete, Consume runs and waits before its
 * first dispatch. With onComplete, AsyncConsume runs instead, and a DispatcherTimer started by
 * EndOfResponse checks once a second whether pendingItems has reached zero before it calls
 * onComplete with the saved echo. Each accepted item stops that timer again. The static registry
 * in the base class lets one call complete every instance's channel.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows;

namespace SyreVex
{
    public abstract class BatchProcessorInstance
    {
        /// <summary>
        /// Shared by every BatchProcessor&lt;T&gt; whatever its T, and filled by each constructor
        /// through Register.
        /// </summary>
        protected static List<BatchProcessorInstance> InstList = new List<BatchProcessorInstance>(); 
        
        public abstract void Close();
        
        public void Register() =>  InstList.Add(this);

        public static void CloseAllDataProcessorQ(int iId)
        {
            // Only the id 2000 closes anything; any other id returns with no effect.
            if (iId != 2000) return;
            
            foreach (BatchProcessorInstance processor in InstList)
            {
                // Completing the writer lets the consumer read the items already queued, after
                // which WaitToReadAsync returns false and its loop ends.
                processor.Close();
            }      
        }
    }
    
    public sealed class BatchProcessor<T> : BatchProcessorInstance
    {
        private readonly Channel<T> chn;
        private readonly Action<IReadOnlyList<T>, int> onUpdate;
        private readonly Action<byte[]> onComplete;

        /// <summary>
        /// Set by EndOfResponse and read when CallOnComplete runs, so a later EndOfResponse before
        /// that point replaces it.
        /// </summary>
        private byte[] updEcho;
        
        // volatile for lock-free communication between threads
        private volatile int pendingItems;
        /// <summary>
        /// Counts timer ticks that found items still pending; OnDataReceive zeroes it.
        /// </summary>
        private volatile int idleCount;
        /// <summary>
        /// -1 turns the filter in BatchTheResponse off; a positive value from SetReqNumber drops
        /// responses whose echo parses to another number.
        /// </summary>
        private volatile int respReq = -1;
        
        private System.Windows.Threading.DispatcherTimer uiTimer;

        // performance tuning fields
        private readonly int intBatchSize = 500;
        /// <summary>
        /// Volatile because AddDelayMs writes it on the dispatcher thread while the consumer task
        /// reads it.
        /// </summary>
        private volatile int intDelayMs   = 32;
        private readonly int intMinDelayMs = 16;
        /// <summary>
        /// Cap for intDelayMs, replaced by the constructor according to flushMode.
        /// </summary>
        private readonly int MaxDelayMs=250;
        /// <summary>
        /// Dispatcher latency in ms above which the delay grows instead of shrinking.
        /// </summary>
        private readonly int idleThreshold = 32;

        public BatchProcessor(Action<IReadOnlyList<T>, int> onUpdate, Action<byte[]> onComplete, FlushMode flushMode = FlushMode.Normal, FlushSize flushSize = FlushSize.Normal)
        {
            Register();

            this.onUpdate = onUpdate;
            this.onComplete = onComplete;
            
            // optimize channel creation
            chn = Channel.CreateUnbounded<T>(new UnboundedChannelOptions
            {
                SingleReader = true,
                AllowSynchronousContinuations = false
            });

            // For example, Fast caps the delay at 100, so repeated slow batches take it 32, 52,
            // 72, 92, 100.
            switch (flushMode)
            {
                case FlushMode.Normal:
                    this.MaxDelayMs = 250;
                    break;
                case FlushMode.Medium:
                    this.MaxDelayMs = 350;
                    break;
                case FlushMode.Slow:
                    this.MaxDelayMs = 500;
                    break;
                case FlushMode.Fast:
                    this.MaxDelayMs = 100;
                    break;
            }
            
            // Any FlushSize other than Normal gives 1000 items per batch.
            intBatchSize = flushSize == FlushSize.Normal ? 500 : 1000;

            if (onComplete != null)
            {
                // DispatcherTimer binds to the creating thread's dispatcher, so ticks reach
                // OnTimeout on that thread.
                uiTimer = new System.Windows.Threading.DispatcherTimer();
                uiTimer.Interval = TimeSpan.FromMilliseconds(1000);
                uiTimer.Tick += OnTimeout;

                StartAsyncThread();
            }
            else StartConsumer();
        }

        public override void Close()
        {
            // ChannelWriter.Complete throws when the writer is already completed, so a second
            // Close on the same instance throws.
            chn.Writer.Complete();
        }

        public void BatchTheResponse(T item, byte[] reqNumEcho)
        {
            // Example: with respReq 7, an echo holding the ASCII digits 12 is dropped while 7
            // passes; a null or non-numeric echo is always accepted.
            if(respReq > 0 && reqNumEcho != null && System.Buffers.Text.Utf8Parser.TryParse(reqNumEcho, out int reptNo, out _))
                if(reptNo != respReq) return;
            
            OnDataReceive();
            // On an unbounded channel the write finishes at once, so the returned task is not
            // awaited.
            chn.Writer.WriteAsync(item);
            Interlocked.Increment(ref pendingItems);
        }
        
        /// <summary>
        /// Skips the request filter and the timer reset; these items are counted in pendingItems
        /// like response items, since each sent batch lowers the count.
        /// </summary>
        public void BatchTheElseMsg(T item)
        {  
            chn.Writer.WriteAsync(item);
            Interlocked.Increment(ref pendingItems);
        }
        
        /// <summary>
        /// Runs once per interval on the dispatcher after EndOfResponse starts the timer.
        /// </summary>
        private void OnTimeout(object sender, EventArgs e)
        {
            // After 1000 ticks with items still pending, the timer stops and onComplete is not
            // called for this response.
            if (idleCount >= 1000)
            {
                OnDataReceive();
                return;
            }
            
            // CompareExchange with 0 and 0 serves only as an atomic read.
            if (Interlocked.CompareExchange(ref pendingItems, 0, 0) == 0)
            {
                // The timer is stopped first, so one EndOfResponse leads to at most one onComplete
                // call.
                OnDataReceive();

                // direct call instead waiting to timeout case
                Application.Current.Dispatcher.InvokeAsync(CallOnComplete);
                return;
            }

            idleCount++;
        }

        public void EndOfResponse(byte[] echo)
        {
            // Without onComplete, uiTimer was never created, so this returns before touching it.
            if(onComplete==null) return;
            updEcho = echo;
            // The first check happens one interval (1000 ms) after this call.
            uiTimer.Start();
        }

        public void SetReqNumber(int iNum)
        {
            respReq = iNum;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void OnDataReceive()
        {
            // uiTimer is null in Consume mode, where only idleCount is reset.
            if (uiTimer != null && uiTimer.IsEnabled) uiTimer.Stop();
            idleCount = 0;
        }
        
        private void StartConsumer()
        {
            // Consume and AsyncConsume each run as the channel's one reader, matching SingleReader
            // = true.
            Task.Run(Consume);
        }
        
        private void StartAsyncThread()
        {
            Task.Run(AsyncConsume);
        }

        /// <summary>
        /// Waits intDelayMs after the first item so a burst can collect, then sends batches until
        /// the buffer is empty; for example, 1200 queued items with a batch size of 500 go out as
        /// 500, 500 and 200, with a delay after each.
        /// </summary>
        private async Task Consume()
        {
            Queue<T> buffer = new Queue<T>(intBatchSize);
            
            try
            {
                // main loop
                while (await chn.Reader.WaitToReadAsync())
                {
                    while (chn.Reader.TryRead(out T firstItem))
                    {
                        buffer.Enqueue(firstItem);
                    }

                    // adaptive waiting
                    await Task.Delay(intDelayMs);
                    
                    // drain the channel without checking batch size
                    while (chn.Reader.TryRead(out T item))
                    {
                        buffer.Enqueue(item);
                    }

                    while (buffer.Count > 0)
                    {
                        // final drain 
                        while (chn.Reader.TryRead(out T item))
                        {
                            buffer.Enqueue(item);
                        }

                        try
                        {
                            // Each pass takes only the first intBatchSize items; anything left
                            // stays in buffer for the next pass.
                            await CallUpdateAction(buffer);
                        }
                        catch (Exception ex)
                        {
                            // Caught inside the loop so a failed batch doesn't stop the consumer;
                            // the items of that batch were already dequeued.
                            NorenControlsStore.UFT_Actions?.NPlugShow_DebugMessage(ex);
                        }
                        
                        // wait a little longer for more incoming items
                        await Task.Delay(intDelayMs);
                    }
                }
            } 
            catch (Exception ex)
            {
                // An exception that reaches here ends the loop, and later items are no longer
                // consumed.
                NorenControlsStore.UFT_Actions.NPlugShow_DebugMessage(ex);
            }
        }
        
        /// <summary>
        /// Unlike Consume, this sends the first batch at once and waits only between batches, so
        /// short responses reach the UI sooner.
        /// </summary>
        private async Task AsyncConsume()
        {
            Queue<T> buffer = new Queue<T>(intBatchSize);
            
            try
            {
                // main loop
                while (await chn.Reader.WaitToReadAsync())
                {
                    while(chn.Reader.TryRead(out T firstItem))
                    {
                        buffer.Enqueue(firstItem);
                    }

                    while (buffer.Count > 0)
                    {
                        // drain the channel without checking batch size
                        while (chn.Reader.TryRead(out T item))
                        {
                            buffer.Enqueue(item);
                        }

                        try
                        {
                            await CallUpdateAction(buffer);
                        }
                        catch (Exception ex)
                        {
                            NorenControlsStore.UFT_Actions?.NPlugShow_DebugMessage(ex);
                        }
                        
                        // adaptive waiting
                        await Task.Delay(intDelayMs);
                    }
                }
            } 
            catch (Exception ex)
            {
                NorenControlsStore.UFT_Actions.NPlugShow_DebugMessage(ex);
            }
        }
        
        /// <summary>
        /// Example from 32: a 40 ms wait raises the delay to 52 (never past MaxDelayMs); a 10 ms
        /// wait then lowers it to 47, and it never drops below 16.
        /// </summary>
        private void AddDelayMs(long elapsedMs)
        {
            if (elapsedMs > idleThreshold)
            {
                intDelayMs = Math.Min(intDelayMs + 20, MaxDelayMs);
            }
            else
            {
                intDelayMs = Math.Max(intDelayMs - 5, intMinDelayMs);
            }
        }
        
        /// <summary>
        /// Runs as a separate dispatcher operation queued by OnTimeout.
        /// </summary>
        private void CallOnComplete()=> onComplete?.Invoke(updEcho);

        private async ValueTask CallUpdateAction(Queue<T> buffer)
        {
            if (buffer.Count == 0) return;

            // Taken before the dispatcher call, so the measured time includes the wait for a
            // Background-priority slot, which reflects how busy the UI thread is.
            long start = Environment.TickCount64;
            
            int batchCount = Math.Min(buffer.Count, intBatchSize);
            // Rent may return a longer array, so onUpdate receives batchCount and must read only
            // that many entries; the array goes back to the pool once onUpdate returns, so it must
            // not be kept.
            var array = ArrayPool<T>.Shared.Rent(batchCount);
            
            for (int i = 0; i < batchCount; i++)
            {
                array[i] = buffer.Dequeue();
            }

            await Application.Current.Dispatcher.InvokeAsync(() => {
                
                // adaptive timing based on elapsed time
                long ms = Environment.TickCount64 - start;
                AddDelayMs(ms);

                try{ onUpdate?.Invoke(array, batchCount); }
                finally{
                    // The count drops even when onUpdate throws, so the completion check can still
                    // reach zero.
                    Interlocked.Add(ref pendingItems, -batchCount);
                    ArrayPool<T>.Shared.Return(array);
                }
            },System.Windows.Threading.DispatcherPriority.Background);
        }
    }
}
