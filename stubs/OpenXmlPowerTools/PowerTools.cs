// Stand-in for OpenXmlPowerTools (presentation documents and slide extraction): holds the bytes; building a deck keeps the chosen slides of one source package and drops the others.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

namespace OpenXmlPowerTools
{
    public class PmlDocument
    {
        private readonly byte[] _bytes;

        public PmlDocument(string fileName, MemoryStream memoryStream)
        {
            FileName = fileName;
            _bytes = memoryStream.ToArray();
        }

        public string FileName { get; }

        public void WriteByteArray(Stream stream)
        {
            stream.Write(_bytes, 0, _bytes.Length);
        }
    }

    public class SlideSource
    {
        public SlideSource(PmlDocument source, int start, int count, bool keepMaster)
        {
            PmlDocument = source;
            Start = start;
            Count = count;
            KeepMaster = keepMaster;
        }

        public PmlDocument PmlDocument { get; }
        public int Start { get; }
        public int Count { get; }
        public bool KeepMaster { get; }
    }

    public static class PresentationBuilder
    {
        /// <summary>
        /// The slides named by the sources, in their order in the deck; all sources must be the same
        /// document. Masters and layouts stay.
        /// </summary>
        public static PmlDocument BuildPresentation(List<SlideSource> sources)
        {
            var source = sources[0].PmlDocument;
            if (sources.Any(s => s.PmlDocument != source))
            {
                throw new NotSupportedException("Joining slides of several presentations is not done by this stand-in.");
            }
            var keep = new HashSet<int>(sources.SelectMany(s => Enumerable.Range(s.Start, s.Count)));
            var ms = new MemoryStream();
            source.WriteByteArray(ms);
            using (var doc = PresentationDocument.Open(ms, true))
            {
                var part = doc.PresentationPart;
                var ids = part.Presentation.SlideIdList.Elements<SlideId>().ToList();
                for (int i = 0; i < ids.Count; i++)
                {
                    if (!keep.Contains(i))
                    {
                        var slidePart = part.GetPartById(ids[i].RelationshipId);
                        ids[i].Remove();
                        part.DeletePart(slidePart);
                    }
                }
                part.Presentation.Save();
            }
            return new PmlDocument(source.FileName, ms);
        }
    }
}
