/*
 * Reads one comment element into an opening Annotation carrying its header data and a closing
 * Annotation, with the comment's content handled in between. The first start tag fills id, author,
 * initials and date. Recognized child elements each get a new handler through SubConsumer, and the
 * first of them causes the opening Annotation to be emitted via AddCompletedObject. The comment's
 * end tag emits a closing Annotation built with false and sets IsFinished. Calls must follow
 * document order, with m_dataObject and m_bSeenOurStartNode holding the state between them.
 */
namespace Taldetix.Fcs.DocXReader{using System;using System.Collections.Generic;using System.Linq;
using System.Text;using System.Xml;using System.Diagnostics;using Taldetix.Fcs.DocObjects.WordProcessor;

/// <summary>
/// Class that provides services to parse OpenXml node
/// </summary>
    internal class comment_Handler : XMLConsumer
    {
        /// <summary>
        /// Opening Annotation: HandleStartNode fills it, the first recognized child emits it, and
        /// the field is then set to null.
        /// </summary>
        private Annotation m_dataObject;
        private Boolean m_bSeenOurStartNode;
        
        public comment_Handler(ParsingContext context)
            : base(context)
        {
            // Built with true, unlike the closing Annotation emitted at the end tag, which is
            // built with false.
            m_dataObject = new Annotation(true);
        }
        
        public comment_Handler(Annotation dataObject, ParsingContext context)
            : base(context)
        {
            // The supplied Annotation is used as given and has its header fields overwritten by
            // HandleStartNode.
            m_dataObject = dataObject; 
        }

        protected override void HandleStartNode(XmlReader reader)
        {  
            // All four attributes are read in the WordprocessingML main namespace: id through
            // GetAttrValueAsInt32 with a cast to int, date through GetAttrValueAsDateTime, and
            // author and initials as plain strings.
            m_dataObject.ReferenceId = (int)GetAttrValueAsInt32(reader, "id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");            
            m_dataObject.Author = GetAttributeValue(reader, "author", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            m_dataObject.Initials = GetAttributeValue(reader, "initials", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            m_dataObject.Time = GetAttrValueAsDateTime(reader, "date", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        }

        public override void HandleNode(XmlReader reader)
        {
            // The comment's own tags are tested before the filter below, which drops all non-start
            // nodes and would otherwise swallow the closing tag that finishes the handler.
            if (reader.LocalName == "comment")
            {
                HandleEponymousNode(reader);
                return;
            }

            // Only start tags of other elements continue; end tags, text and nameless nodes are
            // skipped.
            if (String.IsNullOrEmpty(reader.LocalName) || (false == reader.IsStartElement()))
                return;

            HandleNamedNode(reader);          
        }   

        private void HandleNamedNode(XmlReader reader)
        {
            // Every case assigns a new child handler sharing Context and emits the pending opening
            // Annotation ahead of the child's content, so output reads opening Annotation, child
            // content, closing Annotation. Names with no case, comment included, cause nothing.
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
            // A start tag here is either the handler's own comment tag or a nested comment
            // element.
            if (reader.IsStartElement())
            {
                // Only the first start tag reads the header attributes; the flag sends any later
                // one to the else branch.
                if (false == m_bSeenOurStartNode)
                {
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
                else
                {
                    // we need to handle this node ourselves if we are in this territory.
                    HandleNamedNode(reader);
                    // Returning skips the end check, so a nested start tag never finishes this
                    // handler.
                    return;
                }
            }
            // Matches the end tag or a self-closing comment; a self-closing one has no children,
            // so its opening Annotation is never emitted and only the closing one is.
            if ((false == reader.IsStartElement()) || reader.IsEmptyElement)
            {
                AddCompletedObject(new Annotation(false));
                IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>
        /// Empty body: nothing from a finished child handler is added to this handler's output
        /// here.
        /// </summary>
        public override void OnSubConsumerComplete(Object subConsumerOutput)
        {           
        }
    }
}
