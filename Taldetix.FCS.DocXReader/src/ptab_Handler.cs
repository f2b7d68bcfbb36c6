/*
 * Builds an AbsolutePositionTabChar from the alignment, leader and relativeTo attributes of a ptab
 * element. The element is treated as empty, so HandleNode reacts only to the eponymous tag, and
 * HandleEponymousNode does all the work once the reader is on an empty or end tag. At that point
 * PostProcess maps each attribute string onto an enum value, the object goes to
 * AddCompletedObject, and the handler marks itself finished and drops its reference.
 */
using Taldetix.Fcs.DocObjects.WordProcessor;
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Handler for &lt;w:ptab&gt; element.
    /// </summary>
	internal class ptab_Handler : XMLConsumer
	{
		/// <summary>
		/// Either created by the first constructor or supplied by the caller, and set to null once
		/// it has been handed off, so the handler is not reused after IsFinished.
		/// </summary>
		private AbsolutePositionTabChar m_dataObject;

        private void PostProcess(XmlReader reader)
        {
            HandleAlignmentAttributeValue(GetAttributeValue(reader, "alignment", WORD_NAMESPACE));
            HandleLeaderAttributeValue(GetAttributeValue(reader, "leader", WORD_NAMESPACE));
            HandleRelativeToAttributeValue(GetAttributeValue(reader, "relativeTo", WORD_NAMESPACE));
        }

        private void HandleAlignmentAttributeValue(string sValue)
        {
            // Only the three exact lowercase strings match, with "center" stored as Centre. Any
            // other value falls to default and leaves Alignment unchanged, so an object passed to
            // the second constructor keeps whatever it already held.
            switch (sValue)
            {
                case "left":
                    m_dataObject.Alignment = AbsolutePositionTabChar.TabAlignment.Left;
                    break;
                case "center":
                    m_dataObject.Alignment = AbsolutePositionTabChar.TabAlignment.Centre;
                    break;
                case "right":
                    m_dataObject.Alignment = AbsolutePositionTabChar.TabAlignment.Right;
                    break;
                default:
                    break;
            }
        }

        private void HandleLeaderAttributeValue(string sValue)
        {
            // Unlike alignment and relativeTo, the default branch here writes LeaderChar.None, so
            // any value other than these four clears a leader already set on a supplied object.
            switch (sValue)
            {
                case "dot":
                    m_dataObject.Leader = AbsolutePositionTabChar.LeaderChar.Dot;
                    break;
                case "hyphen":
                    m_dataObject.Leader = AbsolutePositionTabChar.LeaderChar.Hyphen;
                    break;
                case "middleDot":
                    m_dataObject.Leader = AbsolutePositionTabChar.LeaderChar.MiddleDot;
                    break;
                case "underscore":
                    m_dataObject.Leader = AbsolutePositionTabChar.LeaderChar.UnderScore;
                    break;
                default:
                    m_dataObject.Leader = AbsolutePositionTabChar.LeaderChar.None;
                    break;
            }
        }

        private void HandleRelativeToAttributeValue(string sValue)
        {
            // This follows the alignment pattern: any unmatched value keeps the existing
            // RelativeTo.
            switch (sValue)
            {
                case "indent":
                    m_dataObject.RelativeTo = AbsolutePositionTabChar.RelativePos.Indent;
                    break;
                case "margin":
                    m_dataObject.RelativeTo = AbsolutePositionTabChar.RelativePos.Margin;
                    break;
                default:
                    break;
            }
        }

        // Setup for a new dataObject.
        public ptab_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new AbsolutePositionTabChar();
        }

        // Setup to handle an already created dataObject
        public ptab_Handler(AbsolutePositionTabChar dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "ptab") // Handler eponymous tag.
            {
                HandleEponymousNode(reader);
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            // [w:ptab] is an empty element so we handle it all without 
            // getting deeper.
            if (!reader.IsStartElement() || reader.IsEmptyElement) // Reached end of element.
            {
                // Attributes are read here, at the end of the element; for an empty ptab this is
                // the same reader position as the tag that carries them.
                PostProcess(reader);
                AddCompletedObject(m_dataObject);
                // IsFinished is set after the hand-off, and clearing m_dataObject next means this
                // handler no longer touches the completed instance.
                IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>
        /// No sub-consumer is ever created here, so there is nothing to collect.
        /// </summary>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
