using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Taldetix.FPSCore.ProcessRunning
{
    /// <summary>
    /// A started external process with its output and error redirected. The command line is
    /// "\"program\" arguments"; when the program file is not there (the Windows tools in bin/), the
    /// program of the same name without ".exe" is run from the PATH.
    /// </summary>
    public sealed class ProcProxy : IDisposable
    {
        private readonly Process _process;

        private ProcProxy(Process process)
        {
            _process = process;
        }

        /// <param name="attachToJob">A Windows job object to tie the process to; not used here.</param>
        public static ProcProxy Create(string commandLine, string workingDir, Stream stdIn = null, object attachToJob = null)
        {
            string program;
            string arguments;
            commandLine = commandLine.TrimStart();
            if (commandLine.StartsWith("\""))
            {
                int end = commandLine.IndexOf('"', 1);
                program = commandLine.Substring(1, end - 1);
                arguments = commandLine.Substring(end + 1).TrimStart();
            }
            else
            {
                int space = commandLine.IndexOf(' ');
                program = space < 0 ? commandLine : commandLine.Substring(0, space);
                arguments = space < 0 ? "" : commandLine.Substring(space + 1);
            }
            if (!File.Exists(program))
            {
                program = Path.GetFileNameWithoutExtension(program);
            }

            var startInfo = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = stdIn != null,
                WorkingDirectory = !string.IsNullOrEmpty(workingDir) && Directory.Exists(workingDir) ? workingDir : Environment.CurrentDirectory
            };
            var process = Process.Start(startInfo);
            if (stdIn != null)
            {
                new Thread(() =>
                {
                    try
                    {
                        stdIn.CopyTo(process.StandardInput.BaseStream);
                        process.StandardInput.Close();
                    }
                    catch (IOException)
                    {
                        // the process stopped reading
                    }
                }) { IsBackground = true }.Start();
            }
            return new ProcProxy(process);
        }

        public StreamReader StandardOutput => _process.StandardOutput;
        public StreamReader StandardError => _process.StandardError;
        public bool HasExited => _process.HasExited;
        public int ExitCode => _process.ExitCode;

        public bool WaitForExit(int milliseconds)
        {
            return _process.WaitForExit(milliseconds);
        }

        public void Kill()
        {
            _process.Kill();
        }

        public void Dispose()
        {
            _process.Dispose();
        }
    }
}
