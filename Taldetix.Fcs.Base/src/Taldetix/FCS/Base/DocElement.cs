/*
 * Immutable element record: a type plus destination, start and end flags set once in the
 * constructor. The derived properties sort each element into exactly one kind: content,
 * destination or modifier.
 */
namespace Taldetix.Fcs.Base
{
    public class DocElement
    {
        public DocElement(DocElementTypes type, bool isDestination,
                bool isStartBlock, bool isEndBlock)
        {
            m_bIsStart = isStartBlock;
            m_bIsEnd = isEndBlock;
            m_bIsDestination = isDestination;
            m_type = type;
        }

        public DocElementTypes Type
        {
            get { return m_type; }
        }

        public bool IsStart
        {
            get { return m_bIsStart; }
        }

        public bool IsEnd
        {
            get { return m_bIsEnd; }
        }

        public bool IsDestination
        {
            get { return m_bIsDestination; }
        }

        /// <summary>
        /// A modifier is a start or end element that is not a destination. For example, a
        /// ModifierElement built with start true has IsStart true and IsDestination false, so
        /// IsModifier is true.
        /// </summary>
        public bool IsModifier
        {
            get { return !(IsDestination || IsContent); }
        }

        /// <summary>
        /// Content means neither start nor end, whatever the destination flag holds.
        /// </summary>
        public bool IsContent
        {
            get { return !(m_bIsStart || m_bIsEnd); }
        }

        private readonly DocElementTypes m_type;
        private readonly bool m_bIsStart;
        private readonly bool m_bIsEnd;
        private readonly bool m_bIsDestination;
    }
}
