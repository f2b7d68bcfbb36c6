/*
 * Runs background pre-rendering of document pages on a pool of worker threads. Callers queue a
 * RenderQueueItem through the singleton set up by Initialize. Each worker repeatedly takes an item
 * from a FIFO queue, marks it as running while it executes, and sleeps for longer and longer when
 * nothing is ready. CancelItems and CancelAllItems flag both pending and running items, so a
 * foreground request can stop work on the same document.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using FPSBase.Interfaces;
using static System.Diagnostics.Trace;

namespace FPSBase.Classes.BackgroundRendering
{
    public class BackgroundRenderingController
    {
        private readonly ISettings _settings;

        /// <summary>
        /// Must run before Instance is read; each call builds a new controller, which starts its
        /// own worker threads.
        /// </summary>
        public static void Initialize(ISettings settings)
        {
            _instance = new BackgroundRenderingController(settings);
        }

        private static BackgroundRenderingController _instance;
        public static BackgroundRenderingController Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new InvalidOperationException("Background rendering not initialized");
                }
                return _instance;
            }
        }

        /// <summary>
        /// Pending work, kept near 100 entries by QueueBackgroundRendering; an entry comes out only
        /// once it is at least BackgroundRenderingDelay old.
        /// </summary>
        private readonly IQueue<RenderQueueItem> _pendingItems = new FIFOQueue<RenderQueueItem>();
        /// <summary>
        /// Items now executing, used as a set (the bool is ignored) so cancellation can reach work
        /// already taken off the pending queue.
        /// </summary>
        private readonly ConcurrentDictionary<RenderQueueItem, bool> _runningItems = new ConcurrentDictionary<RenderQueueItem, bool>();

        private BackgroundRenderingController(ISettings settings)
        {
            _settings = settings;
            CreateWorkerThreads();
        }

        private void CreateWorkerThreads()
        {
            // One worker per logical processor; background threads do not keep the process alive,
            // and below-normal priority lets normal-priority threads run first.
            for (int i = 0; i < Environment.ProcessorCount; i++)
            {
                var thread = new Thread(ThreadProc)
                {
                    Priority = ThreadPriority.BelowNormal,
                    Name = "Background Rendering Thread" + i,
                    IsBackground = true
                };
                thread.Start();
            }
        }

        public void QueueBackgroundRendering(IFileProcessor fp, IImagePageRenderParams pageParams, int additionalPages = 3)
        {
            // Drops the oldest items until 100 or fewer remain before adding; TimeSpan.MinValue
            // makes any item old enough to dequeue.
            while (_pendingItems.Count > 100)
            {
                // toss the oldest item
                _pendingItems.Dequeue(TimeSpan.MinValue);
            }
            _pendingItems.Enqueue(new RenderQueueItem
            {
                FileProcessor = fp,
                Params = pageParams,
                PageCount = additionalPages
            });
        }

        public void CancelItems(string cacheKey)
        {
            // Matches by document cache key; a cancelled pending item stays queued, and its
            // Execute returns at once when a worker reaches it.
            foreach (var item in _pendingItems.Where(item => item.CacheKey == cacheKey))
            {
                item.Cancel();
            }

            // we can also cancel the ones that are running
            // Obviously there's a race-condition around this... as we do checks in the loop and then dispose.
            foreach (var item in _runningItems.Keys.Where(item => item.CacheKey == cacheKey))
            {
                item.Cancel();
            }
        }

        public void CancelAllItems()
        {
            foreach (var item in _pendingItems)
            {
                item.Cancel();
            }
            foreach (var item in _runningItems.Keys)
            {
                item.Cancel();
            }
        }

        private RenderQueueItem GetNextItem()
        {
            return _pendingItems.Dequeue(_settings.BackgroundRenderingDelay);
        }

        private void ThreadProc()
        {
            // Back-off delay in milliseconds: it doubles on each empty poll up to 100 (1, 2, 4 ...
            // 64, 100) and resets to 1 after any item, so a busy queue is drained with short
            // pauses.
            int sleep = 1;
            while (true)
            {
                var item = GetNextItem();
                if (item != null)
                {
                    try
                    {
                        // Keeps the item in _runningItems only while Execute runs, including when
                        // it throws.
                        using (new ItemRunning(item))
                        {
                            item.Execute();
                        }
                    }
                    catch (Exception e)
                    {
                        WriteLine("Exception from background rendering : " + e.Message);
                        // continue doesn't need to know... these things always have a timestamp so will rebuild
                    }
                    sleep = 1;
                }
                else
                {
                    sleep = Math.Min(sleep * 2, 100);
                }
                Thread.Sleep(sleep);
            }
        }

        private class ItemRunning : IDisposable
        {
            private readonly RenderQueueItem _item;

            public ItemRunning(RenderQueueItem rqi)
            {
                _item = rqi;
                Instance._runningItems.AddOrUpdate(rqi, true, (item, b) => b);
            }

            public void Dispose()
            {
                bool b;
                Instance._runningItems.TryRemove(_item, out b);
            }
        }
    }
}
