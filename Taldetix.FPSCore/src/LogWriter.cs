/*
 * Appends text entries to a daily log file in a folder created on construction. Enqueue puts each
 * entry on a concurrent queue, and the caller that gets the lock without waiting drains the whole
 * queue; a caller that finds the lock taken returns and leaves its entry to the draining loop, a
 * later Enqueue, or Dispose. Dispose waits for the lock for a final drain, then closes the writer.
 */
using Alphaleonis.Win32.Filesystem;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using Path = System.IO.Path;

namespace Taldetix.FPSCore.Classes
{
    public class LogWriter : IDisposable
    {
        private readonly string _logFolder;
        private StreamWriter _writer;
        private DateTime _writerDate;
        private readonly ConcurrentQueue<string> _pendingItems = new ConcurrentQueue<string>();
        private readonly object _lock = new object();
        private readonly string _prefix;
        
        public LogWriter(string logFolder, string prefix)
        {
            _logFolder = logFolder;
            if (!Directory.Exists(_logFolder))
                Directory.CreateDirectory(_logFolder);

            _prefix = prefix;
        }

        protected void Enqueue(string logEntry)
        {
            _pendingItems.Enqueue(logEntry);
            TryWritePending();
        }

        private void TryWritePending()
        {
            // TryEnter never blocks, so logging callers do not wait on file I/O.
            if (Monitor.TryEnter(_lock))
            {
                try
                {
                    WritePending();
                }
                finally
                {
                    Monitor.Exit(_lock);
                }
            }
        }

        private void WritePending()
        {
            var writer = GetWriter();
            while (_pendingItems.TryDequeue(out string entry))
            {
                writer.WriteLine(entry);
            }
        }

        private StreamWriter GetWriter()
        {
            // The first write after midnight closes the previous day's file and opens a new one.
            if (_writer == null || DateTime.Today != _writerDate)
            {
                _writer?.Dispose();
                _writerDate = DateTime.Today;
                _writer = new StreamWriter(OpenLogFile(), Encoding.UTF8);
            }

            return _writer;
        }

        private Stream OpenLogFile()
        {
            // Month and day are zero-padded, so month 3, day 5 give "<prefix>_<year>0305.log";
            // append mode keeps earlier entries and FileShare.Read lets others read the open file.
            return new FileStream(Path.Combine(_logFolder, $"{_prefix}_{_writerDate.Year:D04}{_writerDate.Month:D02}{_writerDate.Day:D02}.log"), FileMode.Append, FileAccess.Write, FileShare.Read);
        }

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing)
        {
            lock(_lock)
            {
                WritePending();
            }

            _writer?.Dispose();
            _writer = null;
        }
    }
}
