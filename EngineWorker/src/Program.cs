/*
 * Starts a worker process that builds a CompositorHelper from app settings, then runs
 * PipeRemotingServer.ProcessMessages until it returns, exiting with 0 or, after logging any
 * exception, -1.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using log4net;

using Taldetix.Document.Services.Compare;
using Taldetix.Document.Services.Utilities;

namespace Document.Services.EngineWorker {
  class Program {
    [STAThread]
    public static int Main(string[] args) {
      // Set before any logging so log4net layouts can include the process id.
      GlobalContext.Properties["pid"] = Process.GetCurrentProcess().Id;
      var log = LogManager.GetLogger("CompareServiceSystem");

      log.Info($"EngineWorker {Process.GetCurrentProcess().Id} starting.");

      try {
        new CompositorHelper(ConfigurationManager.AppSettings);
        // Needs two arguments; fewer throws IndexOutOfRangeException, which the catch turns into
        // exit code -1.
        log.Info($"EngineWorker {Process.GetCurrentProcess().Id} starting remoting server with arguments {args[0]}, {args[1]}.");
        new PipeRemotingServer(args[0], args[1]).ProcessMessages();
      }
      catch(Exception e) {
        log.Error($"EngineWorker {Process.GetCurrentProcess().Id} closing due to:", e);
        return -1;
      }

      log.Info($"EngineWorker {Process.GetCurrentProcess().Id} exiting normally.");
      return 0;
    }
  }
}
