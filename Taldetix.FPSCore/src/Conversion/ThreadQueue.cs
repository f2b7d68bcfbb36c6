/*
 * Runs queued delegates one at a time on a single background STA thread, and lets callers either
 * fire off work or block until it finishes. EnqueueTask puts a ThreadTask on the concurrent queue,
 * and first starts the worker if it has exited. ThreadProc dequeues and runs tasks in order, and
 * each task signals its own AutoResetEvent when done. A worker left idle for 30 minutes clears
 * _thread under _lock and exits, so the next enqueue starts a fresh thread. Dispose clears
 * _keepRunning, so the loop stops after its current task.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Taldetix.FPSCore.Classes.Conversion
{
    internal class ThreadQueue : IDisposable
    {
        private Thread _thread;
        private bool _keepRunning;
        private readonly ConcurrentQueue<ThreadTaskBase> _queue = new ConcurrentQueue<ThreadTaskBase>();
        /// <summary>
        /// Orders the worker's decision to exit against EnqueueTask's check of _thread. A task
        /// added just before the exit check is seen by the worker, and one added just after finds
        /// _thread null and starts a new worker.
        /// </summary>
        private readonly object _lock = new object();
        public ThreadQueue()
        {
            StartWorkerThread();
        }

        private void StartWorkerThread()
        {
            _thread = new Thread(ThreadProc);
            // SetApartmentState must be called before Start, and WPF objects need an STA thread.
            _thread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive while idle.
            _thread.IsBackground = true;
            _thread.Name = "WPF Queue Thread";
            _keepRunning = true;
            _thread.Start();
        }

        private void ThreadProc()
        {
            try
            {
                while (_keepRunning)
                {
                    ThreadTaskBase task;
                    if (_queue.TryDequeue(out task))
                    {
                        task.Execute();
                    }
                    else
                    {
                        // Waits without dequeuing until work arrives or the queue is stopped, for
                        // up to 30 minutes. True means the condition held, so the loop goes round
                        // again, and it exits at the while test if stopped.
                        bool checkedQueue = SpinWait.SpinUntil(() => _queue.Count > 0 || !_keepRunning, TimeSpan.FromMinutes(30));
                        if (checkedQueue)
                            continue;

                        // The spin timed out, but EnqueueTask may have added a task since, so the
                        // queue is checked again under the lock before the thread gives itself up.
                        lock (_lock)
                        {
                            if (!_keepRunning || _queue.Count == 0)
                            {
                                _thread = null;//release the thread as we won't be using it anymore
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        public void QueueWork(Action work)
        {
            EnqueueWork(work);
        }

        /// <summary>
        /// Blocks the caller until the worker has run the delegate. An exception thrown by the work
        /// is caught in the task and rethrown here as the inner exception of a
        /// TargetInvocationException.
        /// </summary>
        public TResult DoWork<TResult>(Func<TResult> work)
        {
            var task = EnqueueWork(work);
            task.WaitUntilComplete();
            if (task.Exception != null)
            {
                throw new System.Reflection.TargetInvocationException(task.Exception);
            }
            return task.Result;
        }

        private ThreadTask<TResult> EnqueueWork<TResult>(Func<TResult> work)
        {
            var task = new ThreadTask<TResult>(work);
            EnqueueTask(task);
            return task;
        }

        public void DoWork(Action work)
        {
            var task = EnqueueWork(work);
            task.WaitUntilComplete();
            if (task.Exception != null)
            {
                throw new System.Reflection.TargetInvocationException(task.Exception);
            }
        }

        private ThreadTask<int> EnqueueWork(Action work)
        {
            // An Action is wrapped as a ThreadTask<int> that returns a dummy 1, so both DoWork
            // overloads share one task type.
            var task = new ThreadTask<int>(() => { work(); return 1; });
            EnqueueTask(task);
            return task;
        }

        private void EnqueueTask(ThreadTaskBase task)
        {
            lock (_lock)
            {
                // The check and the enqueue happen together under _lock; see _lock.
                if (_thread == null)//startup thread if it is not running
                {
                    StartWorkerThread();
                }
                _queue.Enqueue(task);
            }
        }

        /// <summary>
        /// Only clears the flag. The worker finishes its current task and leaves, and tasks still
        /// in the queue are not executed.
        /// </summary>
        public void Dispose()
        {
            _keepRunning = false;
        }
    }

    internal class ThreadTask<TResult> : ThreadTaskBase
    {
        private readonly Func<TResult> _work;

        public ThreadTask(Func<TResult> work)
        {
            _work = work;
        }

        /// <summary>
        /// The finally always signals completion, so WaitUntilComplete returns whether the work
        /// returned or threw. The exception is kept in Exception rather than reaching ThreadProc.
        /// </summary>
        public override void Execute()
        {
            try
            {
                Result = _work();
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
            finally
            {
                SetComplete();
            }
        }

        public TResult Result { get; private set; }
    }

    internal abstract class ThreadTaskBase
    {
        /// <summary>
        /// Created unsignalled. One Set releases one WaitOne and then resets, so each task supports
        /// a single wait.
        /// </summary>
        private readonly System.Threading.AutoResetEvent _event;

        public abstract void Execute();

        protected ThreadTaskBase()
        {
            _event = new AutoResetEvent(false);
        }

        public Exception Exception { get; protected set; }

        protected void SetComplete()
        {
            _event.Set();
        }

        public void WaitUntilComplete()
        {
            _event.WaitOne();
        }
    }
}
