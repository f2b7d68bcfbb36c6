/*
 * Reads one WordprocessingML paragraph-border element and its side child elements into a single
 * BorderDefinition for the parsing framework to collect. Each reader position goes to HandleNode,
 * which sends the pBdr element itself to HandleEponymousNode and any other named start element to
 * HandleNamedNode. HandleNamedNode picks a side by the element's local name, runs that side's val
 * mapper to set the line style, and copies size, colour, theme and space attributes onto the same
 * Border. When the pBdr end tag or a self-closing pBdr arrives, the definition goes to
 * AddCompletedObject and the handler flags itself finished. All methods share the one
 * m_dataObject, which the constructors prepare before any child is read.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// One instance covers a single pBdr element from its opening tag to its closing tag. Once the
    /// definition has been handed off, m_dataObject is null, so the same instance cannot fill a
    /// second definition.
    /// </summary>
    class pBdr_Handler : XMLConsumer
    {
        /// <summary>
        /// Every attribute lookup in HandleNamedNode passes this URI, so attributes are matched by
        /// namespace and local name rather than by prefix. An attribute with the right local name
        /// in another namespace is not picked up, and changing this value would make every lookup
        /// miss.
        /// </summary>
        private const string WordprocessingMLNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// The definition being filled. A constructor sets it, HandleNamedNode writes into its
        /// sides for each child element, and HandleEponymousNode hands it on and then clears it to
        /// null.
        /// </summary>
        private BorderDefinition m_dataObject;

        /// <summary>
        /// Starts from a fresh BorderDefinition that the handler alone owns until it is passed to
        /// AddCompletedObject.
        /// </summary>
        public
        pBdr_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new BorderDefinition();
            // Each side is created only when BorderDefinition has not already supplied one, so any
            // Border it supplies is kept. The sides must exist before HandleNamedNode assigns
            // PenWidth, ColorInfo and Space on them, otherwise those writes would dereference
            // null.
            if (m_dataObject.Top == null)
                m_dataObject.Top = new Border();
            if (m_dataObject.Left == null)
                m_dataObject.Left = new Border();
            if (m_dataObject.Bottom == null)
                m_dataObject.Bottom = new Border();
            if (m_dataObject.Right == null)
                m_dataObject.Right = new Border();
            if (m_dataObject.Between == null)
                m_dataObject.Between = new Border();
            // Box is not among the six sides created here, so the box case in HandleNamedNode
            // relies on BorderDefinition already holding a Box.
            if (m_dataObject.BorderBar == null)
                m_dataObject.BorderBar = new Border();
        }

        /// <summary>
        /// Fills a definition owned by the caller in place, so the caller's reference shows the
        /// parsed values. A side the caller already set is reused rather than replaced. A side with
        /// no matching child element keeps whatever values it had.
        /// </summary>
        public
        pBdr_Handler(BorderDefinition dataObject, ParsingContext context)
            : base(context)
        {
            // dataObject must be non-null, because the checks below read its sides straight away.
            m_dataObject = dataObject;
            // Creates the same six sides as the other constructor, and only where the caller left
            // them null.
            if (m_dataObject.Top == null)
                m_dataObject.Top = new Border();
            if (m_dataObject.Left == null)
                m_dataObject.Left = new Border();
            if (m_dataObject.Bottom == null)
                m_dataObject.Bottom = new Border();
            if (m_dataObject.Right == null)
                m_dataObject.Right = new Border();
            if (m_dataObject.Between == null)
                m_dataObject.Between = new Border();
            if (m_dataObject.BorderBar == null)
                m_dataObject.BorderBar = new Border();
        }

        /// <summary>
        /// Called once for each node the reader visits inside the pBdr scope. For example, given a
        /// pBdr start tag, then a top child, then the pBdr end tag, the first call reaches
        /// HandleEponymousNode and does nothing, the second fills Top, and the third completes the
        /// definition.
        /// </summary>
        public override void
        HandleNode(System.Xml.XmlReader reader)
        {
            // LocalName ignores the prefix, so any prefix bound to this element matches. The
            // namespace of the element itself is not checked here. This test comes before the
            // child test, so both the start and the end tag of pBdr are kept out of the side
            // switch.
            if (reader.LocalName == "pBdr")
            {
                // Both the opening and the closing pBdr nodes come here. HandleEponymousNode tells
                // them apart by IsStartElement and IsEmptyElement.
                HandleEponymousNode(reader);
                // The return stops a start-tag pBdr from also being treated as a named child in
                // the branch below.
                return;
            }
            else if (!string.IsNullOrEmpty(reader.LocalName) && reader.IsStartElement())
            {
                // The empty-name test is evaluated first, so text and whitespace nodes, whose
                // LocalName is empty, are turned away before IsStartElement runs. End tags of
                // child elements also fail IsStartElement and fall through.
                HandleNamedNode(reader);
                return;
            }
            // Reached for end tags of children and for unnamed nodes. Nothing is recorded for
            // them.
            return;
        }

        /// <summary>
        /// Runs the same seven steps for whichever side the element names: map val to a line style,
        /// then store sz as PenWidth, color and themeColor as strings, themeShade and themeTint as
        /// ints, and space as Space. Each assignment runs whether or not the attribute is present,
        /// so a repeated side element replaces every field the earlier one set, and the last one
        /// wins. An element name missing from the switch, or differing only in letter case, is
        /// ignored without error.
        /// </summary>
        private void
        HandleNamedNode(System.Xml.XmlReader reader)
        {
            // Read once, so every case tests the name of the element the reader is on when the
            // call is made.
            string name = reader.LocalName;

            switch (name)
            {
                // Top edge. The val mapper runs first, but the seven writes touch separate fields,
                // so their order does not change the result.
                case "top":
                    // The mapper leaves BorderLineStyle unchanged when val is missing or matches
                    // none of its cases, so an unknown style keeps the earlier value.
                    HandletopNodevalAttribute(XMLConsumer.GetAttributeValue(reader, "val", WordprocessingMLNamespace));
                    // Whatever the helper returns is narrowed with a short cast before it is
                    // stored, so PenWidth always holds a 16-bit value.
                    m_dataObject.Top.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, "sz", WordprocessingMLNamespace);
                    // The colour text is stored exactly as read. Nothing in this file parses it or
                    // checks it.
                    m_dataObject.Top.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, "color", WordprocessingMLNamespace);
                    // themeColor is kept as a name string next to RGBColor. Both are stored, and
                    // this file picks neither over the other.
                    m_dataObject.Top.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, "themeColor", WordprocessingMLNamespace);
                    // Shade and tint go through a separate helper from sz and space and are stored
                    // as int rather than short.
                    m_dataObject.Top.ColorInfo.ThemeShade = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", WordprocessingMLNamespace);
                    m_dataObject.Top.ColorInfo.ThemeTint = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", WordprocessingMLNamespace);
                    // Space goes through the same short narrowing as PenWidth.
                    m_dataObject.Top.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, "space", WordprocessingMLNamespace);
                    break;
                // Left edge, filled by the same seven steps as the top case, using the left
                // mapper.
                case "left":
                    HandleleftNodevalAttribute(XMLConsumer.GetAttributeValue(reader, "val", WordprocessingMLNamespace));
                    m_dataObject.Left.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, "sz", WordprocessingMLNamespace);
                    m_dataObject.Left.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, "color", WordprocessingMLNamespace);
                    m_dataObject.Left.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, "themeColor", WordprocessingMLNamespace);
                    m_dataObject.Left.ColorInfo.ThemeShade = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", WordprocessingMLNamespace);
                    m_dataObject.Left.ColorInfo.ThemeTint = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", WordprocessingMLNamespace);
                    m_dataObject.Left.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, "space", WordprocessingMLNamespace);
                    break;
                // Bottom edge, filled by the same seven steps, using the bottom mapper.
                case "bottom":
                    HandlebottomNodevalAttribute(XMLConsumer.GetAttributeValue(reader, "val", WordprocessingMLNamespace));
                    m_dataObject.Bottom.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, "sz", WordprocessingMLNamespace);
                    m_dataObject.Bottom.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, "color", WordprocessingMLNamespace);
                    m_dataObject.Bottom.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, "themeColor", WordprocessingMLNamespace);
                    m_dataObject.Bottom.ColorInfo.ThemeShade = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", WordprocessingMLNamespace);
                    m_dataObject.Bottom.ColorInfo.ThemeTint = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", WordprocessingMLNamespace);
                    m_dataObject.Bottom.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, "space", WordprocessingMLNamespace);
                    break;
                // Right edge, filled by the same seven steps, using the right mapper.
                case "right":
                    HandlerightNodevalAttribute(XMLConsumer.GetAttributeValue(reader, "val", WordprocessingMLNamespace));
                    m_dataObject.Right.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, "sz", WordprocessingMLNamespace);
                    m_dataObject.Right.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, "color", WordprocessingMLNamespace);
                    m_dataObject.Right.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, "themeColor", WordprocessingMLNamespace);
                    m_dataObject.Right.ColorInfo.ThemeShade = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", WordprocessingMLNamespace);
                    m_dataObject.Right.ColorInfo.ThemeTint = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", WordprocessingMLNamespace);
                    m_dataObject.Right.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, "space", WordprocessingMLNamespace);
                    break;
                // The between element fills the Between side with the same seven steps as the
                // outer edges.
                case "between":
                    HandlebetweenNodevalAttribute(XMLConsumer.GetAttributeValue(reader, "val", WordprocessingMLNamespace));
                    m_dataObject.Between.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, "sz", WordprocessingMLNamespace);
                    m_dataObject.Between.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, "color", WordprocessingMLNamespace);
                    m_dataObject.Between.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, "themeColor", WordprocessingMLNamespace);
                    m_dataObject.Between.ColorInfo.ThemeShade = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", WordprocessingMLNamespace);
                    m_dataObject.Between.ColorInfo.ThemeTint = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", WordprocessingMLNamespace);
                    m_dataObject.Between.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, "space", WordprocessingMLNamespace);
                    break;
                // The element is named bar, but the data goes to the BorderBar property. Adding a
                // side means adding a case here, a val mapper, and a constructor line if the side
                // must be created.
                case "bar":
                    HandlebarNodevalAttribute(XMLConsumer.GetAttributeValue(reader, "val", WordprocessingMLNamespace));
                    m_dataObject.BorderBar.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, "sz", WordprocessingMLNamespace);
                    m_dataObject.BorderBar.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, "color", WordprocessingMLNamespace);
                    m_dataObject.BorderBar.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, "themeColor", WordprocessingMLNamespace);
                    m_dataObject.BorderBar.ColorInfo.ThemeShade = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", WordprocessingMLNamespace);
                    m_dataObject.BorderBar.ColorInfo.ThemeTint = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", WordprocessingMLNamespace);
                    m_dataObject.BorderBar.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, "space", WordprocessingMLNamespace);
                    break;
                // Box is written to like the other sides, but neither constructor creates it, so a
                // Box must already exist on the definition when a box element arrives.
                case "box":
                    HandleboxNodevalAttribute(XMLConsumer.GetAttributeValue(reader, "val", WordprocessingMLNamespace));
                    m_dataObject.Box.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, "sz", WordprocessingMLNamespace);
                    m_dataObject.Box.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, "color", WordprocessingMLNamespace);
                    m_dataObject.Box.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, "themeColor", WordprocessingMLNamespace);
                    m_dataObject.Box.ColorInfo.ThemeShade = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", WordprocessingMLNamespace);
                    m_dataObject.Box.ColorInfo.ThemeTint = XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", WordprocessingMLNamespace);
                    m_dataObject.Box.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, "space", WordprocessingMLNamespace);
                    break;
            }
        }

        /// <summary>
        /// Decides when the border element is over. A non-empty opening tag does nothing, because
        /// the children still have to arrive. The closing tag, or a self-closing pBdr with no
        /// children, finishes the definition at once. In the self-closing case the sides keep only
        /// what the constructor gave them.
        /// </summary>
        private void
        HandleEponymousNode(System.Xml.XmlReader reader)
        {
            // IsStartElement is false on the closing tag, and IsEmptyElement is true on a
            // self-closing tag. Either one means no more children will follow.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                // Handed on before the field is cleared, so the framework receives the filled
                // definition.
                AddCompletedObject(m_dataObject);
                // Marks the consumer as done after the object has been handed on.
                IsFinished = true;
                // Clearing the reference ends this instance's use. Any later child element would
                // find no definition to write into.
                m_dataObject = null;
            }
        }

        // Handle top val attribute
        private void
        HandletopNodevalAttribute(string sValue)
        {
            // C# string switch matches exact, case-sensitive text, so "Single" matches no case.
            // With no default branch, an unmatched or null val leaves Top.BorderLineStyle as it
            // was.
            switch (sValue)
            {
                
                // nil and none both map to None, so the two spellings cannot be told apart after
                // parsing.
                case "nil":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "none":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "single":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SingleThickness;
                    break;
                // thick maps to DoubleThickness, not to a separate thick style. SingleThickness is
                // used only for single.
                case "thick":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DoubleThickness;
                    break;
                case "double":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Double;
                    break;
                case "dotted":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Dotted;
                    break;
                case "dashed":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Dashed;
                    break;
                case "dotDash": // dot (period) followed by dash
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DotDashed;
                    break;
                case "dotDotDash": // dot (period), dot, dash
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DotDotDashed;
                    break;
                case "triple":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Triple;
                    break;
                // The gap size moves to the front of the enum name while the thin and thick order
                // is kept, for example thinThickSmallGap becomes SmallThinThick and
                // thickThinLargeGap becomes LargeThickThin.
                case "thinThickSmallGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SmallThinThick;
                    break;
                case "thickThinSmallGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SmallThickThin;
                    break;
                case "thinThickThinSmallGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
                    break;
                case "thinThickMediumGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.MediumThinThick;
                    break;
                case "thickThinMediumGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.MediumThickThin;
                    break;
                case "thinThickThinMediumGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
                    break;
                case "thinThickLargeGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.LargeThinThick;
                    break;
                case "thickThinLargeGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.LargeThickThin;
                    break;
                case "thinThickThinLargeGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
                    break;
                // wave becomes Wavy and doubleWave becomes DoubleWavy. Only the ending of the name
                // changes.
                case "wave":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Wavy;
                    break;
                case "doubleWave":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DoubleWavy;
                    break;
                // Here the gap size also moves to the front: dashSmallGap becomes SmallDashed.
                case "dashSmallGap":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SmallDashed;
                    break;
                case "dashDotStroked":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DashDotStroked;
                    break;
                // The threeD prefix is dropped, so threeDEmboss becomes Embossed and threeDEngrave
                // becomes Engraved.
                case "threeDEmboss":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Embossed;
                    break;
                case "threeDEngrave":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Engraved;
                    break;
                case "outset":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Outset;
                    break;
                case "inset":
                    m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Inset;
                    break;
            }
        }

        // Handle pBdr left val attribute
        private void
        HandleleftNodevalAttribute(string sValue)
        {
            // Same table as the top mapper, applied to Left. The seven mappers are separate
            // copies, so a new or changed value has to be added to each of them to keep the sides
            // consistent.
            switch (sValue)
            {
                
                // As on the top edge, nil and none both give None.
                case "nil":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "none":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "single":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SingleThickness;
                    break;
                case "thick":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DoubleThickness;
                    break;
                case "double":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Double;
                    break;
                case "dotted":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Dotted;
                    break;
                case "dashed":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Dashed;
                    break;
                case "dotDash": // dot (period) followed by dash
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DotDashed;
                    break;
                case "dotDotDash": // dot (period), dot, dash
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DotDotDashed;
                    break;
                case "triple":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Triple;
                    break;
                // The same gap-first renaming as on the top edge, for example thinThickSmallGap
                // becomes SmallThinThick.
                case "thinThickSmallGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SmallThinThick;
                    break;
                case "thickThinSmallGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SmallThickThin;
                    break;
                case "thinThickThinSmallGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
                    break;
                case "thinThickMediumGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.MediumThinThick;
                    break;
                case "thickThinMediumGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.MediumThickThin;
                    break;
                case "thinThickThinMediumGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
                    break;
                case "thinThickLargeGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.LargeThinThick;
                    break;
                case "thickThinLargeGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.LargeThickThin;
                    break;
                case "thinThickThinLargeGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
                    break;
                case "wave":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Wavy;
                    break;
                case "doubleWave":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DoubleWavy;
                    break;
                case "dashSmallGap":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SmallDashed;
                    break;
                case "dashDotStroked":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DashDotStroked;
                    break;
                case "threeDEmboss":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Embossed;
                    break;
                case "threeDEngrave":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Engraved;
                    break;
                case "outset":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Outset;
                    break;
                case "inset":
                    m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Inset;
                    break;
            }
        }

        // Handle pBdr bottom val attribute
        private void
        HandlebottomNodevalAttribute(string sValue)
        {
            // Same table, applied to Bottom. Unmatched text leaves Bottom.BorderLineStyle
            // unchanged.
            switch (sValue)
            {
                
                case "nil":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "none":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "single":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SingleThickness;
                    break;
                // thick again maps to DoubleThickness, matching the other sides.
                case "thick":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DoubleThickness;
                    break;
                case "double":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Double;
                    break;
                case "dotted":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Dotted;
                    break;
                case "dashed":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Dashed;
                    break;
                case "dotDash": // dot (period) followed by dash
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DotDashed;
                    break;
                case "dotDotDash": // dot (period), dot, dash
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DotDotDashed;
                    break;
                case "triple":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Triple;
                    break;
                case "thinThickSmallGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SmallThinThick;
                    break;
                case "thickThinSmallGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SmallThickThin;
                    break;
                case "thinThickThinSmallGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
                    break;
                case "thinThickMediumGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.MediumThinThick;
                    break;
                case "thickThinMediumGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.MediumThickThin;
                    break;
                case "thinThickThinMediumGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
                    break;
                case "thinThickLargeGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.LargeThinThick;
                    break;
                case "thickThinLargeGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.LargeThickThin;
                    break;
                case "thinThickThinLargeGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
                    break;
                case "wave":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Wavy;
                    break;
                case "doubleWave":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DoubleWavy;
                    break;
                case "dashSmallGap":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SmallDashed;
                    break;
                case "dashDotStroked":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DashDotStroked;
                    break;
                case "threeDEmboss":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Embossed;
                    break;
                case "threeDEngrave":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Engraved;
                    break;
                case "outset":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Outset;
                    break;
                case "inset":
                    m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Inset;
                    break;
            }
        }

        // Handle pBdr right val attribute
        private void
        HandlerightNodevalAttribute(string sValue)
        {
            // Same table, applied to Right. Unmatched text leaves Right.BorderLineStyle unchanged.
            switch (sValue)
            {
                
                case "nil":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "none":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "single":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SingleThickness;
                    break;
                case "thick":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DoubleThickness;
                    break;
                case "double":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Double;
                    break;
                case "dotted":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Dotted;
                    break;
                case "dashed":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Dashed;
                    break;
                case "dotDash": // dot (period) followed by dash
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DotDashed;
                    break;
                case "dotDotDash": // dot (period), dot, dash
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DotDotDashed;
                    break;
                case "triple":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Triple;
                    break;
                // Gap-first renaming again: thinThickSmallGap becomes SmallThinThick.
                case "thinThickSmallGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SmallThinThick;
                    break;
                case "thickThinSmallGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SmallThickThin;
                    break;
                case "thinThickThinSmallGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
                    break;
                case "thinThickMediumGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.MediumThinThick;
                    break;
                case "thickThinMediumGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.MediumThickThin;
                    break;
                case "thinThickThinMediumGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
                    break;
                case "thinThickLargeGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.LargeThinThick;
                    break;
                case "thickThinLargeGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.LargeThickThin;
                    break;
                case "thinThickThinLargeGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
                    break;
                case "wave":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Wavy;
                    break;
                case "doubleWave":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DoubleWavy;
                    break;
                case "dashSmallGap":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SmallDashed;
                    break;
                case "dashDotStroked":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DashDotStroked;
                    break;
                case "threeDEmboss":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Embossed;
                    break;
                case "threeDEngrave":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Engraved;
                    break;
                case "outset":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Outset;
                    break;
                case "inset":
                    m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Inset;
                    break;
            }
        }

        // Handle pBdr between val attribute
        private void
        HandlebetweenNodevalAttribute(string sValue)
        {
            // Same table, applied to Between. Unmatched text leaves Between.BorderLineStyle
            // unchanged.
            switch (sValue)
            {
                
                // nil and none both give None here as well.
                case "nil":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "none":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "single":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.SingleThickness;
                    break;
                case "thick":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.DoubleThickness;
                    break;
                case "double":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Double;
                    break;
                case "dotted":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Dotted;
                    break;
                case "dashed":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Dashed;
                    break;
                case "dotDash": // dot (period) followed by dash
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.DotDashed;
                    break;
                case "dotDotDash": // dot (period), dot, dash
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.DotDotDashed;
                    break;
                case "triple":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Triple;
                    break;
                case "thinThickSmallGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.SmallThinThick;
                    break;
                case "thickThinSmallGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.SmallThickThin;
                    break;
                case "thinThickThinSmallGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
                    break;
                case "thinThickMediumGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.MediumThinThick;
                    break;
                case "thickThinMediumGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.MediumThickThin;
                    break;
                case "thinThickThinMediumGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
                    break;
                case "thinThickLargeGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.LargeThinThick;
                    break;
                case "thickThinLargeGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.LargeThickThin;
                    break;
                case "thinThickThinLargeGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
                    break;
                case "wave":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Wavy;
                    break;
                case "doubleWave":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.DoubleWavy;
                    break;
                case "dashSmallGap":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.SmallDashed;
                    break;
                case "dashDotStroked":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.DashDotStroked;
                    break;
                case "threeDEmboss":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Embossed;
                    break;
                case "threeDEngrave":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Engraved;
                    break;
                case "outset":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Outset;
                    break;
                case "inset":
                    m_dataObject.Between.BorderLineStyle = Border.BorderStyle.Inset;
                    break;
            }
        }

        // Handle pBdr bar val attribute
        private void
        HandlebarNodevalAttribute(string sValue)
        {
            // Same table, applied to the BorderBar side that the bar element fills.
            switch (sValue)
            {
                
                case "nil":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "none":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "single":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.SingleThickness;
                    break;
                case "thick":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.DoubleThickness;
                    break;
                case "double":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Double;
                    break;
                case "dotted":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Dotted;
                    break;
                case "dashed":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Dashed;
                    break;
                case "dotDash": // dot (period) followed by dash
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.DotDashed;
                    break;
                case "dotDotDash": // dot (period), dot, dash
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.DotDotDashed;
                    break;
                case "triple":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Triple;
                    break;
                // Gap-first renaming again: thinThickSmallGap becomes SmallThinThick.
                case "thinThickSmallGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.SmallThinThick;
                    break;
                case "thickThinSmallGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.SmallThickThin;
                    break;
                case "thinThickThinSmallGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
                    break;
                case "thinThickMediumGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.MediumThinThick;
                    break;
                case "thickThinMediumGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.MediumThickThin;
                    break;
                case "thinThickThinMediumGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
                    break;
                case "thinThickLargeGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.LargeThinThick;
                    break;
                case "thickThinLargeGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.LargeThickThin;
                    break;
                case "thinThickThinLargeGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
                    break;
                case "wave":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Wavy;
                    break;
                case "doubleWave":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.DoubleWavy;
                    break;
                case "dashSmallGap":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.SmallDashed;
                    break;
                case "dashDotStroked":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.DashDotStroked;
                    break;
                case "threeDEmboss":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Embossed;
                    break;
                case "threeDEngrave":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Engraved;
                    break;
                case "outset":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Outset;
                    break;
                case "inset":
                    m_dataObject.BorderBar.BorderLineStyle = Border.BorderStyle.Inset;
                    break;
            }
        }

        // Handle pBdr box val attribute
        private void
        HandleboxNodevalAttribute(string sValue)
        {
            // Same table, applied to Box. It needs a Box to exist already, for the same reason as
            // the box case in HandleNamedNode.
            switch (sValue)
            {
                
                case "nil":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "none":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.None;
                    break;
                case "single":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.SingleThickness;
                    break;
                case "thick":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.DoubleThickness;
                    break;
                case "double":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Double;
                    break;
                case "dotted":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Dotted;
                    break;
                case "dashed":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Dashed;
                    break;
                case "dotDash": // dot (period) followed by dash
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.DotDashed;
                    break;
                case "dotDotDash": // dot (period), dot, dash
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.DotDotDashed;
                    break;
                case "triple":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Triple;
                    break;
                case "thinThickSmallGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.SmallThinThick;
                    break;
                case "thickThinSmallGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.SmallThickThin;
                    break;
                case "thinThickThinSmallGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
                    break;
                case "thinThickMediumGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.MediumThinThick;
                    break;
                case "thickThinMediumGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.MediumThickThin;
                    break;
                case "thinThickThinMediumGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
                    break;
                case "thinThickLargeGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.LargeThinThick;
                    break;
                case "thickThinLargeGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.LargeThickThin;
                    break;
                case "thinThickThinLargeGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
                    break;
                case "wave":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Wavy;
                    break;
                case "doubleWave":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.DoubleWavy;
                    break;
                case "dashSmallGap":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.SmallDashed;
                    break;
                case "dashDotStroked":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.DashDotStroked;
                    break;
                case "threeDEmboss":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Embossed;
                    break;
                case "threeDEngrave":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Engraved;
                    break;
                case "outset":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Outset;
                    break;
                // inset and outset are the last cases in every copy of the table. Any other text
                // leaves Box.BorderLineStyle as it was.
                case "inset":
                    m_dataObject.Box.BorderLineStyle = Border.BorderStyle.Inset;
                    break;
            }
        }


        /// <summary>
        /// Left empty because this handler reads every value straight from attributes in
        /// HandleNamedNode and starts no sub-consumer, so there is no output to take in.
        /// </summary>
        public override void
        OnSubConsumerComplete(object subConsumerOutput)
        {
        }


    }
}
