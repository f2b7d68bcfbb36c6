/*
 * Turns a sym element into a Field of type FldSymbol whose instruction text is a SYMBOL field code
 * built from the char and font attributes. The first start tag does the work. When the element is
 * empty the same call completes the field; otherwise the end tag completes it.
 */
using Taldetix.Fcs.DocObjects.WordProcessor;
using System.Xml;
using System.Globalization;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Handler for &lt;w:sym&gt; element.
    /// </summary>
	internal class sym_Handler : XMLConsumer
	{
		private Field m_dataObject;
		private bool m_bSeenOurStartNode;

		protected override void HandleStartNode(XmlReader reader)
		{
			m_dataObject.FieldCharacterType = Field.FieldCharType.FldSymbol;
			string font = GetAttributeValue(reader, "font", WORD_NAMESPACE);
			// Two hex digits are taken from index 2 of char and converted to decimal, so char
			// needs at least four characters. Example: "F0B7" gives "B7", which becomes 183.
			int dec = int.Parse((GetAttributeValue(reader, "char", WORD_NAMESPACE).Substring(2, 2)),NumberStyles.HexNumber);
			// Text is appended to the existing InstructionText. With font F, the result is: SYMBOL
			// 183 \f "F
			m_dataObject.InstructionText += " SYMBOL ";
			m_dataObject.InstructionText += dec.ToString();
			m_dataObject.InstructionText += " \\f \"";
			m_dataObject.InstructionText += font;
		}
		
		// Setup for a new dataObject.
		public sym_Handler(ParsingContext context)
			: base(context)
		{
			m_dataObject = new Field();
		}

		// Setup to handle an already created dataObject
		public sym_Handler(Field dataObject, ParsingContext context)
			: base(context)
		{
			m_dataObject = dataObject;
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "sym") // Handler eponymous tag.
			{
				HandleEponymousNode(reader);
				return;
			}
		}

		private void HandleEponymousNode(XmlReader reader)
		{
			if (reader.IsStartElement())
			{
				if (!m_bSeenOurStartNode)
                {
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
                else return;
			}

			if (!reader.IsStartElement() || reader.IsEmptyElement) // Reached end of element.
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
