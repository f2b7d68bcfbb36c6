namespace Interop.WSCompose
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Status of an asynchronous compose, returned by status(). No member is called.
    /// </summary>
    [ComImport, Guid("2C6B9E3A-7F14-4B8D-A5E2-91D04C3F6B57")]
    public interface IWSAsyncCompositorStatus
    {
    }
}
