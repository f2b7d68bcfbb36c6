/*
 * Reads a tcMar element, one cell's own margins, into a CellInternalMargins object from the w
 * attribute of its top, left, bottom and right children. HandleNode routes the tcMar element
 * itself to the completion logic and child start elements to the switch, skipping child end tags.
 * When tcMar ends, or is empty, the object is handed on and the handler marks itself finished and
 * drops its reference.
 */
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
	internal class tcMar_Handler : XMLConsumer
	{
		private global::Taldetix.Fcs.DocObjects.WordProcessor.CellInternalMargins m_dataObject;
		public tcMar_Handler(ParsingContext context) : base(context)
		{
			m_dataObject = new global::Taldetix.Fcs.DocObjects.WordProcessor.CellInternalMargins();
		}

		/// <summary>
		/// Writes into the caller's object, so the margins land there as they are read.
		/// </summary>
		public tcMar_Handler(global::Taldetix.Fcs.DocObjects.WordProcessor.CellInternalMargins dataObject, ParsingContext context) : base(context)
		{
			m_dataObject = dataObject;
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "tcMar")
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
				// A side with no child element keeps whatever value the object already had.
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
			// The start tag of a non-empty tcMar does nothing; only its end tag or an empty
			// element completes the object.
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
