/*
 * Turns a bookmark start element into a Bookmark with IsStart true and emits it when the element
 * closes. The handler also publishes the element's name in the context's id map, which the end
 * handler reads to name its bookmark.
 */
namespace Taldetix.Fcs.DocXReader
{
    using System.Xml;
    using Taldetix.Fcs.DocObjects.WordProcessor;

    internal class bookmarkStart_Handler : XMLConsumer
    {
        private Bookmark m_dataObject;
        private bool m_bSeenOurStartNode;

        public bookmarkStart_Handler(ParsingContext context) : base(context)
        {
            this.m_dataObject = new Bookmark();
            this.m_dataObject.IsStart = true;
        }

        public bookmarkStart_Handler(Bookmark dataObject, ParsingContext context) : base(context)
        {
            this.m_dataObject = dataObject;
            this.m_dataObject.IsStart = true;
        }

        protected override void HandleStartNode(XmlReader reader)
        {
            // The name is taken, and kept under the id for the matching end; other attributes of
            // the element are not read.
            this.m_dataObject.Name = GetAttributeValue(reader, "name", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            // A later start with the same id overwrites the stored name. A start without an id is
            // stored under the empty string.
            this.Context.m_BookmarkNamesById[GetAttributeValue(reader, "id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main") ?? ""] = this.m_dataObject.Name;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "bookmarkStart")
            {
                this.HandleEponymousNode(reader);
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                // Start tags after the first return early, so the name and the map entry are set
                // only once.
                if (!this.m_bSeenOurStartNode)
                {
                    this.HandleStartNode(reader);
                    this.m_bSeenOurStartNode = true;
                }
                else
                {
                    return;
                }
            }
            // A self-closing tag or the end tag emits the object. A start tag with content leaves
            // the consumer open.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                this.AddCompletedObject(this.m_dataObject);
                this.IsFinished = true;
                this.m_dataObject = null;
            }
        }

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
