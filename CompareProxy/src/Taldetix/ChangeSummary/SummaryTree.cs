using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Taldetix.RedlineML.ObjectModel;

namespace Taldetix.ChangeSummary
{
    /// <summary>
    /// The change summary of a redline: a root whose children are one heading per story kind that has
    /// changes (each change, or run of consecutive changes in a paragraph, under it) and, first,
    /// "Suggested Changes": unchanged places that still hold text a replacement changed elsewhere.
    /// </summary>
    public class SummaryTree
    {
        private static readonly Tuple<StoryType, string>[] StoryHeadings =
        {
            Tuple.Create(StoryType.Header, "Header Changes"),
            Tuple.Create(StoryType.Footer, "Footer Changes"),
            Tuple.Create(StoryType.Footnote, "Footnote Changes"),
            Tuple.Create(StoryType.Endnote, "Endnote Changes"),
            Tuple.Create(StoryType.Comment, "Comment Changes"),
            Tuple.Create(StoryType.Body, "Main Document Changes"),
        };

        public SummaryNode CategorizedChangesNode { get; private set; }

        /// <summary>
        /// includeChange picks the changes to show (null: all). The rendering options do not change
        /// the tree's content.
        /// </summary>
        public static SummaryTree Create(RedlineDocument document, Predicate<Change> includeChange, Dictionary<string, object> renderingOptions)
        {
            var include = includeChange ?? (c => true);
            var root = new SummaryNode { HeadingText = "Changes" };

            var suggested = BuildSuggestions(document, include);
            if (suggested.ChildNodes.Count > 0)
                root.ChildNodes.Add(suggested);

            foreach (var heading in StoryHeadings)
            {
                var node = new SummaryNode { HeadingText = heading.Item2 };
                var paragraphs = document.Children.OfType<Story>().Where(s => s.Type == heading.Item1).SelectMany(s => s.Children.OfType<Paragraph>());
                foreach (var para in paragraphs)
                    AddChangeNodes(node, para, include);
                if (node.ChildNodes.Count > 0)
                    root.ChildNodes.Add(node);
            }

            return new SummaryTree { CategorizedChangesNode = root };
        }

        private static void AddChangeNodes(SummaryNode node, Paragraph para, Predicate<Change> include)
        {
            var numbers = para.Children.OfType<Change>().Where(c => c.Number > 0 && include(c)).Select(c => c.Number).ToList();
            for (var i = 0; i < numbers.Count;)
            {
                var j = i;
                while (j + 1 < numbers.Count && numbers[j + 1] == numbers[j] + 1)
                    j++;
                node.ChildNodes.Add(new SummaryChangeNode { SummaryItem = new SummaryItem(new List<DocObject> { para }, numbers[i], numbers[j]) });
                i = j + 1;
            }
        }

        /// <summary>
        /// A replacement is a deletion directly followed by an insertion. Every whole-word occurrence of
        /// the deleted text in unchanged text is a suggestion, grouped under the replacement.
        /// </summary>
        private static SummaryNode BuildSuggestions(RedlineDocument document, Predicate<Change> include)
        {
            var node = new SummaryNode { HeadingText = "Suggested Changes" };
            var positions = RedlinePositions(document);
            var unchanged = document.Descendants().OfType<TextRun>().ToList();
            var seen = new HashSet<string>();

            foreach (var para in document.Descendants().OfType<Paragraph>())
            {
                for (var i = 0; i + 1 < para.Children.Count; i++)
                {
                    var del = para.Children[i] as Change;
                    var ins = para.Children[i + 1] as Change;
                    if (del == null || ins == null || del.Type != ChangeType.Delete || ins.Type != ChangeType.Insert || del.Number <= 0 || !include(del))
                        continue;
                    var text = del.Text.Trim();
                    if (text.Length == 0 || !seen.Add(text + "\n" + ins.Text.Trim()))
                        continue;

                    var heading = new RedlineHeadingNode { HeadingText = text, RedlineObjects = new List<DocObject> { del, ins } };
                    var regex = new Regex(@"(?<!\w)" + Regex.Escape(text) + @"(?!\w)");
                    foreach (var run in unchanged)
                    {
                        foreach (Match m in regex.Matches(run.Text))
                        {
                            var at = positions[run] + m.Index;
                            heading.ChildNodes.Add(new SuggestionNode
                            {
                                HeadingText = text,
                                Args = new SummaryNodeEventArgs
                                {
                                    Action = TreeAction.ContentDelete,
                                    ChangeNum = del.Number,
                                    HighlightedText = text,
                                    HighlightedTextRedlinePos = at,
                                    HighlightedTextOffsetFromChange = at - positions[del]
                                }
                            });
                        }
                    }
                    if (heading.ChildNodes.Count > 0)
                        node.ChildNodes.Add(heading);
                }
            }
            return node;
        }

        /// <summary>
        /// Start of each text run and change in the redline's text: every story in order, all text
        /// (deleted and inserted) in reading order, one character per paragraph end.
        /// </summary>
        private static Dictionary<DocObject, int> RedlinePositions(RedlineDocument document)
        {
            var result = new Dictionary<DocObject, int>();
            var pos = 0;
            foreach (var para in document.Descendants().OfType<Paragraph>())
            {
                foreach (var child in para.Children)
                {
                    result[child] = pos;
                    pos += ((child as TextRun)?.Text ?? (child as Change)?.Text ?? "").Length;
                }
                pos++;
            }
            return result;
        }
    }
}
