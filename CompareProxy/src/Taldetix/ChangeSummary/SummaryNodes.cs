using System;
using System.Collections.Generic;
using Taldetix.RedlineML.ObjectModel;

namespace Taldetix.ChangeSummary
{
    public enum UIAction
    {
        Normal
    }

    /// <summary>What a summary node proposes: nothing, or deleting content (a suggested change).</summary>
    public enum TreeAction
    {
        None,
        ContentDelete
    }

    /// <summary>A summary entry: the objects to show and the range of change numbers it covers.</summary>
    public interface ISummaryItem
    {
        IList<DocObject> Content { get; }
        int FirstChangeNumber { get; }
        int LastChangeNumber { get; }
    }

    internal class SummaryItem : ISummaryItem
    {
        public SummaryItem(IList<DocObject> content, int firstChangeNumber, int lastChangeNumber)
        {
            Content = content;
            FirstChangeNumber = firstChangeNumber;
            LastChangeNumber = lastChangeNumber;
        }

        public IList<DocObject> Content { get; }
        public int FirstChangeNumber { get; }
        public int LastChangeNumber { get; }
    }

    /// <summary>
    /// What a node tells the viewer when it is picked: the change it refers to and the text to highlight,
    /// with its character position in the redline and its offset from the change's start.
    /// </summary>
    public class SummaryNodeEventArgs : EventArgs
    {
        public TreeAction Action { get; set; }
        public int ChangeNum { get; set; }
        public string HighlightedText { get; set; }
        public int HighlightedTextRedlinePos { get; set; }
        public int HighlightedTextOffsetFromChange { get; set; }
    }

    /// <summary>A heading (category) node, and the base of the other nodes.</summary>
    public class SummaryNode
    {
        public string HeadingText { get; set; }
        public List<SummaryNode> ChildNodes { get; } = new List<SummaryNode>();
        public ISummaryItem SummaryItem { get; set; }

        public virtual SummaryNodeEventArgs ConstructEventArgs(UIAction action)
        {
            return new SummaryNodeEventArgs
            {
                Action = TreeAction.None,
                ChangeNum = SummaryItem?.FirstChangeNumber ?? 0
            };
        }
    }

    /// <summary>Groups suggestions under the change (its redline objects) they were derived from.</summary>
    public class RedlineHeadingNode : SummaryNode
    {
        public IList<DocObject> RedlineObjects { get; set; }
    }

    /// <summary>One change, or a run of consecutive changes in one paragraph.</summary>
    public class SummaryChangeNode : SummaryNode
    {
    }

    /// <summary>A place where the text a change replaced still stands unchanged.</summary>
    internal class SuggestionNode : SummaryNode
    {
        public SummaryNodeEventArgs Args { get; set; }

        public override SummaryNodeEventArgs ConstructEventArgs(UIAction action)
        {
            return Args;
        }
    }
}
