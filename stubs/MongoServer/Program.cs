// Stand-in MongoDB server's start: `mono MongoServer.exe [port]` listens on 127.0.0.1 (default port 27017) until killed.
using System;
using System.Threading;

namespace MongoServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 27017);
            server.Start();
            Console.WriteLine("MongoDB stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
