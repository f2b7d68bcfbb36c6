/*
 * Turns a RedlineML document, given as a string or a stream, into a tree and a list used for
 * comparison and search. Both public entry points read the document with RedlineMLReader, build a
 * SummaryTree with a fixed set of rendering options, and then walk its categorized changes node.
 * GetComparisonSummaryTree maps that node recursively into a new node tree that carries marked-up
 * change text and change numbers. GetSearchInfos picks out the suggested changes and flattens them
 * into SearchInfo records with offsets and search text. All methods are static and keep no fields,
 * so calls share no state.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Taldetix.ChangeSummary;
using Taldetix.FPSCore.Classes;
using Taldetix.RedlineML.ObjectModel;
using Taldetix.RedlineML.Reader;
using Taldetix.FPSCore.Classes.Conversion;

namespace CompareProxy.ChangeSummary
{
    public class ChangeInfoGenerator
    {
        /// <summary>
        /// Builds the options dictionary that SummaryTree.Create receives: every feature flag here
        /// is off, and the remaining entries are fixed integer settings. A new dictionary is made
        /// on each call, and adding the same key twice would throw from Dictionary.Add.
        /// </summary>
        static Dictionary<string, object> BuildDummyRenderingOptions()
        {
            var result = new Dictionary<string, object>();
            ReadValue(result, "IncludeRedlineStats", false);
            ReadValue(result, "ShowRedlineOptions", false);
            ReadValue(result, "PutRedlineStatsAtDocumentStart", false);
            ReadValue(result, "IncludeRedlineSummary", false);
            ReadValue(result, "DetectListNumberingChanges", false);
            ReadValue(result, "CompareNoCase", false);
            ReadValue(result, "ShowMovedDeletions", false);
            ReadValue(result, "CompareHeadersFooters", false);
            ReadValue(result, "IgnoreEmbeddedImages", false);
            ReadValue(result, "IgnoreTextBoxes", false);
            ReadValue(result, "IgnoreFieldCodes", false);
            ReadValue(result, "IgnoreTables", false);
            ReadValue(result, "DisplayCompareFooters", false);
            ReadValue(result, "BlackAndWhiteFooters", false);
            ReadValue(result, "BlackAndWhiteHeaders", false);
            ReadValue(result, "ShowParagraphStyleChanges", false);
            ReadValue(result, "ShowCharacterStyleChanges", false);
            ReadValue(result, "DeletedTextReplaceWithSingleChar", false);
            ReadValue(result, "MovedTextShow", false);
            ReadValue(result, "TableShowMarkersInTables", false);
            ReadValue(result, "TableShowChanges", false);
            ReadValue(result, "TableModifiedOnly", false);
            ReadValue(result, "TableUnmarkedModifiedOnly", false);
            ReadValue(result, "ShowChangeNumbers", false);
            ReadValue(result, "ShowChangeNumbersBeforeChange", false);
            ReadValue(result, "ChangeNumberShowToolTips", false);
            ReadValue(result, "ChangeBarsShowOnRight", false);
            ReadValue(result, "ChangeBarsShowOnLeft", false);
            ReadValue(result, "ShowLineNumbering", false);
            ReadValue(result, "ChangeNumbersOnLeft", false);
            ReadValue(result, "ChangeNumbersOnRight", false);
            ReadValue(result, "HighLightWhitespaceChanges", false);
            ReadValue(result, "HighLightParagraphChanges", false);
            ReadValue(result, "DeletedTextIncludeSummary", false);
            ReadValue(result, "DisplayComments", false);
            ReadValue(result, "CompareImages", false);
            ReadValue(result, "CompareByCharacter", false);
            ReadValue(result, "CompareFootnotes", false);
            ReadValue(result, "CompareByNumericCharacter", false);
            ReadValue(result, "EnableFaultTolerantComparison", false);
            ReadValue(result, "IgnoreNumberedListStyle", false);
            ReadValue(result, "ChangeNumberTextColour", 0);
            ReadValue(result, "ChangeNumberTextFormat", 16);
            ReadValue(result, "InsertedTextColour", 16711680);
            ReadValue(result, "InsertedTextBackgroundColour", -1);
            ReadValue(result, "InsertedTextFormat", 256);
            ReadValue(result, "InsertedTextSurroundStart", 0);
            ReadValue(result, "InsertedTextSurroundEnd", 0);
            ReadValue(result, "StyleChangedColour", 13421823);
            ReadValue(result, "StyleChangedBackgroundColour", 16777164);
            ReadValue(result, "StyleChangedFormat", 256);
            ReadValue(result, "StyleChangedSurroundStart", 0);
            ReadValue(result, "StyleChangedSurroundEnd", 0);
            ReadValue(result, "DeletedTextColour", 255);
            ReadValue(result, "DeletedTextBackgroundColour", -1);
            ReadValue(result, "DeletedTextFormat", 8);
            ReadValue(result, "DeletedTextSurroundStart", 0);
            ReadValue(result, "DeletedTextSurroundEnd", 0);
            ReadValue(result, "DeletedTextReplaceChar", 0);
            ReadValue(result, "MovedTextColour", 49152);
            ReadValue(result, "MovedTextBackgroundColour", -1);
            ReadValue(result, "MovedTextFromFormat", 8);
            ReadValue(result, "MovedTextToFormat", 256);
            ReadValue(result, "MovedTextFromSurroundStart", 0);
            ReadValue(result, "MovedTextFromSurroundEnd", 0);
            ReadValue(result, "MovedTextToSurroundStart", 0);
            ReadValue(result, "MovedTextToSurroundEnd", 0);
            ReadValue(result, "FontChangeShow", false);
            ReadValue(result, "FontChangeTextColour", 32896);
            ReadValue(result, "FontChangeTextBackgroundColour", -1);
            ReadValue(result, "FontChangeSurroundStart", 0);
            ReadValue(result, "FontChangeSurroundEnd", 0);
            ReadValue(result, "TableInsertColour", 16764108);
            ReadValue(result, "TableDeleteColour", 13421823);
            ReadValue(result, "TableMoveColour", 13434828);
            ReadValue(result, "TableMergeColour", 13434879);
            ReadValue(result, "TablePadColour", 12632256);
            ReadValue(result, "ParagraphMatchThreshold", 0);
            ReadValue(result, "StyleChangedLabelColour", 16776960);
            return result;
        }

        /// <summary>
        /// Both overloads only add the value under the key, so each option is stored with the int
        /// or bool type it was given.
        /// </summary>
        static void ReadValue(IDictionary<string, object> result, string key, int value)
        {
            result.Add(key, value);
        }
        static void ReadValue(IDictionary<string, object> result, string key, bool value)
        {
            result.Add(key, value);
        }

        /// <summary>
        /// Reads the whole RedlineML input, builds the summary tree and returns it translated into
        /// the comparison node tree. Input other than a string or Stream throws
        /// InvalidOperationException from MakeTextReader.
        /// </summary>
        public static SummaryNode GetComparisonSummaryTree(object oRedlineML)
        {
            var reader = new RedlineMLReader(MakeTextReader(oRedlineML));
            var tree = SummaryTree.Create(reader.Execute(), null, BuildDummyRenderingOptions());

            return TranslateSummaryTreeForComparison(tree);
        }
        /// <summary>
        /// Parses the input the same way as GetComparisonSummaryTree, but returns flat search
        /// records for the suggested changes instead of a tree.
        /// </summary>
        public static List<SearchInfo> GetSearchInfos(object oRedlineML)
        {
            var reader = new RedlineMLReader(MakeTextReader(oRedlineML));
            var tree = SummaryTree.Create(reader.Execute(), null, BuildDummyRenderingOptions());

            return BuildSearchInfos(tree);
        }
        static List<SearchInfo> BuildSearchInfos(SummaryTree st)
        {
            // Looks only one level below the categorized changes node for a heading whose text is
            // exactly "Suggested Changes", compared case-sensitively.
            Taldetix.ChangeSummary.SummaryNode suggestedChangesNode = st.CategorizedChangesNode.ChildNodes.FirstOrDefault(x => x.HeadingText == "Suggested Changes");
            // Records come from the grandchildren of that heading, in tree order. If the heading
            // is absent, an empty list is returned instead of null.
            return suggestedChangesNode?.ChildNodes.SelectMany(x => x.ChildNodes).Select(BuildSearchInfo).ToList() ?? new List<SearchInfo>();
        }

        static SearchInfo BuildSearchInfo(Taldetix.ChangeSummary.SummaryNode arg)
        {
            // All four fields of the record come from the event arguments the node builds for a
            // normal UI action.
            var args = arg.ConstructEventArgs(UIAction.Normal);
            return new SearchInfo
            {
                OffsetFromChangeStart = args.HighlightedTextOffsetFromChange,
                ReferenceChangeNumber = args.ChangeNum,
                OffsetInRedlineML = args.HighlightedTextRedlinePos,
                SearchText = args.HighlightedText
            };
        }

        /// <summary>
        /// A string is treated as the RedlineML text itself, not as a path; a Stream is wrapped for
        /// reading.
        /// </summary>
        static TextReader MakeTextReader(object oRedlineMl)
        {
            if (oRedlineMl is string) return new StringReader((string) oRedlineMl);
            if (oRedlineMl is Stream) return new StreamReader((Stream) oRedlineMl);

            throw new System.InvalidOperationException();
        }

        static SummaryNode TranslateSummaryTreeForComparison(SummaryTree st)
        {
            return TranslateSummaryTree(st, null);
        }

        static SummaryNode TranslateSummaryTree(SummaryTree st, IEnumerable<ChangeInfo> changes)
        {
            return MapNode(st.CategorizedChangesNode, changes);
        }

        /// <summary>
        /// Recursively converts a Taldetix summary node, written with its full name, into the
        /// unqualified node types that are returned. Redline heading nodes and change nodes get
        /// special shapes. Any other node keeps its heading text and has each child mapped the same
        /// way.
        /// </summary>
        static SummaryNode MapNode(Taldetix.ChangeSummary.SummaryNode node, IEnumerable<ChangeInfo> changes)
        {
            switch (node)
            {
                case RedlineHeadingNode headingNode:
                    {
                        // First throws if a redline heading has no children, so each such heading
                        // must hold at least one suggestion.
                        var suggestionNode = node.ChildNodes.First();

                        // The kind of the first suggestion decides the shape of the whole heading.
                        var suggestionType = suggestionNode.ConstructEventArgs(UIAction.Normal).Action;
                        if (suggestionType == TreeAction.ContentDelete)
                        {
                            // For a content deletion, the marked-up text comes from the heading's
                            // own redline objects and becomes the node name. The children are not
                            // mapped recursively; each becomes a suggestion leaf that shares that
                            // text and carries its own position, offset and change number.
                            var changeText = new MarkUpChangeText(headingNode.RedlineObjects).Execute();
                            return new SummaryNode
                            {
                                name = changeText,
                                children = node.ChildNodes.Select(
                                    x =>
                                    {
                                        // Each child's event arguments supply the character index
                                        // in the RedlineML, the offset from the change start and
                                        // the change number.
                                        var args = x.ConstructEventArgs(UIAction.Normal);
                                        return new SummarySuggestionNode()
                                        {
                                            MarkedUpChangeText = changeText,
                                            CharIndex = args.HighlightedTextRedlinePos,
                                            CharOffset = args.HighlightedTextOffsetFromChange,
                                            ReferenceChangeNumber = args.ChangeNum
                                        };
                                    }).OfType<SummaryNode>().ToArray()
                            };
                        }

                        // Otherwise the text is built from the first suggestion's summary item
                        // with the true flag, the name stays empty, and every child is mapped
                        // recursively.
                        return new SummaryNodeWithChangeText
                        {
                            MarkedUpChangeText = new MarkUpChangeText(suggestionNode.SummaryItem, true).Execute(),
                            children = node.ChildNodes.Select(x => MapNode(x, changes)).ToArray(),
                            name = "",
                        };
                    }
                case Taldetix.ChangeSummary.SummaryChangeNode summaryChangeNode:
                    {
                        // A change node becomes a leaf with no children that keeps the first and
                        // last change numbers of its range and its text built with the false flag.
                        return new SummaryChangeNode()
                        {
                            FirstChangeNumber = summaryChangeNode.SummaryItem.FirstChangeNumber,
                            LastChangeNumber = summaryChangeNode.SummaryItem.LastChangeNumber,
                            MarkedUpChangeText = new MarkUpChangeText(summaryChangeNode.SummaryItem, false).Execute(),
                            name = "",
                        };
                    }
            }

            // Category nodes and other plain nodes keep their heading text as the name.
            return new SummaryNode
            {
                name = node.HeadingText,
                children = node.ChildNodes.Select(x => MapNode(x, changes)).ToArray()
            };
        }
    }
}
