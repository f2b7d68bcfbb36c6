using System.Web;

namespace Taldetix.FPSCore.Classes
{
    /// <summary>
    /// MIME type of a file extension, given with or without its leading dot.
    /// </summary>
    public static class MimeTypeMap
    {
        public static string GetMimeType(string extension)
        {
            return MimeMapping.GetMimeMapping("file." + (extension ?? "").TrimStart('.'));
        }
    }
}
