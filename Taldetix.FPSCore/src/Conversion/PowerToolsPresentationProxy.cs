/*
 * Wraps a presentation stream in an OpenXML PowerTools PmlDocument under the given short file
 * name, copying non-memory streams into a MemoryStream first; Doc is what PPTXProcessor hands to
 * PageExtractingFileProvider to cut out single slides.
 */
using System.IO;
using OpenXmlPowerTools;

namespace Taldetix.FPSCore.Classes.Conversion
{
    public class PowerToolsPresentationProxy
    {
        private readonly PmlDocument _doc;

        public PowerToolsPresentationProxy(Stream sourceData, string shortFileName)
        {
            var ms = ToMemoryStream(sourceData);
            _doc = new PmlDocument(shortFileName, ms);
            ms.Dispose();
        }

        public PmlDocument Doc => _doc;

        private MemoryStream ToMemoryStream(Stream sourceData)
        {
            if (sourceData is MemoryStream)
                return (MemoryStream) sourceData;

            var ms = new MemoryStream();
            sourceData.CopyTo(ms);
            return ms;
        }
    }
}
