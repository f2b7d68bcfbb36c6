/*
 * Hosts the Comparer service type in this process with WCF's ServiceHost on a free loopback port.
 * Each contract gets a BasicHttpBinding endpoint at its own relative address. The host opens once
 * before the fixture's tests and closes after them. Each test calls one endpoint through its
 * client at the matching address suffix and expects a FaultException<ExceptionDetail> whose
 * message chain mentions a licence.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using NUnit.Framework;
using Taldetix.Document.Services.Compare;
using Sample = Taldetix.Document.Services.Compare.Sample.CompareProxy;

namespace TestCompareProxy
{
    /// <summary>
    /// Comparer's SOAP contracts served by WCF's ServiceHost on 127.0.0.1 (the part IIS plays on Windows),
    /// called through each Taldetix.Document.Services.Compare.Sample client. No licence exists here, so each call comes back with the licence fault.
    /// </summary>
    [TestFixture]
    public class ComparerServiceHostTests
    {
        private ServiceHost _host;
        private string _address;

        [OneTimeSetUp]
        public void StartHost()
        {
            // Port 0 asks the operating system for any free port. The listener is stopped again
            // once the number is read, so the host can bind it.
            var freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            _address = "http://127.0.0.1:" + ((IPEndPoint)freePort.LocalEndpoint).Port + "/Comparer/";
            freePort.Stop();

            _host = new ServiceHost(typeof(Comparer), new Uri(_address));
            // Relative addresses are appended to the base address, so clients reach this endpoint
            // at _address + "5.0".
            _host.AddServiceEndpoint(typeof(IComparer), new BasicHttpBinding(), "5.0");
            _host.AddServiceEndpoint(typeof(IComparerInfo), new BasicHttpBinding(), "info");
            _host.AddServiceEndpoint(typeof(IComparerChunked), new BasicHttpBinding(), "5.2");
            _host.AddServiceEndpoint(typeof(IComparerQueued), new BasicHttpBinding(), "queued");
            var legacy = _host.AddServiceEndpoint(typeof(ILegacyComparer), new BasicHttpBinding(), "1.1");
            // Mono's WCF skips the contract's [XmlSerializerFormat]; without this Execute2's XmlDocument reply can't be written.
            foreach (var operation in legacy.Contract.Operations)
                if (operation.Behaviors.Find<XmlSerializerOperationBehavior>() == null)
                    operation.Behaviors.Add(new XmlSerializerOperationBehavior(operation));
            // Without exception detail in faults, clients receive a plain FaultException, and
            // Assert.Throws<FaultException<ExceptionDetail>> would fail.
            _host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            _host.Open();
        }

        [OneTimeTearDown]
        public void StopHost()
        {
            _host.Close();
        }

        private static void AssertLicenceFault(TestDelegate call)
        {
            var fault = Assert.Throws<FaultException<ExceptionDetail>>(call);
            var text = "";
            // The licence text may sit in any inner exception, so every message down the
            // InnerException chain is joined.
            for (var detail = fault.Detail; detail != null; detail = detail.InnerException)
                text += detail.Message + " ";
            StringAssert.Contains("licen", text.ToLowerInvariant());
        }

        [Test]
        public void TestLegacyClientExecute2()
        {
            var client = new Sample.LegacyComparerClient(new BasicHttpBinding(), new EndpointAddress(_address + "1.1"));
            // The byte arrays are not documents. The call is expected to fail on the licence
            // before their content matters.
            AssertLicenceFault(() => client.Execute2(new byte[] { 1 }, new byte[] { 2 }, Sample.CompareResponseFlags.Both, ""));
        }

        [Test]
        public void TestV5ClientExecute()
        {
            var client = new Sample.ComparerClient(new BasicHttpBinding(), new EndpointAddress(_address + "5.0"));
            AssertLicenceFault(() => client.Execute(new byte[] { 1 }, new byte[] { 2 }, Sample.ResponseOptions.Rtf, ""));
        }

        [Test]
        public void TestV52ChunkedClientCompare()
        {
            // The 5.2 contract asks for EncryptAndSign; Mono's WCF does not enforce ProtectionLevel, so plain BasicHttpBinding carries it.
            var client = new Sample.ComparerChunkedClient(new BasicHttpBinding(), new EndpointAddress(_address + "5.2"));
            AssertLicenceFault(() => client.Compare(Guid.NewGuid(), Guid.NewGuid(), Sample.ResponseOptions.Rtf, ""));
        }
    }
}
