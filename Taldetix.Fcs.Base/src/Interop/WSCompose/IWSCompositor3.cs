/*
 * Extends the compositor with a hook for a saved document and a flag that switches the
 * notification list on or off. It also adds a RenderingOptions string that can be read and
 * written. As with IWSCompositor2, every inherited member is declared again so the runtime can
 * bind it. The declaration order is not the same as in IWSCompositor2, so the slots this interface
 * uses follow the order below rather than the base's. Calls still reach the same members by
 * dispatch ID, since each keeps the ID it has in IWSCompositor2.
 */
namespace Interop.WSCompose
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security;

    [ComImport, Guid("DF2CFBA9-232F-421D-A535-237F0E3BCB04")]
    public interface IWSCompositor3 : IWSCompositor2
    {
        /// <summary>
        /// Reordering these declarations changes which native method each early-bound call reaches,
        /// even though the dispatch IDs stay put.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void SetOption([In] int optID, [In] int value);
        /// <summary>
        /// The document goes in as an IUnknown pointer and the result comes back as an untyped
        /// object. Its dispatch ID lies outside the 1 to 12 range the other members use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10d)]
        object DocumentSaved([In, MarshalAs(UnmanagedType.IUnknown)] object Doc);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void Open([In, MarshalAs(UnmanagedType.BStr)] string Source);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Save([In, MarshalAs(UnmanagedType.BStr)] string destination);
        /// <summary>
        /// The getter and setter share one dispatch ID, as COM property accessors do.
        /// </summary>
        [DispId(5)]
        bool NotificationListEnabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(5)] set; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        IWSAsyncCompositorStatus status();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        IWSNotificationList notificationList();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void SetStringOption([In] int optID, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void SetDialogResult([In] WSDialogResult dialogResult);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void Print([In, MarshalAs(UnmanagedType.BStr)] string documentName, [In, MarshalAs(UnmanagedType.IUnknown)] object printServer);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void ComposeAsync([In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string destination, [In] bool generateJob);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void Compose([In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string destination, [In] bool generateJob);
        /// <summary>
        /// Both directions carry the string as a BSTR, so null and empty are marshalled as the
        /// runtime maps them for BSTR.
        /// </summary>
        [DispId(12)]
        string RenderingOptions { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
