/*
 * Runs a worker process that builds a PipeRemotingServer from its first two command-line arguments
 * and blocks in ProcessMessages until it returns. It logs start and end, and exits with 0 when the
 * server returns normally or -1 after any exception.
 */
using System;
using System.Diagnostics;
using log4net;
using Taldetix.Document.Services.Utilities;

namespace Document.Services.PdfToWord
{
    class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Set before any logging so that every later log entry can carry this process id.
            GlobalContext.Properties[@"pid"] = Process.GetCurrentProcess().Id;
            ILog logger = LogManager.GetLogger(@"CompareServiceSystem");
            logger.Info(string.Format(@"PdfToWord {0} starting.", Process.GetCurrentProcess().Id));
            try
            {
                // With fewer than two arguments, args[1] throws here, inside the try, so the
                // process logs the error and returns -1.
                logger.Info(string.Format(@"PdfToWord {0} starting remoting server with arguments {1}, {2}.", Process.GetCurrentProcess().Id, args[0], args[1]));
                var server = new PipeRemotingServer(args[0], args[1]);
                server.ProcessMessages();
            }
            catch (Exception e)
            {
                logger.Error(string.Format(@"PdfToWord {0} closing due to:", Process.GetCurrentProcess().Id), e);
                return -1;
            }
            logger.Info(string.Format(@"PdfToWord {0} exiting normally.", Process.GetCurrentProcess().Id));
            return 0;
        }
    }
}
