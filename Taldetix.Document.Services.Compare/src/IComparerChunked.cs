using System;
using System.Collections.Generic;
using System.ServiceModel;
namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// The contract definition for the IComparerChunked interface.
    /// </summary>
    [ServiceContract(Namespace = "http://taldetix.com/compareservices/5.2/comparewebservice/")]
    public interface IComparerChunked : IComparerInfo
    {
        /// <summary>
        /// Initialise the use of a given logical file ID. If the operation completes sucessfully a Guid is returned which uniquely identifies the
        /// file within this comparer instance's context;
        /// </summary>
        /// <returns>The guid which identifes the file within this comparer instance's context.</returns>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.2/comparewebservice/InitialiseFile", ReplyAction = "http://taldetix.com/compareservices/5.2/comparewebservice/InitialiseFileResponse")]
        [FaultContract(typeof(string))]
        Guid InitialiseFile(string fileID, long sizeBytes);

        /// <summary>
        /// Release the use of a given file to the comparer instance.
        /// </summary>
        /// <param name="fileGuid">The guid which identifies the file within this comparer instance's context.</param>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseFile", ReplyAction = "http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseFileResponse")]
        [FaultContract(typeof(string))]
        void ReleaseFile(Guid fileGuid);

        /// <summary>
        /// Release all uploaded files to the comparer instance.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.2/comparewebservice/ReleaseAll", IsOneWay = true)]
        void ReleaseAll();

        /// <summary>
        /// Appends a chunk of a file for use within a chunked compare/benchmark operation...
        /// </summary>
        /// <param name="guidFile">The guid which identifes the file within this comparer instance's context.</param>
        /// <param name="fileChunk">A chunk of this file.</param>
        /// <param name="previousBytesSent">Bytes sent prior to this chunk (for verification purposes).</param>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.2/comparewebservice/AppendOriginalFile", ReplyAction = "http://taldetix.com/compareservices/5.2/comparewebservice/AppendOriginalFileResponse")]
        [FaultContract(typeof(string))]
        void AppendFile(Guid guidFile, byte[] fileChunk, long previousBytesSent);

        /// <summary>
        /// Performs a single document comparison using this instance of the specified IComparer intercase.
        /// </summary>
        /// <param name="guidOriginalFile">The guid which identifies the original file.</param>
        /// <param name="guidModifiedFile">The guid which identifies the modified file.</param>
        /// <param name="ResponseOption">The standard response options.</param>
        /// <param name="CompareOptions">The set of policy/options driving the compare engine.</param>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.2/comparewebservice/Compare", ReplyAction = "http://taldetix.com/compareservices/5.2/comparewebservice/CompareResponse")]
        [FaultContract(typeof(string))]
        CompareResults Compare(Guid guidOriginalFile, Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions);

        /// <summary>
        /// Performs a single document comparison using this instance of the specified IComparer implementation and with comparison parameters from execParams.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.2/comparewebservice/CompareEx", ReplyAction = "http://taldetix.com/compareservices/5.2/comparewebservice/CompareExResponse")]
        [FaultContract(typeof(string))]
        CompareResults CompareEx(ChunkedExecuteParams executeParams);

        /// <summary>
        /// Simply coordinates a timing run over N iterations - but using chunked files.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.2/comparewebservice/Benchmark", ReplyAction = "http://taldetix.com/compareservices/5.2/comparewebservice/BenchmarkResponse")]
        [FaultContract(typeof(string))]
        PerformanceResults Benchmark(Guid guidOriginalFile, Guid guidModifiedFile, ResponseOptions ResponseOption, string CompareOptions);
    }
}
