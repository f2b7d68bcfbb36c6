/*
 * Builds a textbox Shape from a textbox element. The start tag's style and inset attributes fill
 * the shape's Properties, and a txbxContent child is handed to a txbxContent_Handler along with
 * the shape's Content. The shape is reported through AddCompletedObject when the element ends,
 * after which the handler is finished and holds no object.
 */
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    internal class textbox_Handler : XMLConsumer
    {
        private Taldetix.Fcs.DocObjects.WordProcessor.Shape m_dataObject;
        private bool m_bSeenOurStartNode;
        /// <summary>
        /// Attributes are read without a namespace. The style string is kept on StyleDescription
        /// and also parsed into Properties. Inset is resolved into the same Properties, which both
        /// constructors make sure is non-null.
        /// </summary>
        protected override void HandleStartNode(XmlReader reader)
        {
           m_dataObject.StyleDescription = reader.GetAttribute("style");
           this.ParseStyleString();
           HandlerSupportUtilities.ResolveInset(reader.GetAttribute("inset"), m_dataObject.Properties);
        }

        private void ParseStyleString()
        {
            HandlerSupportUtilities.ResolveShapeStyleString(m_dataObject.StyleDescription, m_dataObject.Properties);
        }

        /// <summary>
        /// Both constructors make sure Properties exists and tag the shape as a textbox; this one
        /// starts from a new Shape.
        /// </summary>
        public textbox_Handler(ParsingContext context)
          : base(context)
        {
            m_dataObject = new Taldetix.Fcs.DocObjects.WordProcessor.Shape();
            if (m_dataObject.Properties == null)
            {
                m_dataObject.Properties = new Taldetix.Fcs.DocObjects.WordProcessor.ShapeProperties();
            }
            m_dataObject.FcsType = Taldetix.Fcs.DocObjects.WordProcessor.Shape.FcsShapeType.Textbox;
        }

        /// <summary>
        /// The caller's shape is retyped as a textbox whatever FcsType it had before.
        /// </summary>
        public textbox_Handler(Taldetix.Fcs.DocObjects.WordProcessor.Shape dataObject, ParsingContext context)
          : base(context)
        {
            m_dataObject = dataObject;
            if (m_dataObject.Properties == null)
            {
                m_dataObject.Properties = new Taldetix.Fcs.DocObjects.WordProcessor.ShapeProperties();
            }
            m_dataObject.FcsType = Taldetix.Fcs.DocObjects.WordProcessor.Shape.FcsShapeType.Textbox;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "textbox")
            {
                HandleEponymousNode(reader);
                return;
            }
            else if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement())
            {
                return;
            }
            else
            {
                HandleNamedNode(reader);
            }
        }

        private void HandleNamedNode(XmlReader reader)
        {
            var nodeName = reader.LocalName;
            switch( nodeName )
            {
                // Content is created only if absent, so existing content is kept and passed to the
                // child handler to fill.
                case "txbxContent" :
                    if( m_dataObject.Content == null)
                    {
                        m_dataObject.Content = new Taldetix.Fcs.DocObjects.WordProcessor.TextBoxContent(true);
                    }
                    SubConsumer = new txbxContent_Handler(m_dataObject.Content,this.Context);
                    break;
                default:

                    break;
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                if (!m_bSeenOurStartNode)
                {
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
                else
                {
                    // A second textbox start element goes to HandleNamedNode, where it matches no
                    // case and is ignored.
                    HandleNamedNode(reader);
                    return;
                }
            }
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                this.AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
