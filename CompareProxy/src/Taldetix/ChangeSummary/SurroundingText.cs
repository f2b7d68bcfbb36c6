using System.Collections.Generic;
using Taldetix.RedlineML;
using Taldetix.RedlineML.ObjectModel;

namespace Taldetix.ChangeSummary
{
    public interface ISurroundingTextVisitor
    {
        void OnText(TextBlockInfo tbi);
        bool ShouldHighlightChange(Change ch);
    }

    /// <summary>
    /// Walks redline objects in reading order and hands their text to a visitor. Changes the visitor
    /// highlights come with their type and number; other changes are shown as the modified document
    /// reads: their inserted text as plain text, their deleted text left out.
    /// </summary>
    public class SurroundingTextExtractor
    {
        public void Execute(IList<DocObject> content, ISurroundingTextVisitor visitor)
        {
            foreach (var obj in content)
                Visit(obj, visitor);
        }

        private static void Visit(DocObject obj, ISurroundingTextVisitor visitor)
        {
            switch (obj)
            {
                case TextRun run:
                    visitor.OnText(new TextBlockInfo(run.Text, ChangeType.Equal, -1));
                    break;
                case Change ch:
                    if (visitor.ShouldHighlightChange(ch))
                        visitor.OnText(new TextBlockInfo(ch.Text, ch.Type, ch.Number));
                    else if (ch.IsInModified)
                        visitor.OnText(new TextBlockInfo(ch.Text, ChangeType.Equal, -1));
                    break;
                default:
                    foreach (var child in obj.Children)
                        Visit(child, visitor);
                    break;
            }
        }
    }
}
