/*
 * Turns an endnoteRef element into one EndnoteRef object. The object is emitted through
 * AddCompletedObject, and IsFinished is set, when the end tag or a self-closing tag with that name
 * arrives.
 */
namespace Taldetix.Fcs.DocXReader{using System;using System.Collections.Generic;using System.Linq;
using System.Text;using System.Xml;using System.Diagnostics;using Taldetix.Fcs.DocObjects.WordProcessor;

/// <summary>
/// Class that provides services to parse OpenXml node
/// </summary>
    internal class endnoteRef_Handler : XMLConsumer
    {
        private EndnoteRef m_dataObject;
        
        public endnoteRef_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new EndnoteRef();
        }
        
        public endnoteRef_Handler(EndnoteRef dataObject, ParsingContext context)
            : base(context)
        {
            // The supplied object is emitted as given; no type or other field is set on it here.
            m_dataObject = dataObject; 
        }

        public override void HandleNode(XmlReader reader)
        {
            // Other local names are ignored.
            if (reader.LocalName == "endnoteRef")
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
            // A start tag with content is skipped, so emission happens once, when the element
            // closes.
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
