/*
 * Reads a tblCellMar element, the table-wide default cell margins, into a CellInternalMargins
 * object. Each side's value comes from the w attribute of the top, left, bottom or right child.
 * Child start elements are dispatched by name, and when tblCellMar ends or is empty the object is
 * passed on and the handler finishes.
 */
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
	internal class tblCellMar_Handler : XMLConsumer
	{
		private global::Taldetix.Fcs.DocObjects.WordProcessor.CellInternalMargins m_dataObject;
		public tblCellMar_Handler(ParsingContext context) : base(context)
		{
			m_dataObject = new global::Taldetix.Fcs.DocObjects.WordProcessor.CellInternalMargins();
		}

		/// <summary>
		/// Fills the caller's object, so the margins read here appear in that object directly.
		/// </summary>
		public tblCellMar_Handler(global::Taldetix.Fcs.DocObjects.WordProcessor.CellInternalMargins dataObject, ParsingContext context) : base(context)
		{
			m_dataObject = dataObject;
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "tblCellMar")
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
				// Only the w attribute is read. In WordprocessingML it is usually in twentieths of
				// a point, so w="108" is 0.075 inch.
				case "top":
					m_dataObject.Top = (int)GetAttrValueAsInt32(reader, "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "left":
					m_dataObject.Left = (int)GetAttrValueAsInt32(reader, "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "bottom":
					m_dataObject.Bottom = (int)GetAttrValueAsInt32(reader, "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "right":
					m_dataObject.Right = (int)GetAttrValueAsInt32(reader, "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
			}
		}

		private void HandleEponymousNode(XmlReader reader)
		{
			// An empty <tblCellMar/> completes at once, with no margins set by this handler.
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
