/*
 * Each single format is a distinct bit, and each RedlineMl combination ORs bit 64 with one other
 * format, e.g. RedlineMlAndRtf is 65.
 */
namespace CompareProxy
{
    public enum ResponseFormat
    {
        Rtf = 1 << 0,
        Xml = 1 << 1,
        Wdf = 1 << 2,
        Doc = 1 << 3,
        DocX = 1 << 4,
        Pdf = 1 << 5,
        RedlineMl = 1 << 6,
        RedlineMlAndRtf = RedlineMl | Rtf,
        RedlineMlAndDoc = RedlineMl | Doc,
        RedlineMlAndDocX = RedlineMl | DocX,
        RedlineMlAndPdf = RedlineMl | Pdf
    }
}
