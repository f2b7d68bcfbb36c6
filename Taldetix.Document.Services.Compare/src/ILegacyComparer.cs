using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// The contract definition for the legacy IComparer interface using XmlSerialization...
    /// </summary>
    [ServiceContract(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    [XmlSerializerFormat]
    public interface ILegacyComparer
    {
        /// <summary>
        /// Authenticate with the IComparer instance using login credentials.
        /// </summary>
        /// <param name="sDomain">The name of the account to authenticate with.</param>
        /// <param name="sUser">The name of the user to authenticate with.</param>
        /// <param name="sPass">The encrpyted password to authenticate with.</param>
        /// <returns>The result of the attempted authentication.</returns>
        [OperationContract(Action = "http://taldetix.com/compareservices/1.1/comparewebservice/Authenticate", ReplyAction = "http://taldetix.com/compareservices/1.1/comparewebservice/AuthenticateResponse")]
        bool Authenticate(string sDomain, string sUser, string sPass);
        
        /// <summary>
        /// The 1.1 namespace and action URIs are kept separate from the 5.x contracts, so older
        /// clients keep resolving to these operations. This Execute passes no document data and
        /// returns nothing.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/1.1/comparewebservice/Execute", ReplyAction = "http://taldetix.com/compareservices/1.1/comparewebservice/ExecuteResponse")]
        void Execute(CompareResponseFlags flags, string compareOptions);

        /// <summary>
        /// Execute2 sends both documents whole and returns the legacy CompareResult type, not
        /// CompareResults. Because the contract uses XmlSerializerFormat, changing member names or
        /// types changes the XML that existing callers expect.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/1.1/comparewebservice/Execute2", ReplyAction = "http://taldetix.com/compareservices/1.1/comparewebservice/Execute2Response")]
        CompareResult Execute2(byte[] original, byte[] modified, CompareResponseFlags flags, string compareOptions);
	}
}
