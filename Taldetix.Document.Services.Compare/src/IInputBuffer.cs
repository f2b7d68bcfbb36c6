/*
 * Wraps input document data so callers can attach it to a WSRTF file, copy it out, or write it to
 * disk.
 */
using Cch;
using Taldetix.Fcs.Base;
using Interop.WSCompose;
using STG = Interop.WSCompose.WSCompConstants.WSRTF_FILE_ACCESS_MODE_TYPES;

namespace Taldetix.Document.Services.Compare
{
    #region conveniently wrap both disk and memory based v2 cch

    public interface IInputBuffer
    {
        void AttachTo(IWSRTFFile4 wsrtfFile);

        byte[] ToByteArray();

        int Length { get; }
        
        void WriteTo(string filePath);

    }
    #endregion
}
