/*
 * Turns a WordprocessingML br element into a BreakCharacter and queues it when the element closes.
 * Completion happens on a self-closing element or on the end tag, after PostProcess sets the break
 * kind from the type attribute. The handler then marks itself finished and drops its reference.
 * Nodes with other names are ignored.
 */
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    internal class br_Handler : XMLConsumer
    {
        public br_Handler(ParsingContext context) : base(context)
        {
            m_dataObject = new BreakCharacter();
        }

        /// <summary>
        /// Lets a caller supply the BreakCharacter to fill instead of a new one.
        /// </summary>
        public br_Handler(BreakCharacter dataObject, ParsingContext context) : base(context)
        {
            m_dataObject = dataObject;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "br")
            {
                HandleEponymousNode(reader);
                return;
            }
        }

        #region Private Methods

        private void HandleEponymousNode(XmlReader reader)
        {
            // A start tag with content waits for its end tag, so only the self-closing form or the
            // end tag completes the break.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                PostProcess(reader);
                AddCompletedObject(m_dataObject);

                IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>
        /// Overridden as a no-op so that sub-consumer output does not reach the base class
        /// exception.
        /// </summary>
        public override void OnSubConsumerComplete(object subConsumerOutput) { }

        private void PostProcess(XmlReader reader)
        {
            if (reader == null)
                return;

            if (m_dataObject == null)
                return;

            // "column" and "page" select those kinds, and a missing attribute makes a line break.
            // Any other value returns and leaves the BreakCharacter as constructed.
            string sValue = GetAttributeValue(reader, "type", Tags.WordMLNamespace);
            if (sValue != null)
            {
                switch (sValue)
                {
                    case "column":
                        m_dataObject.MakeColumnBreak();
                        break;

                    case "page":
                        m_dataObject.MakePageBreak();
                        break;

                    default:
                        return;
                }
            }
            else
                m_dataObject.MakeLineBreak();
        }
        #endregion

        private BreakCharacter m_dataObject;
    }
}
