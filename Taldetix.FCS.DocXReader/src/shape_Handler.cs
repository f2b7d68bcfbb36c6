/*
 * Builds a Shape of FcsType Shape from a shape element. On the first start tag, HandleStartNode
 * reads id, type, style and wrapcoords, resolves type and style through HandlerSupportUtilities,
 * then adjusts the wrapping type and reformats the wrap coordinates. Later child start tags go to
 * HandleNamedNode. A textbox child starts a textbox_Handler and hands the current shape off at
 * once, leaving m_dataObject null. The lock and wrap children recreate a Shape(false) if needed.
 * At the end tag, either the remaining object or a fresh one is completed, so a shape containing a
 * textbox yields two completed objects.
 */
using Taldetix.Fcs.DocObjects.WordProcessor;
using System.Xml;
using System;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Handler for &lt;w:shape&gt; element.
    /// </summary>
	internal class shape_Handler : XMLConsumer
	{
		private Shape m_dataObject;
        /// <summary>
        /// False until the first shape start tag. A later start tag with the same name is routed to
        /// HandleNamedNode, where no case matches it, so attributes are read only once.
        /// </summary>
        private bool m_bSeenOurStartNode;

        protected override void HandleStartNode(XmlReader reader)
        {
            m_dataObject.Properties.UniqueId = HandlerSupportUtilities.ParseShapeId(reader.GetAttribute("id"));
            m_dataObject.Properties.ShapeType = HandlerSupportUtilities.ParseShapeType(reader.GetAttribute("type"));
            m_dataObject.Properties.StyleDescription = reader.GetAttribute("style");
            m_dataObject.Properties.WrapCoords = reader.GetAttribute("wrapcoords");
            // The raw attributes are stored before these resolve calls run, and
            // ResolveWrappingType comes after them so that it sees whichever WrappingType they
            // leave.
            HandlerSupportUtilities.ResolveShapeType(m_dataObject.Properties);
            HandlerSupportUtilities.ResolveShapeStyleString(m_dataObject.Properties.StyleDescription, m_dataObject.Properties);
            ResolveWrappingType();
            FormatWrapCoords();
        }

        /// <summary>
        /// Called for a wrap child. It recreates the shape if a textbox has already taken the
        /// previous one. Only "square" is recognised; any other type leaves W10WrapType unchanged.
        /// </summary>
        private void HandlewrapNodeW10WrapTypeAttribute(XmlReader reader)
        {
            if (m_dataObject == null)
            {
                m_dataObject = new Shape(false);
                m_dataObject.FcsType = Shape.FcsShapeType.Shape;
            }

            string sAttribute = reader.GetAttribute("type");
            if (sAttribute == "square")
            {
                m_dataObject.W10WrapType = Shape.W10WrapTypes.Square;
            }
        }

        private void ResolveWrappingType()
        {
            // Around with coordinates becomes TightlyAround, and Inline without coordinates
            // becomes TopAndBottom; every other combination is left as it is.
            if (m_dataObject.Properties.WrappingType == ShapeProperties.WrappingTypes.Around && !string.IsNullOrEmpty(m_dataObject.Properties.WrapCoords))
            {
                m_dataObject.Properties.WrappingType = ShapeProperties.WrappingTypes.TightlyAround;
            }
            else if (m_dataObject.Properties.WrappingType == ShapeProperties.WrappingTypes.Inline && string.IsNullOrEmpty(m_dataObject.Properties.WrapCoords))
            {
                m_dataObject.Properties.WrappingType = ShapeProperties.WrappingTypes.TopAndBottom;
            }
        }

        private void FormatWrapCoords()
        {
            // An empty or missing wrapcoords value is left untouched.
            if (string.IsNullOrEmpty(m_dataObject.Properties.WrapCoords))
            {
                return;
            }

            string sWrapCoords = m_dataObject.Properties.WrapCoords;
            // Tokens are split on both ';' and ' ', and empty entries are kept. Ten tokens are
            // required; any after the tenth are dropped. Example: "0 0 100 0 100 50 0 50 0 0"
            // becomes "8;5;(0,0);(100,0);(100,50);(0,50);(0,0)".
            string[] arrWrapCoords = sWrapCoords.Split(';', ' ');

            sWrapCoords = "8;5;(" + arrWrapCoords[0] + "," + arrWrapCoords[1] + 
                ");("+ arrWrapCoords[2] + "," + arrWrapCoords[3] + 
                ");(" + arrWrapCoords[4] + "," + arrWrapCoords[5] +
                ");(" + arrWrapCoords[6] + "," + arrWrapCoords[7] +
                ");(" + arrWrapCoords[8] + "," + arrWrapCoords[9] +
                ")";

            m_dataObject.Properties.WrapCoords = sWrapCoords;
        }


        // Setup for a new dataObject.
        public shape_Handler(ParsingContext context)
            : base(context)
        {
            // HandleStartNode writes into Properties without checking it, so Properties is created
            // here if the Shape constructor left it null.
            m_dataObject = new Shape(true);
            if (m_dataObject.Properties == null)
            {
                m_dataObject.Properties = new ShapeProperties();
            }
            m_dataObject.FcsType = Shape.FcsShapeType.Shape;
        }

        // Setup to handle an already created dataObject
        public shape_Handler(Shape dataObject, ParsingContext context)
            : base(context)
        {
            // A supplied shape gets the same Properties guarantee, and its FcsType is overwritten
            // with Shape whatever it was before.
            m_dataObject = dataObject;
            if (m_dataObject.Properties == null)
            {
                m_dataObject.Properties = new ShapeProperties();
            }
            m_dataObject.FcsType = Shape.FcsShapeType.Shape;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "shape") // Handler eponymous tag.
            {
                HandleEponymousNode(reader);
                return;
            }

            // Now we have done the eponymous (or not) node handling, we should terminate if we were not given care 
            // about start tags (otherwise you risk handling start tags twice or more times) ...
            if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement()) return;

            // ... we will have terminated if we are not a start tag, so it is now safe to handle start tags.
            HandleNamedNode(reader);
        }

        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "textbox":
                    // The shape is completed before the textbox content is parsed. The textbox
                    // output then belongs to textbox_Handler, and OnSubConsumerComplete ignores it
                    // here.
                    SubConsumer = new textbox_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    break;
                case "lock":
                    // Lock data can arrive after a textbox has taken the shape, so a Shape(false)
                    // is made to hold it. Ext is read from the VML namespace.
                    if (m_dataObject == null)
                    {
                        m_dataObject = new Shape(false);
                        m_dataObject.FcsType = Shape.FcsShapeType.Shape;
                    }
                    m_dataObject.Lock = reader.GetAttribute("aspectratio");
                    m_dataObject.Ext = reader.GetAttribute("ext", "urn:schemas-microsoft-com:vml");
                    break;
                case "wrap":
                    HandlewrapNodeW10WrapTypeAttribute(reader);
                    break;
                default:
                    break;
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                // Only the first eponymous start tag reads attributes. Any later one goes through
                // HandleNamedNode and returns, so it cannot finish the handler.
                if (!m_bSeenOurStartNode)
                {
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
				else { HandleNamedNode(reader); return; }
            }

            // This is reached at the end tag, or straight after the first start tag when the shape
            // element is empty.
            if (!reader.IsStartElement() || reader.IsEmptyElement) // Reached end of element.
            {
                if (m_dataObject != null)
                {
                    AddCompletedObject(m_dataObject);
                }
                else
                {
                    // If a textbox took the object and nothing recreated it, an empty Shape(false)
                    // is completed instead, so this branch always adds one object.
                    AddCompletedObject(new Shape(false)
                    {
                        FcsType = Shape.FcsShapeType.Shape
                    });
                }
                IsFinished = true;
                m_dataObject = null;
            }
        }

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
