/*
 * Turns a w:annotationRef element into a SpecialCharacter of type AnnotationRef and reports it
 * through AddCompletedObject. HandleNode reacts only to nodes named annotationRef. The object is
 * reported once the reader is on a self-closing tag or the end tag, after which the handler is
 * finished and holds no object.
 */
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    internal class annotationRef_Handler : XMLConsumer
    {
        // ...service variables
        SpecialCharacter m_dataObject;

        // constructor(s)
        public annotationRef_Handler(ParsingContext context)
            : base(context)
        {
            this.m_dataObject = new SpecialCharacter();
            this.m_dataObject.SpecialCharacterType = SpecialCharacter.SpecialCharacterTypes.AnnotationRef;

        }
        public annotationRef_Handler(SpecialCharacter dataObject, ParsingContext context)
            : base(context)
        {
            this.m_dataObject = dataObject;
            // The type is forced even on a supplied object, so any type it had before is
            // overwritten.
            this.m_dataObject.SpecialCharacterType = SpecialCharacter.SpecialCharacterTypes.AnnotationRef;
        }

        // overrides
        public override void HandleNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "annotationRef":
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
