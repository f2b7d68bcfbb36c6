/*
 * Parses RedlineML XML from a TextReader into the object model in a single pass. Each part whose
 * type attribute names a StoryType becomes a Story. Each p inside it becomes a Paragraph, and the
 * paragraph's direct t, ins, del, moveFrom and moveTo children become TextRuns and Changes, kept
 * in document order. Execute loads the whole reader.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Taldetix.RedlineML.ObjectModel;

namespace Taldetix.RedlineML.Reader
{
    /// <summary>
    /// Reads the RedlineML XML (root, part, p, t, ins, del, moveFrom, moveTo) into a RedlineDocument.
    /// Unknown elements and part types are skipped.
    /// </summary>
    public class RedlineMLReader
    {
        private readonly TextReader _reader;

        public RedlineMLReader(TextReader reader)
        {
            _reader = reader;
        }

        public RedlineDocument Execute()
        {
            // PreserveWhitespace keeps spaces in text exactly as written, which matters because
            // changes are later located by character offsets.
            var root = XDocument.Load(_reader, LoadOptions.PreserveWhitespace).Root;
            var doc = new RedlineDocument();
            foreach (var part in root.Elements("part"))
            {
                StoryType type;
                // Parsing ignores case; a missing type attribute converts to null, fails the
                // parse, and the part is skipped.
                if (!Enum.TryParse((string)part.Attribute("type"), true, out type))
                    continue;
                var story = new Story { Type = type, Id = (string)part.Attribute("id") };
                foreach (var p in part.Elements("p"))
                    story.Children.Add(ReadParagraph(p));
                doc.Children.Add(story);
            }
            return doc;
        }

        private static Paragraph ReadParagraph(XElement p)
        {
            // Only the exact values "ins" and "del" mark a paragraph; any other value or no
            // attribute gives Equal.
            var mark = (string)p.Attribute("mark");
            var para = new Paragraph
            {
                Mark = mark == "ins" ? ChangeType.Insert : mark == "del" ? ChangeType.Delete : ChangeType.Equal
            };
            foreach (var e in p.Elements())
            {
                ChangeType type;
                // Only direct children of p are read, and element names are matched by local name
                // regardless of namespace.
                switch (e.Name.LocalName)
                {
                    case "t":
                        para.Children.Add(new TextRun { Text = e.Value });
                        continue;
                    case "ins": type = ChangeType.Insert; break;
                    case "del": type = ChangeType.Delete; break;
                    case "moveFrom": type = ChangeType.MoveFrom; break;
                    case "moveTo": type = ChangeType.MoveTo; break;
                    default: continue;
                }
                // A missing n attribute gives number 0 (unnumbered), while a non-integer n makes
                // the conversion throw; Value joins the text of all descendants.
                para.Children.Add(new Change { Type = type, Number = (int?)e.Attribute("n") ?? 0, Text = e.Value });
            }
            return para;
        }
    }
}
