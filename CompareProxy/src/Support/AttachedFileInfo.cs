using System.IO;

namespace CompareProxy.Support
{
    /// <summary>
    /// One uploaded file: its content, its file name ("" when the upload had none) and a
    /// description.
    /// </summary>
    public class AttachedFileInfo
    {
        public AttachedFileInfo(Stream stream, string fileName, string description)
        {
            Stream = stream;
            FileName = fileName;
            Description = description;
        }

        public Stream Stream { get; }

        public string FileName { get; }

        public string Description { get; }
    }

    public static class FormDataUtils
    {
        /// <summary>
        /// The form's source and description values win; otherwise the source is the file name and
        /// the description the file's own.
        /// </summary>
        public static Taldetix.Document.Services.Compare.DocumentInfo BuildDocumentInfo(string sourceParam, string descriptionParam, AttachedFileInfo info,
            System.Collections.Generic.IReadOnlyDictionary<string, string> parameters)
        {
            return new Taldetix.Document.Services.Compare.DocumentInfo
            {
                DocumentSource = parameters.TryGetValue(sourceParam) ?? info.FileName ?? "",
                DocumentDescription = parameters.TryGetValue(descriptionParam) ?? info.Description
            };
        }
    }
}
