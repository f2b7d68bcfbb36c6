namespace Taldetix.Document.Services.Compare.Sample.CompareProxy
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Net.Security;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.ServiceModel;

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "CompareResponseFlags", Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/")]
    public enum CompareResponseFlags
    {
        [EnumMemberAttribute()]
        Rtf,
        [EnumMemberAttribute()]
        Xml,
        [EnumMemberAttribute()]
        Both,
        [EnumMemberAttribute()]
        DocX,
        [EnumMemberAttribute()]
        Pdf,
        [EnumMemberAttribute()]
        DocXWithXml,
        [EnumMemberAttribute()]
        PdfWithXml
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace = "http://taldetix.com/compareservices/1.1/comparewebservice/",
        ConfigurationName = "CompareProxy.ILegacyComparer")]
    public interface ILegacyComparer
    {
        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/1.1/comparewebservice/Authenticate",
            ReplyAction = "http://taldetix.com/compareservices/1.1/comparewebservice/AuthenticateResponse")]
        AuthenticateResponse Authenticate(AuthenticateRequest request);

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/1.1/comparewebservice/Execute",
            ReplyAction = "http://taldetix.com/compareservices/1.1/comparewebservice/ExecuteResponse")]
        ExecuteResponse Execute(ExecuteRequest request);

        [OperationContractAttribute(
            Action = "http://taldetix.com/compareservices/1.1/comparewebservice/Execute2",
            ReplyAction = "http://taldetix.com/compareservices/1.1/comparewebservice/Execute2Response")]
        Execute2Response Execute2(Execute2Request request);
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LegacyComparerClient : ClientBase<ILegacyComparer>, ILegacyComparer
    {
        public LegacyComparerClient()
        {
        }

        public LegacyComparerClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public LegacyComparerClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public LegacyComparerClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public LegacyComparerClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        AuthenticateResponse ILegacyComparer.Authenticate(AuthenticateRequest request)
        {
            return this.Channel.Authenticate(request);
        }

        public bool Authenticate(string sDomain, string sUser, string sPass)
        {
            AuthenticateRequest inValue = new AuthenticateRequest();
            inValue.Body = new AuthenticateRequestBody();
            inValue.Body.sDomain = sDomain;
            inValue.Body.sUser = sUser;
            inValue.Body.sPass = sPass;
            var retVal = ((ILegacyComparer)(this)).Authenticate(inValue);
            return retVal.Body.AuthenticateResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ExecuteResponse ILegacyComparer.Execute(ExecuteRequest request)
        {
            return this.Channel.Execute(request);
        }

        public void Execute(CompareResponseFlags flags, string compareOptions)
        {
            ExecuteRequest inValue = new ExecuteRequest();
            inValue.Body = new ExecuteRequestBody();
            inValue.Body.flags = flags;
            inValue.Body.compareOptions = compareOptions;
            ((ILegacyComparer)(this)).Execute(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        Execute2Response ILegacyComparer.Execute2(Execute2Request request)
        {
            return this.Channel.Execute2(request);
        }

        public CompareResult Execute2(byte[] original, byte[] modified, CompareResponseFlags flags, string compareOptions)
        {
            Execute2Request inValue = new Execute2Request();
            inValue.Body = new Execute2RequestBody();
            inValue.Body.original = original;
            inValue.Body.modified = modified;
            inValue.Body.flags = flags;
            inValue.Body.compareOptions = compareOptions;
            var retVal = ((ILegacyComparer)(this)).Execute2(inValue);
            return retVal.Body.Execute2Result;
        }
    }
}
