/*
 * COM surface of a compositor that opens a source, composes it to a destination, saves and prints.
 * Composing can run synchronously or asynchronously. Options and highlight styles are set first.
 * Because this is a ComImport interface, the runtime binds calls by declaration order and by
 * DispId rather than through the C# base interface. That is why SetOption and SetStringOption from
 * IWSCompOpts are declared again here with their matching IDs. After ComposeAsync, progress and
 * messages are read through the objects that status and notificationList return.
 */
namespace Interop.WSCompose
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security;

    [ComImport, Guid("607C6A64-E592-4B11-AC5A-FBB807821B50"), ComVisible(false)]
    public interface IWSCompositor2 : IWSCompOpts
    {
        /// <summary>
        /// Declaration order here sets which native slot each call reaches, so moving or inserting
        /// a member redirects every call after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void SetOption([In] int optID, [In] int value);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void Open([In, MarshalAs(UnmanagedType.BStr)] string Source);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Save([In, MarshalAs(UnmanagedType.BStr)] string destination);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void SetStringOption([In] int optID, [In, MarshalAs(UnmanagedType.BStr)] string value);
        /// <summary>
        /// Composes Source straight into destination without a separate Open and Save; generateJob
        /// is passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void Compose([In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string destination, [In] bool generateJob);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void SetDialogResult([In] WSDialogResult dialogResult);
        /// <summary>
        /// printServer is handed over as a raw IUnknown pointer, so any COM object can be passed,
        /// or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void Print([In, MarshalAs(UnmanagedType.BStr)] string documentName, [In, MarshalAs(UnmanagedType.IUnknown)] object printServer);
        /// <summary>
        /// Takes the same arguments as Compose but does not wait for the result; the outcome has to
        /// be read back through status().
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void ComposeAsync([In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string destination, [In] bool generateJob);
        /// <summary>
        /// The three colours are plain ints, and openBrace and closeBrace travel as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)]
        void SetHighlightStyle([In] int styleType, [In] int format, [In, MarshalAs(UnmanagedType.BStr)] string openBrace, [In, MarshalAs(UnmanagedType.BStr)] string closeBrace, [In] int textColor, [In] int backColor, [In] int highColor);
        /// <summary>
        /// Returns a separate COM object describing the state of the last asynchronous compose.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        IWSAsyncCompositorStatus status();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        IWSNotificationList notificationList();
    }
}
