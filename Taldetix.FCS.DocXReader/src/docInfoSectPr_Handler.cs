/*
 * Reads a sectPr element into a DocumentFormatting object's default page layout, taking paper size
 * and margins from the pgSz and pgMar children. HandleNode is fed each node from the reader in
 * turn. The sectPr element itself goes to HandleEponymousNode, child start elements go to
 * HandleNamedNode, and child end tags and nameless nodes are skipped. The layout, footnote and
 * endnote parts are made non-null at construction so that the child cases can write into them
 * directly. When sectPr closes, or is empty, the object is handed on through AddCompletedObject
 * and the handler marks itself finished.
 */
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
	internal class docInfoSectPr_Handler : XMLConsumer
	{
		/// <summary>
		/// Object being filled as children arrive; it is set to null once handed on, so a finished
		/// handler keeps no reference to it.
		/// </summary>
		private global::Taldetix.Fcs.DocObjects.WordProcessor.DocumentFormatting m_dataObject;
		public docInfoSectPr_Handler(ParsingContext context) : base(context)
		{
			m_dataObject = new global::Taldetix.Fcs.DocObjects.WordProcessor.DocumentFormatting();
			if (m_dataObject.DefaultPageLayout == null)
				m_dataObject.DefaultPageLayout = new global::Taldetix.Fcs.DocObjects.WordProcessor.FCSPageInformation();
			if (m_dataObject.FootnoteStyle == null)
				m_dataObject.FootnoteStyle = new global::Taldetix.Fcs.DocObjects.WordProcessor.NoteStyleInformation();
			if (m_dataObject.EndnoteStyle == null)
				m_dataObject.EndnoteStyle = new global::Taldetix.Fcs.DocObjects.WordProcessor.NoteStyleInformation();
		}

		/// <summary>
		/// Fills the caller's object in place, so the caller sees the values as they are read; only
		/// the parts that are still null are created.
		/// </summary>
		public docInfoSectPr_Handler(global::Taldetix.Fcs.DocObjects.WordProcessor.DocumentFormatting dataObject, ParsingContext context) : base(context)
		{
			m_dataObject = dataObject;
			if (m_dataObject.DefaultPageLayout == null)
				m_dataObject.DefaultPageLayout = new global::Taldetix.Fcs.DocObjects.WordProcessor.FCSPageInformation();
			if (m_dataObject.FootnoteStyle == null)
				m_dataObject.FootnoteStyle = new global::Taldetix.Fcs.DocObjects.WordProcessor.NoteStyleInformation();
			if (m_dataObject.EndnoteStyle == null)
				m_dataObject.EndnoteStyle = new global::Taldetix.Fcs.DocObjects.WordProcessor.NoteStyleInformation();
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "sectPr")
			{
				HandleEponymousNode(reader);
			}
			else
			{
				// Only opening child elements reach the switch; end tags and nodes with no local
				// name return here.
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
			// Children other than pgSz and pgMar fall through the switch and are ignored.
			switch (sLocalName)
			{
				case "pgSz":
					// Sizes follow the WordprocessingML convention of twentieths of a point:
					// w="12240" h="15840" gives an 8.5 by 11 inch page at 1440 per inch.
					m_dataObject.DefaultPageLayout.PaperHeight = GetAttrValueAsInt32(reader, "h", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.DefaultPageLayout.PaperWidth = GetAttrValueAsInt32(reader, "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.DefaultPageLayout.PaperSizeNumber = GetAttrValueAsInt32(reader, "code", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "pgMar":
					m_dataObject.DefaultPageLayout.LeftMargin = GetAttrValueAsInt32(reader, "left", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.DefaultPageLayout.TopMargin = GetAttrValueAsInt32(reader, "top", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.DefaultPageLayout.BottomMargin = GetAttrValueAsInt32(reader, "bottom", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.DefaultPageLayout.RightMargin = GetAttrValueAsInt32(reader, "right", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.DefaultPageLayout.HeaderMargin = GetAttrValueAsInt32(reader, "header", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.DefaultPageLayout.FooterMargin = GetAttrValueAsInt32(reader, "footer", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					m_dataObject.DefaultPageLayout.GutterWidth = GetAttrValueAsInt32(reader, "gutter", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
			}
		}

		private void HandleEponymousNode(XmlReader reader)
		{
			// The start tag of a non-empty sectPr does nothing, so completion waits for its end
			// tag; an empty <sectPr/> completes at once because no end tag follows.
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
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
