/*
 * Drives the command-line dism.exe against the running system. RunDism is the path every call
 * takes: it starts the process hidden and collects standard output into a string. It passes each
 * output and error line to the optional log callback set by SetLogging, then returns the exit code
 * with the collected text. CheckFeaturesInstalled parses the feature listing into name-to-enabled
 * pairs, and InstallFeatures builds one enable command for all the given names. Both throw with
 * the last ten output lines when DISM exits non-zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

namespace BootstrapperUI {
    /// <summary>
    ///     This mess is because we can't take a dependency on Microsoft.Dism.Common.dll as installing it requires administrative permissions
    /// </summary>
    class DismWrapper {

        /// <summary>
        /// Null until SetLogging is called; every use goes through ?.Invoke, so nothing is logged
        /// before then.
        /// </summary>
        private static Action<LogLevel, string> _logAction;

        public static string JustRunDism() {
            return RunDism("/online /get-features").Item2;
        }

        private static Tuple<int, string> RunDism(string startInfoArguments) {
            _logAction?.Invoke(LogLevel.Error, $"Running DISM with arguments {startInfoArguments}");
            var p = new Process {
                StartInfo = {
                    FileName = @"c:\windows\sysnative\dism.exe",
                    Arguments = startInfoArguments,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true, // If this is set to false then the DISM output gets rendered in the parent shell?!
                }
            };
            p.Start();

            var bld = new StringBuilder();
            p.OutputDataReceived += (sender, args) => {
                _logAction?.Invoke(LogLevel.Standard, args.Data);
                bld.AppendLine(args.Data);
            };
            p.ErrorDataReceived += (sender, args) => {
                _logAction?.Invoke(LogLevel.Error, args.Data);
            };
            // Output arrives on the callbacks above; WaitForExit with no timeout also waits for
            // the redirected streams to finish, so bld is complete when read.
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            p.WaitForExit();
            var exitCode = p.ExitCode;
            if (exitCode != 0) {
                _logAction?.Invoke(LogLevel.Error, $"DISM command failed with error {exitCode}");
            }

            return Tuple.Create(exitCode, bld.ToString());
        }

        public static bool CheckFeaturesInstalled(params string[] features) {
            // /english keeps labels and values in English, so the "Feature", "State" and "enabled"
            // matches below work regardless of system language.
            var param = "/online /get-features /english";
            var getResult = RunDism(param);
            var outputLines = getResult.Item2.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (getResult.Item1 != 0) {
                // Keeps the last ten output lines in their original order by reversing, taking ten
                // and reversing back.
                var message = $"{string.Join("\r\n", outputLines.Reverse().Take(10).Reverse())} \n\nRan command: \n{param}";
                throw new Exception(message);
            }

            string currentFeature = null;
            var states = new Dictionary<string, bool>();
            var featurelines = outputLines.Where(x => x.Contains(':'));
            // Each feature appears as a "Feature Name : X" line followed by a "State : Enabled"
            // line. For example, "Feature Name : IIS-WebServer" then "State : Enabled" records
            // IIS-WebServer as true. A State line before any Feature line is ignored, and a
            // repeated name overwrites the earlier entry.
            foreach (var line in featurelines) {
                if (line.StartsWith("Feature"))
                    currentFeature = line.Split(':')[1].Trim();

                if (line.StartsWith("State")) {
                    var currentState = line.Split(':')[1].Trim();
                    if (!string.IsNullOrEmpty(currentFeature)) {
                        states[currentFeature] = currentState.ToLower() == "enabled";
                    }
                }
            }
            // A feature missing from the listing counts as not installed; an empty argument list
            // returns true.
            var allInstalled = features.All(f2 => states.ContainsKey(f2) && states[f2]);

            return allInstalled;
        }

        public static bool InstallFeatures(params string[] features) {
            var cmd = new StringBuilder();
            // /all also enables any parent features the requested ones depend on.
            cmd.Append($"/online /enable-feature /all ");
            foreach (var x in features) {
                // Names are limited to letters, digits, '-', '_' and '.', so a name cannot carry
                // spaces or slashes that would start another argument. Null or empty names skip
                // the check and still produce an empty /featurename.
                if (!string.IsNullOrEmpty(x) && x.Any(c => !char.IsLetterOrDigit(c) && c != '-' && c != '_' && c != '.')) {
                    throw new ArgumentException($"Invalid feature name: {x}", nameof(features));
                }
                cmd.Append($"/featurename:{x} ");
            }
            var res = RunDism(cmd.ToString());
            var outputLines = res.Item2.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            if (res.Item1 != 0) {
                var message = $"{string.Join("\r\n", outputLines.Reverse().Take(10).Reverse())} \n\nRan command: \n{cmd}";
                throw new Exception(message);
            }
            // Only reached when the exit code is 0, so this returns true.
            return res.Item1 == 0;
        }

        public static void SetLogging(Action<LogLevel, string> logAction) {
            _logAction = logAction;
        }
    }
}
