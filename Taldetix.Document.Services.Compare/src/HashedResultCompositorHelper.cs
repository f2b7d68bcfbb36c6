using log4net;
using Taldetix.Document.Services.Utilities;
using System.ServiceModel;
using Taldetix.ProcessMemoryManager;
using Taldetix.Document.Services.Compare.Compositors;
using Taldetix.Document.Services.HashedResultCaching;
using Taldetix.Fcs.Base;
using Interop.WSCompose;
using Taldetix.Document.Services.MetadataScrubbing;
namespace Taldetix.Document.Services.Compare
{
}
