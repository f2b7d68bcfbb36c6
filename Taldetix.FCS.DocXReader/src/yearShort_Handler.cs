/*
 * Turns a w:yearShort element into a SpecialCharacter of type YearShort and reports it through
 * AddCompletedObject. Nodes with other names are ignored. The object is added once the reader is
 * on a self-closing tag or the end tag, and then the handler is finished and drops its reference.
 */
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;


namespace Taldetix.Fcs.DocXReader
{
    internal class yearShort_Handler : XMLConsumer
    {
        // ...service variables
        SpecialCharacter m_dataObject;

        // constructor(s)
        public yearShort_Handler(ParsingContext context)
            : base(context)
        {
            this.m_dataObject = new SpecialCharacter();
            this.m_dataObject.SpecialCharacterType = SpecialCharacter.SpecialCharacterTypes.YearShort;
        }
        public yearShort_Handler(SpecialCharacter dataObject, ParsingContext context)
            : base(context)
        {
            this.m_dataObject = dataObject;
            // A caller-supplied object is forced to YearShort, replacing any type it had.
            this.m_dataObject.SpecialCharacterType = SpecialCharacter.SpecialCharacterTypes.YearShort;
        }

        // overrides
        public override void HandleNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "yearShort":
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
