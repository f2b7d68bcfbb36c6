/*
 * Holds position data for single changes from the Change object model. PositionTag is a value type
 * that records where a change sits: section, table, header or footer, note, shape, paragraph and
 * character position. Every comparison, equality test and hash looks at CharPos alone, so two tags
 * in different sections with the same CharPos count as equal. ChangeInfo wraps one Change with a
 * Start and End tag, both Missing until set. It also collects links to ChangeInfo objects that
 * conflict with or match it, and those lists are filled only through the internal Add methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Taldetix.ChangeSummary;
using Taldetix.FPSCore.Classes;
using Taldetix.RedlineML.ObjectModel;
using Taldetix.RedlineML.Reader;

namespace CompareProxy.ChangeSummary
{
    [DebuggerDisplay("{CharPos}")]
    public struct PositionTag
    {
        /// <summary>
        /// Sentinel for an unknown position: CharPos and ParaPos are both -1, so it compares below
        /// any tag with a non-negative CharPos.
        /// </summary>
        public static readonly PositionTag Missing = new PositionTag(-1) { ParaPos = -1 };

        /// <summary>
        /// Only the character position is given; the location fields start at 0 and ParaPos at -1.
        /// </summary>
        public PositionTag(int charPos)
        {
            Section = 0;
            Table = 0;
            HeaderFooter = 0;
            Shape = 0;
            ParaPos = -1;
            CharPos = charPos;
            Note = 0;
        }

        /// <summary>
        /// Copies every field of ptRef and then shifts only CharPos. For example, a tag at CharPos
        /// 10 with offset 5 gives CharPos 15 in the same section, table and paragraph.
        /// </summary>
        public PositionTag(PositionTag ptRef, int charOffset)
        {
            this = ptRef;
            CharPos += charOffset;
        }

        public int ParaPos { get; set; }
        /// <summary>
        /// Read-only, so a tag's character position changes only by building a new tag with the
        /// offset constructor.
        /// </summary>
        public int CharPos { get; }
        public int Section { get; set; }
        public int Table { get; set; }
        public int HeaderFooter { get; set; }
        public int Note { get; set; }
        public int Shape { get; set; }

        public static bool operator <=(PositionTag left, PositionTag right)
        {
            return left.CharPos <= right.CharPos;
        }

        public static bool operator >=(PositionTag left, PositionTag right)
        {
            return left.CharPos >= right.CharPos;
        }

        public static bool operator <(PositionTag left, PositionTag right)
        {
            return left.CharPos < right.CharPos;
        }

        public static bool operator >(PositionTag left, PositionTag right)
        {
            return left.CharPos > right.CharPos;
        }

        public static bool operator ==(PositionTag left, PositionTag right)
        {
            return left.CharPos == right.CharPos;
        }

        public static bool operator !=(PositionTag left, PositionTag right)
        {
            return !(left == right);
        }

        private bool Equals(PositionTag other)
        {
            return other.CharPos == this.CharPos;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;

            return obj is PositionTag && this.Equals((PositionTag)obj);
        }

        /// <summary>
        /// Uses CharPos as the hash, which keeps tags that Equals treats as equal in the same
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CharPos;
        }

        public override string ToString()
        {
            return this.CharPos.ToString();
        }
    }
    [DebuggerDisplay("{Change.Number} {Change.Type} {Start}-{End}")]
    public class ChangeInfo
    {
        /// <summary>
        /// Shared empty result that both link properties return while nothing has been added, so no
        /// list is allocated for each change.
        /// </summary>
        private static readonly List<ChangeInfo> EmptyList = new List<ChangeInfo>();

        private List<ChangeInfo> _conflictingChanges;
        private List<ChangeInfo> _matchingChanges;

        public ChangeInfo(Change ch)
        {
            Change = ch;
            Start = PositionTag.Missing;
            End = PositionTag.Missing;
        }

        public Change Change { get; }
        public PositionTag Start { get; set; }
        public PositionTag End { get; set; }
        public IEnumerable<ChangeInfo> ConflictingChanges => _conflictingChanges ?? EmptyList;
        public IEnumerable<ChangeInfo> MatchingChanges => _matchingChanges ?? EmptyList;
        
        internal void AddConflictingChange(ChangeInfo otherChange)
        {
            if (_conflictingChanges == null)
                _conflictingChanges = new List<ChangeInfo>();
            _conflictingChanges.Add(otherChange);
        }

        internal void AddMatchingChange(ChangeInfo otherChange)
        {
            if (_matchingChanges == null)
                _matchingChanges = new List<ChangeInfo>();
            _matchingChanges.Add(otherChange);
        }
    }
}
