// Stand-in for Amazon S3 (not reachable here): serves path-style GETs of pre-signed URLs, /bucket/key, from the files under a folder, over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace S3Server
{
    public class Server
    {
        private readonly string _folder;
        private readonly HttpListener _listener = new HttpListener();

        public Server(string folder, int port)
        {
            _folder = Path.GetFullPath(folder);
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var key = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                var path = Path.Combine(_folder, key.Replace('/', Path.DirectorySeparatorChar));
                long expires;
                // Only the Expires parameter of a pre-signed URL is checked here; the signature is
                // not verified, whereas S3 answers a bad signature with 403 SignatureDoesNotMatch.
                if (long.TryParse(context.Request.QueryString["Expires"], out expires) && DateTimeOffset.FromUnixTimeSeconds(expires) < DateTimeOffset.UtcNow)
                {
                    Fail(response, 403, "AccessDenied", "Request has expired");
                }
                else if (context.Request.HttpMethod != "GET" && context.Request.HttpMethod != "HEAD")
                {
                    Fail(response, 405, "MethodNotAllowed", "The specified method is not allowed against this resource.");
                }
                else if (!File.Exists(path))
                {
                    Fail(response, 404, "NoSuchKey", "The specified key does not exist.");
                }
                else
                {
                    var data = File.ReadAllBytes(path);
                    // The content type is always application/octet-stream in this stub, unlike S3,
                    // which returns the type stored with the object.
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = data.Length;
                    if (context.Request.HttpMethod == "GET") response.OutputStream.Write(data, 0, data.Length);
                }
                response.Close();
            }
            catch (Exception)
            {
                response.Abort();
            }
        }

        private static void Fail(HttpListenerResponse response, int status, string code, string message)
        {
            var body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>" + code + "</Code><Message>" + message + "</Message></Error>");
            response.StatusCode = status;
            response.ContentType = "application/xml";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono S3Server.exe FOLDER PORT");
                Environment.Exit(2);
            }
            var server = new Server(args[0], int.Parse(args[1]));
            server.Start();
            Console.WriteLine("S3 stand-in serving " + Path.GetFullPath(args[0]) + " on http://127.0.0.1:" + args[1] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
