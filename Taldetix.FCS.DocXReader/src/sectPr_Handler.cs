/*
 * Reads a sectPr element into a SectionFormatting object, covering page size, orientation,
 * margins, gutter, break type, line numbering, printer bins, line grid pitch and column layout.
 * HandleNode sends the sectPr element itself to HandleEponymousNode and each child start element
 * to HandleNamedNode. That switch sets fields directly or, for the three enumerated attributes,
 * passes the raw string to a small mapping method. Header and footer references are handed to
 * child handlers through SubConsumer. The context is told when sectPr starts and ends, and at the
 * end the section is passed on through AddCompletedObject and released.
 */
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocXReader
{
	internal class sectPr_Handler : XMLConsumer
	{
		/// <summary>
		/// Filled as children arrive; it is null once the section has been handed on.
		/// </summary>
		private SectionFormatting m_dataObject;
		public sectPr_Handler(ParsingContext context) : base(context)
		{
			m_dataObject = new SectionFormatting();
			if (m_dataObject.FCSPageInformation == null)
				m_dataObject.FCSPageInformation = new DocObjects.WordProcessor.FCSPageInformation();
		}

		/// <summary>
		/// Fills the caller's object in place; the page information is created only if absent, so
		/// that the page cases can write into it.
		/// </summary>
		public sectPr_Handler(SectionFormatting dataObject, ParsingContext context) : base(context)
		{
			m_dataObject = dataObject;
			if (m_dataObject.FCSPageInformation == null)
				m_dataObject.FCSPageInformation = new DocObjects.WordProcessor.FCSPageInformation();
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "sectPr")
			{
				HandleEponymousNode(reader);
			}
			else
			{
				if (string.IsNullOrEmpty(reader.LocalName) || (!reader.IsStartElement()))
				{
					return;
				}

				HandleNamedNode(reader);
			}
 		}

		private void HandleNamedNode(XmlReader reader)
		{
			var sLocalName = reader.LocalName;
			switch (sLocalName)
			{
                case "rtlGutter":
                    // The right-to-left gutter flag is stored on the page information rather than
                    // on the section itself.
                    m_dataObject.FCSPageInformation.RightGutter = GetAttrValueAsBool(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
				case "titlePg":
					// The presence of the element alone sets the flag; its attributes are not
					// read.
					m_dataObject.TitlePage = true;
					break;
				case "type":
					HandletypeNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					break;
				case "lnNumType":
					// The restart mode goes through a string mapping, while start, countBy and
					// distance are read as integers.
					HandlelnNumTypeNoderestartAttribute(GetAttributeValue(reader, "restart", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					m_dataObject.StartingLineNumber = GetAttrValueAsInt32(reader, "start", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.LineNumberingStep = GetAttrValueAsInt32(reader, "countBy", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.LineNumberingIndentFromMargin = GetAttrValueAsInt32(reader, "distance", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "pgSz":
					// Orientation is set apart from the sizes, so a landscape page keeps the w and
					// h exactly as given in the file.
					HandlepgSzNodeorientAttribute(GetAttributeValue(reader, "orient", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					m_dataObject.FCSPageInformation.PaperHeight = GetAttrValueAsInt32(reader, "h", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.FCSPageInformation.PaperWidth = GetAttrValueAsInt32(reader, "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.FCSPageInformation.PaperSizeNumber = GetAttrValueAsInt32(reader, "code", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "paperSrc":
					// first names the bin for the first page, and other names the bin for the
					// remaining pages.
					m_dataObject.FirstPagePrinterBin = GetAttrValueAsInt32(reader, "first", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.PrinterBin = GetAttrValueAsInt32(reader, "other", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "pgMar":
					m_dataObject.FCSPageInformation.LeftMargin = GetAttrValueAsInt32(reader, "left", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.FCSPageInformation.TopMargin = GetAttrValueAsInt32(reader, "top", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.FCSPageInformation.BottomMargin = GetAttrValueAsInt32(reader, "bottom", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.FCSPageInformation.RightMargin = GetAttrValueAsInt32(reader, "right", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.FCSPageInformation.GutterWidth = GetAttrValueAsInt32(reader, "gutter", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.FCSPageInformation.HeaderMargin = GetAttrValueAsInt32(reader, "header", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.FCSPageInformation.FooterMargin = GetAttrValueAsInt32(reader, "footer", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "docGrid":
					m_dataObject.LineGridPitch = GetAttrValueAsInt32(reader, "linePitch", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "cols":
					// sep sets whether a line is drawn between columns, num gives the column count
					// and space gives the gap.
					m_dataObject.LineBetweenColumns = GetAttrValueAsBool(reader, "sep", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.ColumnCount = GetAttrValueAsInt32(reader, "num", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.SpaceBetweenColumns = GetAttrValueAsInt32(reader, "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "headerReference":
					// Header and footer handlers get only the context, not this section object.
					SubConsumer = new headerReference_Handler(Context);
					break;
				case "footerReference":
					SubConsumer = new footerReference_Handler(Context);
					break;
			}
		}

		private void HandleEponymousNode(XmlReader reader)
		{
			// Only a non-empty start tag sends the start notice. An empty <sectPr/> goes straight
			// to the else branch, which sends the end notice and completes the section in one
			// call.
			if (reader.IsStartElement() && (!reader.IsEmptyElement))
			{
				if (Context != null)
				{
					Context.NotifyStartOfNodeNamed("sectPr");
				}
			}
			else
			{
				if (Context != null)
				{
					// The end notice is sent before the object is handed on.
					Context.NotifyEndOfNodeNamed("sectPr");
				}
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
		}

		private void HandletypeNodevalAttribute(string sValue)
		{
			// continuous maps to no break, and a value not listed here leaves BreakType as it was.
			switch (sValue)
			{
				case "continuous":
					m_dataObject.BreakType = SectionFormatting.SectionBreakTypes.None;
					break;
				case "nextColumn":
					m_dataObject.BreakType = SectionFormatting.SectionBreakTypes.Column;
					break;
				case "nextPage":
					m_dataObject.BreakType = SectionFormatting.SectionBreakTypes.Page;
					break;
				case "evenPage":
					m_dataObject.BreakType = SectionFormatting.SectionBreakTypes.EvenPage;
					break;
				case "oddPage":
					m_dataObject.BreakType = SectionFormatting.SectionBreakTypes.OddPage;
					break;
			}
		}

		private void HandlelnNumTypeNoderestartAttribute(string sValue)
		{
			// Restart values that are unlisted or absent leave the current setting unchanged.
			switch (sValue)
			{
				case "continuous":
					m_dataObject.LineNumberingRestartType = SectionFormatting.LineNumberingRestartTypes.ContinueFromPreviousSection;
					break;
				case "newSection":
					m_dataObject.LineNumberingRestartType = SectionFormatting.LineNumberingRestartTypes.RestartThisSection;
					break;
				case "newPage":
					m_dataObject.LineNumberingRestartType = SectionFormatting.LineNumberingRestartTypes.RestartEachPage;
					break;
			}
		}

		private void HandlepgSzNodeorientAttribute(string sValue)
		{
			// Any other value, including an absent attribute, leaves Landscape unchanged.
			switch (sValue)
			{
				case "portrait":
					m_dataObject.FCSPageInformation.Landscape = false;
					break;
				case "landscape":
					m_dataObject.FCSPageInformation.Landscape = true;
					break;
			}
		}

		/// <summary>
		/// Nothing is taken from the child handlers' output here.
		/// </summary>
		public override void OnSubConsumerComplete(object subConsumerOutput)
		{
		}
	}
}
