using System;
using System.Collections.Generic;
using System.ServiceModel;
namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// The contract definition for the IComparer interface.
    /// </summary>
    [ServiceContract(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public interface IComparer : IComparerInfo
    {
        /// <summary>
        /// The Action and ReplyAction URIs are part of the wire contract, so existing clients stop
        /// matching if they change. Execute takes both documents whole in a single message, so the
        /// message size limits apply to both documents together.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/Execute", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteResponse")]
        CompareResults Execute(byte[] OriginalData, byte[] ModifiedData, ResponseOptions ResponseOption, string CompareOptions = "");
        
        /// <summary>
        /// ExecuteEx takes the same kind of comparison request, wrapped in one parameter object.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteEx", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteExResponse")]
        CompareResults ExecuteEx(ExecuteParams execParams);

        /// <summary>
        /// Determine if the comparer instance is running and ready to accept requests for processing.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/Ping", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/PingResponse")]
        CompareResults Ping();
        
    }
}
