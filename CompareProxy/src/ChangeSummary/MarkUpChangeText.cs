/*
 * Turns a document content list into an XML fragment of span elements that marks changed text.
 * SurroundingTextExtractor walks the content and calls OnText for each text block, which records
 * it as a SpanInfo labelled by change type, or unlabelled for unchanged text. Execute then merges
 * adjacent spans with the same label and change number, trims unchanged context at both ends,
 * shortens long changed spans, and writes each span inside one outer span. In no-context mode the
 * _collect flag drops unchanged text before the first labelled block and after the block carrying
 * the last change number.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Taldetix.ChangeSummary;
using Taldetix.RedlineML;
using Taldetix.RedlineML.ObjectModel;

namespace CompareProxy.ChangeSummary
{
    internal class MarkUpChangeText : ISurroundingTextVisitor
    {
        private readonly IList<DocObject> _content;
        /// <summary>
        /// Stores whether the visitor is currently collecting text nodes or has skipped the text before the changes.
        /// Also controls whether to ignore text node after the change if the _noContext flag is set.
        /// </summary>
        private bool _collect = true;

        /// <summary>
        /// Whether to skip the fragments of text before and after the changes.
        /// </summary>
        private readonly bool _noContext;
        /// <summary>
        /// Inclusive range of change numbers used by ShouldHighlightChange; the content-only
        /// constructor widens it to every int.
        /// </summary>
        private readonly int _lastChangeNumber;
        private readonly int _firstChangeNumber;

        public int FirstChangeNumber
        {
            get;
        }
        public int LastChangeNumber
        {
            get;
        }

        /// <summary>
        /// Backs _result, so Execute returns whatever the writer has flushed into it.
        /// </summary>
        private readonly StringBuilder _sb = new StringBuilder();
        private readonly XmlWriter _result;

        public MarkUpChangeText(ISummaryItem summaryItem, bool noContext)
        {
            _noContext = noContext;
            // Starting with collection off drops unchanged text before the first labelled block.
            if (_noContext)
            {
                //Do not capture text between changes.
                _collect = false;
            }
            TextWriter tw = new StringWriter(_sb);
            // XmlTextWriter escapes the text it writes, so a '<' in document text comes out as
            // "&lt;".
            _result = new XmlTextWriter(tw);
            _content = summaryItem.Content;
            _firstChangeNumber = summaryItem.FirstChangeNumber;
            _lastChangeNumber = summaryItem.LastChangeNumber;
        }

        /// <summary>
        /// _noContext stays false here, so every unchanged block is kept, and the int.MinValue to
        /// int.MaxValue range makes every change fall inside it.
        /// </summary>
        public MarkUpChangeText(IList<DocObject> content)
        {
            TextWriter tw = new StringWriter(_sb);
            _result = new XmlTextWriter(tw);
            _content = content;
            _firstChangeNumber = int.MinValue;
            _lastChangeNumber = int.MaxValue;
        }

        /// <summary>
        /// Extraction must run first because it fills _items through OnText. Flush is needed before
        /// reading _sb, since the writer may still hold buffered output.
        /// </summary>
        public string Execute()
        {
            new SurroundingTextExtractor().Execute(_content, this);
            _result.WriteStartElement("span");
            foreach (var spanInfo in ProcessItems())
            {
                _result.WriteStartElement("span");
                // Unchanged spans have no class and get no attributes; changed spans get both the
                // class label and the change number.
                if (!string.IsNullOrEmpty(spanInfo.Class))
                {
                    _result.WriteAttributeString("class", spanInfo.Class);
                    _result.WriteAttributeString("chnum", spanInfo.ChangeNum.ToString());
                }
                _result.WriteString(spanInfo.Text);
                _result.WriteEndElement();
            }
            _result.WriteEndElement();
            _result.Flush();
            return _sb.ToString();
        }

        /// <summary>
        /// ChangeNum -1 marks unchanged text. Only the first and last items are trimmed, and only
        /// when they are unchanged; unchanged text between changes keeps its full length.
        /// </summary>
        private IEnumerable<SpanInfo> ProcessItems()
        {
            var items = Merge(_items).ToList();

            if (items.Any())
            {
                if (items.First().ChangeNum == -1)
                    items.First().TrimStart();
                if (items.Last().ChangeNum == -1)
                    items.Last().TrimEnd();

                foreach (var item in items.Where(x => x.ChangeNum != -1))
                {
                    item.LimitTextLength();
                }
            }

            return items;
        }

        /// <summary>
        /// Consecutive items with the same class and change number are joined into the first one's
        /// Text, e.g. ("a",ins,3), ("b",ins,3), ("c") gives ("ab",ins,3), ("c"). Unchanged items
        /// all share a null class and -1, so runs of context merge too.
        /// </summary>
        private static IEnumerable<SpanInfo> Merge(IEnumerable<SpanInfo> items)
        {
            SpanInfo si = null;
            foreach (var item in items)
            {
                if (si == null)
                {
                    si = item;
                }
                else if (si.Class == item.Class && si.ChangeNum == item.ChangeNum)
                {
                    si.Text += item.Text;
                }
                else
                {
                    yield return si;
                    si = item;
                }
            }
            if (si != null)
                yield return si;
        }

        /// <summary>
        /// An empty label makes OnText treat the block as unchanged text. A ChangeType with no case
        /// here throws ArgumentOutOfRangeException in OnText.
        /// </summary>
        private static string LabelForChangeType(ChangeType changeType)
        {
            switch (changeType)
            {
                case ChangeType.Equal:
                case ChangeType.MoveFromTag:
                case ChangeType.SentenceBreak:
                case ChangeType.RevisedStart:
                case ChangeType.RevisedEnd:
                case ChangeType.NotChanged:
                case ChangeType.TableCellChange:
                case ChangeType.EndoteReference:
                    return "";

                case ChangeType.Delete:
                    return "del";

                case ChangeType.MoveFrom:
                    return "mvfrm";

                case ChangeType.MoveTo:
                    return "mvto";

                case ChangeType.Insert:
                    return "ins";

                case ChangeType.FormatChange:
                    return "fmt";

                case ChangeType.NumberingChange:
                    return "cgnm";

                case ChangeType.LineBreak:
                    return "dlm";

                case ChangeType.MoveAndDelete:
                    return "mvdel";

                case ChangeType.StyleChange:
                    return "style";

                case ChangeType.StyleChangeWithInsert:
                    return "stylbl";

                case ChangeType.Comment:
                    return "cmnt";

                case ChangeType.InsertedComment:
                    return "inscmt";

                case ChangeType.RemovedComment:
                    return "delcmt";

                case ChangeType.ChangedComment:
                    return "chgcmt";
            }

            throw new System.ArgumentOutOfRangeException();
        }

        private class SpanInfo
        {
            private const int CharLimit = 40;
            private const int ContextLimit = 20;

            public SpanInfo(string text, string @class = null, int changeNum = -1)
            {
                Text = text;
                Class = @class;
                ChangeNum = changeNum;
            }

            public string Text { get;  set; }

            public string Class { get; }

            public int ChangeNum { get; }

            /// <summary>
            /// Keeps roughly the last 40 characters, starting after a space. For length 100, it
            /// searches forward from index 60; a space at 65 keeps the text from 66. If there is no
            /// space after 60, it uses the last space before 60, so more than 40 characters remain,
            /// and a trailing space leaves the text unchanged.
            /// </summary>
            public void TrimStart()
            {
                if (Text.Length > CharLimit)
                {
                    var startIndex = Text.IndexOf(" ", Text.Length - CharLimit);
                    if (startIndex == -1)
                        startIndex = Text.LastIndexOf(" ", Text.Length - CharLimit);

                    if (startIndex != -1 && startIndex < Text.Length - 1)
                        Text = Text.Substring(startIndex + 1);
                }
            }

            /// <summary>
            /// LastIndexOf searches backward from index 40, so a space at 35 keeps the first 35
            /// characters. If there is no space up to there, it cuts at the next space after 40. A
            /// space at index 0 is rejected, so the text never becomes empty.
            /// </summary>
            public void TrimEnd()
            {
                if (Text.Length > CharLimit)
                {
                    var endIndex = Text.LastIndexOf(" ", CharLimit);
                    if (endIndex == -1)
                        endIndex = Text.IndexOf(" ", CharLimit);

                    if (endIndex != -1 && endIndex > 0)
                        Text = Text.Substring(0, endIndex);
                }
            }

            /// <summary>
            /// Keeps text up to the first space at or after index 20, then " ...", then the text
            /// from the last space at or before Length-20. For length 100 with spaces at 23 and 78,
            /// the result is characters 0-22, " ...", then characters 78-99. Nothing changes unless
            /// the second space lies after the first.
            /// </summary>
            public void LimitTextLength()
            {
                if (Text.Length > CharLimit)
                {
                    var firstEnd = Text.IndexOf(" ", ContextLimit);
                    var lastStart = Text.LastIndexOf(" ", Text.Length - ContextLimit);

                    if (firstEnd != -1 && lastStart != -1 && lastStart > firstEnd)
                        Text = Text.Substring(0, firstEnd) + " ..." + Text.Substring(lastStart);
                }
            }
        }

        /// <summary>
        /// Any block that passes the filters turns collection back on, so in no-context mode a
        /// later labelled block resumes capture. Outside no-context mode _collect never becomes
        /// false.
        /// </summary>
        public void OnText(TextBlockInfo tbi)
        {
            if (string.IsNullOrEmpty(tbi.Text))
                return;

            var changeTypeLabel = LabelForChangeType(tbi.ChangeType);

            if (!_collect && string.IsNullOrEmpty(changeTypeLabel))
                return;

            _collect = true;

            if (!string.IsNullOrEmpty(changeTypeLabel))
            {
                _items.Add(new SpanInfo(tbi.Text, changeTypeLabel, tbi.ChangeNumber));
                if (tbi.ChangeNumber == _lastChangeNumber && _noContext)
                {
                    //Do not capture unchanged text after changes.
                    _collect = false;
                }
            }
            else
            {
                _items.Add(new SpanInfo(tbi.Text));
            }
        }

        /// <summary>
        /// Bounds are inclusive, so a change numbered exactly first or last is highlighted.
        /// </summary>
        public bool ShouldHighlightChange(Change ch)
        {
            return ch.Number >= _firstChangeNumber && ch.Number <= _lastChangeNumber;
        }

        /// <summary>
        /// Filled in extraction order by OnText and read once by ProcessItems.
        /// </summary>
        private readonly List<SpanInfo> _items = new List<SpanInfo>();
        public bool WantsTextForImages => false;
    }
}
