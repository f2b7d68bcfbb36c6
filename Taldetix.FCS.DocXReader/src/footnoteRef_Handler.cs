/*
 * Turns a footnoteRef element into one FootnoteRef object. The object is emitted, and IsFinished
 * is set, when that element's end tag or a self-closing tag with that name is read.
 */
namespace Taldetix.Fcs.DocXReader{using System;using System.Collections.Generic;using System.Linq;
using System.Text;using System.Xml;using System.Diagnostics;using Taldetix.Fcs.DocObjects.WordProcessor;

/// <summary>
/// Class that provides services to parse OpenXml node
/// </summary>
    internal class footnoteRef_Handler : XMLConsumer
    {
        private FootnoteRef m_dataObject;
        
        public footnoteRef_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new FootnoteRef();
        }
        
        public footnoteRef_Handler(FootnoteRef dataObject, ParsingContext context)
            : base(context)
        {
            // The caller's FootnoteRef is emitted unchanged; nothing is set on it here.
            m_dataObject = dataObject; 
        }

        public override void HandleNode(XmlReader reader)
        {
            // Any node with a different local name has no effect.
            if (reader.LocalName == "footnoteRef")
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
            // A non-empty start tag emits nothing; the object goes out at the element's close.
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
