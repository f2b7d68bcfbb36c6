using System.Collections.Generic;

namespace Taldetix.RedlineML.ObjectModel
{
    /// <summary>
    /// Kinds of marked text in a redline. Insertion/Deletion/Move are the names some callers use for
    /// Insert/Delete/MoveFrom.
    /// </summary>
    public enum ChangeType
    {
        Equal,
        NotChanged,
        Insert,
        Delete,
        MoveFrom,
        MoveTo,
        FormatChange,
        NumberingChange,
        LineBreak,
        MoveAndDelete,
        StyleChange,
        StyleChangeWithInsert,
        Comment,
        InsertedComment,
        RemovedComment,
        ChangedComment,
        MoveFromTag,
        SentenceBreak,
        RevisedStart,
        RevisedEnd,
        TableCellChange,
        EndoteReference,
        Insertion = Insert,
        Deletion = Delete,
        Move = MoveFrom
    }

    /// <summary>The story kinds a RedlineML document holds (the part element's type attribute).</summary>
    public enum StoryType
    {
        Body,
        Header,
        Footer,
        Footnote,
        Endnote,
        Comment
    }

    public abstract class DocObject
    {
        public List<DocObject> Children { get; } = new List<DocObject>();

        /// <summary>All objects below this one, in document order.</summary>
        public IEnumerable<DocObject> Descendants()
        {
            foreach (var child in Children)
            {
                yield return child;
                foreach (var d in child.Descendants())
                    yield return d;
            }
        }
    }

    public class RedlineDocument : DocObject
    {
    }

    /// <summary>One story of the document: the body, a header/footer, a note or a comment.</summary>
    public class Story : DocObject
    {
        public StoryType Type { get; set; }

        /// <summary>Relationship id (headers/footers) or w:id (notes, comments) in the original .docx; null when unknown.</summary>
        public string Id { get; set; }
    }

    public class Paragraph : DocObject
    {
        /// <summary>Insert: the paragraph is only in the modified document; Delete: only in the original; else Equal.</summary>
        public ChangeType Mark { get; set; }
    }

    /// <summary>Text that is the same in both documents.</summary>
    public class TextRun : DocObject
    {
        public string Text { get; set; }
    }

    public class Change : DocObject
    {
        public ChangeType Type { get; set; }

        /// <summary>The change number; 0 for an unnumbered change.</summary>
        public int Number { get; set; }

        public string Text { get; set; }

        /// <summary>True when the text is part of the modified document (insertions and move targets).</summary>
        public bool IsInModified => Type == ChangeType.Insert || Type == ChangeType.MoveTo;
    }
}
