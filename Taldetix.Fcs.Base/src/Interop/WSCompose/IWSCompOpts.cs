/*
 * COM interface that passes numeric and string options to an unmanaged object by option ID. The
 * compositor interfaces declare these two methods again with the same dispatch IDs, 1 and 4.
 */
namespace Interop.WSCompose
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security;

    [ComImport, Guid("45C501FB-B63B-4EE7-8B5F-7254BC1E1B12")]
    public interface IWSCompOpts
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void SetOption([In] int optID, [In] int value);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void SetStringOption([In] int optID, [In, MarshalAs(UnmanagedType.BStr)] string value);
    }
}
