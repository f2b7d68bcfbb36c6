/*
 * Turns a bookmark end element into a Bookmark with IsStart false and passes it on once the
 * element closes. The name is looked up in the shared parsing context's id-to-name map, which the
 * start handler fills, so the matching start must already have been read.
 */
namespace Taldetix.Fcs.DocXReader
{
    using System.Xml;
    using Taldetix.Fcs.DocObjects.WordProcessor;

    /// <summary>
    /// Reads one bookmark end element into a Bookmark marked as an end, taking its name from the
    /// start with the same id, as the end element carries only the id.
    /// </summary>
    internal class bookmarkEnd_Handler : XMLConsumer
    {
        private Bookmark m_dataObject;
        private bool m_bSeenOurStartNode;

        public bookmarkEnd_Handler(ParsingContext context) : base(context)
        {
            this.m_dataObject = new Bookmark();
            this.m_dataObject.IsStart = false;
        }

        public bookmarkEnd_Handler(Bookmark dataObject, ParsingContext context) : base(context)
        {
            this.m_dataObject = dataObject;
            this.m_dataObject.IsStart = false;
        }

        protected override void HandleStartNode(XmlReader reader)
        {
            string name;
            // A missing id is looked up as the empty string. An id that no earlier start stored
            // gives no name from the map.
            this.Context.m_BookmarkNamesById.TryGetValue(
                GetAttributeValue(reader, "id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main") ?? "", out name);
            this.m_dataObject.Name = name;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (!(reader.LocalName == "bookmarkEnd"))
            {
                return;
            }
            this.HandleEponymousNode(reader);
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                // Only the first start tag is read, so the name lookup happens once.
                if (this.m_bSeenOurStartNode)
                {
                    return;
                }
                this.HandleStartNode(reader);
                this.m_bSeenOurStartNode = true;
            }
            // A start tag with content keeps the consumer open until its end tag. The end tag, or
            // a self-closing tag, emits the object, finishes the consumer and drops the reference.
            if (reader.IsStartElement() && !reader.IsEmptyElement)
            {
                return;
            }
            this.AddCompletedObject(this.m_dataObject);
            this.IsFinished = true;
            this.m_dataObject = null;
        }

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
