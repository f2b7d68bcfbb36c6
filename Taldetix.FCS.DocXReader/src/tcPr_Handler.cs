/*
 * Reads the properties element of a WordprocessingML table cell into a CellFormatting object as
 * the parser feeds it XML nodes one at a time. HandleNode sends each start element by local name
 * to HandleNamedNode. That method either stores attribute values directly or creates a border,
 * width or margin sub-object and hands it to a child handler through SubConsumer. When the
 * element's own end tag or an empty tcPr arrives, PostProcess trims unused border edges and
 * resolves border colours and shading against the context. The object is then reported through
 * AddCompletedObject and the handler marks itself finished. The CellFormatting is the state shared
 * by every step and is dropped at the end, so each instance handles one element.
 */
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    internal class tcPr_Handler : XMLConsumer
    {
        /// <summary>
        /// The cell formatting being filled. It is set to null once the handler finishes, so no
        /// call that touches it may follow completion.
        /// </summary>
        private Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting m_dataObject;

        /// <summary>
        /// Runs once, just before the object is handed on. The &amp;&amp; order matters:
        /// ResetMembersAsRequired changes Border and is only called when a border exists. Border
        /// colour resolution runs only if at least one edge survives that trimming.
        /// </summary>
        private void PostProcess(XmlReader reader)
        {
            if (m_dataObject.Border != null
                && ResetMembersAsRequired()
                )
            {
               HandlerSupportUtilities.ResolveBorderColourProperties(this.Context, m_dataObject.Border);
            }

            if (m_dataObject.Shading !=null)
            {
                ResolveShading();
            }
        }

        /// <summary>
        /// Clears each edge whose line style is None and reports whether any edge is left. Every
        /// edge except Right is tested here. Each tested edge must be non-null when this runs,
        /// because its BorderLineStyle is read without a check.
        /// </summary>
        private bool ResetMembersAsRequired()
        {
            if (m_dataObject.Border.Top.BorderLineStyle == Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None)
            {
               m_dataObject.Border.Top = null;
            }
    
            if (m_dataObject.Border.Left.BorderLineStyle == Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None)
            {
                m_dataObject.Border.Left = null;
            }
    
            if (m_dataObject.Border.Bottom.BorderLineStyle == Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None)
            {
                m_dataObject.Border.Bottom = null;
            }
    
            if (m_dataObject.Border.TopLeftToBottomRight.BorderLineStyle == Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None)
            {
                m_dataObject.Border.TopLeftToBottomRight = null;
            }
    
            if (m_dataObject.Border.TopRightToBottomLeft.BorderLineStyle == Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None)
            {
                m_dataObject.Border.TopRightToBottomLeft = null;
            }
    
            // Right is part of this test but is not cleared above, so the whole border is dropped
            // only when Right was already null. Example: Top, Left, Bottom and both diagonals set
            // to None with Right null gives Border = null and false, so PostProcess skips colour
            // resolution.
            if (m_dataObject.Border.Top == null
                && m_dataObject.Border.Left == null
                && m_dataObject.Border.Bottom == null
                && m_dataObject.Border.Right == null
                && m_dataObject.Border.TopLeftToBottomRight == null
                && m_dataObject.Border.TopRightToBottomLeft == null
                )
            {
                m_dataObject.Border = null;
                return false;
            }

            // At least one edge remains, so PostProcess goes on to resolve border colours.
            return true;
        }

        private void ResolveShading()
        {
            // Type is set to Cell before the shared resolver is called, so the value is already on
            // the object when HandlerSupportUtilities.ResolveShading receives it.
            m_dataObject.Shading.Type = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingType.Cell;
            HandlerSupportUtilities.ResolveShading(this.Context, m_dataObject.Shading);
        }

        /// <summary>
        /// Starts from an empty CellFormatting; the result reaches the caller only through
        /// AddCompletedObject, since the field is private.
        /// </summary>
        public tcPr_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting();
        }

        /// <summary>
        /// Fills a CellFormatting the caller already holds, so parsed values are added to what it
        /// contains, and existing sub-objects are reused rather than replaced.
        /// </summary>
        public tcPr_Handler(Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
        }

        /// <summary>
        /// Matches on local name only, so the namespace prefix is not checked. The element named
        /// tcPr goes to HandleEponymousNode, start elements of any other name go to
        /// HandleNamedNode, and end tags and nameless nodes are ignored.
        /// </summary>
        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "tcPr")
            {
                HandleEponymousNode(reader);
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
        /// <summary>
        /// Handles one child start element. Elements with no case here fall through untouched, so
        /// unknown properties are skipped without error.
        /// </summary>
        private void HandleNamedNode(XmlReader reader)
        {
            var nodeName = reader.LocalName;
            switch (nodeName)
            {
                // tcBorders, tcW and tcMar follow one pattern. Each creates the sub-object only if
                // absent, so a repeated element adds to the same object. It then passes that
                // object through SubConsumer to a child handler that receives it to fill.
                case "tcBorders" :
                    if (m_dataObject.Border == null)
                    {
                        m_dataObject.Border = new Taldetix.Fcs.DocObjects.WordProcessor.BorderDefinition();
                    }
                    SubConsumer = new tcBorders_Handler(m_dataObject.Border, Context);
                    break;
                case "gridSpan" :
                    // gridSpan's val is the number of grid columns the cell covers; for val="3"
                    // HorizontalSpan becomes 3.
                    m_dataObject.HorizontalSpan = (short) XMLConsumer.GetAttrValueAsInt16(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "tcW" :
                    if (m_dataObject.CellWidthData == null)
                    {
                        m_dataObject.CellWidthData = new Taldetix.Fcs.DocObjects.WordProcessor.CellWidth();
                    }
                    SubConsumer = new tcW_Handler(m_dataObject.CellWidthData, Context);
                    break;
                case "tcMar" :
                    if (m_dataObject.InternalMargins == null)
                    {
                        m_dataObject.InternalMargins =
                            new Taldetix.Fcs.DocObjects.WordProcessor.CellInternalMargins();
                    }
                    SubConsumer = new tcMar_Handler(m_dataObject.InternalMargins, Context);
                    break;
                case "vAlign" :
                    // vAlign, textDirection, hMerge and vMerge each pass their val string to a
                    // mapping method that sets one enum property.
                    this.HandlevAlignNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "textDirection" :
                    this.HandletextDirectionNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "hMerge" :
                    this.HandlehMergeNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "vMerge" :
                    this.HandlevMergeNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "shd" :
                    {
                        // Both mapping calls below receive the same val. Pattern names map to
                        // ShadingStyle and pctNN names map to ShadingLevel, so at most one of them
                        // changes anything. Unlike the other branches, nothing here creates
                        // Shading or its colour objects, so values are written into whatever the
                        // CellFormatting already holds.
                        var localValue = GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        this.HandleshdNodevalAttribute(localValue);
                        // sets the Shading.ShadingLevel
                        this.HandleshdNodevalAttributeAdditional(localValue);
                        
                        // Pattern Color
                        m_dataObject.Shading.PatternColor.RGBColor = GetAttributeValue(reader, "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        m_dataObject.Shading.PatternColor.ThemeName = GetAttributeValue(reader, "themeColor", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        // The tint and shade attributes are cast from what GetAttrValueSpecifiedInHexAsInt32
                        // returns, so their value when an attribute is absent depends on that
                        // helper.
                        m_dataObject.Shading.PatternColor.ThemeTint = (int)GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        m_dataObject.Shading.PatternColor.ThemeShade = (int)GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        
                        // Fill Color
                        m_dataObject.Shading.FillColor.RGBColor = GetAttributeValue(reader, "fill", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        m_dataObject.Shading.FillColor.ThemeName = GetAttributeValue(reader, "themeFill", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        m_dataObject.Shading.FillColor.ThemeTint = (int)GetAttrValueSpecifiedInHexAsInt32(reader, "themeFillTint", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        m_dataObject.Shading.FillColor.ThemeShade = (int)GetAttrValueSpecifiedInHexAsInt32(reader, "themeFillShade", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    }
                    break;
            }
        }
        /// <summary>
        /// The start tag of a non-empty tcPr needs no work and falls through. Completion happens on
        /// the matching end tag, or at once for a self-closing tcPr. The fixed order is
        /// PostProcess, AddCompletedObject, IsFinished, then clearing the field.
        /// </summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                this.PostProcess(reader);
                this.AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }    
        }

        private void HandlevAlignNodevalAttribute(string sValue)
        {

            // center maps to Centre; any other value, including null, leaves VAlignment as it was.
            switch (sValue)
            {
                case "top":
                    m_dataObject.VAlignment = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellVerticalTextAlignments.Top;
                    break;
                case "center":
                    m_dataObject.VAlignment = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellVerticalTextAlignments.Centre;
                    break;
                case "bottom":
                    m_dataObject.VAlignment = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellVerticalTextAlignments.Bottom;
                    break;
            }
            return;
        }

        private void HandletextDirectionNodevalAttribute(string sValue)
        {

            // Six direction codes are mapped; any other value, including null, leaves
            // TextDirection unchanged.
            switch (sValue)
            {
                case "btLr":
                    m_dataObject.TextDirection = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.TextDirectionOptions.BottomToTopLeftToRight;
                    break;
                case "lrTb":
                    m_dataObject.TextDirection = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.TextDirectionOptions.LeftToRightTopToBottom;
                    break;
                case "lrTbV":
                    m_dataObject.TextDirection = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.TextDirectionOptions.LeftToRightTopToBottomVertical;
                    break;
                case "tbLrV":
                    m_dataObject.TextDirection = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.TextDirectionOptions.TopToBottomLeftToRightVertical;
                    break;
                case "tbRl":
                    m_dataObject.TextDirection = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.TextDirectionOptions.TopToBottomRightToLeft;
                    break;
                case "tbRlV":
                    m_dataObject.TextDirection = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.TextDirectionOptions.TopToBottomRightToLeftVertical;
                    break;
            }
            return;
        }

        private void HandlehMergeNodevalAttribute(string sValue)
        {

            // Only restart begins a merge. continue and every other value give Continue, including
            // null, because a switch on a null string takes the default branch. This matches
            // WordprocessingML, where hMerge without val continues the merge.
            switch (sValue)
            {
                case "restart":
                    m_dataObject.HorizontalMerge = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellMergeTypes.Restart;
                    break;
                case "continue":
                    m_dataObject.HorizontalMerge = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellMergeTypes.Continue;
                    break;
                default:
                    m_dataObject.HorizontalMerge = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellMergeTypes.Continue;
                    break;
            }
            return;
        }

        private void HandlevMergeNodevalAttribute(string sValue)
        {

            // Same rule as hMerge: a vMerge with no recognised val continues the merge from the
            // cell above, and only restart begins one.
            switch (sValue)
            {
                case "restart":
                    m_dataObject.VerticalMerge = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellMergeTypes.Restart;
                    break;
                case "continue":
                    m_dataObject.VerticalMerge = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellMergeTypes.Continue;
                    break;
                default:
                    m_dataObject.VerticalMerge = Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting.CellMergeTypes.Continue;
                    break;
            }
            return;
        }

        private void HandleshdNodevalAttribute(string sValue)
        {

            // clear and nil both become Clear. Pattern names map to Dk styles and their thin forms
            // to Lt styles; for example, horzStripe gives DkHorzStripe and thinHorzStripe gives
            // LtHorzStripe. pctNN values match nothing here and leave ShadingStyle unchanged.
            switch (sValue)
            {
                case "clear":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.Clear;
                    break;
                case "nil":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.Clear;
                    break;
                case "diagCross":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.DkDiagCross;
                    break;
                case "diagStripe":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.DkDiagStripe;
                    break;
                case "horzCross":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.DkHorzCross;
                    break;
                case "horzStripe":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.DkHorzStripe;
                    break;
                case "reverseDiagStripe":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.DkReverseDiagStripe;
                    break;
                case "solid":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.Solid;
                    break;
                case "thinDiagCross":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.LtDiagCross;
                    break;
                case "thinDiagStripe":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.LtDiagStripe;
                    break;
                case "thinHorzCross":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.LtHorzCross;
                    break;
                case "thinHorzStripe":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.LtHorzStripe;
                    break;
                case "thinReverseDiagStripe":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.LtReverseDiagStripe;
                    break;
                case "thinVertStripe":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.LtVertStripe;
                    break;
                case "vertStripe":
                    m_dataObject.Shading.ShadingStyle = Taldetix.Fcs.DocObjects.WordProcessor.ShadingDefinition.ShadingStyles.DkVertStripe;
                    break;
            }
            return;
        }

        private void HandleshdNodevalAttributeAdditional(string sValue)
        {

            // Takes the percentage from a pctNN val; for example, pct37 sets ShadingLevel to 37.
            // Only the listed steps are handled, so pattern names and unknown values leave
            // ShadingLevel unchanged.
            switch (sValue)
            {
                case "pct5":
                    m_dataObject.Shading.ShadingLevel = 5;
                    break;
                case "pct10":
                    m_dataObject.Shading.ShadingLevel = 10;
                    break;
                case "pct12":
                    m_dataObject.Shading.ShadingLevel = 12;
                    break;
                case "pct15":
                    m_dataObject.Shading.ShadingLevel = 15;
                    break;
                case "pct20":
                    m_dataObject.Shading.ShadingLevel = 20;
                    break;
                case "pct25":
                    m_dataObject.Shading.ShadingLevel = 25;
                    break;
                case "pct30":
                    m_dataObject.Shading.ShadingLevel = 30;
                    break;
                case "pct35":
                    m_dataObject.Shading.ShadingLevel = 35;
                    break;
                case "pct37":
                    m_dataObject.Shading.ShadingLevel = 37;
                    break;
                case "pct40":
                    m_dataObject.Shading.ShadingLevel = 40;
                    break;
                case "pct50":
                    m_dataObject.Shading.ShadingLevel = 50;
                    break;
                case "pct55":
                    m_dataObject.Shading.ShadingLevel = 55;
                    break;
                case "pct60":
                    m_dataObject.Shading.ShadingLevel = 60;
                    break;
                case "pct65":
                    m_dataObject.Shading.ShadingLevel = 65;
                    break;
                case "pct70":
                    m_dataObject.Shading.ShadingLevel = 70;
                    break;
                case "pct75":
                    m_dataObject.Shading.ShadingLevel = 75;
                    break;
                case "pct80":
                    m_dataObject.Shading.ShadingLevel = 80;
                    break;
                case "pct85":
                    m_dataObject.Shading.ShadingLevel = 85;
                    break;
                case "pct90":
                    m_dataObject.Shading.ShadingLevel = 90;
                    break;
                case "pct95":
                    m_dataObject.Shading.ShadingLevel = 95;
                    break;
            }
            return;
        }
        /// <summary>
        /// Nothing to collect here. The objects handed to child handlers are this CellFormatting's
        /// own Border, CellWidthData and InternalMargins, so whatever the children write is already
        /// attached.
        /// </summary>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
