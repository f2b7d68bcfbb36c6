using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
namespace Taldetix.Document.Services.Compare
{
    /// <summary>
    /// The contract definition for the IComparerInfo interface.
    /// </summary>
    [ServiceContract(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public interface IComparerInfo
    {
        /// <summary>
        /// Authenticate with the IComparer instance using login credentials.
        /// </summary>
        /// <param name="sRealm">The name of the account to authenticate with.</param>
        /// <param name="sUser">The name of the user to authenticate with.</param>
        /// <param name="sPassword">The encrpyted password to authenticate with.</param>
        /// <returns>The result of the attempted authentication.</returns>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/Authenticate", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/AuthenticateResponse")]
        bool Authenticate(string sRealm, string sUser, string sPassword);

        /// <summary>
        /// Retrieves the version of thse component...
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetVersion", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetVersionResponse")]
        string GetVersion();

        /// <summary>
        /// Retrieves the version of the compositor within the component...
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersion", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetCompositorVersionResponse")]
        string GetCompositorVersion();

        #region since 9.1.1...

        /// <summary>
        /// Retrieves the option set for this comparer instance...
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSet", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetOptionsSetResponse")]
        string GetOptionsSet();

        /// <summary>
        /// Sets the option set for this comparer instance...
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSet", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/SetOptionsSetResponse")]
        bool SetOptionsSet(string sOptionsSet);

        #endregion

        /// <summary>
        /// Gets a unique id for this instance of compare service.
        /// </summary>
        [OperationContract(Action = "http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallationId", ReplyAction = "http://taldetix.com/compareservices/5.0/comparewebservice/GetInstallationId")]
        string GetInstallationId();
    }
}
