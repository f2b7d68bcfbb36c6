/*
 * Turns a dayLong element into a single SpecialCharacter typed DayLong. Only nodes named dayLong
 * are acted on, and the object is emitted, with IsFinished set, at the end tag or at a
 * self-closing tag.
 */
namespace Taldetix.Fcs.DocXReader{using System;using System.Collections.Generic;using System.Linq;
using System.Text;using System.Xml;using System.Diagnostics;using Taldetix.Fcs.DocObjects.WordProcessor;

/// <summary>
/// Class that provides services to parse OpenXml node
/// </summary>
    internal class dayLong_Handler : XMLConsumer
    {
        private SpecialCharacter m_dataObject;
        
        public dayLong_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new SpecialCharacter();
            m_dataObject.SpecialCharacterType = SpecialCharacter.SpecialCharacterTypes.DayLong;
        }
        
        public dayLong_Handler(SpecialCharacter dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject; 
            // The caller's object has its type overwritten with DayLong whatever it was before.
            m_dataObject.SpecialCharacterType = SpecialCharacter.SpecialCharacterTypes.DayLong;
        }

        public override void HandleNode(XmlReader reader)
        {
            // Nodes with any other local name pass through with no effect.
            if (reader.LocalName == "dayLong")
            {
                HandleEponymousNode(reader);
                return;
            }
        }   




        /// <summary>
        /// This function is called when the reader reports an eponymous node.
        /// </summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            // A start tag that has content emits nothing; emission waits for the closing tag.
            if ((false == reader.IsStartElement()) || reader.IsEmptyElement)
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        public override void OnSubConsumerComplete(Object subConsumerOutput)
        {           
        }
    }
}
