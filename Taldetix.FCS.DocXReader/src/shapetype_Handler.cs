/*
 * Builds a Shape of FcsType ShapeType from a shapetype element. On the first start tag it reads
 * id, o:spt and coordsize. The path and stroke children are delegated to path_Handler and
 * stroke_Handler, which receive the shape's own PathData and StrokeData and fill them in place, so
 * OnSubConsumerComplete has nothing to merge. Lock attributes are only recorded as they arrive. At
 * the end tag, PostProcess turns them into a shape property, then the shape is completed and
 * released.
 */
using Taldetix.Fcs.DocObjects.WordProcessor;
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Handler for &lt;w:shapetype&gt; element.
    /// </summary>
	internal class shapetype_Handler : XMLConsumer
	{
		private Shape m_dataObject;
        /// <summary>
        /// Ensures the attributes are read only on the first shapetype start tag; later ones go to
        /// HandleNamedNode.
        /// </summary>
        private bool m_bSeenOurStartNode;

        protected override void HandleStartNode(XmlReader reader)
        {
            m_dataObject.Properties.UniqueId = HandlerSupportUtilities.ParseShapeId(reader.GetAttribute("id"));
            // The spt value from the office namespace is stored raw, without the parsing that
            // shape_Handler applies to its type attribute, and then ResolveShapeType works on it.
            m_dataObject.Properties.ShapeType = reader.GetAttribute("spt", "urn:schemas-microsoft-com:office:office");
            HandlerSupportUtilities.ResolveShapeType(m_dataObject.Properties);
            // The coordsize string is stored as given, with no parsing.
            m_dataObject.CoordinateSpace = reader.GetAttribute("coordsize");
        }

        private void PostProcess(XmlReader reader)
        {
            HandleExtAttr();
        }

        private void HandleExtAttr()
        {
            // Nothing is added unless a lock child supplied an ext value.
            if (string.IsNullOrEmpty(m_dataObject.Ext))
            {
                return;
            }

            // A Locked property is appended only when aspectratio is exactly "t" and ext is
            // "edit"; "backwardCompatible", "view" and any other value add nothing. Example: a
            // lock with ext "edit" and aspectratio "t" adds one Locked=true item.
            if (m_dataObject.Lock == "t")
            {
                switch (m_dataObject.Ext)
                {
                    case "edit":
                        ShapeProperty shapeProperty = new ShapeProperty(ShapeProperty.PropertyType.Locked, true);
                        m_dataObject.Properties.Items.Add(shapeProperty);
                        break;
                    case "backwardCompatible":
                        break;
                    case "view":
                        break;
                }
            }
        }

        // Setup for a new dataObject.
        public shapetype_Handler(ParsingContext context)
            : base(context)
        {
            // HandleStartNode and HandleExtAttr both write into Properties without a null check,
            // so Properties is created here if needed.
            m_dataObject = new Shape();
            if (m_dataObject.Properties == null)
            {
                m_dataObject.Properties = new ShapeProperties();
            }
            m_dataObject.FcsType = Shape.FcsShapeType.ShapeType;
        }

        // Setup to handle an already created dataObject
        public shapetype_Handler(Shape dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
            if (m_dataObject.Properties == null)
            {
                m_dataObject.Properties = new ShapeProperties();
            }
            m_dataObject.FcsType = Shape.FcsShapeType.ShapeType;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "shapetype") // Handler eponymous tag.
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
                case "path":
                    // An existing PathData is reused, so the path of a supplied shape is filled in
                    // rather than replaced; stroke follows the same rule.
                    if (m_dataObject.PathData == null) m_dataObject.PathData = new Path();
                    SubConsumer = new path_Handler(m_dataObject.PathData, Context);
                    break;
                case "stroke":
                    if (m_dataObject.StrokeData == null) m_dataObject.StrokeData = new Stroke();
                    SubConsumer = new stroke_Handler(m_dataObject.StrokeData, Context);
                    break;
                case "lock":
                    // The values are only stored here; HandleExtAttr interprets them at the end
                    // tag.
                    m_dataObject.Lock = reader.GetAttribute("aspectratio");
                    m_dataObject.Ext = reader.GetAttribute("ext", "urn:schemas-microsoft-com:vml");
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
			else { HandleNamedNode(reader); return; }
            }

            if (!reader.IsStartElement() || reader.IsEmptyElement) // Reached end of element.
            {
                // PostProcess runs before AddCompletedObject, so the Locked property is already in
                // place when the shape is handed on.
                PostProcess(reader);
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
			}
		}

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
