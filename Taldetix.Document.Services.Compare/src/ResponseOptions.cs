/*
 * Defines a flags enum of compare outputs in which each base format owns one bit and the combined
 * members are bitwise ORs, so single outputs are tested by masking bits.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Taldetix.Document.Services.Compare
{
    #region ...since 4.2...

    /// <summary>
    /// Enumeration of available compare response options.
    /// </summary>
    [Flags, DataContract(Namespace = "http://taldetix.com/compareservices/5.0/comparewebservice/")]
    public enum ResponseOptions
    {
        [EnumMember]
        Rtf = 0x0001,
        [EnumMember]
        Xml = 0x0002,
        /// <summary>
        /// Xml is the summary bit, and every WithSummary member adds it to a base format, e.g. Rtf
        /// | Xml = 0x0001 | 0x0002 = 0x0003.
        /// </summary>
        [EnumMember]
        RtfWithSummary = Rtf | Xml,
        [EnumMember]
        Wdf = 0x0004,
        [EnumMember]
        WdfWithSummary = Wdf | Xml,
        [EnumMember]
        Doc = 0x0008,
        [EnumMember]
        DocWithSummary = Doc | Xml,
        [EnumMember]
        DocX = 0x0010,
        [EnumMember]
        DocXWithSummary = DocX | Xml,
        [EnumMember]
        Pdf = 0x0020,
        [EnumMember]
        PdfWithSummary = Pdf | Xml,
        /// <summary>
        /// RedlinMl has its own bit, so it can be requested alongside a document format, as the
        /// members below do.
        /// </summary>
        [EnumMember]
        RedlinMl = 0x0040,
        [EnumMember]
        RedlinMlAndRtf = RedlinMl | Rtf,
        [EnumMember]
        RedlinMlAndSummary = RedlinMl | Xml,
        /// <summary>
        /// Three bits combined: 0x0040 | 0x0001 | 0x0002 = 0x0043.
        /// </summary>
        [EnumMember]
        RedlinMlAndRtfAndSummary = RedlinMl | Rtf | Xml,
        [EnumMember]
        RedlinMlAndDoc = RedlinMl | Doc,
        [EnumMember]
        RedlinMlAndDocAndSummary = RedlinMl | Doc | Xml,
        [EnumMember]
        RedlinMlAndDocX = RedlinMl | DocX,
        [EnumMember]
        RedlinMlAndDocXAndSummary = RedlinMl | DocX | Xml,
        [EnumMember]
        RedlinMlAndPdf = RedlinMl | Pdf,
        [EnumMember]
        RedlinMlAndPdfAndSummary = RedlinMl | Pdf | Xml,
    }
    #endregion
}
