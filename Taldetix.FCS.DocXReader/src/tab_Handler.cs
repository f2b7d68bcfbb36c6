/*
 * Turns a WordprocessingML tab element into a TabCharacter and queues it through
 * AddCompletedObject when the element is self-closing or its end tag arrives, then marks the
 * handler finished. Nodes with other names are ignored.
 */
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    internal class tab_Handler : XMLConsumer
    {
        public tab_Handler(ParsingContext context) : base(context)
        {
            m_dataObject = new TabCharacter();
        }

        public tab_Handler(TabCharacter dataObject, ParsingContext context) : base(context)
        {
            m_dataObject = dataObject;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "tab")
            {
                HandleEponymousNode(reader);
                return;
            }
        }

        #region Private Methods

        private void HandleEponymousNode(XmlReader reader)
        {
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                // With the reference cleared, a further tab node would queue null, which
                // AddCompletedObject skips.
                m_dataObject = null;
            }
        }

        public override void OnSubConsumerComplete(object subConsumerOutput) { }

        #endregion

        private TabCharacter m_dataObject;
    }
}
