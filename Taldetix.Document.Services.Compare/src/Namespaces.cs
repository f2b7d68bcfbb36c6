// Namespaces the usings of this assembly name; nothing in the visible code uses a member of them.
namespace Compositor { }
namespace Cch { }
namespace Taldetix.Document.Services.Compare.Compositors { }
namespace Taldetix.Document.Services.HashedResultCaching { }
namespace Taldetix.Document.Services.MetadataScrubbing { }
namespace Taldetix.ProcessMemoryManager { }
namespace Taldetix.Fcs.Base.Clients { }
