/*
 * Serializable data contracts describe a tree of change-summary nodes, which ReviewInfo pairs with
 * comparison parameters, and a parser turns a selection string into change ranges. Nodes nest
 * through base-typed children arrays, so the KnownType attributes let DataContractSerializer
 * restore the derived node kinds in those slots. SelectedChangesInfo.FromString builds ChangeIndex
 * ranges from text, and ToHashSet expands those ranges into single (contribution, change number)
 * pairs for membership checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CompareProxy.ChangeSummary
{
    [DataContract]
    public sealed class ReviewInfo
    {
        [DataMember]
        public SummaryNode ChangeSummaryRootNode;
        [DataMember]
        public CompareParams Params;
    }

    [DataContract]
    [KnownType(typeof(SummaryChangeNode))]
    [KnownType(typeof(SummaryNodeWithChangeText))]
    public class SummaryNode
    {
        [DataMember]
        public string name;
        /// <summary>
        /// The array is typed as the base node, so a derived node stored here deserializes
        /// correctly only because its type is listed in KnownType.
        /// </summary>
        [DataMember]
        public SummaryNode[] children;
    }

    [DataContract]
    [KnownType(typeof(SummaryChangeNode))]
    [KnownType(typeof(SummarySuggestionNode))]
    [KnownType(typeof(SummaryNodeWithChangeText))]
    public class SummaryNodeWithChangeText : SummaryNode
    {
        [DataMember]
        public string MarkedUpChangeText;
    }

    [DataContract]
    [KnownType(typeof(SummaryChangeNode))]
    [KnownType(typeof(SummaryNodeWithChangeText))]
    [KnownType(typeof(SummarySuggestionNode))]
    public sealed class SummarySuggestionNode : SummaryNodeWithChangeText
    {
        [DataMember]
        public int ReferenceChangeNumber;

        [DataMember]
        public int CharIndex;

        [DataMember]
        public int CharOffset;
    }

    [DataContract]
    [KnownType(typeof(SummaryChangeNode))]
    [KnownType(typeof(SummaryNodeWithChangeText))]
    [KnownType(typeof(SummarySuggestionNode))]
    public sealed class SummaryChangeNode : SummaryNodeWithChangeText
    {
        [DataMember]
        public int FirstChangeNumber;

        [DataMember]
        public int LastChangeNumber;

        [DataMember]
        public ChangeIndex[] ClashingChanges;

        [DataMember]
        public ChangeIndex[] MatchingChanges;
    }

    [DataContract]
    public sealed class ChangeIndex
    {
        [DataMember]
        public int ContributionId;
        [DataMember]
        public int FirstChangeNumber;
        [DataMember]
        public int LastChangeNumber;
    }

    [DataContract]
    public sealed class SelectedChangesInfo
    {
        public ChangeIndex[] ChangesToApply;

        /// <summary>
        /// Input is semicolon-separated triples of contribution, first and last, e.g. "1,3,5;2,7,7"
        /// gives two ranges. Null or empty input yields an empty array, and empty segments such as
        /// one after a trailing ';' are skipped. A segment with fewer than three parts throws
        /// IndexOutOfRangeException, a non-numeric part throws FormatException, and any parts past
        /// the third are ignored.
        /// </summary>
        public static SelectedChangesInfo FromString(string changesToApply)
        {
            var ll = new List<ChangeIndex>();
            if (!string.IsNullOrEmpty(changesToApply))
            {
                foreach (var sChanges in changesToApply.Split(new[] { ';' }))
                {
                    if (!string.IsNullOrEmpty(sChanges))
                    {
                        var parts = sChanges.Trim().Split(new[] { ',' });
                        var contributeid = int.Parse(parts[0]);
                        var first = int.Parse(parts[1]);
                        var last = int.Parse(parts[2]);
                        ll.Add(new ChangeIndex { ContributionId = contributeid, FirstChangeNumber = first, LastChangeNumber = last });
                    }
                }
            }

            return new SelectedChangesInfo { ChangesToApply = ll.ToArray() };
        }

        /// <summary>
        /// Ranges are inclusive: {1,3,5} adds (1,3), (1,4) and (1,5). A range whose first number is
        /// greater than its last adds nothing, and overlapping ranges collapse because Tuple
        /// compares by value.
        /// </summary>
        public HashSet<Tuple<int,int>> ToHashSet()
        {
            var res = new HashSet<Tuple<int,int>>();
            foreach (var ci in ChangesToApply)
            {
                for (var i = ci.FirstChangeNumber; i <= ci.LastChangeNumber; ++i)
                {
                    res.Add(Tuple.Create(ci.ContributionId, i));
                }
            }
            return res;
        }
    }
}
