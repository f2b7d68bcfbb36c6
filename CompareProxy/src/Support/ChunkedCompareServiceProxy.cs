using System;
using System.IO;
using System.Threading.Tasks;
using Taldetix.Document.Services.Compare;
using System.Net.Http;

namespace CompareProxy.Support
{
	/// <summary>
	/// WCF proxy to the chunked comparison service.  The source code for the WCF client is available via the IChunkedComparisonService.HelpText
	/// endpoint on the comparison service.  Added bits around that to implement the IComparer interface
	/// </summary>
	public class ChunkedCompareServiceProxy : IComparer, IComparerInfo, IDisposable
	{

        /// <summary>
        /// Every call goes through this WCF chunked contract. The class never creates or closes the
        /// proxy itself.
        /// </summary>
        private readonly CompareSvcProxy.IComparerChunked _proxy;


        public static bool CanDoInProcCompare
        {
            get { return true; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChunkedCompareServiceProxy"/> class.
        /// </summary>
        /// <param name="proxy">The WCF proxy to use.</param>
        public ChunkedCompareServiceProxy(CompareSvcProxy.IComparerChunked proxy)
		{
			_proxy = proxy;
		}

		/// <summary>
		/// Authenticates the specified s realm.
		/// </summary>
		/// <param name="sRealm">The s realm.</param>
		/// <param name="sUser">The s user.</param>
		/// <param name="sPassword">The s password.</param>
		/// <returns>
		/// <c>true</c> if authenticated.
		/// </returns>
		public bool Authenticate(string sRealm, string sUser, string sPassword)
		{
            // The credentials are passed to the service as given, and its boolean result is
            // returned directly.
            var res = _proxy.Authenticate(new CompareSvcProxy.AuthenticateRequest { sPassword = sPassword, sRealm = sRealm, sUser = sUser });
            return res.AuthenticateResult;
		}

		/// <summary>
		/// Authenticates the asynchronous.
		/// </summary>
		/// <param name="sRealm">The s realm.</param>
		/// <param name="sUser">The s user.</param>
		/// <param name="sPassword">The s password.</param>
		/// <returns>
		/// <c>true</c> if authenticated.
		/// </returns>
		public Task<bool> AuthenticateAsync(string sRealm, string sUser, string sPassword)
		{
            // None of the async members are implemented, so callers must use the synchronous
            // methods.
            throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <returns>
		/// The version.
		/// </returns>
		public string GetVersion()
		{
            return _proxy.GetVersion(new CompareSvcProxy.GetVersionRequest()).GetVersionResult;
		}

		/// <summary>
		/// Gets the version asynchronous.
		/// </summary>
		/// <returns>
		/// The version.
		/// </returns>
		public Task<string> GetVersionAsync()
		{
            throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the compositor version.
		/// </summary>
		/// <returns>
		/// The compositor version.
		/// </returns>
		public string GetCompositorVersion()
		{
            return _proxy.GetCompositorVersion(new CompareSvcProxy.GetCompositorVersionRequest()).GetCompositorVersionResult;
		}

		/// <summary>
		/// Gets the compositor version.
		/// </summary>
		/// <returns>
		/// The compositor version.
		/// </returns>
		public Task<string> GetCompositorVersionAsync()
		{
            throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the options set.
		/// </summary>
		/// <returns>
		/// The options set.
		/// </returns>
		public string GetOptionsSet()
		{
            return _proxy.GetOptionsSet(new CompareSvcProxy.GetOptionsSetRequest()).GetOptionsSetResult;
		}

		/// <summary>
		/// Gets the options set.
		/// </summary>
		/// <returns>
		/// The options set.
		/// </returns>
		public Task<string> GetOptionsSetAsync()
		{
            throw new NotImplementedException();
		}

		/// <summary>
		/// Sets the options set.
		/// </summary>
		/// <param name="sOptionsSet">The s options set.</param>
		/// <returns>
		/// <c>true</c> if set
		/// </returns>
		public bool SetOptionsSet(string sOptionsSet)
		{
            var res = _proxy.SetOptionsSet(new CompareSvcProxy.SetOptionsSetRequest {sOptionsSet = sOptionsSet});
            return res.SetOptionsSetResult;
		}

		public string GetInstallationId()
		{
            return _proxy.GetInstallationId(new CompareSvcProxy.GetInstallationIdRequest()).GetInstallationIdResult;
		}

		/// <summary>
		/// Sets the options set.
		/// </summary>
		/// <param name="sOptionsSet">The s options set.</param>
		/// <returns>
		/// <c>true</c> if set
		/// </returns>
		public Task<bool> SetOptionsSetAsync(string sOptionsSet)
		{
            throw new NotImplementedException();
		}

		/// <summary>
		/// Executes the specified original data.
		/// </summary>
		/// <param name="OriginalData">The original data.</param>
		/// <param name="ModifiedData">The modified data.</param>
		/// <param name="ResponseOption">The response option.</param>
		/// <param name="CompareOptions">The compare options.</param>
		/// <returns>
		/// The execution result
		/// </returns>
		public CompareResults Execute(byte[] OriginalData, byte[] ModifiedData, ResponseOptions ResponseOption, [System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.DefaultParameterValue("")] string CompareOptions)
		{
            // No DocumentInfo is set here, so ExecuteEx sends empty source and description fields.
            ExecuteParams p = new ExecuteParams
            {
                Original = OriginalData,
                Modified = ModifiedData,
                ResponseOption = ResponseOption,
                CompareOptions = CompareOptions
            };
            return ExecuteEx(p);
		}

		/// <summary>
		/// Executes the asynchronous.
		/// </summary>
		/// <param name="OriginalData">The original data.</param>
		/// <param name="ModifiedData">The modified data.</param>
		/// <param name="ResponseOption">The response option.</param>
		/// <param name="CompareOptions">The compare options.</param>
		/// <returns>
		/// The result.
		/// </returns>
		public Task<CompareResults> ExecuteAsync(byte[] OriginalData, byte[] ModifiedData, ResponseOptions ResponseOption, [System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.DefaultParameterValue("")] string CompareOptions)
		{
            throw new NotImplementedException();
		}

		/// <summary>
		/// Executes the ex.
		/// </summary>
		/// <param name="execParams">The exec parameters.</param>
		/// <returns>
		/// The execution result.
		/// </returns>
		public CompareResults ExecuteEx(ExecuteParams execParams)
        {
            // Missing document infos are allowed. In that case the service gets DocumentInfo
            // objects whose fields are null.
            string osource = execParams.OriginalDocumentInfo?.DocumentSource;
            string odesc = execParams.OriginalDocumentInfo?.DocumentDescription;

            string msource = execParams.ModifiedDocumentInfo?.DocumentSource;
            string mdesc = execParams.ModifiedDocumentInfo?.DocumentDescription;

            CompareProxy.CompareSvcProxy.ExecuteParams p =
                new CompareProxy.CompareSvcProxy.ExecuteParams
                {
                    Original = execParams.Original,
                    Modified = execParams.Modified,
                    CompareOptions = execParams.CompareOptions,
                    CompareOptionInfo = execParams.CompareOptionInfo,
                    OriginalDocumentInfo = new CompareSvcProxy.DocumentInfo
                    {
                        DocumentSource = osource,
                        DocumentDescription = odesc
                    },
                    ModifiedDocumentInfo = new CompareSvcProxy.DocumentInfo
                    {
                        DocumentSource = msource,
                        DocumentDescription = mdesc
                    },
                    ResponseOption = (CompareSvcProxy.ResponseOptions)execParams.ResponseOption
                };

            var res = RunComparison(p);
            // Only the Redline and RedlineMl fields are copied from the service result.
            return new CompareResults(new Taldetix.Document.Services.Compare.Comparer.ExecuteInfo
            {
                Redline = res.Redline,
                RedlineMl = res.RedlineMl
            });
        }

        /// <summary>
        /// Perform a compare against the proxy
        /// </summary>
        /// <param name="theParams">Parameters defining what to compare</param>
        /// <returns>The cpmpare results</returns>
        private CompareSvcProxy.CompareResults RunComparison(CompareSvcProxy.ExecuteParams theParams)
        {
            CompareSvcProxy.ResponseOptions opts = theParams.ResponseOption;
            // Null options become "" before FixRenderingOptions, so it never receives null.
            string cmpOpts = theParams.CompareOptions ?? "";
            CompareSvcProxy.DocumentInfo docInfoOrig = theParams.OriginalDocumentInfo;
            CompareSvcProxy.DocumentInfo docInfoMod = theParams.ModifiedDocumentInfo;

            cmpOpts = CompareProxyUtils.FixRenderingOptions(cmpOpts);

            // Handle converting the source files to byte[]
            Guid origGuid = AppendFile(_proxy, theParams.Original, "original");
            // Both files are uploaded before the compare. If the modified upload throws, the
            // original is not released, because it happens before the try.
            Guid modGuid = AppendFile(_proxy, theParams.Modified, "modified");
            try
            {
                CompareSvcProxy.ChunkedExecuteParams cep = new CompareSvcProxy.ChunkedExecuteParams
                {
                    Original = origGuid,
                    Modified = modGuid,
                    CompareOptions = cmpOpts,
                    ResponseOption = opts,
                    OriginalDocumentInfo = docInfoOrig,
                    ModifiedDocumentInfo = docInfoMod
                };

                // The service refers to the uploaded files by their GUIDs, so the document bytes
                // are not sent again with this call.
                return _proxy.CompareEx(cep);
            }
            finally
            {
                // The uploads are released whether the compare succeeds or fails, so the service
                // does not keep the file data after the call.
                _proxy.ReleaseFile(origGuid);
                _proxy.ReleaseFile(modGuid);
            }
        }

        /// <summary>
        /// Reads all the data in a byte array out of a stream.
        /// </summary>
        /// <param name="src">The source stream.</param>
        /// <returns></returns>
        protected byte[] ReadStream(Stream src)
        {
            using (MemoryStream mem = new MemoryStream())
            {
                // Reads in 4096-byte blocks until Read returns 0. A stream that is already at its
                // end gives an empty array.
                byte[] buf = new byte[4096];
                int rd = 0;
                while ((rd = src.Read(buf, 0, buf.Length)) > 0)
                {
                    mem.Write(buf, 0, rd);
                }
                return mem.ToArray();
            }
        }

        /// <summary>
        /// BEgin a job and return the id
        /// </summary>
        /// <param name="cc"></param>
        /// <param name="data"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static Guid AppendFile(CompareSvcProxy.IComparerChunked cc, byte[] data, string filename)
        {
            // The service is told the full length before the upload. A null data array throws
            // here, before any call to the service.
            Guid rsltGuid = cc.InitialiseFile(filename, data.Length);

            ComparerUploadStream us = new ComparerUploadStream(cc, rsltGuid);
            // The data is sent in blocks of 16384 bytes, e.g. a 40000-byte file goes up as 16384 +
            // 16384 + 7232.
            new MemoryStream(data).CopyTo(us, 16384);

            return rsltGuid;
        }

        /// <summary>
        /// Executes the ex asynchronous.
        /// </summary>
        /// <param name="execParams">The exec parameters.</param>
        /// <returns>
        /// The execution result.
        /// </returns>
        public Task<CompareResults> ExecuteExAsync(ExecuteParams execParams)
		{
            throw new NotImplementedException();
		}

		/// <summary>
		/// Pings this instance.
		/// </summary>
		/// <returns>
		/// The ping result.
		/// </returns>
		public CompareResults Ping()
		{
            // Ping is not supported and always throws.
            throw new NotImplementedException();
		}

		/// <summary>
		/// Pings the asynchronous.
		/// </summary>
		/// <returns>
		/// The ping result.
		/// </returns>
		public Task<CompareResults> PingAsync()
		{
            throw new NotImplementedException();
		}


		#region "IDisposable Support"

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			
		}
		#endregion
	}
}
