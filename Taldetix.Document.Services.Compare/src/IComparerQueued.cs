/*
 * Declares a WCF service contract for queued comparisons whose operations are both one-way, so
 * callers get no reply or fault back; parameters travel as a string-to-string dictionary.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
namespace Taldetix.Document.Services.Compare
{
	/// <summary>
	/// The contract definition for the IComparerQueued interface.
	/// </summary>
	[ServiceContract(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
	public interface IComparerQueued
    {
        /// <summary>
        /// Queued ASYNC compare handling...
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteQueued", IsOneWay = true)]
        void ExecuteQueued(Dictionary<string, string> dicQueueParams);
        
        /// <summary>
        /// Same one-way dispatch as ExecuteQueued, with a handler name passed alongside the
        /// dictionary.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/ExecuteQueuedCustom", IsOneWay = true)]
        void ExecuteQueuedCustom(Dictionary<string, string> dicQueueParams, string sCustomHandler);
  	}
}
