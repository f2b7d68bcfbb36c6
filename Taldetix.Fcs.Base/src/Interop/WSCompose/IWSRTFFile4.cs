namespace Interop.WSCompose
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The compositor's input file: the document is handed over either as a buffer or as a file
    /// name. Only the two setters the input buffers use are declared.
    /// </summary>
    [ComImport, Guid("8E0F2B6C-4D1A-4F63-9C1E-3B7A5D2E9F41")]
    public interface IWSRTFFile4
    {
        [DispId(1)]
        byte[] InputFileBuffer { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] [param: In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] set; }
        [DispId(2)]
        string InputFileName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
