using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;
using System.Xml.Serialization;

namespace Taldetix.Fcs.DocXReader
{
    
    /// <summary>
    /// Generated ConsumerHandler based upon XML Schema:
    /// Name: CT_TblBorders
    /// Documentation: Specifies the border properties to apply to the cells along the outside edges of the entire table. This element specifies four border edge locations, the same as defined in CT_TcBorders, a single InsideH border which specifies the properties to apply to all horizontal edges shared by two cells within the parent in which this element is contained, as well as a single InsideV element which specifies the properties to apply for all vertical edges shared by two cells within the parent.
    /// </summary>
    /// 
    internal class tblBorders_Handler : XMLConsumer
    {
        private BorderDefinition m_dataObject;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="context"></param>
        /// 
        public tblBorders_Handler(ParsingContext context)
        : base(context)
		{
			// All six edges are created up front, because HandleNamedNode writes through Top,
			// Left, Bottom, Right and the two inside borders without null checks. An edge missing
			// from the XML therefore stays as a default Border, never null.
			this.m_dataObject = new BorderDefinition();
			if ( this.m_dataObject.Top == null ) this.m_dataObject.Top = new Border();
			if ( this.m_dataObject.Left == null ) this.m_dataObject.Left = new Border();
			if ( this.m_dataObject.Bottom == null ) this.m_dataObject.Bottom = new Border();
			if ( this.m_dataObject.Right == null ) this.m_dataObject.Right = new Border();
			if ( this.m_dataObject.HorizontalInside == null ) this.m_dataObject.HorizontalInside = new Border();
			if ( this.m_dataObject.VerticalInside == null ) this.m_dataObject.VerticalInside = new Border();
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="context"></param>
        /// 
        public tblBorders_Handler(BorderDefinition dataObject, ParsingContext context)
        : base(context)
		{
			// The caller's object is filled in place, so the edges it already holds keep their
			// values unless a child element overwrites them. Only edges that are null get a fresh
			// Border, for the same null-safety reason as in the other constructor. A null
			// dataObject would throw right here.
			this.m_dataObject = dataObject;
			if ( this.m_dataObject.Top == null ) this.m_dataObject.Top = new Border();
			if ( this.m_dataObject.Left == null ) this.m_dataObject.Left = new Border();
			if ( this.m_dataObject.Bottom == null ) this.m_dataObject.Bottom = new Border();
			if ( this.m_dataObject.Right == null ) this.m_dataObject.Right = new Border();
			if ( this.m_dataObject.HorizontalInside == null ) this.m_dataObject.HorizontalInside = new Border();
			if ( this.m_dataObject.VerticalInside == null ) this.m_dataObject.VerticalInside = new Border();
        }

        /// <summary>
        /// Handler for all the child elements within the container tblBorders 
        /// </summary>
        /// <param name="reader"></param>
        /// 
        public override void HandleNode(System.Xml.XmlReader reader)
        {
            // Check if the current node should be handled by this
            if ( reader.LocalName == "tblBorders" )
            {
                // The container's own start and end tags land here, including the end tag, which
                // the IsStartElement filter below would otherwise throw away; that end tag is what
                // completes the object.
                this.HandleEponymousNode(reader);
                return;
            }

            // ignore elements that don't have a name or are not start elements
            if ( String.IsNullOrEmpty(reader.LocalName) || !(reader.IsStartElement()) )
                return;
            
            // Establish the name of the current node
            this.HandleNamedNode(reader);
        }


        #region HANDLER
        /// <summary>
        /// Handler for the element nodes within the container tblBorders_Handler:
        /// http://schemas.openxmlformats.org/wordprocessingml/2006/main#:CT_TblBorders:top
        /// - min: 0, max: 1
        /// http://schemas.openxmlformats.org/wordprocessingml/2006/main#:CT_TblBorders:left
        /// - min: 0, max: 1
        /// http://schemas.openxmlformats.org/wordprocessingml/2006/main#:CT_TblBorders:bottom
        /// - min: 0, max: 1
        /// http://schemas.openxmlformats.org/wordprocessingml/2006/main#:CT_TblBorders:right
        /// - min: 0, max: 1
        /// http://schemas.openxmlformats.org/wordprocessingml/2006/main#:CT_TblBorders:insideH
        /// - min: 0, max: 1
        /// http://schemas.openxmlformats.org/wordprocessingml/2006/main#:CT_TblBorders:insideV
        /// - min: 0, max: 1
	    /// </summary>
        /// <param name="reader"></param>
        /// 
        private void HandleNamedNode(System.Xml.XmlReader reader)
        {
            // The names are matched with their local part only, so the namespace prefix of the
            // child element is never checked. An element name outside the six edges is skipped
            // without error, and the object keeps the values it had before.
            switch ( reader.LocalName )
            {
                // Handler for top.
                // Specifies border properties for the top edge of the first row of the host table. 
                case "top":
                {
		// The line style is set first, through the val switch. An unknown or missing val leaves
		// the style the Border already had, while the other attributes below are always
		// overwritten.
		HandletopNodevalAttribute(XMLConsumer.GetAttributeValue(reader, 
		  "val",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));

		// Every attribute read here overwrites the edge, even when it is absent, so the edge takes
		// whatever GetAttrValueAsInt16 returns for a missing attribute rather than keeping any
		// prior value. The value is kept as the raw integer from sz, with no unit conversion here.
		this.m_dataObject.Top.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "sz",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		// The colour is stored as the raw attribute text, and no hex parsing happens here.
		// themeColor is stored the same way, as a plain name.
		this.m_dataObject.Top.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, 
		  "color",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Top.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, 
		  "themeColor",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		// themeShade and themeTint are hex bytes ("BF" gives 191), and the value is not scaled
		// or range-checked here.
		this.m_dataObject.Top.ColorInfo.ThemeShade = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeShade",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.Top.ColorInfo.ThemeTint = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeTint",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		// space is narrowed to short like the width, and is kept as the raw attribute value.
		this.m_dataObject.Top.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "space",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}

                break;

                // Handler for left.
                // Specifies border properties for the left edge of the first cell of every row of the host table. 
                case "left":
                {
		// Same sequence as for top: style first, then width, colours, theme shading and spacing,
		// all written onto the Left edge.
		HandleleftNodevalAttribute(XMLConsumer.GetAttributeValue(reader, 
		  "val",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));

		this.m_dataObject.Left.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "sz",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Left.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, 
		  "color",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Left.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, 
		  "themeColor",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.Left.ColorInfo.ThemeShade = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeShade",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.Left.ColorInfo.ThemeTint = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeTint",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Left.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "space",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}

                break;

                // Handler for bottom.
                // Specifies border properties for the bottom edge of the last row of the host table.
                case "bottom":
                {
		// Same sequence as for top, written onto the Bottom edge.
		HandlebottomNodevalAttribute(XMLConsumer.GetAttributeValue(reader, 
		  "val",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));

		this.m_dataObject.Bottom.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "sz",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Bottom.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, 
		  "color",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Bottom.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, 
		  "themeColor",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.Bottom.ColorInfo.ThemeShade = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeShade",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.Bottom.ColorInfo.ThemeTint = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeTint",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Bottom.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "space",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}

                break;

                // Handler for right.
                // Specifies border properties for the right edge of the last cell of every row of the host table.
                case "right":
                {
		// Same sequence as for top, written onto the Right edge.
		HandlerightNodevalAttribute(XMLConsumer.GetAttributeValue(reader, 
		  "val",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));

		this.m_dataObject.Right.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "sz",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Right.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, 
		  "color",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Right.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, 
		  "themeColor",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.Right.ColorInfo.ThemeShade = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeShade",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.Right.ColorInfo.ThemeTint = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeTint",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.Right.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "space",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}

                break;

                // Handler for insideH.
                // Specifies border properties for all interior horizontal table cell borders.
                case "insideH":
                {
		// insideH fills HorizontalInside, the one border used for every shared horizontal edge
		// between cells.
		HandleinsideHNodevalAttribute(XMLConsumer.GetAttributeValue(reader, 
		  "val",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));

		this.m_dataObject.HorizontalInside.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "sz",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.HorizontalInside.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, 
		  "color",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.HorizontalInside.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, 
		  "themeColor",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.HorizontalInside.ColorInfo.ThemeShade = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeShade",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.HorizontalInside.ColorInfo.ThemeTint = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeTint",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.HorizontalInside.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "space",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}

                break;

                // Handler for insideV.
                // Specifies border properties for all interior vertical table cell edges.
                case "insideV":
                {
		// insideV fills VerticalInside, the one border used for every shared vertical edge between
		// cells.
		HandleinsideVNodevalAttribute(XMLConsumer.GetAttributeValue(reader, 
		  "val",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));

		this.m_dataObject.VerticalInside.PenWidth = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "sz",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.VerticalInside.ColorInfo.RGBColor = XMLConsumer.GetAttributeValue(reader, 
		  "color",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.VerticalInside.ColorInfo.ThemeName = XMLConsumer.GetAttributeValue(reader, 
		  "themeColor",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.VerticalInside.ColorInfo.ThemeShade = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeShade",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.m_dataObject.VerticalInside.ColorInfo.ThemeTint = (int)XMLConsumer.GetAttrValueSpecifiedInHexAsInt32(reader, 
		  "themeTint",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

		this.m_dataObject.VerticalInside.Space = (short)XMLConsumer.GetAttrValueAsInt16(reader, 
		  "space",
		  "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}

                break;

            }
        }
        
        
        #endregion
        
        #region EponymousHandler

        private void HandleEponymousNode( System.Xml.XmlReader reader )
        {
			// Runs for the tblBorders element itself. An empty tblBorders, or its end tag, hands
			// the finished object on and marks this handler done; a non-empty start tag does
			// nothing, so the child edges are read first and the object is only handed on once
			// they are all set.
			if ( !reader.IsStartElement() || reader.IsEmptyElement )
            {
                this.AddCompletedObject(this.m_dataObject);
                this.IsFinished = true;
                // Clearing the field after hand-off means any later call into the edge handlers on
                // this instance would hit a null reference, so nothing may be read here once
                // IsFinished is set.
                this.m_dataObject = null;
            }
        }
        
        #endregion

        #region AttributeSettingByName

		/// <summary>
		/// This maps the ST_Border val text onto BorderStyle. The match is case-sensitive and
		/// exact, and a value not listed leaves BorderLineStyle unchanged. Every edge has its own
		/// copy of this same table, so a new style has to be added to all six.
		/// </summary>
		private void HandletopNodevalAttribute(string sValue)
		{
			// Switch on the attribute value
            switch(sValue)
            {
			case "none": // enum name = none 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "thickThinLargeGap": // enum name = thickThinLargeGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.LargeThickThin;
				break;
			 
			case "inset": // enum name = inset 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Inset;
				break;
			 
			case "thinThickThinMediumGap": // enum name = thinThickThinMediumGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
				break;
			 
			case "thickThinMediumGap": // enum name = thickThinMediumGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.MediumThickThin;
				break;
			 
			case "dotDash": // enum name = dotDash 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DotDashed;
				break;
			 
			case "thinThickLargeGap": // enum name = thinThickLargeGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.LargeThinThick;
				break;
			 
			case "dashed": // enum name = dashed 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Dashed;
				break;
			 
			case "doubleWave": // enum name = doubleWave 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DoubleWavy;
				break;
			 
			// "nil" and "none" both map to None, so the two spellings cannot be told apart after
			// parsing.
			case "nil": // enum name = nil 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "double": // enum name = double 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Double;
				break;
			 
			case "wave": // enum name = wave 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Wavy;
				break;
			 
			case "threeDEngrave": // enum name = threeDEngrave 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Engraved;
				break;
			 
			case "thinThickThinSmallGap": // enum name = thinThickThinSmallGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
				break;
			 
			case "thickThinSmallGap": // enum name = thickThinSmallGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SmallThickThin;
				break;
			 
			case "thick": // enum name = thick 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DoubleThickness;
				break;
			 
			case "dashDotStroked": // enum name = dashDotStroked 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DashDotStroked;
				break;
			 
			case "dotted": // enum name = dotted 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Dotted;
				break;
			 
			case "outset": // enum name = outset 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Outset;
				break;
			 
			case "single": // enum name = single 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SingleThickness;
				break;
			 
			case "dotDotDash": // enum name = dotDotDash 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.DotDotDashed;
				break;
			 
			case "threeDEmboss": // enum name = threeDEmboss 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Embossed;
				break;
			 
			case "triple": // enum name = triple 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.Triple;
				break;
			 
			case "dashSmallGap": // enum name = dashSmallGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SmallDashed;
				break;
			 
			case "thinThickSmallGap": // enum name = thinThickSmallGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.SmallThinThick;
				break;
			 
			case "thinThickThinLargeGap": // enum name = thinThickThinLargeGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
				break;
			 
			case "thinThickMediumGap": // enum name = thinThickMediumGap 
				this.m_dataObject.Top.BorderLineStyle = Border.BorderStyle.MediumThinThick;
				break;
			 
			}
        }
        /// <summary>
        /// This is the same mapping as for top, applied to the Left edge, with the same rule that
        /// an unlisted value changes nothing.
        /// </summary>
        private void HandleleftNodevalAttribute(string sValue)
		{
			// Switch on the attribute value
            switch(sValue)
            {
			case "none": // enum name = none 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "thickThinLargeGap": // enum name = thickThinLargeGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.LargeThickThin;
				break;
			 
			case "inset": // enum name = inset 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Inset;
				break;
			 
			case "thinThickThinMediumGap": // enum name = thinThickThinMediumGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
				break;
			 
			case "thickThinMediumGap": // enum name = thickThinMediumGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.MediumThickThin;
				break;
			 
			case "dotDash": // enum name = dotDash 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DotDashed;
				break;
			 
			case "thinThickLargeGap": // enum name = thinThickLargeGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.LargeThinThick;
				break;
			 
			case "dashed": // enum name = dashed 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Dashed;
				break;
			 
			case "doubleWave": // enum name = doubleWave 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DoubleWavy;
				break;
			 
			case "nil": // enum name = nil 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "double": // enum name = double 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Double;
				break;
			 
			case "wave": // enum name = wave 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Wavy;
				break;
			 
			case "threeDEngrave": // enum name = threeDEngrave 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Engraved;
				break;
			 
			case "thinThickThinSmallGap": // enum name = thinThickThinSmallGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
				break;
			 
			case "thickThinSmallGap": // enum name = thickThinSmallGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SmallThickThin;
				break;
			 
			case "thick": // enum name = thick 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DoubleThickness;
				break;
			 
			case "dashDotStroked": // enum name = dashDotStroked 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DashDotStroked;
				break;
			 
			case "dotted": // enum name = dotted 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Dotted;
				break;
			 
			case "outset": // enum name = outset 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Outset;
				break;
			 
			case "single": // enum name = single 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SingleThickness;
				break;
			 
			case "dotDotDash": // enum name = dotDotDash 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.DotDotDashed;
				break;
			 
			case "threeDEmboss": // enum name = threeDEmboss 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Embossed;
				break;
			 
			case "triple": // enum name = triple 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.Triple;
				break;
			 
			case "dashSmallGap": // enum name = dashSmallGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SmallDashed;
				break;
			 
			case "thinThickSmallGap": // enum name = thinThickSmallGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.SmallThinThick;
				break;
			 
			case "thinThickThinLargeGap": // enum name = thinThickThinLargeGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
				break;
			 
			case "thinThickMediumGap": // enum name = thinThickMediumGap 
				this.m_dataObject.Left.BorderLineStyle = Border.BorderStyle.MediumThinThick;
				break;
			 
			}
        }
        /// <summary>
        /// This is the same mapping as for top, applied to the Bottom edge.
        /// </summary>
        private void HandlebottomNodevalAttribute(string sValue)
		{
			// Switch on the attribute value
            switch(sValue)
            {
			case "none": // enum name = none 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "thickThinLargeGap": // enum name = thickThinLargeGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.LargeThickThin;
				break;
			 
			case "inset": // enum name = inset 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Inset;
				break;
			 
			case "thinThickThinMediumGap": // enum name = thinThickThinMediumGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
				break;
			 
			case "thickThinMediumGap": // enum name = thickThinMediumGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.MediumThickThin;
				break;
			 
			case "dotDash": // enum name = dotDash 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DotDashed;
				break;
			 
			case "thinThickLargeGap": // enum name = thinThickLargeGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.LargeThinThick;
				break;
			 
			case "dashed": // enum name = dashed 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Dashed;
				break;
			 
			case "doubleWave": // enum name = doubleWave 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DoubleWavy;
				break;
			 
			case "nil": // enum name = nil 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "double": // enum name = double 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Double;
				break;
			 
			case "wave": // enum name = wave 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Wavy;
				break;
			 
			case "threeDEngrave": // enum name = threeDEngrave 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Engraved;
				break;
			 
			case "thinThickThinSmallGap": // enum name = thinThickThinSmallGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
				break;
			 
			case "thickThinSmallGap": // enum name = thickThinSmallGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SmallThickThin;
				break;
			 
			case "thick": // enum name = thick 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DoubleThickness;
				break;
			 
			case "dashDotStroked": // enum name = dashDotStroked 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DashDotStroked;
				break;
			 
			case "dotted": // enum name = dotted 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Dotted;
				break;
			 
			case "outset": // enum name = outset 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Outset;
				break;
			 
			case "single": // enum name = single 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SingleThickness;
				break;
			 
			case "dotDotDash": // enum name = dotDotDash 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.DotDotDashed;
				break;
			 
			case "threeDEmboss": // enum name = threeDEmboss 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Embossed;
				break;
			 
			case "triple": // enum name = triple 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.Triple;
				break;
			 
			case "dashSmallGap": // enum name = dashSmallGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SmallDashed;
				break;
			 
			case "thinThickSmallGap": // enum name = thinThickSmallGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.SmallThinThick;
				break;
			 
			case "thinThickThinLargeGap": // enum name = thinThickThinLargeGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
				break;
			 
			case "thinThickMediumGap": // enum name = thinThickMediumGap 
				this.m_dataObject.Bottom.BorderLineStyle = Border.BorderStyle.MediumThinThick;
				break;
			 
			}
        }
        /// <summary>
        /// This is the same mapping as for top, applied to the Right edge.
        /// </summary>
        private void HandlerightNodevalAttribute(string sValue)
		{
			// Switch on the attribute value
            switch(sValue)
            {
			case "none": // enum name = none 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "thickThinLargeGap": // enum name = thickThinLargeGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.LargeThickThin;
				break;
			 
			case "inset": // enum name = inset 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Inset;
				break;
			 
			case "thinThickThinMediumGap": // enum name = thinThickThinMediumGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
				break;
			 
			case "thickThinMediumGap": // enum name = thickThinMediumGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.MediumThickThin;
				break;
			 
			case "dotDash": // enum name = dotDash 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DotDashed;
				break;
			 
			case "thinThickLargeGap": // enum name = thinThickLargeGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.LargeThinThick;
				break;
			 
			case "dashed": // enum name = dashed 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Dashed;
				break;
			 
			case "doubleWave": // enum name = doubleWave 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DoubleWavy;
				break;
			 
			case "nil": // enum name = nil 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "double": // enum name = double 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Double;
				break;
			 
			case "wave": // enum name = wave 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Wavy;
				break;
			 
			case "threeDEngrave": // enum name = threeDEngrave 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Engraved;
				break;
			 
			case "thinThickThinSmallGap": // enum name = thinThickThinSmallGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
				break;
			 
			case "thickThinSmallGap": // enum name = thickThinSmallGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SmallThickThin;
				break;
			 
			case "thick": // enum name = thick 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DoubleThickness;
				break;
			 
			case "dashDotStroked": // enum name = dashDotStroked 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DashDotStroked;
				break;
			 
			case "dotted": // enum name = dotted 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Dotted;
				break;
			 
			case "outset": // enum name = outset 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Outset;
				break;
			 
			case "single": // enum name = single 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SingleThickness;
				break;
			 
			case "dotDotDash": // enum name = dotDotDash 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.DotDotDashed;
				break;
			 
			case "threeDEmboss": // enum name = threeDEmboss 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Embossed;
				break;
			 
			case "triple": // enum name = triple 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.Triple;
				break;
			 
			case "dashSmallGap": // enum name = dashSmallGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SmallDashed;
				break;
			 
			case "thinThickSmallGap": // enum name = thinThickSmallGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.SmallThinThick;
				break;
			 
			case "thinThickThinLargeGap": // enum name = thinThickThinLargeGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
				break;
			 
			case "thinThickMediumGap": // enum name = thinThickMediumGap 
				this.m_dataObject.Right.BorderLineStyle = Border.BorderStyle.MediumThinThick;
				break;
			 
			}
        }
        /// <summary>
        /// This is the same mapping as for top, applied to HorizontalInside.
        /// </summary>
        private void HandleinsideHNodevalAttribute(string sValue)
		{
			// Switch on the attribute value
            switch(sValue)
            {
			case "none": // enum name = none 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "thickThinLargeGap": // enum name = thickThinLargeGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.LargeThickThin;
				break;
			 
			case "inset": // enum name = inset 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Inset;
				break;
			 
			case "thinThickThinMediumGap": // enum name = thinThickThinMediumGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
				break;
			 
			case "thickThinMediumGap": // enum name = thickThinMediumGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.MediumThickThin;
				break;
			 
			case "dotDash": // enum name = dotDash 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.DotDashed;
				break;
			 
			case "thinThickLargeGap": // enum name = thinThickLargeGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.LargeThinThick;
				break;
			 
			case "dashed": // enum name = dashed 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Dashed;
				break;
			 
			case "doubleWave": // enum name = doubleWave 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.DoubleWavy;
				break;
			 
			case "nil": // enum name = nil 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "double": // enum name = double 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Double;
				break;
			 
			case "wave": // enum name = wave 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Wavy;
				break;
			 
			case "threeDEngrave": // enum name = threeDEngrave 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Engraved;
				break;
			 
			case "thinThickThinSmallGap": // enum name = thinThickThinSmallGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
				break;
			 
			case "thickThinSmallGap": // enum name = thickThinSmallGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.SmallThickThin;
				break;
			 
			case "thick": // enum name = thick 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.DoubleThickness;
				break;
			 
			case "dashDotStroked": // enum name = dashDotStroked 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.DashDotStroked;
				break;
			 
			case "dotted": // enum name = dotted 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Dotted;
				break;
			 
			case "outset": // enum name = outset 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Outset;
				break;
			 
			case "single": // enum name = single 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.SingleThickness;
				break;
			 
			case "dotDotDash": // enum name = dotDotDash 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.DotDotDashed;
				break;
			 
			case "threeDEmboss": // enum name = threeDEmboss 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Embossed;
				break;
			 
			case "triple": // enum name = triple 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.Triple;
				break;
			 
			case "dashSmallGap": // enum name = dashSmallGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.SmallDashed;
				break;
			 
			case "thinThickSmallGap": // enum name = thinThickSmallGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.SmallThinThick;
				break;
			 
			case "thinThickThinLargeGap": // enum name = thinThickThinLargeGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
				break;
			 
			case "thinThickMediumGap": // enum name = thinThickMediumGap 
				this.m_dataObject.HorizontalInside.BorderLineStyle = Border.BorderStyle.MediumThinThick;
				break;
			 
			}
        }
        /// <summary>
        /// This is the same mapping as for top, applied to VerticalInside.
        /// </summary>
        private void HandleinsideVNodevalAttribute(string sValue)
		{
			// Switch on the attribute value
            switch(sValue)
            {
			case "none": // enum name = none 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "thickThinLargeGap": // enum name = thickThinLargeGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.LargeThickThin;
				break;
			 
			case "inset": // enum name = inset 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Inset;
				break;
			 
			case "thinThickThinMediumGap": // enum name = thinThickThinMediumGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.MediumThinThickThin;
				break;
			 
			case "thickThinMediumGap": // enum name = thickThinMediumGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.MediumThickThin;
				break;
			 
			case "dotDash": // enum name = dotDash 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.DotDashed;
				break;
			 
			case "thinThickLargeGap": // enum name = thinThickLargeGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.LargeThinThick;
				break;
			 
			case "dashed": // enum name = dashed 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Dashed;
				break;
			 
			case "doubleWave": // enum name = doubleWave 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.DoubleWavy;
				break;
			 
			case "nil": // enum name = nil 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.None;
				break;
			 
			case "double": // enum name = double 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Double;
				break;
			 
			case "wave": // enum name = wave 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Wavy;
				break;
			 
			case "threeDEngrave": // enum name = threeDEngrave 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Engraved;
				break;
			 
			case "thinThickThinSmallGap": // enum name = thinThickThinSmallGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.SmallThinThickThin;
				break;
			 
			case "thickThinSmallGap": // enum name = thickThinSmallGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.SmallThickThin;
				break;
			 
			case "thick": // enum name = thick 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.DoubleThickness;
				break;
			 
			case "dashDotStroked": // enum name = dashDotStroked 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.DashDotStroked;
				break;
			 
			case "dotted": // enum name = dotted 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Dotted;
				break;
			 
			case "outset": // enum name = outset 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Outset;
				break;
			 
			case "single": // enum name = single 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.SingleThickness;
				break;
			 
			case "dotDotDash": // enum name = dotDotDash 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.DotDotDashed;
				break;
			 
			case "threeDEmboss": // enum name = threeDEmboss 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Embossed;
				break;
			 
			case "triple": // enum name = triple 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.Triple;
				break;
			 
			case "dashSmallGap": // enum name = dashSmallGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.SmallDashed;
				break;
			 
			case "thinThickSmallGap": // enum name = thinThickSmallGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.SmallThinThick;
				break;
			 
			case "thinThickThinLargeGap": // enum name = thinThickThinLargeGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.LargeThinThickThin;
				break;
			 
			case "thinThickMediumGap": // enum name = thinThickMediumGap 
				this.m_dataObject.VerticalInside.BorderLineStyle = Border.BorderStyle.MediumThinThick;
				break;
			 
			}
        }
		#endregion

        /// <summary>
        /// Every child is handled inline from its attributes, and no sub-consumer is started here,
        /// so there is no output to collect.
        /// </summary>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {  }
    }
}
