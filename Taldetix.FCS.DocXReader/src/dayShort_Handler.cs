/*
 * Reports a SpecialCharacter of type DayShort for a w:dayShort element. HandleNode acts only on
 * that name. The object is added when the element is self-closing or at its end tag, and then the
 * handler is marked finished and drops the object.
 */
using System.Xml;

using ICSharpCode.SharpZipLib.Zip;

using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    internal class dayShort_Handler : XMLConsumer
    {
		// ...service variables
		SpecialCharacter m_dataObject;

        // constructor(s)
        public dayShort_Handler(ParsingContext context)
          : base(context)
        {
            this.m_dataObject = new SpecialCharacter();
            this.m_dataObject.SpecialCharacterType = SpecialCharacter.SpecialCharacterTypes.DayShort;
        }

        public dayShort_Handler(SpecialCharacter dataObject, ParsingContext context)
            : base(context)
        {
            this.m_dataObject = dataObject;
            // Both constructors set DayShort, so a supplied object always leaves with that type.
            this.m_dataObject.SpecialCharacterType = SpecialCharacter.SpecialCharacterTypes.DayShort;
        }
		
        // overrides
        public override void HandleNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "dayShort":
                    HandleEponymousNode(reader);
                    break;
                default:
                    break;
            }
        }
        void HandleEponymousNode(XmlReader reader)
        {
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
