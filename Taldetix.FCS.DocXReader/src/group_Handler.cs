/*
 * Builds a group Shape from a "group" XML element and its children, with XmlReader nodes passed in
 * one at a time. The group's own start tag fills in its id, style text, edit-as kind and
 * coordinate space. A "lock" child adds lock flags to the group's property items. A "shapetype",
 * "shape" or nested "group" child gets a new sub-consumer, and the group object is emitted at that
 * point and dropped. On the group's end tag, or if its start tag is self-closing, the context is
 * notified, the group object (if still held) is emitted followed by a new Shape(false), and the
 * consumer is marked finished.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;
using static Taldetix.Fcs.DocObjects.WordProcessor.Shape;
using static Taldetix.Fcs.DocObjects.WordProcessor.ShapeProperty;

namespace Taldetix.Fcs.DocXReader
{
    internal class group_Handler : XMLConsumer
    {
        /// <summary>
        /// The group being built. It is set to null once it has been passed to AddCompletedObject,
        /// either when a child shape element starts or when the group ends.
        /// </summary>
        private Shape m_dataObject;
        /// <summary>
        /// Set after the first "group" start tag. This tells the group's own start tag apart from
        /// later "group" start tags, which are nested groups.
        /// </summary>
        private Boolean m_bSeenOurStartNode;

        /// <summary>
        /// Copies the start tag's attributes into the group's properties. StyleDescription is
        /// assigned before ResolveShapeStyleString because that call reads it back from the
        /// properties.
        /// </summary>
        protected override void HandleStartNode(XmlReader reader)
        {
            m_dataObject.Properties.UniqueId = HandlerSupportUtilities.ParseShapeId(reader.GetAttribute("id"));
            m_dataObject.Properties.StyleDescription = reader.GetAttribute("style");

            HandleEditasAttr(reader.GetAttribute("editas"));

            //coordorigin attr=coordinates for top left corner
            string coordorigin = reader.GetAttribute("coordorigin");
            //coordsize attr=width and height of the coordinate space
            string coordsize   = reader.GetAttribute("coordsize");
            HandlerSupportUtilities.ResolveCoordinates(coordorigin, coordsize,
                                                       m_dataObject.Properties);
            HandlerSupportUtilities.ResolveShapeStyleString(m_dataObject.Properties.StyleDescription,
                                                            m_dataObject.Properties);
        }

        /// <summary>
        /// Handles start tags of child elements. Any name not listed in the switch is ignored.
        /// </summary>
        private void HandleNamedNode(XmlReader reader)
        {
            String localName = reader.LocalName;

            switch (localName)
            {
                // For "shapetype", "shape" and nested "group", a fresh traceable Shape is given to
                // a matching handler that becomes SubConsumer.
                case "shapetype":
                {
                    var shapetype = new Shape(isTraceable: true);
                    SubConsumer = new shapetype_Handler(shapetype, Context);
                    // The group object is emitted before the child's object is built and then
                    // cleared. After this point the group keeps no reference to its own shape.
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    break;
                }
                case "shape":
                {
                    var shape = new Shape(isTraceable: true);
                    SubConsumer = new shape_Handler(shape, Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    break;
                }
                case "group": // nested group
                {
                    var group = new Shape(isTraceable: true);
                    SubConsumer = new group_Handler(group, Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    break;
                }
                // Reads three independent lock attributes. If an attribute is absent or empty,
                // nothing is added for it.
                case "lock":
                {
                    string aspectRatio = reader.GetAttribute("aspectratio");
                    HandleAspectRatioAttr(aspectRatio);
                    HandleLockPositionAttr(reader.GetAttribute("position"));
                    HandleLockRotationAttr(reader.GetAttribute("rotation"));
                    break;
                }
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps the editas attribute to a GroupingType. A null or unrecognized value hits default
        /// and leaves EditAs unchanged.
        /// </summary>
        private void HandleEditasAttr(string attrValue)
        {
            switch (attrValue)
            {
                case "bullseye":
                    // Bullseye diagram.
                    m_dataObject.EditAs = GroupingType.BullsEye;
                    break;
                case "canvas":
                    // Document canvas group.
                    m_dataObject.EditAs = GroupingType.Canvas;
                    break;
                case "cycle":
                    // Cycle diagram.
                    m_dataObject.EditAs = GroupingType.Cycle;
                    break;
                case "orgchart":
                    // Organization chart.
                    m_dataObject.EditAs = GroupingType.OrgChart;
                    break;
                case "radial":
                    // Radial diagram.
                    m_dataObject.EditAs = GroupingType.Radial;
                    break;
                case "stacked":
                    // Stacked diagram.
                    m_dataObject.EditAs = GroupingType.Stacked;
                    break;
                case "venn":
                    // Venn diagram.
                    m_dataObject.EditAs = GroupingType.Venn;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Any non-empty value adds three items for aspect ratio, position and rotation: true for
        /// "t" and false for anything else. Because HandleLockPositionAttr and
        /// HandleLockRotationAttr run afterwards, aspectratio="t" together with position="f" adds
        /// LockPosition true and then LockPosition false as two separate items.
        /// </summary>
        private void HandleAspectRatioAttr(string attrValue)
        {
            if (!String.IsNullOrEmpty(attrValue))
            {
                if (attrValue == "t") // "t" means "true".
                {
                    //lock the aspect ratio
                    ShapeProperty property = new ShapeProperty(ShapeProperty.PropertyType.LockAspectRatio, true);
                    m_dataObject.Properties.Items.Add(property);
                    //lock the bounds of the shape
                    property = new ShapeProperty(ShapeProperty.PropertyType.LockPosition, true);
                    m_dataObject.Properties.Items.Add(property);
                    //lock the rotation
                    property = new ShapeProperty(ShapeProperty.PropertyType.LockRotation, true);
                    m_dataObject.Properties.Items.Add(property);
                }
                else
                {
                    ShapeProperty property = new ShapeProperty(ShapeProperty.PropertyType.LockAspectRatio, false);
                    m_dataObject.Properties.Items.Add(property);
                    //unlock the bounds of the shape
                    property = new ShapeProperty(ShapeProperty.PropertyType.LockPosition, false);
                    m_dataObject.Properties.Items.Add(property);
                    //unlock the rotation
                    property = new ShapeProperty(ShapeProperty.PropertyType.LockRotation, false);
                    m_dataObject.Properties.Items.Add(property);
                }
            }
        }

        /// <summary>
        /// Adds one LockPosition item: true for "t", false for any other non-empty value.
        /// </summary>
        private void HandleLockPositionAttr(string attrValue)
        {
            if (!String.IsNullOrEmpty(attrValue))
            {
                if (attrValue == "t") // "t" means "true".
                {
                    //lock the position
                    ShapeProperty property = new ShapeProperty(ShapeProperty.PropertyType.LockPosition, true);
    
                    m_dataObject.Properties.Items.Add(property);
                }
                else
                {
                    //unlock the position
                    ShapeProperty property = new ShapeProperty(ShapeProperty.PropertyType.LockPosition, false);

                    m_dataObject.Properties.Items.Add(property);
                }
            }
        }

        /// <summary>
        /// Adds one LockRotation item: true for "t", false for any other non-empty value.
        /// </summary>
        private void HandleLockRotationAttr(string attrValue)
        {
            if (!String.IsNullOrEmpty(attrValue))
            {
                if (attrValue == "t") // "t" means "true".
                {
                    //lock the rotation
                    ShapeProperty property = new ShapeProperty(ShapeProperty.PropertyType.LockRotation, true);

                    m_dataObject.Properties.Items.Add(property);
                }
                else
                {
                    //unlock the rotation
                    ShapeProperty property = new ShapeProperty(ShapeProperty.PropertyType.LockRotation, false);

                    m_dataObject.Properties.Items.Add(property);
                }
            }
        }

        private void HandleExtAttr(string ext, string aspectRatio)
        {
            if (!String.IsNullOrEmpty(ext))
            {
                if (aspectRatio == "t" && ext == "edit") // "t" means "true".
                {
                    //lock the size
                    ShapeProperty property = new ShapeProperty(ShapeProperty.PropertyType.LockSize, true);

                    m_dataObject.Properties.Items.Add(property);
                }
            }
        }

        /// <summary>
        /// Makes its own traceable Shape. Properties is created when the Shape leaves it null,
        /// because every handler above writes into Properties.
        /// </summary>
        public group_Handler(ParsingContext context) : base(context)
        {
            m_dataObject = new Shape(true);
            if (m_dataObject.Properties == null)
            {
                m_dataObject.Properties = new ShapeProperties();
            }

            m_dataObject.FcsType = FcsShapeType.ShapeGroup;
        }

        /// <summary>
        /// Uses the Shape the caller passes in, as the nested-group case in HandleNamedNode does.
        /// FcsType is set to ShapeGroup even if the object already had another type.
        /// </summary>
        public group_Handler(Shape dataObject, ParsingContext context) : base(context)
        {
            m_dataObject = dataObject;
            if (m_dataObject.Properties == null)
            {
                m_dataObject.Properties = new ShapeProperties();
            }
            m_dataObject.FcsType = FcsShapeType.ShapeGroup;
        }

        /// <summary>
        /// Every "group" node, start or end, goes to HandleEponymousNode. For other names, only
        /// start tags are handled, so their end tags and nameless nodes such as text are dropped.
        /// </summary>
        public override void HandleNode(XmlReader reader)
        {
            if(reader.LocalName == "group")
                HandleEponymousNode(reader);
            else if (!String.IsNullOrEmpty(reader.LocalName))
            {
                if(reader.IsStartElement()) HandleNamedNode(reader);
            }
        }

        /// <summary>
        /// The first "group" start tag fills the group. A later "group" start tag is a nested group
        /// and returns after HandleNamedNode. Every other path falls through to the start/end test
        /// below.
        /// </summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement() && !m_bSeenOurStartNode)
            {
                HandleStartNode(reader);
                m_bSeenOurStartNode = true;
            }
            else if (reader.IsStartElement())
            {
                HandleNamedNode(reader);
                return;
            }

            // test for the end tag
            if (reader.IsStartElement() && !reader.IsEmptyElement)
            {
                // The return is not covered by the if, so it runs whether or not Context is null.
                // A non-empty start tag therefore only reports the start.
                if (Context != null)
                    Context.NotifyStartOfNodeNamed("group");
                    return;
            }
            else
            {
                // Reached for an end tag or for a self-closing start tag such as an empty "group"
                // element. In both cases the group is closed at once.
                if (Context != null) Context.NotifyEndOfNodeNamed("group");

                if (m_dataObject != null) AddCompletedObject(m_dataObject);

                // A new Shape(false) is always emitted after the group object, even if the group
                // object was already emitted and cleared when a child started.
                AddCompletedObject(new Shape(false));

                IsFinished = true;
                m_dataObject = null;
                return;
            }
        }

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
