/*
 * Reads a w:headerReference element, sets the header type from its w:type attribute and keeps its
 * r:id relationship id. When the element ends, or at once if it is self-closing, a Parser from
 * Context.RelatedParserProvider parses the related part. This handler is that Parser's target
 * IConsumer, so elements from the part come back through AddElement and are passed on without
 * context. After that parse a new HeaderFooter(false) is added as the completed object and the
 * handler finishes.
 */
using System.Xml;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    internal class headerReference_Handler : XMLConsumer, IConsumer
    {
        private HeaderFooter m_dataObject;
        /// <summary>
        /// Set on the first headerReference start tag, so any later start tag with that name is
        /// ignored.
        /// </summary>
        bool m_bSeenOurStartNode = false;
        string m_relationId = null;

        #region "Post processing activities"
        private void PostProcess(XmlReader reader)
        {
            HandleAndDispatchStartNode(reader, ref m_dataObject);

            string id = m_relationId;

            // Without a relationship id no related part is parsed, but the caller still adds its
            // completed object and finishes.
            if (string.IsNullOrEmpty(id)) return;

            using (Parser applicationXmlParser = Context.RelatedParserProvider.GetRelatedParserByRelationId(id, this))
            {
                // if the related part was there, only now it will be parsed!
                applicationXmlParser.Parse();
            }
        }
        #endregion

        public bool Start()
        {
            return true;
        }

        public bool Finish()
        {
            return true;
        }

        public bool AddElement(DocElement element)
        {
            this.AddCompletedObjectWithoutContext(element);

            return true;
        }

        // constructors
        public headerReference_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new HeaderFooter(true);
        }

        public headerReference_Handler(HeaderFooter dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
        }

        protected override void HandleStartNode(XmlReader reader)
        {
            string headerType = GetAttributeValue(reader, "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

            // Maps default to RightHeader, even to LeftHeader and first to FirstPageHeader; any
            // other value leaves the type as it was.
            switch (headerType)
            {
                case "default":
                    m_dataObject.HeaderFooterType = HeaderFooter.HeaderFooterTypes.RightHeader;
                    break;
                case "even":
                    m_dataObject.HeaderFooterType = HeaderFooter.HeaderFooterTypes.LeftHeader;
                    break;
                case "first":
                    m_dataObject.HeaderFooterType = HeaderFooter.HeaderFooterTypes.FirstPageHeader;
                    break;
            }
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == Tags.headerReference)
                HandleEponymousNode(reader);
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                if (!m_bSeenOurStartNode)
                {
                    HandleStartNode(reader);
                    m_relationId = reader.GetAttribute("id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    m_bSeenOurStartNode = true;
                }
                else
                    return;
            }
            // For <w:headerReference w:type="even" r:id="rId1"/> the start and the end arrive in
            // one call: the type becomes LeftHeader, the id is rId1, and because IsEmptyElement is
            // true the related part is parsed right away.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                PostProcess(reader);
                this.AddCompletedObject(new HeaderFooter(false));
                IsFinished = true;
                m_dataObject = null;
            }
        }

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
