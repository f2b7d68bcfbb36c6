namespace Interop.WSCompose
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The compositor's notification list, returned by notificationList(). No member is called.
    /// </summary>
    [ComImport, Guid("B47D1E92-3A5C-4E08-8F6B-D2C91A7E4035")]
    public interface IWSNotificationList
    {
    }
}
