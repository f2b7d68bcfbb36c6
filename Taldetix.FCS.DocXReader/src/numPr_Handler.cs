/*
 * Reads a numPr element into a NumberingProperties object. It takes the list level from ilvl and
 * the numbering definition id from numId, both read from their val attribute. Child start elements
 * are dispatched by name, and when numPr ends or is empty the object is passed on and the handler
 * finishes.
 */
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
	internal class numPr_Handler : XMLConsumer
	{
		private global::Taldetix.Fcs.DocObjects.WordProcessor.NumberingProperties m_dataObject;
		public numPr_Handler(ParsingContext context) : base(context)
		{
			m_dataObject = new global::Taldetix.Fcs.DocObjects.WordProcessor.NumberingProperties();
		}

		/// <summary>
		/// Writes into the caller's object rather than a new one, so the level and id appear there
		/// as soon as they are read.
		/// </summary>
		public numPr_Handler(global::Taldetix.Fcs.DocObjects.WordProcessor.NumberingProperties dataObject, ParsingContext context) : base(context)
		{
			m_dataObject = dataObject;
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "numPr")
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
				case "ilvl":
					m_dataObject.NumberingLevelRef = GetAttrValueAsInt32(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "numId":
					m_dataObject.NumberingDefinitionRef = GetAttrValueAsInt32(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
			}
		}

		private void HandleEponymousNode(XmlReader reader)
		{
			// Both an end tag and an empty <numPr/> complete the object; a non-empty start tag is
			// passed over.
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
