using System;
using System.Threading;

namespace FPSBase.Classes
{
    /// <summary>
    /// Represents a job that can be executed within a defined timeframe.
    /// </summary>
    public class TimeLimitJob
    {
        /// <summary>
        /// Method that is used when executing new job with timelimit.
        /// </summary>
        /// <param name="oThreadData"></param>
        public static void ThreadProc(object oThreadData)
        {
            var workItem = (IWorkItem)oThreadData;

            try
            {
                workItem.Execute();
            }
            catch (Exception e)
            {
                workItem.Exception = e;
            }
            finally
            {
                workItem.SignalComplete();
            }
        }

        public static T ExecuteWithTimeLimit<T>(TimeSpan timeSpan, Func<T> codeBlock)
        {
            // Uses no lease, so a timeout cannot invalidate any cached object.
            return ExecuteWithTimeLimit<T, bool>(timeSpan, null, codeBlock);
        }

        /// <summary>
        /// Executes new job with timelimit.
        /// </summary>
        /// <typeparam name="T">Type of expected result.</typeparam>
        /// <param name="timeSpan">Maximum time to wait for the result.</param>
        /// <param name="codeBlock">Actual jobs that must be executed. It can returns the result.</param>
        /// <returns>Result of the job.</returns>
        public static T ExecuteWithTimeLimit<T, U>(TimeSpan timeSpan, Lease<U> lease, Func<T> codeBlock, bool needSTA = false)
        {
            var thread = new Thread(new ParameterizedThreadStart(ThreadProc))
            {
                Name = "TimeLimitJobThread",
                IsBackground = true
            };

            if (needSTA)
            {
                // Needed for code blocks that use components which require a single-threaded
                // apartment. This must be set before Start.
                thread.SetApartmentState(ApartmentState.STA);
            }

            var workItem = new WorkItem<T> { Work = codeBlock };

            thread.Start(workItem);

            if (!workItem.WaitComplete(timeSpan))
            {   
				// Aborting can interrupt the block in the middle of changing the leased object.
				thread.Abort();

				//because we killed it by aborting
				lease?.Invalidate();

                throw new TimeoutException($"Time limit exceeded. Limit was {timeSpan}");
            }

            if(workItem.Exception != null)
            {
                throw new System.Runtime.Remoting.RemotingException($"Failure inside time limited job : {workItem.Exception}", workItem.Exception);
            }

            return workItem.Result;
        }

        private class WorkItem<T> : IWorkItem, IDisposable
        {
            private readonly ManualResetEvent _event;

            public WorkItem()
            {
                _event = new ManualResetEvent(false);
            }

            public T Result { get; private set; }

            public Func<T> Work { get; set; }

            public void Execute()
            {
                Result = Work();
            }

            public Exception Exception { get; set; }

            public void SignalComplete()
            {
                _event.Set();
            }

            public bool WaitComplete(TimeSpan timeSpan)
            {
                return _event.WaitOne(timeSpan);
            }

            public void Dispose()
            {
                _event.Dispose();
            }
        }

        private interface IWorkItem : IDisposable
        {
            void Execute();

            Exception Exception { get; set;  }

            void SignalComplete();

            bool WaitComplete(TimeSpan timeSpan);
        }
    }
}
