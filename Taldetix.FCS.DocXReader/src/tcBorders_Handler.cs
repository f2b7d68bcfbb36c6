/*
 * Builds one cell-border definition from a WordprocessingML tcBorders element and hands it to the
 * parsing context when that element closes. A driver feeds each reader node to HandleNode. Start
 * tags of the six border children go to HandleNamedNode, which writes the style, width, colour,
 * theme colour and spacing into the matching Border of the shared m_dataObject. The per-side val
 * helpers turn the style keyword into a BorderStyle value. The tcBorders end tag, or a
 * self-closing tcBorders, passes the finished object on through AddCompletedObject, sets
 * IsFinished and drops the reference, so no later node can change it.
 */
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
	// ST_TcBorders
	internal class tcBorders_Handler: XMLConsumer
	{
		/// <summary>
		/// The one BorderDefinition that this handler fills in and then hands off. The constructors
		/// make sure all six side properties hold a Border before any child element is read.
		/// HandleEponymousNode sets it to null once the object has been handed on, so after that
		/// point the handler must not be given any more child elements.
		/// </summary>
		private Taldetix.Fcs.DocObjects.WordProcessor.BorderDefinition m_dataObject;
		/// <summary>
		/// Starts from a new BorderDefinition. Any side that is still null is given an empty
		/// Border, so HandleNamedNode can set PenWidth, Space and BorderLineStyle on each side
		/// without checking for null.
		/// </summary>
		public tcBorders_Handler(ParsingContext context) : base(context)
		{
			m_dataObject = new Taldetix.Fcs.DocObjects.WordProcessor.BorderDefinition();
			// The six checks below cover top, left, bottom, right and both diagonals. Every
			// property that HandleNamedNode writes to must be in this list, or a child element for
			// the missing side would throw when its attributes are stored.
			if (m_dataObject.Top == null) { m_dataObject.Top = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.Left == null) { m_dataObject.Left = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.Bottom == null) { m_dataObject.Bottom = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.Right == null) { m_dataObject.Right = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.TopLeftToBottomRight == null) { m_dataObject.TopLeftToBottomRight = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.TopRightToBottomLeft == null) { m_dataObject.TopRightToBottomLeft = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
		}

		/// <summary>
		/// Fills a BorderDefinition that the caller supplies, in place. Sides that already hold a
		/// Border are kept, so their existing values stay unless a child element overwrites them.
		/// Only null sides get an empty Border. The caller sees every change, because the same
		/// object is handed on when parsing ends.
		/// </summary>
		public tcBorders_Handler(Taldetix.Fcs.DocObjects.WordProcessor.BorderDefinition dataObject, ParsingContext context) : base(context)
		{
			m_dataObject = dataObject;
			// This is the same set of six null checks as the default constructor, applied to the
			// caller's object. A side that the XML never mentions still ends up as an empty
			// Border, not null.
			if(m_dataObject.Top == null) { m_dataObject.Top = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.Left == null) { m_dataObject.Left = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.Bottom == null) { m_dataObject.Bottom = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.Right == null) { m_dataObject.Right = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.TopLeftToBottomRight == null) { m_dataObject.TopLeftToBottomRight = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
			if (m_dataObject.TopRightToBottomLeft == null) { m_dataObject.TopRightToBottomLeft = new Taldetix.Fcs.DocObjects.WordProcessor.Border();}
		}

		/// <summary>
		/// Entry point for every node the driver passes while this handler is active. The tcBorders
		/// element itself is handled first, both its start and its end, since it can end parsing.
		/// Other nodes are filtered, and only start tags with a name reach the child dispatcher.
		/// </summary>
		public override void HandleNode(System.Xml.XmlReader reader)
		{
			// This branch catches the opening tag, the closing tag and a self-closing tcBorders.
			// HandleEponymousNode does nothing for an opening tag that has content, which keeps
			// the handler active for its children. The early return keeps a tcBorders tag from
			// reaching HandleNamedNode.
			if(reader.LocalName == "tcBorders")
			{
				HandleEponymousNode(reader);
				return;
			}
			// -----------------
			// Ignore
			// -----------------
			if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement()) 
				return;
			
			// -----------------
			// Follow sequence
			// -----------------
			HandleNamedNode(reader);
		}

		/// <summary>
		/// Maps one child element to a Border and copies five attributes into it, all looked up in
		/// the WordprocessingML main namespace that the w: prefix binds to. Unrecognised element
		/// names match no case and are ignored. If the same side appears twice, the later element
		/// overwrites the earlier one's values, because both write to the same Border.
		/// </summary>
		private void HandleNamedNode(System.Xml.XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "top":
					// The style keyword is applied first, through the side-specific helper. A
					// missing or unrecognised val matches no case there, so the Border keeps
					// whatever BorderLineStyle it already had.
					HandletopNodevalAttribute(GetAttributeValue(reader, "val","http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					// The sz value goes straight into PenWidth with no unit conversion. For
					// example, sz="4" gives PenWidth 4. The result is narrowed to short, to match
					// how PenWidth is stored.
					m_dataObject.Top.PenWidth = (short)GetAttrValueAsInt16(reader,"sz","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					// The colour is kept as the raw attribute text, such as "FF0000" or "auto",
					// and is not parsed into numbers. This assumes the Border already carries a
					// ColorInfo object.
					m_dataObject.Top.ColorInfo.RGBColor = GetAttributeValue(reader,"color","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					// The theme colour name is stored next to the RGB text, and the two are not
					// reconciled here. Any rule about which one wins is left to whoever uses the
					// ColorInfo.
					m_dataObject.Top.ColorInfo.ThemeName = GetAttributeValue(reader,"themeColor","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					// The space attribute is stored as read and narrowed to short in the same way
					// as sz.
					m_dataObject.Top.Space = (short)GetAttrValueAsInt16(reader,"space","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				// The left side follows the same five-attribute pattern as top, writing into
				// m_dataObject.Left.
				case "left":
					HandleleftNodevalAttribute(GetAttributeValue(reader, "val","http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					m_dataObject.Left.PenWidth = (short)GetAttrValueAsInt16(reader,"sz","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Left.ColorInfo.RGBColor = GetAttributeValue(reader,"color","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Left.ColorInfo.ThemeName = GetAttributeValue(reader,"themeColor","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Left.Space = (short)GetAttrValueAsInt16(reader,"space","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				// The bottom side follows the same pattern, writing into m_dataObject.Bottom.
				case "bottom":
					HandlebottomNodevalAttribute(GetAttributeValue(reader, "val","http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					m_dataObject.Bottom.PenWidth = (short)GetAttrValueAsInt16(reader,"sz","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Bottom.ColorInfo.RGBColor = GetAttributeValue(reader,"color","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Bottom.ColorInfo.ThemeName = GetAttributeValue(reader,"themeColor","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Bottom.Space = (short)GetAttrValueAsInt16(reader,"space","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				// The right side follows the same pattern, writing into m_dataObject.Right.
				case "right":
					HandlerightNodevalAttribute(GetAttributeValue(reader, "val","http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					m_dataObject.Right.PenWidth = (short)GetAttrValueAsInt16(reader,"sz","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Right.ColorInfo.RGBColor = GetAttributeValue(reader,"color","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Right.ColorInfo.ThemeName = GetAttributeValue(reader,"themeColor","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.Right.Space = (short)GetAttrValueAsInt16(reader,"space","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				// The tl2br element is the diagonal line from the top-left corner to the
				// bottom-right corner. It is stored in TopLeftToBottomRight with the same five
				// attributes as the straight sides.
				case "tl2br":
					Handletl2brNodevalAttribute(GetAttributeValue(reader, "val","http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					m_dataObject.TopLeftToBottomRight.PenWidth = (short)GetAttrValueAsInt16(reader,"sz","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.TopLeftToBottomRight.ColorInfo.RGBColor = GetAttributeValue(reader,"color","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.TopLeftToBottomRight.ColorInfo.ThemeName = GetAttributeValue(reader,"themeColor","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.TopLeftToBottomRight.Space = (short)GetAttrValueAsInt16(reader,"space","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				// The tr2bl element is the opposite diagonal, from the top-right corner to the
				// bottom-left corner. It is stored in TopRightToBottomLeft.
				case "tr2bl":
					Handletr2blNodevalAttribute(GetAttributeValue(reader, "val","http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					m_dataObject.TopRightToBottomLeft.PenWidth = (short)GetAttrValueAsInt16(reader,"sz","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.TopRightToBottomLeft.ColorInfo.RGBColor = GetAttributeValue(reader,"color","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.TopRightToBottomLeft.ColorInfo.ThemeName = GetAttributeValue(reader,"themeColor","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.TopRightToBottomLeft.Space = (short)GetAttrValueAsInt16(reader,"space","http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
			}
		}

		/// <summary>
		/// Ends this handler's work when the reader is on the tcBorders end tag, or on a tcBorders
		/// that is self-closing and so has no children. For a self-closing element, the object is
		/// handed on with only what the constructor prepared. An opening tag with content falls
		/// through and does nothing.
		/// </summary>
		private void HandleEponymousNode(System.Xml.XmlReader reader)
		{
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				// The object is handed to the context before the field is cleared. Reversing these
				// steps would pass null instead of the filled BorderDefinition.
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				// Clearing the field means any child element that arrived after completion would
				// fail on m_dataObject, so the driver must stop sending nodes once IsFinished is
				// set.
				m_dataObject = null;
			}
		}

		/// <summary>
		/// Turns a border style keyword into a BorderStyle for the top side. It covers 27 keywords.
		/// A null value or any keyword not listed matches no case and leaves the current style as
		/// it is.
		/// </summary>
		private void HandletopNodevalAttribute(string sValue)
		{
			switch (sValue)
			{
				// Both "nil" and "none" map to BorderStyle.None, so the object does not keep the
				// difference between them.
				case "nil":  m_dataObject.Top.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "none": m_dataObject.Top.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "single": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SingleThickness;		break;
				// The keyword "thick" maps to BorderStyle.DoubleThickness. For example,
				// val="thick" on top sets Top.BorderLineStyle to DoubleThickness.
				case "thick": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleThickness;		break;
				case "double": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Double;			break;
				case "dotted": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dotted;	break;
				case "dashed": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dashed;		break;
				case "dotDash": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDashed;			break;
				case "dotDotDash": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDotDashed;	break;
				case "triple": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Triple;			break;
				// The compound-line keywords come in three groups that name their gap size as
				// SmallGap, MediumGap or LargeGap. Each group maps to the enum member with the
				// matching Small, Medium or Large prefix. For example, "thickThinMediumGap" gives
				// MediumThickThin.
				case "thinThickSmallGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThick;	break;
				case "thickThinSmallGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThickThin;	break;
				case "thinThickThinSmallGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThickThin;	break;
				case "thinThickMediumGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThick;	break;
				case "thickThinMediumGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThickThin;	break;
				case "thinThickThinMediumGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThickThin;	break;
				case "thinThickLargeGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThick;	break;
				case "thickThinLargeGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThickThin;		break;
				case "thinThickThinLargeGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThickThin;	break;
				// The wave keywords map to Wavy and DoubleWavy. The keyword "dashSmallGap", two
				// lines below, maps to SmallDashed, which is kept separate from plain "dashed".
				case "wave": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Wavy;							break;
				case "doubleWave": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleWavy;				break;
				case "dashSmallGap": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallDashed;	break;
				case "dashDotStroked": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DashDotStroked;		break;
				// The 3D styles "threeDEmboss" and "threeDEngrave" map to Embossed and Engraved.
				// "outset" and "inset" keep their own names.
				case "threeDEmboss": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Embossed;				break;
				case "threeDEngrave": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Engraved;				break;
				case "outset": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Outset;					break;
				case "inset": m_dataObject.Top.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Inset;					break;
			}
		}
		/// <summary>
		/// Uses the same keyword table as the top helper, but writes to m_dataObject.Left. All six
		/// tables must be changed together, or one side would read a keyword differently from the
		/// others.
		/// </summary>
		private void HandleleftNodevalAttribute(string sValue)
		{
			switch (sValue)
			{
				case "nil":  m_dataObject.Left.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "none": m_dataObject.Left.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "single": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SingleThickness;		break;
				case "thick": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleThickness;		break;
				case "double": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Double;			break;
				case "dotted": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dotted;	break;
				case "dashed": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dashed;		break;
				case "dotDash": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDashed;			break;
				case "dotDotDash": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDotDashed;	break;
				case "triple": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Triple;			break;
				case "thinThickSmallGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThick;	break;
				case "thickThinSmallGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThickThin;	break;
				case "thinThickThinSmallGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThickThin;	break;
				case "thinThickMediumGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThick;	break;
				case "thickThinMediumGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThickThin;	break;
				case "thinThickThinMediumGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThickThin;	break;
				case "thinThickLargeGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThick;	break;
				case "thickThinLargeGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThickThin;		break;
				case "thinThickThinLargeGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThickThin;	break;
				case "wave": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Wavy;							break;
				case "doubleWave": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleWavy;				break;
				case "dashSmallGap": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallDashed;	break;
				case "dashDotStroked": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DashDotStroked;		break;
				case "threeDEmboss": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Embossed;				break;
				case "threeDEngrave": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Engraved;				break;
				case "outset": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Outset;					break;
				case "inset": m_dataObject.Left.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Inset;					break;
			}
		}
		/// <summary>
		/// Uses the same keyword table, writing to m_dataObject.Bottom. Unlisted keywords leave the
		/// bottom style unchanged.
		/// </summary>
		private void HandlebottomNodevalAttribute(string sValue)
		{
			switch (sValue)
			{
				case "nil":  m_dataObject.Bottom.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "none": m_dataObject.Bottom.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "single": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SingleThickness;		break;
				case "thick": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleThickness;		break;
				case "double": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Double;			break;
				case "dotted": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dotted;	break;
				case "dashed": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dashed;		break;
				case "dotDash": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDashed;			break;
				case "dotDotDash": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDotDashed;	break;
				case "triple": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Triple;			break;
				case "thinThickSmallGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThick;	break;
				case "thickThinSmallGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThickThin;	break;
				case "thinThickThinSmallGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThickThin;	break;
				case "thinThickMediumGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThick;	break;
				case "thickThinMediumGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThickThin;	break;
				case "thinThickThinMediumGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThickThin;	break;
				case "thinThickLargeGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThick;	break;
				case "thickThinLargeGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThickThin;		break;
				case "thinThickThinLargeGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThickThin;	break;
				case "wave": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Wavy;							break;
				case "doubleWave": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleWavy;				break;
				case "dashSmallGap": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallDashed;	break;
				case "dashDotStroked": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DashDotStroked;		break;
				case "threeDEmboss": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Embossed;				break;
				case "threeDEngrave": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Engraved;				break;
				case "outset": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Outset;					break;
				case "inset": m_dataObject.Bottom.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Inset;					break;
			}
		}
		/// <summary>
		/// Uses the same keyword table, writing to m_dataObject.Right. Unlisted keywords leave the
		/// right style unchanged.
		/// </summary>
		private void HandlerightNodevalAttribute(string sValue)
		{
			switch (sValue)
			{
				case "nil":  m_dataObject.Right.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "none": m_dataObject.Right.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "single": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SingleThickness;		break;
				case "thick": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleThickness;		break;
				case "double": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Double;			break;
				case "dotted": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dotted;	break;
				case "dashed": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dashed;		break;
				case "dotDash": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDashed;			break;
				case "dotDotDash": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDotDashed;	break;
				case "triple": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Triple;			break;
				case "thinThickSmallGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThick;	break;
				case "thickThinSmallGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThickThin;	break;
				case "thinThickThinSmallGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThickThin;	break;
				case "thinThickMediumGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThick;	break;
				case "thickThinMediumGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThickThin;	break;
				case "thinThickThinMediumGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThickThin;	break;
				case "thinThickLargeGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThick;	break;
				case "thickThinLargeGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThickThin;		break;
				case "thinThickThinLargeGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThickThin;	break;
				case "wave": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Wavy;							break;
				case "doubleWave": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleWavy;				break;
				case "dashSmallGap": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallDashed;	break;
				case "dashDotStroked": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DashDotStroked;		break;
				case "threeDEmboss": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Embossed;				break;
				case "threeDEngrave": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Engraved;				break;
				case "outset": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Outset;					break;
				case "inset": m_dataObject.Right.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Inset;					break;
			}
		}
		/// <summary>
		/// Uses the same keyword table for the top-left to bottom-right diagonal. It is called only
		/// from the tl2br case of HandleNamedNode.
		/// </summary>
		private void Handletl2brNodevalAttribute(string sValue)
		{
			switch (sValue)
			{
				case "nil":  m_dataObject.TopLeftToBottomRight.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "none": m_dataObject.TopLeftToBottomRight.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "single": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SingleThickness;		break;
				case "thick": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleThickness;		break;
				case "double": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Double;			break;
				case "dotted": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dotted;	break;
				case "dashed": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dashed;		break;
				case "dotDash": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDashed;			break;
				case "dotDotDash": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDotDashed;	break;
				case "triple": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Triple;			break;
				case "thinThickSmallGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThick;	break;
				case "thickThinSmallGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThickThin;	break;
				case "thinThickThinSmallGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThickThin;	break;
				case "thinThickMediumGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThick;	break;
				case "thickThinMediumGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThickThin;	break;
				case "thinThickThinMediumGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThickThin;	break;
				case "thinThickLargeGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThick;	break;
				case "thickThinLargeGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThickThin;		break;
				case "thinThickThinLargeGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThickThin;	break;
				case "wave": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Wavy;							break;
				case "doubleWave": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleWavy;				break;
				case "dashSmallGap": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallDashed;	break;
				case "dashDotStroked": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DashDotStroked;		break;
				case "threeDEmboss": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Embossed;				break;
				case "threeDEngrave": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Engraved;				break;
				case "outset": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Outset;					break;
				case "inset": m_dataObject.TopLeftToBottomRight.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Inset;					break;
			}
		}
		/// <summary>
		/// Uses the same keyword table for the top-right to bottom-left diagonal. It is called only
		/// from the tr2bl case of HandleNamedNode.
		/// </summary>
		private void Handletr2blNodevalAttribute(string sValue)
		{
			switch (sValue)
			{
				case "nil":  m_dataObject.TopRightToBottomLeft.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "none": m_dataObject.TopRightToBottomLeft.BorderLineStyle    = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.None;			break;
				case "single": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SingleThickness;		break;
				case "thick": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleThickness;		break;
				case "double": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Double;			break;
				case "dotted": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dotted;	break;
				case "dashed": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Dashed;		break;
				case "dotDash": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDashed;			break;
				case "dotDotDash": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DotDotDashed;	break;
				case "triple": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Triple;			break;
				case "thinThickSmallGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThick;	break;
				case "thickThinSmallGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThickThin;	break;
				case "thinThickThinSmallGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallThinThickThin;	break;
				case "thinThickMediumGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThick;	break;
				case "thickThinMediumGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThickThin;	break;
				case "thinThickThinMediumGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.MediumThinThickThin;	break;
				case "thinThickLargeGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThick;	break;
				case "thickThinLargeGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThickThin;		break;
				case "thinThickThinLargeGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.LargeThinThickThin;	break;
				case "wave": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Wavy;							break;
				case "doubleWave": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DoubleWavy;				break;
				case "dashSmallGap": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.SmallDashed;	break;
				case "dashDotStroked": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.DashDotStroked;		break;
				case "threeDEmboss": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Embossed;				break;
				case "threeDEngrave": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Engraved;				break;
				case "outset": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Outset;					break;
				case "inset": m_dataObject.TopRightToBottomLeft.BorderLineStyle = Taldetix.Fcs.DocObjects.WordProcessor.Border.BorderStyle.Inset;					break;
			}
		}
		/// <summary>
		/// This handler reads every child from attributes and starts no sub-consumer of its own, so
		/// it never has output to merge here.
		/// </summary>
		public override void OnSubConsumerComplete(object subConsumerOutput)
		{
			// Nothing to do
		}
	}
}
