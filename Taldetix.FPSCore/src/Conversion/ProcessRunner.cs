/*
 * Runs an external command under a time limit and keeps its output. Execute starts the process
 * through ProcProxy in the command's own directory, drains standard output into a MemoryStream and
 * standard error into a string on two background threads, then waits. A non-zero exit code or a
 * timeout becomes an exception; the captured output stays readable through StandardOutput,
 * RawStandardOut and StandardError until Dispose frees the buffer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Alphaleonis.Win32.Filesystem;
using FPSBase;
using Taldetix.FPSCore.ProcessRunning;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public sealed class ProcessRunner : IDisposable
    {
        private readonly MemoryStream _standardOut = new MemoryStream();

        public ProcessRunner()
        {
        }

        public string Command { get; set; }
        public string Arguments { get; set; }

        public int Execute(TimeSpan timeLimit)
        {
            // The cast drops fractional milliseconds, e.g. 1.5 ms becomes 1.
            return Execute((int)timeLimit.TotalMilliseconds);
        }

        public int Execute(int timeLimitMs)
        {
            // The command path is quoted so a path with spaces stays one token; Arguments are
            // passed as given.
            using (var proc = ProcProxy.Create(String.Format("\"{0}\" {1}", Command, Arguments), Path.GetDirectoryName(Command),
                stdIn: null,
                attachToJob: null
            ))
            {
                // Reading both pipes on their own threads keeps the child from blocking on a full
                // pipe while WaitForExit runs; read errors on either pipe are ignored.
                var o = new Thread(
                    () =>
                    {
                        this.IgnoreExceptions(()=> proc.StandardOutput.BaseStream.CopyTo(_standardOut));
                    });
                var e = new Thread(() => this.IgnoreExceptions(()=> StandardError = proc.StandardError.ReadToEnd()));
                o.Start();
                e.Start();

                proc.WaitForExit(timeLimitMs);
                if (proc.HasExited)
                {
                    Trace.WriteLine("Exited in time...");
                    // Joining first makes sure both pipes are fully drained, so the failure
                    // message and StandardOutput hold all of the output.
                    e.Join();
                    o.Join();
                    if (proc.ExitCode != 0)
                        throw new ExternalCommandFailedException(proc.ExitCode, string.Format("Command '{0} {2}'\r\nfailed with error exit code {3},\r\nStandard Output:{4}\r\nStandard Error:{1}", Command, StandardError, Arguments, proc.ExitCode, StandardOutput));

                    return proc.ExitCode;
                }
                // Failures from Kill or the joins are swallowed, so the TimeoutException is always
                // what the caller sees.
                try
                {
                    Trace.WriteLine("Timeout...");
                    proc.Kill();
                    e.Join();
                    o.Join();
                }
                catch (Exception)
                {
                }

                throw new TimeoutException(string.Format("External Command '{0} {1}' took longer than {2}ms, aborted",
                    Command, Arguments, timeLimitMs));
            }
        }

        /// <summary>
        /// Decodes the buffer as UTF-8 (a byte order mark may select another encoding), leaves the
        /// stream open and rewinds it, so the property can be read again.
        /// </summary>
        public string StandardOutput
        {
            get
            {
                try
                {
                    _standardOut.Position = 0;
                    using (var stream = new StreamReader(_standardOut, Encoding.UTF8, true, 4096, true))
                        return stream.ReadToEnd();
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _standardOut.Position = 0;
                }
            }
        }

        public string StandardError { get; private set; }

        public byte[] RawStandardOut => _standardOut.ToArray();

        public void Dispose()
        {
            _standardOut.Dispose();
        }
    }
}
