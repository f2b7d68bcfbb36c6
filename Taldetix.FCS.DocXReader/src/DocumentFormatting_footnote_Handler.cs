/*
 * Reads one footnote element into an opening and a closing Separator that enclose its content. The
 * first start tag types the opening object from w:type. Each recognized child element is given a
 * new handler through SubConsumer, and the first of them causes the opening object to be emitted.
 * The footnote end tag emits a closing Separator and sets IsFinished. State across calls lives in
 * m_dataObject, which is emitted once and then cleared, and m_bSeenOurStartNode, which limits
 * attribute reading to the first start tag.
 */
namespace Taldetix.Fcs.DocXReader{using System;using System.Collections.Generic;using System.Linq;
using System.Text;using System.Xml;using System.Diagnostics;using Taldetix.Fcs.DocObjects.WordProcessor;

/// <summary>
/// Class that provides services to parse OpenXml node
/// </summary>
    internal class DocumentFormatting_footnote_Handler : XMLConsumer
    {
        /// <summary>
        /// Opening Separator: it is typed in HandleStartNode, handed to AddCompletedObject at the
        /// first recognized child, and then set to null.
        /// </summary>
        private Separator m_dataObject;
        private Boolean m_bSeenOurStartNode;
        
        public DocumentFormatting_footnote_Handler(ParsingContext context)
            : base(context)
        {
            // true marks this as the opening object; the end tag produces one built with false.
            m_dataObject = new Separator(true);
        }
        
        public DocumentFormatting_footnote_Handler(Separator dataObject, ParsingContext context)
            : base(context)
        {
            // The caller's object is used directly; its SeparatorType changes only when the type
            // attribute matches a case below.
            m_dataObject = dataObject; 
        }

        protected override void HandleStartNode(XmlReader reader)
        {  
				// For example, type="separator" yields FootnoteSeparator; an absent or unlisted
				// value falls through the switch and leaves the type as it was.
				string typeVal = GetAttributeValue(reader, "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			switch (typeVal)
			{
			case "separator":
			{
				m_dataObject.SeparatorType = Separator.SeparatorTypes.FootnoteSeparator;
				break;
			}
			case "continuationSeparator":
			{
				m_dataObject.SeparatorType = Separator.SeparatorTypes.FootnoteContinuationSeparator;
				break;
			}
			}
        }

        public override void HandleNode(XmlReader reader)
        {
            // The footnote tags are checked first because the filter below discards every
            // non-start node, including the closing tag that ends this handler.
            if (reader.LocalName == "footnote")
            {
                HandleEponymousNode(reader);
                return;
            }

            // From here on only start tags of other elements are handled; end tags, text and nodes
            // without a local name are ignored.
            if (String.IsNullOrEmpty(reader.LocalName) || (false == reader.IsStartElement()))
                return;

            HandleNamedNode(reader);          
        }   

        private void HandleNamedNode(XmlReader reader)
        {
            // Each case sets a new child handler on the shared Context and emits the pending
            // opening object before the child's content, so output runs opening object, child
            // content, closing object. An unlisted name, footnote included, sets no handler and
            // emits nothing.
            switch (reader.LocalName)
            {

				case "p":
                    {
                        SubConsumer = new p_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "tbl":
                    {
                        SubConsumer = new tbl_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "bookmarkStart":
                    {
                        SubConsumer = new bookmarkStart_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "bookmarkEnd":
                    {
                        SubConsumer = new bookmarkEnd_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "moveFromRangeStart":
                    {
                        SubConsumer = new moveFromRangeStart_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "moveFromRangeEnd":
                    {
                        SubConsumer = new moveFromRangeEnd_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "moveToRangeStart":
                    {
                        SubConsumer = new moveToRangeStart_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "moveToRangeEnd":
                    {
                        SubConsumer = new moveToRangeEnd_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "commentRangeStart":
                    {
                        SubConsumer = new commentRangeStart_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "commentRangeEnd":
                    {
                        SubConsumer = new commentRangeEnd_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "ins":
                    {
                        SubConsumer = new ins_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "del":
                    {
                        SubConsumer = new del_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "moveFrom":
                    {
                        SubConsumer = new moveFrom_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
				case "moveTo":
                    {
                        SubConsumer = new moveTo_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                        break;
                    }
            }
        }

        /// <summary>
        /// This function is called when the reader reports an eponymous node. If this is not the first time 
        /// we have seen the start node for this element then we need to defer handling this node to the sub-consumer instead 
        /// </summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            // Reached for the handler's own opening tag or for a nested footnote start tag.
            if (reader.IsStartElement())
            {
                if (false == m_bSeenOurStartNode)
                {
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
                else
                {
                    // we need to handle this node ourselves if we are in this territory.
                    HandleNamedNode(reader);
                    // The early return bypasses the end check, so a nested start tag cannot finish
                    // this handler.
                    return;
                }
            }
            // Matches the closing tag or a self-closing footnote; in the self-closing case no
            // child ran, so only the closing Separator is emitted.
            if ((false == reader.IsStartElement()) || reader.IsEmptyElement)
            {
                AddCompletedObject(new Separator(false));
                IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>
        /// Empty override: output from completed child handlers is not added here.
        /// </summary>
        public override void OnSubConsumerComplete(Object subConsumerOutput)
        {           
        }
    }
}
