// Stand-in for IIS (and for xsp4, which crashes at start on Mono 6.8): a small HttpListener host that hands each request to Mono's own System.Web.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AspNetHost
{
    public static class Program
    {
        static string _root;
        static AppHost _host;
        static readonly object _hostLock = new object();

        public static int Main(string[] args)
        {
            int port = 8080;
            string address = "127.0.0.1";
            _root = Directory.GetCurrentDirectory();
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--address") address = args[++i];
                else if (args[i] == "--root") _root = args[++i];
            }
            _root = Path.GetFullPath(_root);

            // The host type must be loadable in the ASP.NET domain, whose probing path is root/bin.
            string exe = Assembly.GetExecutingAssembly().Location;
            string bin = Path.Combine(_root, "bin");
            string copy = Path.Combine(bin, Path.GetFileName(exe));
            Directory.CreateDirectory(bin);
            if (!File.Exists(copy) || new FileInfo(copy).Length != new FileInfo(exe).Length || File.GetLastWriteTimeUtc(copy) < File.GetLastWriteTimeUtc(exe))
                File.Copy(exe, copy, true);

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://{address}:{port}/");
            listener.Start();
            Console.WriteLine($"AspNetHost: http://{address}:{port}/ serving {_root}");
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
            return 0;
        }

        static AppHost GetHost(AppHost failed)
        {
            lock (_hostLock)
            {
                if (_host == null || _host == failed)
                    _host = (AppHost)ApplicationHost.CreateApplicationHost(typeof(AppHost), "/", _root);
                return _host;
            }
        }

        static void Serve(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                HttpListenerRequest request = context.Request;
                var data = new RequestData
                {
                    Verb = request.HttpMethod,
                    RawUrl = request.RawUrl,
                    Protocol = "HTTP/" + request.ProtocolVersion,
                    LocalAddress = request.LocalEndPoint.Address.ToString(),
                    LocalPort = request.LocalEndPoint.Port,
                    RemoteAddress = request.RemoteEndPoint.Address.ToString(),
                    RemotePort = request.RemoteEndPoint.Port,
                };
                foreach (string name in request.Headers.AllKeys)
                    data.Headers.Add(new[] { name, request.Headers[name] });
                using (var body = new MemoryStream())
                {
                    request.InputStream.CopyTo(body);
                    data.Body = body.ToArray();
                }

                ResponseData result;
                AppHost host = GetHost(null);
                try
                {
                    result = host.Process(data);
                }
                catch (AppDomainUnloadedException)
                {
                    // The ASP.NET domain was unloaded (Web.config or bin changed): make a new one, as IIS does.
                    result = GetHost(host).Process(data);
                }

                response.StatusCode = result.Status;
                response.StatusDescription = result.StatusDescription;
                foreach (string[] header in result.Headers)
                {
                    if (string.Equals(header[0], "Content-Length", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(header[0], "Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(header[0], "Connection", StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (string.Equals(header[0], "Content-Type", StringComparison.OrdinalIgnoreCase))
                        response.ContentType = header[1];
                    else
                        response.Headers.Add(header[0], header[1]);
                }
                response.ContentLength64 = result.Body.Length;
                if (data.Verb != "HEAD")
                    response.OutputStream.Write(result.Body, 0, result.Body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AspNetHost: " + e);
                try { response.StatusCode = 500; } catch { }
            }
            finally
            {
                try { response.Close(); } catch { }
            }
        }
    }

    [Serializable]
    public class RequestData
    {
        public string Verb, RawUrl, Protocol, LocalAddress, RemoteAddress;
        public int LocalPort, RemotePort;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    [Serializable]
    public class ResponseData
    {
        public int Status = 200;
        public string StatusDescription = "OK";
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>Lives in the ASP.NET domain that ApplicationHost makes; runs one request at a time per call.</summary>
    public class AppHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService() => null;

        public ResponseData Process(RequestData request)
        {
            var worker = new WorkerRequest(request);
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
            return worker.Result();
        }
    }

    public class WorkerRequest : HttpWorkerRequest
    {
        readonly RequestData _request;
        readonly string _path, _query;
        readonly string[] _known = new string[RequestHeaderMaximum];
        readonly List<string[]> _unknown = new List<string[]>();
        readonly ResponseData _response = new ResponseData();
        readonly MemoryStream _body = new MemoryStream();
        bool _headersSent;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public WorkerRequest(RequestData request)
        {
            _request = request;
            int q = request.RawUrl.IndexOf('?');
            _path = HttpUtility.UrlDecode(q < 0 ? request.RawUrl : request.RawUrl.Substring(0, q));
            _query = q < 0 ? "" : request.RawUrl.Substring(q + 1);
            foreach (string[] header in request.Headers)
            {
                int index = GetKnownRequestHeaderIndex(header[0]);
                if (index >= 0) _known[index] = header[1];
                else _unknown.Add(header);
            }
        }

        public ResponseData Result()
        {
            _response.Body = _body.ToArray();
            return _response;
        }

        public override string GetUriPath() => _path;
        public override string GetQueryString() => _query;
        public override string GetRawUrl() => _request.RawUrl;
        public override string GetHttpVerbName() => _request.Verb;
        public override string GetHttpVersion() => _request.Protocol;
        public override string GetRemoteAddress() => _request.RemoteAddress;
        public override int GetRemotePort() => _request.RemotePort;
        public override string GetLocalAddress() => _request.LocalAddress;
        public override int GetLocalPort() => _request.LocalPort;
        public override string GetServerName() => _request.LocalAddress;
        public override string GetFilePath() => _path;
        public override string GetFilePathTranslated() => MapPath(_path);
        /// <summary>
        /// Always empty, unlike IIS, which splits any extra path after a handler's file into
        /// PathInfo. Here the whole path is the file path.
        /// </summary>
        public override string GetPathInfo() => "";
        public override string GetAppPath() => HttpRuntime.AppDomainAppVirtualPath;
        public override string GetAppPathTranslated() => HttpRuntime.AppDomainAppPath;

        public override string MapPath(string virtualPath)
        {
            // Mono passes paths such as "//Content/a.txt" (app path "/" joined to an absolute path).
            string relative = virtualPath.TrimStart('~').TrimStart('/');
            return Path.Combine(HttpRuntime.AppDomainAppPath, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index) => _known[index];

        public override string GetUnknownRequestHeader(string name)
        {
            foreach (string[] header in _unknown)
                if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase)) return header[1];
            return null;
        }

        public override string[][] GetUnknownRequestHeaders() => _unknown.ToArray();
        public override byte[] GetPreloadedEntityBody() => _request.Body;
        public override int GetPreloadedEntityBodyLength() => _request.Body.Length;
        public override int GetTotalEntityBodyLength() => _request.Body.Length;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override int ReadEntityBody(byte[] buffer, int size) => 0;

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _response.Status = statusCode;
            _response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            _response.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            _response.Headers.Add(new[] { name, value });
        }

        /// <summary>
        /// Output is only buffered here and goes out after the request has ended, unlike IIS, which
        /// can send flushed output while the request still runs. FlushResponse below sends nothing
        /// either.
        /// </summary>
        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _headersSent = true;
            _body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
                SendResponseFromFile(file.SafeFileHandle.DangerousGetHandle(), offset, length, file);
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (var file = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read))
                SendResponseFromFile(handle, offset, length, file);
        }

        void SendResponseFromFile(IntPtr handle, long offset, long length, FileStream file)
        {
            _headersSent = true;
            file.Seek(offset, SeekOrigin.Begin);
            var buffer = new byte[64 * 1024];
            for (long left = length < 0 ? file.Length - offset : length; left > 0;)
            {
                int read = file.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                if (read <= 0) break;
                _body.Write(buffer, 0, read);
                left -= read;
            }
        }

        public override bool HeadersSent() => _headersSent;
        public override void FlushResponse(bool finalFlush) { _headersSent = true; }

        // Mono's error path ends a request with FlushResponse + CloseConnection only, so either call ends it.
        public override void EndOfRequest() => Done.Set();
        public override void CloseConnection() => Done.Set();
    }
}
