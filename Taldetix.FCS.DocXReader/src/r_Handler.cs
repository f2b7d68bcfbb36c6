using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Consumer that handles the r (run) node.
    /// </summary>
    internal class r_Handler : XMLConsumer
    {
        #region Attributes

        /// <summary>
        /// Text element that must be filled by the handler.
        /// </summary>
        private CharacterFormatting m_dataObject;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Construct a Handler for the XML node type <see cref="Consumer.r"/>.
        /// </summary>
        /// <param name="context">The ParsingContext.</param>
        public r_Handler(ParsingContext context)
            : base(context)
        {
            // The opening formatting object, built with true; the run's end emits a separate
            // CharacterFormatting built with false, so the two bracket the run's content.
            m_dataObject = new CharacterFormatting(true);
        }

        /// <summary>
        /// Construct a Handler for the XML node type <see cref="Consumer.r"/>.
        /// </summary>
        /// <param name="dataObject">The data object containing the text.</param>
        /// <param name="context">The parsing context.</param>
        public r_Handler(CharacterFormatting dataObject, ParsingContext context)
            : base(context)
        {
            // The caller's object is filled by rPr and emitted as the opening object of the run.
            m_dataObject = dataObject;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Read the XmlNode from the XmlReader and creates the corresponding subdata.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        public override void HandleNode(XmlReader reader)
        {
            // Both the start and end tag of r land here; the eponymous branch separates them.
            if (reader.LocalName == "r")
            {
                HandleEponymousNode(reader);
            }
            
                else if (!String.IsNullOrEmpty(reader.LocalName) && reader.IsStartElement() )
                {
                    HandleNamedNode(reader);
                }
            
        }

        /// <summary>
        /// Read the XmlNode from the XmlReader and creates the corresponding subdata when the node is named in contrast to the eponymous node.
        /// </summary>
        /// <param name="reader">The XmlReader to get the data.</param>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {

                // Properties are filled in place rather than emitted, so the opening object is
                // held back until the first content child or the run's end.
                case "rPr":
                    // Created lazily so a run without rPr carries no properties object.
                    if (m_dataObject.Properties == null) { m_dataObject.Properties = new CharacterProperties(); }
                    SubConsumer = new rPr_Handler(m_dataObject.Properties, Context);
                    break;

                // Every content child flushes the pending opening object before its own output, so
                // formatting precedes content. After the first flush the field is null, so a later
                // child passes null on.
                case "continuationSeparator":
                    SubConsumer = new continuationSeparator_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                // ptab fills a part of the opening object in place, so, like rPr, emission waits
                // for the sub consumer to complete. After content has flushed the opening object,
                // the tab has nothing left to fill and is read past.
                case "ptab":
                    if (m_dataObject == null) { SubConsumer = new ptab_Handler(Context); break; }
                    if (m_dataObject.AbsPosTabChar == null) { m_dataObject.AbsPosTabChar = new AbsolutePositionTabChar(); }
                    SubConsumer = new ptab_Handler(m_dataObject.AbsPosTabChar, Context);
                    break;

                case "br":
                    SubConsumer = new br_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "annotationRef":
                    SubConsumer = new annotationRef_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "footnoteRef":
                    SubConsumer = new footnoteRef_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "instrText":
                    SubConsumer = new instrText_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "noBreakHyphen":
                    SubConsumer = new noBreakHyphen_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "footnoteReference":
                    SubConsumer = new footnoteReference_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "softHyphen":
                    SubConsumer = new softHyphen_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "dayShort":
                    SubConsumer = new dayShort_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "monthShort":
                    SubConsumer = new monthShort_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "yearShort":
                    SubConsumer = new yearShort_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "dayLong":
                    SubConsumer = new dayLong_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "monthLong":
                    SubConsumer = new monthLong_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "yearLong":
                    SubConsumer = new yearLong_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "endnoteRef":
                    SubConsumer = new endnoteRef_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "separator":
                    SubConsumer = new separator_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "sym":
                    SubConsumer = new sym_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "pgNum":
                    SubConsumer = new pgNum_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                // Text (and deleted text) is read inline with ReadString rather than through a
                // sub consumer.
                case "t":
                case "delText":
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    // ReadString moves the reader past the text, so no sub consumer is needed for
                    // this element.
                    AddCompletedObject(new TextContent(reader.ReadString()));
                    break;

                case "cr":
                    SubConsumer = new cr_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "tab":
                    SubConsumer = new tab_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "pict":
                    SubConsumer = new pict_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "fldChar":
                    SubConsumer = new fldChar_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "endnoteReference":
                    SubConsumer = new endnoteReference_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "lastRenderedPageBreak":
                    SubConsumer = new lastRenderedPageBreak_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "commentReference":
                    SubConsumer = new commentReference_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;
            
            }
        }

        
        /// <summary>
        /// Read the XmlNode from the XmlReader and creates the corresponding subdata when the node is named like the element of the Handler in contrast to a named node.
        /// </summary>
        /// <param name="reader">The XmlReader to get the data.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // A start tag with content opens the run in the context; a self-closing r or the end
            // tag closes it.
            if (reader.IsStartElement() && !(reader.IsEmptyElement))
            {
                // The Context checks allow a handler built without a parsing context.
                if (Context != null) { Context.NotifyStartOfNodeNamed("r"); }
            }
            else
            {
                if (Context != null) { Context.NotifyEndOfNodeNamed("r"); }
                // An opening object no child flushed (a self-closing r, or a run of unread
                // content) goes out here, so every closing object has its opening one.
                AddCompletedObject(m_dataObject);
                AddCompletedObject(new CharacterFormatting(false));
                IsFinished = true;
                // Cleared so nothing further flushes the opening object after the run ends.
                m_dataObject = null;
            }
        }

        /// <summary>
        /// Called when one of the sub consumer is done parsing its XmlNode.
        /// </summary>
        /// <remarks>This method is called by its SubConsumer.</remarks>
        /// <param name="subConsumerOutput">The object parsed by the sub consumer (can be null)</param>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {

           // The opening object goes out only after its tab part is filled; the filled rPr waits
           // for content, so a ptab after it still fills the same object.
           if (subConsumerOutput is AbsolutePositionTabChar)
            {
                AddCompletedObject(m_dataObject);
                m_dataObject = null;
            }

          

        }
        #endregion
    }
}
