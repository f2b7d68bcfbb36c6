using System;

namespace Taldetix.Document.Services.Utilities
{
    public enum FileRole
    {
        Original,
        Modified
    }

    /// <summary>
    /// How PDF input is turned into text: SliceColumns reads each column in turn, RemoveHeadersFooters drops each page's first and last line.
    /// </summary>
    [Flags]
    public enum ConversionFlags
    {
        SliceColumns = 0x1,
        RemoveHeadersFooters = 0x2
    }

    /// <summary>
    /// One input document on its way to the compositor: RtfConversion fills in the format found and, where it had to
    /// convert, the converted data and the time it took (milliseconds).
    /// </summary>
    public class ConversionData
    {
        public byte[] Data { get; set; }
        public FileRole DataType { get; set; }
        public string OriginalFileType { get; set; }
        public bool RequireConversion { get; set; }
        public bool IsConverted { get; set; }
        public long TimeTaken { get; set; }
    }
}
